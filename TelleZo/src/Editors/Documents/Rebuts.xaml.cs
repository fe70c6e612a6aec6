/*
 * Lists the receipts of a sales invoice held by a FacturaVenda and lets the user add, edit and
 * delete partial payments under each receipt, recomputing the receipt's status after every change.
 * Receipts are shown in RadGridRebuts from a copy of the invoice DataSet's non-deleted Rebuts
 * rows, rebound by the background worker's completion handler on load and after each payment
 * change. Payments appear in a child table, related by Id_Rebut, that reads the invoice DataSet's
 * RebutsPagaments view directly. Selecting a receipt or a payment fills the shared fields
 * rowRebut, rowRebutPagaments, _importRebut, _importRebuts and numPagaments, which the button
 * handlers and ComprovarBotons then read. Accept records whether either table has pending changes
 * and closes, Cancel rolls those changes back, and the print buttons accept first and then open a
 * report tab in RadPaneGroup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using TelleZo.Layout;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;

using Sys.CoreGestor.BLL.Documents.Venda;
using Sys.CoreGestor.DAL.Documents;
using RebutsRow = Sys.CoreGestor.DAL.Documents.DSDocuments.RebutsRow;
using RebutsPagamentsRow = Sys.CoreGestor.DAL.Documents.DSDocuments.RebutsPagamentsRow;
using TelleZo.Reports.Documents;
using TelleZo.Resources.idiomas;

namespace TelleZo.Editors.Documents
{
    /// <summary>
    ///   Lógica de interacción para Rebuts.xaml 
    /// </summary>
    public partial class Rebuts : Window
    {        
        /// <summary>
        /// Tag set just before each RunWorkerAsync call and read by the completion handler to
        /// decide whether to rebind the grid; every caller in this class sets "Loading".
        /// </summary>
        private string arguments;

        /// <summary>
        /// Set only by BtAcceptar_Click: true when Rebuts or RebutsPagaments has pending changes at
        /// the moment of accepting.
        /// </summary>
        private bool _hasChanges;
        /// <summary>
        /// Exposes _loaded: true after Accept (or a print, which accepts first), false after
        /// Cancel.
        /// </summary>
        public bool FormResult
        {
            get { return this._loaded; }
            set { this._loaded = value; }
        }
        public bool HasChanges
        {
            get { return _hasChanges; }
            set { _hasChanges = value; }
        }

        /// <summary>
        /// Tab group the print handlers add report panes to; the constructor fills it from the main
        /// window, so it is null when that window is not a Principal.
        /// </summary>
        public RadPaneGroup RadPaneGroup;
        
        /// <summary>
        /// Owns the DataSet that every payment and status change is written to; it is disposed
        /// together with this window in Dispose(bool).
        /// </summary>
        private FacturaVenda gestorFactures = null;
        /// <summary>
        /// Selected receipt, taken from the grid's copied DataSet rather than the invoice's, so
        /// every write looks the real row up again with FindById_Rebut.
        /// </summary>
        private RebutsRow rowRebut = null;

        /// <summary>
        /// Sum of Import over the non-deleted payments of the receipt in focus; compared with
        /// _importRebut to set the status and to enable adding.
        /// </summary>
        private decimal _importRebuts;
        // The selected receipt's own Import: its payments (_importRebuts) are compared with and capped at it.
        private decimal _importRebut;

        /// <summary>
        /// Count of non-deleted payments of the receipt in focus; when it is 0 the sum is not
        /// computed.
        /// </summary>
        private int numPagaments;

		/// <summary>
		/// Selected payment, taken from the child grid's DataRowView and so a row of the invoice
		/// DataSet itself, which lets it be edited and deleted in place.
		/// </summary>
		private DSDocuments.RebutsPagamentsRow rowRebutPagaments = null;

		/// <summary>
		/// Backing field for FormResult.
		/// </summary>
		private bool _loaded = false;

        /// <summary>
        /// The "Loading" run does no work on the worker thread; it only defers the rebinding to
        /// RunWorkerCompleted on the UI thread, and each start is guarded by IsBusy because
        /// RunWorkerAsync throws while a run is pending.
        /// </summary>
        private BackgroundWorker _backgroundWorker = new BackgroundWorker();

        /// <summary>
        /// With a "Deleting" tag the completion handler rebinds only when this is true.
        /// </summary>
        private bool _saved = false;

        /// <summary>
        /// Guards Dispose(bool) so the worker and gestorFactures are released at most once.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Report created by the last print that opened a new tab; each new tab replaces it.
        /// </summary>
        private ReportDocument _report;

        /// <summary>
        /// Builds the receipt columns, wires the worker and grid events, defines the payment child
        /// table and starts with every payment and print button disabled.
        /// </summary>
        public Rebuts(FacturaVenda GestorFactures)
        {
            InitializeComponent();                        
            this.gestorFactures = GestorFactures;
            // Callers that open the receipts outside a document tab leave RadPaneGroup unset: print into the main window's tabs.
            this.RadPaneGroup = (Application.Current.MainWindow as Principal)?.RadPaneGroup;

            // The receipt columns are built before any data is bound.
            InicialitzarRebuts();            

            // Wired before Loaded is hooked, so the first load in Rebuts_Loaded already has its
            // completion handler.
            _backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
            _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);

            this.Loaded += new RoutedEventHandler(Rebuts_Loaded);
            
            // Child rows are matched where the payment's Id_Rebut equals the receipt's Id_Rebut,
            // so each receipt expands to its own payments.
            TableRelation relation = new TableRelation();
            relation.FieldNames.Add(new FieldDescriptorNamePair("Id_Rebut", "Id_Rebut"));        //Parent -> Child
            
            // The child source is the invoice DataSet's live payments view, so added, edited or
            // deleted payments show without copying them.
            GridViewTableDefinition table = new GridViewTableDefinition
            {
                DataSource = gestorFactures.DataSet.RebutsPagaments.DefaultView,
                Relation = relation
            };

            // Cleared first so the grid never carries more than this one child definition.
            RadGridRebuts.TableDefinition.ChildTableDefinitions.Clear();
            RadGridRebuts.TableDefinition.ChildTableDefinitions.Add(table);
            // DataLoading also fires for every nested child grid; that is where the payment
            // columns are built.
            RadGridRebuts.DataLoading += new EventHandler<GridViewDataLoadingEventArgs>(RadGridRebuts_DataLoading);
            RadGridRebuts.RowEditEnded += RadGridRebuts_RowEditEnded;

            // Nothing is selected yet, so the payment and print actions stay off until
            // ComprovarBotons runs after a selection.
            BtAddPagament.IsEnabled = false;
            BtEditPagament.IsEnabled = false;
            BtDeletePagament.IsEnabled = false;
            BtImprimirRebut.IsEnabled = false;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the user move the window by dragging it with the left button.
            this.DragMove();
        }

        private void RadGridRebuts_DataLoading(object sender, GridViewDataLoadingEventArgs e)
        {            
             GridViewDataControl grid = (GridViewDataControl)sender;
             
             // ParentRow is set only on a nested payment grid; the top receipt grid keeps the
             // columns made in InicialitzarRebuts.
             if (grid.ParentRow != null)
             {
                // Columns are rebuilt every time a child grid loads, so they are cleared first to
                // avoid duplicates.
                grid.Columns.Clear();

                grid.IsReadOnly = true;
                grid.ShowGroupPanel = false;
                grid.AutoGenerateColumns = false;                                             
                                
                GridViewDataColumn IdRebutPagament = new GridViewDataColumn();                
                TextBlock tbIdRebutPagament = new TextBlock()
                {
                    TextWrapping = TextWrapping.Wrap,
                    TextAlignment = TextAlignment.Center,
                    Text = idiomas.id_rebutpagament
                };                
                IdRebutPagament.Header = tbIdRebutPagament;
                IdRebutPagament.UniqueName = "Id_RebutPagament";
                IdRebutPagament.Width = 30;
                // Items are DataRowView objects, so the bindings use the "[Column]" indexer path.
                IdRebutPagament.DataMemberBinding = new System.Windows.Data.Binding("[Id_RebutPagament]") { Mode = System.Windows.Data.BindingMode.OneWay };                
                IdRebutPagament.IsVisible = false;
                IdRebutPagament.IsFilterable = false;
                grid.Columns.Add(IdRebutPagament);

                GridViewDataColumn IdRebut = new GridViewDataColumn();
                TextBlock tbIdRebut = new TextBlock()
                {
                    TextWrapping = TextWrapping.Wrap,
                    TextAlignment = TextAlignment.Center,
                    Text = idiomas.id_rebut
                };
                IdRebut.Header = tbIdRebut;
                IdRebut.UniqueName = "Id_Rebut";
                IdRebut.Width = 30;
                IdRebut.DataMemberBinding = new System.Windows.Data.Binding("[Id_Rebut]") { Mode = System.Windows.Data.BindingMode.OneWay } ;
                IdRebut.IsVisible = false;
                IdRebut.IsFilterable = false;
                grid.Columns.Add(IdRebut);
  
                GridViewDateColumn colDataGenerat = new GridViewDateColumn();
                TextBlock tbDataGenerat = new TextBlock()               
                {
                    Text = idiomas.fecha_generado
                };
                
                colDataGenerat.Header = tbDataGenerat;
                colDataGenerat.UniqueName = "DataPagament";
                colDataGenerat.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[DataPagament]"));
                colDataGenerat.TextAlignment = TextAlignment.Right;
                colDataGenerat.Width = 100;
                colDataGenerat.IsFilterable = false;
                // Dates show as day/month/year.
                colDataGenerat.DataFormatString = "dd/MM/yyyy";               
                grid.Columns.Add(colDataGenerat);

                GridViewMaskedTextBoxColumn gvImport = new GridViewMaskedTextBoxColumn();
                gvImport.Header = idiomas.importe;
                gvImport.UniqueName = "Import";
                gvImport.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Import]"));
                gvImport.MaskType = MaskType.Numeric;
                // The "c" mask and "{0:c}" format show the amount as currency in the current
                // culture.
                gvImport.Mask = "c";
                gvImport.DataFormatString = "{0:c}";                
                gvImport.TextAlignment = TextAlignment.Right;
                gvImport.IsReadOnly = true;                
                grid.Columns.Add(gvImport);

                GridViewDateColumn colDataPagat = new GridViewDateColumn();
                TextBlock tbDataPagat = new TextBlock()
                {
                    Text = idiomas.fecha_pagado
                };

                colDataPagat.Header = tbDataPagat;
                colDataPagat.UniqueName = "DataPagat";
                colDataPagat.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[DataPagat]"));
                colDataPagat.TextAlignment = TextAlignment.Right;
                colDataPagat.Width = 100;
                colDataPagat.IsFilterable = false;
                colDataPagat.DataFormatString = "dd/MM/yyyy";
                grid.Columns.Add(colDataPagat);               

                Telerik.Windows.Controls.GridViewColumn colTemplatePrint = new Telerik.Windows.Controls.GridViewColumn();
                TextBlock tbColTemplatePrint = new TextBlock()
                {
                    TextWrapping = TextWrapping.Wrap,
                    TextAlignment = TextAlignment.Center,
                    Text = idiomas.imprimir
                };

                colTemplatePrint.Header = tbColTemplatePrint;
                colTemplatePrint.Width = 100;
                // Each payment row gets a print button from the "ButtonPrintTemplate" resource;
                // FindResource throws if that key cannot be found.
                colTemplatePrint.CellTemplate = FindResource("ButtonPrintTemplate") as DataTemplate;
                grid.Columns.Add(colTemplatePrint);

               // Only header cells already in the visual tree at this point are found and set to
               // wrap.
               IList<GridViewHeaderCell> headerCells = grid.ChildrenOfType<GridViewHeaderCell>();
               for (int i = 0; i < headerCells.Count; i++)
               {
                    headerCells[i].Column.TextWrapping = TextWrapping.Wrap;
               }

                // Each child grid reports its own selection, which fills rowRebutPagaments.
                grid.SelectionChanged += this.RadGridRebutsPagaments_SelectionChanged;
            }
        }

        private void Rebuts_Loaded(object sender, RoutedEventArgs e)
        {
            // Skipped while a run is pending, so the load is not started twice.
            if (!_backgroundWorker.IsBusy)
            {
                arguments = "Loading";

                busyIndicator.BusyContent = idiomas.cargando_recibos;
                busyIndicator.IsBusy = true;
                
                _backgroundWorker.RunWorkerAsync();
            }            
        }

        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The "Loading" branch runs nothing here; all rebinding happens in the completion
            // handler on the UI thread.
            if (arguments == "Loading")
            {                
            }            
        }

        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {            
            // && binds tighter than ||, so this reads as "Loading", or "Deleting" together with
            // _saved.
            if (arguments == "Loading" || arguments == "Deleting" && _saved == true)
            {
                // Deleted receipts are left out, since the fields of a deleted row cannot be read.
                var rows = gestorFactures.DataSet.Rebuts.Cast<DSDocuments.RebutsRow>().Where(rebut => rebut.RowState != DataRowState.Deleted).ToArray();

			    // The receipts are merged into a fresh DSDocuments, so the grid edits copies;
			    // RadGridRebuts_RowEditEnded writes the due date back to the invoice row.
			    using (DSDocuments dataSet = new DSDocuments())
				{
                    dataSet.Merge(rows);

                    RadGridRebuts.DataContext = dataSet;                    
                    RadGridRebuts.ItemsSource = dataSet.Rebuts;                    
                }
            }

            // The busy indicator is cleared whatever the tag was.
            busyIndicator.IsBusy = false;
        }

        private void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {
            // GetChanges returns null when a table has no added, modified or deleted rows, so
            // HasChanges is true if either table has any.
            _hasChanges = gestorFactures.DataSet.Rebuts.GetChanges() != null || gestorFactures.DataSet.RebutsPagaments.GetChanges() != null;
            this._loaded = true;
            this.Close();            
        }

        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {            
            // RejectChanges rolls back every change since each table's last AcceptChanges, not
            // only the ones made in this window.
            gestorFactures.DataSet.Rebuts.RejectChanges();
            gestorFactures.DataSet.RebutsPagaments.RejectChanges();
            this._loaded = false;
            this.Close();
        }

        /// <summary>
        /// The grid shows copies of the receipts, so a due date edited in it is written to the
        /// receipt of the invoice's DataSet, found by its key.
        /// </summary>
        private void RadGridRebuts_RowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            RebutsRow copia = e.Row.Item as RebutsRow;
            // Only a committed edit is copied; a cancelled one leaves the invoice row unchanged.
            if (e.EditAction == GridViewEditAction.Commit && copia != null)
                gestorFactures.DataSet.Rebuts.FindById_Rebut(copia.Id_Rebut)["DataVenciment"] = copia["DataVenciment"];
        }

        private void RadGridRebuts_SelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            var grid = (GridViewDataControl)sender;

            // Grid items are rows of the copied DataSet, so the selection casts straight to
            // RebutsRow.
            if (grid.SelectedItem != null)
                rowRebut = (RebutsRow)grid.SelectedItem;
            else rowRebut = null;

            // On deselection the previous sums and button states are left as they were.
            if (rowRebut != null)
            {
                _importRebut = rowRebut.Import;
                // Deleted payments are skipped both here and in the sum, since their fields cannot
                // be read.
                numPagaments = gestorFactures.DataSet.RebutsPagaments.Cast<RebutsPagamentsRow>().Where(rowPagament => rowPagament.RowState != DataRowState.Deleted && rowPagament.Id_Rebut == rowRebut.Id_Rebut).Count();

                // With no payments, _importRebuts is 0 (not the previously selected receipt's
                // sum).
                if (numPagaments != 0)
                {
                    _importRebuts = gestorFactures.DataSet.RebutsPagaments.Cast<RebutsPagamentsRow>().Where(rowPagament => rowPagament.RowState != DataRowState.Deleted && rowPagament.Id_Rebut == rowRebut.Id_Rebut).Sum(pagament => pagament.Import);
                }
                else _importRebuts = 0;

                ComprovarBotons();
            }
        }
        
		/// <summary>
		/// Attached to each nested payment grid in RadGridRebuts_DataLoading.
		/// </summary>
		private void RadGridRebutsPagaments_SelectionChanged(object sender, SelectionChangeEventArgs e)
        {
            var grid = (GridViewDataControl)sender;

            if (grid.SelectedItem != null)
                rowRebutPagaments = (RebutsPagamentsRow)((DataRowView)(grid.SelectedItem)).Row;
            else
                rowRebutPagaments = null;

            if (rowRebutPagaments != null)
            {
                // The receipt is reached through the parent relation, so _importRebut follows the
                // payment's own receipt.
                _importRebut = rowRebutPagaments.RebutsRow.Import;
                numPagaments = gestorFactures.DataSet.RebutsPagaments.Cast<RebutsPagamentsRow>().Where(rowPagament => rowPagament.RowState != DataRowState.Deleted && rowPagament.Id_Rebut == rowRebutPagaments.Id_Rebut).Count();

                if (numPagaments != 0)
                {
                    _importRebuts = gestorFactures.DataSet.RebutsPagaments.Cast<RebutsPagamentsRow>().Where(rowPagament => rowPagament.RowState != DataRowState.Deleted && rowPagament.Id_Rebut == rowRebutPagaments.Id_Rebut).Sum(pagament => pagament.Import);
                }

                ComprovarBotons();
            }
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            if (rowRebut != null)
            {
                DSDocuments.RebutsPagamentsRow rowpagament = null;
                // The new row is created but only added to the table once the dialog confirms, so
                // a cancelled dialog leaves the table unchanged.
                rowpagament = gestorFactures.DataSet.RebutsPagaments.NewRebutsPagamentsRow();
                
                // Receives the receipt's Import and the current payment sum; the last argument is
                // false here and true in btnEdit_Click.
                RebutsImport rebutsImport = new RebutsImport(rowpagament, _importRebut, _importRebuts, false);
                
                rebutsImport.Owner = this;
                // This window stays disabled while the modal editor is open and is re-enabled
                // after it closes.
                this.IsEnabled = false;
                rebutsImport.ShowInTaskbar = false;
                rebutsImport.ShowDialog();

                if (rebutsImport.GoodClosed)
                {
                    // rowRebut belongs to the copy, but its Id_Rebut is the same key as the
                    // invoice row, so the payment links to the real receipt.
                    rowpagament.Id_Rebut = rowRebut.Id_Rebut;

                    rowpagament.DataPagament = rebutsImport.DataGenerat;
                    // The paid date is stored only when its year is above 1, so the default
                    // DateTime.MinValue leaves the column null.
                    if (rebutsImport.DataPagat.Year > 1)
                    {
                        rowpagament.DataPagat = rebutsImport.DataPagat;
                    }                    
                    rowpagament.Import = rebutsImport.Import;

                    gestorFactures.DataSet.RebutsPagaments.AddRebutsPagamentsRow(rowpagament);

                    // The receipt status is set by comparing the payment sum with the receipt's own
                    // Import. The comparison is exact decimal equality. Example: receipt 100,
                    // payments 40 + 60 = 100 gives 2 with DataPagat today; 40 alone gives 1; no
                    // payments gives 0; 120 also gives 1.
                    _importRebuts = gestorFactures.DataSet.RebutsPagaments.Cast<RebutsPagamentsRow>().Where(rowPagament => rowPagament.RowState != DataRowState.Deleted && rowPagament.Id_Rebut == rowRebut.Id_Rebut).Sum(pagament => pagament.Import);
                    
                    if (_importRebuts == _importRebut)
                    {
                        (gestorFactures.DataSet.Rebuts.FindById_Rebut(rowRebut.Id_Rebut)).EstatRebut = 2;
                        (gestorFactures.DataSet.Rebuts.FindById_Rebut(rowRebut.Id_Rebut)).DataPagat = DateTime.Today;
                    }
                    else if (_importRebuts == 0)
                    {
                        (gestorFactures.DataSet.Rebuts.FindById_Rebut(rowRebut.Id_Rebut)).EstatRebut = 0;                        
                    }
                    else
                    {
                        (gestorFactures.DataSet.Rebuts.FindById_Rebut(rowRebut.Id_Rebut)).EstatRebut = 1;
                    }

                    // Adding stays possible until the payments add up exactly to the receipt's
                    // Import.
                    BtAddPagament.IsEnabled = _importRebuts != _importRebut;
                }                                
                
                // Runs whether the dialog was confirmed or not.
                this.IsEnabled = true;
                rebutsImport.Dispose();
                
                // The grid is rebound so the copied receipts show the new status and paid date.
                if (!_backgroundWorker.IsBusy)
                {                    
                    arguments = "Loading";

                    busyIndicator.BusyContent = idiomas.cargando_recibos;
                    busyIndicator.IsBusy = true;
                    
                    _backgroundWorker.RunWorkerAsync();
                }
            }

            // Also runs when no receipt is selected, refreshing the buttons from the current
            // fields.
            ComprovarBotons();
        }

        private void btnEdit_Click(object sender, RoutedEventArgs e)
        {
            if (rowRebutPagaments != null)
            {                
                // The editor works on the selected payment row in place, so a confirmed edit is
                // already in the invoice DataSet.
                RebutsImport rebutsImport = new RebutsImport(rowRebutPagaments, _importRebut, _importRebuts, true);
                
                rebutsImport.Owner = this;
                this.IsEnabled = false;
                rebutsImport.ShowInTaskbar = false;
                rebutsImport.ShowDialog();

                if (rebutsImport.GoodClosed)
                {
                    _importRebuts = gestorFactures.DataSet.RebutsPagaments.Cast<RebutsPagamentsRow>().Where(rowPagament => rowPagament.RowState != DataRowState.Deleted && rowPagament.Id_Rebut == rowRebutPagaments.Id_Rebut).Sum(pagament => pagament.Import);

                    // When fully paid, the receipt's DataPagat becomes the DataPagament of the
                    // last non-deleted payment in table order, where adding and deleting use
                    // today. Example: payments 40 then 60 on a receipt of 100 give the second
                    // payment's date; a sum of 0 or a partial sum clears DataPagat.
                    if (_importRebuts == _importRebut)
                    {
                        (gestorFactures.DataSet.Rebuts.FindById_Rebut(rowRebutPagaments.Id_Rebut)).EstatRebut = 2;
                        (gestorFactures.DataSet.Rebuts.FindById_Rebut(rowRebutPagaments.Id_Rebut)).DataPagat = gestorFactures.DataSet.RebutsPagaments.Cast<RebutsPagamentsRow>().Where(rowPagament => rowPagament.RowState != DataRowState.Deleted && rowPagament.Id_Rebut == rowRebutPagaments.Id_Rebut).Last().DataPagament;
                    }
                    else if (_importRebuts == 0)
                    {
						(gestorFactures.DataSet.Rebuts.FindById_Rebut(rowRebutPagaments.Id_Rebut)).EstatRebut = 0;
                        (gestorFactures.DataSet.Rebuts.FindById_Rebut(rowRebutPagaments.Id_Rebut)).SetDataPagatNull();
                    }
                    else
                    {
                        (gestorFactures.DataSet.Rebuts.FindById_Rebut(rowRebutPagaments.Id_Rebut)).EstatRebut = 1;
                        (gestorFactures.DataSet.Rebuts.FindById_Rebut(rowRebutPagaments.Id_Rebut)).SetDataPagatNull();
                    }
                }

                this.IsEnabled = true;                
                rebutsImport.Dispose();

                if (!_backgroundWorker.IsBusy)
                {
                    arguments = "Loading";

                    busyIndicator.BusyContent = idiomas.cargando_recibos;
                    busyIndicator.IsBusy = true;
                    
                    _backgroundWorker.RunWorkerAsync();
                }
            }

            ComprovarBotons();
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            if (rowRebutPagaments != null)
            {
                // The keys are read before Delete, since a deleted row's fields can no longer be
                // read.
                long idrebut = rowRebutPagaments.Id_Rebut;
                // The payments are compared with their own receipt, whichever receipt is selected.
                _importRebut = gestorFactures.DataSet.Rebuts.FindById_Rebut(idrebut).Import;

				// Delete removes a newly added row outright and marks an existing one Deleted;
				// either way the sum below no longer counts it.
				gestorFactures.DataSet.RebutsPagaments.FindById_RebutPagament(rowRebutPagaments.Id_RebutPagament).Delete();

				_importRebuts = gestorFactures.DataSet.RebutsPagaments.Cast<RebutsPagamentsRow>().Where(rowPagament => rowPagament.RowState != DataRowState.Deleted && rowPagament.Id_Rebut == idrebut).Sum(pagament => pagament.Import);

                // Example: receipt 100 with payments 40 and 60; deleting the 60 leaves 40, which
                // gives status 1 and clears DataPagat; deleting both leaves 0, status 0.
                if (_importRebuts == _importRebut)
                {
                    (gestorFactures.DataSet.Rebuts.FindById_Rebut(idrebut)).EstatRebut = 2;
                    (gestorFactures.DataSet.Rebuts.FindById_Rebut(idrebut)).DataPagat = DateTime.Today;
                }
                else if (_importRebuts == 0)
                {
                    (gestorFactures.DataSet.Rebuts.FindById_Rebut(idrebut)).EstatRebut = 0;                    
                    (gestorFactures.DataSet.Rebuts.FindById_Rebut(idrebut)).SetDataPagatNull();
                }
                else
                {
                    (gestorFactures.DataSet.Rebuts.FindById_Rebut(idrebut)).EstatRebut = 1;
                    (gestorFactures.DataSet.Rebuts.FindById_Rebut(idrebut)).SetDataPagatNull();
                }

                // The deleted payment must not stay selected, so edit and delete turn off in
                // ComprovarBotons.
                rowRebutPagaments = null;

                if (!_backgroundWorker.IsBusy)
                {
                    arguments = "Loading";

                    busyIndicator.BusyContent = idiomas.cargando_recibos;
                    busyIndicator.IsBusy = true;
                    
                    _backgroundWorker.RunWorkerAsync();
                }
            }
            
            ComprovarBotons();
        }

        private void BtImprimir_Click(object sender, RoutedEventArgs e)
        {
            if (rowRebut != null)
            {
                // Printing accepts first, which sets _loaded and HasChanges and closes this
                // window, then re-enables the owner.
                BtAcceptar_Click(sender, e);
                Owner.IsEnabled = true;

                int index = 0;
                string tabName = "Vista_impresion";
                // The tab title reads "Vista Impresión", with the ó written as a Unicode escape.
                string tabTitle = "Vista Impresi" + '\u00f3' + "n";

                // The receipt's Id_Rebut in the tab name gives each receipt its own preview tab.
                tabName = tabName + "_" + rowRebut.Id_Rebut;
                tabTitle = tabTitle + " " + rowRebut.CodiRebut;
                index = Functions.BuscarDocument(RadPaneGroup, tabName);

                // A result above 0 selects the existing tab; 0 or less creates a new one.
                if (index <= 0)
                {                    
                    RadDocumentPane tab = new RadDocumentPane();
                    // The report gets the document id, receipt id, the invoice manager and the
                    // receipt's Import, generation date and due date.
                    _report = new ReportDocument(gestorFactures.FilaDocument.Id_Document, rowRebut.Id_Rebut, false, true, gestorFactures, rowRebut.Import, rowRebut.DataGenerat, rowRebut.DataVenciment, true);
                    _report._radPaneGroup = RadPaneGroup;
                    tab.CanFloat = false;
                    tab.CanUserPin = false;
                    tab.Header = tabTitle;
                    // Receipts with an Id_Rebut of 0 or less all share the plain "Vista_impresion"
                    // name.
                    if (rowRebut.Id_Rebut > 0) tab.Name = tabName;
                    else tab.Name = "Vista_impresion";
                    tab.Content = _report;
                    RadPaneGroup.AddItem(tab, Telerik.Windows.Controls.Docking.DockPosition.Center);
                }
                else
                {
                    RadPaneGroup.SelectedItem = RadPaneGroup.Items[index];
                }
            }
        }

        /// <summary>
        /// Prints one payment: the same steps as BtImprimir_Click, but with the payment's Import
        /// and its DataPagament passed as both dates.
        /// </summary>
        private void BtImprimirParcial_Click(object sender, RoutedEventArgs e)
        {
            if (rowRebutPagaments != null)
            {
                BtAcceptar_Click(sender, e);
                Owner.IsEnabled = true;

                int index = 0;
                string tabName = "Vista_impresion";
                string tabTitle = "Vista Impresi" + '\u00f3' + "n";

                // The tab name uses the receipt's Id_Rebut, so a payment's preview and its
                // receipt's preview map to the same tab name.
                tabName = tabName + "_" + rowRebutPagaments.Id_Rebut;
                tabTitle = tabTitle + " " + rowRebutPagaments.RebutsRow.CodiRebut;
                index = Functions.BuscarDocument(RadPaneGroup, tabName);

                if (index <= 0)
                {                    
                    RadDocumentPane tab = new RadDocumentPane();
                    _report = new ReportDocument(gestorFactures.FilaDocument.Id_Document, rowRebutPagaments.Id_Rebut, false, true, gestorFactures, rowRebutPagaments.Import, rowRebutPagaments.DataPagament, rowRebutPagaments.DataPagament, true);
                    _report._radPaneGroup = RadPaneGroup;
                    tab.CanFloat = false;
                    tab.CanUserPin = false;
                    tab.Header = tabTitle;
                    if (rowRebutPagaments.Id_Rebut > 0) tab.Name = tabName;
                    else tab.Name = "Vista_impresion";                    
                    tab.Content = _report;
                    RadPaneGroup.AddItem(tab, Telerik.Windows.Controls.Docking.DockPosition.Center);
                }
                else
                {
                    RadPaneGroup.SelectedItem = RadPaneGroup.Items[index];
                }
            }
        }
        
        private void ComprovarBotons()
        {
            // Adding is allowed while the payment sum differs from the receipt's Import, e.g. 40
            // of 100; at exactly 100 it turns off.
            BtAddPagament.IsEnabled = _importRebuts != _importRebut;
            // Edit and delete need a selected payment, and print needs a selected receipt.
            BtEditPagament.IsEnabled = rowRebutPagaments != null;
            BtDeletePagament.IsEnabled = rowRebutPagaments != null;
            BtImprimirRebut.IsEnabled = rowRebut != null;
        }

        /// <summary>
        /// Builds the receipt grid's columns once, before any data is bound.
        /// </summary>
        private void InicialitzarRebuts()
        {
            RadGridRebuts.Columns.Clear();

            RadGridRebuts.AutoGenerateColumns = false;

            GridViewDataColumn colIdRebuts = new GridViewDataColumn();
            colIdRebuts.Header = idiomas.id_rebut;
            colIdRebuts.UniqueName = "Id_Rebut";
            colIdRebuts.TextAlignment = System.Windows.TextAlignment.Right;

            colIdRebuts.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Id_Rebut]"));
            colIdRebuts.IsVisible = false;

            GridViewDataColumn colIdDocument = new GridViewDataColumn();
            colIdDocument.Header = idiomas.id_document;
            colIdDocument.UniqueName = "Id_Document";
            colIdDocument.TextAlignment = System.Windows.TextAlignment.Right;

            colIdDocument.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Id_Document]"));
            colIdDocument.IsVisible = false;

            GridViewDataColumn colCodi = new GridViewDataColumn();
            colCodi.Header = idiomas.codigo_recibo;
            colCodi.UniqueName = "CodiRebut";
            colCodi.TextAlignment = System.Windows.TextAlignment.Right;

            colCodi.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[CodiRebut]"));
            colCodi.IsReadOnly = true;

            GridViewDateColumn colDataGenerat = new GridViewDateColumn();
            colDataGenerat.Header = idiomas.fecha_generado;
            colDataGenerat.UniqueName = "DataGenerat";
            colDataGenerat.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[DataGenerat]"));            
            colDataGenerat.DataFormatString = "dd/MM/yyyy";
            colDataGenerat.IsReadOnly = true;

            GridViewDateColumn colDataVenciment = new GridViewDateColumn();
            colDataVenciment.Header = idiomas.fecha_vencimiento;
            colDataVenciment.UniqueName = "DataVenciment";
            colDataVenciment.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[DataVenciment]"));
            // Among the visible columns only the due date is left editable; its commits go through
            // RadGridRebuts_RowEditEnded.
            colDataVenciment.DataFormatString = "dd/MM/yyyy";

            GridViewComboBoxColumn colEstat = new GridViewComboBoxColumn();
            colEstat.Header = idiomas.estado_recibo;
            colEstat.UniqueName = "EstatRebut";
            colEstat.SetBinding(ComboBox.SelectedValueProperty, new System.Windows.Data.Binding("[EstatRebut]"));            
            // The status column shows each entry's Nom for the row's EstatRebut value from
            // getListEstatRebut.
            colEstat.ItemsSource = Sys.CoreGestor.BLL.Documents.Document.getListEstatRebut();
            colEstat.DisplayMemberPath = "Nom";
            colEstat.SelectedValueMemberPath = "EstatRebut";
            colEstat.IsReadOnly = true;

            GridViewDateColumn colDataPagat = new GridViewDateColumn();
            colDataPagat.Header = idiomas.fecha_pagado;
            colDataPagat.UniqueName = "DataPagat";
            colDataPagat.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[DataPagat]"));
            colDataPagat.DataFormatString = "dd/MM/yyyy";            
            colDataPagat.IsReadOnly = true;

            GridViewMaskedTextBoxColumn gvImport = new GridViewMaskedTextBoxColumn();
            gvImport.Header = idiomas.importe;
            gvImport.UniqueName = "Import";
            gvImport.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Import]"));
            gvImport.MaskType = MaskType.Numeric;
            gvImport.Mask = "c";
            gvImport.DataFormatString = "{0:c}";            
            gvImport.TextAlignment = TextAlignment.Right;
            gvImport.IsReadOnly = true;

            // Columns appear in the order they are added here.
            RadGridRebuts.Columns.Add(colIdRebuts);
            RadGridRebuts.Columns.Add(colIdDocument);
            RadGridRebuts.Columns.Add(colCodi);
            RadGridRebuts.Columns.Add(colDataGenerat);
            RadGridRebuts.Columns.Add(colDataVenciment);
            RadGridRebuts.Columns.Add(colEstat);
            RadGridRebuts.Columns.Add(colDataPagat);
            RadGridRebuts.Columns.Add(gvImport);
        }
        
		/// <summary>
		/// Releases the worker and gestorFactures, then suppresses finalization for this object.
		/// </summary>
		public void Dispose()
		{
            Dispose(true);
            GC.SuppressFinalize(this);
		}

        /// <summary>
        /// With disposing false nothing is released; the flag is set either way.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Only dispose once
            if (!this.disposed)
            {
                if (disposing)
                {
                    _backgroundWorker.Dispose();
                    gestorFactures.Dispose();
				}                
            }

            // Set after the first call, so later calls release nothing.
            this.disposed = true;
        }
    }
}
