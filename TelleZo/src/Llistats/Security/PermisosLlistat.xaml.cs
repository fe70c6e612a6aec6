/*
 * Lists access permissions in a Telerik grid and narrows the list as text is typed into a search
 * box. _gestorPermisos keeps all loaded permissions; InitPermisos can reload them before Search
 * rebinds the grid to a new DSEmpreses holding copies of the rows that HasColumnsMatches accepts.
 * New and edited permissions go through a modal editor, and deletions go through a separate
 * Permiso business object. After each saved change the list is reloaded with InitPermisos(true).
 * _loaded, set on Loaded, controls whether clearing the search redraws the grid.
 */
using TelleZo.Controls;
using TelleZo.Editors.Security;
using TelleZo.Resources.idiomas;
using Sys.CoreControls;
using Sys.CoreGestor.BLL.Security;
using Sys.CoreGestor.DAL.Empreses;
using System;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace TelleZo.Llistats.Security
{
    /// <summary>
    /// Lógica de interacción para PermisosLlistat.xaml
    /// </summary> 
    public partial class PermisosLlistat : UserControl
    {
        #region V A R I A B L E S -------------------------

       /// <summary>
       /// Pane group hosting this list, handed to TancarDocument when the user closes it.
       /// </summary>
       public RadPaneGroup RadPaneGroup;
       /// <summary>
       /// Holds the full loaded permission table from which every search result is copied.
       /// </summary>
       readonly Sys.CoreGestor.BLL.Security.Permiso _gestorPermisos = new Sys.CoreGestor.BLL.Security.Permiso();
       /// <summary>
       /// True after the Loaded event or after the first btnDelete_Click call.
       /// </summary>
       private bool _loaded = false;

        #endregion

        #region F U N C I O N E S ------------------------------
       
/// <summary>
       /// Reset Grids
       /// </summary>
       private void InitPermisos(bool refreshData)
       {          
           // Passing false skips the reload and only reapplies the current search text.
           if (refreshData) _gestorPermisos.fillAllPermisos();
           Search();

       }

       /// <summary>
       /// Edit and delete are usable only while the grid lists at least one permission.
       /// </summary>
       void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
       {
           BtnEditar.IsEnabled = BtnEliminar.IsEnabled = RadGridPermisos.Items.Count > 0 ? true : false;
       }

       #endregion

        #region E V E N T O S -----------------------------------


       private void BtnAfegir_Click(object sender, RoutedEventArgs e)
       {
           // Id 0 starts the editor on a new permission.
           Editors.Security.Permiso f = new Editors.Security.Permiso(0);
           Application.Current.MainWindow.IsEnabled = false;
           f.Owner = Application.Current.MainWindow;
           f.ShowInTaskbar = false;
           f.ShowDialog();
           // Only a saved change reloads the list; cancelling keeps the current rows and filter.
           if (f.FormResult) InitPermisos(true);
           Application.Current.MainWindow.IsEnabled = true;
           f = null;
       }

       private void BtnEditar_Click(object sender, RoutedEventArgs e)
       {
           if (RadGridPermisos.Items.Count > 0 && RadGridPermisos.SelectedItem != null)
           {
               DSEmpreses.PermisosRow row1 = (DSEmpreses.PermisosRow)RadGridPermisos.SelectedItem;
               if (row1 != null)
               {
                   // Only the Id_Permiso of the selected copy is passed; the editor loads the
                   // permission itself, with the main window disabled until it closes.
                   Editors.Security.Permiso f = new Editors.Security.Permiso(row1.Id_Permiso);
                   Application.Current.MainWindow.IsEnabled = false;
                   f.Owner = Application.Current.MainWindow;
                   f.ShowInTaskbar = false;
                   f.ShowDialog();
                   if (f.FormResult) InitPermisos(true);
                   f = null;
                   Application.Current.MainWindow.IsEnabled = true;
               }
               else
                   MessageBox.Show(idiomas.mb_no_hay_elemento_seleccionado);
           }

       }

       private void BtnEliminar_Click(object sender, RoutedEventArgs e)
       {
           if (RadGridPermisos.Items.Count > 0 && RadGridPermisos.SelectedItem != null)
           {
               DSEmpreses.PermisosRow row = (DSEmpreses.PermisosRow)RadGridPermisos.SelectedItem;
               // A permission whose CodiAccess is exactly P000000001 is refused with a warning
               // instead of being deleted.
               if (row.CodiAccess == "P000000001")
               {
                   TelleZo.Controls.Notificacio notifica = new Notificacio(Notificacio.TipusMissatge.Advertencia, idiomas.mb_llistatgrupllistat_1, idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                   notifica.ShowDialog();
                   notifica.Dispose();
               }
               else
               {
                   if (MessageBox.Show(idiomas.mb_llistatgrupllistat_2, idiomas.mb_confirmacion, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                   {
                       // Loads only this permission into its own business object, deletes its row
                       // and saves; if it does not report Loaded, nothing is deleted, and the
                       // object is disposed either way.
                       using (Sys.CoreGestor.BLL.Security.Permiso gestor = new Sys.CoreGestor.BLL.Security.Permiso())
                       {
                           gestor.fillPermiso(row.Id_Permiso);
                           if (gestor.Loaded)
                           {
                               gestor.FilaPermiso.Delete();
                               gestor.Save();
                           }
                       }
                   }
                   // Reloads all permissions even when the user answered No.
                   InitPermisos(true);

               }
           }

       }

       #endregion

        #region S E A R C H ----------------------------------

       /// <summary>
       /// Cerca implementada
       /// </summary>
        private void Search()
        {
            // With no permissions loaded, Search does nothing and the grid keeps whatever it was
            // bound to.
            if (_gestorPermisos.DataSet.Permisos.Rows.Count > 0)
            {
                // Deleted rows never count as matches.
                int count =
_gestorPermisos.DataSet.Permisos.Cast<DSEmpreses.PermisosRow>().Where(row => row.RowState != DataRowState.Deleted && HasColumnsMatches(row)).Count();

                if (count > 0)
                {
                    var matchingRows =
    _gestorPermisos.DataSet.Permisos.Cast<DSEmpreses.PermisosRow>().Where(row => row.RowState != DataRowState.Deleted && HasColumnsMatches(row)).ToArray();

                    // The grid gets a new data set with copies of the matches, so the next search
                    // always starts from _gestorPermisos.
                    DSEmpreses tmpDS = new DSEmpreses();
                    tmpDS.Merge(matchingRows);
                    RadGridPermisos.DataContext = tmpDS;
                    RadGridPermisos.ItemsSource = tmpDS.Permisos;
                    RadGridPermisos.Rebind();

                }
                else
                {
                    // No match leaves the grid empty, which greys out edit and delete through
                    // Items_CollectionChanged.
                    RadGridPermisos.DataContext = null;
                    RadGridPermisos.ItemsSource = null;
                    RadGridPermisos.Rebind();

                }
            }
        }

        /// <summary>
        /// Empties the search box; before Loaded the first call only sets _loaded, after that it
        /// shows all loaded permissions without reloading.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            txtSearchText.Text = "";
            if (_loaded)  InitPermisos(false);
            _loaded = true;
        }

        private void BtnExportar_Click(object sender, RoutedEventArgs e)
        {
            int totalItems =radDataPager1.PageSize;
            // Paging is switched off with PageSize 0 so the export includes all rows, then the
            // saved page size is put back.
            radDataPager1.PageSize = 0;
            LlistatBase.Instance.ExportToExcelAction(RadGridPermisos);
            radDataPager1.PageSize = totalItems;
        }

        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            Functions.TancarDocument(RadPaneGroup, "Permisos", "Home");
        }

        /// <summary>
        /// Textbox propiedades
        /// </summary>
        private void Text_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys rejected by both helpers are marked handled, so they never reach the search
            // box.
            if (!TelleZo.Resources.Helpers.IsValidKey(e) && !TelleZo.Resources.Helpers.IsValidLetterKey(e))
                e.Handled = true;
        }

        private void Text_KeyUp(object sender, KeyEventArgs e)
        {
            // Reapplies the filter after each key release without going back to storage.
            InitPermisos(false);
        }

        /// <summary>
        /// Para editar con el doble click
        /// </summary>
        private void RadGridPermisos_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click runs the edit handler on the current selection.
            BtnEditar_Click(BtnEditar, null);
        }

        /// <summary>
        /// Returns true for a blank search, otherwise for a row where any searched cell contains
        /// the text ignoring case. Both sides are uppercased and the text is regex-escaped, so "p0"
        /// becomes P0 and matches P000000001 literally.
        /// </summary>
        private bool HasColumnsMatches(DataRow row)
        {
            bool result = false;
            if (txtSearchText.Text.Trim().Length == 0)
                return true;

            Regex regex = new Regex(Regex.Escape(txtSearchText.Text.Trim().ToUpper()));   
 
            // A grid column is searched only if its UniqueName names a column of the row's table;
            // the loop stops at the first hit.
            foreach (var column in RadGridPermisos.Columns)
            {
                if (column.UniqueName != null && column.UniqueName.Length > 0)
                {
                    if (row.Table.Columns.Contains(column.UniqueName))
                    {
                        if (regex.IsMatch(row[column.UniqueName].ToString().ToUpper()))
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }

            return result;
        }

        #endregion 

        public PermisosLlistat()
        {
            this.InitializeComponent();

            // No data is loaded and no handlers are attached while running in the designer.
            if (!SysUtils.IsDesignerTime())
            {

                 InitPermisos(true);
                // Hooked up after the first load, so button state tracks later changes to the
                // grid's items.
                this.RadGridPermisos.Items.CollectionChanged += new NotifyCollectionChangedEventHandler(Items_CollectionChanged);
                this.Loaded += new System.Windows.RoutedEventHandler(PermisosLlistat_Loaded);
            }
        }

        void PermisosLlistat_Loaded(object sender, RoutedEventArgs e)
        {
            _loaded = true;
        }

    }
}
