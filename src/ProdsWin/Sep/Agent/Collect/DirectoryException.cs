/*
 * Reads directory exceptions from the settings store and queues them as cache rows for the
 * database. For each setting name it builds a base SepAgentException and a directory row, and
 * writes a description from the plain values. It then encrypts the directory and extension fields
 * with the shared key and enqueues the row. After all entries it registers one view over the
 * directory table with the columns below.
 */
using Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc;
using Diag.Database;
using Diag.Database.Models.Sep;
using System.Collections.Generic;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect
{
    class DirectoryException : CreateExceptions
    {
        /// <summary>
        /// Static and shared by all instances. The two columns flagged IsEncrypted are exactly the
        /// fields Add encrypts before queuing.
        /// </summary>
        static List<DbColumn> _columns = new List<DbColumn>
        {
            new DbColumn("DirectoryName",          "Directory", true) { IsEncrypted = true },
            new DbColumn("IsSubDirsExcluded",      "IsSubDirsExcluded", true),    //this column/property name is hard compared to SepAgentSdMap.cc.json
            new DbColumn("ExtensionList",          "Extensions", true) { IsEncrypted = true },
        };

        protected override string DirName => "DirectoryExceptions";
        protected override SepAgentException.Enums.ExceptionType ExceptionType => SepAgentException.Enums.ExceptionType.Directory;

        public DirectoryException(Exceptions exceptions, EncryptionKey encryptionKey, string gehSetting, string ipcId)
            : base(exceptions, encryptionKey, gehSetting, ipcId)
        {
        }

        internal override void Add()
        {
            foreach (var id in GetGehNames())
            {
                var values = GetGehValues(id);
                var cacheException = CreateSepAgentException(values);
                bool isSubDirsExcluded = GetAsBool(values, "ExcludeSubDirs");
                var cacheDirectory = new SepAgentExceptionDirectoryCache
                {
                    SepAgentException = cacheException,
                    DirectoryName = GetCcValueStr(values, "DirectoryName"),
                    ExtensionList = GetCcValueStr(values, "ExtensionList"),
                    IsSubDirsExcluded = isSubDirsExcluded
                };
                // Description is built from the plain values and encrypted as one string. It must
                // come before the fields below are encrypted, or it would embed their ciphertext.
                cacheException.Description = this.EncryptionKey.Encrypt($"IsSubDirsExcluded: {cacheDirectory.IsSubDirsExcluded}, Directory: {cacheDirectory.DirectoryName}, Extensions: {cacheDirectory.ExtensionList}");
                cacheDirectory.DirectoryName = this.EncryptionKey.Encrypt(cacheDirectory.DirectoryName);
                cacheDirectory.ExtensionList = this.EncryptionKey.Encrypt(cacheDirectory.ExtensionList);
                // Queued only after both fields hold ciphertext, so no plain directory path or
                // extension list reaches the queue.
                this.Exceptions.Enqueue(cacheDirectory);
            }

            // Called once after the loop, so the view is registered even when there are no
            // entries.
            AddView(BaseViewPath + "Directory", typeof(SepAgentExceptionDirectory), _columns);
        }

        private bool GetAsBool(List<CcValueDto> values, string nameOfValue)
        {
            // Only the exact string "1" counts as excluded; "0", "true" or any other text gives
            // false.
            var value = GetCcValueStr(values, nameOfValue, "1");
            return value == "1";
        }
    }
}
