/*
 * Edits a single permission record, creating it when the id is 0, with its name and access code
 * bound to text boxes. The record comes from the _gestorPermisos manager, which also saves it and
 * checks that the access code is unique. Saving first forces the text boxes to push their text and
 * then checks the bindings for errors. FormResult becomes true only after a successful save.
 */
namespace TelleZo.Editors.Security
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using TelleZo.Validators;
    using Sys.CoreControls;
    using Sys.CoreGestor.BLL.Security;
    using Sys.CoreGestor.DAL.Empreses;
    using TelleZo.Resources.idiomas;


    public partial class Permiso : Window
    {
        #region Fields and Properties
        private DSEmpreses.PermisosRow _editingRow;

        /// <summary>
        /// Callers read this after the window closes; it is true only after BtnSave_Click saved
        /// successfully.
        /// </summary>
        public bool FormResult
        {
            get { return _formResult; }
            set { _formResult = value; }
        }

        Sys.CoreGestor.BLL.Security.Permiso _gestorPermisos = new Sys.CoreGestor.BLL.Security.Permiso();
        private bool _formResult = false;
        #endregion

        #region Constructors
        public Permiso()
        {
            InitializeComponent();
        }

        /// <summary>
        /// An Id_Permiso of 0 creates a new permission; any other value edits the existing one.
        /// InitGestorsAndControls runs in both cases; if loading fails it binds to a null
        /// _editingRow and the window closes as soon as it is loaded.
        /// </summary>
        public Permiso(int Id_Permiso)
            : this() 
        { 
            if (Id_Permiso == 0) NewPermiso();
            else ModPermiso(Id_Permiso); 
            InitGestorsAndControls(); 
        }
        #endregion

        #region Business Logic
        private void ModPermiso(int Id_Permiso)
        {
            _gestorPermisos.fillPermiso(Id_Permiso);

            if (_gestorPermisos.Loaded)
            {
                _editingRow = _gestorPermisos.FilaPermiso;
                // A permission whose CodiAccess equals this exact value loads with its access code
                // box disabled.
                if (_editingRow.CodiAccess == "P000000001") txtCodiAccess.IsEnabled = false;
            }
            else
            {
                // The close is deferred to the Loaded event rather than done during construction.
                Loaded += (s, e) => Close();
            }

        }

        private void NewPermiso()
        {
            if (_gestorPermisos.CreateNewMainObject())
            {
                _editingRow = _gestorPermisos.FilaPermiso;
            }
            else
            {
                Loaded += (s, e) => Close();
            }
        }
        private void InitGestorsAndControls()
        {
            // Both boxes bind to the same row, so their text edits land in _gestorPermisos's
            // dataset, which Save and the cancel check read.
            this.txtNom.DataContext = _editingRow;
            this.txtCodiAccess.DataContext = _editingRow;
        }
        private bool IsValidForm()
        {
            bool isValid = true;
            // Forcing UpdateSource makes the validation rules run on the current text, even for
            // fields the user never touched, before HasError is read.
            this.txtNom.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.txtCodiAccess.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            isValid = !this.txtNom.GetBindingExpression(TextBox.TextProperty).HasError &&
            !this.txtCodiAccess.GetBindingExpression(TextBox.TextProperty).HasError;
            return isValid;
        }
        #endregion

        #region Events
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (IsValidForm())
            {
                if (_gestorPermisos.Save())
                {
                    _formResult = true;
                    this.Close();
                }
                else
                {
                    // A failed save keeps the window open with the edits intact.
                    MessageBox.Show(this, idiomas.mb_no_se_ha_salvado_correctamente_el_formulario_se_han_encontrado_errores);
                }
            }
            else
            {
                MessageBox.Show(this, idiomas.mb_hay_errores_que_debe_de_corregir_en_el_formulario);
            }
        }

        private void BtnCancelar_Click(object sender, RoutedEventArgs e)
        {
            // GetChanges returns null when nothing was edited, so the window closes without
            // asking.
            if (_gestorPermisos.DataSet.GetChanges() != null)
            {
                if (MessageBox.Show(
                    this,
                    idiomas.mb_permiso_1,
                    idiomas.mb_confirmacion,
                    MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    // Choosing Cancel in the dialog leaves the window open.
                    _formResult = false;
                    Close();
                }
            }
            else this.Close();
        }
        #endregion

        #region Validators
        private bool MimezoValidatorNotNull_PostValidation(MimezoValidatorNotNull sender, EventArgs e)
        {
            // Passes the trimmed code together with the current row's Id_Permiso and returns the
            // manager's uniqueness result.
            return _gestorPermisos.IsUnicoCodiAccess(txtCodiAccess.Text.Trim(), _editingRow.Id_Permiso);
        }
        #endregion
        /// <summary>
        /// DragMove lets the window be dragged from any point in it.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
