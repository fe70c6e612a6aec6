/*
 * Keeps a user's appointments in a typed DataSet, filled and written through one table adapter
 * against the company database. initializeConnections points the adapter at a database. The fill
 * methods load one appointment or all of a user's, the parameterised CreateNewMainObject adds new
 * ones, and Save writes every pending change. The Loaded flag and FilaAgenda are set by the fills
 * and the create, and ClearDataSet resets both.
 */
using System;
using System.Data;
using Sys.CoreGestor.DAL.Agenda;
using Sys.CoreGestor.DAL.Agenda.DSAgendaTableAdapters;

namespace Sys.CoreGestor.BLL.Agenda
{
    /// <summary>
    /// The appointments of a user's agenda, kept in the company database. FilaAgenda is the current row
    /// after a single-row fill or a create.
    /// </summary>
    public class Agenda : CoreObject, IDisposable
    {
        private DSAgenda _dsAgenda = new DSAgenda();
        private AgendaTableAdapter _taAgenda = new AgendaTableAdapter();
        private DSAgenda.AgendaRow _filaAgenda = null;

        #region Constructors

        public Agenda()
            : base()
        { }

        public Agenda(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        public override void initializeConnections(string pConnectionString)
        {
            // An invalid or blank string leaves the adapter on the connection it already had.
            if (Sys.CoreControls.CoreSettings.IsValidConnectionString(pConnectionString)) _taAgenda.Connection.ConnectionString = pConnectionString;
        }

        public override Boolean Save()
        {
            Boolean res = false;

            try
            {
                // With no added, changed or deleted rows the adapter is not called and the save
                // still gives true. Any failure is passed to putError and gives false.
                if (_dsAgenda.Agenda.GetChanges() != null) _taAgenda.Update(_dsAgenda.Agenda);
                res = true;
            }
            catch (Exception e)
            {
                putError(e, "Agenda.cs", "Save");
            }

            return res;
        }

        public override Boolean ClearDataSet()
        {
            _filaAgenda = null;
            _dsAgenda.Clear();
            _loaded = false;
            return true;
        }

        public override bool CreateNewMainObject()
        {
            // Gives false without adding a row. An appointment needs its user, subject and times,
            // and only the overload below receives them.
            return false;
        }

        /// <summary>A new appointment of the user, added to the DataSet; it is written by Save.</summary>
        public bool CreateNewMainObject(long idUsuari, string assumpte, DateTime inici, DateTime fi)
        {
            Boolean fgRet = false;

            try
            {
                DSAgenda.AgendaRow row = _dsAgenda.Agenda.NewAgendaRow();
                row.Id_Usuari = idUsuari;
                // A null subject is stored as an empty string, and every new appointment starts as
                // not all-day.
                row.Assumpte = assumpte ?? String.Empty;
                row.Inici = inici;
                row.Fi = fi;
                row.TotElDia = false;
                _dsAgenda.Agenda.AddAgendaRow(row);

                _filaAgenda = row;
                fgRet = true;
            }
            catch (Exception e)
            {
                putError(e, "Agenda.cs", "CreateNewMainObject");
            }

            return fgRet;
        }

        public override System.Data.DataSet DataSet
        {
            get { return _dsAgenda; }
        }

        public DSAgenda.AgendaRow FilaAgenda
        {
            get { return _filaAgenda; }
        }

        #endregion

        #region FillData

        public void fillAgenda(Int64 idAgenda)
        {
            _dsAgenda.Agenda.Clear();
            _taAgenda.FillByAgenda(_dsAgenda.Agenda, idAgenda);

            // Loaded only on exactly one match. An id with no row, or with more than one, leaves
            // FilaAgenda null.
            _loaded = _dsAgenda.Agenda.Count == 1;
            _filaAgenda = _loaded ? _dsAgenda.Agenda[0] : null;
        }

        public void fillAgendaByUsuari(Int64 idUsuari)
        {
            _dsAgenda.Agenda.Clear();
            _taAgenda.FillByUsuari(_dsAgenda.Agenda, idUsuari);

            // This fill sets Loaded when the user has any appointment, but it does not set
            // FilaAgenda.
            _loaded = _dsAgenda.Agenda.Count > 0;
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            if (_dsAgenda != null) _dsAgenda.Dispose();
            if (_taAgenda != null) _taAgenda.Dispose();
            _loaded = false;
        }

        #endregion
    }
}
