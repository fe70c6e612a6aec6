/*
 * Reads VAT types by key or by predecessor, and counts how many rows elsewhere still refer to a
 * type.
 */
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.TipusIva.DSTipusIvaTableAdapters
{
    public class TipusIvaTableAdapter : TableAdapterBase<DSTipusIva.TipusIvaDataTable>
    {
        public TipusIvaTableAdapter() : base("TipusIva") { }

        public int FillByTipusIva(DSTipusIva.TipusIvaDataTable dataTable, int Id_TipusIva)
        {
            return FillWhere(dataTable, "\"Id_TipusIva\" = @p0", Id_TipusIva);
        }

        /// <summary>The types that replace the given one.</summary>
        public int FillBySucesor(DSTipusIva.TipusIvaDataTable dataTable, int Id_TipusIva)
        {
            // Matches the given id against the predecessor column, not the key: for id 3 it loads
            // every type whose Id_TipusIvaPrecedent is 3.
            return FillWhere(dataTable, "\"Id_TipusIvaPrecedent\" = @p0", Id_TipusIva);
        }

        /// <summary>How many types replace the given one.</summary>
        public object getCountsOfSucesors(int Id_TipusIva)
        {
            return Scalar("SELECT count(*) FROM \"TipusIva\" WHERE \"Id_TipusIvaPrecedent\" = @p0", Id_TipusIva);
        }

        /// <summary>How many clients, suppliers, sales documents, articles and families use the type.</summary>
        public object getCountsOfChilds(int Id_TipusIva)
        {
            // One statement adds up seven subquery counts. Each subquery names @p0, and all seven
            // bind to the single parameter built from Id_TipusIva. With 2 clients and 1 article
            // using the type and nothing else, the result is 3. Successor types are not part of
            // this sum; getCountsOfSucesors counts those.
            return Scalar("SELECT (SELECT count(*) FROM \"Clients\" WHERE \"Id_TipusIva\" = @p0) + " +
                "(SELECT count(*) FROM \"Proveidors\" WHERE \"Id_TipusIva\" = @p0) + " +
                "(SELECT count(*) FROM \"Articles\" WHERE \"Id_TipusIva\" = @p0) + " +
                "(SELECT count(*) FROM \"Families\" WHERE \"Id_TipusIva\" = @p0) + " +
                "(SELECT count(*) FROM \"PressupostosVenda\" WHERE \"Id_TipusIva\" = @p0) + " +
                "(SELECT count(*) FROM \"AlbaransVenda\" WHERE \"Id_TipusIva\" = @p0) + " +
                "(SELECT count(*) FROM \"FacturesVenda\" WHERE \"Id_TipusIva\" = @p0)", Id_TipusIva);
        }
    }
}
