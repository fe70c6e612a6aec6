/*
 * Three WPF dialogs edit payment methods, their instalments and payment method types. The payment
 * method window gets its row from a business-layer object, either newly created or loaded by id.
 * It binds its controls to that row and lists the instalment rows from the same DataSet in a grid.
 * To add or edit an instalment it opens the instalment dialog modally, passing the row and the
 * current percentage total. That dialog caps the row's percentage and buffers edits on attached
 * rows with BeginEdit, EndEdit and CancelEdit. Each window exposes FormResult, which is set true
 * only on its save path, for the caller to read after the window closes.
 */
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TelleZo.Resources.idiomas;
using TelleZo.Validators;
using Sys.CoreGestor.DAL.FormesPagaments;

namespace TelleZo.Editors.FormesPagament {
    public partial class FormaPagament : Window {
        /// <summary>
        /// Read by the caller after the window closes; it becomes true only when GestorFP.Save
        /// reports success.
        /// </summary>
        public bool FormResult {
            get {
                return _formResult;
            }
        }
        private bool _formResult = false;
        private Sys.CoreGestor.BLL.FormesPagaments.FormaPagament GestorFP = new Sys.CoreGestor.BLL.FormesPagaments.FormaPagament();
        private Sys.CoreGestor.BLL.TipusFormaPagament.TipusFormaPagament GestorTipusFP = new Sys.CoreGestor.BLL.TipusFormaPagament.TipusFormaPagament();
        /// <summary>
        /// Instalment row handed to FormaPagamentTermini; the add and edit handlers each replace it
        /// before opening the dialog.
        /// </summary>
        private DSFormesPagaments.FormesPagamentsTerminisRow _filaTermini = null;

        /// <summary>
        /// An id of -1 creates a new payment method; any other id is loaded. If the load fails, a
        /// message is shown and the window closes without binding any control.
        /// </summary>
        public FormaPagament(int idFormaPagament) {
            InitializeComponent();
            InicialitzarSearching();
            if (idFormaPagament == -1) {
                GestorFP.CreateNewMainObject();
                InicialitzarDataContext();
            } else {
                GestorFP.fillFormaPagament(idFormaPagament);
                if (!GestorFP.Loaded) {
                    MessageBox.Show(idiomas.mb_formapagament_1, idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    Close();
                } else {
                    InicialitzarDataContext();
                }
            }
        }

        private void InicialitzarSearching() {
            searchingControlTipusIva.Owner = this;
        }

        /// <summary>
        /// Every field control binds to the same row. The types are loaded before they become the
        /// searching control's BrowseDataSet, and ReBinding runs only after RowBinding is set.
        /// </summary>
        private void InicialitzarDataContext() {
            txtCodigoFP.DataContext = GestorFP.FilaFormaPagament;
            txtNomFP.DataContext = GestorFP.FilaFormaPagament;
            txtDescuento.DataContext = GestorFP.FilaFormaPagament;
            txtDtoPP.DataContext = GestorFP.FilaFormaPagament;
            txtIntereses.DataContext = GestorFP.FilaFormaPagament;
            txtImpMor.DataContext = GestorFP.FilaFormaPagament;
            txtCantRec.DataContext = GestorFP.FilaFormaPagament;
            ChkEsCompra.DataContext = GestorFP.FilaFormaPagament;
            GestorTipusFP.fillAllTipusFormaPagament();
            searchingControlTipusIva.Owner = this;
            searchingControlTipusIva.BrowseDataSet = GestorTipusFP.DataSet;
            searchingControlTipusIva.RowBinding = GestorFP.FilaFormaPagament;
            searchingControlTipusIva.ReBinding();
            RefrescarTerminis();
        }

        /// <summary>
        /// Requires a type id, a non-blank code and name, non-null discount, early-payment
        /// discount, interest and late-payment tax, and a value in txtCantRec. The &amp;&amp; chain
        /// stops at the first failed check.
        /// </summary>
        private bool IsValidForm() {
            bool valid = false;
            try {
                // Reading a null column from the typed row throws. When that happens, valid is
                // set to false and the form is reported as incomplete.
                valid = MimezoValidatorNotNull.IsValid(GestorFP.FilaFormaPagament.Id_TipusFormaPagament);
                valid = valid
                && txtCodigoFP.Text.Trim() != ""
                && txtNomFP.Text.Trim() != ""
                && MimezoValidatorNotNull.IsValid(GestorFP.FilaFormaPagament.DteFormaPagament)
                && MimezoValidatorNotNull.IsValid(GestorFP.FilaFormaPagament.DteAviatPagament)
                && MimezoValidatorNotNull.IsValid(GestorFP.FilaFormaPagament.Interessos)
                && MimezoValidatorNotNull.IsValid(GestorFP.FilaFormaPagament.ImpuestoMorocidad)
                && txtCantRec.Value != null;
            } catch {
                valid = false;
            }
            return valid;
        }

        private void RefrescarTerminis() {
            // The table is reassigned and Rebind is called, so rows added or deleted by the
            // handlers below show up in the grid.
            RadGridTerminis.ItemsSource = GestorFP.DataSet.FormesPagamentsTerminis;
            RadGridTerminis.Rebind();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            DragMove();
        }

        private void BtnAfegirTermini_Click(object sender, RoutedEventArgs e) {
            // The new row stays detached until the dialog confirms. On cancel it is simply
            // dropped, so the table is never touched.
            _filaTermini = GestorFP.DataSet.FormesPagamentsTerminis.NewFormesPagamentsTerminisRow();
            _filaTermini.Id_FormaPagament = GestorFP.FilaFormaPagament.Id_FormaPagament;
            _filaTermini.TantxCent = decimal.Zero;
            _filaTermini.Dies = 0;
            // The total is taken before the new row is added, and the new row's TantxCent is zero.
            // The dialog's maximum is therefore one minus the existing total.
            FormaPagamentTermini finestra = new FormaPagamentTermini(_filaTermini, PorcentajeTotalTerminos());
            // The window is disabled for the duration of the modal dialog and enabled again once
            // ShowDialog returns.
            this.IsEnabled = false;
            finestra.Owner = this;
            finestra.ShowDialog();
            this.IsEnabled = true;
            if (finestra.FormResult) {
                GestorFP.DataSet.FormesPagamentsTerminis.AddFormesPagamentsTerminisRow(_filaTermini);
                RefrescarTerminis();
            }
            finestra = null;
        }

        private void BtnEditarTermini_Click(object sender, RoutedEventArgs e) {
            if (RadGridTerminis.Items.Count > 0) {
                // The selected row is edited in place. Because it is attached, the dialog wraps
                // the changes in BeginEdit and EndEdit, so on success a refresh is all that is
                // needed.
                _filaTermini = (DSFormesPagaments.FormesPagamentsTerminisRow)RadGridTerminis.SelectedItem;
                if (_filaTermini != null) {
                    // The total includes this row's current percentage, which the dialog adds back
                    // when it computes the cap.
                    FormaPagamentTermini finestra = new FormaPagamentTermini(_filaTermini, PorcentajeTotalTerminos());
                    finestra.Owner = this;
                    this.IsEnabled = false;
                    finestra.ShowDialog();
                    this.IsEnabled = true;
                    if (finestra.FormResult) RefrescarTerminis();
                    finestra = null;
                } else {
                    MessageBox.Show(idiomas.mb_no_hay_elemento_seleccionado);
                }
            }
        }

        private void BtnEliminarTermini_Click(object sender, RoutedEventArgs e) {
            if (RadGridTerminis.Items.Count > 0 && RadGridTerminis.SelectedItem != null) {
                if (MessageBox.Show(idiomas.mb_esta_seguro_que_quiere_eliminar_este_elemento, idiomas.mb_confirmacion, MessageBoxButton.YesNo) == MessageBoxResult.Yes) {
                    DSFormesPagaments.FormesPagamentsTerminisRow fila = (DSFormesPagaments.FormesPagamentsTerminisRow)RadGridTerminis.SelectedItem;
                    // DataRow.Delete removes an Added row outright. It marks an existing row as
                    // Deleted so the save can remove it from the store.
                    fila.Delete();
                    RefrescarTerminis();
                }
            }
        }

        private void RadGridTerminis_MouseDoubleClick(object sender, MouseButtonEventArgs e) {
            BtnEditarTermini_Click(sender, e);
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e) {
            if (!IsValidForm()) {
                MessageBox.Show(idiomas.mb_debe_completar_todos_datos, idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            } else {
                // The window closes whether or not the save succeeds. On failure the message is
                // shown first and FormResult stays false.
                if (GestorFP.Save()) _formResult = true;
                else MessageBox.Show(this, idiomas.mb_formapagament_2);
                Close();
            }
        }

        private void BtnCancelar_Click(object sender, RoutedEventArgs e) {
            Close();
        }

        /// <summary>
        /// Sums TantxCent over the grid items, where 1 means the full amount; the instalment dialog
        /// checks against decimal.One. Example: instalments of 0.3 and 0.5 give 0.8.
        /// </summary>
        private decimal PorcentajeTotalTerminos() {
            decimal total = decimal.Zero;
            for (int i = 0; i < RadGridTerminis.Items.Count; i++)
                total += ((DSFormesPagaments.FormesPagamentsTerminisRow)RadGridTerminis.Items[i]).TantxCent;
            return total;
        }
    }
}
namespace TelleZo.Editors.FormesPagament {
    public partial class FormaPagamentTermini : Window {
        public bool FormResult {
            get {
                return _formResult;
            }
        }
        private bool _formResult = false;
        /// <summary>
        /// Starts at 100 but is always replaced in the constructor.
        /// </summary>
        private decimal _PorcentajeMax = 100m;
        private DSFormesPagaments.FormesPagamentsTerminisRow _filaTermini = null;

        public FormaPagamentTermini(DSFormesPagaments.FormesPagamentsTerminisRow filaTermini, decimal sumaPorcentaje) {
            _filaTermini = filaTermini;
            // Cap for this row: one, minus the total of all instalments, plus this row's own
            // share. Example: with 0.3 and 0.5 and the 0.5 row being edited, 1 - 0.8 + 0.5 = 0.7.
            // Adding a new row to the same pair gives 1 - 0.8 + 0 = 0.2.
            _PorcentajeMax = decimal.One - sumaPorcentaje + filaTermini.TantxCent;
            // Edits to attached rows are buffered so cancel can revert them. A detached row has
            // nothing to revert, because the caller discards it.
            if (filaTermini.RowState != DataRowState.Detached) filaTermini.BeginEdit();
            InitializeComponent();
            InicialitzarDataContext();
        }

        private void InicialitzarDataContext() {
            txtPorcentaje.DataContext = _filaTermini;
            txtDies.DataContext = _filaTermini;
        }

        /// <summary>
        /// Always returns true, so the percentage cap in BtnSave_Click is the only check applied.
        /// </summary>
        private bool IsValidForm() {
            bool valid = true;
            return valid;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            DragMove();
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e) {
            if (!IsValidForm()) {
                MessageBox.Show(idiomas.mb_debe_completar_todos_datos, idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            } else {
                // A percentage above the cap keeps the dialog open with a warning and leaves
                // FormResult false.
                if (_filaTermini.TantxCent > _PorcentajeMax) {
                    MessageBox.Show(idiomas.mb_formapagamenttermini_1, idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                } else {
                    // EndEdit commits the values buffered since BeginEdit. A detached row keeps
                    // its values directly and is added by the caller.
                    if (_filaTermini.RowState != DataRowState.Detached) _filaTermini.EndEdit();
                    _formResult = true;
                    Close();
                }
            }
        }

        private void BtnCancelar_Click(object sender, RoutedEventArgs e) {
            try {
                // Any exception from CancelEdit is swallowed so the window still closes.
                if (_filaTermini.RowState != DataRowState.Detached) _filaTermini.CancelEdit();
            } catch {
            }
            Close();
        }
    }
}
namespace TelleZo.Editors.FormesPagament {
    public partial class TipusFormaPagament : Window {
        public bool FormResult {
            get {
                return _formResult;
            }
        }
        private bool _formResult = false;
        private Sys.CoreGestor.BLL.TipusFormaPagament.TipusFormaPagament GestorTipusFP = new Sys.CoreGestor.BLL.TipusFormaPagament.TipusFormaPagament();

        /// <summary>
        /// Same create-or-load pattern as FormaPagament: -1 creates a new type, and a failed load
        /// shows a message and closes.
        /// </summary>
        public TipusFormaPagament(int idTipus) {
            InitializeComponent();
            if (idTipus == -1) {
                GestorTipusFP.CreateNewMainObject();
                InicialitzarDataContext();
            } else {
                GestorTipusFP.fillTipusFormaPagament(idTipus);
                if (!GestorTipusFP.Loaded) {
                    MessageBox.Show(idiomas.mb_tipusformapagament_1, idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    Close();
                } else {
                    InicialitzarDataContext();
                }
            }
        }

        private void InicialitzarDataContext() {
            TxtCodigo.DataContext = GestorTipusFP.FilaTipusFormaPagament;
            TxtDescripcion.DataContext = GestorTipusFP.FilaTipusFormaPagament;
            ChkRemesable.DataContext = GestorTipusFP.FilaTipusFormaPagament;
        }

        private bool IsValidForm() {
            bool valid = true;
            // Pushing the current text into the row makes the binding's validation run now.
            // HasError then reflects the text on screen even if the focus never left the box.
            TxtCodigo.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            TxtDescripcion.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            valid = !TxtCodigo.GetBindingExpression(TextBox.TextProperty).HasError
                && !TxtDescripcion.GetBindingExpression(TextBox.TextProperty).HasError;
            return valid;
        }

        private void BtnCancelar_Click(object sender, RoutedEventArgs e) {
            Close();
        }

        private void BtnSave_Click(object sender, RoutedEventArgs e) {
            if (!IsValidForm()) {
                MessageBox.Show(idiomas.mb_debe_completar_todos_datos, idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            } else {
                // Closes on both outcomes, and only a successful save sets FormResult.
                if (GestorTipusFP.Save()) _formResult = true;
                else MessageBox.Show(this, idiomas.mb_tipusformapagament_2);
                Close();
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            DragMove();
        }
    }
}
