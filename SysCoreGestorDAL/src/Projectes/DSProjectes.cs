/*
 * Defines a typed table of projects with a name, a description and start and end dates. The row
 * reads and writes each column by name through Get and Set. It offers null checks only for the
 * description and the two dates, and no SetNull helpers.
 */
using System;
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Projectes
{
    public partial class DSProjectes : TypedDataSet
    {
        public ProjectesDataTable Projectes { get { return Table<ProjectesDataTable>(); } }

        public class ProjectesDataTable : TypedTable<ProjectesRow>
        {
            public ProjectesDataTable() : base("Projectes") { }

            protected override void Build()
            {
                // The key column; FindById_Projecte passes its single int to FindTyped.
                Key<int>("Id_Projecte");
                Col<string>("Nom");
                Col<string>("Descripcio");
                // Both dates are DateTime columns, and nothing here checks that DataFin falls on
                // or after DataInici.
                Col<DateTime>("DataInici");
                Col<DateTime>("DataFin");
            }

            public DataColumn Id_ProjecteColumn { get { return Columns["Id_Projecte"]; } }
            public DataColumn NomColumn { get { return Columns["Nom"]; } }

            public ProjectesRow NewProjectesRow() { return NewTypedRow(); }
            public void AddProjectesRow(ProjectesRow row) { Rows.Add(row); }
            public ProjectesRow FindById_Projecte(int Id_Projecte) { return FindTyped(Id_Projecte); }
        }

        public class ProjectesRow : TypedRow
        {
            internal ProjectesRow(DataRowBuilder rb) : base(rb) { }

            public int Id_Projecte { get { return Get<int>("Id_Projecte"); } set { Set("Id_Projecte", value); } }
            public string Nom { get { return Get<string>("Nom"); } set { Set("Nom", value); } }
            public string Descripcio { get { return Get<string>("Descripcio"); } set { Set("Descripcio", value); } }
            public DateTime DataInici { get { return Get<DateTime>("DataInici"); } set { Set("DataInici", value); } }
            public DateTime DataFin { get { return Get<DateTime>("DataFin"); } set { Set("DataFin", value); } }

            /// <summary>
            /// Use these checks to find out whether a column is empty; none of the three has a
            /// matching SetNull helper on this row.
            /// </summary>
            public bool IsDescripcioNull() { return IsNull("Descripcio"); }
            public bool IsDataIniciNull() { return IsNull("DataInici"); }
            public bool IsDataFinNull() { return IsNull("DataFin"); }
        }
    }
}
