/*
 * Defines a typed table of advertising sources, each made of an int key and a name. The table
 * exposes both column objects and finds a row by key through FindTyped.
 */
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Publicitat
{
    public partial class DSPublicitat : TypedDataSet
    {
        public PublicitatDataTable Publicitat
        {
            get { return Table<PublicitatDataTable>(); }
        }

        public class PublicitatDataTable : TypedTable<PublicitatRow>
        {
            public PublicitatDataTable() : base("Publicitat") { }

            protected override void Build()
            {
                // The key column; FindById_Publicitat passes its single int to FindTyped.
                Key<int>("Id_Publicitat");
                // Nom has no null helper on the row.
                Col<string>("Nom");
            }

            public DataColumn Id_PublicitatColumn { get { return Columns["Id_Publicitat"]; } }
            public DataColumn NomColumn { get { return Columns["Nom"]; } }

            public PublicitatRow NewPublicitatRow() { return NewTypedRow(); }
            public void AddPublicitatRow(PublicitatRow row) { Rows.Add(row); }
            public PublicitatRow FindById_Publicitat(int id_Publicitat) { return FindTyped(id_Publicitat); }
        }

        public class PublicitatRow : TypedRow
        {
            internal PublicitatRow(DataRowBuilder rb) : base(rb) { }

            public int Id_Publicitat { get { return Get<int>("Id_Publicitat"); } set { Set("Id_Publicitat", value); } }
            public string Nom { get { return Get<string>("Nom"); } set { Set("Nom", value); } }
        }
    }
}
