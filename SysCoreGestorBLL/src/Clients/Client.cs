/*
 * Business layer for customer records kept in the typed DataSet that Client shares with its
 * Entitat base. It loads a customer with its entity, linked articles and view rows through table
 * adapters, creates new customer rows (with a new entity or on an existing one), links articles
 * and saves. The instance fill methods clear the DataSet first and set _filaClient and _loaded for
 * the current customer. The get methods build and return a fresh DSEntitats and leave that state
 * alone. Saving writes new clients after their entity, refuses a delete while the database still
 * counts child records, marks the client's address, bank and article rows deleted, and then pushes
 * each table's changes.
 */
using System;
using System.Data;
using System.Linq;
using System.ComponentModel;

using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.BLL.Entitats;
using Sys.CoreGestor.DAL.Entitats.DSEntitatsTableAdapters;

namespace Sys.CoreGestor.BLL.Clients
{
    [System.ComponentModel.DataObject]
    public class Client : Entitat, IEntitat, IDisposable
    {
        /// <summary>
        /// Adapters for the client table, the client-article links and the client view;
        /// initializeConnections points all three at the same connection string as the base
        /// adapters.
        /// </summary>
        private ClientsTableAdapter _taClients = new ClientsTableAdapter();
        private ClientsArticlesTableAdapter _taClientsArticles = new ClientsArticlesTableAdapter();
        private ClientsVistaTableAdapter _taClientsVista = new ClientsVistaTableAdapter();
        /// <summary>
        /// Current client row: set by the create and fill methods and reset to null by
        /// ClearDataSet.
        /// </summary>
        private DSEntitats.ClientsRow _filaClient = null;

        private bool disposed = false;

        #region Constructors

        public Client()
            : base()
        { }

        public Client(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        /// <summary>
        /// Metode que inicialitza els objectes TableAdapter amb la ConnectionString que s'indica.
        /// </summary>
        /// <param name="pConnectionString">Cadena de coneccio</param>
        public override void initializeConnections(string pConnectionString)
        {
            // An invalid string is ignored without error, so every adapter, the base ones
            // included, keeps its current connection.
            if (Sys.CoreControls.CoreSettings.IsValidConnectionString(pConnectionString))
            {
                base.initializeConnections(pConnectionString);
                _taClients.Connection.ConnectionString = pConnectionString;
                _taClientsVista.Connection.ConnectionString = pConnectionString;
                _taClientsArticles.Connection.ConnectionString = pConnectionString;
            }
        }

        /// <summary>
        /// Saves the instance DataSet through the overload below.
        /// </summary>
        public override bool Save()
        {
            return Save(_dsEntitats);
        }

        /// <summary>
        /// Returns true when every step ran. It returns false when a deleted client still has
        /// dependencies, or when any step throws, in which case the exception goes to putError and
        /// is not rethrown.
        /// </summary>
        public bool Save(DSEntitats ds)
        {
            Boolean res = false;
            try
            {
                // The insert and delete steps run only when Clients has changes; the table writes
                // further down run in either case.
                if (ds.Clients.GetChanges() != null)
                {
                    // --- Afegeix els registres del nou client ---
                    DSEntitats.ClientsRow[] clientsNew = ds.Clients.Where(rowClient => rowClient.RowState == DataRowState.Added).ToArray();

                    // The Added rows are collected up front because _taClients.Update below moves
                    // each written row out of the Added state.
                    foreach (DSEntitats.ClientsRow row in clientsNew)
                    {
                        if (row.RowState == DataRowState.Added)
                        {
                            // --- (1) Actualitza la nova entitat que va associada al client ---
                            // SaveEntitat gives the client, address and bank rows of ds the id
                            // the database gave their new entity.
                            SaveEntitat(ds);
                            // ---

                            // --- (2) Actualitza el nou client associat a la nova entiat ---
                            Int64 idClient = row.Id_Client;

                            // idClient holds the row's id from before this write; after the write,
                            // new article links that still carry that value are moved to the row's
                            // current Id_Client.
                            _taClients.Update(row);

                            // --- (3) Actualitza els articles del client segons el nou id_client ---
                            foreach (DSEntitats.ClientsArticlesRow ca in ds.ClientsArticles)
                            {
                                // Only links in the Added state are changed; links already stored
                                // keep their id.
                                if (ca.RowState == DataRowState.Added && ca.Id_Client == idClient) ca.Id_Client = row.Id_Client;
                            } 
                            // ---
                        }
                    } 
                    // ---

                    // --- Esborra el client amb les seves dependencies (escalon superior) si existeis ---
                    DSEntitats.ClientsRow[] deletedClients = ds.Clients.Where(rowClient => rowClient.RowState == DataRowState.Deleted).ToArray();

                    // Snapshot of the deleted rows, taken before any cascade marks more rows
                    // deleted.
                    foreach (DSEntitats.ClientsRow row in deletedClients)
                    {
                        if (row.RowState == DataRowState.Deleted)
                        {
                            // --- Busca errors d'integritat referencial ---
                            Int32 idClient = Int32.Parse(row["Id_Client", DataRowVersion.Original].ToString());
                            // When children exist, this client's deletion is undone and Save
                            // returns false before any table is written. Cascade deletions already
                            // marked in ds for earlier clients in this loop stay marked.
                            if (HasDependencies(idClient))
                            {
                                row.RejectChanges();
                                return res;
                            } 
                            // ---

                            // --- Esborra el client al DataSet ---
                            Int64 idEntitat = Int64.Parse(row["Id_Entitat", DataRowVersion.Original].ToString());
                            // First throws when ds holds no live entity row with this id; the
                            // catch then reports it and Save returns false.
                            ds.Entitat.First(t => t.RowState != DataRowState.Deleted && t.Id_Entitat == idEntitat).Delete();

                            // --- Esborra la Direccio Fiscal ---                            
                            DSEntitats.EntitatDireccioRow[] eds = (DSEntitats.EntitatDireccioRow[])ds.EntitatDireccio.Select("Id_Entitat = " + idEntitat.ToString());
                            foreach (DSEntitats.EntitatDireccioRow ed in eds)
                                if (ed.RowState != DataRowState.Deleted) ed.Delete();

                            // --- Esborra els Comptes Bancaris del client --- 
                            DSEntitats.BancsEntitatsRow[] cbs = (DSEntitats.BancsEntitatsRow[])ds.BancsEntitats.Select("Id_Entitat = " + idEntitat.ToString());
                            foreach (DSEntitats.BancsEntitatsRow cb in cbs)
                                if (cb.RowState != DataRowState.Deleted) cb.Delete();
                            // ---

                            // --- Esborra els articles del client ---
                            DSEntitats.ClientsArticlesRow[] arts = (DSEntitats.ClientsArticlesRow[])ds.ClientsArticles.Select("Id_Client = " + idClient.ToString());
                            foreach (DSEntitats.ClientsArticlesRow ca in arts)
                                if (ca.RowState != DataRowState.Deleted) ca.Delete(); 
                            // ---
                        }
                    } 
                    // ---
                }

                // --- Grava els canvis a la BD ---
                if (ds.EntitatDireccio.GetChanges() != null) _taEntitatDireccio.Update(ds.EntitatDireccio);
                // With the address write just above, the tables go out in the order addresses,
                // banks, article links, clients and entity, so deleted child rows reach the
                // database before the client and entity rows they refer to.
                if (ds.BancsEntitats.GetChanges() != null) _taBancsEntitat.Update(ds.BancsEntitats);
                if (ds.ClientsArticles.GetChanges() != null) _taClientsArticles.Update(ds.ClientsArticles);
                if (ds.Clients.GetChanges() != null) _taClients.Update(ds.Clients);
                if (ds.Entitat.GetChanges() != null) _taEntitat.Update(ds.Entitat); 
                // ---

                res = true;
            }
            catch (Exception e)
            {
                // The file and method names are passed along with the exception.
                putError(e, "Client.cs", "Save");
            }

            return res;
        }

        /// <summary>
        /// Metode que neteja el DataSet perque no mostri dades innecessaries i que a mes permeti refrescar-les.
        /// A mes buida tots els camps presents en el DataSet de la BLL
        /// </summary>
        public override Boolean ClearDataSet()
        {
            // Returns false only when there is no DataSet; otherwise the base clears it and the
            // current client is dropped.
            Boolean res = false;

            if (_dsEntitats == null)
                res = false;
            else
            {
                base.ClearDataSet();
                _filaClient = null;
                res = true;
            }

            return res;
        }

        /// <summary>
        /// Builds on the base CreateNewMainObject and takes the new client's entity id from
        /// _filaEntitat. The client starts with today's date, an empty code and every discount and
        /// payment day at 0. Exceptions here are not caught.
        /// </summary>
        public bool CreateNewClientAndEntitat()
        {
            bool res = base.CreateNewMainObject();

            if (res)
            {
                DSEntitats.ClientsRow row = _dsEntitats.Clients.NewClientsRow();

                row.Id_Entitat = _filaEntitat.Id_Entitat;
                row.CodiClient = "";
                row.DataAlta = DateTime.Now;
                row.DescompteComercial1 = 0;
                row.DescompteComercial2 = 0;
                row.DescompteComercial3 = 0;
                row.DescomptePP = 0;  
                row.DiaPago1 = 0;
                row.DiaPago2 = 0;
                row.DiaPago3 = 0;                
                
                _dsEntitats.Clients.AddClientsRow(row);
                _filaClient = row;
            }

            return res;
        }

        /// <summary>
        /// The rows created by the overload below are the last ones of their tables, so they become
        /// the current client and entity.
        /// </summary>
        public bool CreateNewClientAndEntitat(string nom)
        {
            bool res = CreateNewClientAndEntitat(_dsEntitats, nom);
            if (res)
            {
                _filaClient = _dsEntitats.Clients[_dsEntitats.Clients.Count - 1];
                _filaEntitat = _dsEntitats.Entitat[_dsEntitats.Entitat.Count - 1];
            }

            return res;
        }

        /// <summary>
        /// Unlike the parameterless overload, exceptions are caught and sent to putError, and the
        /// method returns false. The name is used as both the commercial and the fiscal name.
        /// </summary>
        public bool CreateNewClientAndEntitat(DSEntitats ds, string nom)
        {
            Boolean fgRet = false;

            try
            {
                // The new rows are appended, so they are the last rows of their tables.
                if (CreateNewMainObject(ds))
                {
                    DSEntitats.EntitatRow entitat = ds.Entitat[ds.Entitat.Count - 1];
                    entitat.NomComercial = nom;
                    entitat.NomFiscal = nom;

                    DSEntitats.ClientsRow row = ds.Clients.NewClientsRow();

                    row.Id_Entitat = entitat.Id_Entitat;
                    // This overload sets the code to a single space, while the other overloads use
                    // an empty string.
                    row.CodiClient = " ";
                    row.DataAlta = DateTime.Now;
                    row.DescompteComercial1 = 0;
                    row.DescompteComercial2 = 0;
                    row.DescompteComercial3 = 0;
                    row.DescomptePP = 0;
                    row.DiaPago1 = 0;
                    row.DiaPago2 = 0;
                    row.DiaPago3 = 0;

                    ds.Clients.AddClientsRow(row);

                    fgRet = true;
                }                
            }
            catch (Exception e)
            {
                putError(e, "Client.cs", "CreateNewClientAndEntitat");
            }

            return fgRet;
        }

        /// <summary>
        /// Adds the link to the instance DataSet; it reaches the database on the next Save.
        /// </summary>
        public Boolean AssociateClientArticle(long Id_Client, long Id_Article)
        {
            return AssociateClientArticle(_dsEntitats, Id_Client, Id_Article);
        }

        /// <summary>
        /// Only adds a row to ds, without checking for an existing link of the same pair. Any
        /// exception is left to the caller; otherwise the method returns true.
        /// </summary>
        public Boolean AssociateClientArticle(DSEntitats ds, long Id_Client, long Id_Article)
        {
            bool res = true;

            DSEntitats.ClientsArticlesRow row = ds.ClientsArticles.NewClientsArticlesRow();

            row.Id_Client = Id_Client;
            row.Id_Article = Id_Article;

            ds.ClientsArticles.AddClientsArticlesRow(row);

            return res;
        }

        public DSEntitats.ClientsRow FilaClient
        {
            get
            {
                return _filaClient;
            }
        }

        #endregion

        #region Dependencies

        /// <summary>
        /// The count comes back as an object; null counts as no dependencies, and otherwise its
        /// text is parsed, so a count of 3 gives true.
        /// </summary>
        protected Boolean HasDependencies(Int64 idClient)
        {
            Object oClientCount = _taClients.getCountsOfChilds(idClient);
            if (oClientCount == null)
                return false;
            else
                return Int32.Parse(oClientCount.ToString()) > 0;
        }

        #endregion

        #region CreateFrom

        /// <summary>
        /// The current entity is looked up by id rather than taken as the last row, because the
        /// merge does not have to append it.
        /// </summary>
        public Boolean CreateFromEntitat(long Id_Entitat)
        {
            bool res = CreateFromEntitat(_dsEntitats, Id_Entitat);
            if (res)
            {
                _filaClient = _dsEntitats.Clients[_dsEntitats.Clients.Count - 1];
                _filaEntitat = _dsEntitats.Entitat.FindById_Entitat(Id_Entitat);
            }

            return res;
        }

        /// <summary>
        /// Returns false, with ds unchanged, when the database already has a client for this
        /// entity. Otherwise the entity data is merged into ds and a client row is added for it.
        /// </summary>
        public Boolean CreateFromEntitat(DSEntitats ds, long Id_Entitat)
        {
            Boolean fgRet = false;

            try
            {
                if (_taClients.GetDataByEntitat(Id_Entitat).Count > 0)
                    return false;

                ds.Merge(getEntitat(Id_Entitat));

                DSEntitats.ClientsRow row = ds.Clients.NewClientsRow();

                row.Id_Entitat = Id_Entitat;
                // Payment days start at 0 as in CreateNewClientAndEntitat (the editor reads them);
                // discounts keep the column defaults.
                row.DataAlta = DateTime.Now;
                row.CodiClient = String.Empty;
                row.DiaPago1 = 0;
                row.DiaPago2 = 0;
                row.DiaPago3 = 0;

                ds.Clients.AddClientsRow(row);

                fgRet = true;
            }
            catch (Exception e)
            {
                putError(e, "Client.cs", "CreateFromEntitat");
            }

            return fgRet;
        }

        /// <summary>
        /// Articles are loaded only when exactly one client matches the entity; the instance
        /// DataSet is not touched.
        /// </summary>
        public DSEntitats getFromEntitat(long Id_Entitat)
        {
            DSEntitats ds = new DSEntitats();

            _taEntitat.FillByEntitat(ds.Entitat, Id_Entitat);
            _taClients.FillByEntitat(ds.Clients, Id_Entitat);

            if (ds.Clients.Count == 1)
                _taClientsArticles.FillByClient(ds.ClientsArticles, ds.Clients[0].Id_Client);

            return ds;
        }

        /// <summary>
        /// _loaded comes from fillEntitat and stays true only if exactly one client matches. For
        /// example, an entity with no client leaves _loaded false and _filaClient null.
        /// </summary>
        public void FillFromEntitat(long Id_Entitat)
        {
            ClearDataSet();

            fillEntitat(Id_Entitat);
            if (_loaded)
            {
                _taClients.FillByEntitat(_dsEntitats.Clients, Id_Entitat);
                _loaded = _dsEntitats.Clients.Count == 1;
                if (_loaded)
                {
                    _taClientsArticles.FillByClient(_dsEntitats.ClientsArticles, _dsEntitats.Clients[0].Id_Client);
                    _filaClient = _dsEntitats.Clients[0];
                }
            }
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Releases the DataSet and adapters and then forces a garbage collection.
        /// </summary>
        public void Dispose()
        {
            // Dispose of the managed and unmanaged resources
            Dispose(true);

            System.GC.Collect();
        }

        // Our method for performing the actual cleanup
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls skip the disposal and only set the flag again.
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Dispos Managed Resources
                    if (_dsEntitats != null) _dsEntitats.Dispose();
                    if (_taClients != null) _taClients.Dispose();
                    if (_taClientsArticles != null) _taClientsArticles.Dispose();
                }
            }

            disposed = true;
        }

        #endregion

        #region FillData

        public void fillAllClients()
        { fillAllClients(_dsEntitats); }

        /// <summary>
        /// Clears and refills only the view table; _loaded is true when at least one client came
        /// back.
        /// </summary>
        public void fillAllClients(DSEntitats ds)
        {
            ds.ClientsVista.Clear();
            _taClientsVista.Fill(ds.ClientsVista);

            _loaded = ds.ClientsVista.Count > 0;
        }

        /// <summary>
        /// Loads the client, then its entity and its article links, but only when exactly one row
        /// matches; otherwise _loaded is not set here.
        /// </summary>
        public void fillClient(Int64 IdClient)
        {
            ClearDataSet();

            _taClients.FillByClient(_dsEntitats.Clients, IdClient);
            if (_dsEntitats.Clients.Count == 1)
            {
                _filaClient = _dsEntitats.Clients[0];
                fillEntitat(_filaClient.Id_Entitat);

                _taClientsArticles.FillByClient(_dsEntitats.ClientsArticles, IdClient);

                _loaded = true;
            }
        }

        /// <summary>
        /// Same as fillClient(Int64), except the entity is loaded through fillEntitatSenseImatge.
        /// </summary>
        public void fillClientSenseImatge(Int64 IdClient)
        {
            ClearDataSet();
            
            _taClients.FillByClient(_dsEntitats.Clients, IdClient);
            if (_dsEntitats.Clients.Count == 1)
            {
                _filaClient = _dsEntitats.Clients[0];
                fillEntitatSenseImatge(_filaClient.Id_Entitat);

                _taClientsArticles.FillByClient(_dsEntitats.ClientsArticles, IdClient);

                _loaded = true;
            }
        }

        /// <summary>
        /// A name that matches several clients loads nothing beyond the client rows themselves.
        /// </summary>
        public void fillClient(String nom)
        {
            ClearDataSet();

            _taClients.FillByNom(_dsEntitats.Clients, nom);
            if (_dsEntitats.Clients.Count == 1)
            {
                _filaClient = _dsEntitats.Clients[0];
                fillEntitat(_filaClient.Id_Entitat);

                _taClientsArticles.FillByClient(_dsEntitats.ClientsArticles, _filaClient.Id_Client);

                _loaded = true;
            }
        }

        public void fillClientByCodi(String codi)
        {
            ClearDataSet();

            _taClients.FillByCodi(_dsEntitats.Clients, codi);
            if (_dsEntitats.Clients.Count == 1)
            {
                _filaClient = _dsEntitats.Clients[0];
                fillEntitat(_filaClient.Id_Entitat);

                _taClientsArticles.FillByClient(_dsEntitats.ClientsArticles, _filaClient.Id_Client);

                _loaded = true;
            }
        }

        public void fillClientByNIF(String nif)
        {
            ClearDataSet();

            _taClients.FillByNIF(_dsEntitats.Clients, nif);
            if (_dsEntitats.Clients.Count == 1)
            {
                _filaClient = _dsEntitats.Clients[0];
                fillEntitat(_filaClient.Id_Entitat);

                _taClientsArticles.FillByClient(_dsEntitats.ClientsArticles, _filaClient.Id_Client);

                _loaded = true;
            }
        }

        /// <summary>
        /// The temporary adapter copies the client adapter's connection string and is disposed when
        /// the method returns.
        /// </summary>
        public DSEntitats getAllClients()
        {
            DSEntitats dsEntitats = new DSEntitats();

            using (ClientsVistaTableAdapter ta = new ClientsVistaTableAdapter())
            {
                ta.Connection.ConnectionString = _taClients.Connection.ConnectionString;
                ta.Fill(dsEntitats.ClientsVista);
                return dsEntitats;
            }     
        }

        /// <summary>
        /// Also fills the view row. The entity, address and bank tables are filled only on a single
        /// match, and article links are not loaded.
        /// </summary>
        public DSEntitats getClient(Int64 IdClient)
        {
            DSEntitats dsEntitats = new DSEntitats();

            _taClients.FillByClient(dsEntitats.Clients, IdClient);
            _taClientsVista.FillByClient(dsEntitats.ClientsVista, IdClient);

            if (dsEntitats.Clients.Rows.Count == 1)
            {
                _taEntitat.FillByEntitat(dsEntitats.Entitat, dsEntitats.Clients[0].Id_Entitat);
                _taEntitatDireccio.FillByEntitat(dsEntitats.EntitatDireccio, dsEntitats.Clients[0].Id_Entitat);
                _taBancsEntitat.FillByEntitat(dsEntitats.BancsEntitats, dsEntitats.Clients[0].Id_Entitat);
            }

            return dsEntitats;
        }

        /// <summary>
        /// The entity table is filled by a text search that does not depend on which clients
        /// matched; the links of every matched client are added to the same table.
        /// </summary>
        public DSEntitats getClient(String nom)
        {
            DSEntitats dsEntitats = new DSEntitats();

            _taEntitat.FillByText(dsEntitats.Entitat, nom);
            _taClients.FillByNom(dsEntitats.Clients, nom);
            if (dsEntitats.Clients.Count > 0)
            {
                foreach (DSEntitats.ClientsRow client in dsEntitats.Clients)
                    _taClientsArticles.FillByClient(dsEntitats.ClientsArticles, client.Id_Client);
            }            

            return dsEntitats;
        }

        /// <summary>
        /// Links of every client found for the entity are added to the same table.
        /// </summary>
        public DSEntitats getClientFromEntitat(long Id_Entitat)
        {
            DSEntitats dsEntitats = new DSEntitats();

            _taEntitat.FillByEntitat(dsEntitats.Entitat, Id_Entitat);
            _taClients.FillByEntitat(dsEntitats.Clients, Id_Entitat);
            if (dsEntitats.Clients.Count > 0)
            {
                foreach (DSEntitats.ClientsRow client in dsEntitats.Clients)
                    _taClientsArticles.FillByClient(dsEntitats.ClientsArticles, client.Id_Client);
            }

            return dsEntitats;
        }

        /// <summary>
        /// Returns null unless exactly one link exists for the pair; the row belongs to a DataSet
        /// created only for this call.
        /// </summary>
        public DSEntitats.ClientsArticlesRow getClientArticleByClient(Int64 IdClient, Int64 idArticle)
        {
            DSEntitats dsEntitats = new DSEntitats();

            _taClientsArticles.FillByArticleAndCliente(dsEntitats.ClientsArticles, idArticle, IdClient);

            return (dsEntitats.ClientsArticles.Count == 1)
                ? dsEntitats.ClientsArticles[0]
                : null;
        }

        #endregion
    }
}
