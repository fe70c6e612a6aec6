/*
 * Lists security groups in a Telerik grid and filters them as the user types in a search box.
 * _gestorGrups holds every loaded group; InitGrups optionally reloads it, then Search copies the
 * rows that pass HasColumnsMatches into a fresh DSEmpreses and binds the grid to that copy. Add
 * and edit open a modal editor, and delete uses a separate Grup business object. Each saved change
 * calls InitGrups(true), so the grid is rebuilt from a reload. The _loaded flag, set by the Loaded
 * event, decides whether clearing the search refreshes the grid.
 */
using TelleZo.Controls;
using TelleZo.Editors.Security;
using TelleZo.Resources;
using TelleZo.Resources.idiomas;
using Sys.CoreControls;
using Sys.CoreGestor;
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
using WinForms = System.Windows.Forms;

namespace TelleZo.Llistats.Security
{
    /// <summary>
    /// Lógica de interacción para GrupsLlistat.xaml
    /// </summary> 
    public partial class GrupsLlistat : UserControl
    {
        #region V A R I A B L E S -------------------------

       /// <summary>
       /// Pane group that hosts this list; BtSortir_Click passes it on when closing the document.
       /// </summary>
       public RadPaneGroup RadPaneGroup;
       /// <summary>
       /// Source of every search: Search filters its Grups table, and once a search finds rows the
       /// grid shows copies of them rather than these rows.
       /// </summary>
       readonly Sys.CoreGestor.BLL.Security.Grup _gestorGrups=new Sys.CoreGestor.BLL.Security.Grup();
       /// <summary>
       /// Becomes true once the control raises Loaded, or after the first btnDelete_Click.
       /// </summary>
       private bool _loaded=false;

        #endregion

        #region F U N C I O N E S ------------------------------
       
/// <summary>
       /// Reset Grids
       /// </summary>
       private void InitGrups(bool refreshData)
       {
           // With refreshData false only the filter is reapplied to the rows already held, which
           // is what typing does.
           if (refreshData) _gestorGrups.fillAllGrups();
           Search();

       }

       /// <summary>
       /// Enables editing and deleting only while the grid shows at least one row, so both buttons
       /// grey out when a search matches nothing.
       /// </summary>
       void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
       {
           BtnEditar.IsEnabled = BtnEliminar.IsEnabled = RadGridGrups.Items.Count > 0 ? true : false;
       }

       #endregion

        #region E V E N T O S -----------------------------------


       private void BtnAfegir_Click(object sender, RoutedEventArgs e)
       {
           // Id 0 opens the editor for a new group.
           Editors.Security.Grup f = new Editors.Security.Grup(0);
           // The main window stays disabled while the editor is open and is enabled again after
           // ShowDialog returns.
           Application.Current.MainWindow.IsEnabled = false;
           f.Owner = Application.Current.MainWindow;
           f.ShowInTaskbar = false;
           f.ShowDialog();
           // Reloads from storage only when the editor reports a saved change; a cancelled dialog
           // leaves the grid as it was.
           if (f.FormResult) InitGrups(true);
           f = null;
           Application.Current.MainWindow.IsEnabled = true;

       }

       private void BtnEditar_Click(object sender, RoutedEventArgs e)
       {
           if (RadGridGrups.Items.Count > 0 && RadGridGrups.SelectedItem != null)
           {
               // The selected item is a row of the copy Search built, so only its Id_Grup is
               // passed on and the editor loads the group itself.
               DSEmpreses.GrupsRow row1 = (DSEmpreses.GrupsRow)RadGridGrups.SelectedItem;
               if (row1 != null)
               {
                   Editors.Security.Grup f = new Editors.Security.Grup(row1.Id_Grup);
                   Application.Current.MainWindow.IsEnabled = false;
                   f.Owner = Application.Current.MainWindow;
                   f.ShowInTaskbar = false;
                   f.ShowDialog();
                   if (f.FormResult) InitGrups(true);
                   Application.Current.MainWindow.IsEnabled = true;
                   f = null;
               }
               else
                   MessageBox.Show(idiomas.mb_no_hay_elemento_seleccionado);
           }

       }

       private void BtnEliminar_Click(object sender, RoutedEventArgs e)
       {
           if (RadGridGrups.Items.Count > 0 && RadGridGrups.SelectedItem != null)
           {
               DSEmpreses.GrupsRow row = (DSEmpreses.GrupsRow)RadGridGrups.SelectedItem;
               // The group named Administradores, ignoring surrounding spaces, cannot be deleted;
               // a warning is shown instead.
               if (row.Nom.Trim() == "Administradores")
               {
                   TelleZo.Controls.Notificacio notifica = new Notificacio(Notificacio.TipusMissatge.Advertencia, idiomas.mb_llistatgrupllistat_1, idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                   notifica.ShowDialog();
                   notifica.Dispose();
               }
               else
               {
                   if (MessageBox.Show(idiomas.mb_llistatgrupllistat_2, idiomas.mb_confirmacion, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                   {
                       // A separate business object loads just this group, marks its row deleted
                       // and saves it, leaving the rows in _gestorGrups untouched; if it does not
                       // report Loaded, nothing is deleted.
                       using (Sys.CoreGestor.BLL.Security.Grup gestor = new Sys.CoreGestor.BLL.Security.Grup())
                       {
                           gestor.fillGrup(row.Id_Grup);
                           if (gestor.Loaded)
                           {
                               gestor.FilaGrup.Delete();
                               gestor.Save();
                           }
                       }
                   }
                   // Runs whether or not the user confirmed, reloading all groups so a deleted one
                   // drops out of the grid.
                   InitGrups(true);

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
           // When no groups are loaded at all, the grid binding is left as it is instead of being
           // cleared.
           if (_gestorGrups.DataSet.Grups.Rows.Count > 0)
            {
                // Rows marked Deleted are skipped both in this count and in the array built below.
                int count =
_gestorGrups.DataSet.Grups.Cast<DSEmpreses.GrupsRow>().Where(row => row.RowState != DataRowState.Deleted && HasColumnsMatches(row)).Count();

                if (count > 0)
                {
                    var matchingRows =
    _gestorGrups.DataSet.Grups.Cast<DSEmpreses.GrupsRow>().Where(row => row.RowState != DataRowState.Deleted && HasColumnsMatches(row)).ToArray();

                    // DataSet.Merge copies the matching rows into a new data set, so every search
                    // rebuilds the list from the full set in _gestorGrups.
                    DSEmpreses tmpDS = new DSEmpreses();
                    tmpDS.Merge(matchingRows);
                    RadGridGrups.DataContext = tmpDS;
                    RadGridGrups.ItemsSource = tmpDS.Grups;
                    RadGridGrups.Rebind();

                }
                else
                {
                    // With no match the grid is unbound and emptied, which also disables edit and
                    // delete through Items_CollectionChanged.
                    RadGridGrups.DataContext = null;
                    RadGridGrups.ItemsSource = null;
                    RadGridGrups.Rebind();

                }
            }
        }

        /// <summary>
        /// Clears the search text; the first call before Loaded only sets _loaded, later calls show
        /// the full list again without reloading.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            txtSearchText.Text = "";
            if (_loaded) InitGrups(false);
            _loaded = true;
        }

        private void BtnExportar_Click(object sender, RoutedEventArgs e)
        {
            int totalItems =radDataPager1.PageSize;
            // PageSize 0 turns paging off so the export covers every row, not just the current
            // page; the previous size is restored afterwards.
            radDataPager1.PageSize = 0;
            LlistatBase.Instance.ExportToExcelAction(RadGridGrups);
            radDataPager1.PageSize = totalItems;
        }

        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            Functions.TancarDocument(RadPaneGroup, "Grupos", "Home");
        }

        /// <summary>
        /// Textbox propiedades
        /// </summary>
        private void Text_KeyDown(object sender, KeyEventArgs e)
        {
            // Swallows any key that neither helper accepts, so only those keys reach the search
            // box.
            if (!TelleZo.Resources.Helpers.IsValidKey(e) && !TelleZo.Resources.Helpers.IsValidLetterKey(e))
                e.Handled = true;
        }

        private void Text_KeyUp(object sender, KeyEventArgs e)
        {
            // Re-filters on every key release, using the groups already loaded.
            InitGrups(false);
        }

        /// <summary>
        /// Para editar con el doble click
        /// </summary>
        private void RadGridGrups_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking acts like the edit button on the selected row; BtnEditar_Click does
            // not read its event arguments.
            BtnEditar_Click(BtnEditar, null);
        }

        /// <summary>
        /// Case-insensitive substring match: the trimmed search text is uppercased and
        /// regex-escaped, and each cell's text is uppercased before matching. Typing " adm "
        /// searches for ADM, which matches ADMINISTRADORES. A blank search matches every row.
        /// </summary>
        private bool HasColumnsMatches(DataRow row)
        {
            bool result = false;
            if (txtSearchText.Text.Trim().Length == 0)
                return true;

            Regex regex = new Regex(Regex.Escape(txtSearchText.Text.Trim().ToUpper()));   
 
            // Only grid columns whose UniqueName is also a column of the row's table are searched,
            // and the first matching cell ends the loop.
            foreach (var column in RadGridGrups.Columns)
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

        public GrupsLlistat()
        {
            this.InitializeComponent();

            // Binds the grid to the loaded table first; InitGrups then rebinds it to the filtered
            // copy when groups exist.
            RadGridGrups.DataContext =_gestorGrups;
            RadGridGrups.ItemsSource = _gestorGrups.DataSet.Grups;

            // In the designer no data is loaded and no handlers are attached.
            if (!SysUtils.IsDesignerTime())
            {
                InitGrups(true);
                // Attached after the first load, so the buttons follow each later change of the
                // grid's items.
                this.RadGridGrups.Items.CollectionChanged += new NotifyCollectionChangedEventHandler(Items_CollectionChanged);
                this.Loaded += new System.Windows.RoutedEventHandler(GrupsLlistat_Loaded);

            }

        }

        void GrupsLlistat_Loaded(object sender, RoutedEventArgs e)
        {
            _loaded = true;
        }

    }
}
