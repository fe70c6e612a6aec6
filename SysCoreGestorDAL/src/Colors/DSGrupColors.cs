/*
 * Defines a typed data set with one GrupColors table keyed by Id_GrupColors, with a Nom column and
 * a nullable Descripcio column. Columns are declared in Build and accessed by the same names from
 * the row properties. The table adds column handles plus New, Add and find-by-id helpers.
 */
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Colors
{
    public partial class DSGrupColors : TypedDataSet
    {
        public GrupColorsDataTable GrupColors
        {
            get { return Table<GrupColorsDataTable>(); }
        }

        public class GrupColorsDataTable : TypedTable<GrupColorsRow>
        {
            public GrupColorsDataTable() : base("GrupColors") { }

            protected override void Build()
            {
                Key<int>("Id_GrupColors");
                Col<string>("Nom");
                Col<string>("Descripcio");
            }

            /// <summary>
            /// Each read looks the column up by name, and a name that is not in the table gives
            /// null instead of an exception.
            /// </summary>
            public DataColumn Id_GrupColorsColumn { get { return Columns["Id_GrupColors"]; } }
            public DataColumn NomColumn { get { return Columns["Nom"]; } }

            public GrupColorsRow NewGrupColorsRow() { return NewTypedRow(); }
            public void AddGrupColorsRow(GrupColorsRow row) { Rows.Add(row); }
            public GrupColorsRow FindById_GrupColors(int id_GrupColors) { return FindTyped(id_GrupColors); }
        }

        public class GrupColorsRow : TypedRow
        {
            /// <summary>
            /// The constructor is internal, so rows outside this assembly are created through
            /// NewGrupColorsRow.
            /// </summary>
            internal GrupColorsRow(DataRowBuilder rb) : base(rb) { }

            public int Id_GrupColors { get { return Get<int>("Id_GrupColors"); } set { Set("Id_GrupColors", value); } }
            public string Nom { get { return Get<string>("Nom"); } set { Set("Nom", value); } }
            public string Descripcio { get { return Get<string>("Descripcio"); } set { Set("Descripcio", value); } }

            public bool IsDescripcioNull() { return IsNull("Descripcio"); }
            public void SetDescripcioNull() { SetNull("Descripcio"); }
        }
    }
}
