/*
 * Prepares the sales-order editor of the Documents grid by binding its controls to the document
 * row and budget row held by _gestorPressupost. Lookup controls are each filled from a freshly
 * loaded lookup data set before they rebind. The closing checkboxes are derived from which dates
 * are set, and existing orders are marked saved. A tree of the albarans and facturas linked to the
 * order's lines is then built, and it decides whether acceptance may still be changed. A second
 * method creates or loads an albaran, takes its edit lock when it is free, and either initialises
 * its data context or detaches the Loaded and Unloaded handlers.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sys.CoreGestor.BLL.StoredFiles;
using Sys.CoreGestor.BLL.Comercials;
using Sys.CoreGestor.BLL.TipusIva;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Sys.CoreGestor.BLL.Documents.Venda;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.DAL.Tarifes;
using Sys.CoreGestor.BLL.Tarifes;
using Sys.CoreGestor.BLL.Projectes;
using Sys.CoreGestor.BLL.FormesPagaments;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.BLL.Security;

namespace TelleZo.Editors.Documents
{
    using TipusIva = global::Sys.CoreGestor.BLL.TipusIva.TipusIva;
    /// <summary>
    /// Lógica de interacción para Documents.xaml
    /// </summary>

    public partial class Documents : Grid
    {
        /// <summary>
        /// Inicializa el datacontext de la comanda
        /// </summary>
        private void InicialitzarDataContextComanda()
        {
            // Counts the files attached to this sales document; the button caption only changes
            // when there is at least one, so with three files it reads "(3)" and with none it
            // keeps its original text.
            using (StoredFile storedFile = new StoredFile())
            {
                storedFile.fillStoredFiles(_gestorPressupost.FilaPressupost.Id_PressupostVenda, StoredFile.eTipoObjeto.DocumentVenda);
                if (storedFile.Count > 0)
                    BtNumDocument.Text = "(" + Convert.ToString(storedFile.Count) + ")";
            }

            // Numbering, dates, texts, discounts, base amount and retention bind to the document
            // row, while order-specific fields further down bind to the budget row.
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

            // Every lookup control below follows the same order: owner window, the row it reads
            // and writes, the data set it browses, and ReBinding called only after those three are
            // set.
            using (Projecte gestorProjectes = new Projecte())
            {
                gestorProjectes.fillAllProjectes();

                searchingControlProjectes.Owner = Application.Current.MainWindow;
                searchingControlProjectes.RowBinding = _gestorPressupost.FilaDocument;
                searchingControlProjectes.BrowseDataSet = gestorProjectes.DataSet;
                searchingControlProjectes.ReBinding();
            }

            using (Sys.CoreGestor.BLL.Idiomes.Idioma gestorIdiomes = new Sys.CoreGestor.BLL.Idiomes.Idioma())
            {
                gestorIdiomes.fillAllIdiomes();

                searchingControlIdiomaComanda.Owner = Application.Current.MainWindow;
                searchingControlIdiomaComanda.RowBinding = _gestorPressupost.FilaDocument;
                searchingControlIdiomaComanda.BrowseDataSet = gestorIdiomes.DataSet;
                searchingControlIdiomaComanda.ReBinding();
            }


            using (Sys.CoreGestor.BLL.Publicitat.Publicitat gestorPublicitat = new Sys.CoreGestor.BLL.Publicitat.Publicitat())
            {
                gestorPublicitat.fillAllPublicitat();

                searchingControlPublicitatComanda.Owner = Application.Current.MainWindow;
                searchingControlPublicitatComanda.RowBinding = _gestorPressupost.FilaDocument;
                searchingControlPublicitatComanda.BrowseDataSet = gestorPublicitat.DataSet;
                searchingControlPublicitatComanda.ReBinding();
            }




            // From here the controls bind to the budget row rather than the document row, because
            // reference, closed, urgent, contact and milestone dates live there.
            TxtReferenciaComanda.DataContext = _gestorPressupost.FilaPressupost;
            ChkCerradoComanda.DataContext = _gestorPressupost.FilaPressupost;
            ChkUrgentComanda.DataContext = _gestorPressupost.FilaPressupost;
            TxtDomicili.DataContext = _gestorPressupost.FilaPressupost;
            TxtTelefon.DataContext = _gestorPressupost.FilaPressupost;
            TxtMail.DataContext = _gestorPressupost.FilaPressupost;



            DataAcceptatComanda.DataContext = _gestorPressupost.FilaPressupost;
            DataConfirmat.DataContext = _gestorPressupost.FilaPressupost;
            DataCompra.DataContext = _gestorPressupost.FilaPressupost;
            DataEntregaComanda.DataContext = _gestorPressupost.FilaPressupost;
            DataCancelatComanda.DataContext = _gestorPressupost.FilaPressupost;

            // The closed flag is copied into _tancat as well as shown in the checkbox.
            _tancat = _gestorPressupost.FilaPressupost.Tancat;
            ChkCerrado.IsChecked = _tancat;


            //carga del searching de clientes
            using (Client gestorClients = new Client())
            {
                // Loads every client so the list can be narrowed in memory before it reaches the
                // lookup control.
                gestorClients.fillAllClients();

                //Se filta por clientes que no esté bloqueado.
                DSEntitats.ClientsVistaRow[] rowClients = gestorClients.DataSet.ClientsVista.Cast<DSEntitats.ClientsVistaRow>().Where(client => client.RowState != System.Data.DataRowState.Deleted && client.Bloquejat == false).ToArray();
                // The filtered rows are merged into a new data set so the control browses only
                // them; with three loaded clients of which one is blocked, the control lists two.
                DSEntitats dataset = new DSEntitats();
                dataset.Merge(rowClients);

                searchingControlClients.Owner = Application.Current.MainWindow;
                searchingControlClients.RowBinding = _gestorPressupost.FilaPressupost;
                searchingControlClients.BrowseDataSet = dataset;
                searchingControlClients.ReBinding();
            }

            //Formes de pagament
            using (FormaPagament gestorFormesPagaments = new FormaPagament())
            {
                gestorFormesPagaments.fillAllFormesPagaments();

                searchingControlPagament.Owner = Application.Current.MainWindow;
                searchingControlPagament.RowBinding = _gestorPressupost.FilaPressupost;
                searchingControlPagament.BrowseDataSet = gestorFormesPagaments.DataSet;
                searchingControlPagament.ReBinding();
            }
            


            //tarifas
            using (Tarifa gestorTarifes = new Tarifa())
            {
                // Only non-cost tariffs are offered; when no tariff rows exist at all the tariff
                // lookup control is left unconfigured.
                gestorTarifes.fillAllTarifes();

                if (gestorTarifes.DataSet.Tarifes.Rows.Count > 0)
                {
                    //Se filtra por tarifas que no sean de coste.
                    DSTarifes.TarifesRow[] tarifasFiltradas = gestorTarifes.DataSet.Tarifes.Cast<DSTarifes.TarifesRow>().Where(rowtarifa => rowtarifa.RowState != System.Data.DataRowState.Deleted && rowtarifa.Cost == false).ToArray();
                    // Same pattern as clients: filtered rows are merged into a new DSTarifes that
                    // becomes the browse source.
                    DSTarifes dataset = new DSTarifes();
                    dataset.Merge(tarifasFiltradas);

                    searchingControlTarifa.Owner = Application.Current.MainWindow;
                    searchingControlTarifa.RowBinding = _gestorPressupost.FilaPressupost;
                    searchingControlTarifa.BrowseDataSet = dataset;
                    searchingControlTarifa.ReBinding();
                }
            }

            //IVA
            using (TipusIva gestorIva = new TipusIva())
            {
                gestorIva.fillAllTipusIva();

                searchingControlIva.Owner = Application.Current.MainWindow;
                searchingControlIva.RowBinding = _gestorPressupost.FilaPressupost;
                searchingControlIva.BrowseDataSet = gestorIva.DataSet;
                searchingControlIva.ReBinding();
            }

            //comercial1
            using (Comercial gestorComercials = new Comercial())
            {
                gestorComercials.fillAllComercials();

                // Both salesperson lookups share the single salesperson data set loaded in this
                // block, each bound to the budget row.
                searchingControlComercial1Comanda.Owner = Application.Current.MainWindow;
                searchingControlComercial1Comanda.RowBinding = _gestorPressupost.FilaPressupost;
                searchingControlComercial1Comanda.BrowseDataSet = gestorComercials.DataSet;
                searchingControlComercial1Comanda.ReBinding();

                searchingControlComercial2Comanda.Owner = Application.Current.MainWindow;
                searchingControlComercial2Comanda.RowBinding = _gestorPressupost.FilaPressupost;
                searchingControlComercial2Comanda.BrowseDataSet = gestorComercials.DataSet;
                searchingControlComercial2Comanda.ReBinding();
            }

            //tancaments
            ChkAcceptatComanda.IsChecked = DataAcceptatComanda.IsEnabled = !_gestorPressupost.FilaPressupost.IsDataAcceptacioNull();
            ChkConfirmacio.IsChecked = DataConfirmat.IsEnabled = !_gestorPressupost.FilaPressupost.IsDataConfirmacioNull();
            ChkCompra.IsChecked = DataCompra.IsEnabled = !_gestorPressupost.FilaPressupost.IsDataCompresNull();
            ChkEntregaComanda.IsChecked = DataEntregaComanda.IsEnabled = !_gestorPressupost.FilaPressupost.IsDataEntregaNull();
            ChkCancelatComanda.IsChecked = DataCancelatComanda.IsEnabled = !_gestorPressupost.FilaPressupost.IsDataCancelacioNull();

            
            // Runs after every binding above so it works against the fully bound rows.
            DibuixosPressupost();

            //Se refrescan las lineas para ponerlas calculadas
            RefreshLiniesComanda();

            // A positive document id means an existing order is being opened; new orders skip this
            // block and stay unsaved.
            if (_id_Document > 0)
            {
                //Como el DataSet está sin aceptar los cambios hay que aceptarlos para que sean permanentes de esta forma aparece todo con la información inicial
                _gestorPressupost.DataSet.AcceptChanges();

                //Tambien hay que buscar el cliente en le datagrid aunque la opción de cambiarlo esté deshabilitada
                using (Client gestorClients = new Client())
                {
                    // Loads the order's client by Id_Client without its image and passes it to
                    // EmplenarClientComanda with true.
                    gestorClients.fillClientSenseImatge(_gestorPressupost.FilaPressupost.Id_Client);
                    EmplenarClientComanda(gestorClients, true);
                }

                // The order counts as saved, so adding is disabled while delete, print, generate
                // and document actions are enabled.
                _saved = true;

                BtAfegir.IsEnabled = false;
                BtEliminar.IsEnabled = true;
                BtImprimir.IsEnabled = true;
                BtGenerar.IsEnabled = true;
                BtDocument.IsEnabled = true;
            }

            // Starts saving only when the document's lock holder is the current user's company
            // user id.
            if (_gestorPressupost.FilaDocument.Id_UsuariBloqueig == UserSession.instance().CurrentUserGestor.FilaUsuari.Id_UsuariEmpresa) _gestorPressupost.InitSave();

            //Rellena los albaranes y facturas daré un query de las lineas de pressupost y los filtraré por el pressupost que tenga y luego buscaré los albaranes a los que pertenecen esas lineas de albaran.
            AlbaraVenda gestorAlbaraRelacio = new AlbaraVenda();
            // These two loaders are reused for every budget line in the loop and are disposed by
            // hand at the end of the method.
            FacturaVenda gestorFacturaRelacio = new FacturaVenda();

            // Collects the distinct ids of the non-deleted budget lines; lines with ids 5, 5 and 7
            // give the array [5, 7].
            long[] linias = _gestorPressupost.DataSet.PressupostosVendaLinies.Cast<DSDocuments.PressupostosVendaLiniesRow>().Where(rowFac=>rowFac.RowState != System.Data.DataRowState.Deleted).Select(rowFac=>rowFac.Id_PressupostVendaLinia).Distinct().ToArray();
            // Hold the number of the last albaran and factura added to each tree, used to skip
            // repeats.
            string currentAlbara = ""; 
            string currentFactura = "";
            // With no budget lines both trees stay empty, which later leaves acceptance editable.
            if (linias.Length > 0)
            {
                //Albaranes
                foreach (long id_linia in linias)
                {
                    // Looks up the albarans that contain this budget line; the tree and factura
                    // search below only run when that lookup reports Loaded.
                    gestorAlbaraRelacio.fillDocumentByLiniaPressupost(id_linia);
                    if (gestorAlbaraRelacio.Loaded)
                    {
                        DSDocuments.DocumentsRow[] RelationDocument = gestorAlbaraRelacio.DataSet.Documents.Cast<DSDocuments.DocumentsRow>().Where(linia => linia.RowState != System.Data.DataRowState.Deleted).ToArray();
                        foreach (DSDocuments.DocumentsRow rowAlbaran in RelationDocument)
                        {
                            //Creación del item
                            RadTreeViewItem radTreeViewItem = new RadTreeViewItem();
                            radTreeViewItem.Header = rowAlbaran.NumeroDocument;
                            radTreeViewItem.DefaultImageSrc = "/TelleZo;component/Images/m_albaranes.png";
                            radTreeViewItem.Style = TryFindResource("RadTreeViewItemStyle1") as System.Windows.Style;


                            //atacho al evento de doubleclick
                            if (currentAlbara != radTreeViewItem.Header.ToString())
                            {
                                // Every item added to the tree gets the same double-click handler.
                                radTreeViewItem.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(item_MouseDoubleClick);

                                TreeAlbaranes.Items.Add(radTreeViewItem);
                                currentAlbara = radTreeViewItem.Header.ToString();
                            }
                        }


                        //Facturas
                        foreach (var rowAlbaranRelated in gestorAlbaraRelacio.DataSet.AlbaransVendaLinies)
                        {
                            // For each albaran line of the albarans just loaded, looks up the
                            // facturas that bill it, so facturas reached through an albaran also
                            // appear.
                            gestorFacturaRelacio.fillDocumentByLiniaAlbara(rowAlbaranRelated.Id_AlbaranVendaLinia);
                            if (gestorFacturaRelacio.Loaded)
                            {
                                RelationDocument = gestorFacturaRelacio.DataSet.Documents.Cast<DSDocuments.DocumentsRow>().Where(linia => linia.RowState != System.Data.DataRowState.Deleted).ToArray();
                                foreach (DSDocuments.DocumentsRow rowFactura in RelationDocument)
                                {
                                    //Creación del item
                                    RadTreeViewItem radTreeViewItem = new RadTreeViewItem();
                                    radTreeViewItem.Header = rowFactura.NumeroDocument;
                                    radTreeViewItem.DefaultImageSrc = "/TelleZo;component/Images/m_facturas.png";
                                    radTreeViewItem.Style = TryFindResource("RadTreeViewItemStyle1") as System.Windows.Style;


                                    //atacho al evento de doubleclick
                                    if (currentFactura != radTreeViewItem.Header.ToString())
                                    {
                                        radTreeViewItem.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(item_MouseDoubleClick);

                                        TreeFacturas.Items.Add(radTreeViewItem);
                                        currentFactura = radTreeViewItem.Header.ToString(); 
                                    }
                                }
                            }
                        }
                    }

                    // Also looks up facturas linked straight to the budget line, whether or not an
                    // albaran was found for it.
                    gestorFacturaRelacio.fillFacturaByLiniaPressupost(id_linia);
                    if (gestorFacturaRelacio.Loaded)
                    {
                        DSDocuments.DocumentsRow[] RelationDocument = gestorFacturaRelacio.DataSet.Documents.Cast<DSDocuments.DocumentsRow>().Where(linia => linia.RowState != System.Data.DataRowState.Deleted).ToArray();
                        foreach (DSDocuments.DocumentsRow rowAlbaran in RelationDocument)
                        {
                            //Creación del item
                            RadTreeViewItem radTreeViewItem = new RadTreeViewItem();
                            radTreeViewItem.Header = rowAlbaran.NumeroDocument;
                            // These rows are facturas, so they get the factura icon and go into
                            // TreeFacturas.
                            radTreeViewItem.DefaultImageSrc = "/TelleZo;component/Images/m_facturas.png";
                            radTreeViewItem.Style = TryFindResource("RadTreeViewItemStyle1") as System.Windows.Style;


                            //atacho al evento de doubleclick
                            if (currentFactura != radTreeViewItem.Header.ToString())
                            {
                                radTreeViewItem.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(item_MouseDoubleClick);

                                TreeFacturas.Items.Add(radTreeViewItem);
                                currentFactura = radTreeViewItem.Header.ToString(); 
                            }
                        }
                    }
                }
            }

            //Una vez cargados los albaranes y facturas se comprueba si está tancado
            ChkAcceptatComanda.IsEnabled = DataAcceptatComanda.IsEnabled = (TreeAlbaranes.Items.Count == 0) && (TreeFacturas.Items.Count == 0);
            
            // Runs after acceptance has been locked whenever any albaran or factura was found, so
            // the closed-state handling sees the final tree contents.
            DocumentTancat();

            // Disposed only here, after every budget line has been processed.
            gestorAlbaraRelacio.Dispose();
            gestorFacturaRelacio.Dispose();
        }

        /// <summary>
        /// Creates a new albaran when Id_Albara is -1 and loads an existing one otherwise, taking
        /// its edit lock when nobody holds it; on success it initialises the albaran data context,
        /// and on failure it detaches the Loaded and Unloaded handlers.
        /// </summary>
        private void InicialitzarAlbara(long Id_Albara, int TipusDocument)
        {
            if (Id_Albara == -1)
            {
                //Creo un albarán vacío con los datos del usuario y la numeración del documento
                _loaded = _gestorAlbara.CreateNewAlbaran(UserSession.instance().CurrentUserGestor.FilaUsuari.Id_UsuariEmpresa, Id_Numeracio, NumeroDocument);

            }
            else
            {
                //Cargamos el albarán
                _gestorAlbara.fillAlbaranByDocument(Id_Albara);

                if (_gestorAlbara.Loaded)
                {
                    //comprobación útil cuando una pantalla que no está abierta al abrirse
                    //porque estaría bloqueada si dejásemos guardar, la habríamos cerrado antes
                    //y la otra la dejaría grabar.
                    if(_gestorAlbara.FilaDocument.IsId_UsuariBloqueigNull() || _gestorAlbara.FilaDocument.Id_UsuariBloqueig == -1)
                    {
                        //Se asigna la información del usuario para informar del bloqueo.
                        _gestorAlbara.FilaDocument.Id_UsuariBloqueig = UserSession.instance().CurrentUserGestor.FilaUsuari.Id_UsuariEmpresa;
                        // Starts saving only when this screen has just claimed a free lock; if the
                        // lock holder is null or -1 it becomes the current user's company user id
                        // first.
                        _gestorAlbara.InitSave();
                    }
                }

                // Covers a failed load; the user sees the resource message and _loaded becomes
                // false.
                if (!_gestorAlbara.Loaded)
                {
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documents_3);
                    _loaded = false;
                }
                else
                {
                    _loaded = true;
                }
            }

            // For a new albaran _loaded comes from CreateNewAlbaran's result; for an existing one
            // from whether the load succeeded.
            if (_loaded)
            {
                InicialitzarDataContextAlbara();
            }
            else
            {
                // When nothing could be created or loaded, the load and unload handlers are
                // removed so they do not run against an empty editor.
                this.Unloaded -= Documents_Unloaded;
                this.Loaded -= Documents_Loaded;
            }
        }
    }
}
