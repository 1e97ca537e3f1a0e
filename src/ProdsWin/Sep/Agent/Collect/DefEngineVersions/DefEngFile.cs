using System.IO;
using Diag.Collect.Win.Api.FileSystem;
using Diag.Database.Models.Sep;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect.DefEngineVersions
{
    /// <summary>
    /// This class finds defEngVersion values
    /// </summary>
    internal class DefEngFile
    { 
        /// <summary>
        /// Gets or sets the client types.
        /// </summary>
        /// <value>
        /// The client types.
        /// </value>
        public SepAgentConfig.Enums.ClientType ClientTypes { get; set; }

        /// <summary>
        /// Gets or sets the filename.
        /// </summary>
        /// <value>
        /// The filename.
        /// </value>
        public string Filename { get; set; }

        /// <summary>
        /// Gets or sets the path.
        /// </summary>
        /// <value>
        /// The path.
        /// </value>
        public string Path { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is disable wow64.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is disable wow64; otherwise, <c>false</c>.
        /// </value>
        public bool IsDisableWow64 { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="DefEngFile"/> class.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <param name="path">The path.</param>
        public DefEngFile(string filename, string path) :
            this(filename, path, SepAgentConfig.Enums.ClientType.WinClient | SepAgentConfig.Enums.ClientType.WinServer32Bit | SepAgentConfig.Enums.ClientType.WinServer64Bit)
        {
            // This repeats the mask that the chained constructor already set, so a file created
            // without a mask applies to all three client types.
            ClientTypes = SepAgentConfig.Enums.ClientType.WinClient | SepAgentConfig.Enums.ClientType.WinServer32Bit | SepAgentConfig.Enums.ClientType.WinServer64Bit;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DefEngFile"/> class.
        /// </summary>
        /// <param name="filename">The filename.</param>
        /// <param name="path">The path.</param>
        /// <param name="clientTypes">The client types.</param>
        public DefEngFile(string filename, string path, SepAgentConfig.Enums.ClientType clientTypes)
        {
            Filename = filename;
            Path = path;
            ClientTypes = clientTypes;
        }

        /// <summary>
        /// Determines whether [is valid version].
        /// </summary>
        /// <param name="dbWrite">The database write.</param>
        /// <param name="version">The version.</param>
        /// <returns></returns>
        public virtual bool IsValidVersion(DbWriteCmd dbWrite, out string version)
        {
            // version is always assigned, and it is empty whenever the method returns false.
            version = string.Empty;
            string validPath;
            // The base IsValidPath always returns false, so a file only yields a version when a
            // subclass overrides it.
            if (!IsValidPath(dbWrite, out validPath)) return false;

            try
            {
                string fullName = System.IO.Path.Combine(validPath, Filename);

                // Both the existence check and the version read use IsDisableWow64, so both look
                // at the same file when WOW64 redirection is turned off.
                if (!Diag.Collect.Win.Api.FileSystem.Lib.IsFileExist(fullName, IsDisableWow64)) return false;

                Diag.Collect.Win.Api.FileSystem.Lib.VersionInfo ver = Diag.Collect.Win.Api.FileSystem.Lib.GetVersionInfo(fullName, IsDisableWow64);
                // The method returns true once the file exists, even when no version info is
                // available; version is then null.
                version = ver?.FileVersion;
                return true;
            }
            catch(System.Exception ex)
            {
                // A failure while reading the version is logged and reported as invalid, so the
                // entry is skipped.
                ex.LogDatabase(dbWrite, new ObjectName(), Diag.Database.Models.DalreLin.SdCmdLog.Enums.LogType.Error);
                return false;
            }
        }

        /// <summary>
        /// Determines whether [is valid path] [the specified db write].
        /// </summary>
        /// <param name="dbWrite">The database write.</param>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        protected virtual bool IsValidPath(DbWriteCmd dbWrite, out string path)
        {
            // By default no path is valid; subclasses supply the lookup.
            path = string.Empty;
            return false;
        }

        /// <summary>
        /// Tries the definition root path.
        /// </summary>
        /// <param name="userData">The user data.</param>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        protected bool TryDefinitionRootPath(UserData userData, out string path)
        {
            string root;
            // The root is read from the SdMaps attached to the writer's user data. When the key is
            // missing, path is set to empty.
            if (!userData.SdMaps.TryFindValue("SepAgent.Dir.DEFINITIONSROOT", out root))
            {
                path = string.Empty;
                return false;
            }
            // For example, root C:\Data with Path "IPSDefs" gives C:\Data\Definitions\IPSDefs.
            path = System.IO.Path.Combine(root, "Definitions");
            path = System.IO.Path.Combine(path, Path);
            // Returns false when the folder does not exist, but path still holds the combined
            // value.
            return Directory.Exists(path);
        }
    }
}
