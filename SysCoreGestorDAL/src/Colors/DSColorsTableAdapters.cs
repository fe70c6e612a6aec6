/*
 * Loads Colors rows into a caller's ColorsDataTable by id, by exact name, or through the
 * RelacioGrupColorProveidorColor link table joined to ProveidorsGrupsColors. It can also count a
 * colour's link rows. Every query takes one value, passed as @p0.
 */
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Colors.DSColorsTableAdapters
{
    public class ColorsTableAdapter : TableAdapterBase<DSColors.ColorsDataTable>
    {
        public ColorsTableAdapter() : base("Colors") { }

        public int FillByColor(DSColors.ColorsDataTable dataTable, int Id_Color)
        {
            return FillWhere(dataTable, "\"Id_Color\" = @p0", Id_Color);
        }

        public int FillByNom(DSColors.ColorsDataTable dataTable, string Nom)
        {
            return FillWhere(dataTable, "\"Nom\" = @p0", Nom);
        }

        /// <summary>The colours of the supplier's colour groups.</summary>
        public int FillByProveidor(DSColors.ColorsDataTable dataTable, long Id_Proveidor)
        {
            // The join sits inside an IN subquery, so a colour reached through several of the
            // supplier's groups is still loaded only once. For example, if supplier 7 has two
            // groups that both list colour 3, colour 3 appears as a single row. A supplier with no
            // links loads nothing.
            return FillWhere(dataTable, "\"Id_Color\" IN (SELECT r.\"Id_Color\" FROM \"RelacioGrupColorProveidorColor\" r " +
                "JOIN \"ProveidorsGrupsColors\" p ON p.\"Id_ProveidorsGrupsColors\" = r.\"Id_ProveidorsGrupsColors\" WHERE p.\"Id_Proveidor\" = @p0)", Id_Proveidor);
        }

        /// <summary>The colours that some supplier gives in the colour group.</summary>
        public int FillByGrupColor(DSColors.ColorsDataTable dataTable, int Id_GrupColors)
        {
            return FillWhere(dataTable, "\"Id_Color\" IN (SELECT r.\"Id_Color\" FROM \"RelacioGrupColorProveidorColor\" r " +
                "JOIN \"ProveidorsGrupsColors\" p ON p.\"Id_ProveidorsGrupsColors\" = r.\"Id_ProveidorsGrupsColors\" WHERE p.\"Id_GrupColors\" = @p0)", Id_GrupColors);
        }

        /// <summary>How many supplier colour groups use the colour.</summary>
        public object getCountsOfChilds(int Id_Color)
        {
            // This counts link rows whose Id_Color matches, so zero means no link uses the colour.
            // The result comes back as object and has to be converted to a number by the caller.
            return Scalar("SELECT count(*) FROM \"RelacioGrupColorProveidorColor\" WHERE \"Id_Color\" = @p0", Id_Color);
        }
    }
}
