/*
 * A WPF user control that lists color records in a Telerik grid and does its loading and deleting
 * on a BackgroundWorker. The constructor builds the grid columns and wires the handlers. Loaded,
 * Add and clearing the search set _arguments to "Loading" and start the worker, while a confirmed
 * delete sets it to "Deleting". DoWork refills _gestorColors, or checks whether any provider
 * relation uses the color before it deletes and saves it. RunWorkerCompleted then either reruns
 * Search or binds a fresh copy of the non-deleted rows. A new run starts only when the worker is
 * idle, and _arguments, RowColor and _saved are shared between the UI thread and the worker.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls;

namespace TelleZo.Llistats.Colors
{
    /// <summary>
    /// Interaction logic for LlistatColors.xaml
    /// </summary>
    public partial class LlistatColors : UserControl
    {
        /// <summary>
        /// Holds the full color dataset refilled by the worker, and both the unfiltered grid view
        /// and Search read their rows from it.
        /// </summary>
        private Sys.CoreGestor.BLL.Colors.color _gestorColors = new Sys.CoreGestor.BLL.Colors.color();
        private Sys.CoreGestor.BLL.Colors.color _gestorAux = new Sys.CoreGestor.BLL.Colors.color();
        /// <summary>
        /// Set by the host, then handed to the editors and used by BtSortir_Click to close this
        /// document.
        /// </summary>
        public Telerik.Windows.Controls.RadPaneGroup RadPaneGroup;
        /// <summary>
        /// Captured on the UI thread by edit and delete from the grid selection, then read by
        /// DoWork in "Deleting" mode for its Id_Color.
        /// </summary>
        private Sys.CoreGestor.DAL.Colors.DSColors.ColorsRow RowColor;
        /// <summary>
        /// Written only by the deleting branch of DoWork, and RunWorkerCompleted refreshes the grid
        /// after a deletion only when it is true.
        /// </summary>
        private bool _saved = false;

        /// <summary>
        /// Mode string set right before each RunWorkerAsync and read by both worker handlers; a
        /// value other than "Loading" or "Deleting" makes DoWork do nothing.
        /// </summary>
        private string _arguments;
        private System.ComponentModel.BackgroundWorker _backgroundWorker = new System.ComponentModel.BackgroundWorker();

        public LlistatColors()
        {
            InitializeComponent();

            Loaded += new RoutedEventHandler(this.LlistatColors_Loaded);
            _backgroundWorker.DoWork += new System.ComponentModel.DoWorkEventHandler(_backgroundWorker_DoWork);
            _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;
            // Keeps the edit and delete buttons in step with the number of rows the grid shows.
            RadGridColors.Items.CollectionChanged += Items_CollectionChanged;

            //Funcions
            InicialitzarColors();
        }

        /// <summary>
        /// Runs off the UI thread, so it never touches controls directly and sends warnings through
        /// Dispatcher.BeginInvoke.
        /// </summary>
        void _backgroundWorker_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            if (_arguments == "Loading")
                _gestorColors.fillAllColor();
            else if (_arguments == "Deleting")
            {
                // A separate provider manager loads the relation rows for the selected color id
                // only.
                Sys.CoreGestor.BLL.Proveidors.Proveidor _gestorProveidor = new Sys.CoreGestor.BLL.Proveidors.Proveidor();
                _gestorProveidor.fillColor(RowColor.Id_Color);

                // Counts relation rows that are not marked Deleted and point at this color; if two
                // providers use it, the count is 2 and the delete is refused with a warning.
                var countProveidorsIdColor = _gestorProveidor.DataSet.RelacioGrupColorProveidorColor.
                                                Cast<Sys.CoreGestor.DAL.Entitats.DSEntitats.RelacioGrupColorProveidorColorRow>().
                                                Where(rowCol => rowCol.RowState != System.Data.DataRowState.Deleted &&
                                                rowCol.Id_Color == RowColor.Id_Color).Count();

                if (countProveidorsIdColor == 0)
                {
                    // A dedicated manager filled with just this color, so the Delete and Save
                    // touch only that row and leave _gestorColors alone.
                    Sys.CoreGestor.BLL.Colors.color _gestorEliminarColor = new Sys.CoreGestor.BLL.Colors.color();
                    _gestorEliminarColor.fillColor(RowColor.Id_Color);
                    _gestorEliminarColor.FilaColor.Delete();

                    this._saved = _gestorEliminarColor.Save();

                    // On a successful save the full list is reloaded, so _gestorColors no longer
                    // holds the removed color.
                    if (_saved)
                        _gestorColors.fillAllColor();
                    else
                    {
                        Dispatcher.BeginInvoke(() =>
                        {
                            TelleZo.Controls.Notificacio _notificacio = new TelleZo.Controls.Notificacio(TelleZo.Controls.Notificacio.TipusMissatge.Advertencia
                                , TelleZo.Resources.idiomas.idiomas.mb_llistatcolors_1, TelleZo.Resources.idiomas.idiomas.mb_llistatcolors_4, Application.Current.MainWindow, "");
                            _notificacio.ShowDialog();
                            _notificacio.Dispose();
                        }, System.Windows.Threading.DispatcherPriority.Normal);
                    }
                    _gestorEliminarColor.Dispose();
                }
                else
                {
                    Dispatcher.BeginInvoke(() =>
                    {
                        TelleZo.Controls.Notificacio _notificacio = new TelleZo.Controls.Notificacio(TelleZo.Controls.Notificacio.TipusMissatge.Advertencia
                            , TelleZo.Resources.idiomas.idiomas.mb_llistatcolors_2, TelleZo.Resources.idiomas.idiomas.mb_llistatcolors_4, Application.Current.MainWindow, "");
                        _notificacio.ShowDialog();
                        _notificacio.Dispose();
                    }, System.Windows.Threading.DispatcherPriority.Normal);
                }

                _gestorProveidor.Dispose();
            }
        }

        /// <summary>
        /// Raised on the thread that called RunWorkerAsync, which here is always a UI event
        /// handler, so it can update controls.
        /// </summary>
        void _backgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // An exception thrown in DoWork arrives here as e.Error, and only its message is
            // shown.
            if (e.Error != null)
                MessageBox.Show(e.Error.Message);
            else if (_arguments == "Loading" || (_arguments == "Deleting" && _saved))
            {
                // The search row gets a height above zero only once BtnBuscar opens it, so a
                // reload keeps the active filter instead of showing every color.
                if (txtSearchText.Text.Length > 0 && RowBuscar.Height.Value > 0)
                {
                    Search();
                }
                else
                {
                    // Rows marked Deleted are skipped, and Merge copies the rest into a new
                    // DSColors that the grid binds to.
                    var colors = _gestorColors.DataSet.Colors.Where(color => color.RowState != System.Data.DataRowState.Deleted).ToArray();
                    using (var dsColors = new Sys.CoreGestor.DAL.Colors.DSColors())
                    {
                        dsColors.Merge(colors);
                        RadGridColors.DataContext = dsColors;
                        RadGridColors.ItemsSource = dsColors.Colors;
                        RadGridColors.Rebind();
                    }
                }
            }
            // Cleared on every path, including the error path, so the control never stays locked.
            busyIndicator.IsBusy = false;
        }

        private void LlistatColors_Loaded(object sender, RoutedEventArgs e)
        {
            // If the worker is already running, this load is dropped rather than queued.
            if (!_backgroundWorker.IsBusy)
            {
                _arguments = "Loading";
                busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_colores;
                busyIndicator.IsBusy = true;
                _backgroundWorker.RunWorkerAsync();
            }
        }

        void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Both buttons are enabled only while the grid shows at least one item, so a search
            // with no match disables them.
            BtnEditar.IsEnabled = BtnEliminar.IsEnabled = RadGridColors.Items.Count > 0;
        }
        private void RadGridColors_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            BtnEditar_Click(sender, e);
        }

        #region Barra Comandos Nou|Editar|Eliminar|Exportar
        private void BtnAfegir_Click(object sender, RoutedEventArgs e)
        {
            // An id of -1 opens the editor for a new color, with its delete button turned off.
            TelleZo.Editors.Colors.Colors _editorsColors = new TelleZo.Editors.Colors.Colors(-1);
            _editorsColors.BtEliminar.IsEnabled = false;
            _editorsColors.RadPaneGroup = this.RadPaneGroup;
            _editorsColors.NouColor(_editorsColors);

            // A reload starts right after the editor is opened, but only if the worker is idle.
            if (!_backgroundWorker.IsBusy)
            {
                _arguments = "Loading";
                busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_colores;
                busyIndicator.IsBusy = true;
                _backgroundWorker.RunWorkerAsync();
            }
        }
        private void BtnEditar_Click(object sender, RoutedEventArgs e)
        {
            if (this.RadGridColors.SelectedItem != null)
            {
                // The cast relies on the grid being bound to DSColors rows, as RunWorkerCompleted
                // and Search set it up.
                RowColor = (Sys.CoreGestor.DAL.Colors.DSColors.ColorsRow)this.RadGridColors.SelectedItem;
                TelleZo.Editors.Colors.Colors _editorsColors = new TelleZo.Editors.Colors.Colors(RowColor.Id_Color);
                // The editor is shown only if it reports that it loaded the color.
                if (_editorsColors.EstaCarregat)
                {
                    _editorsColors.BtEliminar.IsEnabled = true;
                    _editorsColors.EditarColor(_editorsColors, RadPaneGroup, RowColor.Nom);
                }
                RadGridColors.Rebind();

            }

        }
        private void BtnEliminar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridColors.SelectedItem != null)
            {
                RowColor = (Sys.CoreGestor.DAL.Colors.DSColors.ColorsRow)RadGridColors.SelectedItem;
                // Deletion proceeds only on an explicit Yes; the name of the selected color is put
                // into the question.
                if (MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_llistatcolors_3 + RowColor.Nom + "?"
                                    + Strings.Chr(13) + Strings.Chr(10) + TelleZo.Resources.idiomas.idiomas.mb_el_proceso_no_se_puede_revertir,
                                    TelleZo.Resources.idiomas.idiomas.mb_eliminacion_registro, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {


                    // If the worker is busy, a confirmed deletion does not run.
                    if (!_backgroundWorker.IsBusy)
                    {
                        _arguments = "Deleting";
                        busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.eliminando_color;
                        busyIndicator.IsBusy = true;
                        _backgroundWorker.RunWorkerAsync();
                    }
                }
            }

        }
        #endregion
        private void BtnBuscar_Click(object sender, RoutedEventArgs e)
        {
            // Giving the search row a height of 35 makes RowBuscar.Height positive, which
            // RunWorkerCompleted checks before it reapplies the search.
            RowBuscar.Height = new GridLength(35);
            txtSearchText.Focus();
        }
        /// <summary>
        /// Filters the non-deleted rows of _gestorColors with HasColumnsMatches and binds a new
        /// DSColors holding the matches. If the dataset has no rows at all, it returns and leaves
        /// the grid as it is.
        /// </summary>
        private void Search()
        {
            if (_gestorColors.DataSet.Colors.Rows.Count > 0)
            {
                var filteredColors = _gestorColors.DataSet.Colors.Cast<Sys.CoreGestor.DAL.Colors.DSColors.ColorsRow>().Where(row => row.RowState != System.Data.DataRowState.Deleted && HasColumnsMatches(row));

                // The query runs once here to count matches and again below to build the array,
                // and each pass evaluates HasColumnsMatches for every row.
                var countColors = filteredColors.Count();
                if (countColors > 0)
                {
                    var colors = _gestorColors.DataSet.Colors.Cast<Sys.CoreGestor.DAL.Colors.DSColors.ColorsRow>().Where(row => row.RowState != System.Data.DataRowState.Deleted && HasColumnsMatches(row)).ToArray();

                    Sys.CoreGestor.DAL.Colors.DSColors _dsColor = new Sys.CoreGestor.DAL.Colors.DSColors();
                    _dsColor.Merge(colors);

                    RadGridColors.DataContext = _dsColor;
                    RadGridColors.ItemsSource = _dsColor.Colors;
                    RadGridColors.Rebind();
                }
                else
                {
                    // With no matching rows the grid is unbound, which empties Items and disables
                    // edit and delete.
                    RadGridColors.DataContext = null;
                    RadGridColors.ItemsSource = null;
                    RadGridColors.Rebind();
                }
            }
        }
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // The search text is emptied first, so the completion handler binds the full list
            // instead of filtering.
            txtSearchText.Text = "";

            if (!_backgroundWorker.IsBusy)
            {
                _arguments = "Loading";
                busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_colores;
                busyIndicator.IsBusy = true;
                _backgroundWorker.RunWorkerAsync();
            }
        }
        private void BtnExportar_Click(object sender, RoutedEventArgs e)
        {
            // Setting the pager size to 0 turns off paging so the export covers all rows, not just
            // the current page; the old size is restored afterwards.
            var pageSize = radDataPager1.PageSize;
            radDataPager1.PageSize = 0;
            LlistatBase.Instance.ExportToExcelAction(RadGridColors);
            radDataPager1.PageSize = pageSize;
        }
        #region Barra Comandos Sortir
        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            Functions.TancarDocument(RadPaneGroup, "Colors", "Home");
        }
        #endregion

        private void Text_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys accepted by neither helper are marked handled, so they never reach the search
            // box.
            if (!TelleZo.Resources.Helpers.IsValidKey(e) && !TelleZo.Resources.Helpers.IsValidLetterKey(e))
                e.Handled = true;
        }
        private void Text_KeyUp(object sender, KeyEventArgs e)
        {
            // Every key release reruns Search, so the grid filter follows the text as it is typed.
            Search();
        }

        /// <summary>
        /// Builds the four grid columns in code with auto generation off. Their UniqueName values
        /// are the table column names that HasColumnsMatches searches, and the hidden id column is
        /// searched too.
        /// </summary>
        private void InicialitzarColors()
        {
            RadGridColors.Columns.Clear();
            RadGridColors.AutoGenerateColumns = false;


            Telerik.Windows.Controls.GridViewDataColumn colIdColor = new Telerik.Windows.Controls.GridViewDataColumn();
            colIdColor.Header = TelleZo.Resources.idiomas.idiomas.id_color;
            colIdColor.UniqueName = "Id_Color";
            // The "[Id_Color]" indexer path reads the value straight from the bound data row by
            // column name.
            colIdColor.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Id_Color]"));
            colIdColor.IsReadOnly = true;
            colIdColor.Width = new Telerik.Windows.Controls.GridViewLength(100, Telerik.Windows.Controls.GridViewLengthUnitType.Star);
            colIdColor.IsVisible = false;

            Telerik.Windows.Controls.GridViewDataColumn colNomColor = new Telerik.Windows.Controls.GridViewDataColumn();
            colNomColor.Header = TelleZo.Resources.idiomas.idiomas.Nombre;
            colNomColor.UniqueName = "Nom";
            colNomColor.Width = new Telerik.Windows.Controls.GridViewLength(100, Telerik.Windows.Controls.GridViewLengthUnitType.Star);
            colNomColor.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Nom]"));

            Telerik.Windows.Controls.GridViewDataColumn colDescColor = new Telerik.Windows.Controls.GridViewDataColumn();
            colDescColor.Header = TelleZo.Resources.idiomas.idiomas.descripcion;
            colDescColor.UniqueName = "Descripcio";
            colDescColor.Width = new Telerik.Windows.Controls.GridViewLength(100, Telerik.Windows.Controls.GridViewLengthUnitType.Star);
            colDescColor.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Descripcio]"));

            Telerik.Windows.Controls.GridViewDataColumn colRgb = new Telerik.Windows.Controls.GridViewDataColumn();
            colRgb.Header = TelleZo.Resources.idiomas.idiomas.color;
            // HasColumnsMatches skips any column whose UniqueName is not a column of the row's
            // table.
            colRgb.UniqueName = "RGB2";
            colRgb.Width = new Telerik.Windows.Controls.GridViewLength(100, Telerik.Windows.Controls.GridViewLengthUnitType.Star);

            Style cellStyle = new Style(typeof(Telerik.Windows.Controls.GridView.GridViewCell));
            // Each cell's background is bound to the row's RGB value, so the column shows the
            // color itself rather than text.
            cellStyle.Setters.Add(new Setter(Telerik.Windows.Controls.GridView.GridViewCell.BackgroundProperty, new System.Windows.Data.Binding("[RGB]")));
            colRgb.CellStyle = cellStyle;

            RadGridColors.Columns.Add(colIdColor);
            RadGridColors.Columns.Add(colNomColor);
            RadGridColors.Columns.Add(colDescColor);
            RadGridColors.Columns.Add(colRgb);
        }
        /// <summary>
        /// Returns true for every row when the trimmed search text is empty. Otherwise it builds a
        /// regex from the trimmed, upper-cased text and tests the upper-cased value of each grid
        /// column that exists in the table, stopping at the first match. For example, " red "
        /// becomes "RED", and a Nom of "Dark red" is tested as "DARK RED".
        /// </summary>
        private bool HasColumnsMatches(System.Data.DataRow row)
        {
            bool hasColumnsMatches = false;

            if (txtSearchText.Text.Trim().Length == 0)
                return true;

            System.Text.RegularExpressions.Regex regEx = Functions.SearchRegex(txtSearchText.Text.Trim().ToUpper());



            foreach (Telerik.Windows.Controls.GridViewColumn column in RadGridColors.Columns)
            {
                if (column.UniqueName != null)
                {
                    if (column.UniqueName.Length > 0)
                    {
                        if (row.Table.Columns.Contains(column.UniqueName))
                        {
                            if (row.Table.Columns.Contains(column.UniqueName))
                            {
                                if (regEx.IsMatch(row[column.UniqueName].ToString().ToUpper()))
                                {
                                    hasColumnsMatches = true;
                                    break;
                                }
                            }
                        }
                    
                    }
                }
            }

            return hasColumnsMatches;
        }
    }
}
