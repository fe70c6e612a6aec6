/*
 * A WPF window edits one security group row and the permission links attached to it. The
 * constructor either creates or loads the group through the business-layer group object. It then
 * binds the name box to that row and fills the permission lookup column and the grid of the
 * group's links that are not marked deleted. Adding a permission opens a search window that lists
 * only permissions not yet linked; picking one adds the link through the group object and opens a
 * GrupPermiso dialog on the new row. Edits and deletes change the link rows in place, and Save
 * hands everything to the group object's Save, setting FormResult only when that succeeds.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Sys.CoreGestor.DAL.Empreses;
using TelleZo.Controls;

namespace TelleZo.Editors.Security
{
    /// <summary>
    /// Lógica de interacción para Grup.xaml
    /// </summary>
    public partial class Grup : Window
    {

        #region Properties

        /// <summary>
        /// True only after BtnSave_Click saved successfully; Cancel and every other close leave it
        /// false.
        /// </summary>
        public bool FormResult { get { return (_formResult); } set { _formResult = value; } }

        #endregion

        #region Publics

        public Grup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// An Id_Grup of 0 creates a new group; any other value loads that group for editing. If
        /// either step fails nothing is bound and the window closes as soon as it is loaded.
        /// </summary>
        public Grup(int Id_Grup) : this()
        {
           if (Id_Grup == 0) 
                NewGrup();
            else
                ModGrup(Id_Grup);
            // If creating or loading failed, _editingRow is still null and a Loaded handler
            // already closes the window, so binding is skipped to avoid dereferencing the null
            // row.
            if (_editingRow == null)
                return;
            // This data set is passed to AddPermisoToGrup, and the new link is then looked up
            // among _editingRow's child rows, so it must be the set the editing row belongs to.
            _dsEmpreses = _gestorGrups.DataSet;
            InitGestorsAndControls();
        }

        #endregion

        #region Privates

        #region Fields

        /// <summary>
        /// The group row being edited; null when creation or loading failed.
        /// </summary>
        DSEmpreses.GrupsRow _editingRow;
        DSEmpreses _dsEmpreses = new DSEmpreses();
        Sys.CoreGestor.BLL.Security.Grup _gestorGrups = new Sys.CoreGestor.BLL.Security.Grup();
        Sys.CoreGestor.BLL.Security.Permiso _gestorPermisos = new Sys.CoreGestor.BLL.Security.Permiso();
        /// <summary>
        /// The search grid and its host window are rebuilt on every RebindSearch; containerWindow
        /// is null whenever no search is showing.
        /// </summary>
        SearchGrid supportSearch;
        Window containerWindow;
        /// <summary>
        /// Columns shown by the search grid; filled once from InitGestorsAndControls.
        /// </summary>
        List<ColumnDefinitionGrid> _VisibleColumsBrowse = new List<ColumnDefinitionGrid>();
        bool _formResult = false;

        #endregion

        #region Functions

        private void ModGrup(int Id_Grup)
        {
            _gestorGrups.fillGrup(Id_Grup);
            // On failure, closing is deferred to Loaded, so the window shuts as soon as it is
            // shown.
            if (_gestorGrups.Loaded)
            {
                _editingRow = _gestorGrups.FilaGrup;
                // The group named "Administradores", ignoring surrounding spaces, keeps its name
                // read-only.
                if (_editingRow.Nom.Trim() == "Administradores")
                    txtNom.IsEnabled = false;
            }
            else
                Loaded += (s, e) => Close();
        }

        private void NewGrup()
        {
            if (_gestorGrups.CreateNewMainObject())
            {
                _editingRow = _gestorGrups.FilaGrup;
            }
            else
                Loaded += (s, e) => Close();
        }

        private void InitGestorsAndControls()
        {
            txtNom.DataContext = _editingRow;
            // Loads every permission; the same table feeds the grid's lookup column and the
            // candidate list in RebindSearch.
            _gestorPermisos.fillAllPermisos();
            ColPermiso.DataContext = _gestorPermisos.DataSet;
            ColPermiso.ItemsSource = _gestorPermisos.DataSet.Permisos;

            RefreshPermisos();

            _VisibleColumsBrowse.Add(new ColumnDefinitionGrid("Permiso a Asociar", "Nom"));
        }

        private bool IsValidForm()
        {
            bool _isValid = true;
            // Pushes the typed text into the row so the binding's validation runs; HasError then
            // reflects that result.
            txtNom.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            _isValid &= !txtNom.GetBindingExpression(TextBox.TextProperty).HasError;
            return (_isValid);
        }

        private void RefreshPermisos()
        {
            // Deleted rows stay among the children until saved, so they are filtered out; a link
            // removed with BtnEliminarPermiso disappears from the grid at once.
            var Query = (from pg in _editingRow.GetPermisosGrupsRows().Cast<DSEmpreses.PermisosGrupsRow>()
                        where pg.RowState != DataRowState.Deleted
                        select pg).AsQueryable();

            RadGridPermisos.DataContext = Query;
            RadGridPermisos.ItemsSource = Query;
            RadGridPermisos.Rebind();
        }

        private void RebindSearch()
        {
            // Only links that are not deleted count, so a permission whose link was deleted but
            // not yet saved is offered again.
            int[] ids =
                (from pg in _editingRow.GetPermisosGrupsRows().Cast<DSEmpreses.PermisosGrupsRow>()
                 where pg.RowState != DataRowState.Deleted
                 select pg.Id_Permiso).ToArray();

            var query = from pg in _gestorPermisos.DataSet.Permisos.Cast<DSEmpreses.PermisosRow>()
                        where pg.RowState != DataRowState.Deleted && !ids.Contains(pg.Id_Permiso)
                        select pg;

            // DataSet.Merge copies the candidate rows into a fresh set, giving SearchGrid a
            // Permisos table with only unlinked permissions.
            DSEmpreses data = new DSEmpreses();
            data.Merge(query.ToArray());
            containerWindow=null;
            supportSearch = new SearchGrid(data, "Permisos", _VisibleColumsBrowse);
            supportSearch.SearchResulted += new SearchGrid.SearchResultedEventHandler(supportSearch_SearchResulted);
            containerWindow = new Window();
            containerWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            containerWindow.WindowStyle = WindowStyle.ToolWindow;
            containerWindow.Title = "Seleccion del permiso";
            containerWindow.Width = 700d;
            containerWindow.Height = 500d;
            containerWindow.Content = supportSearch;
            // Closing is cancelled and turned into a hide by containerWindow_Closing.
            containerWindow.Closing += new System.ComponentModel.CancelEventHandler(containerWindow_Closing);
            // This sets the editor's own Owner, not the search window's, and only when the editor
            // is not yet loaded.
            if (!IsLoaded)
                Owner = Application.Current.MainWindow;

            // The main window stays disabled while the search dialog is modal and is re-enabled
            // once ShowDialog returns.
            Application.Current.MainWindow.IsEnabled = false;
            containerWindow.ShowDialog();
            Application.Current.MainWindow.IsEnabled = true;
            containerWindow = null;
        }

        #endregion

        #region EventHandlers

        #region AfegirPermiso

        private void supportSearch_SearchResulted(SearchGrid sender, SearchResultEventArgs e)
        {
            if (e.HasResult)
            {
                // The id is read as text and parsed, so a non-integer value throws here.
                int Id_Permiso = int.Parse(e.rowResult["Id_Permiso"].ToString());
                // When adding fails nothing else opens, but the search window is still hidden
                // below.
                if (_gestorGrups.AddPermisoToGrup(_dsEmpreses, _editingRow.Id_Grup, Id_Permiso))
                {
                    // First throws if no live link with this permission exists, so it relies on
                    // AddPermisoToGrup having added one to _editingRow's children.
                    DSEmpreses.PermisosGrupsRow filaPermisoGrup = _editingRow.GetPermisosGrupsRows().Cast<DSEmpreses.PermisosGrupsRow>().First(p => p.RowState != DataRowState.Deleted && p.Id_Permiso == Id_Permiso);
                    // False opens the dialog in add mode, so its Cancel never rejects changes on
                    // the new row.
                    GrupPermiso win = new GrupPermiso(filaPermisoGrup, false);

                    //load permiso window
                    IsEnabled = false;
                    win.Owner = this;
                    win.ShowDialog();
                    IsEnabled = true;
                    win = null;

                    // Refreshes whatever the dialog returned, because the link was already added.
                    RefreshPermisos();
                }

                if (containerWindow != null)
                {
                    containerWindow.Hide();
                }
            }
        }

        private void containerWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Closing from the title bar becomes a hide; any exception from Hide is swallowed.
            e.Cancel = true;
            try
            {
                containerWindow.Hide();
            }
            catch { }
        }

        #endregion

        #region Buttons

        private void Items_CollectionChanged(Object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Edit and delete are enabled only while the grid shows at least one link.
            BtnEditarPermiso.IsEnabled = BtnEliminarPermiso.IsEnabled = RadGridPermisos.Items.Count > 0;
        }

        private void BtnAfegirPermiso_Click(object sender, RoutedEventArgs e)
        {
            RebindSearch();
        }

        private void BtnEditarPermiso_Click(object sender, RoutedEventArgs e)
        {
            // With an empty grid nothing happens and no message is shown.
            if (RadGridPermisos.Items.Count > 0)
            {
                DSEmpreses.PermisosGrupsRow filaSeleccionada = (DSEmpreses.PermisosGrupsRow)RadGridPermisos.SelectedItem;

                if (filaSeleccionada!=null)
                {
                    // True marks modify mode, letting GrupPermiso reject changes on Cancel when
                    // allowed.
                    GrupPermiso win = new GrupPermiso(filaSeleccionada, true);

                    //load permiso window
                    IsEnabled = false;
                    win.Owner = this;
                    win.ShowDialog();
                    IsEnabled = true;
                    // The grid is refreshed only when the dialog's Save was pressed.
                    if (win.FormResult)
                        RefreshPermisos();
                    win = null;
                }
                else
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_no_hay_elemento_seleccionado);
            }
        }

        private void BtnEliminarPermiso_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridPermisos.Items.Count > 0 && RadGridPermisos.SelectedItem != null)
            {
                MessageBoxResult boxResult = MessageBox.Show(this, TelleZo.Resources.idiomas.idiomas.mb_esta_seguro_que_quiere_eliminar_este_elemento, TelleZo.Resources.idiomas.idiomas.mb_confirmacion, MessageBoxButton.YesNo);
                if (boxResult == MessageBoxResult.Yes)
                {
                    DSEmpreses.PermisosGrupsRow filaSeleccionada = (DSEmpreses.PermisosGrupsRow)RadGridPermisos.SelectedItem;
                    // DataRow.Delete removes an Added row outright and marks any other row
                    // Deleted; RefreshPermisos hides either case.
                    filaSeleccionada.Delete();
                    RefreshPermisos();
                }
            }
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (IsValidForm())
            {
                // On failure the window stays open with its edits so the user can retry.
                if (_gestorGrups.Save())
                {
                    _formResult = true;
                    Close();
                }
                else
                {
                    MessageBox.Show(this, TelleZo.Resources.idiomas.idiomas.mb_no_se_ha_salvado_correctamente_el_formulario_se_han_encontrado_errores);
                }
            }
            else
            {
                MessageBox.Show(this, TelleZo.Resources.idiomas.idiomas.mb_hay_errores_que_debe_de_corregir_en_el_formulario);
            }
        }

        private void BtnCancelar_Click(object sender, RoutedEventArgs e)
        {
            // GetChanges returns null when nothing is pending, so an unchanged form closes without
            // asking; confirming closes without saving.
            if (_gestorGrups.DataSet.GetChanges() != null)
            {
                MessageBoxResult boxResult = MessageBox.Show(this, TelleZo.Resources.idiomas.idiomas.mb_grup_1, TelleZo.Resources.idiomas.idiomas.mb_confirmacion, MessageBoxButton.OKCancel);
                if (boxResult == MessageBoxResult.OK)
                {
                    _formResult = false;
                    Close();
                }
            }
            else
                Close();
        }
        #endregion

            #region GridEvents
        private void RadGridPermisos_MouseDoubleClick(Object sender, MouseButtonEventArgs e)
        {
            // Double-clicking a row runs the edit handler with null event args.
            BtnEditarPermiso_Click(BtnEditarPermiso,null);
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        #endregion

        #endregion

        #endregion
    }
}
