/*
 * Shows the numbering records in a read-only Telerik grid, filters them in memory against a search
 * box, and drives the add, edit, delete, export and close buttons. All rows are loaded into a
 * business-layer manager, and Search copies the non-deleted rows that match into a fresh dataset,
 * which is then bound to the grid. Add and edit open a modal editor and reload from the data layer
 * only when the editor reports a result. Delete is refused for client or supplier document types,
 * and for any numbering that a document still references. Typing and clearing the search filter
 * the already-loaded rows again without reloading them.
 */
using System;
using System.Data;
using System.Deployment.Application;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TelleZo.Controls;
using TelleZo.Editors.Numeracions;
using TelleZo.Resources;
using TelleZo.Resources.idiomas;
using Microsoft.Win32;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Numeracions;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Sys.CoreGestor.BLL.FactoryObjects;

namespace TelleZo.Llistats.Numeracions {
    /// <summary>
    /// Lógica de interacción para LlistatNumeracions.xaml
    /// </summary>
    public partial class LlistatNumeracions : UserControl {
        /// <summary>
        /// Not assigned in this class; the exit button passes it to Functions.TancarDocument to
        /// close this pane.
        /// </summary>
        public RadPaneGroup RadPaneGroup;

        /// <summary>
        /// Holds the full unfiltered dataset that Search reads from; only InitNumeracions(true)
        /// reloads it.
        /// </summary>
        private Sys.CoreGestor.BLL.Numeracions.Numeracio _gestorNumeracions = new Sys.CoreGestor.BLL.Numeracions.Numeracio();
        /// <summary>
        /// Set on Loaded or on the first clear click; while false, clearing the search skips the
        /// re-filter.
        /// </summary>
        private bool _loaded = false;

        public LlistatNumeracions() {
            InitializeComponent();
            this.Loaded += new RoutedEventHandler(LlistatNumeracions_Loaded);

            InicialitzarNumeracions();

            // Cell selection and read-only mode mean changes happen only through the modal editor.
            RadGridNumeracions.SelectionUnit = GridViewSelectionUnit.Cell;
            RadGridNumeracions.IsReadOnly = true;

            InitNumeracions(true);

            // Subscribed after the constructor's first bind, so that first bind does not run this
            // handler.
            RadGridNumeracions.Items.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Items_CollectionChanged);
        }

        #region FormFunctions
        private void InitNumeracions(bool refreshData) {
            // False reuses the rows already loaded, as typing and clearing the search do.
            if (refreshData) _gestorNumeracions.fillAllNumeracions();
            Search();
        }

        private void InicialitzarNumeracions() {
            TipusNumeracio.ItemsSource = Sys.CoreGestor.BLL.Numeracions.Numeracio.getListTipusNumeracio();
        }
        #endregion

        #region EventHandlers
        private void LlistatNumeracions_Loaded(object sender, RoutedEventArgs e) {
            _loaded = true;
        }

        private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) {
            // Edit and delete stay enabled only while the grid holds at least one item.
            BtnEditar.IsEnabled = BtnEliminar.IsEnabled = RadGridNumeracions.Items.Count > 0;
        }

        private void RadGridNumeracions_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
            // Reuses the edit path, which does nothing when no row is selected.
            this.BtnEditar_Click(sender, e);
        }
        #endregion

        #region Botonera Derecha

        private void BtnAfegir_Click(object sender, RoutedEventArgs e) {
            // Passes -1, where edit passes the selected row's Id_Numeracio.
            Editors.Numeracions.Numeracions fNumeracio = new Editors.Numeracions.Numeracions(-1);
            
            // The main window stays disabled while the dialog is open and is re-enabled once
            // ShowDialog returns.
            Application.Current.MainWindow.IsEnabled = false;
            fNumeracio.Owner = Application.Current.MainWindow;
            fNumeracio.ShowInTaskbar = false;
            fNumeracio.ShowDialog();
            Application.Current.MainWindow.IsEnabled = true;

            // A false FormResult keeps the current data and filter without reloading.
            if (fNumeracio.FormResult) InitNumeracions(true);
            fNumeracio = null;
        }

        private void BtnEditar_Click(object sender, RoutedEventArgs e) {
            if (this.RadGridNumeracions.SelectedItem != null) {

                // The cast holds because Search binds the grid to a NumeracionsRow table.
                DSNumeracions.NumeracionsRow rowNumeracio = (DSNumeracions.NumeracionsRow)this.RadGridNumeracions.SelectedItem;

                Editors.Numeracions.Numeracions fNumeracio = new Editors.Numeracions.Numeracions(rowNumeracio.Id_Numeracio);

                Application.Current.MainWindow.IsEnabled = false;
                fNumeracio.Owner = Application.Current.MainWindow;
                fNumeracio.ShowInTaskbar = false;
                fNumeracio.ShowDialog();
                Application.Current.MainWindow.IsEnabled = true;

                if (fNumeracio.FormResult) InitNumeracions(true);
                fNumeracio = null;
            }
        }

        private void BtnEliminar_Click(object sender, RoutedEventArgs e) {
            if (this.RadGridNumeracions.SelectedItem != null) {

                DSNumeracions.NumeracionsRow rowNumeracio = (DSNumeracions.NumeracionsRow)this.RadGridNumeracions.SelectedItem;                
                
                // The message is the prefix, the row's name, "?", a CR+LF line break (chars 13 and
                // 10), then the irreversible warning.
                if (MessageBox.Show(idiomas.mb_llistatnumeracions_1 + rowNumeracio.Nom + "?" + Convert.ToChar(13) + Convert.ToChar(10) + idiomas.mb_el_proceso_no_se_puede_revertir, idiomas.mb_eliminacion_registro, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes) {

                    // Rows whose document type is client or supplier are never deleted here; an
                    // error is shown instead.
                    if (rowNumeracio.TipusDocument != (int)FactoryObjectsDocuments.TipusDocument.CLIENT && rowNumeracio.TipusDocument != (int)FactoryObjectsDocuments.TipusDocument.PROVEIDOR) {

                        Sys.CoreGestor.BLL.Documents.Document gestorDocument = new Sys.CoreGestor.BLL.Documents.Document();
                        // Loads every document so that references to this numbering can be
                        // counted.
                        gestorDocument.fillAllDocuments();

                        // Counts non-deleted documents whose non-null Id_Numeracio equals this
                        // row's; for example, two invoices pointing at id 5 give 2 and the delete
                        // is refused.
                        int numDelete = gestorDocument.DataSet.Documents.Cast<DSDocuments.DocumentsRow>().Where(rowdoc => rowdoc.RowState != DataRowState.Deleted && !rowdoc.IsId_NumeracioNull() && rowdoc.Id_Numeracio == rowNumeracio.Id_Numeracio).Count();
                        if (numDelete == 0) {
                            Sys.CoreGestor.BLL.Numeracions.Numeracio gestorNumeracio = new Sys.CoreGestor.BLL.Numeracions.Numeracio();
                            // A separate manager loads just this row, so the delete and save act
                            // on its own copy and not on the grid's merged dataset.
                            gestorNumeracio.fillNumeracio(rowNumeracio.Id_Numeracio);

                            gestorNumeracio.FilaNumeracio.Delete();

                            // A failed save shows the same warning as a referenced numbering.
                            bool bResult = gestorNumeracio.Save();

                            if (bResult)
                                InitNumeracions(true);
                            else {
                                Notificacio mensaje = new Notificacio(Notificacio.TipusMissatge.Advertencia, idiomas.mb_llistatnumeracions_2, idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                                mensaje.ShowDialog();
                                mensaje.Dispose();
                            }
                            gestorNumeracio.Dispose();
                        } else {
                            Notificacio mensaje = new Notificacio(Notificacio.TipusMissatge.Advertencia, idiomas.mb_llistatnumeracions_2, idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                            mensaje.ShowDialog();
                            mensaje.Dispose();
                        }
                        gestorDocument.Dispose();
                    } else {
                        Notificacio mensaje = new Notificacio(Notificacio.TipusMissatge.Error, idiomas.mb_llistatnumeracions_3, idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                        mensaje.ShowDialog();
                        mensaje.Dispose();
                    }

                }
            }
        }
        #endregion

        #region Botonera Inferior

        private void Search() {
            //Fitrar el DataSet en Memoria
            //1.Filtrar per totes les columnes del grid que estiguin bindejades amb el camp
            //2.Actualitzar el DataSource del grid amb el null i rebinf per actualitzar-lo
            //3.Actualitzar el datasource amb el filtre aplicat i rebindeig de nou per actualitzar la graella

            DSNumeracions dsNumeracions = _gestorNumeracions.DataSet;

            // When the loaded table has no rows at all, the grid is cleared.
            if (dsNumeracions.Numeracions.Rows.Count > 0) {

                // The same predicate runs twice: here to test for any match, and again below to
                // collect the matching rows.
                if (dsNumeracions.Numeracions.Cast<DSNumeracions.NumeracionsRow>().Where(row => row.RowState != DataRowState.Deleted && HasColumnsMatches(row)).Count() > 0) {

                    DSNumeracions.NumeracionsRow[] var_Rows = dsNumeracions.Numeracions.Cast<DSNumeracions.NumeracionsRow>().Where(row => row.RowState != DataRowState.Deleted && HasColumnsMatches(row)).ToArray();

                    // The grid binds to this new dataset holding only the matching rows; the
                    // manager's full table is not bound.
                    DSNumeracions ds = new DSNumeracions();
                    ds.Merge(var_Rows);


                    this.RadGridNumeracions.DataContext = ds;
                    this.RadGridNumeracions.ItemsSource = ds.Numeracions;
                 
                    RadGridNumeracions.Rebind();

                } else {
                    // When nothing matches, the grid is cleared instead of keeping stale rows.
                    this.RadGridNumeracions.DataContext = null;
                    this.RadGridNumeracions.ItemsSource = null;
                    RadGridNumeracions.Rebind();
                }

            } else {
                this.RadGridNumeracions.DataContext = null;
                this.RadGridNumeracions.ItemsSource = null;
                RadGridNumeracions.Rebind();
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e) {
            // With empty text, HasColumnsMatches returns true for every row, so the re-filter
            // shows all loaded rows.
            this.txtSearchText.Text = "";
            if (_loaded) InitNumeracions(false);
            _loaded = true;
        }

        private void BtnExportar_Click(object sender, RoutedEventArgs e) {
            // Page size is set to 0 while exporting and then set back to the saved value.
            int pageSize = this.radDataPager1.PageSize;
            this.radDataPager1.PageSize = 0;

            LlistatBase.Instance.ExportToExcelAction(RadGridNumeracions);
            this.radDataPager1.PageSize = pageSize;
        }

        private void BtSortir_Click(object sender, RoutedEventArgs e) {
            Functions.TancarDocument(this.RadPaneGroup, "Numeracions", "Home");
        }

        private void Text_KeyDown(object sender, KeyEventArgs e) {
            // Keys that pass neither Helpers check are swallowed and never reach the text box.
            if (!Helpers.IsValidKey(e) && !Helpers.IsValidLetterKey(e))
                e.Handled = true;
        }

        private void Text_KeyUp(object sender, KeyEventArgs e) {
            // Each key release filters the loaded rows again, without going back to the data
            // layer.
            InitNumeracions(false);
        }
        #endregion

        #region UtilFunctions

        /// <summary>
        /// Returns true when the trimmed search text is empty. Otherwise it tests the regex against
        /// each grid column whose UniqueName is also a column of the table and stops at the first
        /// match. Columns with an empty UniqueName, or with no matching table column, are skipped,
        /// so a row matches only through columns that appear in the grid.
        /// </summary>
        private bool HasColumnsMatches(DataRow row) {
            bool HasColumnsMatched = false;

            //Si no hi ha filtre, retornem 

            if (txtSearchText.Text.Trim().Length == 0) return true;

            // The search text and each cell value are both upper-cased before matching, so letter
            // case in either one does not affect which rows match.
            System.Text.RegularExpressions.Regex RxRegex = Functions.SearchRegex(txtSearchText.Text.Trim().ToUpper());

            foreach (Telerik.Windows.Controls.GridViewColumn gridColumn in RadGridNumeracions.Columns) {
                if (gridColumn.UniqueName != null && gridColumn.UniqueName.Length > 0) {
                    if (row.Table.Columns.Contains(gridColumn.UniqueName)) {
                        if (RxRegex.IsMatch(row[gridColumn.UniqueName].ToString().ToUpper())) {
                            HasColumnsMatched = true;
                            break;
                        }
                    }
                }
            }
            return HasColumnsMatched;
        }
        #endregion     
    }
}
