using System.Collections.Generic;
using System.Text.Json.Serialization;
using Diag.Database;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using Diag.Script;

namespace Diag.Collect.Scripts
{
    /// <summary>
    /// A viewer entry over archived files, written to the database as an SdView row by Create.
    /// </summary>
    [JsonPolymorphic]
    public abstract class ViewArchiveFiles
    {
        public SdViewType ViewType { get; set; }
        public string Path { get; set; }

        /// <summary>
        /// sdCmdId: the command that archived the files (null for none); archivePath: the archived
        /// file the view is created for, or null for a view of the whole command.
        /// </summary>
        public abstract IRealmObjectCache Create(string sdCmdId, string archivePath, ISdFile sdFile);
    }

    /// <summary>
    /// Shows the archived files of the named archive groups.
    /// </summary>
    [SdJsonDerivedType(typeof(ViewByGroups), "Diag.Collect.Scripts.ViewByGroups", typeof(ViewArchiveFiles))]
    public class ViewByGroups : ViewArchiveFiles, IHasSdJsonDerivedType
    {
        public List<string> Groups { get; set; } = new List<string>();

        public override IRealmObjectCache Create(string sdCmdId, string archivePath, ISdFile sdFile)
        {
            var view = new ViewArchiveGroups
            {
                Path = Path,
                ViewType = ViewType,
                Groups = Groups
            };
            return sdFile == null ? view.AsSdView(sdCmdId) : view.AsSdView(sdCmdId, sdFile);
        }
    }
}
