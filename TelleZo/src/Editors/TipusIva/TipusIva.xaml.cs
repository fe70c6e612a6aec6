using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Resources;
using System.Globalization;             // CultureInfo
using System.Threading;                 // Thread

namespace TelleZo.Editors.TipusIva
{
    /// <summary>
    /// Lógica de interacción para TipusIva.xaml
    /// </summary>
    public partial class TipusIva : System.Windows.Window
    {
        /// <summary>
        /// True only after Acceptar saved successfully; Cancel·lar and a failed save leave it
        /// false, so the caller can tell whether to refresh.
        /// </summary>
        public bool FormResult { get { return _formResult; } set { _formResult = value; } }
        private bool _formResult = false;
        /// <summary>
        /// False when an existing id was requested but the row could not be loaded; the constructor
        /// then skips data binding and the fields stay unbound.
        /// </summary>
        public bool EstaCarregat { get { return _loaded; } set { _loaded = value; } }
        private bool _loaded = false;
        private bool _canRejectChanges = false;
        private bool _carregat = false;
        private int _id_TipusIva;
        private short _count = 0;
        /// <summary>
        /// gestorIva holds the row being edited; gestorIvaAux is a second instance loaded with
        /// every VAT type only to feed the search list, so browsing it never touches the edited
        /// row.
        /// </summary>
        private Sys.CoreGestor.BLL.TipusIva.TipusIva gestorIva = new Sys.CoreGestor.BLL.TipusIva.TipusIva();
        private Sys.CoreGestor.BLL.TipusIva.TipusIva gestorIvaAux = new Sys.CoreGestor.BLL.TipusIva.TipusIva();

        public TipusIva(int Id_TipusIva)
        {
            InitializeComponent();
            InicialitzarSearching();

            this.Unloaded += TipusIva_Unloaded;
            this.Loaded += TipusIva_Loaded;
            
            _id_TipusIva = Id_TipusIva;
            // An id of -1 means a new VAT type: a fresh row is created instead of being read from
            // the database.
            if (_id_TipusIva == -1)
            {
                gestorIva.CreateNewMainObject(); 
                _loaded = true;
                InicialitzarDataContext();
            }
            else
            {
                gestorIva.fillTipusIva(_id_TipusIva);                                   // Omple el DataSet amb les dades del tipus d'IVA

                if (!gestorIva.Loaded)                                      // Si no obté informació:
                {
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_tipusiva_1 + _id_TipusIva.ToString() + ".");
                    _loaded = false;                                        // No es pot Validar el formulari                        
                }
                else
                {
                    _loaded = true;                                         // Es pot Validar el formulari 
                    InicialitzarDataContext();
                }
            }
        }

        private void TipusIva_Loaded(object sender, RoutedEventArgs e)
        {
            _carregat = true;           // Edita el FORMULARI        
        }

        private void TipusIva_Unloaded(object sender, RoutedEventArgs e)
        {
            // The handler acts only on the second Unloaded event, so the save prompt is shown
            // once; changing how often Unloaded fires would move or skip the prompt.
            _count++;
            if (_count == 2)
            {
                // HasChanges is still true after Cancel·lar because RejectChanges is only called
                // when _canRejectChanges is set, and it is never set here, so cancelling with
                // edits also reaches this prompt.
                if (gestorIva.DataSet.HasChanges())            // Si s'ha realitzat algun canvi en el contingut del Datset
                {
                    if (MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_tipusiva_2 + gestorIva.FilaTipusIva.Nom + TelleZo.Resources.idiomas.idiomas.mb_quieres_guardar_los_cambios, TelleZo.Resources.idiomas.idiomas.mb_cambios_realizados, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                    {
                        gestorIva.Save();                  // Escriu informació al DB
                    }
                }                
            }           
        }

        private void InicialitzarSearching()
        {
            searchingControlIva.Owner = this;                   // search conté una referencia a la Window
        }
        /// <summary>
        /// Binds the text and date fields to the edited row, then points the search control at the
        /// full list and at the same row so the chosen preceding type is written back to it.
        /// </summary>
        private void InicialitzarDataContext()
        {
            TxtNom.DataContext = gestorIva.FilaTipusIva;                       
            TxtPercentatge.DataContext = gestorIva.FilaTipusIva;
            TxtDataInici.DataContext = gestorIva.FilaTipusIva;
            TxtDataFi.DataContext = gestorIva.FilaTipusIva;            
            

            //SEARCHING
            // Conté la llista de tipus d'IVA (per a fer el searching):            
            gestorIvaAux.fillAllTipusIva();                                 // Crea un gestor només per a fer el SEARCHING------------
            searchingControlIva.Owner = this;                               // Establir la Window que controla el Searching
            searchingControlIva.BrowseDataSet = gestorIvaAux.DataSet;                  // Obtindre DataSet per a fer el searching
            searchingControlIva.RowBinding = gestorIva.FilaTipusIva;
            // ReBinding runs last, after BrowseDataSet and RowBinding are both set.
            searchingControlIva.ReBinding();  
        }

        /// <summary>
        /// UpdateSource forces the name into the row so a binding exception shows up in HasError;
        /// the start date is required, while the end date may be empty.
        /// </summary>
        private bool IsValidForm()
        {
            bool valida = true;
            // Validar Controls de la Window
            TxtNom.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            valida = !TxtNom.GetBindingExpression(TextBox.TextProperty).HasError;

            valida = valida && TxtDataInici.SelectedValue.HasValue;
            return valida;
        }
        private void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {
            if (IsValidForm())              // Si el formulari és Correcte (no conté errors)         
            {
                _formResult = gestorIva.Save();                       // Guarda el tipus d'IVA
                if (_formResult) Close();
                else MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_tipusiva_3 + gestorIva.FilaTipusIva.Nom + ".", TelleZo.Resources.idiomas.idiomas.mb_error, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            else
            {
                // Only a missing start date gets a message here; a name error is left to the
                // binding's own validation display.
                if (!TxtDataInici.SelectedValue.HasValue) MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_tipusiva_4, TelleZo.Resources.idiomas.idiomas.mb_error, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {
            if (_canRejectChanges) gestorIva.FilaTipusIva.RejectChanges();
            FormResult = false;
            Close();
        }

        private void TxtDataInici_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The date bindings are OneWay, so these handlers are the only path from the pickers
            // back to the row. Skipping events before Loaded, and for an existing row those with
            // nothing removed, keeps the initial binding from counting as an edit.
            if (_carregat && (e.RemovedItems.Count > 0 || _id_TipusIva == -1))
            {
                if (TxtDataInici.SelectedValue != null) gestorIva.FilaTipusIva.FechaInicio = TxtDataInici.SelectedValue.Value;
            }            
        }

        private void TxtDataFi_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_carregat)
            {
                // Clearing the end date stores a database null rather than leaving the old value.
                if (TxtDataFi.SelectedValue.HasValue) gestorIva.FilaTipusIva.FechaFin = TxtDataFi.SelectedValue.Value;
                else gestorIva.FilaTipusIva.SetFechaFinNull();
            }
        }

        #region EVENTOS
        /// <summary>
        /// The window has no title bar (WindowStyle None), so dragging anywhere on it moves it.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }
        #endregion
    }
}
