/*
 * Typed DataSet for tariffs. Build declares the columns, the row class maps each one to a
 * property, and paired Is…Null and Set…Null methods cover the columns that may hold null. Tariffs
 * point to a parent through Id_TarifaPare, and the Cost flag separates cost tariffs from sale
 * tariffs. The adapter's default-tariff query uses that flag together with TarifaPerDefecte.
 */
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Tarifes
{
    public partial class DSTarifes : TypedDataSet
    {
        public TarifesDataTable Tarifes
        {
            get { return Table<TarifesDataTable>(); }
        }

        public class TarifesDataTable : TypedTable<TarifesRow>
        {
            public TarifesDataTable() : base("Tarifes") { }

            protected override void Build()
            {
                Key<int>("Id_Tarifa");
                Col<string>("Nom");
                Col<string>("Descripcio");
                // True for a cost tariff and false for a sale tariff. FillByTarifaPerDefecte
                // compares its Cost argument with this column and also requires TarifaPerDefecte.
                Col<bool>("Cost");
                Col<bool>("TarifaPerDefecte");
                Col<bool>("IvaInclos");
                // Declared int? so the column can hold null for a tariff with no parent. The row
                // property is typed int, so IsId_TarifaPareNull is how to tell the null case
                // apart. Id_TipoCalculPreu on the next line follows the same pattern.
                Col<int?>("Id_TarifaPare");
                Col<int?>("Id_TipoCalculPreu");
                // Both increments are decimal, which the base adapter sends to PostgreSQL as
                // numeric.
                Col<decimal>("IncrementCost");
                Col<decimal>("IncrementVenta");
            }

            /// <summary>
            /// These look the columns up by the names Build gave them, so renaming a column in
            /// Build means changing the string here as well.
            /// </summary>
            public DataColumn Id_TarifaColumn { get { return Columns["Id_Tarifa"]; } }
            public DataColumn NomColumn { get { return Columns["Nom"]; } }

            public TarifesRow NewTarifesRow() { return NewTypedRow(); }
            public void AddTarifesRow(TarifesRow row) { Rows.Add(row); }
            public TarifesRow FindById_Tarifa(int id_Tarifa) { return FindTyped(id_Tarifa); }
        }

        public class TarifesRow : TypedRow
        {
            internal TarifesRow(DataRowBuilder rb) : base(rb) { }

            public int Id_Tarifa { get { return Get<int>("Id_Tarifa"); } set { Set("Id_Tarifa", value); } }
            public string Nom { get { return Get<string>("Nom"); } set { Set("Nom", value); } }
            public string Descripcio { get { return Get<string>("Descripcio"); } set { Set("Descripcio", value); } }
            public bool Cost { get { return Get<bool>("Cost"); } set { Set("Cost", value); } }
            public bool TarifaPerDefecte { get { return Get<bool>("TarifaPerDefecte"); } set { Set("TarifaPerDefecte", value); } }
            public bool IvaInclos { get { return Get<bool>("IvaInclos"); } set { Set("IvaInclos", value); } }
            public int Id_TarifaPare { get { return Get<int>("Id_TarifaPare"); } set { Set("Id_TarifaPare", value); } }
            public int Id_TipoCalculPreu { get { return Get<int>("Id_TipoCalculPreu"); } set { Set("Id_TipoCalculPreu", value); } }
            public decimal IncrementCost { get { return Get<decimal>("IncrementCost"); } set { Set("IncrementCost", value); } }
            public decimal IncrementVenta { get { return Get<decimal>("IncrementVenta"); } set { Set("IncrementVenta", value); } }

            /// <summary>
            /// Only Descripcio and the two optional ids get null helpers. Nom, the three flags and
            /// the increments have none.
            /// </summary>
            public bool IsDescripcioNull() { return IsNull("Descripcio"); }
            public void SetDescripcioNull() { SetNull("Descripcio"); }
            public bool IsId_TarifaPareNull() { return IsNull("Id_TarifaPare"); }
            public void SetId_TarifaPareNull() { SetNull("Id_TarifaPare"); }
            public bool IsId_TipoCalculPreuNull() { return IsNull("Id_TipoCalculPreu"); }
            public void SetId_TipoCalculPreuNull() { SetNull("Id_TipoCalculPreu"); }
        }
    }
}
