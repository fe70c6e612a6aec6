/*
 * A WPF user control that lists banks in a Telerik grid, loads them off the UI thread, filters
 * them by typed search text, and deletes them or opens them in an entity editor. One
 * BackgroundWorker does both loading and deleting. The shared string field arguments tells DoWork
 * and RunWorkerCompleted which job is running, and RowBanc holds the row being deleted or edited.
 * Each run refills gestorBancs, and the completion handler copies its non-deleted rows into a
 * fresh DSEntitats that the grid binds to, either directly or through Search. Editing uses a
 * separate STA thread that at once hands its work back to the dispatcher.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using Telerik.Windows.Controls;
using TelleZo.Layout;
using System.ComponentModel;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Data;
using System.Data;
using TelleZo.Resources.idiomas;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.BLL.Articles;
using System.Text.RegularExpressions;
using System.Windows.Threading;
using System.Threading;
using TelleZo.Editors.Articles;
using Microsoft.VisualBasic;
using System.Collections.Specialized;
using TelleZo.Editors.Entitats;

namespace TelleZo.Llistats.Entitats
{
    public partial class LlistatBancs : UserControl
    {

        #region Atributs privats

        /// <summary>
        /// Pane group that hosts this list; it is passed to the editors opened from here and used
        /// to close documents by name.
        /// </summary>
        public RadPaneGroup RadPaneGroup;
        /// <summary>
        /// Shared bank manager whose DataSet is the source for both the unfiltered grid copy and
        /// Search; it is refilled by each load and after each successful delete.
        /// </summary>
        Sys.CoreGestor.BLL.Bancs.Banc gestorBancs = new Sys.CoreGestor.BLL.Bancs.Banc();
        /// <summary>
        /// Row captured from the grid selection on the UI thread before a delete or edit; the
        /// worker thread and dispatcher lambdas read it later, so it must be set before they start.
        /// </summary>
        DSEntitats.BancsVistaRow RowBanc;
        BackgroundWorker _backgroundWorker = new BackgroundWorker();
        /// <summary>
        /// Holds "Loading", "Deleting" or "Editing"; only the first two drive the worker, and
        /// "Editing" is set without starting it.
        /// </summary>
        string arguments;
        TelleZo.Editors.Entitats.Entitat entitat;
        /// <summary>
        /// Result of the last Save in a delete; RunWorkerCompleted rebuilds the grid after a delete
        /// only when this is true.
        /// </summary>
        bool _saved = false;

        #endregion Atributs privats

        #region Constructor de la classe

        public LlistatBancs()
        {
            InitializeComponent();
            // Builds the grid columns; it must follow InitializeComponent, which creates
            // RadGridBancs.
            InicialitzarBancs();
            RadGridBancs.IsReadOnly = true;
            _backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
            _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);
            // Keeps the edit and delete buttons in step with the number of rows the grid shows.
            RadGridBancs.Items.CollectionChanged += new NotifyCollectionChangedEventHandler(Items_CollectionChanged);
            // The first load waits for Loaded rather than running in the constructor.
            this.Loaded += new RoutedEventHandler(LlistatBancs_Loaded);
        }

        private void LlistatBancs_Loaded(object sender, RoutedEventArgs e)
        {
            // RunWorkerAsync throws InvalidOperationException while the worker is running, and
            // Loaded can fire more than once, so a load already in progress is not restarted.
            if (!_backgroundWorker.IsBusy)
            {
                arguments = "Loading";
                busyIndicator.BusyContent = idiomas.cargando_bancos;
                busyIndicator.IsBusy = true;
                _backgroundWorker.RunWorkerAsync();
            }
        }
        #endregion Constructor de la classe

        #region Methods d'events

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Both buttons are enabled only while the grid shows at least one item; a search with
            // no matches sets ItemsSource to null, the count drops to 0 and both are disabled.
            BtnEditar.IsEnabled = BtnEliminar.IsEnabled = RadGridBancs.Items.Count > 0;
        }

        /// <summary>
        /// Runs on a pool thread, so every message box or document change here is sent to the UI
        /// thread through Dispatcher.BeginInvoke.
        /// </summary>
        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (arguments == "Loading")
            {
                gestorBancs.fillAllBancs();
            }
            else if (arguments == "Deleting")
            {
                using (Sys.CoreGestor.BLL.Bancs.Banc bancsGestor = new Sys.CoreGestor.BLL.Bancs.Banc())
                {
                    Sys.CoreGestor.BLL.Entitats.Entitat entitatsGestor = new Sys.CoreGestor.BLL.Entitats.Entitat();
                    // If fillEntitatBanc leaves entitatsGestor Loaded for this bank's id, the bank
                    // is not deleted and the in-use warning in the else branch is shown.
                    entitatsGestor.fillEntitatBanc(RowBanc.Id_Banc);
                    if (!entitatsGestor.Loaded)
                    {
                        bancsGestor.fillBanc(RowBanc.Id_Banc);
                        if ((bancsGestor.Loaded))
                        {
                            // Delete only marks the row; Save writes the change, and its result is
                            // kept in _saved for the completion handler.
                            bancsGestor.FilaBanc.Delete();
                            _saved = bancsGestor.Save();

                            if (_saved)
                            {
                                // Reloads the shared manager so the completion handler rebuilds
                                // the grid without the deleted bank.
                                gestorBancs.fillAllBancs();
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    // The document name is "Banc" followed by the id, for example
                                    // "Banc42" for Id_Banc 42.
                                    Functions.TancarDocument(RadPaneGroup, "Banc" + RowBanc.Id_Banc, "Bancs"); //Tanquem la finestra oberta del banc eliminat
                                }), DispatcherPriority.Normal, null);
                            }
                            else
                            {
                                this.Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    // A failed Save shows the same warning text as the in-use
                                    // case.
                                    TelleZo.Controls.Notificacio msg = new TelleZo.Controls.Notificacio(Controls.Notificacio.TipusMissatge.Advertencia ,"No se ha podido eliminar el banco " + RowBanc.NomFiscal.ToString() + " se está utilizando en la aplicación.", "Eliminación Registro", Application.Current.MainWindow, "");
                                    msg.ShowDialog();
                                    msg.Dispose();
                                }), DispatcherPriority.Normal, null);
                            }
                        }
                    }
                    else
                    {
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            TelleZo.Controls.Notificacio msg = new TelleZo.Controls.Notificacio(Controls.Notificacio.TipusMissatge.Advertencia,"No se ha podido eliminar el banco " + RowBanc.NomFiscal.ToString() + " se está utilizando en la aplicación.", "Eliminación Registro", Application.Current.MainWindow, "");
                            msg.ShowDialog();
                            msg.Dispose();
                        }), DispatcherPriority.Normal, null);
                    }
                }
            }
        }

        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception thrown in DoWork arrives here as e.Error and is shown instead of
            // refreshing the grid.
            if (e.Error != null)
                MessageBox.Show(e.Error.Message);
            else if (arguments == "Loading" || (arguments == "Deleting" && _saved))
            {
                // With search text present, Search rebuilds the grid with the filter applied;
                // otherwise every non-deleted row is shown.
                if (txtSearchText.Text.Length > 0)
                    Search();
                else
                {
                    // Rows marked Deleted are skipped because reading their column values throws
                    // DeletedRowInaccessibleException.
                    var query =
                    from banc in gestorBancs.DataSet.BancsVista.Cast<DSEntitats.BancsVistaRow>()
                    where banc.RowState != DataRowState.Deleted
                    select banc;
                    DSEntitats newDs = new DSEntitats();
                    newDs.Merge(query.ToArray());
                    // The grid is bound to a separate DSEntitats holding the merged rows, not to
                    // the manager's own table.
                    RadGridBancs.DataContext = newDs;
                    RadGridBancs.ItemsSource = newDs.BancsVista;
                    RadGridBancs.Rebind();
                }
            }
            // Cleared in every case, including an error or a failed delete.
            busyIndicator.IsBusy = false;
        }

        private void BtnAfegir_Click(object sender, RoutedEventArgs e)
        {
            // An id of -1 opens the editor for a new record. The type value 3 is the same one
            // EditBanc uses for banks.
            // Entities like the new one are offered first (GridLevenshtein): a chosen one becomes the
            // new bank, "create new" gives -1 and a new entity; cancelling opens nothing.
            GridLevenshtein similars = new GridLevenshtein();
            similars.Owner = Application.Current.MainWindow;
            similars.ShowDialog();
            if (!similars.GoodClosed) return;
            TelleZo.Editors.Entitats.Entitat NEntitat = new TelleZo.Editors.Entitats.Entitat(-1, similars.Id_Entitat, (int)FunctionsMimezo.TipusEntitat.Banc);
            if (NEntitat.EstaCarregat)
            {
                // For a new record the Eliminar button of the editor is disabled.
                NEntitat.BtEliminar.IsEnabled = false;
                NEntitat.RadPaneGroup = RadPaneGroup;
                NEntitat.NovaEntitat(NEntitat);
            }
        }

        private void BtnEditar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridBancs.SelectedItem != null)
            {
                // Stored for EditBanc, which reads it later on the dispatcher.
                RowBanc = (DSEntitats.BancsVistaRow)RadGridBancs.SelectedItem;
                busyIndicator.BusyContent = idiomas.cargando_comercial + " " + RowBanc.NomFiscal + " ...";
                busyIndicator.IsBusy = true;
                // The worker is not started for editing, so RunWorkerCompleted does not clear the
                // busy indicator; EditBanc clears it.
                arguments = "Editing";
                // EditBanc runs on its own STA thread and hands the editor construction to the
                // dispatcher. IsBackground keeps this thread from holding the process open on exit.
                Thread t = new Thread(EditBanc);
                t.SetApartmentState(ApartmentState.STA);
                t.IsBackground = true;
                t.Start();
            }
        }

        private void BtnEliminar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridBancs.SelectedItem != null)
            {
                RowBanc = (DSEntitats.BancsVistaRow)RadGridBancs.SelectedItem;
                // The prompt is the resource text, the bank name and "?", then a CR LF line break
                // (characters 13 and 10) and the irreversibility notice.
                if (MessageBox.Show(idiomas.mb_llistatbancs_2 + RowBanc.NomFiscal.ToString() + "?" + Strings.Chr(13) + Strings.Chr(10) + idiomas.mb_el_proceso_no_se_puede_revertir, idiomas.mb_eliminacion_registro, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                {
                    // If the worker is already busy, a confirmed delete does nothing.
                    if (!_backgroundWorker.IsBusy)
                    {
                        arguments = "Deleting";
                        busyIndicator.BusyContent = idiomas.eliminando_banco;
                        busyIndicator.IsBusy = true;
                        _backgroundWorker.RunWorkerAsync();
                    }
                }
            }
        }

        private void Search()
        {
            // With an empty manager table the grid keeps its current source unchanged.
            if (gestorBancs.DataSet.BancsVista.Rows.Count > 0)
            {
                // Matches are counted first, then the same query runs again to build the source,
                // so HasColumnsMatches runs twice per row when anything matches.
                int filas = (from row in gestorBancs.DataSet.BancsVista.Cast<DSEntitats.BancsVistaRow>()
                             where (row.RowState != DataRowState.Deleted && HasColumnsMatches(row))
                             select row).Count();
                if (filas > 0)
                {
                    var query =
                   from row in gestorBancs.DataSet.BancsVista.Cast<DSEntitats.BancsVistaRow>()
                   where (row.RowState != DataRowState.Deleted && HasColumnsMatches(row))
                   select row;
                    DSEntitats newDs = new DSEntitats();
                    newDs.Merge(query.ToArray());
                    RadGridBancs.DataContext = newDs;
                    RadGridBancs.ItemsSource = newDs.BancsVista;
                    RadGridBancs.Rebind();
                }
                else
                {
                    // No match clears the grid, and the item count of 0 disables the edit and
                    // delete buttons.
                    RadGridBancs.DataContext = null;
                    RadGridBancs.ItemsSource = null;
                    RadGridBancs.Rebind();
                }
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // The text is cleared first, so after the reload the completion handler shows all rows
            // unfiltered.
            txtSearchText.Text = "";
            if (!_backgroundWorker.IsBusy)
            {
                arguments = "Loading";
                busyIndicator.BusyContent = idiomas.cargando_articulos;
                busyIndicator.IsBusy = true;
                _backgroundWorker.RunWorkerAsync();
            }
        }

        private void BtnExportar_Click(object sender, RoutedEventArgs e)
        {
            // A RadDataPager PageSize of 0 turns paging off, so the export covers every row and
            // not just the current page; the old size is restored afterwards.
            int numberOfPages = radDataPager1.PageSize;
            radDataPager1.PageSize = 0;
            LlistatBase.Instance.ExportToExcelAction(this.RadGridBancs);
            radDataPager1.PageSize = numberOfPages;
        }

        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            // Closes this list's document, named "Bancs", through the shared pane group.
            Functions.TancarDocument(RadPaneGroup, "Bancs", "Home");
        }

        private void Text_KeyDown(object sender, KeyEventArgs e)
        {
            // A key is blocked unless one of the two helper checks accepts it.
            if (!TelleZo.Resources.Helpers.IsValidKey(e) && !TelleZo.Resources.Helpers.IsValidLetterKey(e))
                e.Handled = true;
        }

        private void Text_KeyUp(object sender, KeyEventArgs e)
        {
            // Filters on every key release against the rows already loaded, without reloading from
            // the manager.
            Search();
        }

        private void RadGridBancs_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking anywhere in the grid acts like Editar on the current selection, and
            // does nothing when no row is selected.
            BtnEditar_Click(sender, e);
        }

        private void EditBanc()
        {
            // Creating and opening the editor and clearing the busy indicator go back through the
            // dispatcher, since EditBanc runs off the UI thread.
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                // A new editor is created on each edit and replaces the one held in entitat.
                entitat = new TelleZo.Editors.Entitats.Entitat();
                entitat.Id = RowBanc.Id_Banc;
                entitat.Id_Entitat = RowBanc.Id_Entitat;
                entitat.TipusEntitat = (int)FunctionsMimezo.TipusEntitat.Banc;
                entitat.RadPaneGroup = RadPaneGroup;
                // Deletion is enabled in the editor for an existing bank.
                entitat.BtEliminar.IsEnabled = true;
                entitat.EditarEntitat();
                busyIndicator.IsBusy = false;
            }), DispatcherPriority.Normal, null);
        }

        #endregion Methods d'events

        #region Altres Methods

        private void InicialitzarBancs()
        {

            //Col·lumnes de la grid em les dades
            RadGridBancs.Columns.Clear();
            // With auto-generation off, the grid shows only the seven columns added below.
            RadGridBancs.AutoGenerateColumns = false;
            GridViewDataColumn id_Entitat = new GridViewDataColumn();
            id_Entitat.Header = idiomas.id_entitat;
            id_Entitat.UniqueName = "Id_Entitat";
            id_Entitat.TextAlignment = TextAlignment.Right;
            // Bracketed paths such as "[Id_Entitat]" index the row view by column name.
            id_Entitat.SetBinding(TextBox.TextProperty, new Binding("[Id_Entitat]"));
            // The id columns are hidden but stay in Columns, so HasColumnsMatches still searches
            // them.
            id_Entitat.IsVisible = false;
            GridViewDataColumn id_Banc = new GridViewDataColumn();
            id_Banc.Header = idiomas.id_banc;
            id_Banc.UniqueName = "Id_Banc";
            id_Banc.TextAlignment = TextAlignment.Right;
            id_Banc.SetBinding(TextBox.TextProperty, new Binding("[Id_Banc]"));
            id_Banc.IsVisible = false;
            GridViewDateColumn datInsert = new GridViewDateColumn();
            datInsert.Header = idiomas.fecha_alta;
            datInsert.UniqueName = "DataAlta";
            datInsert.SetBinding(TextBox.TextProperty, new Binding("[DataAlta]"));
            // Dates show day first, for example 05/03/2021 for 5 March.
            datInsert.DataFormatString = "dd/MM/yyyy";
            GridViewDataColumn NIF = new GridViewDataColumn();
            NIF.Header = idiomas.dni_nif_nie;
            NIF.UniqueName = "DNI";
            NIF.TextAlignment = TextAlignment.Right;
            NIF.SetBinding(TextBox.TextProperty, new Binding("[DNI]"));
            GridViewDataColumn nomFiscal = new GridViewDataColumn();
            nomFiscal.Header = idiomas.nombre_fiscal;
            nomFiscal.UniqueName = "NomFiscal";
            nomFiscal.SetBinding(TextBox.TextProperty, new Binding("[NomFiscal]"));
            GridViewDataColumn nomcomercial = new GridViewDataColumn();
            nomcomercial.Header = idiomas.nombre_comercial;
            nomcomercial.UniqueName = "NomComercial";
            nomcomercial.SetBinding(TextBox.TextProperty, new Binding("[NomComercial]"));
            GridViewDataColumn coddeu = new GridViewDataColumn();
            coddeu.Header = idiomas.codigo;
            coddeu.UniqueName = "Codi";
            coddeu.SetBinding(TextBox.TextProperty, new Binding("[Codi]"));

            // The order of adding sets the order in which the columns are shown.
            RadGridBancs.Columns.Add(id_Entitat);
            RadGridBancs.Columns.Add(id_Banc);
            RadGridBancs.Columns.Add(datInsert);
            RadGridBancs.Columns.Add(NIF);
            RadGridBancs.Columns.Add(nomFiscal);
            RadGridBancs.Columns.Add(nomcomercial);
            RadGridBancs.Columns.Add(coddeu);
        }

        /// <summary>
        /// Returns true for any row when the trimmed text is empty. Otherwise it tests each grid
        /// column whose UniqueName also names a column of the row's table, uppercasing the cell
        /// text to match the uppercased pattern. For example, typing "caixa" tests values such as
        /// "BANCO CAIXA" in NomFiscal against the regex built from "CAIXA".
        /// </summary>
        private bool HasColumnsMatches(DataRow row)
        {
            bool matched = false;
            if (txtSearchText.Text.Trim().Length == 0)
                return true;
            Regex reg = Functions.SearchRegex(txtSearchText.Text.Trim().ToUpper());
            foreach (Telerik.Windows.Controls.GridViewColumn column in RadGridBancs.Columns)
            {
                if (column.UniqueName != null && column.UniqueName.Length > 0)
                {
                    // Grid columns with no matching table column are skipped, since the DataRow
                    // indexer throws for an unknown column name.
                    if (row.Table.Columns.Contains(column.UniqueName))
                    {
                        //Search by column
                        if (reg.IsMatch(row[column.UniqueName].ToString().ToUpper()))
                        {
                            // The first matching column is enough, so the loop stops there.
                            matched = true;
                            break;
                        }
                    }
                }
            }
            return matched;
        }

        #endregion Altres Methods
    }
}
