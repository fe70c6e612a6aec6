/*
 * Edits one family row and its child rate rows (FamiliesTarifas) and supplier rows
 * (FamiliesProveidores), all held in the typed DataSet of gestorFamilias. The constructor first
 * loads the rate and supplier lists that feed the grid combo columns, then either creates a new
 * row (copying inheritable values from a parent) or loads an existing one, and only then binds the
 * controls in InitGestorsAndControls, which needs _editorFamiliaRow already set. The add, edit and
 * delete buttons open modal editors and change the child tables in memory only. Nothing is
 * persisted until BtnSave_Click validates and calls gestorFamilias.Save; cancelling asks for
 * confirmation when the DataSet holds pending changes.
 */
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TelleZo.Resources.idiomas;
using TelleZo.Validators;
using Sys.CoreGestor.BLL.Proveidors;
using Sys.CoreGestor.BLL.Tarifes;
using Sys.CoreGestor.BLL.TipusIva;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.DAL.Tarifes;
using Telerik.Windows.Controls;
using DataRowState = System.Data.DataRowState;

namespace TelleZo.Editors.Familias
{
    using TipusIva = global::Sys.CoreGestor.BLL.TipusIva.TipusIva;
    public partial class Familia
    {
        #region Atributos

        /// <summary>
        /// Row being edited. It belongs to gestorFamilias.DataSet, so every binding and every
        /// inherited value written here ends up in what Save persists.
        /// </summary>
        private DSFamiliesArticles.FamiliesRow _editorFamiliaRow;
        /// <summary>
        /// Same DataSet as gestorFamilias.DataSet; the child rate and supplier tables are read and
        /// changed through it.
        /// </summary>
        private DSFamiliesArticles _dsFamilies;
        /// <summary>
        /// Set only in searchingControlParent_ValueChanged; the constructor and NewFamilia
        /// parameters of the same name shadow it and do not assign it.
        /// </summary>
        private long Id_FamiliaPare;
        private readonly Sys.CoreGestor.BLL.Families.Familia gestorFamilias = new Sys.CoreGestor.BLL.Families.Familia();
        /// <summary>
        /// Separate instance, so loading every family for the parent picker does not touch the
        /// DataSet that holds the edited row.
        /// </summary>
        private readonly Sys.CoreGestor.BLL.Families.Familia gestorFamiliasPare = new Sys.CoreGestor.BLL.Families.Familia();
        private readonly TipusIva gestorIva = new TipusIva();
        private readonly Tarifa gestorTarifas = new Tarifa();
        private readonly Proveidor gestorProveidors = new Proveidor();
        /// <summary>
        /// True only after ChangeFamilia loads an existing family; InitGestorsAndControls uses it
        /// to leave that family out of the parent candidates.
        /// </summary>
        private bool _modifing = false;

        #endregion

        public Familia()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Id_Familia of -1 creates a new family; Id_FamiliaPare of -1 means the new family gets no
        /// parent and inherits nothing.
        /// </summary>
        public Familia(long Id_Familia, long Id_FamiliaPare)
            : this()
        {
            // Carreguem el combo box de tarifes.
            gestorTarifas.fillAllTarifes();

            // Inicialitzem el dataset i els valors del combo box del grid de tarifes.
            ColTarifa.DataContext = gestorTarifas.DataSet;
            // Both rate combo columns share gestorTarifas.DataSet; InitGestorsAndControls refills
            // the same gestor later.
            ColTarifa.ItemsSource = gestorTarifas.DataSet.Tarifes;

            // Inicialitzem el dataset i els valors del combo box del grid de tarifes i proveidors.
            ColTarifaProv.DataContext = gestorTarifas.DataSet;
            ColTarifaProv.ItemsSource = gestorTarifas.DataSet.Tarifes;

            // Inicialitzem el dataset i els valors del combo box del grid de proveidors.
            gestorProveidors.fillAllProveidors();
            ColProveedor.DataContext = gestorProveidors.DataSet;
            ColProveedor.ItemsSource = gestorProveidors.DataSet.ProveidorsVista;

            // Read again after loading, so the field refers to whatever DataSet gestorFamilias
            // exposes once the row is created or filled.
            _dsFamilies = gestorFamilias.DataSet;

            if (Id_Familia == -1)
            {
                NewFamilia(Id_FamiliaPare);
            }
            else
            {
                ChangeFamilia(Id_Familia);
            }
            _dsFamilies = gestorFamilias.DataSet;

            // Subscribed after the grids are bound; each handler enables Edit and Delete only
            // while its grid has items.
            RadGridTarifesFamilies.Items.CollectionChanged += TarifesItems_CollectionChanged;
            RadGridFamiliasProveidors.Items.CollectionChanged += ProveidorsItems_CollectionChanged;

            InitGestorsAndControls();
        }

        #region Inicialitzadors

        /// <summary>
        /// Creates the main row and, if a parent id is given and the parent loads, links it and
        /// copies inheritable values from the parent into the new row.
        /// </summary>
        private void NewFamilia(long Id_FamiliaPare)
        {
            // On failure the window is closed; the constructor still goes on after this method
            // returns.
            if (gestorFamilias.CreateNewMainObject())
            {
                _editorFamiliaRow = gestorFamilias.FilaFamilia;
                
                if (!(Id_FamiliaPare == -1))
                {
                    // The parent is loaded into its own disposable instance so its row never
                    // enters the edited DataSet; SenseHerencia is set to false here and in the
                    // parent change handler alike.
                    using ( var familiaPare = new Sys.CoreGestor.BLL.Families.Familia{SenseHerencia = false} )
                    {
                        familiaPare.fillFamilia(Id_FamiliaPare);
                    
                        if (familiaPare.Loaded)
                        {
                            gestorFamilias.FilaFamilia.Id_FamiliaPare = Id_FamiliaPare;

                            // Farem herencia sempre si la familia no ten el valor asignat o no se pot heredar.
                            foreach (System.Collections.DictionaryEntry propiedad in familiaPare.PropiedadesFamiliasHeredables)
                            {
                                // Each entry key is a column name of the family row.
                                var strNomCol = (string)propiedad.Key;
                                var lstTaulesAsoc = (System.Collections.Generic.List<string>)propiedad.Value;
                                
                                // Only columns that are null here and set in the parent are
                                // copied, so a value the new row already has is kept. Example: the
                                // parent has Alt 2.5 and the new row has no Alt, so the new row
                                // gets 2.5.
                                if (_editorFamiliaRow.IsNull(strNomCol) == true && !familiaPare.FilaFamilia.IsNull(strNomCol))
                                    _editorFamiliaRow[strNomCol] = familiaPare.FilaFamilia[strNomCol];
                            }
                        }
                    }
                }
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// Loads an existing family; on success marks edit mode and takes its row, otherwise the
        /// window is closed.
        /// </summary>
        private void ChangeFamilia(long Id_Familia)
        {
            gestorFamilias.fillFamilia(Id_Familia);
            if (gestorFamilias.Loaded)
            {
                _modifing = true;
                
                _editorFamiliaRow = gestorFamilias.FilaFamilia;
                
            }
            else
            {
                Close();
            }
        }

        /// <summary>
        /// Fills the parent and VAT pickers, binds the text fields to the edited row, fills both
        /// child grids and sets which Add buttons start enabled.
        /// </summary>
        private void InitGestorsAndControls()
        {
            // Com a pare nomes podem assignar-li com a pare una familia que no sigui ell.
            gestorFamiliasPare.fillAllFamilies();  
            
            var dsFamiliesPares = new DSFamiliesArticles();
            // Select returns DataRow[] and the "as" cast turns it into the typed array. Example:
            // editing family 7 filters with "Id_Familia <> 7", so a family can never be offered as
            // its own parent.
            if (_modifing)
                dsFamiliesPares.Merge(gestorFamiliasPare.DataSet.FamiliesVista.Select("Id_Familia <> " + _editorFamiliaRow.Id_Familia) as DSFamiliesArticles.FamiliesVistaRow[]);
            else
                dsFamiliesPares.Merge(gestorFamiliasPare.DataSet.FamiliesVista);
            
            // Each picker gets the main window as owner and the edited row as RowBinding, and
            // ReBinding runs after both are set.
            searchingControlParent.Owner = Application.Current.MainWindow;
            searchingControlParent.BrowseDataSet = dsFamiliesPares;
            searchingControlParent.RowBinding = _editorFamiliaRow;
            searchingControlParent.ReBinding();

            gestorIva.fillAllTipusIva();

            searchingControlTipusIva.Owner = Application.Current.MainWindow;
            searchingControlTipusIva.BrowseDataSet = gestorIva.DataSet;
            searchingControlTipusIva.RowBinding = _editorFamiliaRow;
            searchingControlTipusIva.ReBinding();

            // Bindings
            txtNomFamilia.DataContext = _editorFamiliaRow;
            // All these fields bind straight to the row, so typing edits the DataSet without any
            // copy step.
            txtMinimAFacturar.DataContext = _editorFamiliaRow;
            txtRecarrecEnergetic.DataContext = _editorFamiliaRow;
            txtNumFulles.DataContext = _editorFamiliaRow;
            txtAlt.DataContext = _editorFamiliaRow;
            txtAmple.DataContext = _editorFamiliaRow;
            txtProfunditat.DataContext = _editorFamiliaRow;
            txtGruixVidre.DataContext = _editorFamiliaRow;

            // Must run after _dsFamilies points at the loaded DataSet, or the grids would show
            // another DataSet's child rows.
            RefreshTarifesFamilies();

            RefreshFamiliesProveidors();
            
            gestorTarifas.fillAllTarifes();
            var dsTarifes = gestorTarifas.DataSet;
            // Adding a rate needs at least one rate to choose from.
            BtnAfegirTarifes.IsEnabled = dsTarifes.Tarifes.Count > 0;

            gestorProveidors.fillAllProveidors();
            var dsProveidors = gestorProveidors.DataSet;
            // Adding a supplier needs at least one rate and one supplier; the rate count comes
            // from dsTarifes.
            BtAfegirProv.IsEnabled = dsTarifes.Tarifes.Count > 0 && dsProveidors.ProveidorsVista.Count > 0;
        }

        /// <summary>
        /// Rebinds the rate grid to the non-deleted rows of FamiliesTarifas. Rows marked Deleted
        /// stay in the table until changes are accepted and reading their fields throws, so they
        /// are filtered out. Called after every add, edit and delete.
        /// </summary>
        public void RefreshTarifesFamilies()
        {
            var rowsTarifesFamilies =
                _dsFamilies.FamiliesTarifas.Cast<DSFamiliesArticles.FamiliesTarifasRow>().Where(
                    famtar => famtar.RowState != DataRowState.Deleted).AsQueryable();
            RadGridTarifesFamilies.DataContext = rowsTarifesFamilies;
            RadGridTarifesFamilies.ItemsSource = rowsTarifesFamilies;
            RadGridTarifesFamilies.Rebind();
        }

        /// <summary>
        /// Same as RefreshTarifesFamilies for the supplier grid, skipping rows marked Deleted.
        /// </summary>
        public void RefreshFamiliesProveidors()
        {
            var rowsProveidoresFamilies =
                _dsFamilies.FamiliesProveidores.Cast<DSFamiliesArticles.FamiliesProveidoresRow>().Where(
                    famprov => famprov.RowState != DataRowState.Deleted).AsQueryable();
            RadGridFamiliasProveidors.DataContext = rowsProveidoresFamilies;
            RadGridFamiliasProveidors.ItemsSource = rowsProveidoresFamilies;
            RadGridFamiliasProveidors.Rebind();
        }

        #endregion

        #region Validacions

        /// <summary>
        /// Valida que el camps són correctes.
        /// </summary>
        private bool IsValidForm()
        {
            // The checks short-circuit, so the first failing field makes the result false.
            // NomFamilia must not be null, NumFulles goes through the integer validator with the
            // arguments 0 and 10, and the other numeric columns through the decimal validator.
            var isvalid = true;

            isvalid = MimezoValidatorNotNull.IsValid(_editorFamiliaRow["NomFamilia"]) &&
                      MimezoValidatorDecimalValidator.IsValid(_editorFamiliaRow["MinimAFacturar"], true) &&
                      MimezoValidatorDecimalValidator.IsValid(_editorFamiliaRow["RecarrecEnergetic"], true) &&
                      MimezoValidatorIntegerValidator.IsValid(_editorFamiliaRow["NumFulles"], true, 0, 10) &&
                      MimezoValidatorDecimalValidator.IsValid(_editorFamiliaRow["Alt"], true) &&
                      MimezoValidatorDecimalValidator.IsValid(_editorFamiliaRow["Ample"], true) &&
                      MimezoValidatorDecimalValidator.IsValid(_editorFamiliaRow["Profunditat"], true) &&
                      MimezoValidatorDecimalValidator.IsValid(_editorFamiliaRow["GruixVidre"], true);

            return isvalid;
        }

        #endregion

        #region IU Events

        /// <summary>
        /// Lets the user drag the window by pressing the left button anywhere on it.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// Runs when the parent picker changes. A cleared parent does nothing. Values already
        /// present, including those copied from a previous parent, are not overwritten.
        /// </summary>
        private void searchingControlParent_ValueChanged(TelleZo.Controls.SearchingControl sender, System.EventArgs e)
        {
            if (!_editorFamiliaRow.IsId_FamiliaPareNull())
            {
                using (Sys.CoreGestor.BLL.Families.Familia familiaPare = new Sys.CoreGestor.BLL.Families.Familia())
                {
                    Id_FamiliaPare = _editorFamiliaRow.Id_FamiliaPare;

                    familiaPare.SenseHerencia = false;
                    familiaPare.fillFamilia(Id_FamiliaPare);

                    if (familiaPare.Loaded)
                    {

                        // Farem herencia sempre si la familia no ten el valor asignat o no se pot heredar.
                        foreach (System.Collections.DictionaryEntry propiedad in familiaPare.PropiedadesFamiliasHeredables)
                        {
                            var strNomCol = (string)propiedad.Key;
                            var lstTaulesAsoc = (System.Collections.Generic.List<string>)propiedad.Value;

                            if (_editorFamiliaRow.IsNull(strNomCol) == true && !familiaPare.FilaFamilia.IsNull(strNomCol))
                                _editorFamiliaRow[strNomCol] = familiaPare.FilaFamilia[strNomCol];
                        }
                        // Rebinds the VAT picker so it shows a VAT type copied from the parent.
                        searchingControlTipusIva.ReBinding();

                        // The numeric controls get their Value set straight from the row so copied
                        // values appear at once.
                        txtMinimAFacturar.Value = _editorFamiliaRow["MinimAFacturar"];
                        txtRecarrecEnergetic.Value = _editorFamiliaRow["RecarrecEnergetic"];
                        // NumFulles is stored as int but the control takes a nullable double, so
                        // null stays null and any other value is cast.
                        txtNumFulles.Value = _editorFamiliaRow.IsNull("NumFulles") ? (double?)null : (int)_editorFamiliaRow["NumFulles"];
                        txtAlt.Value = _editorFamiliaRow["Alt"];
                        txtAmple.Value = _editorFamiliaRow["Ample"];
                        txtProfunditat.Value = _editorFamiliaRow["Profunditat"];
                        txtGruixVidre.Value = _editorFamiliaRow["GruixVidre"];
                    }
                }
            }
        }

        private void TarifesItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Edit and Delete are enabled together only while the rate grid has at least one item.
            BtnEditarTarifes.IsEnabled = BtnEliminarTarifes.IsEnabled = RadGridTarifesFamilies.Items.Count > 0;
        }

        private void ProveidorsItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Same rule for the supplier grid's Edit and Delete buttons.
            BtEditarProv.IsEnabled = BtnEliminarProv.IsEnabled = RadGridFamiliasProveidors.Items.Count > 0;
        }

        #endregion

        #region Event Handlers
        /// <summary>
        /// Validation runs first; an invalid form shows one message and saves nothing, a failed
        /// Save shows another and keeps the window open, and only a successful Save closes it.
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            if (IsValidForm())
            {
                if (gestorFamilias.Save())
                {
                    Close();
                }
                else
                {
                    MessageBox.Show(this, idiomas.mb_familia_1);
                }
            }
            else
            {
                MessageBox.Show(this, idiomas.mb_familia_2);
            }
        }

        private void BtnCancelar_Click(object sender, RoutedEventArgs e)
        {
            // GetChanges is non-null when any row, the main one or a child, was added, changed or
            // deleted; only then does closing need the user's OK.
            if (gestorFamilias.DataSet.GetChanges() != null)
            {
                if (MessageBox.Show(this, idiomas.mb_familia_3, idiomas.mb_confirmacion,
                                      MessageBoxButton.OKCancel) == MessageBoxResult.OK)
                {
                    Close();
                }
            }
            else Close();
        }

        /// <summary>
        /// The new rate row is created detached and added only if the dialog confirms it and no
        /// non-deleted row already has the same Id_Tarifa.
        /// </summary>
        private void BtnAfegirTarifes_Click(object sender, RoutedEventArgs e)
        {
            var rowEdit = _dsFamilies.FamiliesTarifas.NewFamiliesTarifasRow();
            rowEdit.Id_Familia = _editorFamiliaRow.Id_Familia;
            
            // The false argument opens the editor for a new row, unlike the true passed when
            // editing. The window is disabled while the dialog is shown.
            var famtarifEditor = new FamiliaTarifa(rowEdit, false) {Owner = this};
            IsEnabled = false;
            famtarifEditor.ShowDialog();
            IsEnabled = true;
            if (famtarifEditor.FormResult)
            {
                // Example: if rate 3 is already linked and the user picks rate 3 again, trobat is
                // true and the new row is dropped without a message.
                var trobat = _dsFamilies.FamiliesTarifas.Count(
                    t => t.RowState != DataRowState.Deleted && t.Id_Tarifa == rowEdit.Id_Tarifa) > 0;
                if (!trobat)
                    _dsFamilies.FamiliesTarifas.AddFamiliesTarifasRow(rowEdit);
            }
            famtarifEditor = null;
            RefreshTarifesFamilies();
        }

        private void BtnEditarTarifes_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridTarifesFamilies.Items.Count > 0)
            {
                
                // SelectedItem is null when nothing is selected, which leads to the message
                // instead of the editor.
                DSFamiliesArticles.FamiliesTarifasRow famtarifRow = (DSFamiliesArticles.FamiliesTarifasRow)RadGridTarifesFamilies.SelectedItem;
                if (famtarifRow != null)
                {
                    var famtarifEditor = new FamiliaTarifa(famtarifRow, true) {Owner = this};
                    IsEnabled = false;
                    famtarifEditor.ShowDialog();
                    IsEnabled = true;
                    // The dialog edits the row in place in the DataSet, so refreshing the grid is
                    // enough.
                    RefreshTarifesFamilies();
                    famtarifEditor = null;
                }
                else
                    MessageBox.Show(idiomas.mb_familia_4);
            }
        }

        private void BtnEliminarTarifes_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridTarifesFamilies.Items.Count > 0 && RadGridTarifesFamilies.SelectedItem != null)
            {
                if (
                    MessageBox.Show(this, idiomas.mb_familia_5, idiomas.mb_confirmacion, MessageBoxButton.YesNo) ==
                    MessageBoxResult.Yes)
                {
                    DSFamiliesArticles.FamiliesTarifasRow famtarifRow = (DSFamiliesArticles.FamiliesTarifasRow)RadGridTarifesFamilies.SelectedItem;
                    // Delete marks the row as Deleted, or removes it outright if it was added in
                    // this session; the refresh then hides it from the grid.
                    famtarifRow.Delete();
                    RefreshTarifesFamilies();
                }
            }
        }

        /// <summary>
        /// Adds a supplier row only if the dialog confirms it and no non-deleted row has the same
        /// supplier and rate, where a null rate counts as its own value.
        /// </summary>
        private void BtAfegirProv_Click(object sender, RoutedEventArgs e)
        {
            var rowEdit = _dsFamilies.FamiliesProveidores.NewFamiliesProveidoresRow();
            rowEdit.Id_Familia = _editorFamiliaRow.Id_Familia;
            
            var famprovEditor = new FamiliaProveidor(rowEdit, false) {Owner = this};
            IsEnabled = false;
            famprovEditor.ShowDialog();
            IsEnabled = true;
            if (famprovEditor.FormResult)
            {
                int? idtar = null;
                if(!rowEdit.IsId_TarifaNull()) idtar = rowEdit.Id_Tarifa;
                bool trobat = false;
                // Example: supplier 5 with rate 2 clashes only with supplier 5 rate 2; supplier 5
                // with no rate clashes only with another supplier 5 row whose rate is null.
                if (idtar.HasValue)
                    trobat = _dsFamilies.FamiliesProveidores.Count(
                        t =>
                        t.RowState != DataRowState.Deleted && !t.IsId_TarifaNull() && t.Id_Tarifa == idtar.Value &&
                        t.Id_Proveidor == rowEdit.Id_Proveidor) > 0;
                else
                    trobat = _dsFamilies.FamiliesProveidores.Count(
                        t =>
                        t.RowState != DataRowState.Deleted && t.IsId_TarifaNull() &&
                        t.Id_Proveidor == rowEdit.Id_Proveidor) > 0;

                if (!trobat)
                    _dsFamilies.FamiliesProveidores.AddFamiliesProveidoresRow(rowEdit);
            }
            famprovEditor = null;
            RefreshFamiliesProveidors();
        }

        private void BtEditarProv_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridFamiliasProveidors.Items.Count > 0)
            {
                
                DSFamiliesArticles.FamiliesProveidoresRow famprovRow = (DSFamiliesArticles.FamiliesProveidoresRow)RadGridFamiliasProveidors.SelectedItem;
                if (famprovRow != null)
                {
                    var famprovEditor = new FamiliaProveidor(famprovRow, true) {Owner = this};
                    IsEnabled = false;
                    famprovEditor.ShowDialog();
                    IsEnabled = true;
                    RefreshFamiliesProveidors();
                    famprovEditor = null;
                }
                else
                    MessageBox.Show(idiomas.mb_familia_4);
            }
        }

        private void BtnEliminarProv_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridFamiliasProveidors.Items.Count > 0 && RadGridFamiliasProveidors.SelectedItem != null)
            {
                if (
                    MessageBox.Show(this, idiomas.mb_familia_5, idiomas.mb_confirmacion, MessageBoxButton.YesNo) ==
                    MessageBoxResult.Yes)
                {
                    DSFamiliesArticles.FamiliesProveidoresRow famprovRow = (DSFamiliesArticles.FamiliesProveidoresRow)RadGridFamiliasProveidors.SelectedItem;
                    famprovRow.Delete();
                }
                // Runs whether or not the user confirmed, unlike the rate delete, which refreshes
                // only after a deletion.
                RefreshFamiliesProveidors();
            }
        }

        private void RadGridTarifesFamilies_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // A double-click reuses the Edit handler; the null event argument is never read there.
            BtnEditarTarifes_Click(sender, null);
        }

        private void RadGridFamiliasProveidors_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            BtEditarProv_Click(sender, null);
        }
        #endregion
    }
}
