/*
 * Defines a typed data set holding one Agenda table, whose rows expose each column as a typed
 * property. The table declares its columns once in Build, by name and CLR type, and every row
 * property reads and writes through those same names with Get and Set. A renamed column therefore
 * has to change in both places, and the compiler cannot catch a mismatch because the names are
 * plain strings. Rows are obtained from NewAgendaRow, filled through the properties and then added
 * with AddAgendaRow. FindById_Agenda looks one up by its id.
 */
using System;
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Agenda
{
    /// <summary>The appointments of the agenda (TelleZo.AppointmentsHelper.CalendarManager).</summary>
    public partial class DSAgenda : TypedDataSet
    {
        public AgendaDataTable Agenda
        {
            get { return Table<AgendaDataTable>(); }
        }

        public class AgendaDataTable : TypedTable<AgendaRow>
        {
            /// <summary>
            /// The name "Agenda" passed here is the same string that AgendaTableAdapter passes to
            /// its own base.
            /// </summary>
            public AgendaDataTable() : base("Agenda") { }

            protected override void Build()
            {
                // Id_Agenda is the only column declared with Key rather than Col, and it is the
                // column whose value FindById_Agenda receives.
                Key<long>("Id_Agenda");
                Col<long>("Id_Usuari");
                Col<string>("Assumpte");
                Col<string>("Descripcio");
                Col<DateTime>("Inici");
                Col<DateTime>("Fi");
                Col<bool>("TotElDia");
                Col<string>("Avis");
                Col<string>("Categoria");
            }

            public AgendaRow NewAgendaRow() { return NewTypedRow(); }
            public void AddAgendaRow(AgendaRow row) { Rows.Add(row); }
            public AgendaRow FindById_Agenda(long id_Agenda) { return FindTyped(id_Agenda); }
        }

        public class AgendaRow : TypedRow
        {
            /// <summary>
            /// The constructor is internal, so code outside this assembly gets rows through
            /// NewAgendaRow instead of building them itself.
            /// </summary>
            internal AgendaRow(DataRowBuilder rb) : base(rb) { }

            public long Id_Agenda { get { return Get<long>("Id_Agenda"); } set { Set("Id_Agenda", value); } }
            public long Id_Usuari { get { return Get<long>("Id_Usuari"); } set { Set("Id_Usuari", value); } }
            public string Assumpte { get { return Get<string>("Assumpte"); } set { Set("Assumpte", value); } }
            public string Descripcio { get { return Get<string>("Descripcio"); } set { Set("Descripcio", value); } }
            public DateTime Inici { get { return Get<DateTime>("Inici"); } set { Set("Inici", value); } }
            public DateTime Fi { get { return Get<DateTime>("Fi"); } set { Set("Fi", value); } }
            public bool TotElDia { get { return Get<bool>("TotElDia"); } set { Set("TotElDia", value); } }
            public string Avis { get { return Get<string>("Avis"); } set { Set("Avis", value); } }
            public string Categoria { get { return Get<string>("Categoria"); } set { Set("Categoria", value); } }

            /// <summary>
            /// Descripcio can be tested for null but has no method here to set it to null. Avis and
            /// Categoria have both the test and the setter.
            /// </summary>
            public bool IsDescripcioNull() { return IsNull("Descripcio"); }
            public bool IsAvisNull() { return IsNull("Avis"); }
            public void SetAvisNull() { SetNull("Avis"); }
            public bool IsCategoriaNull() { return IsNull("Categoria"); }
            public void SetCategoriaNull() { SetNull("Categoria"); }
        }
    }
}
