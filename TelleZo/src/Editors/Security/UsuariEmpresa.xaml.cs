/*
 * Edits one company user row inside a shared DSEmpreses data set and manages that user's
 * security-group links. Name, login and the active flag are bound to the row, and the deciphered
 * password is shown in two boxes. Group links are added and deleted directly in the edited data
 * set, while the grid shows a separate copy that RefreshGrups rebuilds after each change. Adding
 * opens a modal picker that lists only groups not yet linked, and its selection event creates the
 * link row. Save ciphers the password, stores the language and sets FormResult, while Cancel can
 * roll back the link and user changes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TelleZo.Controls;
using Sys.CoreGestor.DAL.Empreses;
using Sys.CoreGestor.BLL;
using Sys.CoreControls;
using System.Windows.Input;
using Sys.CoreGestor.BLL.Security;
using Telerik.Windows.Controls.GridView;

namespace TelleZo.Editors.Security
{
    /// <summary>
    /// Interaction logic for UsuariEmpresa.xaml
    /// </summary>
    public partial class UsuariEmpresa : Window
    {
        #region Atributos

        DSEmpreses.UsuarisEmpresesRow _editingUsuari;
        DSEmpreses _editingDataSet;
        /// <summary>
        /// Stays false unless Save passed validation, so callers reading FormResult after the
        /// window closes can tell a save from a cancel or an outside close.
        /// </summary>
        bool _formResult = false;
        bool _modifing = false;
        /// <summary>
        /// Guards the rollback in BtnCancelar_Click, because RejectChanges on a row that already
        /// had pending edits would also discard edits made before this window opened.
        /// </summary>
        bool _canRejectChanges = false;
        string _originalPassword = string.Empty;
        global::Sys.CoreGestor.BLL.Security.Grup _gestorGruposSeg = new global::Sys.CoreGestor.BLL.Security.Grup();
        CryptoSystem _cipher = new CryptoSystem();

        /// <summary>
        /// Recreated on every RebindSearch call so the picker always lists the current set of
        /// unlinked groups.
        /// </summary>
        SearchGrid supportSearch;
        Window containerWindow;
        /// <summary>
        /// Filled once in InitGestorsAndControls with a single column over Nom and reused by each
        /// new SearchGrid.
        /// </summary>
        List<ColumnDefinitionGrid> _VisibleColumsBrowse = new List<ColumnDefinitionGrid>();


        #endregion

        #region Propiedades
        public bool FormResult
        {
            get { return _formResult; }
        }

        #endregion

        #region Construcción

        public UsuariEmpresa(DSEmpreses.UsuarisEmpresesRow editingUsuari, DSEmpreses ds, bool modifing)
        {
            InitializeComponent();
            _editingDataSet = ds;
            _editingUsuari = editingUsuari;
            _modifing = modifing;
            _originalPassword = editingUsuari.passwd;

            if (_modifing)
            {
                // A row loaded from the database and untouched is Unchanged, which gives true. A
                // row added earlier in the same session is Added, which gives false, since
                // RejectChanges would remove the row altogether.
                _canRejectChanges = (_editingUsuari.RowState != DataRowState.Added && _editingUsuari.RowState != DataRowState.Modified);
            }

            InitGestorsAndControls();
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Método para inicializar gestors I controles. 
        /// </summary>
        private void InitGestorsAndControls()
        {
            // The same group data set feeds both the grid's name column and the candidate list
            // built in RebindSearch.
            _gestorGruposSeg.fillAllGrups();

            //Ajustar el combo de grups de seguritat
            ColNom.DataContext = _gestorGruposSeg.DataSet;
            ColNom.ItemsSource = _gestorGruposSeg.DataSet.Grups;

            //Ajustar binding datacontext de los campos del formulario
            txtNomUsuari.DataContext = _editingUsuari;
            txtLogin.DataContext = _editingUsuari;
            chkActive.DataContext = _editingUsuari;
            // Both boxes start with the same plain text, so an untouched password passes the match
            // check in IsValidForm.
            txtpasswd.Text = _cipher.UnCipher(_editingUsuari.passwd);
            txtPassword.Text = _cipher.UnCipher(_editingUsuari.passwd);

            //S'omple el combo amb el llistat de idiomes i es mostra el que li toca al usuari
            using (Sys.CoreGestor.BLL.Idiomes.Idioma _gestorIdiomes = new Sys.CoreGestor.BLL.Idiomes.Idioma())
            {
                searchingControlIdioma.Owner = Application.Current.MainWindow;
                searchingControlIdioma.BrowseDataSet = _gestorIdiomes.getIdiomesAplicacio();
                searchingControlIdioma.ReBinding();
                // Without a stored language the selector falls back to the es-ES culture name.
                if (!_editingUsuari.IsIdiomaAplicacioNull())
                    searchingControlIdioma.SelectedItem = _editingUsuari.IdiomaAplicacio;
                else
                    searchingControlIdioma.SelectedItem = "es-ES";
            }            

            //Rebinding de la información del usuari seleccionat i els seus grups
            RefreshGrups();

            _VisibleColumsBrowse.Add(new ColumnDefinitionGrid("Grupo a Asociar", "Nom"));
        }

        /// <summary>
        /// Método para actualizar información del formulario y su dataset
        /// </summary>
        private void RefreshGrups()
        {

            // Creacion del Dataset para RadGridGrups
            using (Sys.CoreGestor.DAL.Empreses.DSEmpreses _dsUpdate = new Sys.CoreGestor.DAL.Empreses.DSEmpreses())
            {
                // Only this user's non-deleted links are copied, so a link deleted in
                // BtnEliminarGrup_Click vanishes from the grid even though its row stays in the
                // edited set as Deleted.
                DSEmpreses.UsuarisEmpresesGrupsRow[] _arrayUsuarisEmpresesGrups = _editingDataSet.UsuarisEmpresesGrups.Cast<DSEmpreses.UsuarisEmpresesGrupsRow>().Where(ug => ug.RowState != DataRowState.Deleted && ug.Id_UsuariEmpresa == _editingUsuari.Id_UsuariEmpresa).ToArray();
                _dsUpdate.Merge(_arrayUsuarisEmpresesGrups);

                // The grid is bound to the copy and not to _editingDataSet, so edits always go
                // back through the edited set and then through this method.
                RadGridGrups.DataContext = _dsUpdate;
                RadGridGrups.ItemsSource = _dsUpdate.UsuarisEmpresesGrups;

                //Actualiza el Grid para mostrar información actualizada
                RadGridGrups.Rebind();
            }
        }

        /// <summary>
        /// Método que descarga y carga una dataset modificado
        /// </summary>
        private void RebindSearch()
        {
            // The edited user may be a copy without its group rows: they are looked up in the edited data set.
            int[] ids = (from DSEmpreses.UsuarisEmpresesGrupsRow ug in _editingDataSet.UsuarisEmpresesGrups
                        where ug.RowState != DataRowState.Deleted && ug.Id_UsuariEmpresa == _editingUsuari.Id_UsuariEmpresa
                        select ug.Id_Grup).ToArray();

            DSEmpreses _dsUpdate = new DSEmpreses();
            // Example: groups 1, 2 and 3 with the user linked to 2 give a picker list of 1 and 3.
            DSEmpreses.GrupsRow[] _arrayGrups = _gestorGruposSeg.DataSet.Grups.Cast<DSEmpreses.GrupsRow>().Where(gr => gr.RowState != DataRowState.Deleted && !(ids.Contains(gr.Id_Grup))).ToArray();
            
            // With every group already linked nothing is merged, and the picker opens on an empty
            // Grups table.
            if (_arrayGrups.Length > 0)
                _dsUpdate.Merge(_arrayGrups);

            if (containerWindow != null)
                containerWindow = null;

            supportSearch = new SearchGrid(_dsUpdate, "Grups", _VisibleColumsBrowse);
            supportSearch.SearchResulted += new SearchGrid.SearchResultedEventHandler(supportSearch_SearchResulted);

            // The host window is hidden rather than closed (see containerWindow_Closing), and the
            // reference is dropped after the dialog ends.
            containerWindow = new Window();
            containerWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            containerWindow.WindowStyle = WindowStyle.ToolWindow;
            containerWindow.Title = TelleZo.Resources.idiomas.idiomas.seleccion_del_grupo_de_seguridad;
            containerWindow.Width = 700;
            containerWindow.Height = 500;
            containerWindow.Content = supportSearch;
            containerWindow.Closing += new System.ComponentModel.CancelEventHandler(containerWindow_Closing);
            // The main window is disabled while the picker is shown and re-enabled once ShowDialog
            // returns.
            Application.Current.MainWindow.IsEnabled = false;
            containerWindow.Owner = Application.Current.MainWindow;
            containerWindow.ShowDialog();
            Application.Current.MainWindow.IsEnabled = true;
            containerWindow = null;
        }

        private bool IsValidForm()
        {
            bool validForm = true;

            // Pushes the typed text into the row so the binding validation rules run even if the
            // user never left the field.
            txtNomUsuari.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtLogin.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            
            // Both password texts are trimmed before comparing, so surrounding spaces never cause
            // a mismatch.
            validForm = !txtNomUsuari.GetBindingExpression(TextBox.TextProperty).HasError
                        && !txtLogin.GetBindingExpression(TextBox.TextProperty).HasError                        
                        && txtpasswd.Text.Trim().Length > 0
                        && txtpasswd.Text.Trim() == txtPassword.Text.Trim();
            // Se comprueba que haya grupos asociados al usuario
            validForm = (validForm && this.RadGridGrups.Items.Count > 0);
            return validForm;
        }
        #endregion

        #region Eventos
        void supportSearch_SearchResulted(SearchGrid sender, SearchResultEventArgs e)
        {
            if (e.HasResult)
            {
                // The Id_Grup value is read through its string form, so any numeric column type
                // parses.
                int id_Grup = int.Parse(e.rowResult["Id_Grup"].ToString());

                DSEmpreses.UsuarisEmpresesGrupsRow row = _editingDataSet.UsuarisEmpresesGrups.NewUsuarisEmpresesGrupsRow();

                // The new link carries the edited user's id, which both RefreshGrups and
                // RebindSearch filter on.
                row.Id_UsuariEmpresa = _editingUsuari.Id_UsuariEmpresa;
                row.Id_Grup = id_Grup;

                //Añade la fila que relaciona l'usuari editat amb el grup d'usuaris
                _editingDataSet.UsuarisEmpresesGrups.AddUsuarisEmpresesGrupsRow(row);

                // Rebuilds the grid so the new link appears, and the next picker will leave this
                // group out.
                RefreshGrups();


                if (containerWindow != null)
                {
                    containerWindow.Hide();
                }
            }
        }

        void containerWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            //Evitar que se cierre la ventana de selección
            e.Cancel = true;
            
            //Ocultar la ventana de selección
            try
            {
            containerWindow.Hide();
            }
            catch
            {}
        }

        private bool MimezoValidatorNotNull_PostValidation(TelleZo.Validators.MimezoValidatorNotNull sender, EventArgs e)
        {
            // Login validity is delegated with the edited data set and the user's company and id,
            // so the user's own current row can be told apart from other users.
            return Usuari.correctLogin(txtLogin.Text, _editingDataSet, _editingUsuari.Id_Empresa, _editingUsuari.Id_UsuariEmpresa);
        }


        private void BtnAfegirGrup_Click(object sender, RoutedEventArgs e)
        {
            RebindSearch();
        }

        private void BtnEliminarGrup_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridGrups.Items.Count > 0 && RadGridGrups.SelectedItem != null)
            {
                if (MessageBox.Show(this, TelleZo.Resources.idiomas.idiomas.mb_esta_seguro_que_quiere_eliminar_este_elemento, TelleZo.Resources.idiomas.idiomas.mb_confirmacion, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    DSEmpreses.UsuarisEmpresesGrupsRow row = (DSEmpreses.UsuarisEmpresesGrupsRow)RadGridGrups.SelectedItem;

                    // The grid shows copies (RefreshGrups): the row is deleted in the edited data set.
                    _editingDataSet.UsuarisEmpresesGrups.Rows.Find(row["Id_UsuariEmpresaGrup"]).Delete();

                    RefreshGrups();
                }
            }
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (IsValidForm())
            {
                // The password is stored ciphered and trimmed, matching the trimmed comparison in
                // IsValidForm.
                _editingUsuari.passwd = _cipher.Cipher(txtpasswd.Text.Trim());

                // If nothing is selected the row keeps its previous language.
                if (searchingControlIdioma.SelectedItem != null)
                    _editingUsuari.IdiomaAplicacio = searchingControlIdioma.SelectedItem.ToString();
                
                _formResult = true;

                //Tanca la pantalla actual
                Close();
            }
            else
            {
                // An empty group list gets its own message, and any other failure gets the generic
                // one.
                if (RadGridGrups.Items.Count > 0)
                    MessageBox.Show(this, TelleZo.Resources.idiomas.idiomas.mb_hay_errores_que_debe_de_corregir_en_el_formulario);
                 else
                    MessageBox.Show(this, TelleZo.Resources.idiomas.idiomas.mb_usuariempresa_1);
            }
        }

        private void BtnCancelar_Click(object sender, RoutedEventArgs e)
        {
            //Desfer els canvis realitzats
            if (_modifing && _canRejectChanges)
            {
                //Rebutjem canvis en la taula
                foreach (DataRow ug in _editingDataSet.UsuarisEmpresesGrups.Select("Id_UsuariEmpresa = " + _editingUsuari.Id_UsuariEmpresa, null, DataViewRowState.Added | DataViewRowState.Deleted))
                {
                    ug.RejectChanges();
                }

                // The user row reverts to its state before the window, which also undoes edits
                // pushed through the bindings.
                _editingUsuari.RejectChanges();
            }

            _formResult = false;

            Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        #endregion
    }
}
