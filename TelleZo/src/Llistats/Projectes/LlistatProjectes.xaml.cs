/*
 * Shows a paged, searchable Telerik grid of projects in a docked pane, from which projects can be
 * added, edited, deleted or exported. The string in _arguments, set just before RunWorkerAsync,
 * picks the branch in both DoWork and RunWorkerCompleted. Each starter checks IsBusy first, so
 * only one operation runs at a time. The full list lives in _gestorProjectes's DataSet. Loading
 * and deleting fill it on the worker thread, while the completion handler and Search read it on
 * the UI thread and bind the grid to a new DSProjectes holding only the rows that are not deleted.
 */
using Sys.CoreGestor.BLL.Projectes;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sys.CoreGestor.DAL.Projectes;
using System.Linq;
using TelleZo.Resources;
using TelleZo.Editors.Projectes;

using System.Collections.Specialized;

using System.Data;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using TelleZo.Layout;
using Telerik.Windows.Controls.GridView;
using System.Windows.Data;
using System.ComponentModel;
using TelleZo.Controls;
using TelleZo.Resources.idiomas;
using System.Text.RegularExpressions;
using ProjectesRow = Sys.CoreGestor.DAL.Projectes.DSProjectes.ProjectesRow;

namespace TelleZo.Llistats.Projectes
{
    /// <summary>
    /// Lógica de interacción para LlistatProjectes.xaml
    /// </summary>
    public partial class LlistatProjectes : UserControl
    {


        #region Declaracion de Variables
        /// <summary>
        /// Pane group that documents are closed from and that is handed to the add and edit
        /// editors.
        /// </summary>
        public RadPaneGroup RadPaneGroup;
        /// <summary>
        /// Row selected when Edit or Delete was clicked, captured before the worker starts because
        /// DoWork and the completion handler read this field rather than the grid's selection.
        /// </summary>
        private ProjectesRow _rowProjecte;
        /// <summary>
        /// Holds every project loaded by fillAllProjectes; Search always filters this full set, not
        /// what the grid currently shows.
        /// </summary>
        private Projecte _gestorProjectes = new Projecte();
        private Editors.Projectes.Projectes _projecte;

        /// <summary>
        /// Single worker shared by load, add, edit and delete; its IsBusy flag is the only guard
        /// against overlapping operations.
        /// </summary>
        private BackgroundWorker _backgroundWorker = new BackgroundWorker();
        /// <summary>
        /// Operation tag, one of "Loading", "Adding", "Editing" or "Deleting"; any other value does
        /// no work and only clears the busy indicator on completion.
        /// </summary>
        private string _arguments = "";
        /// <summary>
        /// Written only by the delete branch; the completion handler refreshes the grid after a
        /// delete only when this is true.
        /// </summary>
        private bool _saved = false;
        #endregion

        /// <summary>
        /// Columns are built before the handlers are attached, and the first load waits for the
        /// Loaded event rather than starting here.
        /// </summary>
        public LlistatProjectes() : base()
        {
            InitializeComponent();
            // A zero height collapses the search row.
            this.RowBuscar.Height = new GridLength(0); InicialitzarProjectes();
            this.RadGridProjectes.IsReadOnly = true;
            // Keeps Edit and Delete enabled only while the grid has items.
            this.RadGridProjectes.Items.CollectionChanged += new NotifyCollectionChangedEventHandler(Items_CollectionChanged);
            this.Loaded += new RoutedEventHandler(this.LlistatProjectes_Loaded);
            this._backgroundWorker.DoWork += new DoWorkEventHandler(this._backgroundWorker_DoWork);
            this._backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this._backgroundWorker_RunWorkerCompleted);

        }



        #region Worker Asincrono

        /// <summary>
        /// Runs off the UI thread. Only "Loading" and "Deleting" do data work here; the editors for
        /// add and edit are built in RunWorkerCompleted, on the UI thread.
        /// </summary>
        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (_arguments == "Loading")
                this._gestorProjectes.fillAllProjectes();
            else if (_arguments == "Adding")
            {
                // A fixed half-second pause; nothing else happens for "Adding" until completion.
                System.Threading.Thread.Sleep(500);
            }
            else if (_arguments == "Editing")
            {
                System.Threading.Thread.Sleep(500);
            }
            else if (_arguments == "Deleting")
            {
                // Row captured by BtnEliminar_Click; the user confirmed once there and is asked
                // again here.
                ProjectesRow projectesRow = this._rowProjecte;
                // Chr(13) and Chr(10) put the irreversibility warning on its own line. Answering
                // No deletes nothing.
                if (MessageBox.Show(idiomas.mb_llistatprojectes_1 + projectesRow.Nom + "?" + Strings.Chr(13) + Strings.Chr(10) + idiomas.mb_el_proceso_no_se_puede_revertir, idiomas.mb_eliminacion_registro, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                {
                    // A separate Projecte loads only this id, so the delete and save do not touch
                    // the list's DataSet, which is refilled below instead.
                    Projecte projecte1 = new Projecte();
                    projecte1.fillProjecte(projectesRow.Id_Projecte);
                    // Delete marks the row, and Save reports whether the change was stored.
                    projecte1.FilaProjecte.Delete();
                    _saved = projecte1.Save();
                    if (_saved)
                    {
                        // Refilled on the worker thread so that the completion handler can rebind
                        // from fresh data.
                        _gestorProjectes.fillAllProjectes();
                        // Closing a pane touches the UI, so it is queued on the Dispatcher. The
                        // key is built from the id: project 42 gives "Projecte42".
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            Functions.TancarDocument(this.RadPaneGroup, "Projecte" + _rowProjecte.Id_Projecte, "Projectes");

                        }), System.Windows.Threading.DispatcherPriority.Normal);


                    }
                    else
                    {
                        // The warning is a window, so it is shown on the UI thread. It appears when
                        // Save returns false, and the grid is then not refreshed (see
                        // RunWorkerCompleted).
                        this.Dispatcher.BeginInvoke(new Action(() =>
                        {
                            Notificacio notificacio = new Notificacio(Notificacio.TipusMissatge.Advertencia, idiomas.mb_llistatprojectes_2, idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                            notificacio.ShowDialog();
                            notificacio.Dispose();
                        }), System.Windows.Threading.DispatcherPriority.Normal);
                    }
                }
            }
        }

        /// <summary>
        /// Raised on the thread that started the worker, so the grid can be bound here. An
        /// exception from DoWork is only shown, and then the busy indicator is cleared.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                MessageBox.Show(e.Error.Message);
            else if (_arguments == "Loading" || (_arguments == "Deleting" && _saved))
            {
                // With search text present, rebinding goes through Search so the filter stays
                // applied after a reload or delete.
                if (txtSearchText.Text.Length > 0)
                    this.Search();
                else
                {
                    // Rows marked Deleted are left out, and the rest are copied into a new
                    // DSProjectes so the grid is bound to its own table.
                    ProjectesRow[] projectesRowArray = ((DSProjectes)_gestorProjectes.DataSet).Projectes.Cast<ProjectesRow>().Where<ProjectesRow>(projecte => projecte.RowState != DataRowState.Deleted).ToArray<ProjectesRow>();
                    using (DSProjectes dsProjectes = new DSProjectes())
                    {
                        // Constraint checks are turned off so that merging a subset of rows is not
                        // refused by the typed set's constraints.
                        dsProjectes.EnforceConstraints = false;
                        dsProjectes.Merge(projectesRowArray);
                        this.RadGridProjectes.DataContext = dsProjectes;
                        this.RadGridProjectes.ItemsSource = (System.Collections.IEnumerable)dsProjectes.Projectes;
                        this.RadGridProjectes.Rebind();
                    }
                }

                
            }
            else if (_arguments == "Adding")
            {
                // Id -1 is what this list passes for a new project; the editor is shown only if
                // EstaCarregat reports that it loaded.
                this._projecte = new Editors.Projectes.Projectes(-1);
                if (this._projecte.EstaCarregat)
                {
                    // Editors opened from this list have their own delete button disabled, and
                    // deleting goes through this list instead.
                    this._projecte.BtEliminar.IsEnabled = false;
                    // NouProjecte adds its pane to the editor's own RadPaneGroup.
                    this._projecte.RadPaneGroup = RadPaneGroup;

                    this._projecte.NouProjecte(this._projecte);
                }
            }
            else if (_arguments == "Editing")
            {
                // Opens the editor for the row captured in BtnEditar_Click and passes it this
                // list's pane group.
                this._projecte = new Editors.Projectes.Projectes(this._rowProjecte.Id_Projecte);
                if (this._projecte.EstaCarregat)
                {
                    this._projecte.BtEliminar.IsEnabled = false;
                    this._projecte.EditarProjecte(this._projecte, RadPaneGroup, this._rowProjecte.Id_Projecte);
                }
            }

            // Reached on every branch, including errors, so the indicator never stays on.
            busyIndicator.IsBusy = false;
        }

        #endregion

        #region Eventos

        /// <summary>
        /// Starts a full load on each Loaded event unless another operation is running.
        /// </summary>
        private void LlistatProjectes_Loaded(object sender, RoutedEventArgs e)
        {
            if (!this._backgroundWorker.IsBusy)
            {
                this.busyIndicator.IsBusy = true;
                this.busyIndicator.BusyContent = (object)idiomas.cargando_proyectos;
                this._arguments = "Loading";
                this._backgroundWorker.RunWorkerAsync();
            }
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // One assignment sets both buttons: enabled at one or more items, disabled at zero.
            this.BtnEditar.IsEnabled = this.BtnEliminar.IsEnabled = this.RadGridProjectes.Items.Count > 0;
        }

        /// <summary>
        /// A double-click follows the same path as the Edit button and does nothing when no row is
        /// selected.
        /// </summary>
        private void RadGridProjectes_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            this.BtnEditar_Click(sender, e);
        }

        private void BtnAfegir_Click(object sender, RoutedEventArgs e)
        {
            if (!this._backgroundWorker.IsBusy)
            {
                this.busyIndicator.IsBusy = true;
                this._arguments = "Adding";
                this.busyIndicator.BusyContent = (object)idiomas.creando_proyecto;
                this._backgroundWorker.RunWorkerAsync();
            }
        }

        private void BtnEditar_Click(object sender, RoutedEventArgs e)
        {
            // The grid's source is the typed table enumerated as rows, so the selected item is
            // cast straight to ProjectesRow; with no selection both values are null.
            Sys.CoreGestor.DAL.Projectes.DSProjectes.ProjectesRow rowProjecte = (Sys.CoreGestor.DAL.Projectes.DSProjectes.ProjectesRow)this.RadGridProjectes.SelectedItem;
            if (this.RadGridProjectes.SelectedItem != null && rowProjecte != null)
            {
                // Stored even if the worker is busy, in which case no editor opens.
                this._rowProjecte = rowProjecte;
                if (!this._backgroundWorker.IsBusy)
                {
                    this.busyIndicator.IsBusy = true;
                    this._arguments = "Editing";
                    this.busyIndicator.BusyContent = (object)idiomas.cargando_proyecto;
                    this._backgroundWorker.RunWorkerAsync();
                }
            }
        }

        private void BtnEliminar_Click(object sender, RoutedEventArgs e)
        {
            ProjectesRow rowProjecte = (ProjectesRow)this.RadGridProjectes.SelectedItem;
            if (this.RadGridProjectes.SelectedItem != null && rowProjecte != null)
            {
                this._rowProjecte = rowProjecte;
                // Asks on the UI thread before starting; the worker then asks a second time, with
                // the warning that the deletion is final.
                if (MessageBox.Show(idiomas.eliminar_proyecto + this._rowProjecte.Nom + "?", idiomas.mb_confirmacion, MessageBoxButton.YesNo) == MessageBoxResult.Yes && !this._backgroundWorker.IsBusy)
                {
                    this.busyIndicator.IsBusy = true;
                    this._arguments = "Deleting";
                    this.busyIndicator.BusyContent = (object)idiomas.eliminando_proyecto;
                    this._backgroundWorker.RunWorkerAsync();
                }
            }
        }

        /// <summary>
        /// Filters the full loaded set on each call, so the result can widen as well as narrow.
        /// With zero loaded rows the grid is left as it is; when nothing matches, the grid is
        /// unbound and shows empty.
        /// </summary>
        private void Search()
        {
            if (((DSProjectes)this._gestorProjectes.DataSet).Projectes.Rows.Count > 0)
            {
                // The same filter is run twice, once to test for a match and once to collect the
                // rows.
                if (((DSProjectes)_gestorProjectes.DataSet).Projectes.Cast<ProjectesRow>().Where(row => row.RowState != DataRowState.Deleted && HasColumnsMatches(row)).Count() > 0)
                {
                    ProjectesRow[] projectesRowArray = ((DSProjectes)_gestorProjectes.DataSet).Projectes.Cast<ProjectesRow>().Where(row => row.RowState != DataRowState.Deleted && HasColumnsMatches(row)).ToArray<ProjectesRow>();
                    DSProjectes dsProjectes = new DSProjectes();
                    dsProjectes.Merge(projectesRowArray);
                    this.RadGridProjectes.DataContext = dsProjectes;
                    this.RadGridProjectes.ItemsSource = (System.Collections.IEnumerable)dsProjectes.Projectes;
                    this.RadGridProjectes.Rebind();

                }
                else
                {
                    // Clearing both the data context and the item source empties the grid, rather
                    // than leaving the previous results on screen.
                    this.RadGridProjectes.DataContext = (object)null;
                    this.RadGridProjectes.ItemsSource = (System.Collections.IEnumerable)null;
                    this.RadGridProjectes.Rebind();
                }
            }
        }


        /// <summary>
        /// Clears the search text and reloads from the source; the completion handler then binds
        /// every row, since the text is empty.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {

            this.txtSearchText.Text = "";
            if (!this._backgroundWorker.IsBusy)
            {
                this.busyIndicator.IsBusy = true;
                this._arguments = "Loading";
                this._backgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Page size 0 turns paging off so the export covers all rows rather than only the current
        /// page; the earlier size is put back afterwards.
        /// </summary>
        private void BtnExportar_Click(object sender, RoutedEventArgs e)
        {
            int pageSize = this.radDataPager1.PageSize;
            this.radDataPager1.PageSize = 0;
            LlistatBase.Instance.ExportToExcelAction(this.RadGridProjectes);
            this.radDataPager1.PageSize = pageSize;
        }

        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            // Closes this list's own pane; "Home" is passed as the second key.
            Functions.TancarDocument(this.RadPaneGroup, "Projectes", "Home");
        }

        /// <summary>
        /// A key passes if either helper accepts it. Any other key is marked Handled, so it never
        /// reaches the text box.
        /// </summary>
        private void Text_KeyDown(object sender, KeyEventArgs e)
        {
            if (!Helpers.IsValidKey(e))
            {
                if (Helpers.IsValidLetterKey(e))
                    return;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Searches on every key release, even for keys that KeyDown suppressed.
        /// </summary>
        private void Text_KeyUp(object sender, KeyEventArgs e)
        {
            this.Search();
        }

        #endregion

        #region Procedimientos

        /// <summary>
        /// Columns are built by hand because HasColumnsMatches relies on each UniqueName being the
        /// name of a column in the table.
        /// </summary>
        private void InicialitzarProjectes()
        {
            this.RadGridProjectes.Columns.Clear();
            this.RadGridProjectes.AutoGenerateColumns = false;

            GridViewDataColumn gridViewDataColumn1 = new GridViewDataColumn();
            gridViewDataColumn1.Header = idiomas.id_projecte;
            gridViewDataColumn1.UniqueName = "Id_Projecte";
            gridViewDataColumn1.SetBinding(System.Windows.Controls.TextBox.TextProperty, new Binding("[Id_Projecte]"));
            gridViewDataColumn1.IsReadOnly = true;
            // The id column is hidden but is still searched, because HasColumnsMatches walks all
            // columns and does not check IsVisible.
            gridViewDataColumn1.Width = new GridViewLength(100.0, GridViewLengthUnitType.Star);
            gridViewDataColumn1.IsVisible = false;

            GridViewDataColumn gridViewDataColumn2 = new GridViewDataColumn();
            gridViewDataColumn2.Header = idiomas.nombre_proyecto;
            gridViewDataColumn2.UniqueName = "Nom";
            // Every column has a star weight of 100, so the four visible columns share the width
            // equally.
            gridViewDataColumn2.Width = new GridViewLength(100.0, GridViewLengthUnitType.Star);
            gridViewDataColumn2.SetBinding(System.Windows.Controls.TextBox.TextProperty, new Binding("[Nom]"));

            GridViewDataColumn gridViewDataColumn3 = new GridViewDataColumn();
            gridViewDataColumn3.Header = idiomas.descripcion;
            gridViewDataColumn3.UniqueName = "Descripcio";
            gridViewDataColumn3.Width = new GridViewLength(100.0, GridViewLengthUnitType.Star);
            gridViewDataColumn3.SetBinding(System.Windows.Controls.TextBox.TextProperty, new Binding("[Descripcio]"));

            GridViewDateColumn gridViewDataColumn4 = new GridViewDateColumn();
            gridViewDataColumn4.Header = idiomas.fecha_inicio;
            gridViewDataColumn4.UniqueName = "DataInici";
            // The format applies only to display. The search compares the value's plain ToString,
            // which uses the current culture's default date and time format.
            gridViewDataColumn4.DataFormatString = "dd/MM/yyyy";
            gridViewDataColumn4.SetBinding(System.Windows.Controls.TextBox.TextProperty, new Binding("[DataInici]"));
            gridViewDataColumn4.Width = new GridViewLength(100.0, GridViewLengthUnitType.Star);

            GridViewDateColumn gridViewDataColumn5 = new GridViewDateColumn();
            gridViewDataColumn5.Header = idiomas.fecha_fin;
            gridViewDataColumn5.UniqueName = "DataFin";
            gridViewDataColumn5.DataFormatString = "dd/MM/yyyy";
            gridViewDataColumn5.SetBinding(System.Windows.Controls.TextBox.TextProperty, new Binding("[DataFin]"));
            gridViewDataColumn5.Width = new GridViewLength(100.0, GridViewLengthUnitType.Star);

            this.RadGridProjectes.Columns.Add((Telerik.Windows.Controls.GridViewColumn)gridViewDataColumn1);
            this.RadGridProjectes.Columns.Add((Telerik.Windows.Controls.GridViewColumn)gridViewDataColumn2);
            this.RadGridProjectes.Columns.Add((Telerik.Windows.Controls.GridViewColumn)gridViewDataColumn3);
            this.RadGridProjectes.Columns.Add((Telerik.Windows.Controls.GridViewColumn)gridViewDataColumn4);
            this.RadGridProjectes.Columns.Add((Telerik.Windows.Controls.GridViewColumn)gridViewDataColumn5);

        }

        /// <summary>
        /// Returns true for the first column whose cell text matches. Columns whose UniqueName is
        /// empty or missing from the table are skipped. For example, "12" matches a row with
        /// Id_Projecte 12 even though that column is hidden.
        /// </summary>
        private bool HasColumnsMatches(DataRow row)
        {
            bool flag = false;
            if (txtSearchText.Text.Trim().Length == 0)
                return true;

            // The trimmed search text is used as a regular expression, not as a literal. Both the
            // pattern and the values are upper-cased, so "pro" matches "Projecte". Text that is not
            // a valid pattern, such as "(", is matched literally instead.
            Regex regex = Functions.SearchRegex(txtSearchText.Text.Trim().ToUpper());
            foreach (Telerik.Windows.Controls.GridViewColumn gridViewDataColumn in this.RadGridProjectes.Columns)
            {
                if (gridViewDataColumn.UniqueName != null && gridViewDataColumn.UniqueName.Length > 0 && (row.Table.Columns.Contains(gridViewDataColumn.UniqueName) && regex.IsMatch(row[gridViewDataColumn.UniqueName].ToString().ToUpper())))
                {
                    flag = true;
                    break;
                }
            }
            return flag;
        }
        #endregion
    }
}
