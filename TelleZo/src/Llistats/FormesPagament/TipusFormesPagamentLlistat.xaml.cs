/*
 * Lists payment method types in a grid and lets the user search, add, edit, delete and export
 * them. The data object in `_gestorTipusFP` holds every row loaded from the store.
 * `InitTipusFormaPagament` reloads it and then `Search` copies the rows that are not deleted and
 * match the search box into a new data set bound to the grid. Add, edit and delete work through
 * modal editors or a separate data object, and each reloads the list afterwards so the grid
 * reflects the stored state.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Sys.CoreGestor.DAL.TipusFormaPagament;
using TelleZo.Editors.FormesPagament;
using TelleZo.Resources.idiomas;
using Sys.CoreControls;
using TelleZo.Controls;

namespace TelleZo.Llistats.FormesPagament
{
    public partial class TipusFormesPagamentLlistat : UserControl
    {
        #region Variables {

        /// <summary>
        /// Pane group that hosts this list; `BtSortir_Click` passes it to
        /// `Functions.TancarDocument` to close the list.
        /// </summary>
        public RadPaneGroup RadPaneGroup;

        /// <summary>
        /// Holds the full unfiltered set of rows; `Search` reads it but binds only a filtered copy
        /// to the grid.
        /// </summary>
        private Sys.CoreGestor.BLL.TipusFormaPagament.TipusFormaPagament _gestorTipusFP = new Sys.CoreGestor.BLL.TipusFormaPagament.TipusFormaPagament();

        /// <summary>
        /// Set once the control has loaded; `btnDelete_Click` uses it to skip a reload before that
        /// point.
        /// </summary>
        bool _loaded = false;

        #endregion Variables }

        #region Constructors {

        public TipusFormesPagamentLlistat()
        {
            // Must run first, because the following steps use the named controls it creates.
            this.InitializeComponent();

            // At design time no handlers are wired and no data is loaded.
            if (!SysUtils.IsDesignerTime())
            {
                this.Loaded += new RoutedEventHandler(TipusFormesPagamentLlistat_Loaded);

                // The first load happens here, before the Loaded event fires.
                InitTipusFormaPagament(true);

                // Keeps Edit and Delete enabled only while the grid shows at least one row,
                // including after a search empties it.
                RadGridTipusFP.Items.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Items_CollectionChanged);
            }
        }

        #endregion Constructors }

        #region "Funciones"
        /// <summary>
        /// Every call re-reads all rows from the store and then reapplies the current search text.
        /// </summary>
        private void InitTipusFormaPagament(Boolean refreshData)
        {
            _gestorTipusFP.fillAllTipusFormaPagament();
            
            Search();
        }

        #endregion "Funciones"

        #region "Eventos"

        private void TipusFormesPagamentLlistat_Loaded(object sender, RoutedEventArgs e)
        {
            _loaded = true;
        }

        private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            BtnEditar.IsEnabled = BtnEliminar.IsEnabled = RadGridTipusFP.Items.Count > 0;
        }

        private void BtnAfegir_Click(object sender, RoutedEventArgs e)
        {
            // The editor gets -1 here, where `BtnEditar_Click` passes the selected row's id.
            TelleZo.Editors.FormesPagament.TipusFormaPagament GestorNouForma = new TelleZo.Editors.FormesPagament.TipusFormaPagament(-1);
            // The main window stays disabled while the modal editor is open and is re-enabled once
            // `ShowDialog` returns.
            Application.Current.MainWindow.IsEnabled = false;
            GestorNouForma.Owner = Application.Current.MainWindow;
            GestorNouForma.ShowInTaskbar = false;
            GestorNouForma.ShowDialog();
            Application.Current.MainWindow.IsEnabled = true;
            // The list is reloaded only when the editor reports a result of true, so a cancelled
            // dialog leaves the grid as it is.
            if (GestorNouForma.FormResult == true)
            {
                InitTipusFormaPagament(true);
            }
            GestorNouForma = null;
        }

        /// <summary>
        /// Also called from the grid's double-click with null event args, which this method never
        /// reads.
        /// </summary>
        private void BtnEditar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridTipusFP.Items.Count > 0 && RadGridTipusFP.SelectedItem != null)
            {
                // The grid's rows belong to the copied search data set, but their id still
                // identifies the record for the editor.
                DSTipusFormaPagament.TipusFormaPagamentRow row = (DSTipusFormaPagament.TipusFormaPagamentRow)RadGridTipusFP.SelectedItem;

                if (row != null)
                {
                    TelleZo.Editors.FormesPagament.TipusFormaPagament GestorForma = new TelleZo.Editors.FormesPagament.TipusFormaPagament(row.Id_TipusFormaPagament);
                    Application.Current.MainWindow.IsEnabled = false;
                    GestorForma.Owner = Application.Current.MainWindow;
                    GestorForma.ShowInTaskbar = false;
                    GestorForma.ShowDialog();
                    Application.Current.MainWindow.IsEnabled = true;
                    if (GestorForma.FormResult == true)
                    {
                        InitTipusFormaPagament(true);
                    }
                    GestorForma = null;
                }
                else
                {
                    MessageBox.Show(idiomas.mb_no_hay_elemento_seleccionado);
                }
            }
        }

        private void BtnEliminar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridTipusFP.Items.Count > 0 && RadGridTipusFP.SelectedItem != null)
            {
                MessageBoxResult result = MessageBox.Show(idiomas.mb_esta_seguro_que_quiere_eliminar_este_elemento, idiomas.mb_confirmacion, MessageBoxButton.YesNo);

                if (result == MessageBoxResult.Yes)
                {
                    // The selected row comes from the grid's copy, so its id is used to load a
                    // fresh row into a separate data object, which the using block disposes.
                    DSTipusFormaPagament.TipusFormaPagamentRow oTipusFormaPagamentRow = (DSTipusFormaPagament.TipusFormaPagamentRow)RadGridTipusFP.SelectedItem;

                    using (Sys.CoreGestor.BLL.TipusFormaPagament.TipusFormaPagament oTipusFormaPagament = new Sys.CoreGestor.BLL.TipusFormaPagament.TipusFormaPagament())
                    {
                        oTipusFormaPagament.fillTipusFormaPagament(oTipusFormaPagamentRow.Id_TipusFormaPagament);

                        if (oTipusFormaPagament.Loaded)
                        {
                            // Marks the freshly loaded row as deleted; `Save` then writes the
                            // deletion, and a false return shows a warning notification.
                            oTipusFormaPagament.FilaTipusFormaPagament.Delete();

                            if (!oTipusFormaPagament.Save())
                            {
                                Notificacio notificacio = new Notificacio(Notificacio.TipusMissatge.Advertencia, idiomas.mb_tipusformespagamentllistat_1, idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                                notificacio.ShowDialog();
                                notificacio.Dispose();
                            }
                        }
                    }

                    // Reloads whether or not the save succeeded, so the grid shows what is
                    // actually stored.
                    InitTipusFormaPagament(true);
                }
            }
        }

        #endregion "Eventos"
        private void Search()
        {
            if (_gestorTipusFP.DataSet.TipusFormaPagament.Rows.Count > 0)
            {
                // Rows marked as deleted are skipped, and the same filter is applied again below
                // to collect the matching rows.
                int count = _gestorTipusFP.DataSet.TipusFormaPagament.Where(row => row.RowState != System.Data.DataRowState.Deleted && this.HasColumnsMatches(row)).Count();

                if (count > 0)
                {
                    DSTipusFormaPagament.TipusFormaPagamentRow[] arow = _gestorTipusFP.DataSet.TipusFormaPagament.Where(row => row.RowState != System.Data.DataRowState.Deleted && this.HasColumnsMatches(row)).ToArray();

                    DSTipusFormaPagament dSTipusFormaPagamentsSearch = new DSTipusFormaPagament();
                    // `Merge` copies the matching rows into a new data set, so the grid is bound
                    // to a copy and not to `_gestorTipusFP`'s tables.
                    dSTipusFormaPagamentsSearch.Merge(arow);

                    RadGridTipusFP.DataContext = dSTipusFormaPagamentsSearch;
                    RadGridTipusFP.ItemsSource = dSTipusFormaPagamentsSearch.TipusFormaPagament;
                    RadGridTipusFP.Rebind();
                }
                else
                {
                    // No row matched the search, so the grid is unbound and shows nothing.
                    RadGridTipusFP.DataContext = null;
                    RadGridTipusFP.ItemsSource = null;
                    RadGridTipusFP.Rebind();
                }
            }
            else
            {
                // The source table is empty, so the grid is cleared the same way.
                RadGridTipusFP.DataContext = null;
                RadGridTipusFP.ItemsSource = null;
                RadGridTipusFP.Rebind();
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Clears the search box so the reload that follows shows every row.
            txtSearchText.Text = "";
            if (_loaded == true)
                InitTipusFormaPagament(false);

            _loaded = true;
        }

        private void BtnExportar_Click(object sender, RoutedEventArgs e)
        {
            // Paging is turned off by setting the page size to 0 during the export, and the saved
            // size is restored afterwards.
            int pageSize = radDataPager1.PageSize;
            radDataPager1.PageSize = 0;
            LlistatBase.Instance.ExportToExcelAction(RadGridTipusFP);
            radDataPager1.PageSize = pageSize;
        }

        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            Functions.TancarDocument(RadPaneGroup, "TiposFP", "Home");
        }

        private void Text_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Char validation
            if (!(TelleZo.Resources.Helpers.IsValidKey(e) || TelleZo.Resources.Helpers.IsValidLetterKey(e)))
            {
                // Marking the event handled drops any key that neither helper accepts.
                e.Handled = true;
            }
        }

        private void Text_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Each key release reloads all rows from the store and filters them again.
            InitTipusFormaPagament(false);
        }

        private void RadGridTipusFP_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            BtnEditar_Click(sender, null);
        }

        private bool HasColumnsMatches(System.Data.DataRow row)
        {
            Boolean retorn = false;

            // A blank or whitespace-only search matches every row.
            if (txtSearchText.Text.Trim().Length == 0)
            {
                return true;
            }
            else
            {
                // The search text is used as a regular expression (as a literal when it is not a
                // valid one). Both pattern and cell text are upper-cased, so matching ignores case:
                // "efe" finds "Efectiu".
                System.Text.RegularExpressions.Regex rex = Functions.SearchRegex(txtSearchText.Text.Trim().ToUpper());

                // Only grid columns whose `UniqueName` is also a column of the row's table are
                // tested; other columns are skipped.
                foreach (Telerik.Windows.Controls.GridViewColumn column in RadGridTipusFP.Columns)
                {
                    if (column.UniqueName != null && column.UniqueName.Length > 0)
                    {
                        if (row.Table.Columns.Contains(column.UniqueName))
                        {
                            // The first column that matches makes the row match, and the loop
                            // stops there.
                            if (rex.IsMatch(row[column.UniqueName].ToString().ToUpper()))
                            {
                                retorn = true;
                                break;
                            }
                        }
                    }
                }

                return retorn;
            }
        }
    }
}
