/*
 * Loads budget chapters by id and counts the articles that belong to a chapter, so a caller can
 * tell whether the chapter is still in use.
 */
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Partidas.DSPartidasTableAdapters
{
    public class PartidasTableAdapter : TableAdapterBase<DSPartidas.PartidasDataTable>
    {
        public PartidasTableAdapter() : base("Partidas") { }

        public int FillByPartida(DSPartidas.PartidasDataTable dataTable, int Id_Partida)
        {
            return FillWhere(dataTable, "\"Id_Partida\" = @p0", Id_Partida);
        }

        /// <summary>How many articles are in the budget chapter.</summary>
        public object getCountsOfChilds(int Id_Partida)
        {
            // Returns a single count as an object, and a result of zero means no article names the
            // chapter.
            return Scalar("SELECT count(*) FROM \"Articles\" WHERE \"Id_Partida\" = @p0", Id_Partida);
        }
    }
}
