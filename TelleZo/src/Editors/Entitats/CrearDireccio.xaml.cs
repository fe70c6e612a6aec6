/*
 * An editor for one address row of a client, supplier or sales entity, with its controls bound
 * directly to the row so edits go straight into it. The constructor loads the owning entity
 * through the manager that matches the entity type and then attaches the row to each field. Accept
 * closes with FormResult set to true. Cancel may roll the row back, following the same rule as the
 * bank editor. Dispose releases the three managers the window creates.
 */
using System;
using System.Windows;
using static Sys.CoreGestor.DAL.Entitats.DSEntitats;
using TelleZo.Resources;
using TelleZo.Resources.idiomas;
using System.Windows.Input;

namespace TelleZo.Editors.Entitats
{
    /// <summary>
    /// Lógica de interacción para CrearDireccio.xaml
    /// </summary>
    public partial class CrearDireccio : Window, IDisposable
    {
        public bool FormResult
        {
            get
            {
                return this._formResult;
            }
        }


        /// <summary>
        /// Becomes true only on Accept, and IsValidForm here always succeeds.
        /// </summary>
        private bool _formResult = false;

        private bool _modifing = false;
        /// <summary>
        /// True only when editing a row that had no pending modifications when the window opened.
        /// Cancel then restores its committed values without losing earlier edits.
        /// </summary>
        private bool _canRejectChanges = false;

        private int _tipusentitat = 0;
        /// <summary>
        /// Created with the window and released in Dispose, whichever entity type is in use.
        /// </summary>
        private Sys.CoreGestor.BLL.Clients.Client gestorClients = new Sys.CoreGestor.BLL.Clients.Client();
        private Sys.CoreGestor.BLL.Proveidors.Proveidor gestorProveidors = new Sys.CoreGestor.BLL.Proveidors.Proveidor();
        private Sys.CoreGestor.BLL.Comercials.Comercial gestorComercials = new Sys.CoreGestor.BLL.Comercials.Comercial();

        private EntitatDireccioRow _editingRow = null;

        /// <summary>
        /// Guards Dispose so the managers are released only once.
        /// </summary>
        private bool disposed = false;


        public CrearDireccio(EntitatDireccioRow FilaDireccio, bool modifing, int TipusEntitat)
        {
            this.InitializeComponent();
            this._editingRow = FilaDireccio;
            this._modifing = modifing;
            this._tipusentitat = TipusEntitat;
            if (this._modifing)
                this._canRejectChanges = !(this._editingRow.RowState == System.Data.DataRowState.Modified);
            InitGestorsAndControls();
        }


        private void InitGestorsAndControls()
        {
            // Unrecognised type values skip loading an entity but still bind the controls.
            switch (_tipusentitat)
            {
                case (int)FunctionsMimezo.TipusEntitat.Client:
                    this.gestorClients.fillEntitat(this._editingRow.Id_Entitat);
                    break;
                case (int)FunctionsMimezo.TipusEntitat.Proveidor:
                    this.gestorProveidors.fillEntitat(this._editingRow.Id_Entitat);
                    break;
                case (int)FunctionsMimezo.TipusEntitat.Comercial:
                    this.gestorComercials.fillEntitat(this._editingRow.Id_Entitat);
                    break;
            }

            this.ChkDireccioDefecte.DataContext = this._editingRow;
            this.TxtDomicili.DataContext = this._editingRow;
            this.TxtPoblacio.DataContext = this._editingRow;
            this.TxtProvincia.DataContext = this._editingRow;
            this.TxtCP.DataContext = this._editingRow;
            this.TxtTelefon.DataContext = this._editingRow;
            this.TxtTelefon2.DataContext = this._editingRow;
            this.TxtFax.DataContext = this._editingRow;
            this.TxtMobil.DataContext = this._editingRow;
            this.Txtemail.DataContext = this._editingRow;
        }

        /// <summary>
        /// No checks are made, so Accept always closes the window with FormResult true.
        /// </summary>
        private bool IsValidForm()
        {
            Boolean result = true;

            return result;
        }

        #region Events

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the user move the window by dragging anywhere with the left button.
            this.DragMove();
        }

        private void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {
            if (IsValidForm())
            {
                _formResult = true;
                this.Close();
            }
            else
            {
                MessageBox.Show(this, idiomas.mb_hay_errores_que_debe_de_corregir_en_el_formulario);
            }

        }

        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {
            // A new row, or one already modified before opening, is left exactly as edited.
            if (_modifing && _canRejectChanges)
                _editingRow.RejectChanges();
            _formResult = false;
            this.Close();
        }
        /// <summary>
        /// Textbox KEYDOWN event. Allow only numeric input
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TxtNumeric_KeyDown(object sender, KeyEventArgs e)
        {
            // Handled keys never reach the TextBox, so filtered keys are dropped.
            if (!Helpers.IsValidKey(e))
                e.Handled = true;
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            // The object has been cleaned up explicitly, so the GC is told no finalization is
            // needed.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                // Managed managers are released only on an explicit Dispose, not from a finalizer
                // path.
                if (disposing)
                {
                    // Dispose managed resources
                    gestorClients.Dispose();
                    gestorComercials.Dispose();
                    gestorProveidors.Dispose();
                }
            }
            // Set on every call, so later calls do nothing.
            disposed = true;
        }
        #endregion
    }

}
