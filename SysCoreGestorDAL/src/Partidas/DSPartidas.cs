/*
 * Defines a typed table of budget chapters, each made of an int key and a name. A row is created
 * with NewPartidasRow, added with AddPartidasRow and found by key through FindTyped.
 */
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Partidas
{
    public partial class DSPartidas : TypedDataSet
    {
        public PartidasDataTable Partidas
        {
            get { return Table<PartidasDataTable>(); }
        }

        public class PartidasDataTable : TypedTable<PartidasRow>
        {
            public PartidasDataTable() : base("Partidas") { }

            protected override void Build()
            {
                // The key column; FindById_Partida passes its single int to FindTyped.
                Key<int>("Id_Partida");
                // NomPartida has no null helper on the row.
                Col<string>("NomPartida");
            }

            public DataColumn Id_PartidaColumn { get { return Columns["Id_Partida"]; } }

            public PartidasRow NewPartidasRow() { return NewTypedRow(); }
            public void AddPartidasRow(PartidasRow row) { Rows.Add(row); }
            public PartidasRow FindById_Partida(int id_Partida) { return FindTyped(id_Partida); }
        }

        public class PartidasRow : TypedRow
        {
            internal PartidasRow(DataRowBuilder rb) : base(rb) { }

            public int Id_Partida { get { return Get<int>("Id_Partida"); } set { Set("Id_Partida", value); } }
            public string NomPartida { get { return Get<string>("NomPartida"); } set { Set("NomPartida", value); } }
        }
    }
}
