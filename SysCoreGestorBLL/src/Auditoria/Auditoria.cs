/*
 * Records audit events of the company database in a typed DataSet and writes them through one
 * table adapter. Every create overload goes through NewEntry. NewEntry stamps the row with the
 * current time, the event type and the description, and, when a session is open, the user
 * responsible. The price-change overload then fills the optional columns. Rows stay in memory
 * until Save, and the two fills load the entries of an article or of one event type.
 */
using System;
using Sys.CoreControls;
using Sys.CoreGestor.BLL.Security;
using Sys.CoreGestor.DAL.Auditoria;
using Sys.CoreGestor.DAL.Auditoria.DSAuditoriaTableAdapters;

namespace Sys.CoreGestor.BLL.Auditoria
{
    /// <summary>
    /// The audit entries of the company database: each one records an event (TipusEvent: "Inici Sessió",
    /// "Increment ArticleTarifa", "Increment Taula"…), when it happened and who did it (the session's user).
    /// </summary>
    [System.ComponentModel.DataObject]
    public class Auditoria : CoreObject, IDisposable
    {
        private DSAuditoria _dsAuditoria = new DSAuditoria();
        private AuditoriaTableAdapter _taAuditoria = new AuditoriaTableAdapter();

        #region Constructors

        public Auditoria()
            : base()
        { }

        public Auditoria(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        public override void initializeConnections(string pConnectionString)
        {
            // A blank or invalid string keeps the adapter's current connection.
            if (CoreSettings.IsValidConnectionString(pConnectionString)) _taAuditoria.Connection.ConnectionString = pConnectionString;
        }

        public override Boolean Save()
        {
            Boolean res = false;
            try
            {
                // Without pending rows nothing is sent and the save gives true. A failure goes to
                // putError and gives false.
                if (_dsAuditoria.Auditoria.GetChanges() != null) _taAuditoria.Update(_dsAuditoria.Auditoria);
                res = true;
            }
            catch (Exception e)
            {
                putError(e, "Auditoria.cs", "Save");
            }
            return res;
        }

        public override Boolean ClearDataSet()
        {
            _dsAuditoria.Clear();
            return true;
        }

        public override bool CreateNewMainObject()
        {
            // Adds an entry with an empty event and description, so the parameterless create still
            // adds a row.
            return CreateNewMainObject(String.Empty, String.Empty);
        }

        /// <summary>A new entry of that event, now, by the session's user.</summary>
        public bool CreateNewMainObject(string TipusEvent, string Descripcio)
        {
            // False only when NewEntry failed to add the row.
            return NewEntry(TipusEvent, Descripcio) != null;
        }

        /// <summary>A new entry of a price change of an article.</summary>
        public bool CreateNewMainObject(string TipusEvent, string Descripcio, string Taula, string Camp, long? Id_Article, long? Id_ArticleTarifa,
            long? Id_Taula, long? Id_GrupColor, long? Id_GrupColorBase, long? Id_Proveidor, long? Id_Serie, long? Id_Tarifa,
            string ValorAnterior, string ValorNou, string Observacions)
        {
            DSAuditoria.AuditoriaRow row = NewEntry(TipusEvent, Descripcio);
            if (row == null) return false;
            // Each null argument is stored as DBNull, so the column is empty in the database; for
            // example, Id_Article null gives DBNull and 42 gives 42. A nullable with no value
            // boxes to null, which is why the cast to object lets ?? work.
            row["Taula"] = (object)Taula ?? DBNull.Value;
            row["Camp"] = (object)Camp ?? DBNull.Value;
            row["Id_Article"] = (object)Id_Article ?? DBNull.Value;
            row["Id_ArticleTarifa"] = (object)Id_ArticleTarifa ?? DBNull.Value;
            row["Id_Taula"] = (object)Id_Taula ?? DBNull.Value;
            row["Id_GrupColor"] = (object)Id_GrupColor ?? DBNull.Value;
            row["Id_GrupColorBase"] = (object)Id_GrupColorBase ?? DBNull.Value;
            row["Id_Proveidor"] = (object)Id_Proveidor ?? DBNull.Value;
            row["Id_Serie"] = (object)Id_Serie ?? DBNull.Value;
            row["Id_Tarifa"] = (object)Id_Tarifa ?? DBNull.Value;
            row["ValorAnterior"] = (object)ValorAnterior ?? DBNull.Value;
            row["ValorNou"] = (object)ValorNou ?? DBNull.Value;
            row["Observacions"] = (object)Observacions ?? DBNull.Value;
            return true;
        }

        public new DSAuditoria DataSet
        {
            get { return _dsAuditoria; }
        }

        protected override System.Data.DataSet MainDataSet
        {
            get { return _dsAuditoria; }
        }

        #endregion

        #region SubObjectes

        private DSAuditoria.AuditoriaRow NewEntry(string TipusEvent, string Descripcio)
        {
            try
            {
                DSAuditoria.AuditoriaRow row = _dsAuditoria.Auditoria.NewAuditoriaRow();
                row.DataAuditoria = DateTime.Now;
                row.TipusEvent = TipusEvent;
                row.Descripcio = Descripcio;
                // Without a logged-in session the responsible column is left unset.
                if (UserSession.instance().Logined) row.Id_Responsable = UserSession.instance().CurrentUserGestor.FilaUsuari.Id_UsuariEmpresa;
                _dsAuditoria.Auditoria.AddAuditoriaRow(row);
                return row;
            }
            catch (Exception e)
            {
                // The error is reported under the public name CreateNewMainObject. The caller gets
                // a null row and returns false.
                putError(e, "Auditoria.cs", "CreateNewMainObject");
                return null;
            }
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            System.GC.Collect();
        }

        protected virtual void Dispose(bool disposing)
        {
            // Releases the DataSet and the adapter, and clears Loaded, only when called from
            // Dispose.
            if (disposing)
            {
                if (_dsAuditoria != null) _dsAuditoria.Dispose();
                if (_taAuditoria != null) _taAuditoria.Dispose();
                _loaded = false;
            }
        }

        #endregion

        #region FillData

        /// <summary>The entries about the article.</summary>
        public void FillById(long Id_Article)
        {
            // Clears first so that entries of an earlier fill do not mix with this article's.
            // Loaded means at least one entry was found.
            _dsAuditoria.Auditoria.Clear();
            _taAuditoria.FillByArticle(_dsAuditoria.Auditoria, Id_Article);
            _loaded = _dsAuditoria.Auditoria.Count > 0;
        }

        public void FillByTipusEvent(string TipusEvent)
        {
            _dsAuditoria.Auditoria.Clear();
            // Clears first as well; Loaded means at least one entry of that type was found.
            _taAuditoria.FillByTipusEvent(_dsAuditoria.Auditoria, TipusEvent);
            _loaded = _dsAuditoria.Auditoria.Count > 0;
        }

        #endregion
    }
}
