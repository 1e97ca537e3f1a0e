using Diag.Database.Models.Win;

namespace Diag.Collect.Win.Scripts
{
    /// <summary>
    /// One entry in RegKeyAndValue.Values: a key, the value name to read from it, and the registry
    /// view to use.
    /// </summary>
    public sealed class RegKeyValue
    {
        /// <summary>
        /// Registry Key containing value.
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Registry Value to collect. If an empty string the default value is collected.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// I32 or I64 Key to query.
        /// </summary>
        public OsRedirection OsRedirection { get; set; }
    }
}
