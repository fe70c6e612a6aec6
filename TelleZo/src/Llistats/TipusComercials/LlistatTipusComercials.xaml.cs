/*
 * A WPF list of commercial types, shown in a Telerik grid with a live text filter. The constructor
 * builds two grid columns, fills the shared `_gestorTipusComercials` DataSet and runs `Search`.
 * `Search` copies the rows that are not deleted and match the filter into a new dataset, then
 * binds the grid to it. Add and edit open a modal editor and reload the data only when it reports
 * success. Delete loads the chosen record into its own `TipusComercial`, marks it deleted and
 * saves. Typing in the search box only filters the data already loaded.
 */
using System;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using Sys.CoreGestor.BLL.TipusComercials;
using Sys.CoreGestor.DAL.TipusComercials;
using Sys.CoreGestor.DAL.TipusComercials.DSTipusComercialsTableAdapters;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using TelleZo.Resources;
using TelleZo.Resources.idiomas;

namespace TelleZo.Llistats.TipusComercials
{
    public partial class LlistatTipusComercials : IComponentConnector
    {

        #region Variables

        /// <summary>
        /// Read only by `BtSortir_Click`, which passes it to `Functions.TancarDocument` to close
        /// this view.
        /// </summary>
        public RadPaneGroup RadPaneGroup;

        /// <summary>
        /// Holds the DataSet that `Search` filters; it is refilled only when `InitTipusComercials`
        /// is called with true.
        /// </summary>
        private readonly TipusComercial _gestorTipusComercials = new TipusComercial();

        bool _loaded = false;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor de la classe LlistatTipusComercials
        /// </summary>
        public LlistatTipusComercials()
        {
            InitializeComponent();
            
            // Columns must exist before the first `Search`, because `HasColumnsMatches` looks up
            // row fields through the grid columns' `UniqueName` values.
            InicialitzarTipusComercials();
            InitTipusComercials(true);
            // Keeps Edit and Delete enabled only while the grid shows at least one row.
            RadGridTipusComercials.Items.CollectionChanged += Items_CollectionChanged;
            Loaded += LlistatTipusComercials_Loaded;
        }


        /// <summary>
        /// Methode que inicialisa tot els dades dels TipusComercials
        /// </summary>
        private void InitTipusComercials(bool refreshData)
        {
            // True refills the whole DataSet through `fillAllTipusComercial`; false keeps the rows
            // already loaded and only filters them again.
            if (refreshData)
                _gestorTipusComercials.fillAllTipusComercial();

            Search();
        }


        private void LlistatTipusComercials_Loaded(object sender, RoutedEventArgs e)
        {
            if (_loaded) {}
            // `btnDelete_Click` reads this flag before it filters again.
            _loaded = true;
        }

        #endregion


        #region Events

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            BtnEditar.IsEnabled = BtnEliminar.IsEnabled = RadGridTipusComercials.Items.Count > 0;
        }


        private void BtnAfegir_Click(object sender, RoutedEventArgs e)
        {
            // Add passes -1 to the editor, where edit passes the selected row's
            // `Id_TipusComercial`.
            var frm = new Editors.TipusComercials.TipusComercials(-1);
            // The main window stays disabled while the modal editor is open and is enabled again
            // after `ShowDialog` returns.
            Application.Current.MainWindow.IsEnabled = false;
            frm.Owner = Application.Current.MainWindow;
            frm.ShowInTaskbar = false;
            frm.ShowDialog();

            Application.Current.MainWindow.IsEnabled = true;
            // Only a true `FormResult` makes the list reload from the data source.
            if (frm.FormResult)
                InitTipusComercials(true);

            frm = null;
        }


        private void BtnEditar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridTipusComercials.SelectedItem != null)
            {
                var row = (DSTipusComercials.TipusComercialsRow)RadGridTipusComercials.SelectedItem;

                Editors.TipusComercials.TipusComercials frm = new Editors.TipusComercials.TipusComercials(row.Id_TipusComercial);
                Application.Current.MainWindow.IsEnabled = false;
                frm.Owner = Application.Current.MainWindow;
                frm.ShowInTaskbar = false;
                frm.ShowDialog();

                Application.Current.MainWindow.IsEnabled = true;
                if (frm.FormResult)
                    InitTipusComercials(true);

                frm = null;
            }
        }


        private void RadGridTipusComercials_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click reuses the edit path, so it does nothing when no row is selected.
            BtnEditar_Click(sender, e);
        }


        private void BtnEliminar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridTipusComercials.SelectedItem != null)
            {
                var row = (DSTipusComercials.TipusComercialsRow)RadGridTipusComercials.SelectedItem;

                if (MessageBox.Show(idiomas.mb_llistattipuscomercials_1 + row.Nom + "?" + Strings.Chr(13) + Strings.Chr(10) + idiomas.mb_el_proceso_no_se_puede_revertir, idiomas.mb_eliminacion_registro, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                {
                    // A separate instance loads only this record, so the grid's DataSet is not
                    // changed until the reload after a successful save.
                    var tipuscomercial = new TipusComercial();
                    tipuscomercial.fillTipuComercial(row.Id_TipusComercial);
                    tipuscomercial.FilaTipusComercial.Delete();
                    
                    // A false result leaves the list as it is and shows a warning notification.
                    var confirmated = tipuscomercial.Save();

                    if (confirmated)
                        InitTipusComercials(true);
                    else
                    {
                        var notificacio = new Controls.Notificacio(Controls.Notificacio.TipusMissatge.Advertencia, idiomas.mb_llistattipuscomercials_2 + Strings.Chr(13) + Strings.Chr(10) + idiomas.mb_atencion, idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                        notificacio.ShowDialog();

                        notificacio.Dispose();
                    }

                    // Disposed after both outcomes.
                    tipuscomercial.Dispose();
                }
            }
        }


        private void Search()
        {
            // When the loaded table has no rows, the grid is cleared.
            if (_gestorTipusComercials.DataSet.TipusComercials.Rows.Count > 0)
            {

                // Deleted rows are excluded first. `&&` then skips `HasColumnsMatches` for them,
                // so a deleted row's fields are never read, which would throw.
                int numRows = _gestorTipusComercials.DataSet.TipusComercials.Cast<DSTipusComercials.TipusComercialsRow>().Where(row => ((row.RowState != DataRowState.Deleted) && HasColumnsMatches(row))).Count();

                if (numRows > 0)
                {
                    DSTipusComercials.TipusComercialsRow[] enumerable = _gestorTipusComercials.DataSet.TipusComercials.Cast<DSTipusComercials.TipusComercialsRow>().Where(row => ((row.RowState != DataRowState.Deleted) && HasColumnsMatches(row))).ToArray();

                    // Merge copies the matches into a fresh dataset. The grid then binds to the
                    // filtered copy, and the full DataSet stays intact for the next filter.
                    DSTipusComercials table = new DSTipusComercials();
                    table.Merge(enumerable);

                    RadGridTipusComercials.DataContext = table;
                    RadGridTipusComercials.ItemsSource = table.TipusComercials;
                    RadGridTipusComercials.Rebind();
                }
                else
                {
                    // With no matching rows, the grid is left unbound instead of bound to an empty
                    // table.
                    RadGridTipusComercials.DataContext = null;
                    RadGridTipusComercials.ItemsSource = null;
                    RadGridTipusComercials.Rebind();
                }
            }
            else
            {
                RadGridTipusComercials.DataContext = null;
                RadGridTipusComercials.ItemsSource = null;
                RadGridTipusComercials.Rebind();
            }
        }


        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Clears the filter. Once the view has loaded, this shows every cached row again
            // without fetching.
            txtSearchText.Text = "";
            if (_loaded)
                InitTipusComercials(false);

            _loaded = true;
        }


        private void BtnExportar_Click(object sender, RoutedEventArgs e)
        {
            var size = radDataPager1.PageSize;
            // The pager's page size is set to 0 during the export and the saved size is restored
            // afterwards, so the export is not limited to the current page.
            radDataPager1.PageSize = 0;

            LlistatBase.Instance.ExportToExcelAction(RadGridTipusComercials);

            radDataPager1.PageSize = size;
        }


        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            Functions.TancarDocument(RadPaneGroup, "TipusComercials", "Home");
        }


        private void Text_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys rejected by both helper checks are marked handled, so they never reach the text
            // box.
            if (!Helpers.IsValidKey(e) && !Helpers.IsValidLetterKey(e))
                e.Handled = true;
        }


        private void Text_KeyUp(object sender, KeyEventArgs e)
        {
            // Each key release filters the cached rows again without fetching.
            InitTipusComercials(false);
        }

        #endregion


        #region Utility Methods

        private void InicialitzarTipusComercials()
        {
            // Automatic columns are off, so only the two columns below appear. Each `UniqueName`
            // must equal a DataTable column name for the filter to search it.
            RadGridTipusComercials.Columns.Clear();
            RadGridTipusComercials.AutoGenerateColumns = false;

            //Columna Id_TipusComercial
            GridViewDataColumn colIdTipusComercial = new GridViewDataColumn();
            colIdTipusComercial.Header = idiomas.id_tipuscomercial;
            colIdTipusComercial.UniqueName = "Id_TipusComercial";
            colIdTipusComercial.SetBinding(TextBox.TextProperty, new Binding("[Id_TipusComercial]"));
            colIdTipusComercial.IsReadOnly = true;
            colIdTipusComercial.Width = new GridViewLength(100, GridViewLengthUnitType.Star);
            // The column is hidden but stays in `Columns`, so the filter still searches it. For
            // example, typing "12" matches a row whose Id is 12 as well as any name containing
            // "12".
            colIdTipusComercial.IsVisible = false;

            //Columna Nom
            GridViewDataColumn colDescripcioGrup = new GridViewDataColumn();
            colDescripcioGrup.Header = idiomas.Nombre;
            colDescripcioGrup.UniqueName = "Nom";
            colDescripcioGrup.Width = new GridViewLength(100, GridViewLengthUnitType.Star);
            colDescripcioGrup.SetBinding(TextBox.TextProperty, new Binding("[Nom]"));

            RadGridTipusComercials.Columns.Add(colIdTipusComercial);
            RadGridTipusComercials.Columns.Add(colDescripcioGrup);
        }


        private bool HasColumnsMatches(DataRow row)
        {
            bool retVal = false;

            // Empty or whitespace-only text matches every row.
            if (this.txtSearchText.Text.Trim().Length == 0)
                return true;

            // `Regex.Escape` makes the text a literal pattern, and both sides are upper-cased, so
            // this is a case-insensitive substring test. For example, "com" becomes "COM" and
            // matches a name "Comercial Exterior" through "COMERCIAL EXTERIOR".
            Regex r = new Regex(Regex.Escape(txtSearchText.Text.Trim().ToUpper()));
            foreach (var column in RadGridTipusComercials.Columns)
            {
                if (column.UniqueName != null && column.UniqueName.Length > 0)
                {
                    // Grid columns with no field of that name in the row's table are skipped. The
                    // first column that matches ends the loop with true.
                    if (row.Table.Columns.Contains(column.UniqueName))
                    {
                        if (r.IsMatch(row[column.UniqueName].ToString().ToUpper()))
                        {
                            retVal = true;
                            break;
                        }
                    }
                }
            }

            return retVal;
        }

        #endregion

    }
}
