/*
 * Stores a file name entry for a SepAgentException in Realm. Its scan categories are kept both as
 * a list and as a separate string field. The owning exception's owner, actions and protection
 * technology are forwarded through read-only getters. SepAgentExceptionFileNameCache gathers the
 * same data outside Realm, and Create copies it, list entries included, into a new unmanaged
 * SepAgentExceptionFileName.
 */
using PropertyChanged;
using Realms;
using System.Collections.Generic;

namespace Diag.Database.Models.Sep
{
    [Preserve(AllMembers = true)]
    public sealed partial class SepAgentExceptionFileName : RealmObject
    {
        #region Properties

        [PropertyChanged.DoNotNotify]
        public string FileName { get; set; }

        /// <summary>
        /// The list is get-only, so entries are added to the existing list rather than assigned;
        /// ScanCategoriesStr is a separate stored value and is set on its own.
        /// </summary>
        public IList<string> ScanCategories { get; }

        [PropertyChanged.DoNotNotify]
        public string ScanCategoriesStr { get; set; }

        [PropertyChanged.DoNotNotify]
        public SepAgentException SepAgentException { get; set; }

        public string Owner => SepAgentException.Owner;
        public SepAgentException.Enums.OwnerType OwnerType => SepAgentException.OwnerType;
        public string FirstAction => SepAgentException.FirstAction;
        public string FirstActionStr => SepAgentException.FirstActionStr;
        public SepAgentException.Enums.ActionType FirstActionType => SepAgentException.FirstActionType;
        public string SecondAction => SepAgentException.SecondAction;
        public string SecondActionStr => SepAgentException.SecondActionStr;
        public SepAgentException.Enums.ActionType SecondActionType => SepAgentException.SecondActionType;
        public string ProtectionTechnologyStr => SepAgentException.ProtectionTechnologyStr;

        #endregion

        partial void InitProperties();

        [Preserve]
        public SepAgentExceptionFileName()
        { InitProperties(); }
    }

    public sealed partial class SepAgentExceptionFileNameCache : IRealmObjectCache
    {
        public string FileName { get; set; }
        /// <summary>
        /// The list starts empty, so Create can loop over it without a null check even when no
        /// category was added.
        /// </summary>
        public IList<string> ScanCategories { get; } = new List<string>();
        public string ScanCategoriesStr { get; set; }
        public SepAgentExceptionCache SepAgentException { get; set; }

        public RealmObject Create()
        {
            var realmObject = new SepAgentExceptionFileName
            {
                FileName = FileName,
                ScanCategoriesStr = ScanCategoriesStr,
                SepAgentException = SepAgentException?.Create() as SepAgentException
            };

            // An object initializer cannot assign a get-only list, so entries are added one by one
            // after construction. They keep the cache list's order, and duplicates are copied as
            // they are.
            foreach (var item in ScanCategories)
                realmObject.ScanCategories.Add(item);

            return realmObject;
        }
    }
}
