/*
 * Loads audit entries into a caller's AuditoriaDataTable, filtered either by Id_Article or by
 * TipusEvent, each through FillWhere with the single value passed as @p0. The TipusEvent filter is
 * an exact string equality, not a pattern match.
 */
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Auditoria.DSAuditoriaTableAdapters
{
    public class AuditoriaTableAdapter : TableAdapterBase<DSAuditoria.AuditoriaDataTable>
    {
        public AuditoriaTableAdapter() : base("Auditoria") { }

        public int FillByArticle(DSAuditoria.AuditoriaDataTable dataTable, long Id_Article)
        {
            return FillWhere(dataTable, "\"Id_Article\" = @p0", Id_Article);
        }

        public int FillByTipusEvent(DSAuditoria.AuditoriaDataTable dataTable, string TipusEvent)
        {
            return FillWhere(dataTable, "\"TipusEvent\" = @p0", TipusEvent);
        }
    }
}
