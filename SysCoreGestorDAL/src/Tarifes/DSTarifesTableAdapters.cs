using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Tarifes.DSTarifesTableAdapters
{
    public class TarifesTableAdapter : TableAdapterBase<DSTarifes.TarifesDataTable>
    {
        public TarifesTableAdapter() : base("Tarifes") { }

        public int FillByTarifa(DSTarifes.TarifesDataTable dataTable, int Id_Tarifa)
        {
            return FillWhere(dataTable, "\"Id_Tarifa\" = @p0", Id_Tarifa);
        }

        /// <summary>The default tariffs of the kind (cost or sale).</summary>
        public int FillByTarifaPerDefecte(DSTarifes.TarifesDataTable dataTable, bool Cost)
        {
            return FillWhere(dataTable, "\"TarifaPerDefecte\" AND \"Cost\" = @p0", Cost);
        }

        /// <summary>How many tariffs take the tariff as their parent.</summary>
        public object getCountsOfChilds(int Id_Tarifa)
        {
            return Scalar("SELECT count(*) FROM \"Tarifes\" WHERE \"Id_TarifaPare\" = @p0", Id_Tarifa);
        }
    }
}
