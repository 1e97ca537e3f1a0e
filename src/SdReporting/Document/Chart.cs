/*
 * Chart base that holds its data either as a ready DataTable or as a DataSource queried later;
 * BeforeDisplay fills the table on demand, while BeforeSerialize swaps an eligible source for its
 * table.
 */
using System.Data;

namespace Diag.Document
{
    using Portable.Xaml.Markup;

    [ContentProperty("DataSource")]
    public abstract class Chart : Element, IBeforeDisplay, IBeforeSerialize
    {
        private System.Data.DataTable _DataTable;
        public System.Data.DataTable DataTable
        {
            get { return this._DataTable; }
            set
            {
                this._DataTable = value;
                if (this._DataTable != null)
                {
                    // Every table assigned here, including through subclass constructors, is
                    // switched to binary remoting format.
                    this._DataTable.RemotingFormat = System.Data.SerializationFormat.Binary;
                }
            }
        }
	    public DataSource DataSource { get; set; }

        public void BeforeDisplay(ISdFile sdFile)
        {
            // Only queries when no table is held yet, so an existing table is kept.
            if (DataTable == null && DataSource != null)
                DataTable = DataSource.BeforeDisplay(sdFile);
        }

        public void BeforeSerialize(ISdFile sdFile)
        {
            if (DataSource == null || !DataSource.IsCreatedBeforeSerialize) return;
            DataTable = DataSource.BeforeSerialize(sdFile);
            DataSource = null;
        }
    }
}
