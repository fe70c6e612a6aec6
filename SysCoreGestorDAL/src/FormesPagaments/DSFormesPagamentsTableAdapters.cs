/*
 * Loads payment methods and their instalments into the typed tables, and counts the records that
 * still refer to a payment method. Each adapter is bound to its table name in the constructor.
 * Each query method binds its id argument to @p0 and returns what FillWhere, FillQuery or Scalar
 * gives back.
 */
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.FormesPagaments.DSFormesPagamentsTableAdapters
{
    public class FormesPagamentsTableAdapter : TableAdapterBase<DSFormesPagaments.FormesPagamentsDataTable>
    {
        public FormesPagamentsTableAdapter() : base("FormesPagaments") { }

        public int FillByFormaPagament(DSFormesPagaments.FormesPagamentsDataTable dataTable, int Id_FormaPagament)
        {
            return FillWhere(dataTable, "\"Id_FormaPagament\" = @p0", Id_FormaPagament);
        }

        /// <summary>How many clients, suppliers and sales documents use the payment method.</summary>
        public object getCountsOfChilds(int Id_FormaPagament)
        {
            // The five counts are added into one number, so the result tells whether the method is
            // in use, not where: 2 clients and 1 invoice give 3. The single @p0 is reused in every
            // subquery, and the object result must be converted before it is compared to zero.
            return Scalar("SELECT (SELECT count(*) FROM \"Clients\" WHERE \"Id_FormaPagament\" = @p0) + " +
                "(SELECT count(*) FROM \"Proveidors\" WHERE \"Id_FormaPagament\" = @p0) + " +
                "(SELECT count(*) FROM \"PressupostosVenda\" WHERE \"Id_FormaPagament\" = @p0) + " +
                "(SELECT count(*) FROM \"AlbaransVenda\" WHERE \"Id_FormaPagament\" = @p0) + " +
                "(SELECT count(*) FROM \"FacturesVenda\" WHERE \"Id_FormaPagament\" = @p0)", Id_FormaPagament);
        }
    }

    public class FormesPagamentsTerminisTableAdapter : TableAdapterBase<DSFormesPagaments.FormesPagamentsTerminisDataTable>
    {
        public FormesPagamentsTerminisTableAdapter() : base("FormesPagamentsTerminis") { }

        public int FillByFormaPagament(DSFormesPagaments.FormesPagamentsTerminisDataTable dataTable, int Id_FormaPagament)
        {
            // Sorted by Dies, so instalments of 60 and 30 days come back with the 30-day one
            // first.
            return FillQuery(dataTable, "SELECT * FROM " + From + " WHERE \"Id_FormaPagament\" = @p0 ORDER BY \"Dies\"", Id_FormaPagament);
        }
    }
}
