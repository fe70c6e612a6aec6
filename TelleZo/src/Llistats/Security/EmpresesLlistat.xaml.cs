/*
 * Lists companies in a Telerik grid and filters them by search text, with buttons to add, edit,
 * delete and export, and one to close the pane. The _gestorEmpreses manager holds the loaded
 * company table. InitEmpreses optionally reloads that table, then Search copies the rows that are
 * not deleted and match the text into a new DSEmpreses and binds the grid to that copy. Add and
 * edit open the company editor modally and reload only when it reports success. Delete reloads
 * afterwards in every case, and the grid's item count drives whether Edit and Delete are enabled.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;
using System.Text.RegularExpressions;
using System.Data;
using Telerik.Windows.Controls;
using TelleZo.Resources.idiomas;
using Sys.CoreControls;
using Sys.CoreGestor.BLL.Empreses;
using Sys.CoreGestor.DAL.Empreses;

namespace TelleZo.Llistats.Security
{
    public partial class EmpresesLlistat : UserControl
    {
        /// <summary>
        /// Public so the host can set it; BtSortir_Click passes it to Functions.TancarDocument when
        /// the list is closed.
        /// </summary>
        public RadPaneGroup RadPaneGroup;

        /// <summary>
        /// Keeps the full loaded table, so typing only re-filters it and does not call
        /// fillAllEmpreses again.
        /// </summary>
        Empresa _gestorEmpreses = new Empresa();
        /// <summary>
        /// Set by the Loaded event and read by btnDelete_Click, which skips the re-filter before
        /// the control has loaded.
        /// </summary>
        bool _loaded = false;

        public EmpresesLlistat()
        {
            this.InitializeComponent();

            // At design time no data is loaded and no handlers are attached.
            if (!SysUtils.IsDesignerTime())
            {
                //initialitzacio de botons i funcionalitats
                InitEmpreses(true);
                // Attached after the first InitEmpreses call, so only later rebinds reach this
                // handler.
                RadGridEmpreses.Items.CollectionChanged += new NotifyCollectionChangedEventHandler(Items_CollectionChanged);
                this.Loaded += new RoutedEventHandler(EmpresesLlistat_Loaded);
            }
        }

        /// <summary>
        /// refreshData true reloads the table from the manager; false only re-filters what is
        /// already loaded.
        /// </summary>
        private void InitEmpreses(bool refreshData)
        {
            if (refreshData)
                _gestorEmpreses.fillAllEmpreses();

            Search();
        }

        private void EmpresesLlistat_Loaded(object sender, RoutedEventArgs e)
        {
            _loaded = true;
        }

        #region botons
        /// <summary>
        /// When a filter leaves the grid empty, both buttons are disabled; any match enables them
        /// again.
        /// </summary>
        void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            //DESHABILITAR BOTONES 14/04/11
            //aqui miraremos si la grid se quedara sin items y si es asi deshabilitaremos los botones necesarios
            BtnEditar.IsEnabled = BtnEliminar.IsEnabled = RadGridEmpreses.Items.Count > 0; //controlar los datos del grid, si no hay datos los botones actuarán en consecuencia
        }

        private void BtnAfegir_Click(object sender, RoutedEventArgs e)
        {
            // Id 0 opens the editor for a new company, while the edit path passes the selected
            // Id_Empresa.
            TelleZo.Editors.Security.Empresa pEmpresa = new TelleZo.Editors.Security.Empresa(0);

            // The main window stays disabled until the modal editor closes, and then it is enabled
            // again.
            System.Windows.Application.Current.MainWindow.IsEnabled = false;
            pEmpresa.Owner = System.Windows.Application.Current.MainWindow;
            pEmpresa.ShowInTaskbar = false;
            pEmpresa.ShowDialog();

            if (pEmpresa.FormResult) //guardamos los datos i refrescamos el grid
                InitEmpreses(true);

            System.Windows.Application.Current.MainWindow.IsEnabled = true;
            pEmpresa = null;
        }

        private void BtnEditar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridEmpreses.Items.Count > 0 && RadGridEmpreses.SelectedItem != null)
            {
                // The selected item is a row of the DSEmpreses copy built in Search, so Id_Empresa
                // is read from that copy.
                DSEmpreses.EmpresesVistaRow item = (DSEmpreses.EmpresesVistaRow)RadGridEmpreses.SelectedItem;
                if (item != null)
                {
                    TelleZo.Editors.Security.Empresa pEmpresa = new TelleZo.Editors.Security.Empresa(item.Id_Empresa);

                    System.Windows.Application.Current.MainWindow.IsEnabled = false;
                    pEmpresa.Owner = System.Windows.Application.Current.MainWindow;
                    pEmpresa.ShowInTaskbar = false;
                    pEmpresa.ShowDialog();

                    if (pEmpresa.FormResult) //guardamos los datos i refrescamos el grid
                        InitEmpreses(true);

                    pEmpresa = null;
                    System.Windows.Application.Current.MainWindow.IsEnabled = true;

                }
                else
                    MessageBox.Show(idiomas.mb_no_hay_elemento_seleccionado);

                item = null;
            }
        }

        /// <summary>
        /// Deleting asks for two confirmations, then loads the company by id into its own Empresa
        /// instance. It marks the row deleted and saves it. If Save returns false, an error is
        /// shown.
        /// </summary>
        private void BtnEliminar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridEmpreses.Items.Count > 0 && RadGridEmpreses.SelectedItem != null)
            {
                DSEmpreses.EmpresesVistaRow item = (DSEmpreses.EmpresesVistaRow)RadGridEmpreses.SelectedItem;

                if (MessageBox.Show(idiomas.mb_empresesllistat_1 + item.NomEmpresa + "?" + (char)13 + (char)10 + idiomas.mb_empresesllistat_2, idiomas.mb_confirmacion, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    if (MessageBox.Show(idiomas.mb_empresesllistat_3 + item.NomEmpresa + "?, " + idiomas.mb_empresesllistat_4, idiomas.mb_confirmacion, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        using (Empresa pEmpresa = new Empresa())
                        {
                            pEmpresa.fillEmpresa(item.Id_Empresa);

                            // If the company could not be loaded, nothing is deleted and no
                            // message is shown.
                            if (pEmpresa.Loaded)
                            {
                                pEmpresa.FilaEmpresa.Delete();

                                bool result = pEmpresa.Save();

                                if (!result)
                                    MessageBox.Show(idiomas.mb_empresesllistat_5 + item.NomEmpresa + idiomas.mb_empresesllistat_6 + (char)13 + (char)10 + idiomas.mb_se_ha_cancelado_la_eliminacion, idiomas.mb_error_al_eliminar, MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                            }
                        }
                    }
                }

                item = null;
                // The reload runs even when the user declines a confirmation.
                InitEmpreses(true);
            }
        }
        #endregion

        #region Search

        private void Search()
        {
            // With an empty table the grid is cleared as well.
            if (_gestorEmpreses.DataSet.EmpresesVista.Rows.Count > 0)
            {
                // Deleted rows are filtered out first, because reading the values of a deleted
                // DataRow throws. The count decides whether the grid is bound or cleared.
                int num = _gestorEmpreses.DataSet.EmpresesVista.Cast<DSEmpreses.EmpresesVistaRow>().Where(row => row.RowState != DataRowState.Deleted && HasColumnsMatches(row)).Count<DSEmpreses.EmpresesVistaRow>();

                if (num > 0)
                {
                    DSEmpreses.EmpresesVistaRow[] results = (from DSEmpreses.EmpresesVistaRow empresaVista in _gestorEmpreses.DataSet.EmpresesVista.Cast<DSEmpreses.EmpresesVistaRow>().Where(row => row.RowState != DataRowState.Deleted && HasColumnsMatches(row)) select empresaVista).ToArray();

                    DSEmpreses ds = new DSEmpreses();

                    // Turned off before Merge, so the copied rows are not checked against the new
                    // data set's constraints.
                    ds.EnforceConstraints = false;
                    // Merge copies the matching rows, so the grid shows a copy and the manager's
                    // table keeps all rows for later searches.
                    ds.Merge(results);

                    this.RadGridEmpreses.DataContext = ds;
                    RadGridEmpreses.ItemsSource = ds.EmpresesVista;
                    RadGridEmpreses.Rebind();
                }
                else
                {
                    this.RadGridEmpreses.DataContext = null;
                    RadGridEmpreses.ItemsSource = null;
                    RadGridEmpreses.Rebind();
                }
            }
            else
            {
                this.RadGridEmpreses.DataContext = null;
                RadGridEmpreses.ItemsSource = null;
                RadGridEmpreses.Rebind();
            }
        }
        #endregion


        /// <summary>
        /// Clears the search text and re-filters without reloading, but only once the control has
        /// loaded.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            txtSearchText.Text = "";
            if (_loaded)
                InitEmpreses(false);
            _loaded = true;
        }

        private void BtnExportar_Click(object sender, RoutedEventArgs e)
        {
            int pagerSavedPageSize = radDataPager1.PageSize;
            // PageSize 0 turns paging off, so the export sees every filtered row and not only the
            // current page. The saved size is restored afterwards.
            radDataPager1.PageSize = 0;
            LlistatBase.Instance.ExportToExcelAction(RadGridEmpreses);
            radDataPager1.PageSize = pagerSavedPageSize;
        }

        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            Functions.TancarDocument(RadPaneGroup, "Empresas", "Home");
        }

        private void Text_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // A key is blocked unless one of the two helpers accepts it.
            if (!TelleZo.Resources.Helpers.IsValidKey(e) && !TelleZo.Resources.Helpers.IsValidLetterKey(e))
                e.Handled = true;
        }

        private void Text_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Each key release re-filters the loaded table against the current text.
            InitEmpreses(false);
        }

        private void RadGridEmpreses_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The edit handler does not read its event arguments, so null is passed.
            BtnEditar_Click(sender, null);
        }

        /// <summary>
        /// Returns true for blank search text. Otherwise a row matches if any grid column whose
        /// UniqueName is also a table column matches the pattern. For example, "bar" upper-cases to
        /// "BAR" and matches a NomEmpresa of "Barcelona SA".
        /// </summary>
        private bool HasColumnsMatches(DataRow row)
        {
            bool HasMatches = false;
            if (txtSearchText.Text.Trim().Length == 0)
                return true;
            // The typed text is used as a regular expression pattern, so characters such as "."
            // keep their regex meaning; an invalid pattern such as "(" is searched as literal text.
            // Both sides are upper-cased so matching ignores case.
            Regex rx = Functions.SearchRegex(txtSearchText.Text.Trim().ToUpper());
            // Columns with no UniqueName, or whose UniqueName is not in the table, are skipped.
            // The loop stops at the first match.
            foreach (Telerik.Windows.Controls.GridViewColumn col in RadGridEmpreses.Columns)
            {
                if (col.UniqueName != null && col.UniqueName.Length > 0)
                    if (row.Table.Columns.Contains(col.UniqueName))
                    {
                        if (rx.IsMatch(row[col.UniqueName].ToString().ToUpper()))
                        {
                            HasMatches = true;
                            break;
                        }
                    }
            }
            return HasMatches;
        }

    }
}
