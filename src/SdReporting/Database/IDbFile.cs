/*
 * Adds the file name, read-only flag, schema version and reader access.
 */
namespace Diag.Database
{
    public interface IDbFile : IDatabaseSystem
    {
        string DbFilename { get; }
        bool IsReadOnly { get; }
        ulong SchemaVersion { get; set; }

        IDbReader GetDbReader();
    }
}
