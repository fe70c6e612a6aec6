/*
 * Keeps one company of the administration database in a typed DataSet with its configuration row,
 * client link, users and their groups. The company is loaded by fillEmpresa or started by
 * CreateNewMainObject, edited through the Fila properties and written back by Save. Seven table
 * adapters and the user manager share one connection string, set by initializeConnections. Save
 * first carries deletes down to loaded children, then writes parent tables before child tables so
 * that new keys can be copied down. fillAllEmpreses instead loads the company list view and the
 * users of every company into the same DataSet.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Sys.CoreControls;
using Sys.CoreGestor.BLL.Security;
using Sys.CoreGestor.DAL.Empreses;
using Sys.CoreGestor.DAL.Empreses.DSEmpresesTableAdapters;

namespace Sys.CoreGestor.BLL.Empreses
{
    /// <summary>
    /// The companies (administration database): the company, its configuration (FilaEmpresaConf, with the
    /// connection string of its database), the client it is linked to and its users with their groups.
    /// </summary>
    [System.ComponentModel.DataObject]
    public class Empresa : CoreObject, IDisposable
    {
        /// <summary>
        /// The one DataSet shared by every fill and by Save; the three Fila fields point at its
        /// rows, so clearing it must also null them.
        /// </summary>
        private DSEmpreses _dsEmpreses = new DSEmpreses();
        private EmpresesTableAdapter _taEmpreses = new EmpresesTableAdapter();
        private EmpresesConfTableAdapter _taEmpresesConf = new EmpresesConfTableAdapter();
        private EmpresesClientsTableAdapter _taEmpresesClients = new EmpresesClientsTableAdapter();
        private EmpresesVistaTableAdapter _taEmpresesVista = new EmpresesVistaTableAdapter();
        private UsuarisEmpresesTableAdapter _taUsuaris = new UsuarisEmpresesTableAdapter();
        private UsuarisEmpresesGrupsTableAdapter _taUsuarisGrups = new UsuarisEmpresesGrupsTableAdapter();
        /// <summary>
        /// Built in the constructor body on the same connection; initializeConnections forwards new
        /// connection strings to it.
        /// </summary>
        private Usuari _gestorUsuaris;

        /// <summary>
        /// Set by CreateNewMainObject, or by fillEmpresa only when exactly one company came back;
        /// AssociateClientEmpresa needs it set.
        /// </summary>
        private DSEmpreses.EmpresesRow _filaEmpresa = null;
        private DSEmpreses.EmpresesConfRow _filaEmpresaConf = null;
        private DSEmpreses.EmpresesClientsRow _filaEmpresaCliente = null;

        #region Constructors

        /// <summary>Companies live in the administration database.</summary>
        public Empresa()
            : this(CoreSettings.instance().AdministrationWriteConnectionString)
        { }

        public Empresa(String Conn)
            : base(Conn)
        {
            // Until this line runs the field is null, which is why initializeConnections checks it
            // before forwarding.
            _gestorUsuaris = new Usuari(Conn);
        }

        #endregion

        #region Public Methods

        public override void initializeConnections(string pConnectionString)
        {
            // An invalid string leaves every adapter on its previous connection, with no error
            // reported.
            if (CoreSettings.IsValidConnectionString(pConnectionString))
            {
                _taEmpreses.Connection.ConnectionString = pConnectionString;
                _taEmpresesConf.Connection.ConnectionString = pConnectionString;
                _taEmpresesClients.Connection.ConnectionString = pConnectionString;
                _taEmpresesVista.Connection.ConnectionString = pConnectionString;
                _taUsuaris.Connection.ConnectionString = pConnectionString;
                _taUsuarisGrups.Connection.ConnectionString = pConnectionString;
                if (_gestorUsuaris != null) _gestorUsuaris.initializeConnections(pConnectionString);
            }
        }

        /// <summary>
        /// Saves the company, its configuration, client link, users and their groups. A deleted company
        /// takes its loaded configuration, client link and users with it; rows that refer to a new company
        /// or user take its key once it is inserted.
        /// </summary>
        public override Boolean Save()
        {
            Boolean res = false;
            try
            {
                // A deleted row only has its Original version, so its children are found through
                // that version; children not yet deleted are deleted so their adapters remove them
                // too.
                foreach (DSEmpreses.EmpresesRow row in _dsEmpreses.Empreses)
                    if (row.RowState == DataRowState.Deleted)
                        foreach (string relation in new[] { "Empreses_EmpresesConf", "Empreses_EmpresesClients", "Empreses_UsuarisEmpreses" })
                            foreach (DataRow child in row.GetChildRows(relation, DataRowVersion.Original))
                                if (child.RowState != DataRowState.Deleted) child.Delete();
                // Same cascade one level down: a deleted user takes its group rows with it.
                foreach (DSEmpreses.UsuarisEmpresesRow row in _dsEmpreses.UsuarisEmpreses)
                    if (row.RowState == DataRowState.Deleted)
                        foreach (DataRow child in row.GetChildRows("UsuarisEmpreses_UsuarisEmpresesGrups", DataRowVersion.Original))
                            if (child.RowState != DataRowState.Deleted) child.Delete();

                // Taken before the Update, because once the company rows are written they are no
                // longer Added and NewChildren would find nothing. Example: a new company with key
                // -1 and a conf row holding -1; after the update the company row holds the key the
                // adapter left in it, say 57, and the copy below puts 57 into the conf row.
                List<KeyValuePair<DataRow, DataRow>> empreses = NewChildren(_dsEmpreses.Empreses, "Empreses_EmpresesConf", "Empreses_EmpresesClients", "Empreses_UsuarisEmpreses");
                // GetChanges is null when the table has no pending change, so the adapter is not
                // called.
                if (_dsEmpreses.Empreses.GetChanges() != null) _taEmpreses.Update(_dsEmpreses.Empreses);
                foreach (KeyValuePair<DataRow, DataRow> pair in empreses) pair.Value["Id_Empresa"] = pair.Key["Id_Empresa"];

                // Taken after the company keys reach the user rows and before users are written,
                // for the same reason as the company pairs.
                List<KeyValuePair<DataRow, DataRow>> usuaris = NewChildren(_dsEmpreses.UsuarisEmpreses, "UsuarisEmpreses_UsuarisEmpresesGrups");
                if (_dsEmpreses.EmpresesConf.GetChanges() != null) _taEmpresesConf.Update(_dsEmpreses.EmpresesConf);
                if (_dsEmpreses.EmpresesClients.GetChanges() != null) _taEmpresesClients.Update(_dsEmpreses.EmpresesClients);
                // Only deleted group rows are written here, before the users, so a user's groups
                // go before the user; added and changed groups wait until the users have their
                // keys.
                if (_dsEmpreses.UsuarisEmpresesGrups.GetChanges(DataRowState.Deleted) != null)
                    _taUsuarisGrups.Update(_dsEmpreses.UsuarisEmpresesGrups.Select(null, null, DataViewRowState.Deleted));
                if (_dsEmpreses.UsuarisEmpreses.GetChanges() != null) _taUsuaris.Update(_dsEmpreses.UsuarisEmpreses);
                // New group rows now point at the key each new user received.
                foreach (KeyValuePair<DataRow, DataRow> pair in usuaris) pair.Value["Id_UsuariEmpresa"] = pair.Key["Id_UsuariEmpresa"];
                // Writes the remaining group changes.
                if (_dsEmpreses.UsuarisEmpresesGrups.GetChanges() != null) _taUsuarisGrups.Update(_dsEmpreses.UsuarisEmpresesGrups);
                res = true;
            }
            catch (Exception e)
            {
                // Any exception in any step is reported through putError, the later steps are not
                // run, and Save returns false.
                putError(e, "Empresa.cs", "Save");
            }
            return res;
        }

        public override Boolean ClearDataSet()
        {
            _filaEmpresa = null;
            _filaEmpresaConf = null;
            _filaEmpresaCliente = null;
            _loaded = false;
            // Clearing the DataSet drops all its tables' rows, including any pending changes not
            // yet saved.
            _dsEmpreses.Clear();
            return true;
        }

        /// <summary>A new company with its configuration (not central, no connection string yet).</summary>
        public override bool CreateNewMainObject()
        {
            try
            {
                // Empty name and alias plus today's creation date; the key comes from the DataSet
                // until Save writes the row.
                DSEmpreses.EmpresesRow row = _dsEmpreses.Empreses.NewEmpresesRow();
                row.NomEmpresa = String.Empty;
                row.Alias = String.Empty;
                row.DataCreacio = DateTime.Now;
                _dsEmpreses.Empreses.AddEmpresesRow(row);

                DSEmpreses.EmpresesConfRow conf = _dsEmpreses.EmpresesConf.NewEmpresesConfRow();
                // The conf row takes the company's DataSet key; Save replaces it with the written
                // key through NewChildren.
                conf.Id_Empresa = row.Id_Empresa;
                conf.EmpresaCentral = false;
                conf.EsborrarDescripcio = false;
                conf.Preu0 = false;
                _dsEmpreses.EmpresesConf.AddEmpresesConfRow(conf);

                _filaEmpresa = row;
                _filaEmpresaConf = conf;
                // A new company has no client link until AssociateClientEmpresa is called.
                _filaEmpresaCliente = null;
                return true;
            }
            catch (Exception e)
            {
                putError(e, "Empresa.cs", "CreateNewMainObject");
                return false;
            }
        }

        /// <summary>Links the company to a client of its database.</summary>
        public void AssociateClientEmpresa(long Id_Client)
        {
            DSEmpreses.EmpresesClientsRow row = _dsEmpreses.EmpresesClients.NewEmpresesClientsRow();
            // Needs FilaEmpresa to be set, else this throws. A second call adds another link row
            // and FilaEmpresaCliente points at the newest.
            row.Id_Empresa = _filaEmpresa.Id_Empresa;
            row.Id_Client = Id_Client;
            _dsEmpreses.EmpresesClients.AddEmpresesClientsRow(row);
            _filaEmpresaCliente = row;
        }

        /// <summary>True when no other company uses the alias.</summary>
        public bool IsAliasFree(long Id_Empresa, string Alias)
        {
            // True only when the count returned by getCountAlias, read through its text form, is
            // zero.
            return Int32.Parse(_taEmpreses.getCountAlias(Alias, Id_Empresa).ToString()) == 0;
        }

        /// <summary>
        /// Hides the base DataSet property so callers get the typed DSEmpreses.
        /// </summary>
        public new DSEmpreses DataSet
        {
            get { return _dsEmpreses; }
        }

        /// <summary>
        /// The base class reaches the same DataSet through this property.
        /// </summary>
        protected override System.Data.DataSet MainDataSet
        {
            get { return _dsEmpreses; }
        }

        public DSEmpreses.EmpresesRow FilaEmpresa
        {
            get { return _filaEmpresa; }
        }

        public DSEmpreses.EmpresesConfRow FilaEmpresaConf
        {
            get { return _filaEmpresaConf; }
        }

        public DSEmpreses.EmpresesClientsRow FilaEmpresaCliente
        {
            get { return _filaEmpresaCliente; }
        }

        /// <summary>The users' manager, on the same database (new passwords).</summary>
        public Usuari GestorUsuaris
        {
            get { return _gestorUsuaris; }
        }

        #endregion

        #region SubObjectes

        /// <summary>Each child row of the new (added) parent rows, paired with its parent, taken before the parents are inserted.</summary>
        private static List<KeyValuePair<DataRow, DataRow>> NewChildren(DataTable parents, params string[] relations)
        {
            List<KeyValuePair<DataRow, DataRow>> list = new List<KeyValuePair<DataRow, DataRow>>();
            // Pairs are parent first, child second; Save copies the key from Key into Value.
            foreach (DataRow parent in parents.Rows)
                if (parent.RowState == DataRowState.Added)
                    foreach (string relation in relations)
                        foreach (DataRow child in parent.GetChildRows(relation))
                            list.Add(new KeyValuePair<DataRow, DataRow>(parent, child));
            return list;
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            // Forces a garbage collection after the adapters and DataSet are released.
            System.GC.Collect();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_dsEmpreses != null) _dsEmpreses.Dispose();
                if (_taEmpreses != null) _taEmpreses.Dispose();
                if (_taEmpresesConf != null) _taEmpresesConf.Dispose();
                if (_taEmpresesClients != null) _taEmpresesClients.Dispose();
                if (_taEmpresesVista != null) _taEmpresesVista.Dispose();
                if (_taUsuaris != null) _taUsuaris.Dispose();
                if (_taUsuarisGrups != null) _taUsuarisGrups.Dispose();
                // The user manager is disposed with this object, so it cannot be used after
                // Dispose.
                if (_gestorUsuaris != null) _gestorUsuaris.Dispose();
                _loaded = false;
            }
        }

        #endregion

        #region FillData

        /// <summary>The company with its configuration, client link, users and their groups; Loaded when the company and its configuration are found.</summary>
        public void fillEmpresa(long Id_Empresa)
        {
            // Cleared first so rows of a previously loaded company do not stay next to the new
            // one.
            _dsEmpreses.Clear();
            _filaEmpresa = null;
            _filaEmpresaConf = null;
            _filaEmpresaCliente = null;
            try
            {
                // If one fill throws, the later fills are skipped, but whatever was loaded is kept
                // and the checks below still run.
                _taEmpreses.FillByEmpresa(_dsEmpreses.Empreses, Id_Empresa);
                _taEmpresesConf.FillByEmpresa(_dsEmpreses.EmpresesConf, Id_Empresa);
                _taEmpresesClients.FillByEmpresa(_dsEmpreses.EmpresesClients, Id_Empresa);
                _taUsuaris.FillByEmpresa(_dsEmpreses.UsuarisEmpreses, Id_Empresa);
                _taUsuarisGrups.FillByEmpresa(_dsEmpreses.UsuarisEmpresesGrups, Id_Empresa);
            }
            catch (Exception e)
            {
                putError(e, "Empresa.cs", "fillEmpresa");
            }
            // Zero companies leaves FilaEmpresa null; for configuration and client link the first
            // row is taken when there are several.
            if (_dsEmpreses.Empreses.Count == 1) _filaEmpresa = _dsEmpreses.Empreses[0];
            if (_dsEmpreses.EmpresesConf.Count > 0) _filaEmpresaConf = _dsEmpreses.EmpresesConf[0];
            if (_dsEmpreses.EmpresesClients.Count > 0) _filaEmpresaCliente = _dsEmpreses.EmpresesClients[0];
            // Loaded needs both the company and its configuration; a missing client link does not
            // matter.
            _loaded = _filaEmpresa != null && _filaEmpresaConf != null;
        }

        /// <summary>The list of companies (EmpresesVista) and the users of every company.</summary>
        public void fillAllEmpreses()
        {
            // Only the view and user tables are cleared; other tables and the Fila fields keep
            // what they held.
            _dsEmpreses.EmpresesVista.Clear();
            _dsEmpreses.UsuarisEmpreses.Clear();
            // No try/catch here, so a database error goes to the caller, unlike in fillEmpresa.
            _taEmpresesVista.Fill(_dsEmpreses.EmpresesVista);
            _taUsuaris.Fill(_dsEmpreses.UsuarisEmpreses);
            // Loaded depends only on the view having rows, whatever the user fill returned.
            _loaded = _dsEmpreses.EmpresesVista.Count > 0;
        }

        #endregion
    }
}
