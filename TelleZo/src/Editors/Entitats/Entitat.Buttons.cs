/*
 * Holds the entity editor's grid refreshes and its button and tab handlers. Bank and supplier
 * colour-group grids are bound to fresh DSEntitats copies of the non-deleted rows in the active
 * gestor's dataset, not to the gestor tables. Edit buttons store the selected document row and a
 * type code in fields, then start the shared _backgroundWorker in "Editing" mode; receipt buttons
 * start an STA thread that runs ViewRebuts in "Payments" mode. Export buttons set a pager's page
 * size to 0 around the Excel export and then restore it. Deleting a colour group only marks rows
 * in the supplier dataset, then rebinds without reloading.
 */
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.Documents;
using Telerik.Windows.Controls;
using System;
using System.Windows.Controls;
using System.Linq;
using TelleZo.Resources.idiomas;
using System.Data;
using System.Threading;
using TelleZo.Llistats;
using Telerik.Windows.Controls.Docking;

namespace TelleZo.Editors.Entitats
{
    /// <summary>
    /// Interaction logic for Entitat.xaml
    /// </summary>
    public partial class Entitat : Grid
    {
        /// <summary>
        /// Picks the gestor from _tipusentitat (client, supplier or bank) and binds RadGridBancs to
        /// a new DSEntitats holding copies of its bank rows. Because Merge copies rows, edits made
        /// through the grid land in the copy, not in the gestor's table. A _tipusentitat value
        /// matching none of the three cases leaves the grid bound as before.
        /// </summary>
        public void RefreshBancs()
        {
            switch(_tipusentitat)
            {
                case (int)FunctionsMimezo.TipusEntitat.Client:
                    // Deleted rows are dropped before merging, so the grid never shows them.
                    // Reading fields of a Deleted row would throw.
                    var rowsBancsClients = _gestorClients.DataSet.BancsEntitats.Cast<DSEntitats.BancsEntitatsRow>().Where(banc => banc.RowState != System.Data.DataRowState.Deleted).ToArray();
                    var dsEntitatsBancs = new DSEntitats();
                    // Merge keeps each row's RowState. Added or Modified rows stay that way in the
                    // copy.
                    dsEntitatsBancs.Merge(rowsBancsClients);
                    this.RadGridBancs.DataContext = dsEntitatsBancs;
                    this.RadGridBancs.ItemsSource = dsEntitatsBancs.BancsEntitats;
                    break;
                case (int)FunctionsMimezo.TipusEntitat.Proveidor:
                    var rowsBancsProveidors = _gestorProveidors.DataSet.BancsEntitats.Cast<DSEntitats.BancsEntitatsRow>().Where(banc => banc.RowState != System.Data.DataRowState.Deleted).ToArray();
                    var dsProveidorsBancs = new DSEntitats();
                    dsProveidorsBancs.Merge(rowsBancsProveidors);
                    this.RadGridBancs.DataContext = dsProveidorsBancs;
                    this.RadGridBancs.ItemsSource = dsProveidorsBancs.BancsEntitats;
                    break;
                case (int)FunctionsMimezo.TipusEntitat.Banc:
                    var rowsBancs = _gestorBancs.DataSet.BancsEntitats.Cast<DSEntitats.BancsEntitatsRow>().Where(banc => banc.RowState != System.Data.DataRowState.Deleted).ToArray();
                    var dsBancs = new DSEntitats();
                    dsBancs.Merge(rowsBancs);
                    this.RadGridBancs.DataContext = dsBancs;
                    this.RadGridBancs.ItemsSource = dsBancs.BancsEntitats;
                    break;
            }
        }

        /// <summary>
        /// With refresca true, the colour-group list is first reloaded through the gestor for the
        /// current supplier. False rebinds from the in-memory tables only, which keeps pending
        /// deletions. With no colour chosen in CmbColors, every group of the supplier is shown.
        /// With a colour chosen, only groups linked to it are shown, or an empty grid if none are.
        /// </summary>
        public void RefreshProveidorsGrupsColors(bool refresca)
        {
            if (refresca == true)
                _gestorProveidors.RefreshLlistaGrupsColors(_gestorProveidors.FilaProveidor.Id_Proveidor);

            if(CmbColors.SelectedIndex < 0)
            {
                // Keeps non-deleted list rows whose Id_Proveidor equals the supplier in
                // FilaProveidor.
                var rows = _gestorProveidors.DataSet.LlistaProveidorsGrupsColors.Cast<DSEntitats.LlistaProveidorsGrupsColorsRow>().Where(prov => prov.RowState != System.Data.DataRowState.Deleted && prov.Id_Proveidor == _gestorProveidors.FilaProveidor.Id_Proveidor).ToArray();
                using (var ds = new DSEntitats())
                {
                    ds.Merge(rows);
                    this.RadGridGrupColors.DataContext = ds;
                    this.RadGridGrupColors.ItemsSource = ds.LlistaProveidorsGrupsColors;
                    this.RadGridGrupColors.Rebind();
                }
            }
            else if (CmbColors.SelectedIndex >= 0)
            {
                // Counts non-deleted relation rows for the selected colour. This decides between
                // showing the joined groups and clearing the grid. SelectedValue is cast to int,
                // so the combo's value must be an int.
                var count = _gestorProveidors.DataSet.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>().Where(rowColor => rowColor.RowState != System.Data.DataRowState.Deleted && rowColor.Id_Color == (int)CmbColors.SelectedValue).Count();
                if (count>0)
                {
                    // Joins list rows to relation rows on Id_ProveidorsGrupsColors and keeps pairs
                    // where neither row is deleted and the colour matches. Example: colour 7
                    // linked to groups 3 and 5 yields list rows 3 and 5. Unlike the no-colour
                    // branch, this one does not filter on Id_Proveidor.
                    var rows = _gestorProveidors.DataSet.LlistaProveidorsGrupsColors.Cast<DSEntitats.LlistaProveidorsGrupsColorsRow>().Join(_gestorProveidors.DataSet.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>(), row => row.Id_ProveidorsGrupsColors, rowColor => rowColor.Id_ProveidorsGrupsColors, (row, rowColor) => new { row, rowColor })
                    .Where(a => a.row.RowState != System.Data.DataRowState.Deleted && a.rowColor.RowState != System.Data.DataRowState.Deleted && a.rowColor.Id_Color == (int)CmbColors.SelectedValue)
                    .Select(a => a.row)
                    .ToArray();
                    using (var ds = new DSEntitats())
                    {
                        ds.Merge(rows);
                        this.RadGridGrupColors.DataContext = ds;
                        this.RadGridGrupColors.ItemsSource = ds.LlistaProveidorsGrupsColors;
                        this.RadGridGrupColors.Rebind();
                    }
                    rows = null;
                }
                else
                {
                    // The selected colour has no live links, so the grid is unbound and shows
                    // nothing.
                    this.RadGridGrupColors.DataContext = null;
                    this.RadGridGrupColors.ItemsSource = null;
                    this.RadGridGrupColors.Rebind();
                }
            }
        }

        /// <summary>
        /// Helpers.IsValidKey decides which keys are allowed. A rejected key is marked handled, so
        /// the text box never receives it.
        /// </summary>
        private void TxtNumeric_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (!TelleZo.Resources.Helpers.IsValidKey(e))
                e.Handled = true;
        }

        private void TxtNIF_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
        }

        /// <summary>
        /// Stores the selected budget row, sets _tipusDocument to 1 and the busy text, then starts
        /// the worker in "Editing" mode. These fields are set before RunWorkerAsync so they are in
        /// place when the worker starts. If the worker is already busy, the row, type code and busy
        /// text are still overwritten, but nothing is started.
        /// </summary>
        private void BtnEditarPressupost_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.RadGridPresupuestos.Items.Count > 0 && this.RadGridPresupuestos.SelectedItem != null)
            {
                _rowPressupost = (DSDocuments.PressupostosVendaVistaRow)this.RadGridPresupuestos.SelectedItem;
                if (_rowPressupost != null)
                {
                    this.busyIndicator.BusyContent = idiomas.cargando_documento + " " + _rowPressupost.NumeroDocument + "...";
                    _tipusDocument = 1;
                    if (!_backgroundWorker.IsBusy)
                    {
                        this.busyIndicator.IsBusy = true;
                        _arguments = "Editing";
                        _backgroundWorker.RunWorkerAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Same flow as the budget editor, but uses the orders grid and type code 2. Order rows are
        /// cast to the same PressupostosVendaVistaRow type as budgets.
        /// </summary>
        private void BtnEditarComanda_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.RadGridPedidos.Items.Count > 0 && this.RadGridPedidos.SelectedItem != null)
            {
                _rowComanda = (DSDocuments.PressupostosVendaVistaRow)this.RadGridPedidos.SelectedItem;
                if (_rowComanda != null)
                {
                    this.busyIndicator.BusyContent = idiomas.cargando_documento + " " + _rowComanda.NumeroDocument + "...";
                    _tipusDocument = 2;
                    if (!_backgroundWorker.IsBusy)
                    {
                        this.busyIndicator.IsBusy = true;
                        _arguments = "Editing";
                        _backgroundWorker.RunWorkerAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Same flow, using the delivery-note grid, AlbaransVendaVistaRow and type code 3.
        /// </summary>
        private void BtnEditarAlbara_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.RadGridAlbarans.Items.Count > 0 && this.RadGridAlbarans.SelectedItem != null)
            {
                _rowAlbara = (DSDocuments.AlbaransVendaVistaRow)this.RadGridAlbarans.SelectedItem;
                if (_rowAlbara != null)
                {
                    this.busyIndicator.BusyContent = idiomas.cargando_documento + " " + _rowAlbara.NumeroDocument + "...";
                    _tipusDocument = 3;
                    if (!_backgroundWorker.IsBusy)
                    {
                        this.busyIndicator.IsBusy = true;
                        _arguments = "Editing";
                        _backgroundWorker.RunWorkerAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Same flow, using RadGridFactures, LlistaFacturesRow and type code 4. The paid-invoice
        /// grid exported below has no edit handler here.
        /// </summary>
        private void BtnEditarFactura_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (this.RadGridFactures.Items.Count > 0 && this.RadGridFactures.SelectedItem != null)
            {
                _rowFactura = (DSDocuments.LlistaFacturesRow)this.RadGridFactures.SelectedItem;
                if (_rowFactura != null)
                {
                    this.busyIndicator.BusyContent = idiomas.cargando_documento + " " + _rowFactura.NumeroDocument + "...";
                    _tipusDocument = 4;
                    if (!_backgroundWorker.IsBusy)
                    {
                        this.busyIndicator.IsBusy = true;
                        _arguments = "Editing";
                        _backgroundWorker.RunWorkerAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the document editors, this has no Items.Count check and no busy check. A null
        /// SelectedItem (nothing selected) does nothing. Otherwise it stores the document id, sets
        /// "Payments" mode and opens the receipts on a new thread.
        /// </summary>
        private void BtnEditarRebutPendent_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var pendent = (DSDocuments.RebutsVistaRow)this.RadGridRebutsPendents.SelectedItem;
            if (pendent != null)
            {
                _idDocument = pendent.Id_Document;
                _arguments = "Payments";
                this.busyIndicator.BusyContent = idiomas.cargando_recibos;
                this.busyIndicator.IsBusy = true;

                // ViewRebuts runs on a thread set to STA, which WPF needs for any UI objects
                // created on it. IsBackground keeps this thread from holding the process open at
                // exit.
                var thread = new Thread(ViewRebuts);
                thread.Priority = ThreadPriority.Normal;
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
            }
        }

        /// <summary>
        /// Same as the pending-receipt handler, but reads the selection from the paid-receipts
        /// grid.
        /// </summary>
        private void BtnEditarRebutPagat_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var pendent = (DSDocuments.RebutsVistaRow)this.RadGridRebutsPagats.SelectedItem;
            if (pendent != null)
            {
                _idDocument = pendent.Id_Document;
                _arguments = "Payments";
                this.busyIndicator.BusyContent = idiomas.cargando_recibos;
                this.busyIndicator.IsBusy = true;

                var thread = new Thread(ViewRebuts);
                thread.Priority = ThreadPriority.Normal;
                thread.SetApartmentState(ApartmentState.STA);
                thread.IsBackground = true;
                thread.Start();
            }
        }

        /// <summary>
        /// Saves the pager's page size, sets it to 0 so the grid is not paged during
        /// ExportToExcelAction, and restores it afterwards. If the export throws, the restore line
        /// is not reached and the pager stays at 0.
        /// </summary>
        private void BtnExportarPressupost_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var pageSizePos = this.radDataPagerPresupuestos.PageSize;
            this.radDataPagerPresupuestos.PageSize = 0;
            LlistatBase.Instance.ExportToExcelAction(this.RadGridPresupuestos);
            this.radDataPagerPresupuestos.PageSize = pageSizePos;
        }

        /// <summary>
        /// Same export pattern for the orders grid and its pager.
        /// </summary>
        private void BtnExportarComanda_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var pageSizePos = this.radDataPagerPedidos.PageSize;
            this.radDataPagerPedidos.PageSize = 0;
            LlistatBase.Instance.ExportToExcelAction(this.RadGridPedidos);
            this.radDataPagerPedidos.PageSize = pageSizePos;
        }

        /// <summary>
        /// Same export pattern for the delivery-note grid and its pager.
        /// </summary>
        private void BtnExportarAlbara_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var pageSizePos = this.radDataPagerAlbarans.PageSize;
            this.radDataPagerAlbarans.PageSize = 0;
            LlistatBase.Instance.ExportToExcelAction(this.RadGridAlbarans);
            this.radDataPagerAlbarans.PageSize = pageSizePos;
        }

        /// <summary>
        /// Same export pattern for the pending-invoice grid and its pager.
        /// </summary>
        private void BtnExportarFacturesPendents_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var pageSizePos = this.radDataPagerFactures.PageSize;
            this.radDataPagerFactures.PageSize = 0;
            LlistatBase.Instance.ExportToExcelAction(this.RadGridFactures);
            this.radDataPagerFactures.PageSize = pageSizePos;
        }

        /// <summary>
        /// Same export pattern for the paid-invoice grid and its pager.
        /// </summary>
        private void BtnExportarFacturesPagades_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var pageSizePos = this.radDataPagerFacturesPagades.PageSize;
            this.radDataPagerFacturesPagades.PageSize = 0;
            LlistatBase.Instance.ExportToExcelAction(this.RadGridFacturesPagades);
            this.radDataPagerFacturesPagades.PageSize = pageSizePos;
        }

        /// <summary>
        /// Same export pattern for the pending-receipt grid and its pager.
        /// </summary>
        private void BtnExportarRebutPendent_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var pageSizePos = this.radDataPagerRebutsPendents.PageSize;
            this.radDataPagerRebutsPendents.PageSize = 0;
            LlistatBase.Instance.ExportToExcelAction(this.RadGridRebutsPendents);
            this.radDataPagerRebutsPendents.PageSize = pageSizePos;
        }

        /// <summary>
        /// Same export pattern for the paid-receipt grid and radDataPagerRebutsPagat.
        /// </summary>
        private void BtnExportarRebutPagat_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            var pageSizePos = this.radDataPagerRebutsPagat.PageSize;
            this.radDataPagerRebutsPagat.PageSize = 0;
            LlistatBase.Instance.ExportToExcelAction(this.RadGridRebutsPagats);
            this.radDataPagerRebutsPagat.PageSize = pageSizePos;
        }

        /// <summary>
        /// Removes the selected colour group from the supplier, with the colours given in it; the
        /// change is written when the supplier is saved.
        /// </summary>
        private void BtEliminarGrupColors_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            // The as cast yields null when nothing is selected or the item is another type, and
            // the handler then returns.
            DSEntitats.LlistaProveidorsGrupsColorsRow rowLlista = RadGridGrupColors.SelectedItem as DSEntitats.LlistaProveidorsGrupsColorsRow;
            if (rowLlista == null) return;

            DSEntitats ds = _gestorProveidors.DataSet;
            // Looks the group up by primary key in the supplier dataset. If it is absent there,
            // only the list row below is removed.
            DSEntitats.ProveidorsGrupsColorsRow grup = ds.ProveidorsGrupsColors.FindById_ProveidorsGrupsColors(rowLlista.Id_ProveidorsGrupsColors);
            if (grup != null)
            {
                // ToArray snapshots the child relation rows first. Deleting an Added row removes
                // it from the table, which would disturb a live enumeration. Colour links are
                // deleted before their parent group.
                foreach (DSEntitats.RelacioGrupColorProveidorColorRow color in grup.GetRelacioGrupColorProveidorColorRows().Where(c => c.RowState != DataRowState.Deleted).ToArray())
                    color.Delete();
                grup.Delete();
            }
            // The list row the grid shows is separate from the group row, so it is deleted too.
            // Otherwise it would stay visible after the rebind.
            DSEntitats.LlistaProveidorsGrupsColorsRow llista = ds.LlistaProveidorsGrupsColors.Cast<DSEntitats.LlistaProveidorsGrupsColorsRow>()
                .FirstOrDefault(l => l.RowState != DataRowState.Deleted && l.Id_ProveidorsGrupsColors == rowLlista.Id_ProveidorsGrupsColors);
            if (llista != null) llista.Delete();

            // Passes false so the list is rebound from memory, where the new Deleted states are
            // filtered out, rather than reloaded.
            RefreshProveidorsGrupsColors(false);
        }

        private void TabEntitats_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Tab index 1 refreshes the addresses and index 2 the banks. Every other tab index
            // does nothing here.
            switch (this.TabEntitats.SelectedIndex)
            {
                case 1:
                    this.RefreshDireccions();
                    break;
                case 2:
                    this.RefreshBancs();
                    break;
            }
        }
    }
}
