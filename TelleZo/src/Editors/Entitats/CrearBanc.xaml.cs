/*
 * A modal-style editor for one bank-account row belonging to a client, supplier or sales entity.
 * WPF controls are bound directly to the row passed in, so edits land in that row as the user
 * types. The bank is chosen through a search control backed by every bank, and picking one copies
 * the bank's name and code into the row. Accept checks the bound fields and reports through
 * FormResult. Cancel can roll the row back to its committed values.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static Sys.CoreGestor.DAL.Entitats.DSEntitats;
using TelleZo.Resources;
using TelleZo.Resources.idiomas;

namespace TelleZo.Editors.Entitats
{
    /// <summary>
    /// Lógica de interacción para CrearBanc.xaml
    /// </summary>
    public partial class CrearBanc : Window
    {
        /// <summary>
        /// True only after Accept passed IsValidForm. Any other way of closing leaves it false.
        /// </summary>
        public bool FormResult
        {
            get
            {
                return this._formResult;
            }
        }


        private bool _formResult = false;

        private bool _modifing = false;
        /// <summary>
        /// Lets Cancel undo edits only when the row had no pending modifications at open time.
        /// Rolling back otherwise would also discard changes made before this window opened.
        /// </summary>
        private bool _canRejectChanges = false;

        /// <summary>
        /// Compared against FunctionsMimezo.TipusEntitat values to choose which manager loads the
        /// owning entity.
        /// </summary>
        private int _tipusentitat = 0;
        private Sys.CoreGestor.BLL.Clients.Client gestorClients = new Sys.CoreGestor.BLL.Clients.Client();
        private Sys.CoreGestor.BLL.Proveidors.Proveidor gestorProveidors = new Sys.CoreGestor.BLL.Proveidors.Proveidor();
        private Sys.CoreGestor.BLL.Comercials.Comercial gestorComercials = new Sys.CoreGestor.BLL.Comercials.Comercial();

        /// <summary>
        /// Shared with the caller and edited in place. The caller sees every change unless Cancel
        /// rolls it back.
        /// </summary>
        private BancsEntitatsRow _editingRow = null;


        public CrearBanc(BancsEntitatsRow FilaBanc, bool modifing, int TipusEntitat)
        {
            this.InitializeComponent();
            this._editingRow = FilaBanc;

            // A new row starts with empty bank name and key, so nothing shows until a bank is
            // picked.
            if (!modifing)
                this._editingRow.BancNomFiscal = "";
            if (!modifing)
                this._editingRow.Clau = "";
            this._modifing = modifing;
            this._tipusentitat = TipusEntitat;
            if (this._modifing)
            {
                // Example: an Unchanged row gives true, so Cancel restores it. A row already
                // Modified gives false, so Cancel leaves it as it is.
                this._canRejectChanges = !(this._editingRow.RowState == System.Data.DataRowState.Modified);
                // The bank of an existing account cannot be changed, only its other fields.
                this.searchingControlBanc.IsEnabled = false;
            }
            this.InicialitzarSearching();
            InitGestorsAndControls();
        }

        private void InicialitzarSearching()
        {
            this.searchingControlBanc.Owner = this;

        }

        private void InitGestorsAndControls()
        {
            // Any other type value loads no entity.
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

            Sys.CoreGestor.BLL.Bancs.Banc gestorBancs = new Sys.CoreGestor.BLL.Bancs.Banc();
            // Every bank is loaded so the search control can browse all of them.
            gestorBancs.fillAllBancs();

            this.searchingControlBanc.Owner = this;
            this.searchingControlBanc.RowBinding = this._editingRow;
            this.searchingControlBanc.BrowseDataSet = gestorBancs.DataSet;
            // Refreshes the search control after its row and data set are replaced.
            this.searchingControlBanc.ReBinding();

            this.ChkBancDefecte.DataContext = this._editingRow;
            this.TxtEntitat.DataContext = this._editingRow;
            this.TxtOficina.DataContext = this._editingRow;
            this.TxtDC.DataContext = this._editingRow;
            this.TxtCompte.DataContext = this._editingRow;
            this.TxtIBAN.DataContext = this._editingRow;
            this.TxtDomicili.DataContext = this._editingRow;
            this.TxtPoblacio.DataContext = this._editingRow;
            this.TxtProvincia.DataContext = this._editingRow;
            this.TxtCP.DataContext = this._editingRow;
            this.TxtTelefon.DataContext = this._editingRow;
            this.TxtFax.DataContext = this._editingRow;
        }

        private bool IsValidForm()
        {
            Boolean result = true;
            // Fails when no bank has been selected for the row.
            result = !this._editingRow.IsNull("Id_Banc");

            // Each UpdateSource runs even after an earlier check has failed. All four fields
            // therefore write to the row and show their validation state. Only the error check
            // short-circuits.
            TxtOficina.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            result = result && !TxtOficina.GetBindingExpression(TextBox.TextProperty).HasError;

            TxtDC.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            result = result && !TxtDC.GetBindingExpression(TextBox.TextProperty).HasError;


            TxtCompte.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            result = result && !TxtCompte.GetBindingExpression(TextBox.TextProperty).HasError;

            TxtIBAN.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            result = result && !TxtIBAN.GetBindingExpression(TextBox.TextProperty).HasError;

            return result;
        }

        #region Events

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void searchingControlBanc_ValueChanged(Controls.SearchingControl sender, EventArgs e)
        {
            Sys.CoreGestor.BLL.Bancs.Banc gestorbancs = new Sys.CoreGestor.BLL.Bancs.Banc();

            // SelectedItem is cast straight to int and used as the bank id to load.
            gestorbancs.fillBanc((int)this.searchingControlBanc.SelectedItem);
            this._editingRow.BancNomFiscal = gestorbancs.FilaEntitat.NomFiscal;
            // A bank without a code clears both the text box and the row, so the code of a
            // previously chosen bank does not remain.
            if (gestorbancs.FilaBanc.Codi != null)
            {
                this.TxtEntitat.Text = gestorbancs.FilaBanc.Codi;
                this._editingRow.BancCodi = gestorbancs.FilaBanc.Codi;
            }
            else
            {
                this.TxtEntitat.Text = "";
                this._editingRow.BancCodi = "";
            }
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
            // With a new row, or a row that was already modified, nothing is rolled back here.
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
            // Marking the key handled stops it from reaching the TextBox, so rejected keys never
            // enter the text.
            if (!Helpers.IsValidKey(e))
                e.Handled = true;
        }

        #endregion


    }
}
