/*
 * Typed DataSet for sales-rep types, each a key and a name, with a row class whose properties read
 * and write the columns by name. Comercials rows point at a type through Id_TipusComercial, the
 * key that FindById_TipusComercial searches.
 */
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.TipusComercials
{
    public partial class DSTipusComercials : TypedDataSet
    {
        public TipusComercialsDataTable TipusComercials
        {
            get { return Table<TipusComercialsDataTable>(); }
        }

        public class TipusComercialsDataTable : TypedTable<TipusComercialsRow>
        {
            public TipusComercialsDataTable() : base("TipusComercials") { }

            protected override void Build()
            {
                Key<int>("Id_TipusComercial");
                Col<string>("Nom");
            }

            /// <summary>
            /// These look the columns up by the names Build gave them, so renaming a column in
            /// Build must be matched here.
            /// </summary>
            public DataColumn Id_TipusComercialColumn { get { return Columns["Id_TipusComercial"]; } }
            public DataColumn NomColumn { get { return Columns["Nom"]; } }

            public TipusComercialsRow NewTipusComercialsRow() { return NewTypedRow(); }
            public void AddTipusComercialsRow(TipusComercialsRow row) { Rows.Add(row); }
            public TipusComercialsRow FindById_TipusComercial(int id_TipusComercial) { return FindTyped(id_TipusComercial); }
        }

        public class TipusComercialsRow : TypedRow
        {
            internal TipusComercialsRow(DataRowBuilder rb) : base(rb) { }

            public int Id_TipusComercial { get { return Get<int>("Id_TipusComercial"); } set { Set("Id_TipusComercial", value); } }
            public string Nom { get { return Get<string>("Nom"); } set { Set("Nom", value); } }
        }
    }
}
