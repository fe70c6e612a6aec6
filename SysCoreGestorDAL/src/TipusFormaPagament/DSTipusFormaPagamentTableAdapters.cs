/*
 * Loads payment-method types by key and counts the FormesPagaments rows that use a type, over the
 * shared table adapter base.
 */
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.TipusFormaPagament.DSTipusFormaPagamentTableAdapters
{
    public class TipusFormaPagamentTableAdapter : TableAdapterBase<DSTipusFormaPagament.TipusFormaPagamentDataTable>
    {
        public TipusFormaPagamentTableAdapter() : base("TipusFormaPagament") { }

        public int FillByTipusFormaPagament(DSTipusFormaPagament.TipusFormaPagamentDataTable dataTable, int Id_TipusFormaPagament)
        {
            return FillWhere(dataTable, "\"Id_TipusFormaPagament\" = @p0", Id_TipusFormaPagament);
        }

        /// <summary>How many payment methods are of the type.</summary>
        public object getCountsOfChilds(int Id_TipusFormaPagament)
        {
            // Gives a boxed long count of the payment methods pointing at the type; it is 0 when
            // none do.
            return Scalar("SELECT count(*) FROM \"FormesPagaments\" WHERE \"Id_TipusFormaPagament\" = @p0", Id_TipusFormaPagament);
        }
    }
}
