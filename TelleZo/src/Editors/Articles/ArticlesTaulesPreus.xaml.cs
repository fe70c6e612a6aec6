/*
 * A WPF dialog for one price-table row (DSFamiliesArticles.TaulesRow) of an article. It either
 * sets up a new table, by choosing a supplier, then a series, then a colour group, and then either
 * an Excel path or a base colour group, or it changes an existing table, by applying a percentage
 * or fixed increase to the supplier price of every cell. The constructor binds the row and loads
 * the supplier lookup. Each ValueChanged handler then fills and enables the next lookup in the
 * chain. Price changes run on a BackgroundWorker: _arguments picks the branch in DoWork, the
 * increment fields carry the amount in, and the completion handler resets them. Accept closes only
 * when IsValidForm passes. The caller reads FormResult, Id_Tarifa and RutaExcel afterwards, and
 * Cancel in modify mode rejects the pending cell changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Sys.CoreGestor.DAL.FamiliesArticles;
using System.Windows.Threading;
using System.Data.SqlClient;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.BLL.Tarifes;
using Sys.CoreGestor.BLL.Series;
using System.ComponentModel;
using Sys.CoreGestor.BLL.Proveidors;
using Sys.CoreGestor.BLL.GrupColors;
using Sys.CoreGestor.BLL.Auditoria;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.DAL.Series;
using Sys.CoreGestor.DAL.Colors;
using Sys.CoreGestor.DAL.Tarifes;
using System.Windows.Forms;
using TelleZo.Controls;
using Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticlesTableAdapters;

namespace TelleZo.Editors.Articles
{
    /// <summary>
    /// Interaction logic for ArticlesTaulesPreus.xaml
    /// </summary>
    public partial class ArticlesTaulesPreus : Window
    {
        /// <summary>
        /// Owner of the shared typed DataSet that holds Taules, TaulesFiles, TaulesColumnes,
        /// TaulesValorsTarifes and the article-supplier links. Every price change and rejection in
        /// this window is made directly on its rows. The object comes from the caller, but
        /// Dispose(bool) disposes it too.
        /// </summary>
        Article _gestorArticles = null;
        /// <summary>
        /// True only when Accept passed IsValidForm and closed the window. Cancel and every other
        /// way of closing leave it false.
        /// </summary>
        public bool FormResult { get { return _formResult; } }  
        private bool _formResult = false;
        /// <summary>
        /// Chosen by the caller. True edits an existing table: the supplier, series and colour
        /// lookups are locked and the increase controls may be shown. False creates a new table,
        /// and an Excel path or a base group is required.
        /// </summary>
        private bool _modifing = false;    
        /// <summary>
        /// Recorded once at construction: true when the table row was not already in the Modified
        /// state at opening. Cancel rejects the cell changes only then.
        /// </summary>
        private bool _canRejectChanges = false; 
        /// <summary>
        /// Counts supplier ValueChanged events. The supplier handler acts on every second event and
        /// then resets the count to zero.
        /// </summary>
        private int _count = 0;
        /// <summary>
        /// Tells DoWork which job to run. It is set on the UI thread just before RunWorkerAsync and
        /// read again in RunWorkerCompleted.
        /// </summary>
        private string _arguments;
        Proveidor _gestorProveidors = new Proveidor();
        Serie _gestorSeries = new Serie();
        GrupColors _gestorGrupColors = new GrupColors();
        Tarifa _gestorTarifes = new Tarifa();
        /// <summary>
        /// The table row being edited. The lookups bind to it, the increases walk the cells whose
        /// Id_Taula and Id_Tarifa match it, and validation reads its nullable columns.
        /// </summary>
        DSFamiliesArticles.TaulesRow _editingRow = null;
        /// <summary>
        /// Starts at the first non-deleted tariff flagged Cost, or stays 0 when there is none. The
        /// caller reads it through Id_Tarifa, while the price walk filters on _editingRow.Id_Tarifa
        /// instead.
        /// </summary>
        private int _id_Tarifa;
        /// <summary>
        /// Fraction used as a multiplier: 0.1 raises each price by 10 %. DoWork reads it and
        /// RunWorkerCompleted resets it to 0.
        /// </summary>
        private decimal _increment;
        /// <summary>
        /// Amount added to each price, in currency units. DoWork reads it and RunWorkerCompleted
        /// resets it to 0.
        /// </summary>
        private decimal _incrementfixe;
        Auditoria _gestorAuditoria = null;
        /// <summary>
        /// Path of the Excel file picked through btnBrowse. It stays null until a file is chosen.
        /// </summary>
        private string _rutaExcel;
        /// <summary>
        /// Runs the increase jobs off the UI thread. Its handlers are attached only in modify mode.
        /// </summary>
        private BackgroundWorker _backgroundWorker = new BackgroundWorker();

        #region Properties

        /// <summary>
        /// Lets the caller read or override the default cost tariff chosen in
        /// InitGestorsAndControls.
        /// </summary>
        public int Id_Tarifa
        {
            get
            {
                return _id_Tarifa;
            }
            set
            {
                _id_Tarifa = value;
            }
        }

        /// <summary>
        /// The file path for a new table. It is written by btnBrowse_Click and read by the caller
        /// after the window closes.
        /// </summary>
        public string RutaExcel
        {
            get
            {
                return _rutaExcel;
            }
            set
            {
                _rutaExcel = value;
            }
        }
        #endregion

        /// <summary>
        /// editingRow is required. When it is null, no UI is built and the window only runs
        /// Dispose, whose null check on searchingControlProveidor then skips detaching the
        /// handlers.
        /// </summary>
        public ArticlesTaulesPreus(Article GestorArticles,
                                   DSFamiliesArticles.TaulesRow editingRow,
                                   bool modifing,
                                   Auditoria gestorAuditoria
                                   )
        {
            
            if (editingRow != null)
            {
                InitializeComponent();
                _editingRow = editingRow;
                _gestorArticles = GestorArticles;
                _gestorAuditoria = gestorAuditoria;
                _modifing = modifing;
                // In modify mode the four lookups are fixed to the row's existing keys. The worker
                // handlers are attached only here, which is why the increase boxes are disabled
                // outside modify mode.
                if (_modifing)
                {
                    // If the row already carried unsaved edits when opened, Cancel must not roll
                    // them back, so rejection is allowed only for a row that was not Modified.
                    _canRejectChanges = _editingRow.RowState != DataRowState.Modified;
                    searchingControlColor.IsEnabled = false;
                    searchingControlSerie.IsEnabled = false;
                    searchingControlGrupColorPare.IsEnabled = false;
                    searchingControlProveidor.IsEnabled = false;
                    TxtDiferencial.IsEnabled = true;
                    _backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
                    _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);
                }
                // Owners are assigned before InitGestorsAndControls rebinds the controls.
                InicialitzarSearching();
                InitGestorsAndControls();
                // The ValueChanged handlers are attached only after the initial binding, so the
                // setup done in InitGestorsAndControls runs without triggering the cascade.
                searchingControlProveidor.ValueChanged += new TelleZo.Controls.SearchingControl.ValueChangedEventHandler(searchingControlProveidor_ValueChanged);
                searchingControlSerie.ValueChanged += new TelleZo.Controls.SearchingControl.ValueChangedEventHandler(searchingControlSerie_ValueChanged);
                searchingControlColor.ValueChanged += new TelleZo.Controls.SearchingControl.ValueChangedEventHandler(searchingControlColor_ValueChanged);
                searchingControlGrupColorPare.ValueChanged += new TelleZo.Controls.SearchingControl.ValueChangedEventHandler(searchingControlGrupColorPare_ValueChanged);
            }
            else
               Dispose();
        }

        /// <summary>
        /// Runs on a worker thread and changes DataRows of the shared DataSet directly. Every
        /// branch walks the same grid: each non-deleted row (TaulesFiles) of this table, crossed
        /// with each non-deleted column (TaulesColumnes) of this table, gives one cell in
        /// TaulesValorsTarifes for the edited row's tariff.
        /// </summary>
        void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Percentage branch, started by ModificarTaulaPreus.
            if(_arguments=="Modifing Table")
            { 
                // Canvi de preu a tota la taula
                if (_gestorArticles.DataSet.Taules.Where(t => t.RowState != DataRowState.Deleted).Count() > 0)
                {
                    // The guard just above checks for any non-deleted row in Taules as a whole,
                    // not for this particular Id_Taula.
                    DSFamiliesArticles.TaulesValorsTarifesRow[] rowValorsTarifes = null;
                    DSFamiliesArticles.TaulesFilesRow[] RowsFiles = _gestorArticles.DataSet.TaulesFiles.Cast<DSFamiliesArticles.TaulesFilesRow>()
                                                       .Where(fila => fila.RowState != DataRowState.Deleted &&
                                                                      fila.Id_Taula == _editingRow.Id_Taula).ToArray();
                    foreach (DSFamiliesArticles.TaulesFilesRow RowFiles in RowsFiles)
                    {
                        // The column set depends only on the table id, so each pass of the outer
                        // loop yields the same columns.
                        DSFamiliesArticles.TaulesColumnesRow[] RowsColumns = _gestorArticles.DataSet.TaulesColumnes.Cast<DSFamiliesArticles.TaulesColumnesRow>()
                                                                            .Where(fila => fila.RowState != DataRowState.Deleted &&
                                                                                            fila.Id_Taula == _editingRow.Id_Taula).ToArray();
                        foreach (DSFamiliesArticles.TaulesColumnesRow RowColumns in RowsColumns)
                        {
                            // A cell must match the row, the column and the tariff. When it does
                            // not exist, or is duplicated, Length is not 1 and the cell is left as
                            // it was.
                            rowValorsTarifes = _gestorArticles.DataSet.TaulesValorsTarifes.Cast<DSFamiliesArticles.TaulesValorsTarifesRow>()
                                                .Where(row => row.RowState != DataRowState.Deleted &&
                                                                row.Id_Fila == RowFiles.Id_Fila &&
                                                                row.Id_Columna == RowColumns.Id_Columna &&
                                                                row.Id_Tarifa == _editingRow.Id_Tarifa)
                                                .OrderByDescending(x => x.Id_TaulaValorTarifa).ToArray();
                            // Compounds the price. For example, with PreuProveidor 20 and
                            // _increment 0.1, 20 × 1.1 gives 22.
                            if (rowValorsTarifes.Length == 1)
                                rowValorsTarifes[0].PreuProveidor *= 1 + _increment;
                        }
                    }
                }

                // The typed properties for Id_GrupColorBase and Id_Serie throw on DBNull in a
                // typed DataSet, so each column is checked by name first and passed to the audit
                // as a nullable int.
                int? IdGrupColorsBase, IdSerie;
                IdGrupColorsBase = null;
                IdSerie = null;
                if (!Functions.IsEmptyOrNull(_editingRow["Id_GrupColorBase"]))
                    IdGrupColorsBase = _editingRow.Id_GrupColorBase;
                if (!Functions.IsEmptyOrNull(_editingRow["Id_Serie"]))
                    IdSerie = _editingRow.Id_Serie;
                // Records one audit entry for the whole table rather than one per cell. The label
                // shows _increment × 100, so 0.1 is written as 10.0 in the current culture's
                // number format, and the raw fraction goes in as the new value.
                _gestorAuditoria.CreateNewMainObject("Increment Taula", "Increment " + (_increment * 100).ToString() + " %", "TaulesValorsTarifes", "PreuProveidor", _editingRow.Id_Article, null, _editingRow.Id_Taula, _editingRow.Id_GrupColors, IdGrupColorsBase, _editingRow.Id_Proveidor, IdSerie, _editingRow.Id_Tarifa, "", _increment.ToString(), "");
            }
            else if (_arguments == "Modifing Table Fixe")
            {
                // Canvi de preu a tota la taula
                if (_gestorArticles.DataSet.Taules.Where(t => t.RowState != DataRowState.Deleted).Count() > 0)
                {
                    DSFamiliesArticles.TaulesValorsTarifesRow[] rowValorsTarifes = null;
                    DSFamiliesArticles.TaulesFilesRow[] RowsFiles = _gestorArticles.DataSet.TaulesFiles.Cast<DSFamiliesArticles.TaulesFilesRow>()
                                                       .Where(fila => fila.RowState != DataRowState.Deleted &&
                                                                      fila.Id_Taula == _editingRow.Id_Taula).ToArray();
                    foreach (DSFamiliesArticles.TaulesFilesRow RowFiles in RowsFiles)
                    {
                        DSFamiliesArticles.TaulesColumnesRow[] RowsColumns = _gestorArticles.DataSet.TaulesColumnes.Cast<DSFamiliesArticles.TaulesColumnesRow>()
                                                                            .Where(fila => fila.RowState != DataRowState.Deleted &&
                                                                                            fila.Id_Taula == _editingRow.Id_Taula).ToArray();
                        foreach (DSFamiliesArticles.TaulesColumnesRow RowColumns in RowsColumns)
                        {
                            rowValorsTarifes = _gestorArticles.DataSet.TaulesValorsTarifes.Cast<DSFamiliesArticles.TaulesValorsTarifesRow>()
                                                .Where(row => row.RowState != DataRowState.Deleted &&
                                                                row.Id_Fila == RowFiles.Id_Fila &&
                                                                row.Id_Columna == RowColumns.Id_Columna &&
                                                                row.Id_Tarifa == _editingRow.Id_Tarifa)
                                                .OrderByDescending(x => x.Id_TaulaValorTarifa).ToArray();
                            // Adds a flat amount instead: PreuProveidor 20 with _incrementfixe 2.5
                            // gives 22.5.
                            if (rowValorsTarifes.Length == 1)
                                rowValorsTarifes[0].PreuProveidor += _incrementfixe;
                        }
                    }
                }
                 
                int? IdGrupColorsBase, IdSerie;
                IdGrupColorsBase = null;
                IdSerie = null;
                if (!Functions.IsEmptyOrNull(_editingRow["Id_GrupColorBase"]))
                    IdGrupColorsBase = _editingRow.Id_GrupColorBase;
                if (!Functions.IsEmptyOrNull(_editingRow["Id_Serie"]))
                    IdSerie = _editingRow.Id_Serie;
                // The amount is formatted with the "c" currency format of the current culture,
                // both in the label and in the new-value field.
                _gestorAuditoria.CreateNewMainObject("Increment Taula", "Increment " + _incrementfixe.ToString("c"), "TaulesValorsTarifes", "PreuProveidor", _editingRow.Id_Article, null, _editingRow.Id_Taula, _editingRow.Id_GrupColors, IdGrupColorsBase, _editingRow.Id_Proveidor, IdSerie, _editingRow.Id_Tarifa, "", _incrementfixe.ToString("c"), "");
            }
            else if (_arguments == "Canceling Changes")
            {
                // Rejection branch. It walks the same grid as CancelarTaulaPreus but does it on
                // the worker thread. It has no ordering of matches and no audit entry.
                if (_gestorArticles.DataSet.Taules.Where(t => t.RowState != DataRowState.Deleted).Count() > 0)
                {
                    DSFamiliesArticles.TaulesValorsTarifesRow[] rowValorsTarifes = null;
                    DSFamiliesArticles.TaulesFilesRow[] RowsFiles = _gestorArticles.DataSet.TaulesFiles.Cast<DSFamiliesArticles.TaulesFilesRow>()
                                                       .Where(fila => fila.RowState != DataRowState.Deleted &&
                                                                      fila.Id_Taula == _editingRow.Id_Taula).ToArray();
                    foreach (DSFamiliesArticles.TaulesFilesRow RowFiles in RowsFiles)
                    {
                        DSFamiliesArticles.TaulesColumnesRow[] RowsColumns = _gestorArticles.DataSet.TaulesColumnes.Cast<DSFamiliesArticles.TaulesColumnesRow>()
                                                                            .Where(fila => fila.RowState != DataRowState.Deleted &&
                                                                                            fila.Id_Taula == _editingRow.Id_Taula).ToArray();
                        foreach (DSFamiliesArticles.TaulesColumnesRow RowColumns in RowsColumns)
                        {
                            rowValorsTarifes = _gestorArticles.DataSet.TaulesValorsTarifes.Cast<DSFamiliesArticles.TaulesValorsTarifesRow>()
                                                .Where(row => row.RowState != DataRowState.Deleted &&
                                                                row.Id_Fila == RowFiles.Id_Fila &&
                                                                row.Id_Columna == RowColumns.Id_Columna &&
                                                                row.Id_Tarifa == _editingRow.Id_Tarifa).ToArray();
                            if (rowValorsTarifes.Length == 1)
                                rowValorsTarifes[0].RejectChanges();
                        }
                    }
                }
            }

            
        }

        /// <summary>
        /// Runs after DoWork finishes. The increment used by the finished job is cleared so a later
        /// click starts from zero, and the busy overlay is hidden.
        /// </summary>
        void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_arguments == "Modifing Table")
                _increment = 0;
            else if (_arguments == "Modifing Table Fixe")
                _incrementfixe = 0;
                
            busyIndicator.IsBusy = false;
        }

        /// <summary>
        /// Sets this window as owner of each of the four lookup controls.
        /// </summary>
        void InicialitzarSearching()
        {
            searchingControlColor.Owner = this;
            searchingControlGrupColorPare.Owner = this;
            searchingControlProveidor.Owner = this;
            searchingControlSerie.Owner = this;
        }

        /// <summary>
        /// Loads the tariffs and the article's suppliers, fixes the layout for the mode, and in
        /// modify mode fills the series and colour lookups from the row's own keys. Everything else
        /// depends on the article having at least one supplier link.
        /// </summary>
        void InitGestorsAndControls()
        {
            // All tariffs are loaded only to find the default cost tariff.
            _gestorTarifes.fillAllTarifes();
            //default tarifa a Cost
            List<DSTarifes.TarifesRow> tarifaCosts = _gestorTarifes.DataSet.Tarifes.Cast<DSTarifes.TarifesRow>().Where(tarifa => tarifa.RowState != DataRowState.Deleted && tarifa.Cost).ToList();
            if (tarifaCosts.Count > 0)
                _id_Tarifa = tarifaCosts.First().Id_Tarifa;
            // Only suppliers already linked to this article through ArticlesProveidors can be
            // chosen.
            if (_gestorArticles.DataSet.ArticlesProveidors.Any(ap => ap.RowState != DataRowState.Deleted && ap.Id_Article == _editingRow.Id_Article))
            {
                _gestorProveidors.fillAllProveidors();

                // Joins the supplier view with the article's non-deleted links, which keeps only
                // this article's suppliers, and copies the result into a standalone DataTable.
                var Proveidor = (from proveidor in _gestorProveidors.DataSet.ProveidorsVista.Cast<DSEntitats.ProveidorsVistaRow>()
                                 join articleproveidors in _gestorArticles.DataSet.ArticlesProveidors.Where(r => r.RowState != DataRowState.Deleted) on proveidor.Id_Proveidor equals articleproveidors.Id_Proveidor
                                 where proveidor.RowState != DataRowState.Deleted && articleproveidors.RowState != DataRowState.Deleted && articleproveidors.Id_Article == _editingRow.Id_Article
                                 select proveidor).CopyToDataTable();
                searchingControlProveidor.Owner = this;
                searchingControlProveidor.RowBinding = _editingRow;
                // The rows are merged into a fresh DataSet. The first table is named
                // ProveidorsVista before the control receives it as its browse source.
                DataSet ds = new DataSet();
                ds.Merge(Proveidor.Select());
                ds.Tables[0].TableName = "ProveidorsVista";
                searchingControlProveidor.BrowseDataSet = ds;
                searchingControlProveidor.ReBinding();

                if (_modifing)
                    searchingControlProveidor.IsEnabled = false;

                // These three inputs bind to the table row itself, so anything typed in them lands
                // directly in the row's columns.
                TxtDiferencial.DataContext = _editingRow;
                ChkNet.DataContext = _editingRow;
                TxtDescompte.DataContext = _editingRow;

                // Without modify mode the three increase rows are collapsed. Their heights are 10
                // + 28 + 28 = 66, so the window's height and both limits shrink by 66 to match.
                if (!_modifing)
                {
                    Row1.Height = new GridLength(0);
                    Row2.Height = new GridLength(0);
                    Row3.Height = new GridLength(0);
                    this.MaxHeight = this.MaxHeight - 66;
                    this.MinHeight = this.MinHeight - 66;
                    this.Height = this.Height - 66;
                    TxtIncrement.IsEnabled = false;
                    TxtIncrementFixe.IsEnabled = false;
                }
                if (_modifing)
                {
                    // With no differential, the table holds its own prices, so the increase rows
                    // are shown at 10, 28 and 28 and can be used. With a differential set, the
                    // rows are collapsed (−66 again) and only the differential can be edited.
                    if (_editingRow.IsDiferencialNull())
                    {
                        Row1.Height = new GridLength(10);
                        Row2.Height = new GridLength(28);
                        Row3.Height = new GridLength(28);
                        TxtIncrement.IsEnabled = true;
                        TxtIncrementFixe.IsEnabled = true;
                        TxtDiferencial.IsEnabled = false;
                    }
                    else
                    {
                        Row1.Height = new GridLength(0);
                        Row2.Height = new GridLength(0);
                        Row3.Height = new GridLength(0);
                        this.MaxHeight = this.MaxHeight - 66;
                        this.MinHeight = this.MinHeight - 66;
                        this.Height = this.Height - 66;
                        TxtIncrement.IsEnabled = false;
                        TxtIncrementFixe.IsEnabled = false;
                        TxtDiferencial.IsEnabled = true;
                    }
                    // Each lookup is filled with just the record the row already points to, and
                    // then stays disabled whether or not that key is present.
                    if (!_editingRow.IsId_SerieNull())
                    {
                        _gestorSeries.fillSerie(_editingRow.Id_Serie);
                        searchingControlSerie.Owner = this;
                        searchingControlSerie.RowBinding = _editingRow;
                        searchingControlSerie.BrowseDataSet = _gestorSeries.DataSet;
                        searchingControlSerie.ReBinding();
                    }
                    searchingControlSerie.IsEnabled = false;
                    if (!_editingRow.IsId_GrupColorsNull())
                    {
                        _gestorGrupColors.fillGrupColors(_editingRow.Id_GrupColors);
                        searchingControlColor.Owner = this;
                        searchingControlColor.RowBinding = _editingRow;
                        searchingControlColor.BrowseDataSet = _gestorGrupColors.DataSet;
                        searchingControlColor.ReBinding();
                    }
                    searchingControlColor.IsEnabled = false;
                    if (!_editingRow.IsId_GrupColorBaseNull())
                    {
                        // The base group is filled into the same _gestorGrupColors used for the
                        // colour lookup, and both controls receive that one DataSet object as
                        // their browse source.
                        _gestorGrupColors.fillGrupColors(_editingRow.Id_GrupColorBase);
                        searchingControlGrupColorPare.Owner = this;
                        searchingControlGrupColorPare.RowBinding = _editingRow;
                        searchingControlGrupColorPare.BrowseDataSet = _gestorGrupColors.DataSet;
                        searchingControlGrupColorPare.ReBinding();
                    }
                    searchingControlGrupColorPare.IsEnabled = false;
                    TxtRuta.IsEnabled = false;
                    btnBrowse.IsEnabled = false;
                }
            }
            else
            {
                // Without any supplier link on the article a table cannot be built, so the
                // supplier lookup and file selection stay disabled.
                System.Windows.MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_ArticlesTaulesPreus_1, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                searchingControlProveidor.IsEnabled = false;
                TxtRuta.IsEnabled = false;
                btnBrowse.IsEnabled = false;
            }
        }

        /// <summary>
        /// Passes when supplier, series and colour group are all set and either modify mode is on
        /// or there is no base group and an Excel path has been chosen. It also passes whenever a
        /// base group is set and the differential has a value, whatever the first test gives.
        /// </summary>
        bool IsValidForm()
        {
            bool Valid = true;
            // Example: a new table with all three keys, no base group and a chosen path gives
            // !(false) = true. The same table with an empty path fails the first test and, having
            // no base group, fails the second as well.
            Valid = !(_editingRow.IsNull("Id_Proveidor") ||
                      _editingRow.IsNull("Id_Serie") ||
                      _editingRow.IsId_GrupColorsNull() ||
                      ((!_editingRow.IsId_GrupColorBaseNull() ||
                      TxtRuta.Text == string.Empty) && !_modifing)) ||
                      (!_editingRow.IsId_GrupColorBaseNull() &&
                      TxtDiferencial.Value != null);
            return Valid;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        /// <summary>
        /// On success the window closes with FormResult true. Otherwise every failing condition is
        /// tested on its own, so several messages can appear one after another.
        /// </summary>
        private void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {
            if (IsValidForm())
            {
                _formResult = true;
                this.Close();
            }
            else
            {
                // These conditions restate the parts of IsValidForm. The Excel-path message is
                // tested without regard to modify mode.
                if (_editingRow.IsNull("Id_Proveidor"))
                    System.Windows.MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_ArticlesTaulesPreus_2,
                                    TelleZo.Resources.idiomas.idiomas.mb_error_de_validacion,
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Hand);
                if (_editingRow.IsNull("Id_Serie"))
                    System.Windows.MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_ArticlesTaulesPreus_3,
                                    TelleZo.Resources.idiomas.idiomas.mb_error_de_validacion,
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Hand);
                if (_editingRow.IsId_GrupColorsNull())
                    System.Windows.MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_ArticlesTaulesPreus_4,
                                    TelleZo.Resources.idiomas.idiomas.mb_error_de_validacion,
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Hand);
                if (_editingRow.IsId_GrupColorBaseNull() && TxtRuta.Text == string.Empty)
                    System.Windows.MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_ArticlesTaulesPreus_5,
                                    TelleZo.Resources.idiomas.idiomas.mb_error_de_validacion,
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Hand);
                if (!_editingRow.IsId_GrupColorBaseNull() && TxtDiferencial.Value == null)
                    System.Windows.MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_ArticlesTaulesPreus_6,
                                    TelleZo.Resources.idiomas.idiomas.mb_error_de_validacion,
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Cancel always closes with FormResult false. In modify mode the cell prices are first
        /// rolled back, but only when the table row was not already modified at opening.
        /// </summary>
        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {
            if (_modifing && _canRejectChanges)
            {
                CancelarTaulaPreus();
            }
            _formResult = false;
            this.Close();
        }

        /// <summary>
        /// A file can be chosen only after a supplier is set. Cancelling the dialog keeps any
        /// earlier path.
        /// </summary>
        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {
                if (_editingRow.Id_Proveidor > 0)
                {
                    OpenFileDialog OpenFile = new OpenFileDialog();
                    // Lists only .xls and .xlsx files.
                    OpenFile.Filter = "Archivos Excel (*.xls, *.xlsx)|*.xls;*.xlsx";
                    if (OpenFile.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        _rutaExcel = OpenFile.FileName;
                        TxtRuta.Text = _rutaExcel;                        
                    }
                }
        }

        /// <summary>
        /// Reads the percentage as a fraction, starts the background job and resets the box to 0.
        /// </summary>
        private void BtAplicar_Click(object sender, RoutedEventArgs e)
        {
            _increment = Convert.ToDecimal(TxtIncrement.Value);
            // ModificarTaulaPreus only starts the worker, so the notification opens without
            // waiting for the prices to change. Its text uses the box value × 100, the same figure
            // as the audit label.
            ModificarTaulaPreus();
            Notificacio Notificacio = new Notificacio(Notificacio.TipusMissatge.Informacio,
                                                      "Incremento " + (Convert.ToDecimal(TxtIncrement.Value)*100).ToString() + "% realizado correctamente.",
                                                      "Cambio precio",
                                                      this,
                                                      ""
                                                      );
            Notificacio.ShowDialog();
            Notificacio.Dispose();
            // Clearing the box does not touch _increment. The worker holds its own value until
            // RunWorkerCompleted sets it to 0.
            TxtIncrement.Value = 0;
        }

        /// <summary>
        /// Same flow as BtAplicar_Click for a flat amount, which is formatted as currency in the
        /// message.
        /// </summary>
        private void BtAplicarFixe_Click(object sender, RoutedEventArgs e)
        {
            _incrementfixe = Convert.ToDecimal(TxtIncrementFixe.Value);
            ModificarTaulaPreusFixe();
            Notificacio Notificacio = new Notificacio(Notificacio.TipusMissatge.Informacio,
                                                      "Incremento " + Convert.ToDecimal(TxtIncrementFixe.Value).ToString("c") + " realizado correctamente.",
                                                      "Cambio precio",
                                                      this,
                                                      ""
                                                      );
            Notificacio.ShowDialog();
            Notificacio.Dispose();
            TxtIncrementFixe.Value = 0;
        }

        /// <summary>
        /// First link in the cascade. It fills the series lookup with the series tied to the chosen
        /// supplier for this article.
        /// </summary>
        private void searchingControlProveidor_ValueChanged(SearchingControl sender, System.EventArgs e)
        {
            _count = _count + 1;
            // Only the second event in each pair does any work: events 1 and 3 are ignored, while
            // 2 and 4 run the body and set the count back to 0.
            if (_count == 2)
            {
                if (_editingRow.Id_Proveidor > 0)
                {
                    // Finds the article-supplier link for the chosen supplier. Only the first
                    // match, artprov[0], decides whether the link has any series.
                    DSFamiliesArticles.ArticlesProveidorsRow[] artprov = (DSFamiliesArticles.ArticlesProveidorsRow[])_gestorArticles.DataSet.ArticlesProveidors.Select("Id_Proveidor = " + _editingRow.Id_Proveidor);
                    if (_gestorArticles.DataSet.ArticleProveidorSerie.Where(t => t.RowState != DataRowState.Deleted && t.Id_ArticleProveidor == artprov[0].Id_ArticleProveidor).Count() > 0)
                    {
                        _gestorSeries.fillAllSeries();
                        // Series reach the supplier through ArticleProveidorSerie and
                        // ArticlesProveidors. Every link of that supplier in the DataSet is used,
                        // and deleted rows are excluded at every step.
                        var Serie = (from serie in _gestorSeries.DataSet.Series.Cast<DSSeries.SeriesRow>()
                                     join articleproveidorserie in _gestorArticles.DataSet.ArticleProveidorSerie on serie.Id_Serie equals articleproveidorserie.Id_Serie
                                     join articleproveidors in _gestorArticles.DataSet.ArticlesProveidors on articleproveidorserie.Id_ArticleProveidor equals articleproveidors.Id_ArticleProveidor
                                     where serie.RowState != DataRowState.Deleted && articleproveidorserie.RowState != DataRowState.Deleted && articleproveidors.RowState != DataRowState.Deleted && articleproveidors.Id_Proveidor == _editingRow.Id_Proveidor
                                     select serie).CopyToDataTable();
                        searchingControlSerie.Owner = this;
                        searchingControlSerie.RowBinding = _editingRow;
                        DataSet ds = new DataSet();
                        ds.Merge(Serie.Select());
                        // The copied rows are merged into a new DataSet whose first table is named
                        // Series before the lookup receives it.
                        ds.Tables[0].TableName = "Series";
                        searchingControlSerie.BrowseDataSet = ds;
                        searchingControlSerie.ReBinding();

                        // _gestorProveidors is read by the series and colour handlers through its
                        // ProveidorsGrupsColors table.
                        _gestorProveidors.fillProveidorSenseImatge(_editingRow.Id_Proveidor);
                        searchingControlSerie.IsEnabled = true;
                    }
                    else
                    {
                        // A supplier without series cannot form a table, so file choice and Accept
                        // are disabled.
                        System.Windows.MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_ArticlesTaulesPreus_7, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        TxtRuta.IsEnabled = false;
                        btnBrowse.IsEnabled = false;
                        BtAcceptar.IsEnabled = false;
                    }
                }
                _count = 0;
            }
        }

        /// <summary>
        /// Second link in the cascade. It offers the supplier's colour groups that have no table
        /// yet for this supplier and series, and then clears any earlier colour and base choices.
        /// </summary>
        private void searchingControlSerie_ValueChanged(SearchingControl sender, System.EventArgs e)
        {
            if (_editingRow.Id_Serie > 0)
            {
                // With no colour groups for the supplier, a message is shown and nothing is
                // rebound.
                if (_gestorProveidors.DataSet.ProveidorsGrupsColors.Count > 0)
                {
                    _gestorGrupColors.fillAllGrupColors();
                    if(_gestorGrupColors.Loaded)
                    { 
                    // Anonymous types with the same member names and types compare member by
                    // member. A group is therefore excluded when a non-deleted table already has
                    // the same group, supplier and series: with a table for group 5 already
                    // present, group 5 is left out.
                    var grupcolors = (from grupcolor in _gestorGrupColors.DataSet.GrupColors.Cast<DSGrupColors.GrupColorsRow>()
                                      join proveidorgrup in _gestorProveidors.DataSet.ProveidorsGrupsColors on grupcolor.Id_GrupColors equals proveidorgrup.Id_GrupColors
                                      where grupcolor.RowState != DataRowState.Deleted && proveidorgrup.RowState != DataRowState.Deleted && !_gestorArticles.DataSet.Taules.Where(taula => taula.RowState != DataRowState.Deleted).Select(taula => new { taula.Id_GrupColors, taula.Id_Proveidor, taula.Id_Serie }).Contains(new { Id_GrupColors = grupcolor.Id_GrupColors, Id_Proveidor = _editingRow.Id_Proveidor, Id_Serie = _editingRow.Id_Serie })
                                      select grupcolor).ToArray();
                    DataSet ds = new DataSet();
                    // When every group is already taken, the colour lookup, path and browse keep
                    // their previous state.
                    if (grupcolors.Length != 0)
                    {
                        ds.Merge(grupcolors);
                        searchingControlColor.Owner = this;
                        searchingControlColor.RowBinding = _editingRow;
                        searchingControlColor.BrowseDataSet = ds;
                        searchingControlColor.ReBinding();
                        searchingControlColor.IsEnabled = true;
                        TxtRuta.IsEnabled = true;
                        btnBrowse.IsEnabled = true;
                    }
                       
                    // Esborro Valor en camp Id_GrupColors
                    _editingRow["Id_GrupColors"] = DBNull.Value;
                    // Ens assegurem que no té cap valor mostrat en aquell moment del cercador
                    searchingControlColor.txtNoms.Text = "";
                    // The row's colour and base-group keys are cleared even when no group was
                    // offered, so a series change always voids earlier choices.
                    searchingControlColor.SelectedItem = null;
                    // Esborro Valor en camp Id_GrupColorBase
                    _editingRow["Id_GrupColorBase"] = DBNull.Value;
                    // Ens assegurem que no té cap valor mostrat en aquell moment del cercador
                    searchingControlGrupColorPare.txtNoms.Text = "";
                        // Selection is cleared and the lookup disabled only when the base-group
                        // lookup already has a data source.
                        if (searchingControlGrupColorPare.BrowseDataSet.Tables.Count != 0)
                        {
                            searchingControlGrupColorPare.SelectedItem = null;
                            searchingControlGrupColorPare.IsEnabled = false;
                        }
                    }
                }
                else
                    System.Windows.MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_ArticlesTaulesPreus_8, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        /// <summary>
        /// Third link in the cascade. The base-group lookup is filled with the supplier's groups
        /// that already have their own table with no base group, for the selected supplier and
        /// series.
        /// </summary>
        private void searchingControlColor_ValueChanged(SearchingControl sender, System.EventArgs e)
        {
            // The unboxing casts need SelectedItem to hold exactly a long for the supplier and an
            // int for the series. Otherwise they throw InvalidCastException.
            var grupcolors = (from grupcolor in _gestorGrupColors.DataSet.GrupColors.Cast<DSGrupColors.GrupColorsRow>()
                              join proveidorgrup in _gestorProveidors.DataSet.ProveidorsGrupsColors on grupcolor.Id_GrupColors equals proveidorgrup.Id_GrupColors
                              where grupcolor.RowState != DataRowState.Deleted && proveidorgrup.RowState != DataRowState.Deleted && _gestorArticles.DataSet.Taules.Where(taula => taula.RowState != DataRowState.Deleted && taula.IsId_GrupColorBaseNull() && taula.Id_Proveidor == (long)(searchingControlProveidor.SelectedItem) && taula.Id_Serie == (int)(searchingControlSerie.SelectedItem)).Select(taula => taula.Id_GrupColors).Contains(grupcolor.Id_GrupColors)
                              select grupcolor).ToArray();
            // With no candidate base group, the base lookup keeps its previous state and stays as
            // it was.
            if (grupcolors.Length != 0)
            {
                DataSet ds = new DataSet();
                ds.Merge(grupcolors);
                searchingControlGrupColorPare.Owner = this;
                searchingControlGrupColorPare.RowBinding = _editingRow;
                searchingControlGrupColorPare.BrowseDataSet = ds;
                searchingControlGrupColorPare.ReBinding();
                searchingControlGrupColorPare.IsEnabled = true;
            }
        }

        /// <summary>
        /// A positive base group means the table takes its prices from that group plus a
        /// differential, so the Excel path is turned off. Otherwise the differential goes back to 0
        /// and the path can be typed again.
        /// </summary>
        private void searchingControlGrupColorPare_ValueChanged(SearchingControl sender, System.EventArgs e)
        {
            // The cast also needs SelectedItem to be a boxed int, so null throws
            // InvalidCastException here.
            if ((int)(searchingControlGrupColorPare.SelectedItem) > 0)
            {
                TxtDiferencial.IsEnabled = true;
                TxtRuta.IsEnabled = false;
                btnBrowse.IsEnabled = false;
            }
            else
            {
                TxtDiferencial.Value = 0;
                TxtDiferencial.IsEnabled = false;
                TxtRuta.IsEnabled = true;
            }
        }

        /// <summary>
        /// Does nothing while a job is running. _arguments has to be set before RunWorkerAsync
        /// because DoWork chooses its branch from it.
        /// </summary>
        private void ModificarTaulaPreus()
        {
            if (!_backgroundWorker.IsBusy)
            {
                _arguments = "Modifing Table";
                busyIndicator.IsBusy = true;
                busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.modificando_tabla_de_precios;
                _backgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Same guard and order as ModificarTaulaPreus, for the flat-amount branch.
        /// </summary>
        private void ModificarTaulaPreusFixe()
        {
            if (!_backgroundWorker.IsBusy)
            {
                _arguments = "Modifing Table Fixe";
                busyIndicator.IsBusy = true;
                busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.modificando_tabla_de_precios;
                _backgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs synchronously on the UI thread, walking the same row × column grid as DoWork.
        /// RejectChanges brings each single matching cell back to the values of its last
        /// AcceptChanges, so a price raised from 20 to 22 in this session returns to 20.
        /// </summary>
        private void CancelarTaulaPreus()
        {
            // Checks for any non-deleted Taules row at all, not specifically for this table.
            if (_gestorArticles.DataSet.Taules.Where(t => t.RowState != DataRowState.Deleted).Count() > 0)
            {
                DSFamiliesArticles.TaulesValorsTarifesRow[] rowValorsTarifes = null;
                DSFamiliesArticles.TaulesFilesRow[] RowsFiles = _gestorArticles.DataSet.TaulesFiles.Cast<DSFamiliesArticles.TaulesFilesRow>()
                                                   .Where(fila => fila.RowState != DataRowState.Deleted &&
                                                                  fila.Id_Taula == _editingRow.Id_Taula).ToArray();
                foreach (DSFamiliesArticles.TaulesFilesRow RowFiles in RowsFiles)
                {
                    DSFamiliesArticles.TaulesColumnesRow[] RowsColumns = _gestorArticles.DataSet.TaulesColumnes.Cast<DSFamiliesArticles.TaulesColumnesRow>()
                                                                        .Where(fila => fila.RowState != DataRowState.Deleted &&
                                                                                        fila.Id_Taula == _editingRow.Id_Taula).ToArray();
                    foreach (DSFamiliesArticles.TaulesColumnesRow RowColumns in RowsColumns)
                    {
                        rowValorsTarifes = _gestorArticles.DataSet.TaulesValorsTarifes.Cast<DSFamiliesArticles.TaulesValorsTarifesRow>()
                                            .Where(row => row.RowState != DataRowState.Deleted &&
                                                            row.Id_Fila == RowFiles.Id_Fila &&
                                                            row.Id_Columna == RowColumns.Id_Columna &&
                                                            row.Id_Tarifa == _editingRow.Id_Tarifa).ToArray();
                        // A missing or duplicated cell is skipped, exactly as in the increase
                        // walk.
                        if (rowValorsTarifes.Length == 1)
                            rowValorsTarifes[0].RejectChanges();
                    }
                }
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Releases the gestors and the worker, then forces a garbage collection.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.Collect();
        }

        private bool disposed = false;

        /// <summary>
        /// Guarded by disposed, so repeated calls do nothing. It releases the gestors, including
        /// the caller's _gestorArticles, drops the row reference and detaches the handlers.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                    if (_gestorProveidors != null)
                        _gestorProveidors.Dispose();
                    if( _gestorSeries != null)
                        _gestorSeries.Dispose();
                    if(_gestorGrupColors != null)
                        _gestorGrupColors.Dispose();
                    if (_gestorTarifes != null)
                        _gestorTarifes.Dispose();
                    if(_gestorArticles != null)
                        _gestorArticles.Dispose();
                    if (_editingRow != null)
                        _editingRow = null;
                    if(_backgroundWorker != null)
                        _backgroundWorker.Dispose();

                    // The handlers are removed after the worker is disposed. This reads no state
                    // the disposal changes, since removal works on the delegate lists only.
                    _backgroundWorker.DoWork -= new DoWorkEventHandler(_backgroundWorker_DoWork);
                    _backgroundWorker.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);
                    // The controls exist only when InitializeComponent ran, which is not the case
                    // when the constructor received a null row.
                    if (searchingControlProveidor != null)
                    {
                        searchingControlProveidor.ValueChanged -= new TelleZo.Controls.SearchingControl.ValueChangedEventHandler(searchingControlProveidor_ValueChanged);
                        searchingControlSerie.ValueChanged -= new TelleZo.Controls.SearchingControl.ValueChangedEventHandler(searchingControlSerie_ValueChanged);
                        searchingControlColor.ValueChanged -= new TelleZo.Controls.SearchingControl.ValueChangedEventHandler(searchingControlColor_ValueChanged);
                        searchingControlGrupColorPare.ValueChanged -= new TelleZo.Controls.SearchingControl.ValueChangedEventHandler(searchingControlGrupColorPare_ValueChanged);
                        BtAcceptar.Click -= new RoutedEventHandler(BtAcceptar_Click);
                        BtAplicar.Click -= new RoutedEventHandler(BtAplicar_Click);
                        BtAplicarFixe.Click -= new RoutedEventHandler(BtAplicarFixe_Click);
                        BtCancelar.Click -= new RoutedEventHandler(BtCancelar_Click);
                        btnBrowse.Click -= new RoutedEventHandler(btnBrowse_Click);
                    }
                }
                
                // Note disposing has been done.
            }
            // Set outside the check, so the flag is true after the first call whatever the
            // disposing argument was.
            disposed = true;
        }
        #endregion
    }
}
