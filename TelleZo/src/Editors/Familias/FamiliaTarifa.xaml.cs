/*
 * Dialog that edits one tariff entry of a family, a FamiliesTarifasRow owned by the caller, with a
 * tariff search control and three numeric fields bound to that row. Save only validates and sets
 * FormResult, leaving persistence to the caller. Cancel rolls back an edit of a row that was
 * unchanged on entry, or else requires the row to be valid. A value-change handler keeps DtoProp
 * and Diferencial from both being positive at once.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace TelleZo.Editors.Familias
{
    /// <summary>
    /// Lógica de interacción para FamiliaTarifa.xaml
    /// </summary>
    public partial class FamiliaTarifa : Window
    {
        /// <summary>
        /// Resultat del formulari
        /// </summary>
        public bool FormResult { get { return _formResult; } }
        private bool _formResult = false;

        private Sys.CoreGestor.BLL.Tarifes.Tarifa GestorTarifes = new Sys.CoreGestor.BLL.Tarifes.Tarifa();

        bool _modifing = false;
        bool _canRejectChanges = false;

        Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.FamiliesTarifasRow _editingRow = null;

        /// <summary>
        /// Constructor amb paràmetre
        /// </summary>
        /// <param name="_editingRow"></param>
        /// <param name="modifing"></param>
        public FamiliaTarifa(Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.FamiliesTarifasRow _editingRow, bool modifing)
        {
            InitializeComponent();
            this._editingRow = _editingRow;
            _modifing = modifing;
            if (_modifing)
            {
                // Rows unchanged on entry can be rolled back on cancel; Added or Modified ones
                // cannot without also discarding the caller's earlier edits or the row itself.
                _canRejectChanges = _editingRow.RowState != System.Data.DataRowState.Added && _editingRow.RowState != System.Data.DataRowState.Modified;
                // The tariff of an existing entry is fixed; only the numbers can change.
                searchingControlTarifa.IsEnabled = false;
            }

            InicialitzarSearching();

            InitGestorsAndControls();

        }

        private void InicialitzarSearching()
        {
            searchingControlTarifa.Owner = this;
        }

        private void InitGestorsAndControls()
        {
            GestorTarifes.fillAllTarifes();
            searchingControlTarifa.Owner = this;
            searchingControlTarifa.BrowseDataSet = GestorTarifes.DataSet;
            searchingControlTarifa.RowBinding = _editingRow;
            searchingControlTarifa.ReBinding();

            txtDiferencial.DataContext = _editingRow;
            txtDtoProp.DataContext = _editingRow;
            txtRecargoCost.DataContext = _editingRow;

        }
        #region Interior del Window

        /// <summary>
        /// First Validation!!!
        /// </summary>
        /// <returns>Validation Result</returns>
        private bool IsValidForm()
        {
            bool retVal = true;

            // A missing tariff fails at once; each following check runs only while all earlier
            // ones have passed.
            retVal = !_editingRow.IsNull("Id_Tarifa");

            retVal = retVal && Validators.MimezoValidatorDecimalValidator.IsValid(_editingRow["DtoProp"], true);

            retVal = retVal && Validators.MimezoValidatorDecimalValidator.IsValid(_editingRow["Diferencial"], true);

            retVal = retVal && Validators.MimezoValidatorDecimalValidator.IsValid(_editingRow["RecargoCost"], true);


            return retVal;
        }
        #endregion
        #region Eventos

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }


        private void txtDiferencial_ValueChanged(object sender, Telerik.Windows.RadRoutedEventArgs e)
        {
            // When a positive discount is already set, a positive differential is cleared: e.g.
            // DtoProp 5 and a new Diferencial of 3 sets Diferencial back to 0. Values are read as
            // text and parsed to double, and the check runs only once both boxes hold a value.
            if (txtDtoProp.Value != null && double.Parse(txtDtoProp.Value.ToString()) > 0 && txtDiferencial.Value != null && double.Parse(txtDiferencial.Value.ToString()) > 0)
            {
                // Resetting to 0 raises this handler again, but 0 fails the > 0 test, so it does
                // not loop.
                txtDiferencial.Value = 0;
            }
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
            if (_modifing && _canRejectChanges) 
                _editingRow.RejectChanges();
            else if (_modifing && !IsValidForm())
            {
                // Keeps the dialog open when an entry with pending changes is no longer valid,
                // since it cannot be rolled back.
                MessageBox.Show(this, TelleZo.Resources.idiomas.idiomas.mb_familia_2);
                return;
            }
            _formResult = false;
            Close();
        }

        #endregion

    }
}
