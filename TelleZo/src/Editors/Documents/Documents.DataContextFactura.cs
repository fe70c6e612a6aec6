/*
 * Fills the invoice tab of the Documents form from the current invoice held by _gestorFactura.
 * Fields shared by every document bind to FilaDocument, and invoice-specific fields bind to
 * FilaFactura. Each lookup control gets its browse data from a freshly filled BLL manager. When
 * _id_Document is positive and NomFiscal is still null, the client's fiscal data and default
 * address are copied into the invoice row. The method ends by refreshing the line grid and
 * building the delivery-note and order trees from the links stored on the invoice lines.
 */
#region

using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.BLL.Comercials;
using Sys.CoreGestor.BLL.Documents;
using Sys.CoreGestor.BLL.Documents.Venda;
using Sys.CoreGestor.BLL.FormesPagaments;
using Sys.CoreGestor.BLL.Idiomes;
using Sys.CoreGestor.BLL.Projectes;
using Sys.CoreGestor.BLL.Publicitat;
using Sys.CoreGestor.BLL.StoredFiles;
using Sys.CoreGestor.BLL.Tarifes;
using Sys.CoreGestor.BLL.TipusIva;
using Sys.CoreGestor.DAL;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.Tarifes;
using Telerik.Windows.Controls;
using Application = System.Windows.Application;
using Binding = System.Windows.Data.Binding;
using CheckBox = System.Windows.Controls.CheckBox;
using TextBox = System.Windows.Controls.TextBox;
using UserControl = System.Windows.Controls.UserControl;


#endregion

namespace TelleZo.Editors.Documents
{
    using Idioma = global::Sys.CoreGestor.BLL.Idiomes.Idioma;
    using Publicitat = global::Sys.CoreGestor.BLL.Publicitat.Publicitat;
    using TipusIva = global::Sys.CoreGestor.BLL.TipusIva.TipusIva;
    /// <summary>
    ///     Formulari per a la safata de documents que es poden treballar.
    /// </summary>
    public partial class Documents
    {
        #region MEMBRES PRIVATS

        /// <summary>
        ///     Reinicialitzar les dades del DataContext de la Factura
        /// </summary>
        private void InicialitzarDataContextFactura()
        {
            #region DOCUMENTS

            // Loads the files stored against this invoice id as a FacturaVenda object. The count
            // is shown on the button as "(n)"; for example, 3 files give "(3)". With no files the
            // button text is left as it was.
            using (var DocumentAdjunt = new StoredFile())
            {
                DocumentAdjunt.fillStoredFiles(_gestorFactura.FilaFactura.Id_FacturaVenda, StoredFile.eTipoObjeto.FacturaVenda);
                if (DocumentAdjunt.Count > 0) BtNumDocument.Text = "(" + DocumentAdjunt.Count + ")";
            }

            #endregion

            BtRebuts.Visibility = Visibility.Visible;

            // Header, discount, base amount and withholding controls read from FilaDocument, the
            // generic document row. The address and contact boxes below read from FilaFactura, the
            // invoice-specific row.
            LbNumDocument.DataContext = _gestorFactura.FilaDocument;
            LbNumVersioDocument.DataContext = _gestorFactura.FilaDocument;
            LbNombreVersio.DataContext = _gestorFactura.FilaDocument;
            TxtDataDocument.DataContext = _gestorFactura.FilaDocument;
            TxtObservacions.DataContext = _gestorFactura.FilaDocument;
            TxtText.DataContext = _gestorFactura.FilaDocument;
            TxtDescompte1.DataContext = _gestorFactura.FilaDocument;
            TxtDescompte2.DataContext = _gestorFactura.FilaDocument;
            TxtDescompte3.DataContext = _gestorFactura.FilaDocument;
            TxtDescompteA.DataContext = _gestorFactura.FilaDocument;
            TxtImportBase.DataContext = _gestorFactura.FilaDocument;
            TxtRetencio.DataContext = _gestorFactura.FilaDocument;

            // The path "[Domicili]" uses the DataRow indexer, so the box reads and writes the
            // Domicili column of FilaFactura. The same pattern follows for Poblacio, Provincia,
            // CP, Telefono1, Mobil and Email.
            TxtDomicili.SetBinding(TextBox.TextProperty, new Binding("[Domicili]"));
            TxtDomicili.DataContext = _gestorFactura.FilaFactura;
            TxtDomicili.IsEnabled = true;
            TxtDomicili.KeyUp += Txt_Text_KeyDown;

            TxtPoblacio.SetBinding(TextBox.TextProperty, new Binding("[Poblacio]"));
            TxtPoblacio.DataContext = _gestorFactura.FilaFactura;
            TxtPoblacio.IsEnabled = true;
            TxtPoblacio.KeyUp += Txt_Text_KeyDown;

            TxtProvincia.SetBinding(TextBox.TextProperty, new Binding("[Provincia]"));
            TxtProvincia.DataContext = _gestorFactura.FilaFactura;
            TxtProvincia.IsEnabled = true;
            TxtProvincia.KeyUp += Txt_Text_KeyDown;

            TxtCP.SetBinding(TextBox.TextProperty, new Binding("[CP]"));
            TxtCP.DataContext = _gestorFactura.FilaFactura;
            TxtCP.IsEnabled = true;
            TxtCP.KeyUp += Txt_Text_KeyDown;

            TxtTelefon.SetBinding(TextBox.TextProperty, new Binding("[Telefono1]"));
            TxtTelefon.DataContext = _gestorFactura.FilaFactura;
            TxtTelefon.IsEnabled = true;
            TxtTelefon.KeyUp += Txt_Text_KeyDown;

            TxtMobil.SetBinding(TextBox.TextProperty, new Binding("[Mobil]"));
            TxtMobil.DataContext = _gestorFactura.FilaFactura;
            TxtMobil.IsEnabled = true;
            TxtMobil.KeyUp += Txt_Text_KeyDown;

            TxtMail.SetBinding(TextBox.TextProperty, new Binding("[Email]"));
            TxtMail.DataContext = _gestorFactura.FilaFactura;
            TxtMail.IsEnabled = true;
            TxtMail.KeyUp += Txt_Text_KeyDown;

            #region PROJECTES

            // Each lookup block follows the same order: fill the manager's dataset, set Owner,
            // RowBinding and BrowseDataSet, then call ReBinding. ReBinding comes last so it sees
            // all three values.
            using (var gestorPro = new Projecte())
            {
                gestorPro.fillAllProjectes();

                searchingControlProjectes.Owner = Application.Current.MainWindow;
                searchingControlProjectes.RowBinding = _gestorFactura.FilaDocument;
                searchingControlProjectes.BrowseDataSet = gestorPro.DataSet;
                searchingControlProjectes.ReBinding();
            }

            #endregion

            #region IDIOMES

            using (var gestorIdi = new Idioma())
            {
                gestorIdi.fillAllIdiomes();

                searchingControlIdiomaFactura.Owner = Application.Current.MainWindow;
                searchingControlIdiomaFactura.RowBinding = _gestorFactura.FilaDocument;
                searchingControlIdiomaFactura.BrowseDataSet = gestorIdi.DataSet;
                searchingControlIdiomaFactura.ReBinding();
            }

            #endregion

            #region PUBLICITAT

            using (var gestorP = new Publicitat())
            {
                gestorP.fillAllPublicitat();

                searchingControlPublicitatFactura.Owner = Application.Current.MainWindow;
                searchingControlPublicitatFactura.RowBinding = _gestorFactura.FilaDocument;
                searchingControlPublicitatFactura.BrowseDataSet = gestorP.DataSet;
                searchingControlPublicitatFactura.ReBinding();
            }

            #endregion


            TxtReferenciaFactura.DataContext = _gestorFactura.FilaFactura;
            TxtDomicili.DataContext = _gestorFactura.FilaFactura;
            TxtTelefon.DataContext = _gestorFactura.FilaFactura;
            TxtMail.DataContext = _gestorFactura.FilaFactura;

            DataFacturat.DataContext = _gestorFactura.FilaFactura;
            DataComptabilitzat.DataContext = _gestorFactura.FilaDocument;

            // The state combo lists the entries from Document.getListEstatFactura and shows their
            // Nom. The selected EstatFactura value binds against FilaFactura.
            CmbEstatFactura.ItemsSource = Document.getListEstatFactura();
            CmbEstatFactura.DataContext = _gestorFactura.FilaFactura;
            CmbEstatFactura.DisplayMemberPath = "Nom";
            CmbEstatFactura.SelectedValuePath = "EstatFactura";

            #region CLIENTS

            // Only clients that are not deleted and not Bloquejat are offered. They are merged
            // into a new DSEntitats, so the search control browses a filtered copy rather than the
            // full client table. For example, with 5 clients of which 2 are blocked, the control
            // lists 3.
            EnumerableRowCollection<DSEntitats.ClientsVistaRow> test;
            using (var gestorC = new Client())
            {
                gestorC.fillAllClients();
                test = from client in gestorC.DataSet.ClientsVista.Cast<DSEntitats.ClientsVistaRow>()
                       where client.RowState != DataRowState.Deleted && !client.Bloquejat
                       select client;
                using (var dsNew = new DSEntitats())
                {
                    dsNew.Merge(test.ToArray());

                    searchingControlClients.Owner = Application.Current.MainWindow;
                    searchingControlClients.RowBinding = _gestorFactura.FilaFactura;
                    searchingControlClients.BrowseDataSet = dsNew;
                    searchingControlClients.ReBinding();
                }
            }

            #endregion

            #region FORMES PAGAMENTS

            using (var gestorFP = new FormaPagament())
            {
                gestorFP.fillAllFormesPagaments();

                searchingControlPagament.Owner = Application.Current.MainWindow;
                searchingControlPagament.RowBinding = _gestorFactura.FilaFactura;
                searchingControlPagament.BrowseDataSet = gestorFP.DataSet;
                searchingControlPagament.ReBinding();
            }

            #endregion

            #region TARIFES

            using (var gestorT = new Tarifa())
            {
                gestorT.fillAllTarifes();

                // With an empty Tarifes table the tariff control is not rebound at all. Otherwise
                // tariffs flagged Cost are excluded, and the rest are merged into a new DSTarifes
                // for browsing.
                if (gestorT.DataSet.Tarifes.Rows.Count > 0)
                {
                    var testTarifes = from rowtarifa in gestorT.DataSet.Tarifes.Cast<DSTarifes.TarifesRow>()
                                      where rowtarifa.RowState != DataRowState.Deleted && !rowtarifa.Cost
                                      select rowtarifa;
                    using (var dsNew = new DSTarifes())
                    {
                        dsNew.Merge(testTarifes.ToArray());

                        searchingControlTarifa.Owner = Application.Current.MainWindow;
                        searchingControlTarifa.RowBinding = _gestorFactura.FilaFactura;
                        searchingControlTarifa.BrowseDataSet = dsNew;
                        searchingControlTarifa.ReBinding();
                    }
                }
            }

            #endregion

            #region IVA

            using (var gestorTIva = new TipusIva())
            {
                gestorTIva.fillAllTipusIva();

                searchingControlIva.Owner = Application.Current.MainWindow;
                searchingControlIva.RowBinding = _gestorFactura.FilaFactura;
                searchingControlIva.BrowseDataSet = gestorTIva.DataSet;
                searchingControlIva.ReBinding();
            }

            #endregion
            #region COMERCIALS

            // Both commercial-agent controls share the same filled dataset. Each one binds to
            // FilaFactura through its own RowBinding.
            using (var gestorComercial = new Comercial())
            {
                gestorComercial.fillAllComercials();
                searchingControlComercial1Factura.Owner = Application.Current.MainWindow;
                searchingControlComercial1Factura.RowBinding = _gestorFactura.FilaFactura;
                searchingControlComercial1Factura.BrowseDataSet = gestorComercial.DataSet;
                searchingControlComercial1Factura.ReBinding();

                searchingControlComercial2Factura.Owner = Application.Current.MainWindow;
                searchingControlComercial2Factura.RowBinding = _gestorFactura.FilaFactura;
                searchingControlComercial2Factura.BrowseDataSet = gestorComercial.DataSet;
                searchingControlComercial2Factura.ReBinding();

            }

            #endregion
            

            #region FACTURAT

            // The chained assignment first sets DataFacturat.IsEnabled, then copies that same
            // value to the checkbox. A null DataFacturat leaves the box unchecked and the date
            // picker disabled; any stored date checks it and enables the picker.
            ChkFacturat.IsChecked = DataFacturat.IsEnabled = !_gestorFactura.FilaFactura.IsDataFacturatNull();

            #endregion

            #region COMPTABILITZAT

            // Same rule as above, but driven by DataComptabilizat on FilaDocument rather than
            // FilaFactura.
            ChkComptabilitzat.IsChecked = DataComptabilitzat.IsEnabled = !_gestorFactura.FilaDocument.IsDataComptabilizatNull();

            #endregion

            #region ALTA

            // Runs only when _id_Document is positive and the invoice has no NomFiscal yet. The
            // client's DNI and commercial and fiscal names are then copied from the client record
            // loaded without its image.
            if (_id_Document > 0 && _gestorFactura.FilaFactura.IsNomFiscalNull())
            {
                using (var gestorC = new Client())
                {
                    gestorC.fillClientSenseImatge(_gestorFactura.FilaFactura.Id_Client);
                    _gestorFactura.FilaFactura.DNI = gestorC.FilaEntitat.DNI;
                    _gestorFactura.FilaFactura.NomComercial = gestorC.FilaEntitat.NomComercial;
                    _gestorFactura.FilaFactura.NomFiscal = gestorC.FilaEntitat.NomFiscal;

                    // The address fields are filled only when the client has at least one address
                    // marked PerDefecte. Otherwise the invoice keeps its current address values.
                    if (gestorC.FilaEntitat.GetEntitatDireccioRows().Any(direccion => direccion.PerDefecte))
                    {
                        DSEntitats.EntitatDireccioRow direccioFiscal = null;
                        // The Any check above guarantees a match here. If several addresses are
                        // PerDefecte, the first one in row order is used.
                        direccioFiscal = (((from direccion in gestorC.FilaEntitat.GetEntitatDireccioRows() where direccion.PerDefecte select direccion).First()));
                        // For each address field, a non-null value is written to both the invoice
                        // row and its text box. A null value only blanks the text box and leaves
                        // the row's existing value untouched.
                        if (!direccioFiscal.IsDomiciliNull())
                        {
                            _gestorFactura.FilaFactura.Domicili = direccioFiscal.Domicili;
                            TxtDomicili.Text = direccioFiscal.Domicili;
                        }
                        else
                        {
                            TxtDomicili.Text = "";
                        }
                        if (!direccioFiscal.IsCPNull())
                        {
                            _gestorFactura.FilaFactura.CP = direccioFiscal.CP;
                            TxtCP.Text = direccioFiscal.CP;
                        }
                        else
                        {
                            TxtCP.Text = "";
                        }
                        if (!direccioFiscal.IsPoblacioNull())
                        {
                            _gestorFactura.FilaFactura.Poblacio = direccioFiscal.Poblacio;
                            TxtPoblacio.Text = direccioFiscal.Poblacio;
                        }
                        else
                        {
                            TxtPoblacio.Text = "";
                        }
                        if (!direccioFiscal.IsProvinciaNull())
                        {
                            _gestorFactura.FilaFactura.Provincia = direccioFiscal.Provincia;
                            TxtProvincia.Text = direccioFiscal.Provincia;
                        }
                        else
                        {
                            TxtProvincia.Text = "";
                        }
                        if (!direccioFiscal.IsTelefono1Null())
                        {
                            _gestorFactura.FilaFactura.Telefono1 = direccioFiscal.Telefono1;
                            TxtTelefon.Text = direccioFiscal.Telefono1;
                        }
                        else
                        {
                            TxtTelefon.Text = "";
                        }
                        if (!direccioFiscal.IsMobilNull())
                        {
                            _gestorFactura.FilaFactura.Mobil = direccioFiscal.Mobil;
                            TxtMobil.Text = direccioFiscal.Mobil;
                        }
                        else
                        {
                            TxtMobil.Text = "";
                        }
                        if (!direccioFiscal.IsEmailNull())
                        {
                            _gestorFactura.FilaFactura.Email = direccioFiscal.Email;
                            TxtMail.Text = direccioFiscal.Email;
                        }
                        else
                        {
                            TxtMail.Text = "";
                        }
                    }
                }
                // These button states apply whenever the outer condition held, even when the
                // client has no default address. _saved is set to true and adding or generating is
                // blocked, while delete, print and document stay available.
                _saved = true;
                BtAfegir.IsEnabled = false;
                BtEliminar.IsEnabled = true;
                BtImprimir.IsEnabled = true;
                BtGenerar.IsEnabled = false;
                BtDocument.IsEnabled = true;
            }
            #endregion

            #region LINIES

            // The image column is hidden before the grid is refreshed.
            RadGridLinies.Columns["Imagen"].IsVisible = false;
            RefreshLiniesFactura();

            #endregion
           
            #region ÀRBRE

            using (var gestorAlb = new AlbaraVenda())
            {
                // Only invoice lines that are not deleted and carry an Id_AlbaranVendaLinia are
                // followed. Each one loads the delivery-note document that owns the linked line.
                var rows = (from rowFac in _gestorFactura.DataSet.FacturesVendaLinies.Cast<DSDocuments.FacturesVendaLiniesRow>()
                            where rowFac.RowState != DataRowState.Deleted && !rowFac.IsId_AlbaranVendaLiniaNull()
                            select rowFac).ToArray();

                string aGuardar = "";

                if (rows.Length > 0)
                {
                    foreach (var liniaFactura in rows)
                    {
                        // gestorAlb is reused for every linked line. Its Loaded flag decides
                        // whether that line's document rows are read.
                        gestorAlb.fillDocumentByLinia(liniaFactura.Id_AlbaranVendaLinia);

                        if (gestorAlb.Loaded)
                        {
                            var DocumentLines = (from linia in gestorAlb.DataSet.Documents.Cast<DSDocuments.DocumentsRow>() where linia.RowState != DataRowState.Deleted select linia).ToArray();
                            foreach (var FacturaLinia in DocumentLines)
                            {
                                var newTreeItem = new RadTreeViewItem();
                                newTreeItem.Header = FacturaLinia.NumeroDocument;

                                newTreeItem.DefaultImageSrc = "/TelleZo;component/Images/m_albaranes.png";
                                newTreeItem.Style = TryFindResource("RadTreeViewItemStyle1") as Style;

                                // aGuardar keeps only the last header added, so only consecutive
                                // repeats are dropped. For example, headers A, A, B give two
                                // items, while A, B, A give three. Consecutive invoice lines from
                                // the same delivery note therefore add a single node.
                                if (aGuardar != newTreeItem.Header.ToString())
                                {
                                    newTreeItem.MouseDoubleClick += item_MouseDoubleClick;

                                    TreeAlbaranes.Items.Add(newTreeItem);
                                    aGuardar = newTreeItem.Header.ToString();
                                }
                            }
                            // For the loaded delivery note, each non-deleted line with an
                            // Id_ComandaVendaLinia is passed to
                            // PressupostVenda.fillDocumentByLinia. The documents found are added
                            // under TreePedidos.
                            var rowsAlb = (from rowFac in gestorAlb.DataSet.AlbaransVendaLinies.Cast<DSDocuments.AlbaransVendaLiniesRow>()
                                           where rowFac.RowState != DataRowState.Deleted
                                           select rowFac).ToArray();

                            // This header tracker restarts for each delivery note loaded. Repeats
                            // are therefore only suppressed within that note's lines.
                            string aGuardarAlb = "";
                            var gestorPre = new PressupostVenda();
                            if (rowsAlb.Length > 0)
                            {
                                foreach (var liniaAlbara in rowsAlb)
                                {
                                    if (!liniaAlbara.IsId_ComandaVendaLiniaNull()) gestorPre.fillDocumentByLinia(liniaAlbara.Id_ComandaVendaLinia);
                                    // The null check is repeated here, so a line without a linked
                                    // id adds nothing, even if gestorPre is still Loaded from an
                                    // earlier line.
                                    if (gestorPre.Loaded && !liniaAlbara.IsId_ComandaVendaLiniaNull())
                                    {
                                        DocumentLines = (from linia in gestorPre.DataSet.Documents.Cast<DSDocuments.DocumentsRow>() where linia.RowState != DataRowState.Deleted select linia).ToArray();
                                        foreach (var PressupostLinia in DocumentLines)
                                        {
                                            var newTreeItem = new RadTreeViewItem();
                                            newTreeItem.Header = PressupostLinia.NumeroDocument;

                                            newTreeItem.DefaultImageSrc = "/TelleZo;component/Images/m_pedidos.png";
                                            newTreeItem.Style = TryFindResource("RadTreeViewItemStyle1") as Style;

                                            if (aGuardarAlb != newTreeItem.Header.ToString())
                                            {
                                                newTreeItem.MouseDoubleClick += item_MouseDoubleClick;

                                                TreePedidos.Items.Add(newTreeItem);
                                                aGuardarAlb = newTreeItem.Header.ToString();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            using (var gestorPre = new PressupostVenda())
            {
                // A second pass covers invoice lines linked directly to pressupost lines. Distinct
                // collapses duplicate ids; for example, ids 7, 7 and 9 cause two loads.
                var rows = (from rowFac in _gestorFactura.DataSet.FacturesVendaLinies.Cast<DSDocuments.FacturesVendaLiniesRow>()
                            where rowFac.RowState != DataRowState.Deleted && !rowFac.IsId_PressupostosVendaLiniaNull()
                            select rowFac.Id_PressupostosVendaLinia).Distinct().ToArray();

                // This tracker starts empty. Items added to TreePedidos by the delivery-note pass
                // above are not compared against, so the same document number can appear from both
                // passes.
                string aGuardar = "";

                if (rows.Length > 0)
                {
                    foreach (var idLinia in rows)
                    {
                        gestorPre.fillDocumentByLinia(idLinia);

                        if (gestorPre.Loaded)
                        {
                            var DocumentLines = (from linia in gestorPre.DataSet.Documents.Cast<DSDocuments.DocumentsRow>() where linia.RowState != DataRowState.Deleted select linia).ToArray();
                            foreach (var PressupostLinia in DocumentLines)
                            {
                                var newTreeItem = new RadTreeViewItem();
                                newTreeItem.Header = PressupostLinia.NumeroDocument;

                                newTreeItem.DefaultImageSrc = "/TelleZo;component/Images/m_pedidos.png";
                                newTreeItem.Style = TryFindResource("RadTreeViewItemStyle1") as Style;

                                if (aGuardar != newTreeItem.Header.ToString())
                                {
                                    // The double-click handler is attached only to nodes that are
                                    // actually added to the tree.
                                    newTreeItem.MouseDoubleClick += item_MouseDoubleClick;

                                    TreePedidos.Items.Add(newTreeItem);
                                    aGuardar = newTreeItem.Header.ToString();
                                }
                            }
                        }
                    }
                }
            }

            #endregion
       }
        #endregion
    }
}
