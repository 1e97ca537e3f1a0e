/*
 * Creates a named DataTable, then adds data from policy XML strings into it.
 */
using System.Data;

namespace Diag.Ui.Products.Sep.Console.Policy
{
    internal interface ICreatePolicyTable
    {
        DataTable CreateDataTable(string name);
        void AddToDataTable(string policyXml, DataTable dataTable);
    }
}
