/*
 * Holds a key string and an initialization vector string as two settable properties.
 */
namespace Diag.Database
{
    public class DecryptKey
    {
        public string key { get; set; }
        public string iv { get; set; }
    }
}
