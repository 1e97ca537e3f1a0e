/*
 * Holds one constant: the file name of an SQLite executable.
 */
namespace Diag.Collect.Products.Win.Dlp.Agent
{
    internal class DlpAgentExecuteSql
    {
        public const string SqliteX64_15_7 = @"evsalor_sqlite3x64_15_7.exe";
    }
}
