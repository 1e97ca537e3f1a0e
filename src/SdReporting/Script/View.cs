/*
 * Base type for serializable view descriptions that are turned into SdViewCache entries. Each view
 * carries a Path, a view type, optional data and a list of command ids. The JsonDerivedType
 * attributes let a stored view be read back as its own subclass, falling back to the nearest
 * listed ancestor when the discriminator is unknown. AsSdView records an optional command id, runs
 * the OnAsSdView hook and then serializes the whole object. Any change the hook makes, such as
 * expanding '%' mappings in Path, therefore ends up in the stored JSON.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using System;

namespace Diag.Script
{
    [JsonDerivedType(typeof(View), "Diag.Script.View")]
    [JsonDerivedType(typeof(ViewArchiveGroups), "Diag.Script.ViewArchiveGroups")]
    [JsonDerivedType(typeof(ViewArchives), "Diag.Script.ViewArchives")]
    [JsonDerivedType(typeof(ViewCcDbExplorer), "Diag.Script.ViewCcDbExplorer")]
    [JsonDerivedType(typeof(ViewDbDataGrid), "Diag.Script.ViewDbDataGrid")]
    [JsonDerivedType(typeof(ViewDefExplorer), "Diag.Script.ViewDefExplorer")]
    [JsonDerivedType(typeof(ViewDirExplorer), "Diag.Script.ViewDirExplorer")]
    [JsonDerivedType(typeof(ViewRegExplorer), "Diag.Script.ViewRegExplorer")]
    [JsonDerivedType(typeof(ViewEditorItem), "Diag.Script.ViewEditorItem")]
    [JsonDerivedType(typeof(ViewExceptionHasData), "Diag.Script.ViewExceptionHasData")]
    [JsonDerivedType(typeof(ViewExceptionNoData), "Diag.Script.ViewExceptionNoData")]
    [JsonDerivedType(typeof(ViewExplorer), "Diag.Script.ViewExplorer")]
    [JsonDerivedType(typeof(ViewFacts), "Diag.Script.ViewFacts")]
    [JsonDerivedType(typeof(ViewFlowDocument), "Diag.Script.ViewFlowDocument")]
    [JsonDerivedType(typeof(ViewInformations), "Diag.Script.ViewInformations")]
    [JsonDerivedType(typeof(ViewLogFiles), "Diag.Script.ViewLogFiles")]
    [JsonDerivedType(typeof(ViewReports), "Diag.Script.ViewReports")]
    [JsonDerivedType(typeof(ViewRocksDb), "Diag.Script.ViewRocksDb")]
    [JsonDerivedType(typeof(ViewSepConsoleDbXml), "Diag.Script.ViewSepConsoleDbXml")]
    [JsonDerivedType(typeof(ViewSepConsolePolicy), "Diag.Script.ViewSepConsolePolicy")]
    [JsonDerivedType(typeof(ViewSqlExplorer), "Diag.Script.ViewSqlExplorer")]
    [JsonPolymorphic(UnknownDerivedTypeHandling = JsonUnknownDerivedTypeHandling.FallBackToNearestAncestor)]
    public abstract class View
    {
        public string          Path     { get; set; }
        public SdViewType      ViewType { get; set; }
        public string          Data     { get; set; }
        // Gains one entry for each AsSdView call made with a non-empty command id; repeated calls
        // add duplicates.
        public List<string>    ErrorCmdIds { get; set; } = new List<string>();
        // Leaves Path and ViewType at their defaults; subclasses using it must set ViewType
        // themselves if they need it.
        protected View()       {}
        // Chains to the view-type constructor, so ViewType is set before Path.
        protected View(string path, SdViewType viewType) : this(viewType) { Path = path; }
        protected View(SdViewType viewType)              { ViewType = viewType; }
        // With no sdFile a '%' mapping cannot be expanded, so a Path containing '%' throws here.
        protected virtual void OnAsSdView() {
            if (System.ExtensionMethods.IsNullOrEmpty(Path) || !Path.Contains("%")) {
                return;
            }
            throw new Exception("Path contains '%' delimiter, use OnAsSdView(ISdFile sdFile)");
        }

        // Expands '%'-delimited map names in Path through the file's SdMaps; a Path without '%' is
        // left unchanged.
        protected virtual void OnAsSdView(ISdFile sdFile) {
            if (System.ExtensionMethods.IsNullOrEmpty(Path) || !Path.Contains("%")) {
                return;
            }
            Path = GetMappedPath(Path, sdFile);
        }

        // Uses the parameterless hook, so a Path containing '%' throws. Subclasses that override
        // only the sdFile overload do no work through this call.
        public SdViewCache AsSdView(string sdCmdId = null) {
            if (!System.ExtensionMethods.IsNullOrEmpty(sdCmdId)) {
                ErrorCmdIds.Add(sdCmdId);
            }
            OnAsSdView();
            // Serialization runs after the hook so the JSON holds the adjusted Path; GetType
            // passes the runtime subclass.
            return new SdViewCache(Path, ViewType, Json.ToJsonString(this, null), GetType());
        }

        public SdViewCache AsSdView(string sdCmdId, ISdFile sdFile) {
            if (!System.ExtensionMethods.IsNullOrEmpty(sdCmdId)) {
                ErrorCmdIds.Add(sdCmdId);
            }
            OnAsSdView(sdFile);
            return new SdViewCache(Path, ViewType, Json.ToJsonString(this, null), GetType());
        }

        // Expansion is delegated to SdMaps.Expand with '%' as the delimiter.
        protected string GetMappedPath(string mappedPath, ISdFile sdFile) {
            return sdFile.DbFile.DbData.SdMaps.Expand(mappedPath, '%');
        }
    }
}
