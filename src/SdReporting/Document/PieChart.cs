/*
 * Pie chart with a title; its table constructor assigns through DataTable, so binary remoting
 * format is set.
 */
using System;
using System.Data;

namespace Diag.Document
{
    [Serializable]
    public class PieChart : Chart
    {
        public PieChart() { }
        public PieChart(DataTable dataTable)
        {
            this.DataTable = dataTable;
        }

        public Text Title { get; set; }
    }
}
