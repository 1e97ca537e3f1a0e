/*
 * Holds one stored status record per def, keyed by SyvenorDefId, with the outcome of each check as
 * a flag, an allowed def limit, and lists of error and note messages. The product is stored as a
 * string and read back as a ProductShortName enum. Property change notifications are switched off
 * for each stored value.
 */
namespace Diag.Database.Models.Syvenor {
    using System.Collections.Generic;
    using static Diag.ProductName;
    using Diag.Lib;

    using PropertyChanged;
    using Realms;

    public sealed class SyvenorDefStatus : RealmObject {
        #region Persisted Properties

        [PrimaryKey, DoNotNotify]
        public string SyvenorDefId { get; set; }

        [DoNotNotify]
        public string DefName { get; set; }
        [DoNotNotify]
        public string DirName { get; set; }
        [DoNotNotify]
        public string DefType { get; set; }

        [Indexed, DoNotNotify]
        public string ProductShortNameStr { get; set; }
        /// <summary>
        /// Getter only, so it is computed on every read by parsing ProductShortNameStr.
        /// </summary>
        public ProductShortName ProductShortName { get => SdConvert.GetEnum<ProductShortName>(ProductShortNameStr); }

        [DoNotNotify]
        public bool IsSyvenorDefOk { get; set; }
        [DoNotNotify]
        public bool IsDirPresent { get; set; }
        [DoNotNotify]
        public bool IsDefTypeCorrect { get; set; }
        [DoNotNotify]
        public bool IsAllProductsUsingDef { get; set; }
        [DoNotNotify]
        public bool IsMatchedUsages { get; set; }
        [DoNotNotify]
        public bool IsGrdHashesCorrect { get; set; }
        [DoNotNotify]
        public bool IsRequiredFilesPresent { get; set; }

        [DoNotNotify]
        public int MaxDefsAllowed { get; set; }

        /// <summary>
        /// Getter-only lists are filled by adding items to them, never by assigning a new list.
        /// </summary>
        public IList<string> Errors { get; }
        public IList<string> Notes { get; }

        #endregion Persisted Properties

        public SyvenorDefStatus() { }
    }
}
