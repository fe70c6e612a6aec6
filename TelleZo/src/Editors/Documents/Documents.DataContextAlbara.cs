/*
 * Sets up the delivery-note editor of the partial Documents view and loads or creates an invoice.
 * InicialitzarDataContextAlbara binds labels and text boxes to the document row and the
 * delivery-note row held by _gestorAlbara. It then fills each lookup search control from a
 * business object that is disposed right after. For a stored document it also marks the data
 * unchanged, loads the client and sets the saved state and buttons. Last, it refreshes the lines
 * and builds the order and invoice trees from them. InicialitzarFactura creates a new invoice or
 * loads one and claims its lock, then binds the invoice view or detaches the Loaded/Unloaded
 * handlers when loading fails.
 */
#pragma warning disable 1591

using System;
using System.Data;
using System.Linq;
using System.Windows;

namespace TelleZo.Editors.Documents {
    
    
    /// <summary>
    /// Documents
    /// </summary>
    public partial class Documents {

        private void InicialitzarDataContextAlbara()
        {
            // Requires _gestorAlbara to already hold a delivery note, since FilaAlbaran and
            // FilaDocument are read from the first statement on.
            using (Sys.CoreGestor.BLL.StoredFiles.StoredFile albaran = new Sys.CoreGestor.BLL.StoredFiles.StoredFile())
            {
                albaran.fillStoredFiles(_gestorAlbara.FilaAlbaran.Id_AlbaranVenda, Sys.CoreGestor.BLL.StoredFiles.StoredFile.eTipoObjeto.Albaran_Venda);
                // Shows the number of stored files attached to this delivery note, for example 3
                // files gives "(3)". With no files the button text is left as it was.
                if (albaran.Count > 0) this.BtNumDocument.Text = "(" + albaran.Count.ToString() + ")";
            }
            // Document-level fields (number, version, date, notes, text, discounts, base amount,
            // retention) bind to FilaDocument. The delivery-specific fields further down bind to
            // FilaAlbaran, and both rows come from the same manager.
            this.LbNumDocument.DataContext = _gestorAlbara.FilaDocument;
            this.LbNumVersioDocument.DataContext = _gestorAlbara.FilaDocument;
            this.LbNombreVersio.DataContext = _gestorAlbara.FilaDocument;
            this.TxtDataDocument.DataContext = _gestorAlbara.FilaDocument;
            
            this.TxtObservacions.DataContext = _gestorAlbara.FilaDocument;
            this.TxtText.DataContext = _gestorAlbara.FilaDocument;
            this.TxtDescompte1.DataContext = _gestorAlbara.FilaDocument;
            this.TxtDescompte2.DataContext = _gestorAlbara.FilaDocument;
            this.TxtDescompte3.DataContext = _gestorAlbara.FilaDocument;
            this.TxtDescompteA.DataContext = _gestorAlbara.FilaDocument;
            this.TxtImportBase.DataContext = _gestorAlbara.FilaDocument;
            this.TxtRetencio.DataContext = _gestorAlbara.FilaDocument;

            // Projectes
            using (Sys.CoreGestor.BLL.Projectes.Projecte comanda = new Sys.CoreGestor.BLL.Projectes.Projecte())
            {
                comanda.fillAllProjectes();

                // Every search control is configured in the same order: owner window, the row its
                // selection is bound to, the dataset to browse, and ReBinding last, after row and
                // dataset are in place.
                this.searchingControlProjectes.Owner = Application.Current.MainWindow;
                this.searchingControlProjectes.RowBinding = _gestorAlbara.FilaDocument;
                this.searchingControlProjectes.BrowseDataSet = comanda.DataSet;
                this.searchingControlProjectes.ReBinding();
            }

            // idioma
            using (Sys.CoreGestor.BLL.Idiomes.Idioma idioma = new Sys.CoreGestor.BLL.Idiomes.Idioma())
            {
                idioma.fillAllIdiomes();

                this.searchingControlIdiomaAlbara.Owner = Application.Current.MainWindow;
                this.searchingControlIdiomaAlbara.RowBinding = _gestorAlbara.FilaDocument;
                this.searchingControlIdiomaAlbara.BrowseDataSet = idioma.DataSet;
                this.searchingControlIdiomaAlbara.ReBinding();
            }

            // publicidad
            using (Sys.CoreGestor.BLL.Publicitat.Publicitat publ = new Sys.CoreGestor.BLL.Publicitat.Publicitat())
            {
                publ.fillAllPublicitat();

                this.searchingControlPublicitatAlbara.Owner = Application.Current.MainWindow;
                this.searchingControlPublicitatAlbara.RowBinding = _gestorAlbara.FilaDocument;
                this.searchingControlPublicitatAlbara.BrowseDataSet = publ.DataSet;
                this.searchingControlPublicitatAlbara.ReBinding();
            }

            this.TxtReferenciaAlbara.DataContext = _gestorAlbara.FilaAlbaran;
            this.ChkUrgentAlbara.DataContext = _gestorAlbara.FilaAlbaran;

            // Datos de entrega del albaran
            this.TxtDomicili.DataContext = _gestorAlbara.FilaAlbaran;
            this.TxtTelefon.DataContext = _gestorAlbara.FilaAlbaran;
            this.TxtMail.DataContext = _gestorAlbara.FilaAlbaran;

            this.DataEntregaAlbara.DataContext = _gestorAlbara.FilaAlbaran;

            // Clientes
            using (Sys.CoreGestor.BLL.Clients.Client client = new Sys.CoreGestor.BLL.Clients.Client())
            {
                client.fillAllClients();

                // Offers only clients that are neither deleted nor blocked (Bloquejat false). The
                // filtered rows are merged into a new DSEntitats, so the control browses just this
                // subset instead of the full client table.
                Sys.CoreGestor.DAL.Entitats.DSEntitats.ClientsVistaRow[] clientsvista = client.DataSet.ClientsVista.Cast<Sys.CoreGestor.DAL.Entitats.DSEntitats.ClientsVistaRow>().Where(client_ => client_.RowState != System.Data.DataRowState.Deleted && client_.Bloquejat == false).ToArray();

                Sys.CoreGestor.DAL.Entitats.DSEntitats dataset = new Sys.CoreGestor.DAL.Entitats.DSEntitats();

                dataset.Merge(clientsvista);

                this.searchingControlClients.Owner = Application.Current.MainWindow;
                this.searchingControlClients.RowBinding = _gestorAlbara.FilaAlbaran;
                this.searchingControlClients.BrowseDataSet = dataset;
                this.searchingControlClients.ReBinding();
            }

            // formes de pagament
            using (Sys.CoreGestor.BLL.FormesPagaments.FormaPagament forma = new Sys.CoreGestor.BLL.FormesPagaments.FormaPagament())
            {
                forma.fillAllFormesPagaments();

                this.searchingControlPagament.Owner = Application.Current.MainWindow;
                this.searchingControlPagament.RowBinding = _gestorAlbara.FilaAlbaran;
                this.searchingControlPagament.BrowseDataSet = forma.DataSet;
                this.searchingControlPagament.ReBinding();
            }

            // tarifas
            using (Sys.CoreGestor.BLL.Tarifes.Tarifa tarifa = new Sys.CoreGestor.BLL.Tarifes.Tarifa())
            {
                tarifa.fillAllTarifes();

                // With no tariffs loaded, the tariff control is left unconfigured for this
                // document.
                if (tarifa.DataSet.Tarifes.Rows.Count > 0)
                {
                    // Keeps only non-deleted tariffs whose Cost flag is false, so cost tariffs
                    // cannot be picked on a sales delivery note.
                    Sys.CoreGestor.DAL.Tarifes.DSTarifes.TarifesRow[] tarifasselect = tarifa.DataSet.Tarifes.Cast<Sys.CoreGestor.DAL.Tarifes.DSTarifes.TarifesRow>().Where(rowtarifa => rowtarifa.RowState != System.Data.DataRowState.Deleted && rowtarifa.Cost == false).ToArray();

                    Sys.CoreGestor.DAL.Tarifes.DSTarifes dataset = new Sys.CoreGestor.DAL.Tarifes.DSTarifes();

                    dataset.Merge(tarifasselect);

                    this.searchingControlTarifa.Owner = Application.Current.MainWindow;
                    this.searchingControlTarifa.RowBinding = _gestorAlbara.FilaAlbaran;
                    this.searchingControlTarifa.BrowseDataSet = dataset;
                    this.searchingControlTarifa.ReBinding();
                }
            }

            // tipos de iva
            using (Sys.CoreGestor.BLL.TipusIva.TipusIva iva = new Sys.CoreGestor.BLL.TipusIva.TipusIva())
            {
                iva.fillAllTipusIva();

                this.searchingControlIva.Owner = Application.Current.MainWindow;
                this.searchingControlIva.RowBinding = _gestorAlbara.FilaAlbaran;
                this.searchingControlIva.BrowseDataSet = iva.DataSet;
                this.searchingControlIva.ReBinding();
            }

            // comercials
            using (Sys.CoreGestor.BLL.Comercials.Comercial comercial = new Sys.CoreGestor.BLL.Comercials.Comercial())
            {
                comercial.fillAllComercials();

                this.searchingControlComercial1Albara.Owner = Application.Current.MainWindow;
                this.searchingControlComercial1Albara.RowBinding = _gestorAlbara.FilaAlbaran;
                this.searchingControlComercial1Albara.BrowseDataSet = comercial.DataSet;
                this.searchingControlComercial1Albara.ReBinding();

                // Both sales-rep controls browse the same comercial dataset and bind to the same
                // FilaAlbaran row.
                this.searchingControlComercial2Albara.Owner = Application.Current.MainWindow;
                this.searchingControlComercial2Albara.RowBinding = _gestorAlbara.FilaAlbaran;
                this.searchingControlComercial2Albara.BrowseDataSet = comercial.DataSet;
                this.searchingControlComercial2Albara.ReBinding();
            }
            // The chained assignment sets the date picker's IsEnabled and reuses that value for
            // the checkbox. A stored delivery date gives true for both, and a null date gives
            // false for both.
            this.ChkEntregaAlbara.IsChecked = (this.DataEntregaAlbara.IsEnabled = !_gestorAlbara.FilaAlbaran.IsDataEntregaNull());
            this.DibuixosAlbara();

            // Carrega els detalls
            if (_id_Document > 0)
            {
                // Runs only for a stored document (_id_Document above zero). It marks every row in
                // _gestorAlbara's dataset as unchanged, so the loaded data becomes the baseline
                // for later RowState checks.
                _gestorAlbara.DataSet.AcceptChanges();

                using (Sys.CoreGestor.BLL.Clients.Client client = new Sys.CoreGestor.BLL.Clients.Client())
                {
                    // Loads the note's client without its image and passes it to
                    // EmplenarClientAlbara with true.
                    client.fillClientSenseImatge(this._gestorAlbara.FilaAlbaran.Id_Client);
                    EmplenarClientAlbara(client, true);
                }

                _saved = true;

                // A stored document cannot be added again but can be deleted, printed, generated
                // from and opened as a document. For a new document these buttons keep their
                // previous state.
                BtAfegir.IsEnabled = false;
                BtEliminar.IsEnabled = true;
                BtImprimir.IsEnabled = true;
                BtGenerar.IsEnabled = true;
                BtDocument.IsEnabled = true;
            }

            this.RefreshLiniesAlbara();
            
            // One order object and one invoice object are refilled for each line, then disposed by
            // hand after the loop.
            Sys.CoreGestor.BLL.Documents.Venda.PressupostVenda pressuposto = new Sys.CoreGestor.BLL.Documents.Venda.PressupostVenda();
            Sys.CoreGestor.BLL.Documents.Venda.FacturaVenda factura = new Sys.CoreGestor.BLL.Documents.Venda.FacturaVenda();

            // Only non-deleted lines contribute to the order and invoice trees. With no such
            // lines, both trees get nothing.
            Sys.CoreGestor.DAL.Documents.DSDocuments.AlbaransVendaLiniesRow[] aux = _gestorAlbara.DataSet.AlbaransVendaLinies.Cast<Sys.CoreGestor.DAL.Documents.DSDocuments.AlbaransVendaLiniesRow>().Where(rowFac => rowFac.RowState != System.Data.DataRowState.Deleted).ToArray();
            string PedidoTemp = "", FacturasTemp = "";
            if (aux.Length > 0)
            {
                foreach (Sys.CoreGestor.DAL.Documents.DSDocuments.AlbaransVendaLiniesRow linia in aux)
                {
                    // The order lookup runs only for lines that came from an order line.
                    if(!linia.IsId_ComandaVendaLiniaNull())
                        pressuposto.fillDocumentByLinia(linia.Id_ComandaVendaLinia);
                    
                    factura.fillFacturaByLiniaAlbara(linia.Id_AlbaranVendaLinia);

                    // The null check is repeated here because pressuposto may still hold data from
                    // an earlier line when the current line has no order line. Without it, that
                    // earlier order would be shown again.
                    if (pressuposto.Loaded && !linia.IsId_ComandaVendaLiniaNull())
                    {
                        Sys.CoreGestor.DAL.Documents.DSDocuments.DocumentsRow[] pedidos = (from fila in pressuposto.DataSet.Documents.Cast<Sys.CoreGestor.DAL.Documents.DSDocuments.DocumentsRow>()
                                                                                           where fila.RowState != System.Data.DataRowState.Deleted
                                                                                           select fila).ToArray<Sys.CoreGestor.DAL.Documents.DSDocuments.DocumentsRow>();
                        foreach (Sys.CoreGestor.DAL.Documents.DSDocuments.DocumentsRow item in pedidos)
                        {
                            // A tree item is built for every order row, but it is added only when
                            // its number differs from the previous one added.
                            Telerik.Windows.Controls.RadTreeViewItem aux2 = new Telerik.Windows.Controls.RadTreeViewItem();
                            aux2.Header = item.NumeroDocument;
                            aux2.DefaultImageSrc = "/TelleZo;component/Images/m_pedidos.png";
                            aux2.Style = this.TryFindResource("RadTreeViewItemStyle1") as System.Windows.Style;
                            // PedidoTemp holds the last added order number, so only consecutive
                            // repeats are skipped. Lines from orders A, A, B give A, B, while A,
                            // B, A gives A, B, A.
                            if (PedidoTemp != aux2.Header.ToString())
                            {
                                // Only items actually added to the tree get the double-click
                                // handler.
                                aux2.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(item_MouseDoubleClick);
                                this.TreePedidos.Items.Add(aux2);
                                PedidoTemp = aux2.Header.ToString();
                            }
                        }
                    }
                    // The invoice lookup runs for every line by its delivery-line id, and Loaded
                    // tells whether an invoice was found for it.
                    if (factura.Loaded)
                    {
                        Sys.CoreGestor.DAL.Documents.DSDocuments.DocumentsRow[] facturas = (from fila in factura.DataSet.Documents.Cast<Sys.CoreGestor.DAL.Documents.DSDocuments.DocumentsRow>()
                                                                                            where fila.RowState != System.Data.DataRowState.Deleted
                                                                                            select fila).ToArray<Sys.CoreGestor.DAL.Documents.DSDocuments.DocumentsRow>();
                        foreach (Sys.CoreGestor.DAL.Documents.DSDocuments.DocumentsRow item in facturas)
                        {
                            Telerik.Windows.Controls.RadTreeViewItem aux2 = new Telerik.Windows.Controls.RadTreeViewItem();
                            aux2.Header = item.NumeroDocument;
                            aux2.DefaultImageSrc = "/TelleZo;component/Images/m_facturas.png";
                            aux2.Style = this.TryFindResource("RadTreeViewItemStyle1") as System.Windows.Style;
                            // Invoices use their own FacturasTemp tracker, with the same rule of
                            // skipping only consecutive repeats.
                            if (FacturasTemp != aux2.Header.ToString())
                            {
                                aux2.MouseDoubleClick += new System.Windows.Input.MouseButtonEventHandler(item_MouseDoubleClick);
                                this.TreeFacturas.Items.Add(aux2);
                                FacturasTemp = aux2.Header.ToString();
                            }
                        }
                    }
                }
            }
            // Disposed only after all lines are processed, because both objects are reused across
            // the loop.
            pressuposto.Dispose();
            factura.Dispose();
        }

        /// <summary>
        /// Carrega una factura existent o en crea una de nova.
        /// </summary>
        private void InicialitzarFactura(Int64 Id_Factura, Int32 TipusDocument)
        {

            // An id of -1 means a new invoice. It is created with the current user's company id,
            // Id_Numeracio and NumeroDocument, and the result becomes _loaded.
            if (Id_Factura == -1)
            {
                _loaded = _gestorFactura.CreateNewFactura(Sys.CoreGestor.BLL.Security.UserSession.instance().CurrentUserGestor.FilaUsuari.Id_UsuariEmpresa, Id_Numeracio, NumeroDocument);
            }
            else
            {
                _gestorFactura.fillFacturaByDocument(Id_Factura);
                if (_gestorFactura.Loaded)
                {
                    // Claims the invoice lock when no user holds it (null or -1) by writing the
                    // current user's id and calling InitSave. If another user already holds the
                    // lock, nothing is changed and loading still goes on.
                    if (this._gestorFactura.FilaDocument.IsId_UsuariBloqueigNull() || this._gestorFactura.FilaDocument.Id_UsuariBloqueig == -1)
                    {
                        this._gestorFactura.FilaDocument.Id_UsuariBloqueig = Sys.CoreGestor.BLL.Security.UserSession.instance().CurrentUserGestor.FilaUsuari.Id_UsuariEmpresa;
                        this._gestorFactura.InitSave();
                    }
                }

                // A failed load shows the message and leaves _loaded false, which leads to the
                // cleanup branch below.
                if (!_gestorFactura.Loaded)
                {
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_documents_4);
                    _loaded = false;
                }
                else
                {
                    _loaded = true;
                }
            }

            if (_loaded)
            {
                // Binding happens only after a successful create or load.
                InicialitzarDataContextFactura();

            }
            else
            {
                // On failure the Loaded and Unloaded handlers are detached, so Documents_Loaded
                // and Documents_Unloaded are not invoked for an invoice that never loaded.
                this.Unloaded -= new RoutedEventHandler(Documents_Unloaded);
                this.Loaded -= new RoutedEventHandler(Documents_Loaded);
            }
        }
    }
}

#pragma warning restore 1591
