/*
 * An Expand variant that replaces '%'-delimited placeholders. It resolves only its own Id, reading
 * the registry value Name under Key and returning its text with surrounding whitespace trimmed.
 */
using Diag.Collect.Win.Api.Registry;
using Diag.Database.Models.Win;
using Diag.Script;

namespace Diag.Collect.Win.Scripts
{
    public sealed class FromRegValue : Expand
    {
        protected override char Delimiter => '%';

        public string Id { get; set; }
        public string Key { get; set; }
        public string Name { get; set; }
        public OsRedirection OsRedirection { get; set; }

        protected override string GetValue(string id)
        {
            // Any id other than this one gives null, so other placeholders are left to other
            // resolvers.
            if (Id != id)
                return null;

            using (var regKey = new RegKey(OsRedirection, Properties.Current.UserData.DbConfig.PlatformId, Key).Open())
            {
                // A key that cannot be opened or a missing value yields null rather than an
                // exception.
                if (!regKey.IsValid)
                    return null;

                var regValue = regKey.GetValue(Name);
                if (regValue != null)
                    return regValue.StringValue.Trim();
            }

            return null;
        }
    }
}
