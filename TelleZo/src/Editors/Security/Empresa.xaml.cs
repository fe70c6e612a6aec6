/*
 * A window for editing one company: its name and alias, its central-company flag, the linked
 * client, the connection string kept in its configuration row, and its users. The constructor
 * either creates the company (id 0) or loads it through the company manager, and
 * InitGestorsAndControls then binds the controls to the loaded rows. It also splits the stored
 * connection string into server, database, user and password boxes, which are joined back into one
 * string on save and before a user is deleted. Users are added or edited through the UsuariEmpresa
 * dialog and written back to the company data set. Deleting a user also goes through a second
 * company manager built on the stored connection string.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Sys.CoreControls;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.BLL.Security;
using Sys.CoreGestor.DAL.Empreses;

namespace TelleZo.Editors.Security
{
    /// <summary>
    /// Interaction logic for Empresa.xaml
    /// </summary>
    public partial class Empresa : Window
    {
        /// <summary>
        /// Main manager. Its data set holds the company, configuration, client-link and user rows,
        /// and its Save writes them all.
        /// </summary>
        private Sys.CoreGestor.BLL.Empreses.Empresa _gestorEmpreses = new Sys.CoreGestor.BLL.Empreses.Empresa();
        private Sys.CoreGestor.BLL.Clients.Client _gestorClients = new Sys.CoreGestor.BLL.Clients.Client();
        /// <summary>
        /// Only filled when an existing company is loaded. Its Loaded flag picks the branch in
        /// RefreshUsuaris, and user deletions are saved through it.
        /// </summary>
        private Sys.CoreGestor.BLL.Security.Usuari _gestorUsuaris = new Sys.CoreGestor.BLL.Security.Usuari();
        /// <summary>
        /// The company manager's data set, shared with the UsuariEmpresa dialogs. New user rows are
        /// added to it.
        /// </summary>
        private DSEmpreses _dsEmpreses;
        private DSEmpreses.EmpresesRow _editorEmpresaRow;
        private DSEmpreses.EmpresesClientsRow _editorEmpresaClientRow;
        private DSEmpreses.EmpresesConfRow _editorEmpresaConfRow;
        private long _idEmpresa;
        private CryptoSystem _cipher = new CryptoSystem();

        /// <summary>
        /// Set to true only after a successful save, so callers can tell whether the company was
        /// stored.
        /// </summary>
        private bool _formResult = false;
        public bool FormResult { get { return _formResult; } set { _formResult = value; } }

        /// <summary>
        /// Only builds the visual tree; no company is loaded or bound.
        /// </summary>
        public Empresa()
        {
            InitializeComponent();
        }

        /// <summary>
        /// An id of 0 means a new company; any other id loads that company.
        /// </summary>
        public Empresa(long Id_Empresa)
        {
            InitializeComponent();
            _idEmpresa = Id_Empresa;
            if (Id_Empresa == 0) NewEmpresa();
            else ModEmpresa(Id_Empresa);
            // Read after the company is created or loaded; InitGestorsAndControls and
            // RefreshUsuaris then work through this reference.
            _dsEmpreses = _gestorEmpreses.DataSet;
            InicialitzarSearching();
            InitGestorsAndControls();
        }

        private void ModEmpresa(long Id_Empresa)
        {
            // Loads the company together with its configuration, client link and users.
            _gestorEmpreses.fillEmpresa(Id_Empresa);
            if (_gestorEmpreses.Loaded)
            {
                _editorEmpresaRow = _gestorEmpreses.FilaEmpresa;
                _editorEmpresaConfRow = _gestorEmpreses.FilaEmpresaConf;
                // A company with no client has no link row; it stays null until a client is picked
                // in the searching control.
                if (_gestorEmpreses.FilaEmpresaCliente != null) _editorEmpresaClientRow = _gestorEmpreses.FilaEmpresaCliente;
                // Loading the users here sets _gestorUsuaris.Loaded, which makes RefreshUsuaris
                // show copies instead of the live table.
                _gestorUsuaris.fillUsuarisByEmpresa(Id_Empresa);
            }
            else { this.Close(); }
        }

        private void NewEmpresa()
        {
            // Creates fresh company and configuration rows in the manager's data set.
            // _gestorUsuaris stays unloaded, so the grid binds straight to the company data set.
            if (_gestorEmpreses.CreateNewMainObject()) 
            {
                _editorEmpresaRow = _gestorEmpreses.FilaEmpresa;
                _editorEmpresaConfRow = _gestorEmpreses.FilaEmpresaConf;
                if (_gestorEmpreses.FilaEmpresaCliente != null) _editorEmpresaClientRow = _gestorEmpreses.FilaEmpresaCliente;
            }
            else { this.Close(); }
        }

        private void InicialitzarSearching()
        {
            searchingControlCliente.Owner = this;
        }

        private void InitGestorsAndControls()
        {
            // Subscribed before the first RefreshUsuaris, so the initial bind already sets the
            // edit and delete buttons.
            RadGridUsuaris.Items.CollectionChanged+=  new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Items_CollectionChanged);

            txtNomEmpresa.DataContext = _editorEmpresaRow;
            txtAlias.DataContext = _editorEmpresaRow;
            this.chkEmpresaCentral.DataContext = _editorEmpresaConfRow;
            _gestorClients.fillAllClients();
            searchingControlCliente.Owner = this;
            searchingControlCliente.BrowseDataSet = _gestorClients.DataSet;
            // Without a client link row the control is left unbound;
            // searchingControlCliente_ValueChanged creates and binds the row once a client is
            // chosen.
            if (_editorEmpresaClientRow != null) searchingControlCliente.RowBinding=_editorEmpresaClientRow;
            searchingControlCliente.ReBinding();

            Hashtable partsString = new Hashtable();

            // A non-central company shows its own stored string, if one is set. A central company
            // always shows the administration database string, and its boxes are locked. A
            // non-central company with no string parses nothing and leaves the boxes untouched.
            if (!_editorEmpresaConfRow.EmpresaCentral && !_editorEmpresaConfRow.IsCadenaConexionNull() && _editorEmpresaConfRow.CadenaConexion.Trim().Length > 0)
            {
                partsString = this.getPartsConectionsString(_editorEmpresaConfRow.CadenaConexion);
            }
            else if (_editorEmpresaConfRow.EmpresaCentral)
            {
                partsString = this.getPartsConectionsString(CoreSettings.instance().AdministrationConnectionString);
                txtSrvInstancia.IsEnabled = false;
                txtDatabase.IsEnabled = false;
                txtUser.IsEnabled = false;
                txtPassword.IsEnabled = false;
            }

            // Four entries only when parsing succeeded; an empty table leaves the boxes as they
            // are.
            if (partsString.Count == 4)
            {
                txtSrvInstancia.Text = partsString["Servidor"].ToString().Trim();
                txtDatabase.Text = partsString["Database"].ToString().Trim();
                txtUser.Text = partsString["UserID"].ToString().Trim();
                txtPassword.Password = partsString["Password"].ToString().Trim();
            }

            RefreshUsuaris();
        }

        public void RefreshUsuaris()
        {
            if (_gestorUsuaris.Loaded)
            {
                // The grid is fed copies of the company data set's user rows (fillEmpresa loads the
                // same users, and new and edited ones live there): rows marked Deleted are filtered
                // out and the rest are merged into a fresh DSEmpreses. Changes made through the grid
                // therefore never reach the manager's data set directly.
                DSEmpreses.UsuarisEmpresesRow[] rows = _dsEmpreses.UsuarisEmpreses.Cast<DSEmpreses.UsuarisEmpresesRow>().Where(user => user.RowState != System.Data.DataRowState.Deleted).ToArray();
                using (DSEmpreses DsUsers = new DSEmpreses())
                {
                    DsUsers.Merge(rows);
                    RadGridUsuaris.DataContext = DsUsers;
                    this.RadGridUsuaris.ItemsSource = DsUsers.UsuarisEmpreses;
                    this.RadGridUsuaris.Rebind();
                }
            }
            else
            {
                RadGridUsuaris.DataContext = _dsEmpreses;
                this.RadGridUsuaris.ItemsSource = _dsEmpreses.UsuarisEmpreses;
                this.RadGridUsuaris.Rebind();
            }
            
        }

        private bool IsValidForm()
        {
            bool result = true;
            // UpdateSource pushes the box text into the bound row and runs the bindings'
            // validation, so HasError reflects the current input rather than the last committed
            // value.
            txtNomEmpresa.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            txtAlias.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            result = !txtNomEmpresa.GetBindingExpression(TextBox.TextProperty).HasError
                        && !txtAlias.GetBindingExpression(TextBox.TextProperty).HasError;
            return result;
        }

        #region grid handlers

        private void RadGridUsuaris_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicking a row behaves exactly like the edit button.
            BtnEditarUsuari_Click(BtnEditarUsuari, null);
        }

        #endregion


        #region botonera

           private void BtnSave_Click(object sender, RoutedEventArgs e)
           {
               if (IsValidForm())
               {
                   // The connection string is rebuilt from the text boxes on every save, except for
                   // a central company loaded with its boxes locked (they show the administration database). An
                   // invalid combination is stored as an empty string.
                   if (txtSrvInstancia.IsEnabled) _editorEmpresaConfRow.CadenaConexion= getConectionsStringFromParts(constructSetConnectionString());
                   if (_gestorEmpreses.Save())
                   {
                       _formResult = true;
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
               // GetChanges returns null when the data set has no pending changes. In that case
               // the window closes without asking. If the user cancels the prompt, the window
               // stays open. FormResult stays false on every path.
               if (_gestorEmpreses.DataSet.GetChanges() != null)
               {
                   if (MessageBox.Show(this, TelleZo.Resources.idiomas.idiomas.mb_empresa_2, TelleZo.Resources.idiomas.idiomas.mb_confirmacion, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                   {
                       _formResult = false;
                       this.Close();
                   }
               }
               else this.Close();
           }


           private void BtnAfegirUsuari_Click(object sender, RoutedEventArgs e)
           {
               // The name is the company id followed directly by the current user-row count. For
               // company 7 with 2 users this gives "NouUsuari.72" and the login "NouUsuari.72@"
               // plus the alias. With no separator, company 71 with 2 users yields the same name
               // as company 7 with 12 users.
               string nomUser = "NouUsuari." + _editorEmpresaRow.Id_Empresa.ToString() + _editorEmpresaRow.GetUsuarisEmpresesRows().Length.ToString();
               string login = nomUser + "@" + _editorEmpresaRow.Alias;
               string pass = _gestorEmpreses.GestorUsuaris.generatePassword();
               DSEmpreses.UsuarisEmpresesRow newUsuari = _dsEmpreses.UsuarisEmpreses.NewUsuarisEmpresesRow();
               newUsuari.Id_Empresa = _editorEmpresaRow.Id_Empresa;
               newUsuari.NomUsuari = nomUser;
               newUsuari.Login = login;
               newUsuari.Logined = false;
               newUsuari.passwd = pass;
               newUsuari.Active = true;
               // The row is added to the company data set before the dialog opens, and nothing
               // here removes it afterwards, whatever the dialog returns.
               _dsEmpreses.UsuarisEmpreses.AddUsuarisEmpresesRow(newUsuari);

               UsuariEmpresa vistaEditor = new UsuariEmpresa(newUsuari, _dsEmpreses, false);
               // The window is disabled while the modal dialog is open and re-enabled once it
               // returns.
               this.IsEnabled = false;
               vistaEditor.Owner = this;
               vistaEditor.ShowInTaskbar = false;
               vistaEditor.ShowDialog();
               this.IsEnabled = true;
               vistaEditor = null;

               RefreshUsuaris();
           }

           private void BtnEditarUsuari_Click(object sender, RoutedEventArgs e)
           {
               if (RadGridUsuaris.Items.Count > 0 && RadGridUsuaris.SelectedItem != null)
               {
                   DSEmpreses.UsuarisEmpresesRow usu = (DSEmpreses.UsuarisEmpresesRow)RadGridUsuaris.SelectedItem;
                   // The selected row belongs to the grid's copy when _gestorUsuaris is loaded.
                   // That is why its edited fields are copied back below.
                   UsuariEmpresa VistaEditor = new UsuariEmpresa(usu, _dsEmpreses, true);
                   this.IsEnabled = false;
                   VistaEditor.Owner = this;
                   VistaEditor.ShowInTaskbar=false;
                   VistaEditor.ShowDialog();
                   if (VistaEditor.FormResult)
                   {
                    // The five edited fields are copied onto the manager's row with the same id.
                    // This is how a dialog edit reaches the data set that Save writes.
                    _gestorEmpreses.DataSet.UsuarisEmpreses.FindById_UsuariEmpresa(usu.Id_UsuariEmpresa).Active = usu.Active;
                    _gestorEmpreses.DataSet.UsuarisEmpreses.FindById_UsuariEmpresa(usu.Id_UsuariEmpresa).IdiomaAplicacio = usu.IdiomaAplicacio;
                    _gestorEmpreses.DataSet.UsuarisEmpreses.FindById_UsuariEmpresa(usu.Id_UsuariEmpresa).Login = usu.Login;
                    _gestorEmpreses.DataSet.UsuarisEmpreses.FindById_UsuariEmpresa(usu.Id_UsuariEmpresa).NomUsuari = usu.NomUsuari;
                    _gestorEmpreses.DataSet.UsuarisEmpreses.FindById_UsuariEmpresa(usu.Id_UsuariEmpresa).passwd = usu.passwd;
                   }
                   this.IsEnabled = true;
                   // Rebuilds the grid so it shows the updated manager rows, not the edited copy.
                   RefreshUsuaris();
                   usu = null; VistaEditor = null;
               }
           }

           private void BtnEliminarUsuari_Click(object sender, RoutedEventArgs e)
           {
               if (RadGridUsuaris.Items.Count > 0 && RadGridUsuaris.SelectedItem != null)
               {
                   DSEmpreses.UsuarisEmpresesRow usu = (DSEmpreses.UsuarisEmpresesRow)RadGridUsuaris.SelectedItem;
                   if (MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_esta_seguro_que_quiere_eliminar_el_usuario + usu.NomUsuari + "?" + (char)13 + (char)10 + TelleZo.Resources.idiomas.idiomas.mb_el_proceso_no_se_puede_revertir, TelleZo.Resources.idiomas.idiomas.mb_confirmacion, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                   {
                       // Rebuilds the connection string from the boxes, the same way as on save,
                       // so the second manager below connects with what is currently on screen.
                       if (txtSrvInstancia.IsEnabled) _editorEmpresaConfRow.CadenaConexion = getConectionsStringFromParts(constructSetConnectionString());
                       // A separate manager on the company's connection string loads the company,
                       // deletes the user there and saves. It is disposed at the end of the block.
                       using (Sys.CoreGestor.BLL.Empreses.Empresa gestorEmpreses = new Sys.CoreGestor.BLL.Empreses.Empresa(_editorEmpresaConfRow.CadenaConexion))
                       {
                            gestorEmpreses.fillEmpresa(_gestorEmpreses.FilaEmpresa.Id_Empresa);

                            // A user that is not in that database, such as one added in this
                            // session, is skipped. Save still runs.
                            if (gestorEmpreses.DataSet.UsuarisEmpreses.FindById_UsuariEmpresa(usu.Id_UsuariEmpresa) != null)
                            gestorEmpreses.DataSet.UsuarisEmpreses.FindById_UsuariEmpresa(usu.Id_UsuariEmpresa).Delete();
                           gestorEmpreses.Save();
                       }
                       // A user not saved yet is not among the loaded users: it is only dropped from the
                       // company data set. A saved one is deleted there too, as already done (no second delete on Save).
                       DSEmpreses.UsuarisEmpresesRow filaUsuari = _dsEmpreses.UsuarisEmpreses.FindById_UsuariEmpresa(usu.Id_UsuariEmpresa);
                       // AcceptChanges on a row in Deleted state removes it from its table. The
                       // company data set therefore drops the row without keeping a pending
                       // delete.
                       if (_gestorUsuaris.DataSet.UsuarisEmpreses.FindById_UsuariEmpresa(usu.Id_UsuariEmpresa) != null) { _gestorUsuaris.DataSet.UsuarisEmpreses.FindById_UsuariEmpresa(usu.Id_UsuariEmpresa).Delete(); filaUsuari.Delete(); filaUsuari.AcceptChanges(); }
                       else filaUsuari.Delete();
                       bool saveResultMsg = _gestorUsuaris.Save();
                       // On failure the message reports that the deletion was cancelled. The
                       // company data set rows changed above are not restored here.
                       if (!saveResultMsg) MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_empresa_3 + usu.NomUsuari + TelleZo.Resources.idiomas.idiomas.mb_empresa_4 + (char)13 + (char)10 + TelleZo.Resources.idiomas.idiomas.mb_se_ha_cancelado_la_eliminacion, TelleZo.Resources.idiomas.idiomas.mb_error_al_eliminar, MessageBoxButton.OK, MessageBoxImage.Error);
                   }
                   usu = null;
                   // Runs whether or not the deletion was confirmed.
                   RefreshUsuaris();
               }
           }

        #endregion

        #region handlers de control de botoners

        private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // The edit and delete buttons are enabled only while the grid has rows. This fires on
            // every rebind made by RefreshUsuaris.
            BtnEditarUsuari.IsEnabled = RadGridUsuaris.Items.Count > 0;
            BtnEliminarUsuari.IsEnabled = RadGridUsuaris.Items.Count > 0;
        }

        #endregion

        #region searching handlers
        private void searchingControlCliente_ValueChanged(TelleZo.Controls.SearchingControl sender, EventArgs e)
        {
            // A link is created only when none exists yet, so later selections don't call
            // AssociateClientEmpresa again.
            if (sender.SelectedItem != null)
            {
                if (_editorEmpresaClientRow == null)
                {
                    // The selected item is the client id and is cast to long.
                    _gestorEmpreses.AssociateClientEmpresa((long)sender.SelectedItem);
                    _editorEmpresaClientRow = _gestorEmpreses.FilaEmpresaCliente;
                    searchingControlCliente.Owner = this;
                    searchingControlCliente.RowBinding = _editorEmpresaClientRow;
                    searchingControlCliente.ReBinding();
                }
            }
        }

        private bool MimezoValidatorNotNull_PostValidation(TelleZo.Validators.MimezoValidatorNotNull sender, EventArgs e)
        {
            // The alias must be free among other companies; the current company's id is passed
            // along with the trimmed text.
            return _gestorEmpreses.IsAliasFree(_editorEmpresaRow.Id_Empresa, txtAlias.Text.Trim());
        }

        #endregion

        #region window header

        private void btnTestConnetion_Click(object sender, RoutedEventArgs e)
        {
            // The result only says whether CoreSettings.IsValidConnectionString accepted the
            // string built from the boxes. Invalid input comes back as an empty string.
            if (getConectionsStringFromParts(constructSetConnectionString()).Length > 0) MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_empresa_5);
            else MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_empresa_6);
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the window be dragged by pressing the left button on it.
            this.DragMove(); 
        }

        #endregion

        /// <summary>
        /// usando una cadena de conexcion del tipo "Server=XXXXXXXXX;Database=YYYYYYYYYY;User ID=ZZZZZZZZ;Password=********", la descomponemos en device
        /// </summary>
        private Hashtable getPartsConectionsString(string ConnsString)
        {
            Hashtable dev = new Hashtable();
            if (CoreSettings.IsValidConnectionString(ConnsString))
            {
                // Parts are read by position, not by key name. For example,
                // "Server=srv;Database=db;User ID=u;Password=p" gives Servidor "srv", Database
                // "db", UserID "u", Password "p". Any other part count, such as a trailing ';' or
                // a ';' inside a value, returns an empty table.
                string[] parts = ConnsString.Split(new char[]{';'});
                if (parts.Length == 4)
                {
                    // Only the text between the first and second '=' of each part is kept.
                    string[] parsSrv = parts[0].Split(new char[]{'='});
                        dev.Add("Servidor", parsSrv[1].Trim());
                    string[] parsDb = parts[1].Split(new char[]{'='});
                        dev.Add("Database", parsDb[1].Trim());
                    string[] parsUId = parts[2].Split(new char[]{'='});
                        dev.Add("UserID", parsUId[1].Trim());
                    string[] parsPsw = parts[3].Split(new char[]{'='});
                        dev.Add("Password", parsPsw[1].Trim());
                }
            }            
            return dev;
        }

        private string getConectionsStringFromParts(Hashtable set)
        {
            // A missing key concatenates as empty text. For the boxes "srv", "db", "u" and "p"
            // this builds "Server=srv;Database=db;User ID=u;Password=p", the layout
            // getPartsConectionsString parses back.
            string dev= "Server=" + set["Servidor"]  + ";Database=" + set["Database"]  + ";User ID=" + set["UserID"] + ";Password=" + set["Password"] ;
            if (!CoreSettings.IsValidConnectionString(dev))
            {
                // An invalid combination becomes an empty string. Callers treat Length 0 as a
                // failed test and store it as is on save.
                dev = string.Empty;
            }
            return dev;
        }

        /// <summary>
        /// constructor del set de valores, usado para consruir el string
        /// </summary>
        private Hashtable constructSetConnectionString()
        {
            Hashtable dev = new Hashtable();
                            dev.Add("Servidor", txtSrvInstancia.Text.Trim());
                            dev.Add("Database", txtDatabase.Text.Trim());
                            dev.Add("UserID", txtUser.Text.Trim());
                            // The password is trimmed like the other boxes, so leading or trailing
                            // spaces are never kept in the stored string.
                            dev.Add("Password", txtPassword.Password.Trim());
            return dev;
        }
    }
}
