/*
 * Holds the file names of images packed in the SdSharedUi assembly, with helpers that build their
 * relative pack URI and load them as an ImageSource. The constants are bare file names;
 * CreateSource adds the assembly component path.
 */
using System;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Diag.Ui.Images
{
    public class WinUiImage
    {
        public const string BinaryFile = "BinaryFile.png";
        public const string Computer = "Computer.png";
        public const string Directory = "Directory.png";
        public const string DirectoryOpen = "FolderOpen16.png";
        public const string Error = "Error48.png";
        public const string Ok = "Ok48.png";
        public const string Warning = "Warning48.png";
        public const string Unknown = "Unknown48.png";
        public const string File = "File.png";
        public const string FileWithText = "TextFile.png";
        public const string FileArchived = "FileArchived.png";
        public const string FileArchivedError = "FileArchivedError.png";
        public const string FileNotArchived = "FileNotArchived.png";

        public static string CreateSource(string imageFile)
        {
            // Example: CreateSource(Ok) gives "/SdSharedUi;component/Images/Ok48.png".
            return "/SdSharedUi;component/Images/" + imageFile;
        }

        public static ImageSource CreateImageSource(string imageFile)
        {
            // Each call builds a new BitmapImage, so repeated calls do not share an instance.
            return new BitmapImage(new Uri(CreateSource(imageFile), UriKind.Relative));
        }
    }
}
