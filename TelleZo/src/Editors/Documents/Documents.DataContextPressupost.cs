/*
 * Prepares the Documents grid for editing a pressupost, working on two rows held by
 * _gestorPressupost: FilaDocument for the general document fields and FilaPressupost for the
 * fields specific to the pressupost. InicialitzarDataContextPressupost binds the controls to those
 * rows and fills each searching control with its lookup data. For a saved document it also loads
 * the client and enables the action buttons. It then goes through the pressupost lines to list the
 * related albarans and factures in two tree views before calling DocumentTancat.
 * InicialitzarComanda either creates a new record or loads and locks an existing one, and
 * continues only if that succeeded.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Sys.CoreGestor.BLL.Security;
using Sys.CoreGestor.BLL.StoredFiles;
using Sys.CoreGestor.BLL.Projectes;
using Sys.CoreGestor.BLL.Idiomes;
using Sys.CoreGestor.BLL.Publicitat;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.BLL.FormesPagaments;
using Sys.CoreGestor.BLL.Tarifes;
using Sys.CoreGestor.BLL.TipusIva;
using Sys.CoreGestor.BLL.Comercials;
using Sys.CoreGestor.BLL.Documents.Venda;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.Tarifes;
using Telerik.Windows.Controls;

namespace TelleZo.Editors.Documents
{
    using Idioma = global::Sys.CoreGestor.BLL.Idiomes.Idioma;
    using Publicitat = global::Sys.CoreGestor.BLL.Publicitat.Publicitat;
    using TipusIva = global::Sys.CoreGestor.BLL.TipusIva.TipusIva;
    /// <summary>
    /// Interaction logic for Documents.xaml
    /// </summary>
    public partial class Documents : Grid
    {
        /// <summary>
        /// Inicialitza el Datacontext del pressupost
        /// </summary>
        /// <remarks></remarks>
        private void InicialitzarDataContextPressupost()
        {
            #region Propietats per venda
            //Per venda
            //Mirem si té adjunts
            using (StoredFile sf = new StoredFile()) {
                // Loads the stored files attached to this pressupost id.
                sf.fillStoredFiles(_gestorPressupost.FilaPressupost.Id_PressupostVenda , StoredFile.eTipoObjeto.PressupostVenda);
                // With 3 attachments the button reads "(3)"; with none its text is left unchanged.
                if (sf.Count > 0) BtNumDocument.Text = "(" + sf.Count.ToString() + ")";
            }

            // The row a control gets decides which table its edits land in: these fields go to
            // FilaDocument, and the ones further down go to FilaPressupost.
            LbNumDocument.DataContext = _gestorPressupost.FilaDocument;
            LbNumVersioDocument.DataContext = _gestorPressupost.FilaDocument;
            LbNombreVersio.DataContext = _gestorPressupost.FilaDocument;
            TxtDataDocument.DataContext = _gestorPressupost.FilaDocument;

            TxtObservacions.DataContext = _gestorPressupost.FilaDocument;
            TxtText.DataContext = _gestorPressupost.FilaDocument;

            TxtDescompte1.DataContext = _gestorPressupost.FilaDocument;
            TxtDescompte2.DataContext = _gestorPressupost.FilaDocument;
            TxtDescompte3.DataContext = _gestorPressupost.FilaDocument;
            TxtDescompteA.DataContext = _gestorPressupost.FilaDocument;
            TxtImportBase.DataContext = _gestorPressupost.FilaDocument;

            TxtRetencio.DataContext = _gestorPressupost.FilaDocument;

            //Projectes
            using (Projecte gp = new Projecte())
            {
                // Each lookup follows the same sequence: fill the data, set the main window as
                // owner, set the row to write into and the data set to browse, and finally call
                // ReBinding.
                gp.fillAllProjectes();
                searchingControlProjectes.Owner = Application.Current.MainWindow;
                searchingControlProjectes.RowBinding = _gestorPressupost.FilaDocument;
                searchingControlProjectes.BrowseDataSet = gp.DataSet;
                searchingControlProjectes.ReBinding();
            }
            //Idiomes
            using (Idioma gi = new Idioma())
            {
                gi.fillAllIdiomes();
                searchingControlIdioma.Owner = Application.Current.MainWindow;
                searchingControlIdioma.RowBinding = _gestorPressupost.FilaDocument;
                searchingControlIdioma.BrowseDataSet = gi.DataSet;
                searchingControlIdioma.ReBinding();
            }
            //Publicitat
            using (Publicitat gp = new Publicitat())
            {
                gp.fillAllPublicitat();
                searchingControlPublicitat.Owner = Application.Current.MainWindow;
                searchingControlPublicitat.RowBinding = _gestorPressupost.FilaDocument;
                searchingControlPublicitat.BrowseDataSet = gp.DataSet;
                searchingControlPublicitat.ReBinding();
            }

            //Venda Específic
            TxtReferencia.DataContext = _gestorPressupost.FilaPressupost;

            //Text Tancat
            ChkCerrado.DataContext = _gestorPressupost.FilaPressupost;
            ChkUrgent.DataContext = _gestorPressupost.FilaPressupost;
            //Direcció entrega

            TxtDomicili.DataContext = _gestorPressupost.FilaPressupost;
            TxtCP.DataContext = _gestorPressupost.FilaPressupost;
            TxtPoblacio.DataContext = _gestorPressupost.FilaPressupost;
            TxtProvincia.DataContext = _gestorPressupost.FilaPressupost;
            TxtTelefon.DataContext = _gestorPressupost.FilaPressupost;
            TxtMobil.DataContext = _gestorPressupost.FilaPressupost;
            TxtMail.DataContext = _gestorPressupost.FilaPressupost;

            //Production
            DataEnviat.DataContext = _gestorPressupost.FilaPressupost;
            DataAcceptat.DataContext = _gestorPressupost.FilaPressupost;
            DataEntrega.DataContext = _gestorPressupost.FilaPressupost;
            DataCancelat.DataContext = _gestorPressupost.FilaPressupost;

            // The closed flag is cached in _tancat and also pushed straight into the checkbox, in
            // addition to its DataContext binding above.
            _tancat = _gestorPressupost.FilaPressupost.Tancat;
            ChkCerrado.IsChecked = _tancat;

            //Entitats
            using (Client gc = new Client())
            {
                gc.fillAllClients();

                // Only clients that are not deleted and not blocked (Bloquejat false) are offered
                // in the search.
                var llistaEntitats = gc.DataSet.ClientsVista.Cast<DSEntitats.ClientsVistaRow>().Where(client => client.RowState != DataRowState.Deleted && client.Bloquejat == false).ToArray();

                DSEntitats data = new DSEntitats();
                // The filtered rows are merged into a new DSEntitats, so the browse set holds only
                // these clients and not the full gc.DataSet.
                data.Merge(llistaEntitats);

                searchingControlClients.Owner = Application.Current.MainWindow;
                searchingControlClients.RowBinding = _gestorPressupost.FilaPressupost;
                searchingControlClients.BrowseDataSet = data;
                searchingControlClients.ReBinding();
            }

            //Fp
            using (FormaPagament gfp = new FormaPagament())
            {
                gfp.fillAllFormesPagaments();
                searchingControlPagament.Owner = Application.Current.MainWindow;
                searchingControlPagament.RowBinding = _gestorPressupost.FilaPressupost;
                searchingControlPagament.BrowseDataSet = gfp.DataSet;
                searchingControlPagament.ReBinding();
            }

            //Tarifa
            using (Tarifa gt = new Sys.CoreGestor.BLL.Tarifes.Tarifa())
            {
                gt.fillAllTarifes();
                // When no tarifes exist, searchingControlTarifa gets no owner, row or browse data
                // here at all.
                if (gt.DataSet.Tarifes.Rows.Count > 0)
                {

                    // Only non-deleted tarifes with Cost false are offered; they are merged into a
                    // fresh DSTarifes, as was done for clients.
                    var llistaEntitats = gt.DataSet.Tarifes.Cast<DSTarifes.TarifesRow>().Where(rowtarifa => rowtarifa.RowState != DataRowState.Deleted && rowtarifa.Cost == false).ToArray();

                    DSTarifes data = new DSTarifes();
                    data.Merge(llistaEntitats);

                    searchingControlTarifa.Owner = Application.Current.MainWindow;
                    searchingControlTarifa.RowBinding = _gestorPressupost.FilaPressupost;
                    searchingControlTarifa.BrowseDataSet = data;
                    searchingControlTarifa.ReBinding();
                }
            }
            //IVA
            using (TipusIva gti = new TipusIva())
            {
                gti.fillAllTipusIva();
                searchingControlIva.Owner = Application.Current.MainWindow;
                searchingControlIva.RowBinding = _gestorPressupost.FilaPressupost;
                searchingControlIva.BrowseDataSet = gti.DataSet;
                searchingControlIva.ReBinding();
            }
            //COMERCIALS
            using (Comercial gc = new Comercial())
            {

                gc.fillAllComercials();
                // Both comercial controls share the same loaded DataSet and the same
                // FilaPressupost row.
                searchingControlComercial1.Owner = Application.Current.MainWindow;
                searchingControlComercial1.RowBinding = _gestorPressupost.FilaPressupost;
                searchingControlComercial1.BrowseDataSet = gc.DataSet;
                searchingControlComercial1.ReBinding();

                searchingControlComercial2.Owner = Application.Current.MainWindow;
                searchingControlComercial2.RowBinding = _gestorPressupost.FilaPressupost;
                searchingControlComercial2.BrowseDataSet = gc.DataSet;
                searchingControlComercial2.ReBinding();
            }
            // A control pair is checked and enabled only when its date column is not null. A null
            // DataEnviament, for example, leaves ChkEnviat unchecked and DataEnviat disabled.
            this.ChkEnviat.IsChecked = this.DataEnviat.IsEnabled = !_gestorPressupost.FilaPressupost.IsDataEnviamentNull();
            this.ChkAcceptat.IsChecked = this.DataAcceptat.IsEnabled = !_gestorPressupost.FilaPressupost.IsDataAcceptacioNull();
            this.ChkEntrega.IsChecked = this.DataEntrega.IsEnabled = !_gestorPressupost.FilaPressupost.IsDataEntregaNull();
            this.ChkCancelat.IsChecked = this.DataCancelat.IsEnabled = !_gestorPressupost.FilaPressupost.IsDataCancelacioNull();
            DibuixosPressupost();

            #endregion

            //Cargamos cliente
            if (_id_Document > 0)
            {
                // Commits the row states loaded so far, including any Added rows, so that the
                // changes made from here on by EmplenarClientPressupost are tracked against the
                // loaded values.
                _gestorPressupost.DataSet.AcceptChanges();
                using (Client gc = new Client())
                {
                    gc.fillClientSenseImatge(_gestorPressupost.FilaPressupost.Id_Client);
                    EmplenarClientPressupost(gc, true); //Ultimo valor es para indicar si tiene que considerar que los campos recargo equivalencia ya están rellenos.
                }

                // Only an existing document (_id_Document > 0) gets this button state. For a new
                // one the buttons keep whatever state they already had.
                _saved = true;
                BtAfegir.IsEnabled = false;
                BtEliminar.IsEnabled = true;
                BtImprimir.IsEnabled = true;
                BtGenerar.IsEnabled = true;
                BtDocument.IsEnabled = true;
            }

            RefreshLiniesPressupost();

            AlbaraVenda gpc = new AlbaraVenda();
            FacturaVenda gpf = new FacturaVenda();

            // Collects the distinct ids of the non-deleted lines; each id is then used to look up
            // related albarans and factures.
            var llinies = _gestorPressupost.DataSet.PressupostosVendaLinies.Cast<DSDocuments.PressupostosVendaLiniesRow>().Where(rowFac => rowFac.RowState != DataRowState.Deleted).Select(rowFac => rowFac.Id_PressupostVendaLinia).Distinct().ToArray();
            //Alimentamos las listas
            string ultimoalbaran = "";
            string ultimafactura = "";
            // With no lines, both trees are left as they are.
            if (llinies.Length > 0)
            {
                foreach (long linia in llinies)
                {
                    // The same AlbaraVenda instance is refilled for every line, and Loaded is
                    // checked after each fill.
                    gpc.fillAlbaransByLiniaPressupost(linia);
                    if (gpc.Loaded)
                    {
                        DSDocuments.DocumentsRow[] lineasdocument =
                            gpc.DataSet.Documents.Cast<DSDocuments.DocumentsRow>().Where(linea => linea.RowState != DataRowState.Deleted).ToArray();

                        foreach (DSDocuments.DocumentsRow row in lineasdocument)
                        {
                            Telerik.Windows.Controls.RadTreeViewItem Item = new RadTreeViewItem();
                            Item.Header = row.NumeroDocument;
                            Item.DefaultImageSrc = "/TelleZo;component/Images/m_albaranes.png";
                            Item.Style = TryFindResource("RadTreeViewItemStyle1") as Style;
                            // A header is skipped only when it equals the last one added, and
                            // ultimoalbaran keeps its value across lines. For example, headers A,
                            // A, B, A produce the items A, B, A.
                            if (ultimoalbaran != Item.Header.ToString())
                            {
                                // Only items that are added to the tree get the double-click
                                // handler.
                                Item.MouseDoubleClick += item_MouseDoubleClick;
                                TreeAlbaranes.Items.Add(Item);
                                ultimoalbaran = Item.Header.ToString();
                            }
                        }
                    }

                    // Factures follow the same steps as albarans, with ultimafactura holding the
                    // last header added.
                    gpf.fillFacturaByLiniaPressupost(linia);
                    if (gpf.Loaded)
                    {
                        DSDocuments.DocumentsRow[] lineasdocument =
                            gpf.DataSet.Documents.Cast<DSDocuments.DocumentsRow>().Where(linea => linea.RowState != DataRowState.Deleted).ToArray();

                        foreach (DSDocuments.DocumentsRow row in lineasdocument)
                        {
                            Telerik.Windows.Controls.RadTreeViewItem Item = new RadTreeViewItem();
                            Item.Header = row.NumeroDocument;
                            Item.DefaultImageSrc = "/TelleZo;component/Images/m_facturas.png";
                            Item.Style = TryFindResource("RadTreeViewItemStyle1") as Style;
                            if (ultimafactura != Item.Header.ToString())
                            {
                                Item.MouseDoubleClick += item_MouseDoubleClick;
                                TreeFacturas.Items.Add(Item);
                                ultimafactura = Item.Header.ToString();
                            }
                        }
                    }
                }
            }
            // Runs after the bindings and trees are set up.
            DocumentTancat();
            // The two document objects were not created in using blocks, so they are disposed here
            // once the loop has finished.
            gpc.Dispose();
            gpf.Dispose();

        }
        /// <summary>
        /// Id_Comanda -1 creates a new record; any other value loads an existing one. The outcome
        /// is stored in _loaded.
        /// </summary>
        private void InicialitzarComanda(long Id_Comanda, int TipusDocument)
        {
            if (Id_Comanda == -1)
            {
                // A new record is created with the current user's company user id, Id_Numeracio
                // and NumeroDocument, and the returned result becomes _loaded.
                _loaded = _gestorPressupost.CreateNewPressupost(UserSession.instance().CurrentUserGestor.FilaUsuari.Id_UsuariEmpresa, Id_Numeracio, NumeroDocument);
                //Fecha de acepcion del pressupuesto
                _gestorPressupost.FilaPressupost.DataAcceptacio = DateTime.Today;
            }
            else
            {
                _gestorPressupost.fillPressupostByDocument(Id_Comanda);

                if (_gestorPressupost.Loaded)
                {
                    // The document is locked for the current user only when no one holds it
                    // (Id_UsuariBloqueig null or -1), and InitSave is then called. If another user
                    // already holds it, the lock is left as it is.
                    if (_gestorPressupost.FilaDocument.IsId_UsuariBloqueigNull() || _gestorPressupost.FilaDocument.Id_UsuariBloqueig == -1)
                    {
                        _gestorPressupost.FilaDocument.Id_UsuariBloqueig = UserSession.instance().CurrentUserGestor.FilaUsuari.Id_UsuariEmpresa;
                        _gestorPressupost.InitSave();
                    }
                }

                // A failed load shows the mb_documents_2 message. A failed creation in the
                // new-record branch shows no message but still ends up in the else branch below.
                if (!_gestorPressupost.Loaded)
                {
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documents_2);
                    _loaded = false;
                }
                else
                {
                    _loaded = true;
                }
            }
            if (_loaded)
            {
                // Continues with InicialitzarDataContextComanda, not the pressupost initialiser
                // above.
                InicialitzarDataContextComanda();
            }
            else
            {
                // When loading fails, the Loaded and Unloaded handlers are detached from this
                // grid.
                Unloaded -= Documents_Unloaded;
                Loaded -= Documents_Loaded;
            }
        }
    }
}
