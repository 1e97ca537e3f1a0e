/*
 * Replaces an OsType with a more specific one when the system edition id and the type match a
 * table entry, and otherwise returns the type unchanged.
 */
using System.Collections.Generic;
using Diag.Database.Models.Win;

namespace Diag.Collect.Win.Api
{
    internal class OsTypeChange
    {
        public OsType OldType { get; set; }
        public OsType NewType { get; set; }

        public OsTypeChange(OsType oldType, OsType newType)
        {
            OldType = oldType;
            NewType = newType;
        }

        /// <summary>
        /// The table is rebuilt on each call and has entries only for edition id 9. For example,
        /// edition 9 with Win10Enterprise returns Win10EnterpriseG, while edition 9 with a type not
        /// in its list, or any other edition, returns osType as given.
        /// </summary>
        internal static OsType CorrectOsType(SdSystemEdition sdSystemEdition, OsType osType)
        {
            var dictionary = new Dictionary<int, List<OsTypeChange>>
            {
                {
                    9, new List<OsTypeChange>
                    {
                        new OsTypeChange(OsType.Win81EmbeddedOrEmbeddedIndustryE, OsType.Win81EmbeddedIndustryAutomotive),
                        new OsTypeChange(OsType.Win10Enterprise, OsType.Win10EnterpriseG),
                        new OsTypeChange(OsType.Win10EnterpriseN, OsType.Win10EnterpriseGn),
                        new OsTypeChange(OsType.Win10IotCore, OsType.Win10IotCoreCommercial)
                    }
                }
            };

            if (!dictionary.TryGetValue(sdSystemEdition.GetEditionId(), out List<OsTypeChange> types))
                return osType;

            // Find takes the first pair whose OldType matches; a miss gives null, which ?? turns
            // back into osType.
            return types.Find(p => p.OldType == osType)?.NewType ?? osType;
        }
    }
}
