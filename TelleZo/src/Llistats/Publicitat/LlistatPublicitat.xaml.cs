/*
 * Shows the advertising records in a Telerik grid with a live text filter, and opens modal editor
 * windows to add or edit a record, deletes after confirmation, exports to Excel and closes the
 * pane. _gestorPublicitat holds the full cached table. InitPublicitat optionally refills it and
 * then calls Search, which copies the non-deleted rows that match the search box into a new
 * DSPublicitat and binds the grid to that copy. Add, edit and delete reload the cache only when
 * they succeed, while keystrokes only refilter the cached rows.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Sys.CoreGestor.DAL.Publicitat;
using TelleZo.Resources.idiomas;

namespace TelleZo.Llistats.Publicitat
{
    /// <summary>
    /// Interaction logic for LlistatPublicitat.xaml
    /// </summary>
    public partial class LlistatPublicitat : UserControl
    {
        #region ATTRIBUTES

        /// <summary>
        /// Handed to Functions.TancarDocument with "Publicitat" and "Home" when the exit button
        /// closes the list, so the host must assign it before then.
        /// </summary>
        public RadPaneGroup RadPaneGroup;
        /// <summary>
        /// Cached dataset that Search filters; it is refetched only when InitPublicitat receives
        /// true.
        /// </summary>
        Sys.CoreGestor.BLL.Publicitat.Publicitat _gestorPublicitat = new Sys.CoreGestor.BLL.Publicitat.Publicitat();
        /// <summary>
        /// Becomes true in the Loaded handler or on the first btnDelete_Click; btnDelete_Click only
        /// refilters the grid once it is already true.
        /// </summary>
        bool _loaded = false;

        #endregion ATTRIBUTES

        #region PROPERTIES

        #endregion PROPERTIES

        #region CONSTRUCTOR

        public LlistatPublicitat()
        {
            this.InitializeComponent();
            // Columns must exist before the first Search, because HasColumnsMatches walks the
            // grid's columns to decide which fields to test.
            InicialitzarPublicitat();
            InitPublicitat(true);
            // Subscribed after the constructor's first bind, so the handler does not run for that
            // bind and the buttons keep their initial state until the grid's items next change.
            RadGridPublicitat.Items.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Items_CollectionChanged);
            Loaded += new RoutedEventHandler(LlistatPublicitat_Loaded);
        }
        #endregion BUILDER

        #region METHOD_EVENT

        #region METHODS


        private void InitPublicitat(bool refreshData)
        {
            // False reuses the cached rows, as on each key-up or when clearing the search box.
            if (refreshData) _gestorPublicitat.fillAllPublicitat();
            Search();
        }

        #endregion METHODS

        #region EVENTS

        private void LlistatPublicitat_Loaded(object sender, RoutedEventArgs e)
        {
            if (_loaded)
            { }
            _loaded = true;
        }

        /// <summary>
        /// Cambia la disponibilidad de los botones en función de la cantidad de registros del RadGridView.
        /// </summary>
        private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Edit and delete are enabled only while the grid shows at least one row, e.g. a
            // search with zero matches sets ItemsSource to null, giving Count 0 and disabling
            // both.
            BtnEditar.IsEnabled = BtnEliminar.IsEnabled = RadGridPublicitat.Items.Count > 0;
        }

        /// <summary>
        /// Botón para añadir un nuevo registro.
        /// </summary>
        private void BtnAfegir_Click(object sender, RoutedEventArgs e)
        {
            // The add path passes -1 where the edit path passes the selected row's Id_Publicitat.
            Editors.Publicitat.Publicitat newPublicitat = new TelleZo.Editors.Publicitat.Publicitat(-1);
            // The main window stays disabled while the modal editor is open, and the cache is
            // reloaded only when the editor reports FormResult true, so a cancelled dialog changes
            // nothing.
            Application.Current.MainWindow.IsEnabled = false;
            newPublicitat.Owner = Application.Current.MainWindow;
            newPublicitat.ShowInTaskbar = false;
            newPublicitat.ShowDialog();
            Application.Current.MainWindow.IsEnabled = true;
            if (newPublicitat.FormResult)
                InitPublicitat(true);
            newPublicitat = null;
        }

        /// <summary>
        /// Botón para abrir el editor de publicitats.
        /// </summary>
        private void BtnEditar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridPublicitat.SelectedItem != null)
            {
                // The cast holds because Search binds the grid to the Publicitat table of a
                // DSPublicitat copy; the selected row belongs to that copy, so only its Id is
                // passed on.
                DSPublicitat.PublicitatRow row = (DSPublicitat.PublicitatRow)RadGridPublicitat.SelectedItem;
                Editors.Publicitat.Publicitat editarPublicitat = new TelleZo.Editors.Publicitat.Publicitat(row.Id_Publicitat);
                Application.Current.MainWindow.IsEnabled = false;
                editarPublicitat.Owner = Application.Current.MainWindow;
                editarPublicitat.ShowInTaskbar = false;
                editarPublicitat.ShowDialog();
                Application.Current.MainWindow.IsEnabled = true;
                if (editarPublicitat.FormResult)
                    InitPublicitat(true);
                editarPublicitat = null;
            }
        }

        /// <summary>
        ///  Doble click en el grid para editar un registro.
        /// </summary>
        private void RadGridPublicitat_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking with nothing selected does nothing, because the edit handler checks
            // SelectedItem first.
            BtnEditar_Click(sender, e);
        }

        /// <summary>
        /// Botón para eliminar el registro seleccionado de la tabla.
        /// </summary>
        private void BtnEliminar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridPublicitat.SelectedItem != null)
            {
                DSPublicitat.PublicitatRow publicitat = (DSPublicitat.PublicitatRow)RadGridPublicitat.SelectedItem;
                // The prompt puts the row's Nom between two localized strings, separated by CR and
                // LF.
                if (MessageBox.Show(idiomas.mb_llistatpublicitat_1 + publicitat.Nom + "?" + Strings.Chr(13) + Strings.Chr(10) + idiomas.mb_el_proceso_no_se_puede_revertir, idiomas.mb_eliminacion_registro, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    // A separate BLL instance loads only this record by id, marks it deleted and
                    // saves it, so _gestorPublicitat is not touched until the reload after a
                    // successful save.
                    Sys.CoreGestor.BLL.Publicitat.Publicitat PublicitatBLL = new Sys.CoreGestor.BLL.Publicitat.Publicitat();
                    PublicitatBLL.fillPublicitat(publicitat.Id_Publicitat);
                    PublicitatBLL.FilaPublicitat.Delete();

                    bool resultat = PublicitatBLL.Save();
                    if (resultat)
                        InitPublicitat(true);
                    else
                    {
                        // When the save fails, a warning is shown and no reload happens, so the
                        // row stays listed.
                        Controls.Notificacio NOT = new Controls.Notificacio(TelleZo.Controls.Notificacio.TipusMissatge.Advertencia, idiomas.mb_llistatpublicitat_2 + Strings.Chr(13) + Strings.Chr(10) + idiomas.mb_atencion, idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                        NOT.ShowDialog();
                        NOT.Dispose();
                    }

                    // Runs on both the success and the failure path.
                    PublicitatBLL.Dispose();
                }
            }
        }

        /// <summary>
        /// Muestra los registros que coinciden con el texto insertado en el cuadro de texto del buscador.
        /// </summary>
        private void Search()
        {
            if (_gestorPublicitat.DataSet.Publicitat.Rows.Count > 0)
            {
                // Deleted rows are skipped because reading field values of a deleted DataRow
                // throws.
                int count = _gestorPublicitat.DataSet.Publicitat.Cast<DSPublicitat.PublicitatRow>().Where(row => row.RowState != DataRowState.Deleted && HasColumnsMatches(row)).Count();
                if (count > 0)
                {
                    DSPublicitat.PublicitatRow[] filteredRows = _gestorPublicitat.DataSet.Publicitat.Cast<DSPublicitat.PublicitatRow>().Where(row => row.RowState != DataRowState.Deleted && HasColumnsMatches(row)).ToArray();

                    DSPublicitat newDS = new DSPublicitat();
                    // Merging copies the matches into a fresh dataset, so filtering never removes
                    // rows from the cached table.
                    newDS.Merge(filteredRows);

                    RadGridPublicitat.DataContext = newDS;
                    RadGridPublicitat.ItemsSource = newDS.Publicitat;
                    RadGridPublicitat.Rebind();
                }
                else
                {
                    RadGridPublicitat.DataContext = null;
                    RadGridPublicitat.ItemsSource = null;
                    RadGridPublicitat.Rebind();
                }
            }
            else
            {
                // An empty cached table is shown the same way as a search with no matches.
                RadGridPublicitat.DataContext = null;
                RadGridPublicitat.ItemsSource = null;
                RadGridPublicitat.Rebind();
            }
        }

        /// <summary>
        /// Botón para eliminar el texto insertado por el usuario en el cuadro de texto del buscador.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Empty text makes HasColumnsMatches accept every row, so the refilter shows the whole
            // cached table.
            txtSearchText.Text = "";
            // A click before the control has loaded only sets the flag and does not rebind.
            if (_loaded) InitPublicitat(false);
            _loaded = true;
        }

        /// <summary>
        /// Botón para exportar a Excel el grid.
        /// </summary>
        private void BtnExportar_Click(object sender, RoutedEventArgs e)
        {
            // Set the count of rows to unlimited.
            int PageSize = radDataPager1.PageSize;
            radDataPager1.PageSize = 0;
            LlistatBase.Instance.ExportToExcelAction(this.RadGridPublicitat);
            // The saved page size is restored after the export, so the on-screen paging is
            // unchanged.
            radDataPager1.PageSize = PageSize;
        }

        /// <summary>
        /// Botón para cerrar el llistat.
        /// </summary>
        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            Functions.TancarDocument(RadPaneGroup, "Publicitat", "Home");
        }

        #endregion EVENTS

        #endregion METHODE_EVENT

        #region KEY EVENTS

        private void Text_KeyDown(object sender, KeyEventArgs e)
        {
            // Any key that neither helper accepts is marked handled, so it never reaches the
            // search box.
            if (!TelleZo.Resources.Helpers.IsValidKey(e) && !TelleZo.Resources.Helpers.IsValidLetterKey(e))
                e.Handled = true;
        }

        private void Text_KeyUp(object sender, KeyEventArgs e)
        {
            // Each key release refilters the cached rows with the current text and does not
            // refetch from the data layer.
            InitPublicitat(false);
        }

        #endregion KEY EVENTS

        #region HELPERS

        private void InicialitzarPublicitat()
        {
            // Autogeneration is off, so only the two columns added below exist, and each
            // UniqueName must equal a DataTable column name because HasColumnsMatches indexes rows
            // with it.
            RadGridPublicitat.Columns.Clear();
            RadGridPublicitat.AutoGenerateColumns = false;

            GridViewDataColumn colIdPublicitat = new GridViewDataColumn();
            colIdPublicitat.Header = idiomas.id_publicitat;
            colIdPublicitat.UniqueName = "Id_Publicitat";
            colIdPublicitat.SetBinding(TextBox.TextProperty, new Binding("[Id_Publicitat]"));
            colIdPublicitat.IsReadOnly = true;
            colIdPublicitat.Width = new GridViewLength(100, GridViewLengthUnitType.Star);
            // Although hidden, this column stays in Columns, so the search also tests
            // Id_Publicitat values.
            colIdPublicitat.IsVisible = false;

            GridViewDataColumn colNom = new GridViewDataColumn();
            colNom.Header = idiomas.Nombre;
            colNom.UniqueName = "Nom";
            colNom.Width = new GridViewLength(100, GridViewLengthUnitType.Star);
            colNom.SetBinding(TextBox.TextProperty, new Binding("[Nom]"));


            RadGridPublicitat.Columns.Add(colIdPublicitat);
            RadGridPublicitat.Columns.Add(colNom);


        }

        /// <summary>
        /// Indica si alguna columna de la fila coincide con el texto del buscador.
        /// </summary>
        private bool HasColumnsMatches(DataRow row)
        {
            bool rez = false;

            // Whitespace-only text counts as empty, so every row matches.
            if (txtSearchText.Text.Trim().Length == 0)
                return true;
            else
            {
                // Both the search text and each cell value are upper-cased before matching.
                System.Text.RegularExpressions.Regex regex = Functions.SearchRegex(txtSearchText.Text.Trim().ToUpper());

                foreach (Telerik.Windows.Controls.GridViewColumn column in RadGridPublicitat.Columns)
                {
                    if (column.UniqueName != null && column.UniqueName.Length > 0)
                    {
                        // Grid columns with no same-named table column are skipped, and the loop
                        // stops at the first matching cell.
                        if (row.Table.Columns.Contains(column.UniqueName))
                        {
                            if (regex.IsMatch(row[column.UniqueName].ToString().ToUpper()))
                            {
                                rez = true;
                                break;
                            }

                        }
                    }
                }

                return rez;
            }
        }

        #endregion HELPERS
    }
}
