/*
 * Defines a typed data set with one Colors table keyed by Id_Color. Build declares the columns by
 * name and type, and the row properties read and write them by those same names. The table also
 * exposes column handles for Id_Color and Nom, plus New, Add and find-by-id helpers. Nom is the
 * only text column with no null test or null setter on the row.
 */
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Colors
{
    public partial class DSColors : TypedDataSet
    {
        public ColorsDataTable Colors
        {
            get { return Table<ColorsDataTable>(); }
        }

        public class ColorsDataTable : TypedTable<ColorsRow>
        {
            public ColorsDataTable() : base("Colors") { }

            protected override void Build()
            {
                Key<int>("Id_Color");
                Col<string>("Nom");
                Col<string>("Descripcio");
                Col<string>("RGB");
                Col<string>("Textura");
            }

            /// <summary>
            /// Each read looks the column up by name. The DataColumnCollection string indexer
            /// returns null rather than throwing when no column has that name, so these strings
            /// must match Build.
            /// </summary>
            public DataColumn Id_ColorColumn { get { return Columns["Id_Color"]; } }
            public DataColumn NomColumn { get { return Columns["Nom"]; } }

            public ColorsRow NewColorsRow() { return NewTypedRow(); }
            public void AddColorsRow(ColorsRow row) { Rows.Add(row); }
            public ColorsRow FindById_Color(int id_Color) { return FindTyped(id_Color); }
        }

        public class ColorsRow : TypedRow
        {
            /// <summary>
            /// The constructor is internal, so code outside this assembly gets rows from
            /// NewColorsRow.
            /// </summary>
            internal ColorsRow(DataRowBuilder rb) : base(rb) { }

            public int Id_Color { get { return Get<int>("Id_Color"); } set { Set("Id_Color", value); } }
            public string Nom { get { return Get<string>("Nom"); } set { Set("Nom", value); } }
            public string Descripcio { get { return Get<string>("Descripcio"); } set { Set("Descripcio", value); } }
            public string RGB { get { return Get<string>("RGB"); } set { Set("RGB", value); } }
            public string Textura { get { return Get<string>("Textura"); } set { Set("Textura", value); } }

            public bool IsDescripcioNull() { return IsNull("Descripcio"); }
            public void SetDescripcioNull() { SetNull("Descripcio"); }
            public bool IsRGBNull() { return IsNull("RGB"); }
            public void SetRGBNull() { SetNull("RGB"); }
            public bool IsTexturaNull() { return IsNull("Textura"); }
            public void SetTexturaNull() { SetNull("Textura"); }
        }
    }
}
