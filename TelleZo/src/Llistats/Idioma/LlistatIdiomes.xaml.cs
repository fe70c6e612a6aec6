/*
 * Lists languages in a Telerik grid whose two columns are built in code, loading them through a
 * shared business manager and binding the grid to a copy of the rows that match the search box.
 * Add and edit open a modal editor with the main window disabled, and reload the list only when
 * the editor reports a result. Deleting asks for confirmation, then counts the documents and
 * clients that still refer to the language and deletes it only when that count is zero. Each key
 * release in the search box reloads and refilters, and export lifts paging for the duration of the
 * Excel export.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using TelleZo.Controls;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.BLL.Documents;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.Idiomes;
using Telerik.Windows.Controls;

namespace TelleZo.Llistats.Idioma
{
    public partial class LlistatIdiomes
    {
        /// <summary>
        /// Set from outside and passed to Functions.TancarDocument when the list is closed.
        /// </summary>
        public RadPaneGroup RadPaneGroup;
        /// <summary>
        /// Shared manager whose Idiomes table Search reads; InitIdiomes refills it before every
        /// refilter.
        /// </summary>
        private readonly Sys.CoreGestor.BLL.Idiomes.Idioma _gestorIdiomes = new Sys.CoreGestor.BLL.Idiomes.Idioma();
        /// <summary>
        /// Becomes true when the Loaded event fires or after the first clear-search click;
        /// btnDelete_Click only reloads once it is true.
        /// </summary>
        private bool _loaded = false;

        public LlistatIdiomes()
        {
            InitializeComponent();
            // Columns must exist before the first load because HasColumnsMatches walks the grid's
            // columns to test each row.
            InicialitzarIdiomes();
            BtnEditar.IsEnabled = false;

            Loaded += LlistatIdiomes_Loaded;

            InitIdiomes(true);

            RadGridIdiomes.Items.CollectionChanged += Items_CollectionChanged;
        }
        /// <summary>
        /// Refills the manager and then reruns the filter, so every caller gets current data; the
        /// flag is not read.
        /// </summary>
        private void InitIdiomes(bool refreshData)
        {
            _gestorIdiomes.fillAllIdiomes();
            Search();
        }

        private void LlistatIdiomes_Loaded(object sender, RoutedEventArgs e)
        {
            _loaded = true;
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Delete stays enabled only while the grid shows at least one row.
            BtnEliminar.IsEnabled = RadGridIdiomes.Items.Count > 0;
        }

        private void BtnAfegir_Click(object sender, RoutedEventArgs e)
        {
            // The editor receives -1 as its id here, while editing passes the selected row's
            // Id_Idioma.
            var form = new Editors.Idioma.Idioma(-1)
            {
                Owner = Application.Current.MainWindow,
                ShowInTaskbar = false
            };
            // The main window is disabled while the modal editor is open and re-enabled
            // afterwards; the list reloads only when FormResult is true.
            Application.Current.MainWindow.IsEnabled = false;
            form.ShowDialog();
            Application.Current.MainWindow.IsEnabled = true;
            if (form.FormResult) InitIdiomes(true);
            form = null;
        }

        private void BtnEditar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridIdiomes.SelectedItem != null)
            {
                // The selected grid item is cast to a typed language row to read its id for the
                // editor.
                var rowIdiomes = (DSIdiomes.IdiomesRow)RadGridIdiomes.SelectedItem;
                var form = new Editors.Idioma.Idioma(rowIdiomes.Id_Idioma)
                {
                    Owner = Application.Current.MainWindow,
                    ShowInTaskbar = false
                };
                Application.Current.MainWindow.IsEnabled = false;
                form.ShowDialog();
                Application.Current.MainWindow.IsEnabled = true;
                if (form.FormResult) InitIdiomes(true);
                form = null;
            }
        }

        private void RadGridIdiomes_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
        }

        private void BtnEliminar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridIdiomes.SelectedItem != null)
            {
                var RowIdiomes = (DSIdiomes.IdiomesRow)RadGridIdiomes.SelectedItem;
                // The question joins the language name, a question mark, a CR LF line break and
                // the irreversible-action text.
                if (MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_llistatidiomes_1 + RowIdiomes.Nom + "?" + (char)13 + (char)10 +
                                    TelleZo.Resources.idiomas.idiomas.mb_el_proceso_no_se_puede_revertir, TelleZo.Resources.idiomas.idiomas.mb_eliminacion_registro,
                                    MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    var gestorDocuments = new Document();
                    gestorDocuments.fillAllDocuments();

                    var gestorClients = new Client();
                    gestorClients.fillAllClients();

                    // Usage is counted across both tables, skipping deleted rows and null ids:
                    // documents match on Id_Idioma and clients on Id_Llenguatge. For example, two
                    // documents and one client using the language give 3, and the deletion is
                    // refused.
                    var NumIdiomesRegistrats = gestorDocuments.DataSet.Documents.Cast<DSDocuments.DocumentsRow>().Where(rowDoc => rowDoc.RowState != System.Data.DataRowState.Deleted && !rowDoc.IsId_IdiomaNull() && rowDoc.Id_Idioma == RowIdiomes.Id_Idioma).Count();
                    NumIdiomesRegistrats += gestorClients.DataSet.ClientsVista.Cast<DSEntitats.ClientsVistaRow>().Where(rowClient => rowClient.RowState != System.Data.DataRowState.Deleted && !rowClient.IsId_LlenguatgeNull() && rowClient.Id_Llenguatge == RowIdiomes.Id_Idioma).Count();

                    if (NumIdiomesRegistrats == 0)
                    {
                        // A separate manager loads only this language, marks its row deleted and
                        // saves it; a true Save result triggers a reload, a false one shows an
                        // error notification.
                        var gestor = new Sys.CoreGestor.BLL.Idiomes.Idioma();
                        gestor.fillIdioma(RowIdiomes.Id_Idioma);
                        gestor.FilaIdioma.Delete();
                        var err = gestor.Save();
                        if (err) InitIdiomes(true);
                        else
                        {
                            var notificacio = new Notificacio(Notificacio.TipusMissatge.Error, TelleZo.Resources.idiomas.idiomas.mb_llistatidiomes_2, TelleZo.Resources.idiomas.idiomas.mb_error_eliminando_registro, Application.Current.MainWindow, "");
                            notificacio.ShowDialog();
                            notificacio.Dispose();
                        }
                        gestor.Dispose();
                    }
                    else
                    {
                        var notificacio = new Notificacio(Notificacio.TipusMissatge.Advertencia, TelleZo.Resources.idiomas.idiomas.mb_llistatidiomes_3, TelleZo.Resources.idiomas.idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                        notificacio.ShowDialog();
                        notificacio.Dispose();
                    }
                    // Both lookup managers are disposed whichever branch ran.
                    gestorDocuments.Dispose();
                    gestorClients.Dispose();
                }
            }
        }

        private void Search()
        {
            // When the manager's table is empty the grid is cleared.
            if (_gestorIdiomes.DataSet.Idiomes.Rows.Count > 0)
            {
                // Deleted rows are excluded and each remaining row is tested against the search
                // text; a count of zero clears the grid the same way an empty table does.
                var NumFiles = _gestorIdiomes.DataSet.Idiomes.Cast<DSIdiomes.IdiomesRow>().Where(row => row.RowState != System.Data.DataRowState.Deleted && HasColumnsMatches(row)).Count();
                if (NumFiles > 0)
                {
                    var filtered = _gestorIdiomes.DataSet.Idiomes.Cast<DSIdiomes.IdiomesRow>().Where(row => row.RowState != System.Data.DataRowState.Deleted && HasColumnsMatches(row)).ToArray();
                    // The matching rows are merged into a new DSIdiomes, so the grid binds to that
                    // separate dataset and not to the manager's own table.
                    var cloned = new DSIdiomes();
                    cloned.Merge(filtered);
                    RadGridIdiomes.DataContext = cloned;
                    RadGridIdiomes.ItemsSource = cloned.Idiomes;
                    RadGridIdiomes.Rebind();
                }
                else
                {
                    RadGridIdiomes.DataContext = null;
                    RadGridIdiomes.ItemsSource = null;
                    RadGridIdiomes.Rebind();
                }
            }
            else
            {
                RadGridIdiomes.DataContext = null;
                RadGridIdiomes.ItemsSource = null;
                RadGridIdiomes.Rebind();
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Clears the search text; a reload happens only once _loaded is true, so a click
            // before Loaded just clears the text and sets the flag.
            txtSearchText.Text = "";
            if (_loaded) InitIdiomes(false);
            _loaded = true;
        }

        private void BtnExportar_Click(object sender, RoutedEventArgs e)
        {
            // The pager's page size is saved, set to 0 so the export takes every row instead of
            // one page, then restored.
            var pagesize = radDataPager1.PageSize;
            radDataPager1.PageSize = 0;
            LlistatBase.Instance.ExportToExcelAction(RadGridIdiomes);
            radDataPager1.PageSize = pagesize;
        }

        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            Functions.TancarDocument(RadPaneGroup, "Idiomes", "Home");
        }

        private void Text_KeyDown(object sender, KeyEventArgs e)
        {
            // Marking the event handled keeps the key out of the TextBox unless one of the two
            // helpers accepts it.
            if (!TelleZo.Resources.Helpers.IsValidKey(e) && !TelleZo.Resources.Helpers.IsValidLetterKey(e)) e.Handled = true;
        }

        private void Text_KeyUp(object sender, KeyEventArgs e)
        {
            // Every key release refills the manager from its source and refilters, not just the
            // rows already shown.
            InitIdiomes(false);
        }

        private void InicialitzarIdiomes()
        {
            // Columns are built in code with auto-generation off; each UniqueName must equal a
            // DSIdiomes column name because HasColumnsMatches uses it to read the row value.
            RadGridIdiomes.Columns.Clear();
            RadGridIdiomes.AutoGenerateColumns = false;

            var idCol = new GridViewDataColumn
                {
                    Header = TelleZo.Resources.idiomas.idiomas.id_idioma,
                    UniqueName = "Id_Idioma"
                };
            idCol.SetBinding(TextBox.TextProperty, new Binding("[Id_Idioma]"));
            idCol.IsReadOnly = true;
            idCol.Width = new GridViewLength(100, GridViewLengthUnitType.Star);
            // The id column is hidden but still searched, so typing a digit can match rows by id.
            idCol.IsVisible = false;

            var nomCol = new GridViewDataColumn
                {
                    Header = TelleZo.Resources.idiomas.idiomas.Nombre,
                    UniqueName = "Nom",
                    Width = new GridViewLength(100, GridViewLengthUnitType.Star)
                };
            nomCol.SetBinding(TextBox.TextProperty, new Binding("[Nom]"));

            RadGridIdiomes.Columns.Add(idCol);
            RadGridIdiomes.Columns.Add(nomCol);

        }

        /// <summary>
        /// Returns true when the trimmed search box is empty; otherwise true if any grid column's
        /// value contains the search text, ignoring case.
        /// </summary>
        private bool HasColumnsMatches(System.Data.DataRow row)
        {
            var hasMatches = false;
            if (txtSearchText.Text.Trim().Length == 0) return true;

            // The trimmed, upper-cased text is escaped so characters such as "." or "(" match
            // literally. For example, "cat" becomes "CAT" and matches the Nom value "Català" once
            // that is upper-cased to "CATALÀ".
            var Regex = new System.Text.RegularExpressions.Regex(System.Text.RegularExpressions.Regex.Escape(txtSearchText.Text.Trim().ToUpper()));
            foreach (var column in RadGridIdiomes.Columns)
            {
                if (column.UniqueName != null && column.UniqueName.Length > 0)
                {
                    // Grid columns without a name, or whose name is not a column of the row's
                    // table, are skipped; the loop stops at the first match.
                    if (row.Table.Columns.Contains(column.UniqueName))
                    {
                        if (Regex.IsMatch(row[column.UniqueName].ToString().ToUpper()))
                        {
                            hasMatches = true;
                            break;
                        }
                    }
                }
            }

            return hasMatches;
        }
    }
}
