/*
 * Backs a window that edits one commercial-type row, either a newly created one or an existing one
 * filled by id. The constructor picks the path and, on success, binds the name box to the row kept
 * by the business-layer object, which all handlers then share. Accept validates the name through
 * its binding and closes only when the save succeeds, leaving FormResult true. Cancel closes with
 * FormResult false. On the second Unloaded event the user may save any pending data-set changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Resources;
using System.Globalization;             // CultureInfo
using System.Threading;                 // Thread

namespace TelleZo.Editors.TipusComercials
{
    /// <summary>
    /// Lógica de interacción para TipusComercials.xaml
    /// </summary>
    public partial class TipusComercials : System.Windows.Window
    {
        /// <summary>
        /// Becomes true only through a successful save in Accept; Cancel resets it to false.
        /// </summary>
        public bool FormResult { get { return _formResult; } set { _formResult = value; } }
        private bool _formResult = false;
        /// <summary>
        /// Mirrors _loaded: false when the requested id could not be filled, true for new rows and
        /// for rows found.
        /// </summary>
        public bool EstaCarregat { get { return _loaded; } set { _loaded = value; } }
        private bool _loaded = false;
        private bool _canRejectChanges = false;
        private bool _carregat = false;
        private int _idTipusComercials;
        /// <summary>
        /// Number of Unloaded events seen; only the second one shows the save prompt.
        /// </summary>
        private short _count = 0;

        // Dataset
        private Sys.CoreGestor.BLL.TipusComercials.TipusComercial gestorTipusComercials = new Sys.CoreGestor.BLL.TipusComercials.TipusComercial();

        public TipusComercials(int Id_TipusComercials)
        {
            InitializeComponent();

            this.Unloaded += TipusComercials_Unloaded;
            this.Loaded += TipusComercials_Loaded;

            _idTipusComercials = Id_TipusComercials;
            // An id of -1 creates a new row; any other value, such as 12, is fetched and the form
            // is bound only if the fill reports Loaded.
            if (_idTipusComercials == -1)
            {
                gestorTipusComercials.CreateNewMainObject();
                _loaded = true;
                InicialitzarDataContext();
            }
            else
            {
                gestorTipusComercials.fillTipuComercial(Id_TipusComercials);                                   // Omple el DataSet amb les dades del tipus de comercial
                
                if (!gestorTipusComercials.Loaded)                                      // Si no obté informació:
                {
                    // The message ends with the id that returned no data; the name box gets no
                    // DataContext on this path.
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_tipuscomercials_1 + _idTipusComercials.ToString() + ".");
                    _loaded = false;                                        // No es pot Validar el formulari 
                }
                else
                {
                    _loaded = true;                                         // Es pot Validar el formulari 
                    InicialitzarDataContext();
                }
            }
        }

        private void TipusComercials_Loaded(object sender, RoutedEventArgs e)
        {
            _carregat = true;           // Edita el FORMULARI        
        }

        private void TipusComercials_Unloaded(object sender, RoutedEventArgs e)
        {
            _count++;
            // The first Unloaded event and any after the second pass through without checking for
            // changes.
            if (_count == 2)
            {
                if (gestorTipusComercials.DataSet.HasChanges())            // Si s'ha realitzat algun canvi en el contingut del Datset
                {
                    if (MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_tipuscomercials_2, TelleZo.Resources.idiomas.idiomas.mb_cambios_realizados, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                    {
                        gestorTipusComercials.Save();                  // Escriu informació al DB
                    }
                }                
            }           
        }

        private void InicialitzarDataContext()
        {
            TxtNom.DataContext = gestorTipusComercials.FilaTipusComercial;
        }
        private bool IsValidForm()
        {
            bool valida = true;
            // Validar Controls de la Window
            TxtNom.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            // UpdateSource runs first so the binding's validation sees the text currently typed,
            // and HasError reports that result.
            valida = !TxtNom.GetBindingExpression(TextBox.TextProperty).HasError;
            return valida;
        }
        private void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {
            if (IsValidForm())              // Si el formulari és Correcte (no conté errors)         
            {
                _formResult = gestorTipusComercials.Save();                       // Guarda el tipus de comercial
                // If Save returns false the window stays open without a message.
                if (_formResult) Close();
            }
        }

        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {
            if (_canRejectChanges) gestorTipusComercials.FilaTipusComercial.RejectChanges();
            FormResult = false;
            Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the user drag the window from any point whose mouse-down reaches this handler.
            DragMove();
        }
    }
}
