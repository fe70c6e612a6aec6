/*
 * Loads a colour group by Id_GrupColors into a caller's table, and counts the
 * ProveidorsGrupsColors rows that reference a group. Each query takes its one value as @p0.
 */
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Colors.DSGrupColorsTableAdapters
{
    public class GrupColorsTableAdapter : TableAdapterBase<DSGrupColors.GrupColorsDataTable>
    {
        public GrupColorsTableAdapter() : base("GrupColors") { }

        public int FillByGrupColors(DSGrupColors.GrupColorsDataTable dataTable, int Id_GrupColors)
        {
            return FillWhere(dataTable, "\"Id_GrupColors\" = @p0", Id_GrupColors);
        }

        /// <summary>How many supplier colour groups use the colour group.</summary>
        public object getCountsOfChilds(int Id_GrupColors)
        {
            // A count of zero means no ProveidorsGrupsColors row references the group. The value
            // is returned as object and needs converting.
            return Scalar("SELECT count(*) FROM \"ProveidorsGrupsColors\" WHERE \"Id_GrupColors\" = @p0", Id_GrupColors);
        }
    }
}
