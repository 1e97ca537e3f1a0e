using static Diag.SdOs;

namespace Diag.Database.Models.DalreLin
{ 
    /// <summary>
    /// Selects the viewer used for an item. The numbering runs 0 to 23 with no gaps.
    /// </summary>
    public enum SdViewType
    {
        ArchiveGroups = 0,
        CcDbExplorer = 1,
        DbDataGrid = 2,
        DeviceExplorer = 3,
        DefExplorer = 4,
        DirExplorer = 5,
        EditorItem = 6,
        EditorItems = 7,

        /// <summary>
        /// Two exception views split on whether data was collected.
        /// </summary>
        ExceptionHasData = 8,
        ExceptionNoData = 9,

        Facts = 10,
        FlowDocument = 11,
        Informations = 12,
        LogFileParser = 13,
        Logo = 14,
        RegExplorer = 15,
        Reports = 16,
        RocksDb = 17,

        SepConsoleDbXml = 18,
        SepConsolePolicy = 19,
        SqlExplorer = 20,

        /// <summary>
        /// A collected file shown in the editor, and an item of unknown kind (also shown in the
        /// editor).
        /// </summary>
        TextFile = 21,
        Unknown = 22,
        /// <summary>
        /// An explorer kind with no tree of its own.
        /// </summary>
        Uninstall = 23,
    }
}
