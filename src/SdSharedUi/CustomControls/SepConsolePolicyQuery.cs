/*
 * Builds the data table for one console-policy view. It picks a table creator from the view's
 * policy type, reads every stored XML record of that type from the user's database, fetches each
 * XML body from the archive by its stored path and appends it to the table. The DbQuery overloads
 * that take a file or a reader return null, so only the name-only overload yields data. A failure
 * while reading is logged, and the partly filled table is still returned.
 */
using Diag.Database;
using Diag.Database.Models.Sep;
using Diag.Script;
using Diag.Ui.Products.Sep.Console.Policy;
using Realms;
using System;
using System.Data;


namespace Diag.Ui.CustomControls
{
    public class SepConsolePolicyQuery : DbQuery, ICreateDataTable
    {
        private UserData _userData;
        private ViewSepConsolePolicy _viewSepConsolePolicy;

        public string ViewPath { get; }
        /// <summary>
        /// Fixed at false, so callers never treat this table's columns as encrypted.
        /// </summary>
        public bool HasEncryptedColumns => false;

        public SepConsolePolicyQuery(UserData userData, ViewSepConsolePolicy viewSepConsolePolicy)
        {
            _userData = userData;
            _viewSepConsolePolicy = viewSepConsolePolicy;
            // Captured once here; a later change to the view's Path does not reach this query.
            ViewPath = viewSepConsolePolicy.Path;
        }

        public override DataTable CreateDataTable(IDbFile dbFile, DecryptionKey decryptionKey, string name) => null;


        public override DataTable CreateDataTable(IDbFile dbFile, string name) => null;


        public override DataTable CreateDataTable(IDbReader dbReader, DecryptionKey decryptionKey, string name) => null;


        public override DataTable CreateDataTable(IDbReader dbReader, string name) => null;


        public DataTable CreateDataTable(string name)
        {
            var policyCreator = GetPolicyCreator();
            // An unsupported policy type returns null before the database is opened.
            if (policyCreator == null) return null;

            // The table is created before the try, so rows added before an exception are still
            // returned.
            var dataTable = policyCreator.CreateDataTable(ViewPath);
            try
            {
                // The using block disposes the reader once the loop ends or throws.
                using (IDbReader dbReader = _userData.DbFile.GetDbReader())
                {
                    // "$0" binds to the view's PolicyType, so only records of that type are read.
                    foreach (SepConsoleDbXml item in dbReader.All<SepConsoleDbXml>().Filter("Type == $0", _viewSepConsolePolicy.PolicyType))
                    {
                        string xml = _userData.ArchiveReader.Read(item.ArchivePath);
                        policyCreator.AddToDataTable(xml, dataTable);
                    }
                }
            }
            catch (Exception ex)
            {
                LogFile.Current.Write(ex);
            }

            return dataTable;
        }

        private ICreatePolicyTable GetPolicyCreator()
        {
            // Only "FwFirewallPolicy" maps to a creator; every other value, including null, gives
            // null.
            return _viewSepConsolePolicy.PolicyType == "FwFirewallPolicy"
                ? new FirewallPoliciesTable()
                : null;
        }
    }
}
