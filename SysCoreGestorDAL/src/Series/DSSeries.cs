/*
 * Defines a typed table of series with a name and two optional descriptions. The row reads and
 * writes each column by name through Get and Set. Only the two descriptions have IsNull and
 * SetNull helpers.
 */
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Series
{
    public partial class DSSeries : TypedDataSet
    {
        public SeriesDataTable Series
        {
            get { return Table<SeriesDataTable>(); }
        }

        public class SeriesDataTable : TypedTable<SeriesRow>
        {
            public SeriesDataTable() : base("Series") { }

            protected override void Build()
            {
                // The key column; FindById_Serie passes its single int to FindTyped.
                Key<int>("Id_Serie");
                Col<string>("Nom");
                Col<string>("Descripcio");
                // DescripcioPressupost is a second description, separate from Descripcio, and each
                // of the two has its own null helpers.
                Col<string>("DescripcioPressupost");
            }

            public DataColumn Id_SerieColumn { get { return Columns["Id_Serie"]; } }
            public DataColumn NomColumn { get { return Columns["Nom"]; } }

            public SeriesRow NewSeriesRow() { return NewTypedRow(); }
            public void AddSeriesRow(SeriesRow row) { Rows.Add(row); }
            public SeriesRow FindById_Serie(int id_Serie) { return FindTyped(id_Serie); }
        }

        public class SeriesRow : TypedRow
        {
            internal SeriesRow(DataRowBuilder rb) : base(rb) { }

            public int Id_Serie { get { return Get<int>("Id_Serie"); } set { Set("Id_Serie", value); } }
            public string Nom { get { return Get<string>("Nom"); } set { Set("Nom", value); } }
            public string Descripcio { get { return Get<string>("Descripcio"); } set { Set("Descripcio", value); } }
            public string DescripcioPressupost { get { return Get<string>("DescripcioPressupost"); } set { Set("DescripcioPressupost", value); } }

            /// <summary>
            /// These helpers let a caller test or clear either description without reading its
            /// value through Get&lt;string&gt;.
            /// </summary>
            public bool IsDescripcioNull() { return IsNull("Descripcio"); }
            public void SetDescripcioNull() { SetNull("Descripcio"); }
            public bool IsDescripcioPressupostNull() { return IsNull("DescripcioPressupost"); }
            public void SetDescripcioPressupostNull() { SetNull("DescripcioPressupost"); }
        }
    }
}
