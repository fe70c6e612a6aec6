/*
 * Typed DataSet for client types, each a key and a name, with a row class whose properties read
 * and write the columns by name. The adapter's getCountsOfChilds counts the Clients rows that
 * refer to a type through Id_TipusClient.
 */
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.TipusClients
{
    public partial class DSTipusClients : TypedDataSet
    {
        public TipusClientsDataTable TipusClients
        {
            get { return Table<TipusClientsDataTable>(); }
        }

        public class TipusClientsDataTable : TypedTable<TipusClientsRow>
        {
            public TipusClientsDataTable() : base("TipusClients") { }

            protected override void Build()
            {
                // The single key column: FindById_TipusClient looks rows up by this value, and
                // Clients rows refer to it.
                Key<int>("Id_TipusClient");
                Col<string>("Nom");
            }

            public DataColumn Id_TipusClientColumn { get { return Columns["Id_TipusClient"]; } }
            public DataColumn NomColumn { get { return Columns["Nom"]; } }

            public TipusClientsRow NewTipusClientsRow() { return NewTypedRow(); }
            public void AddTipusClientsRow(TipusClientsRow row) { Rows.Add(row); }
            public TipusClientsRow FindById_TipusClient(int id_TipusClient) { return FindTyped(id_TipusClient); }
        }

        public class TipusClientsRow : TypedRow
        {
            internal TipusClientsRow(DataRowBuilder rb) : base(rb) { }

            public int Id_TipusClient { get { return Get<int>("Id_TipusClient"); } set { Set("Id_TipusClient", value); } }
            public string Nom { get { return Get<string>("Nom"); } set { Set("Nom", value); } }
        }
    }
}
