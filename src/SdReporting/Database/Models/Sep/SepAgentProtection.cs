/*
 * Defines a Realm-stored SepAgentProtection whose constructor runs the partial InitProperties
 * step, and a plain cache of six strings whose Create copies them into a new unmanaged
 * SepAgentProtection that the caller must add to a realm.
 */
using PropertyChanged;
using Realms;
using System.ComponentModel.DataAnnotations;

namespace Diag.Database.Models.Sep
{
    public partial class SepAgentProtection : RealmObject
    {
        /// <summary>
        /// Without an implementing declaration, C# removes this method and its call in the
        /// constructor.
        /// </summary>
        partial void InitProperties();

        [Preserve]
        public SepAgentProtection()
        { InitProperties(); }
    }

    public sealed partial class SepAgentProtectionCache : IRealmObjectCache
    {
        public string FeatureId { get; set; }
        public string FeatureName { get; set; }
        public string ProtectionName { get; set; }
        public string EnabledStatus { get; set; }
        /// <summary>
        /// Nothing here keeps EnabledStatusStr in step with EnabledStatus.
        /// </summary>
        public string EnabledStatusStr { get; set; }
        public string Error { get; set; }

        /// <summary>
        /// Copies values straight through; any null string fails the Required rule when the object
        /// is written.
        /// </summary>
        public RealmObject Create()
        {
            var realmObject = new SepAgentProtection
            {
                FeatureId = FeatureId,
                FeatureName = FeatureName,
                ProtectionName = ProtectionName,
                EnabledStatus = EnabledStatus,
                EnabledStatusStr = EnabledStatusStr,
                Error = Error
            };

            return realmObject;
        }
    }
}
