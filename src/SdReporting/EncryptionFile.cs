/*
 * Serial number, Key and IV strings that EncryptionKey.Save stores as encryption.json.
 */
namespace Diag
{
    public class EncryptionFile
    {
        public const string Filename = "encryption.json";
        public string SerialNumber { get; set; }
        public string Key { get; set; }
        public string IV { get; set; }
    }
}
