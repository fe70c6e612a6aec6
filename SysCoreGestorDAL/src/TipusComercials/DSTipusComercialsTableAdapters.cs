/*
 * Loads sales-rep types by key and counts the Comercials rows that point at a type, using the
 * shared table adapter base.
 */
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.TipusComercials.DSTipusComercialsTableAdapters
{
    public class TipusComercialsTableAdapter : TableAdapterBase<DSTipusComercials.TipusComercialsDataTable>
    {
        public TipusComercialsTableAdapter() : base("TipusComercials") { }

        public int FillByTipusComercial(DSTipusComercials.TipusComercialsDataTable dataTable, int Id_TipusComercial)
        {
            return FillWhere(dataTable, "\"Id_TipusComercial\" = @p0", Id_TipusComercial);
        }

        /// <summary>How many sales reps are of the type.</summary>
        public object getCountsOfChilds(int Id_TipusComercial)
        {
            // The count comes back boxed as a long; 0 means no sales rep has this type.
            return Scalar("SELECT count(*) FROM \"Comercials\" WHERE \"Id_TipusComercial\" = @p0", Id_TipusComercial);
        }
    }
}
