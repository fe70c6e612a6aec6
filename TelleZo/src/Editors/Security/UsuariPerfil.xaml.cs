using System;
using System.Windows;
using System.Windows.Controls;
using Sys.CoreGestor.BLL.Security;
using Sys.CoreGestor.DAL.Empreses;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreControls;
using System.Windows.Input;

namespace TelleZo.Editors.Security
{
    /// <summary>
    /// Interaction logic for UsuariPerfil.xaml
    /// </summary>
    public partial class UsuariPerfil : Window
    {
        #region Atributos
        DSEmpreses.UsuarisEmpresesRow _editingRow;
        DSEntitats _dsEntitats = new DSEntitats();
        Sys.CoreGestor.BLL.Security.Usuari _gestorInternUsuari = new Sys.CoreGestor.BLL.Security.Usuari();
        Sys.CoreGestor.BLL.Entitats.Entitat _gestorEntitats = new Sys.CoreGestor.BLL.Entitats.Entitat();
        DSEmpreses.EmpresesUsuarisEntitatsRow _editingEntitatUsuariRow;
        CryptoSystem _cipher = new CryptoSystem();
        #endregion

        #region Construcción
        public UsuariPerfil()
        {
            InitializeComponent();

            _editingRow = UserSession.instance().CurrentUserGestor.FilaUsuari;

            _gestorInternUsuari.fillUsuari(_editingRow.Id_UsuariEmpresa);

            if (_gestorInternUsuari.Loaded 
                && _gestorInternUsuari.DataSet.EmpresesUsuarisEntitats.Count == 1)
            {
                _editingEntitatUsuariRow = _gestorInternUsuari.DataSet.EmpresesUsuarisEntitats[0];
            }

            InicialitzarSearching();
            InitGestorsAndControls();
        }
        #endregion

        #region Métodos

        private void InicialitzarSearching() {
            searchingControlEntitats.Owner = this;
           
        }

        private void InitGestorsAndControls()
        {
            //Se llenan los BBDD de las entitidades para buscar
            _gestorEntitats.fillAllEntitats();

            //Se rellenan los datos del SearchBinding
            searchingControlEntitats.Owner = this;
            searchingControlEntitats.BrowseDataSet = _gestorEntitats.DataSet;
            
            if (_editingEntitatUsuariRow != null)
                searchingControlEntitats.RowBinding = _editingEntitatUsuariRow;
            searchingControlEntitats.ReBinding();

            //Cargar los datos del usuario en los controles del formulario
            txtNomUsuari.DataContext = _editingRow;
            txtLogin.DataContext = _editingRow;
            txtpasswd.Password = string.Empty;
            txtPassword.Password = string.Empty;
        }

        /// <summary>
        /// Método que comprueba si el formulario es correcto
        /// </summary>
        /// <returns>Retorna verdadero si el formulario es correcto, o falso si no lo es.</returns>
        private bool IsValidForm()
        {
            bool validForm = true;

            //Comprueba que el password sea correcto
            validForm = txtpasswd.Password.Trim().Length > 0
                        && txtpasswd.Password.Trim() == txtPassword.Password.Trim();

            return validForm;
        }

        #endregion

        private void searchingControlEntitats_ValueChanged(Controls.SearchingControl sender, System.EventArgs e)
        {
            if (sender.SelectedItem != null)
            {
                if (_editingEntitatUsuariRow == null)
                {
                    //Vinculem amb l'usuari intern i l'entitat escollida si l'usuari no esta vincul·lat amb cap entitat
                    if (_gestorInternUsuari.AssociateEntitatUsuari((long)sender.SelectedItem))
                    {
                        if (_gestorInternUsuari.DataSet.EmpresesUsuarisEntitats.Count == 1)
                        {
                            _editingEntitatUsuariRow = _gestorInternUsuari.DataSet.EmpresesUsuarisEntitats[0];
                            searchingControlEntitats.Owner = this;
                            searchingControlEntitats.RowBinding = _editingEntitatUsuariRow;
                            searchingControlEntitats.ReBinding();
                        }
                    }
                }
                // An existing link: the searching control wrote the new entity into the bound row; it is saved here.
                else _gestorInternUsuari.Save();
            } 
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (IsValidForm())
            {
                if (Usuari.ChangePasswordUsuari(CoreSettings.instance().AdministrationWriteConnectionString, _editingRow.Id_UsuariEmpresa, txtpasswd.Password))
                {
                    // The session's own row too, or a later save of it (language, print options) writes the old password back.
                    _editingRow.passwd = _cipher.Cipher(txtpasswd.Password);
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_usuariperfil_1, TelleZo.Resources.idiomas.idiomas.mb_cambio_realizado, MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    this.Close();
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
            this.Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
    }
}
