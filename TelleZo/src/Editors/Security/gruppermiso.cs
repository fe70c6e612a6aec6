/*
 * A WPF dialog edits one group-permission link row in place: the name, access code and six access
 * checkboxes all take the row passed in as their data context. Save only sets FormResult and
 * closes, since the bound row itself carries the edits. Cancel reverts the row with RejectChanges
 * only in modify mode and only when the row had no pending changes on opening; otherwise edits
 * remain in the row.
 */
using System.Data;
using System.Windows;
using System.Windows.Controls;
using Sys.CoreGestor.DAL.Empreses;
using System.Windows.Input;

namespace TelleZo.Editors.Security
{
    /// <summary>
    /// Lógica de interacción para GrupPermiso.xaml
    /// </summary>
    public partial class GrupPermiso : Window
    {
        #region Properties

        /// <summary>
        /// True only after Save was pressed.
        /// </summary>
        public bool FormResult { get { return (_formResult); } }

        #endregion
        
        #region Pubics

        public GrupPermiso(DSEmpreses.PermisosGrupsRow editingRow, bool modifing)
        {
            InitializeComponent();
            _editingRow = editingRow;
            _modifing = modifing;
            if (_modifing)
            {
                // Computed before any edit. RejectChanges would also discard earlier pending
                // edits, or remove an Added row entirely, so it is allowed only for a row that is
                // neither Added nor Modified. A link just added via Grup's search is Added, so
                // Cancel keeps it.
                _canRejectChanges = _editingRow.RowState != DataRowState.Added && _editingRow.RowState != DataRowState.Modified;
            }
            InitGestorsAndControls();
        }

        #endregion

        #region Privates
        #region Fields
        DSEmpreses.PermisosGrupsRow _editingRow;
        bool _formResult = false;
        bool _modifing = false;
        bool _canRejectChanges = false;
        #endregion

        #region Functions

        private void InitGestorsAndControls()
        {
            txtNom.DataContext = _editingRow;
            txtCodiAccess.DataContext = _editingRow;
            chkFullAccess.DataContext = _editingRow;
            chkAccess.DataContext = _editingRow;
            chkDeleting.DataContext = _editingRow;
            chkInserting.DataContext = _editingRow;
            chkSelecting.DataContext = _editingRow;
            chkUpdating.DataContext = _editingRow;
        }
        #endregion

        #region EventHandlers

        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            // No validation is done; the caller refreshes its grid on true.
            _formResult = true;
            Close();
        }

        private void BtnCancelar_Click(object sender, RoutedEventArgs e)
        {
            if (_modifing && _canRejectChanges)
            {
                // Restores the row's original values, undoing the checkbox and text edits made
                // here.
                _editingRow.RejectChanges();
            }

            _formResult = false;
            Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        #endregion
        #endregion

    }
}
