/*
 * Backs a window that edits one client-type row, either a new one or an existing one looked up by
 * id. The constructor chooses the path and binds the name box to the row held by the
 * business-layer object, which every handler shares. Accept pushes the box text into the row,
 * checks its validation, and closes only when saving succeeds, leaving FormResult true. Cancel
 * closes with FormResult false. When the window unloads for the second time with unsaved changes
 * in the data set, the user is asked whether to save them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Resources;
using System.Globalization;             // CultureInfo
using System.Threading;                 // Thread

namespace TelleZo.Editors.TipusClients
{
    /// <summary>
    /// Lógica de interacción para TipusClients.xaml
    /// </summary>
    public partial class TipusClients : System.Windows.Window
    {
        /// <summary>
        /// True only after Accept saves successfully; Cancel sets it back to false.
        /// </summary>
        public bool FormResult { get { return _formResult; } set { _formResult = value; } }
        private bool _formResult = false;
        /// <summary>
        /// Exposes _loaded, which is false when an existing id was requested and the fill found
        /// nothing, so the form cannot be validated.
        /// </summary>
        public bool EstaCarregat { get { return _loaded; } set { _loaded = value; } }
        private bool _loaded = false;
        private bool _canRejectChanges = false;
        private bool _carregat = false;
        private int _idTipusClients;
        /// <summary>
        /// Counts Unloaded events; the save prompt runs only when this reaches 2.
        /// </summary>
        private short _count = 0;

        // Dataset
        private Sys.CoreGestor.BLL.TipusClients.TipusClient gestorTipusClients = new Sys.CoreGestor.BLL.TipusClients.TipusClient();

        public TipusClients(int Id_TipusClients)
        {
            InitializeComponent();

            this.Unloaded += TipusClients_Unloaded;
            this.Loaded += TipusClients_Loaded;

            _idTipusClients = Id_TipusClients;
            // An id of -1 means a new row; any other value is looked up, e.g. 7 fills the data set
            // with client type 7.
            if (_idTipusClients == -1)
            {
                gestorTipusClients.CreateNewMainObject();
                _loaded = true;
                InicialitzarDataContext();
            }
            else
            {
                gestorTipusClients.fillTipusClient(_idTipusClients);                                   // Omple el DataSet amb les dades del tipus de client

                if (!gestorTipusClients.Loaded)                                      // Si no obté informació:
                {
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_tipusclients_1 + _idTipusClients.ToString() + ".");
                    _loaded = false;                                        // No es pot Validar el formulari 
                }
                else
                {
                    _loaded = true;                                         // Es pot Validar el formulari 
                    InicialitzarDataContext();
                }
            }
        }

        private void TipusClients_Loaded(object sender, RoutedEventArgs e)
        {
            _carregat = true;           // Edita el FORMULARI        
        }

        private void TipusClients_Unloaded(object sender, RoutedEventArgs e)
        {
            _count++;
            // The first Unloaded event and any after the second do nothing here.
            if (_count == 2)
            {
                if (gestorTipusClients.DataSet.HasChanges())            // Si s'ha realitzat algun canvi en el contingut del Datset
                {
                    // Answering No leaves the changes unsaved; the window is unloading either way.
                    if (MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_tipusclients_2, TelleZo.Resources.idiomas.idiomas.mb_cambios_realizados, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                    {
                        gestorTipusClients.Save();                  // Escriu informació al DB
                    }
                }                
            }           
        }

        private void InicialitzarDataContext()
        {
            TxtNom.DataContext = gestorTipusClients.FilaTipusClient;                    
        }
        private bool IsValidForm()
        {
            bool valida = true;
            // Validar Controls de la Window
            TxtNom.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            // HasError is read after UpdateSource, so it reflects the binding's rules run against
            // the text now in the box rather than the row's earlier value.
            valida = !TxtNom.GetBindingExpression(TextBox.TextProperty).HasError;
            return valida;
        }
        private void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {
            if (IsValidForm())              // Si el formulari és Correcte (no conté errors)         
            {
                _formResult = gestorTipusClients.Save();                       // Guarda el tipus de client
                // On a failed save the window stays open and shows no message, so the user can
                // retry or cancel.
                if (_formResult) Close();
            }
        }

        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {
            if (_canRejectChanges) gestorTipusClients.FilaTipusClient.RejectChanges();
            FormResult = false;
            Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove moves the window while the left button stays down, so the window can be
            // dragged from any point whose mouse-down reaches this handler.
            DragMove();
        }
    }
}
