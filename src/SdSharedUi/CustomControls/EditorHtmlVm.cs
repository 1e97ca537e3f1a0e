/*
 * Holds an HTML file path; each GetStream call opens a new read stream that the caller must
 * dispose.
 */
using System.IO;

namespace Diag.Ui.CustomControls
{
    public class EditorHtmlVm : ViewModel
    {
        private string _file;
        
        public EditorHtmlVm(string file)
        {
            _file = file;
        }

        public Stream GetStream()
        {
            return File.OpenRead(_file);
        }
    }
}
