/*
 * Edits one tariff row: an id of -1 creates a new tariff, and any other id loads an existing one.
 * The form controls bind directly to the row through DataContext. A second gestor loads every
 * tariff to fill the parent search list and the price-calculation types. The cost check box
 * switches which fields can be edited. Accepting validates the form, saves, clears the default
 * flag on the other default tariffs when this one is the default, saves again and closes on
 * success.
 */
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using TelleZo.Controls;
using System.Linq;

namespace TelleZo.Editors.Tarifes
{
    /// <summary>
    /// Interaction logic for Tarifes.xaml
    /// </summary>
    public partial class Tarifes : Window
    {
        #region Propietats
        /// <summary>
        /// True only when an existing id loaded correctly. It stays false for a new tariff and for
        /// a failed load.
        /// </summary>
        private bool _loaded;
        /// <summary>
        /// Holds the result of the last Save made by Accept. Cancel sets it to false.
        /// </summary>
        public bool FormResult
        {
            get { return _formResult; }
            set { _formResult = value; }
        }
        private int _idTarifa;
        private bool _formResult = false;
        /// <summary>
        /// Set to true once the Loaded event has fired.
        /// </summary>
        private bool _carregat;

        public bool EstaCarregat
        {
            //Llegeix com el proces de Loaded s'ha executar sense cap problema, en aquest cas el que fa es
            //llegir del "_Loaded" el valor asignat anteriorment quan s'ha chequejat als diferents metodes els valors de la taula
            get { return _loaded; }
            set { _loaded = value; } //Assignar per si en algun moment es decideix asignar des de fora de la clase
        }

        /// <summary>
        /// Cancel rejects the row's changes only when this flag is true.
        /// </summary>
        private bool _canRejectChanges = false;
        /// <summary>
        /// Counts Unloaded events, because the save prompt runs only on the second one.
        /// </summary>
        private short _count = 0;

        /// <summary>
        /// gestorTarifes holds the row being edited. gestorTarifesAux holds the full tariff list,
        /// so filling it leaves the edited DataSet untouched.
        /// </summary>
        private Sys.CoreGestor.BLL.Tarifes.Tarifa gestorTarifes = new Sys.CoreGestor.BLL.Tarifes.Tarifa();
        private Sys.CoreGestor.BLL.Tarifes.Tarifa gestorTarifesAux = new Sys.CoreGestor.BLL.Tarifes.Tarifa();
        #endregion
        #region Constructor
        public Tarifes(int Id_Tarifa)
        {
            InitializeComponent();
            InicialitzarSearching();
            this.Unloaded += Tarifes_Unloaded;
            this.Loaded += Tarifes_Loaded;

            _idTarifa = Id_Tarifa;

            if (_idTarifa == -1)
            {
                gestorTarifes.CreateNewMainObject();
                InicialitzarDataContext();
            }
            else
            {
                gestorTarifes.fillTarifa(Id_Tarifa);
                // If the load fails, the user sees a message with the id and no DataContext is
                // set. The window is still created, and callers can check EstaCarregat.
                if (!gestorTarifes.Loaded) //el Id ha de venir informat i s'ha de ser un Id valid
                {
                    System.Windows.MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_tarifes_1 + _idTarifa.ToString() + ".");
                    _loaded = false;
                }
                else
                {
                    _loaded = true;
                    InicialitzarDataContext();
                }
            }
        }

        #endregion
        #region Events Panel
        /// <summary>
        /// Runs the cost handler once at load, so the enabled state of the fields matches the bound
        /// IsCost value.
        /// </summary>
        private void Tarifes_Loaded(object sender, RoutedEventArgs e)
        {
            _carregat = true;
            IsCost_Click(sender, e);
        }

        private void Tarifes_Unloaded(object sender, RoutedEventArgs e)
        {
            _count++;
            // The first event does nothing. The second one checks for pending changes, and later
            // ones do nothing again.
            if (_count == 2)  // windows s'executa 2 vegades per algun motiu
            {
                // The user is asked only when the DataSet has changes. Answering No leaves the row
                // as it is and saves nothing.
                if (gestorTarifes.DataSet.HasChanges())
                {
                    //Realitzar pregunta a l'usuari
                    MessageBoxResult result = System.Windows.MessageBox.Show(
                        TelleZo.Resources.idiomas.idiomas.mb_tarifes_2 + gestorTarifes.FilaTarifa.Nom + TelleZo.Resources.idiomas.idiomas.mb_quieres_guardar_los_cambios
                        , TelleZo.Resources.idiomas.idiomas.mb_cambios_realizados, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                    //Determinar la sel·lecció de l'usuari
                    if (result == MessageBoxResult.Yes)
                    {
                        gestorTarifes.Save();                  
                    }
                }
            }
        }
        private void InicialitzarSearching()
        {
            searchingControlTarifa.Owner = this;
        }
        #endregion
        #region Ínicialitzar Data Context
        private void InicialitzarDataContext()
        {
            TxtNom.DataContext = gestorTarifes.FilaTarifa;
            IsCost.DataContext = gestorTarifes.FilaTarifa;
            IsDefecto.DataContext = gestorTarifes.FilaTarifa;
            IvaInclos.DataContext = gestorTarifes.FilaTarifa;
            TxtIncrementCost.DataContext = gestorTarifes.FilaTarifa;
            TxtIncrementVenta.DataContext = gestorTarifes.FilaTarifa;


            //Buscador de Tarifes
            Sys.CoreGestor.DAL.Tarifes.DSTarifes dsTarifes = new Sys.CoreGestor.DAL.Tarifes.DSTarifes();

            gestorTarifesAux.fillAllTarifes();

            // The candidates are cost tariffs that are not deleted and are not this tariff. For
            // example, with tariffs 1 (cost), 2 (cost) and 3 (not cost), editing 2 leaves only
            // tariff 1.
            Sys.CoreGestor.DAL.Tarifes.DSTarifes.TarifesRow[] _arrayTarifes = gestorTarifesAux.DataSet.Tarifes.Cast<Sys.CoreGestor.DAL.Tarifes.DSTarifes.TarifesRow>().Where(t => t.RowState != DataRowState.Deleted && t.Id_Tarifa != _idTarifa && t.Cost == true).ToArray();

            // When candidates exist, the search control is bound to the edited row and the cost
            // flag is locked. Otherwise the cost flag can be edited and the search control is
            // disabled.
            if (_arrayTarifes.Length > 0)
            {
                dsTarifes.Merge(_arrayTarifes);

                searchingControlTarifa.Owner = this;
                searchingControlTarifa.BrowseDataSet = dsTarifes;
                searchingControlTarifa.RowBinding = gestorTarifes.FilaTarifa;
                searchingControlTarifa.ReBinding();

                IsCost.IsEnabled = false;
            }
            else
            {
               IsCost.IsEnabled = true;
               searchingControlTarifa.IsEnabled = false;
            }
            //ComboBox TipoCalculPreu
            cmbTipoCalculPreu.ItemsSource = gestorTarifesAux.getListTipoCalculPreu();
            cmbTipoCalculPreu.DataContext = gestorTarifes.FilaTarifa;
            }
        #endregion
        #region Cridar / Validar Datos
        /// <summary>
        /// A form is valid only when the name binding pushes to the row without error and, for a
        /// tariff that is not a cost tariff, a parent is selected and a calculation type is chosen.
        /// The explicit UpdateSource is needed because the name binding is Explicit.
        /// </summary>
        private bool IsValidForm()
        {
            bool _valid = true;

            //Chequejar el TextBox
            TxtNom.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            // The UpdateSource call above runs the name validation. HasError then reports its
            // result.
            _valid = !(TxtNom.GetBindingExpression(TextBox.TextProperty).HasError);

            //Chequejar el Control
            bool _esCost = (IsCost.IsChecked == true);
            // A tariff that is not a cost tariff also needs a parent selected in the search
            // control.
            _valid = _valid && (_esCost || searchingControlTarifa.SelectedItem != null);

            // For example, a non-cost tariff with a valid name and a parent, but no calculation
            // type chosen (SelectedIndex -1), is invalid.
            return (_valid && (_esCost || !(cmbTipoCalculPreu.SelectedIndex == -1)));
        }
        #endregion

        #region Eventos Botons
        private void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {
            if (IsValidForm())
            {

                // The row is saved before the other default tariffs are compared with it by
                // Id_Tarifa.
                _formResult = gestorTarifes.Save();

                using (Sys.CoreGestor.BLL.Tarifes.Tarifa gestorTarifasPerDefecte = new Sys.CoreGestor.BLL.Tarifes.Tarifa())
                {
                    gestorTarifasPerDefecte.fillAllTarifaPerDefecte(false);
                    // When this tariff is the default, each loaded default tariff is set to false
                    // and the row with this id gets this row's value back. For example, with
                    // defaults 4 and 7 and tariff 7 being edited, 4 becomes false and 7 stays
                    // true.
                    if (gestorTarifes.FilaTarifa.TarifaPerDefecte == true)
                    {
                        //Eliminar false de #areaDefectoTarifa
                        if (gestorTarifasPerDefecte.Loaded)
                        {
                            Sys.CoreGestor.DAL.Tarifes.DSTarifes.TarifesRow[] _arrayTarifas = gestorTarifasPerDefecte.DataSet.Tarifes.Cast<Sys.CoreGestor.DAL.Tarifes.DSTarifes.TarifesRow>().Where(rowTarifa => rowTarifa.RowState != DataRowState.Deleted).ToArray();

                            foreach (Sys.CoreGestor.DAL.Tarifes.DSTarifes.TarifesRow row in _arrayTarifas)
                            {
                                row.TarifaPerDefecte = false;
                                if (row.Id_Tarifa == gestorTarifes.FilaTarifa.Id_Tarifa)
                                    row.TarifaPerDefecte = gestorTarifes.FilaTarifa.TarifaPerDefecte;
                            }

                            gestorTarifasPerDefecte.Save();
                        }
                    }
                    else
                    {
                        // If the tariff is not the default and no default tariff was loaded, it
                        // becomes the default. The second Save below stores that.
                        if (!gestorTarifasPerDefecte.Loaded)
                            gestorTarifes.FilaTarifa.TarifaPerDefecte = true;
                    }

                }
                // Saved again so the default-flag change from either branch is stored. The window
                // closes only if this Save succeeds.
                _formResult = gestorTarifes.Save();
                if (_formResult) this.Close();
            }
            else
            {
                //Diferenciar el missatge a mostrar a l'usuari si es el textBox o no

                if (TxtNom.GetBindingExpression(TextBox.TextProperty).HasError)
                    System.Windows.MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_tarifes_3, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Warning);
                else
                    System.Windows.MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_tarifes_4, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Closes without saving and sets FormResult to false.
        /// </summary>
        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {
            //Sino ha finalitzat correctament el guardar s'ensuatja la Row
            if (_canRejectChanges)
                gestorTarifes.FilaTarifa.RejectChanges();

            FormResult = false;
            Close();
        }


        /// <summary>
        /// A cost tariff cannot be the default and has no parent, increments or calculation type.
        /// Those fields are cleared or zeroed and disabled. Unchecking the box only enables the
        /// fields again, without restoring the previous values.
        /// </summary>
        private void IsCost_Click(object sender, RoutedEventArgs e)
        {
            if (IsCost.IsChecked == true)
            {
                if (IsDefecto.IsChecked == true)
                    IsDefecto.IsChecked = false;

                IsDefecto.IsEnabled = false;
                //Netejar SearchingControl Text
                searchingControlTarifa.txtNoms.Text = string.Empty;
                searchingControlTarifa.IsEnabled = false;
                TxtIncrementCost.Value = 0;
                TxtIncrementCost.IsEnabled = false;
                TxtIncrementVenta.Value = 0;
                TxtIncrementVenta.IsEnabled = false;
                cmbTipoCalculPreu.SelectedItem = -1;

                cmbTipoCalculPreu.IsEnabled = false;
            }
            else
            {

                IsDefecto.IsEnabled = true;
                searchingControlTarifa.IsEnabled = true;
                TxtIncrementCost.IsEnabled = true;
                TxtIncrementVenta.IsEnabled = true;
                cmbTipoCalculPreu.IsEnabled = true;

            }
        }

        /// <summary>
        /// Any left-button press on the window surface starts dragging the window.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }              

        #endregion Eventos Botons

    }
}
