/*
 * Fills the entity editor's document and address grids for the current client, supplier or other
 * entity. Each document refresh creates a sales or purchase business object and asks it to load
 * rows for the current entity's id. It then splits those rows with LINQ filters by document state,
 * merges each subset into a new typed dataset and binds that table to one Telerik grid. When a
 * load yields no rows, the matching grids get a null ItemsSource so they do not keep an earlier
 * entity's documents. The receipt grids also get a child table of payments, and a shared
 * DataLoading handler builds the columns of each payment detail grid.
 */
using System.Windows;
using Telerik.Windows.Controls;
using TelleZo.Layout;
using System.Linq;
using System.Windows.Data;
using System.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.Common.Utility;
using TelleZo.Resources.idiomas;
using Telerik.Windows.Data;
using Microsoft.Win32;

namespace TelleZo.Editors.Entitats
{
    public partial class Entitat
    {
        /// <summary>
        /// Refreshes the client tabs in four passes: quotes, orders, delivery notes, then invoices
        /// with their receipts. All rows come from BLL objects that are disposed at the end of each
        /// using block, and only filtered copies are handed to the grids.
        /// </summary>
        public void RefreshDocumentsClient()
        {
            // One quote load feeds two grids, open quotes and orders, because both are rows of the
            // same PressupostosVendaVista table told apart by their dates.
            using (Sys.CoreGestor.BLL.Documents.Venda.PressupostVenda press = new Sys.CoreGestor.BLL.Documents.Venda.PressupostVenda())
            {
                // A Detached client row has never been added to its table, so it is not filled.
                // The BLL dataset then stays empty and the grids below are emptied.
                if (_gestorClients.FilaClient.RowState != System.Data.DataRowState.Detached)
                    press.fillPressupostosClient(_gestorClients.FilaClient.Id_Client);

                // When the fill returned no rows, this grid is emptied, so it does not keep what
                // it showed for an earlier client.
                if (press.DataSet.PressupostosVendaVista.Count > 0)
                {
                    // Open quotes are rows for this client with neither an acceptance nor a
                    // cancellation date. A quote accepted on some date has DataAcceptacio set, so
                    // it drops out of this grid and appears among the orders instead.
                    var listaPresupuestos = press.DataSet.PressupostosVendaVista.Cast<Sys.CoreGestor.DAL.Documents.DSDocuments.PressupostosVendaVistaRow>().Where(pres =>
                        pres.RowState != System.Data.DataRowState.Deleted &&
                        pres.Id_Client == _gestorClients.FilaClient.Id_Client &&
                        pres.IsDataAcceptacioNull() &&
                        pres.IsDataCancelacioNull()).ToArray();

                    // A fresh dataset per grid keeps each grid's rows apart, so the same source
                    // table can feed two grids with different subsets.
                    using (var d = new DSDocuments())
                    {
                        // The merged rows are only a subset, and their related rows in other
                        // tables are not copied. Turning constraints off stops such missing
                        // relations from raising errors during the merge.
                        d.EnforceConstraints = false;
                        // Merging an array of rows copies them into the matching table of d, so
                        // the grid works on copies rather than on the BLL's own rows.
                        d.Merge(listaPresupuestos);

                        // DataContext is set along with ItemsSource so that bindings inside the
                        // grid resolve against the same dataset.
                        RadGridPresupuestos.DataContext = d;
                        RadGridPresupuestos.ItemsSource = d.PressupostosVendaVista;
                    }
                }
                else
                {
                    RadGridPresupuestos.ItemsSource = null;
                }

                // The same count test as above is used on purpose: if the client has no quote rows
                // at all, both the quote grid and the order grid are emptied.
                if (press.DataSet.PressupostosVendaVista.Count > 0)
                {
                    // Orders are quotes that have an acceptance date but no delivery date and no
                    // cancellation date. Once a delivery date is written, the row leaves this
                    // grid.
                    var listaPedidos = press.DataSet.PressupostosVendaVista.Cast<Sys.CoreGestor.DAL.Documents.DSDocuments.PressupostosVendaVistaRow>().Where(com =>
                                com.RowState != System.Data.DataRowState.Deleted &&
                                com.Id_Client == _gestorClients.FilaClient.Id_Client &&
                                !com.IsDataAcceptacioNull() &&
                                com.IsDataEntregaNull() &&
                                com.IsDataCancelacioNull()).ToArray();

                    using (var d = new DSDocuments())
                    {
                        d.EnforceConstraints = false;
                        d.Merge(listaPedidos);

                        RadGridPedidos.DataContext = d;
                        RadGridPedidos.ItemsSource = d.PressupostosVendaVista;
                    }
                }
                else
                {
                    RadGridPedidos.ItemsSource = null;
                }
            }
            // Delivery notes come from a separate BLL object, loaded the same way and skipped for
            // a Detached client row.
            using (Sys.CoreGestor.BLL.Documents.Venda.AlbaraVenda albaran = new Sys.CoreGestor.BLL.Documents.Venda.AlbaraVenda())
            {
                if (_gestorClients.FilaClient.RowState != System.Data.DataRowState.Detached)
                    albaran.fillAlbaransClient(_gestorClients.FilaClient.Id_Client);

                if (albaran.DataSet.AlbaransVendaVista.Count > 0)
                {

                    // Only delivery notes with no DataEntrega date are listed. Notes that have a
                    // date are left out of the client tab.
                    var listaAlbaranes = albaran.DataSet.AlbaransVendaVista.Cast<Sys.CoreGestor.DAL.Documents.DSDocuments.AlbaransVendaVistaRow>().Where(albara =>
                                albara.RowState != System.Data.DataRowState.Deleted &&
                                albara.Id_Client == _gestorClients.FilaClient.Id_Client &&
                                albara.IsDataEntregaNull()).ToArray();
                    using (var d = new DSDocuments())
                    {
                        d.EnforceConstraints = false;
                        d.Merge(listaAlbaranes);

                        RadGridAlbarans.DataContext = d;
                        RadGridAlbarans.ItemsSource = d.AlbaransVendaVista;
                    }
                }
                else
                {
                    RadGridAlbarans.ItemsSource = null;
                }
            }
            // Invoices and receipts come from one invoice load, so the receipt grids depend on the
            // invoice count test below.
            using (Sys.CoreGestor.BLL.Documents.Venda.FacturaVenda factura = new Sys.CoreGestor.BLL.Documents.Venda.FacturaVenda())
            {
                if (_gestorClients.FilaClient.RowState != System.Data.DataRowState.Detached)
                    factura.fillFacturesClient(_gestorClients.FilaClient.Id_Client);

                // Receipts and their payments are refreshed only inside this block. If the client
                // has no invoices, the invoice and receipt grids are emptied.
                if (factura.DataSet.LlistaFactures.Count > 0)
                {
                    //Facturas
                    var listaFacturas = factura.DataSet.LlistaFactures.Cast<Sys.CoreGestor.DAL.Documents.DSDocuments.LlistaFacturesRow>().Where(factura2 => factura2.RowState != System.Data.DataRowState.Deleted && factura2.Id_Client == _gestorClients.FilaClient.Id_Client && factura2.EstadoFactura != (int)Constant.EnumAccions.EstatFactura.Pagada).ToArray();

                    // Unpaid invoices are every non-deleted invoice of this client whose
                    // EstadoFactura differs from the Pagada value of EstatFactura.
                    using (var d = new DSDocuments())
                    {
                        d.EnforceConstraints = false;
                        d.Merge(listaFacturas);

                        RadGridFactures.DataContext = d;
                        RadGridFactures.ItemsSource = d.LlistaFactures;
                    }

                    //FacturasPagadas
                    listaFacturas = factura.DataSet.LlistaFactures.Cast<Sys.CoreGestor.DAL.Documents.DSDocuments.LlistaFacturesRow>().Where(factura2 => factura2.RowState != System.Data.DataRowState.Deleted && factura2.Id_Client == _gestorClients.FilaClient.Id_Client && factura2.EstadoFactura == (int)Constant.EnumAccions.EstatFactura.Pagada).ToArray();

                    // The paid grid takes the complement of the query above. Every invoice of the
                    // client therefore lands in exactly one of the two grids.
                    using (var d = new DSDocuments())
                    {
                        d.EnforceConstraints = false;
                        d.Merge(listaFacturas);

                        RadGridFacturesPagades.DataContext = d;
                        RadGridFacturesPagades.ItemsSource = d.LlistaFactures;
                    }


                    //RebutsPendents
                    var rebuts = factura.DataSet.RebutsVista.Cast<Sys.CoreGestor.DAL.Documents.DSDocuments.RebutsVistaRow>()
                                    .Where(rebut => rebut.RowState != System.Data.DataRowState.Deleted && rebut.EstatRebut != 2).ToArray();

                    // Pending receipts are the non-deleted RebutsVista rows whose EstatRebut is
                    // not 2. Unlike the invoices, they are not filtered by client id here, so they
                    // reflect whatever the invoice fill loaded.
                    using (var d = new DSDocuments())
                    {
                        d.EnforceConstraints = false;
                        d.Merge(rebuts);

                        RadGridRebutsPendents.DataContext = d;
                        RadGridRebutsPendents.ItemsSource = d.RebutsVista;
                    }


                    // The relation matches each receipt row's Id_Rebut with the Id_Rebut of
                    // payment rows. Each receipt then expands to show only its own payments.
                    var grdCobraments = new TableRelation();
                    grdCobraments.FieldNames.Add(new FieldDescriptorNamePair("Id_Rebut", "Id_Rebut"));
                    // The child rows come straight from the loaded RebutsPagaments view, not from
                    // a merged copy, and the filtering is done by the relation.
                    var PagamentsRels = new GridViewTableDefinition
                    {
                        DataSource = factura.DataSet.RebutsPagaments.DefaultView,
                        Relation = grdCobraments
                    };

                    // The child definitions are cleared first so that a repeated refresh replaces
                    // the payment table rather than adding a second one.
                    RadGridRebutsPendents.TableDefinition.ChildTableDefinitions.Clear();
                    RadGridRebutsPendents.TableDefinition.ChildTableDefinitions.Add(PagamentsRels);

                    // DataLoading fires for the grid and for its detail grids. The handler acts
                    // only on the detail grids, where it sets up the payment columns.
                    RadGridRebutsPendents.DataLoading += RadGridRebutsPendents_DataLoading;


                    //RebutsPagats
                    rebuts = factura.DataSet.RebutsVista.Cast<Sys.CoreGestor.DAL.Documents.DSDocuments.RebutsVistaRow>()
                                   .Where(rebut => rebut.RowState != System.Data.DataRowState.Deleted && rebut.EstatRebut == 2).ToArray();

                    // Paid receipts are those with EstatRebut equal to 2, the complement of the
                    // pending filter above.
                    using (var d = new DSDocuments())
                    {
                        d.EnforceConstraints = false;
                        d.Merge(rebuts);

                        RadGridRebutsPagats.DataContext = d;
                        RadGridRebutsPagats.ItemsSource = d.RebutsVista;
                    }

                    RadGridRebutsPagats.TableDefinition.ChildTableDefinitions.Clear();
                    // The same definition instance, with its relation and data source, is reused
                    // so both receipt grids show payments the same way.
                    RadGridRebutsPagats.TableDefinition.ChildTableDefinitions.Add(PagamentsRels);

                    // The handler named for the pending grid is also used here, so both grids'
                    // payment details get identical columns.
                    RadGridRebutsPagats.DataLoading += RadGridRebutsPendents_DataLoading;
                }
                else
                {
                    // With no invoices, all four grids are emptied, including the receipts, which
                    // are not loaded separately.
                    RadGridFactures.ItemsSource = null;
                    RadGridFacturesPagades.ItemsSource = null;
                    RadGridRebutsPendents.ItemsSource = null;
                    RadGridRebutsPagats.ItemsSource = null;
                }
            }
        }


        /// <summary>
        /// Builds the columns of a payment detail grid: two hidden ids, a payment date and an
        /// amount, shown read-only with no group panel.
        /// </summary>
        private void RadGridRebutsPendents_DataLoading(object sender, GridViewDataLoadingEventArgs e)
        {
            GridViewDataControl gridDetails = (GridViewDataControl)sender;
            var parentRow = gridDetails.ParentRow;
            // Only a detail grid opened under a receipt has a ParentRow. For the top-level receipt
            // grids it is null, and the handler leaves them as they are.
            if (parentRow != null)
            {
                // Clearing first means that when a detail grid loads again, it gets the same four
                // columns rather than duplicates.
                gridDetails.Columns.Clear();
                gridDetails.IsReadOnly = true;
                gridDetails.ShowGroupPanel = false;
                // With generation off, only the columns added below are shown, not one per field
                // of RebutsPagaments.
                gridDetails.AutoGenerateColumns = false;

                // The "[Name]" binding path reads the field by name through the row view's
                // indexer, which suits DataView rows. This id column is hidden and not filterable.
                GridViewDataColumn IdPagamentF = new GridViewDataColumn()
                {
                    Header = new TextBlock() { TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center, Text = idiomas.id_rebutpagament },
                    UniqueName = "Id_RebutPagament",
                    Width = 30,
                    DataMemberBinding = new Binding("[Id_RebutPagament]") { Mode = BindingMode.OneWay },
                    IsVisible = false,
                    IsFilterable = false
                };
                
                gridDetails.Columns.Add(IdPagamentF);

                // Id_Rebut is the field the relation matches on. It is kept as a hidden column,
                // and the header text comes from the localized resources.
                GridViewDataColumn IdBanc = new GridViewDataColumn()
                {
                    Header = new TextBlock() { TextWrapping = TextWrapping.Wrap, TextAlignment = TextAlignment.Center, Text = idiomas.id_rebut },
                    UniqueName = "Id_Rebut",
                    Width = 30,
                    DataMemberBinding = new Binding("[Id_Rebut]") { Mode = BindingMode.OneWay },
                    IsVisible = false,
                    IsFilterable = false

                };
                gridDetails.Columns.Add(IdBanc);

                // Payment dates are shown as day/month/year, for example 05/03/2024 style, right
                // aligned.
                var DataPagament = new GridViewDateColumn
                {
                    Header = new TextBlock { Text = idiomas.fecha_pago },
                    UniqueName = "DataPagament",
                    TextAlignment = TextAlignment.Right,
                    Width = 100,
                    IsFilterable = false,
                    DataFormatString = "dd/MM/yyyy"
                };
                DataPagament.SetBinding(TextBox.TextProperty, new Binding("[DataPagament]"));
                gridDetails.Columns.Add(DataPagament);

                // The "c" mask and {0:c} format show the amount as currency in the current
                // culture. The column is also read-only on its own.
                var Import = new GridViewMaskedTextBoxColumn
                {
                    Header = idiomas.importe,
                    UniqueName = "Import",
                    MaskType = MaskType.Numeric,
                    Mask = "c",
                    DataFormatString = "{0:c}",
                    TextAlignment = TextAlignment.Right,
                    IsReadOnly = true
                };
                Import.DataMemberBinding = new Binding("[Import]");
                gridDetails.Columns.Add(Import);

                // Header cells already in the visual tree get text wrapping on their columns, so
                // long localized headers can wrap.
                var cells = gridDetails.ChildrenOfType<GridViewHeaderCell>();
                for (int i = 0; i < cells.Count; i++)
                {
                    cells[i].Column.TextWrapping = TextWrapping.Wrap;
                }
            }
        }

        /// <summary>
        /// Refreshes the supplier tabs: delivery notes, then unpaid and paid invoices, keyed on
        /// Id_Entitat instead of Id_Client.
        /// </summary>
        public void RefreshDocumentsProveidor()
        {
            using (Sys.CoreGestor.BLL.Documents.Compra.AlbaraCompra albara = new Sys.CoreGestor.BLL.Documents.Compra.AlbaraCompra())
            {
                // As with clients, a Detached supplier row is not filled, and the supplier grids
                // are then emptied.
                if (_gestorProveidors.FilaProveidor.RowState != System.Data.DataRowState.Detached)
                    albara.fillAlbaransProveidor(_gestorProveidors.FilaProveidor.Id_Entitat);

                // If the load produced no rows, or was skipped for a Detached row, the grid is
                // emptied.
                if (albara.DataSet.AlbaransCompraVista.Count > 0)
                {
                    // Unlike the client side, no date filter is applied. Every non-deleted
                    // delivery note of the supplier is shown.
                    var llista = albara.DataSet.AlbaransCompraVista.Cast<Sys.CoreGestor.DAL.Documents.DSDocuments.AlbaransCompraVistaRow>().Where(albara2 => albara2.RowState != System.Data.DataRowState.Deleted && albara2.Id_Entitat == _gestorProveidors.FilaProveidor.Id_Entitat).ToArray();

                    using (var d = new DSDocuments())
                    {
                        d.EnforceConstraints = false;
                        d.Merge(llista);

                        RadGridAlbaransProveidors.DataContext = d;
                        RadGridAlbaransProveidors.ItemsSource = d.AlbaransCompraVista;
                    }
                }
                else
                {
                    RadGridAlbaransProveidors.ItemsSource = null;
                }
            }
            using (Sys.CoreGestor.BLL.Documents.Compra.FacturaCompra factura = new Sys.CoreGestor.BLL.Documents.Compra.FacturaCompra())
            {
                if (_gestorProveidors.FilaProveidor.RowState != System.Data.DataRowState.Detached)
                    factura.fillFacturesProveidor(_gestorProveidors.FilaProveidor.Id_Entitat);

                // Supplier invoices are split on the literal state 2, whereas the client invoices
                // compare with the Pagada enum value.
                if (factura.DataSet.LlistaFactures.Count > 0)
                {
                    //Facturas
                    var llista = factura.DataSet.LlistaFactures.Cast<Sys.CoreGestor.DAL.Documents.DSDocuments.LlistaFacturesRow>().Where(factura2 => factura2.RowState != System.Data.DataRowState.Deleted && factura2.Id_Entitat == _gestorProveidors.FilaProveidor.Id_Entitat && factura2.EstadoFactura != 2).ToArray();
                    // Invoices whose EstadoFactura is not 2 go to the pending invoice grid.
                    using (var d = new DSDocuments())
                    {
                        d.EnforceConstraints = false;
                        d.Merge(llista);

                        RadGridFacturesProveidors.DataContext = d;
                        RadGridFacturesProveidors.ItemsSource = d.LlistaFactures;
                    }
                    //Rebuts
                    llista = factura.DataSet.LlistaFactures.Cast<Sys.CoreGestor.DAL.Documents.DSDocuments.LlistaFacturesRow>().Where(factura2 => factura2.RowState != System.Data.DataRowState.Deleted && factura2.Id_Entitat == _gestorProveidors.FilaProveidor.Id_Entitat && factura2.EstadoFactura == 2).ToArray();

                    // Despite the comment above, this copy holds supplier invoices with state 2
                    // and fills the paid invoice grid.
                    using (var d = new DSDocuments())
                    {
                        d.EnforceConstraints = false;
                        d.Merge(llista);

                        RadGridFacturesPagadesProveidors.DataContext = d;
                        RadGridFacturesPagadesProveidors.ItemsSource = d.LlistaFactures;
                    }
                }
                else
                {
                    // Both supplier invoice grids are emptied together when the supplier has no
                    // invoices.
                    RadGridFacturesProveidors.ItemsSource = null;
                    RadGridFacturesPagadesProveidors.ItemsSource = null;
                }
            }
        }

        /// <summary>
        /// Shows the address rows of whichever entity type is being edited, read from that type's
        /// gestor, in the single RadGridDireccions grid.
        /// </summary>
        public void RefreshDireccions()
        {
            // The dataset is not disposed here because it stays the grid's DataContext and source.
            // A new one is made on every refresh.
            Sys.CoreGestor.DAL.Entitats.DSEntitats dingreso = new Sys.CoreGestor.DAL.Entitats.DSEntitats();
            // Only the four listed types are handled. For any other _tipusentitat, nothing is
            // bound and the grid keeps its earlier rows.
            switch (_tipusentitat)
            {
                case (int)FunctionsMimezo.TipusEntitat.Client:
                    // Non-deleted client addresses are copied into dingreso, so edits made in the
                    // grid change the copies, not the gestor's own rows.
                    var llistaDireccions = _gestorClients.DataSet.EntitatDireccio.Cast<Sys.CoreGestor.DAL.Entitats.DSEntitats.EntitatDireccioRow>().Where(dir => dir.RowState != System.Data.DataRowState.Deleted).ToArray();

                        dingreso.EnforceConstraints = false;
                        dingreso.Merge(llistaDireccions);

                        RadGridDireccions.DataContext = dingreso;
                        RadGridDireccions.ItemsSource = dingreso.EntitatDireccio;

                    break;
                case (int)FunctionsMimezo.TipusEntitat.Proveidor:
                        // The supplier branch does the same with the addresses held by
                        // _gestorProveidors.
                        var llistaDireccionsProveidors = _gestorProveidors.DataSet.EntitatDireccio.Cast<Sys.CoreGestor.DAL.Entitats.DSEntitats.EntitatDireccioRow>().Where(dir => dir.RowState != System.Data.DataRowState.Deleted).ToArray();

                        dingreso.EnforceConstraints = false;
                        dingreso.Merge(llistaDireccionsProveidors);

                        RadGridDireccions.DataContext = dingreso;
                        RadGridDireccions.ItemsSource = dingreso.EntitatDireccio;

                    break;
                case (int)FunctionsMimezo.TipusEntitat.Comercial:
                        // The commercial branch reads its addresses from _gestorComercials.
                        var llistaDireccionsComercials = _gestorComercials.DataSet.EntitatDireccio.Cast<Sys.CoreGestor.DAL.Entitats.DSEntitats.EntitatDireccioRow>().Where(dir => dir.RowState != System.Data.DataRowState.Deleted).ToArray();

                        dingreso.EnforceConstraints = false;
                        dingreso.Merge(llistaDireccionsComercials);

                        RadGridDireccions.DataContext = dingreso;
                        RadGridDireccions.ItemsSource = dingreso.EntitatDireccio;

                    break;
                case (int)FunctionsMimezo.TipusEntitat.Banc:
                        // The bank branch reads its addresses from _gestorBancs.
                        var llistaDireccionsBancs = _gestorBancs.DataSet.EntitatDireccio.Cast<Sys.CoreGestor.DAL.Entitats.DSEntitats.EntitatDireccioRow>().Where(dir => dir.RowState != System.Data.DataRowState.Deleted).ToArray();

                        dingreso.EnforceConstraints = false;
                        dingreso.Merge(llistaDireccionsBancs);

                        RadGridDireccions.DataContext = dingreso;
                        RadGridDireccions.ItemsSource = dingreso.EntitatDireccio;

                    break;
            }
        }
    }
}
