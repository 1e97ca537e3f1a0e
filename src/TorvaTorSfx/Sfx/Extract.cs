/*
 * Subclasses supply the resource assembly, the archive name and the directory check. Sfx builds
 * the folder path, writes the embedded archive there, extracts it with SharpCompress, and copies
 * the running launcher next to the extracted files. SfxDir is set at the start of Sfx and stays
 * available afterwards.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using SharpCompress.Archives.SevenZip;
using SharpCompress.Common;
using SharpCompress.Readers;
using Diag.Lib;

namespace Diag.Sfx {
    /// <summary>
    /// Unpacks the bundled 7z resource into a temporary ValleVan folder under the base directory.
    /// </summary>
    public abstract class Extract {
        public delegate void ProgressMessage(string title);
        public const string ValleVan = "ValleVan";

        private ProgressMessage _progressMessage;

        protected abstract Assembly ResourceAssembly { get; }
        protected abstract CmdLine CmdLine { get; }

        protected abstract string ZipName { get; }

        protected abstract bool IsDirectoryCreated(string dir);

        public string SfxDir { get; private set; }

        protected Extract(ProgressMessage progressMessage) {
            _progressMessage = progressMessage;
        }


        /// <summary>
        /// Only a directory that could not be created becomes an SfxExit error. Failures while
        /// writing, extracting or copying propagate as exceptions.
        /// </summary>
        public SfxExit Sfx() {
            SfxDir = TempFolder.BuildPath(ValleVanProperties.Current.BaseDir, ValleVan, 0);
            LogFile.Current.Write($"SfxDir Exits: {IsDirectoryCreated(SfxDir)}, dir: {SfxDir} ");

            if (!IsDirectoryCreated(SfxDir))
                return SfxExit.Error(SfxExit.Code.ErrorCreateDir, "Error creating directory", "Unable to create directory: " + SfxDir);

            var zipFile = Path.Combine(SfxDir, ZipName);

            WriteProgressMessage("Extracting Alvovio Diagnostic Tool");
            // The archive is written inside SfxDir itself, so the .7z file stays alongside the
            // extracted contents.
            Resource(ZipName, zipFile);

            WriteProgressMessage("Unzipping Alvovio Diagnostic Tool");
            ExtractAllFrom7z(zipFile, SfxDir, true);

            const string valleVanWinExe = "TorvaTorSfx.exe";
            // Puts a copy of the launcher next to the tool (a single-file app has no Location: its exe).
            // File.Copy without overwrite throws if that file is already there.
            File.Copy(string.IsNullOrEmpty(ResourceAssembly.Location) ? Environment.ProcessPath : ResourceAssembly.Location, Path.Combine(SfxDir, valleVanWinExe));

            return SfxExit.Ok();
        }

        private void WriteProgressMessage(string title) {
            _progressMessage?.Invoke(title);
        }

        /// <summary>
        /// Single requires exactly one matching resource name. If GetManifestResourceStream returns
        /// null, the ?. call leaves an empty output file.
        /// </summary>
        private void Resource(string endsWithName, string toFile) {
            var resourceAssembly = ResourceAssembly;
            var resourceName = resourceAssembly.GetManifestResourceNames().Single(str => str.EndsWith(endsWithName));

            using var target = resourceAssembly.GetManifestResourceStream(resourceName);
            using var output = new FileStream(toFile, FileMode.Create, FileAccess.Write);
            target?.CopyTo(output);
        }

        /// <summary>
        /// ExtractFullPath keeps the archive's folder layout, and Overwrite replaces files already
        /// in the target.
        /// </summary>
        private static void ExtractAllFrom7z(string source, string targetPath, bool overwriteExistingFiles) {
            using var archive = SevenZipArchive.OpenArchive(source);
            using var reader = archive.ExtractAllEntries();
            var opts = new ExtractionOptions { ExtractFullPath = true };
            if (overwriteExistingFiles) opts.Overwrite = true;
            reader.WriteAllToDirectory(targetPath, opts);
        }
    }
}
