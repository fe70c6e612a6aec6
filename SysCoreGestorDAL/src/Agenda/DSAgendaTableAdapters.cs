/*
 * Loads Agenda rows into a caller's AgendaDataTable through FillWhere, either by row id or by
 * Id_Usuari ordered by Inici. In both cases the single value is passed as @p0.
 */
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Agenda.DSAgendaTableAdapters
{
    public class AgendaTableAdapter : TableAdapterBase<DSAgenda.AgendaDataTable>
    {
        public AgendaTableAdapter() : base("Agenda") { }

        public int FillByAgenda(DSAgenda.AgendaDataTable dataTable, long Id_Agenda)
        {
            return FillWhere(dataTable, "\"Id_Agenda\" = @p0", Id_Agenda);
        }

        public int FillByUsuari(DSAgenda.AgendaDataTable dataTable, long Id_Usuari)
        {
            return FillWhere(dataTable, "\"Id_Usuari\" = @p0 ORDER BY \"Inici\"", Id_Usuari);
        }
    }
}
