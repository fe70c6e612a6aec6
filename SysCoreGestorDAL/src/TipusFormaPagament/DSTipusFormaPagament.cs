/*
 * Typed DataSet for payment-method types: a key, a code, a description and the Remesable flag,
 * with a row class that reads and writes each column by name. Only the key has a DataColumn
 * accessor, and no column has null helpers.
 */
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.TipusFormaPagament
{
    public partial class DSTipusFormaPagament : TypedDataSet
    {
        public TipusFormaPagamentDataTable TipusFormaPagament
        {
            get { return Table<TipusFormaPagamentDataTable>(); }
        }

        public class TipusFormaPagamentDataTable : TypedTable<TipusFormaPagamentRow>
        {
            public TipusFormaPagamentDataTable() : base("TipusFormaPagament") { }

            protected override void Build()
            {
                Key<int>("Id_TipusFormaPagament");
                Col<string>("Codi");
                Col<string>("Descripcio");
                // A bool column, which the base adapter sends to PostgreSQL as boolean on insert
                // and update.
                Col<bool>("Remesable");
            }

            /// <summary>
            /// Finds the column by the name used in Build, so renaming the key there means changing
            /// this string too.
            /// </summary>
            public DataColumn Id_TipusFormaPagamentColumn { get { return Columns["Id_TipusFormaPagament"]; } }

            public TipusFormaPagamentRow NewTipusFormaPagamentRow() { return NewTypedRow(); }
            public void AddTipusFormaPagamentRow(TipusFormaPagamentRow row) { Rows.Add(row); }
            public TipusFormaPagamentRow FindById_TipusFormaPagament(int id_TipusFormaPagament) { return FindTyped(id_TipusFormaPagament); }
        }

        public class TipusFormaPagamentRow : TypedRow
        {
            internal TipusFormaPagamentRow(DataRowBuilder rb) : base(rb) { }

            public int Id_TipusFormaPagament { get { return Get<int>("Id_TipusFormaPagament"); } set { Set("Id_TipusFormaPagament", value); } }
            public string Codi { get { return Get<string>("Codi"); } set { Set("Codi", value); } }
            public string Descripcio { get { return Get<string>("Descripcio"); } set { Set("Descripcio", value); } }
            public bool Remesable { get { return Get<bool>("Remesable"); } set { Set("Remesable", value); } }
        }
    }
}
