/*
 * Holds the same fields as SepAgentException in a plain object that is not tied to a Realm, and
 * turns them into a new SepAgentException through Create. Its enum views parse the strings with
 * SdConvert.GetEnum in the same way, so they can be read before anything is written.
 */
using System;

using Diag.Lib;

using Realms;

using static Diag.Database.Models.Sep.SepAgentException.Enums;

using static System.Environment;

namespace Diag.Database.Models.Sep
{
    public sealed class SepAgentExceptionCache : IRealmObjectCache
    {
        public string Owner { get; set; }

        public OwnerType OwnerType => SdConvert.GetEnum<OwnerType>(Owner);

        public string FirstAction { get; set; }

        public string FirstActionStr { get; set; }

        public ActionType FirstActionType => SdConvert.GetEnum<ActionType>(FirstAction);

        public string SecondAction { get; set; }

        public ActionType SecondActionType => SdConvert.GetEnum<ActionType>(SecondAction);

        public string SecondActionStr { get; set; }

        public string Exception { get; set; }

        public ExceptionType ExceptionType => SdConvert.GetEnum<ExceptionType>(Exception);

        public string ProtectionTechnology { get; set; }

        public ProtectionTechnologyType ProtectionTechnologyType => SdConvert.GetEnum<ProtectionTechnologyType>(ProtectionTechnology);

        public string ProtectionTechnologyStr { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Copies only the nine settable string fields; the enum views need no copy because the new
        /// object derives them from the same strings. Each call returns a new, separate object.
        /// </summary>
        public RealmObject Create()
        {
            return new SepAgentException
            {
                Owner = Owner,
                FirstAction = FirstAction,
                FirstActionStr = FirstActionStr,
                SecondAction = SecondAction,
                SecondActionStr = SecondActionStr,
                Exception = Exception,
                ProtectionTechnology = ProtectionTechnology,
                ProtectionTechnologyStr = ProtectionTechnologyStr,
                Description = Description,
            };
        }
    }
}
