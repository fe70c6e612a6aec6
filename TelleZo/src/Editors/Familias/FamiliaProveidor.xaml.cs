/*
 * Dialog that edits one supplier entry of a family, a FamiliesProveidoresRow owned by the caller,
 * with supplier and tariff search controls and a discount field all bound to that row. Nothing is
 * saved here: Save only checks the row and sets FormResult to true, leaving persistence to the
 * caller. When modifying, supplier and tariff are locked, and Cancel either rolls the row back or,
 * when that is not possible, insists the row is still valid.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelleZo.Editors.Familias
{
    /// <summary>
    /// Lógica de interacción para FamiliaProveidor.xaml
    /// </summary>
    public partial class FamiliaProveidor : Window
    {
        /// <summary>
        /// Resultat del formulari
        /// </summary>
        public bool FormResult { get { return _formResult; } }
        private bool _formResult = false;

        private Sys.CoreGestor.BLL.Tarifes.Tarifa GestorTarifes = new Sys.CoreGestor.BLL.Tarifes.Tarifa();
        private Sys.CoreGestor.BLL.Proveidors.Proveidor GestorProviedros = new Sys.CoreGestor.BLL.Proveidors.Proveidor();

        bool _modifing = false;
        bool _canRejectChanges = false;

        Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.FamiliesProveidoresRow _editingRow = null;

        /// <summary>
        /// Constructor amb paràmetre
        /// </summary>
        /// <param name="_editingRow"></param>
        /// <param name="modifing"></param>
        public FamiliaProveidor(Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.FamiliesProveidoresRow _editingRow, bool modifing)
        {
            InitializeComponent();
            this._editingRow = _editingRow;
            _modifing = modifing;
            if (_modifing)
            {
                // Rollback is allowed only when the row had no pending changes before the dialog
                // opened; RejectChanges would remove an Added row, or also undo earlier unsaved
                // edits of a Modified one.
                _canRejectChanges = _editingRow.RowState != System.Data.DataRowState.Added && _editingRow.RowState != System.Data.DataRowState.Modified;
                searchingControlTarifa.IsEnabled = false;
                searchingControlProv.IsEnabled = false;
            }

            InicialitzarSearching();

            InitGestorsAndControls();

        }

        private void InicialitzarSearching()
        {
            searchingControlProv.Owner = this;
            searchingControlTarifa.Owner = this;
        }

        private void InitGestorsAndControls()
        {
            GestorProviedros.fillAllProveidors();

            searchingControlProv.Owner = this;
            searchingControlProv.BrowseDataSet = GestorProviedros.DataSet;
            searchingControlProv.RowBinding = _editingRow;
            searchingControlProv.ReBinding();


            GestorTarifes.fillAllTarifes();
            searchingControlTarifa.Owner = this;
            searchingControlTarifa.BrowseDataSet = GestorTarifes.DataSet;
            searchingControlTarifa.RowBinding = _editingRow;
            searchingControlTarifa.ReBinding();

            txtDtoProveidor.DataContext = _editingRow;

        }
        #region Interior del Window

        /// <summary>
        /// First Validation!!!
        /// </summary>
        /// <returns>Validation Result</returns>
        private bool IsValidForm()
        {
            bool retVal = true;

            // A row with no supplier fails at once, and the && below then skips the discount
            // check.
            retVal = !_editingRow.IsNull("Id_Proveidor");

            retVal = retVal && Validators.MimezoValidatorDecimalValidator.IsValid(_editingRow["DtoProveidor"], true);


            return retVal;
        }
        #endregion
        #region Eventos

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (IsValidForm())
            {
                _formResult = true;
                Close();
            }
            else
            {
                MessageBox.Show(this, TelleZo.Resources.idiomas.idiomas.mb_familia_2);
            }
        }

        private void BtnCancelar_Click(object sender, RoutedEventArgs e)
        {
            // Restores the row's original values when it was unchanged on entry.
            if (_modifing && _canRejectChanges) 
                _editingRow.RejectChanges();
            else if (_modifing && !IsValidForm())
            {

                // A row that already had pending changes cannot be rolled back, so closing is
                // refused until it is valid again.
                MessageBox.Show(this, TelleZo.Resources.idiomas.idiomas.mb_familia_2);

                return;
            }
            // New rows always reach this point and close with FormResult false; the caller decides
            // what to do with the row.
            _formResult = false;
            Close();
        }

        #endregion

    }
}
