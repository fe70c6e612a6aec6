/*
 * Reads the Series table through the shared table adapter base: it fills rows by key or by name,
 * and counts the supplier-article rows that point at a series.
 */
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Series.DSSeriesTableAdapters
{
    public class SeriesTableAdapter : TableAdapterBase<DSSeries.SeriesDataTable>
    {
        public SeriesTableAdapter() : base("Series") { }

        public int FillBySerie(DSSeries.SeriesDataTable dataTable, int Id_Serie)
        {
            return FillWhere(dataTable, "\"Id_Serie\" = @p0", Id_Serie);
        }

        public int FillByNom(DSSeries.SeriesDataTable dataTable, string Nom)
        {
            return FillWhere(dataTable, "\"Nom\" = @p0", Nom);
        }

        /// <summary>How many supplier articles are made in the series.</summary>
        public object getCountsOfChilds(int Id_Serie)
        {
            // The value comes back boxed from Scalar. PostgreSQL's count(*) is a bigint, so it
            // arrives as a long, and a series that no row refers to gives 0 rather than null.
            return Scalar("SELECT count(*) FROM \"ArticleProveidorSerie\" WHERE \"Id_Serie\" = @p0", Id_Serie);
        }
    }
}
