/*
 * Edits a single Publicitat record in a WPF window through a business-layer manager,
 * gestorPublicitat, which holds the data row that every method reads or saves. The constructor
 * either creates a new record or loads one by id, then binds the name box to that row. Accept
 * pushes the box's text into the row, validates it and saves, closing only when saving succeeds.
 * Cancel closes without saving, and a later Unloaded can still ask whether to save pending
 * changes.
 */
using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Security.Cryptography.X509Certificates;
using Telerik.Windows.Controls;
using System.Windows.Input;
using TelleZo.Resources.idiomas;
using System.Windows.Controls.Primitives;

namespace TelleZo.Editors.Publicitat
{
    /// <summary>
    /// Lógica de interacción para Publicitat.xaml
    /// </summary>
    public partial class Publicitat : Window
    {
        #region Propietats
        bool _loaded = false;
        bool _formResult = false;
        bool _carregat = false;
        public bool FormResult { get { return _formResult; } set { _formResult = value; } }
        /// <summary>
        /// True only when an existing id was found and loaded; it stays false for a new record (-1)
        /// and for a failed load.
        /// </summary>
        public bool EstaCarregat { get { return _loaded; } set { _loaded = value; } }

        bool _canRejectChanges = false;
        /// <summary>
        /// Counts Unloaded events so the save prompt appears on the second one and never on later
        /// ones.
        /// </summary>
        short _count = 0;

        int _idPublicitat = 0;
        
        Sys.CoreGestor.BLL.Publicitat.Publicitat gestorPublicitat = new Sys.CoreGestor.BLL.Publicitat.Publicitat();

        #endregion

        #region Constructors

        public Publicitat(int Id_Publicitat)
        {
            InitializeComponent();
            this.Unloaded += new RoutedEventHandler(Publicitat_Unloaded);
            this.Loaded += new RoutedEventHandler(Publicitat_Loaded);

            _idPublicitat = Id_Publicitat;
            // An id of -1 means a new record, so nothing is fetched.
            if (_idPublicitat == -1)
            {
                gestorPublicitat.CreateNewMainObject();
                InicialitzarDataContext();
            }
            else
            {
                gestorPublicitat.fillPublicitat(_idPublicitat);
                // When the id is not found, the data context is never set and the name box stays
                // unbound.
                if (!gestorPublicitat.Loaded)
                {
                    MessageBox.Show(idiomas.mb_publicitat_1 + _idPublicitat.ToString() + ".");
                    _loaded = false;
                }
                else
                {
                    _loaded = true;
                    this.InicialitzarDataContext();
                }
            }
        }

        /// <summary>
        /// Es produeix quan la finestra ha estat carregada completament.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Publicitat_Loaded(object sender, RoutedEventArgs e)
        {
            this._carregat = true;
        }

        private void Publicitat_Unloaded(object sender, RoutedEventArgs e)
        {
            _count++;
            if (_count == 2)
            {
                //si hago esto cuando entro por primera vez me sale la ventana de confirmación.
                if (gestorPublicitat.DataSet.HasChanges())
                {
                    MessageBoxResult resultado = MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_publicitat_2, TelleZo.Resources.idiomas.idiomas.mb_cambios_realizados, MessageBoxButton.YesNo, MessageBoxImage.Warning);
                    if (resultado == MessageBoxResult.Yes)
                        gestorPublicitat.Save();
                }
            }
        }

        #endregion
        
        #region Inicialitzar DataContext

        private void InicialitzarDataContext()
        {



            // The name box is the only control bound to the row, so it is the only field edited or
            // validated.
            TxtNom.DataContext = gestorPublicitat.FilaPublicitat;

        }
        #endregion

        #region Validar Camp


        /// <summary>
        /// S'encarrega d'actualitzar els camps del datasource que estan databindeats.
        /// En cas que almenys un camp no siga correcte (no es validi amb la regla de validació)
        /// retornara false.
        /// </summary>
        /// <returns></returns>
        private bool IsValidForm()
        {
            Boolean result = true;
            

            // The text is pushed into the source before HasError is read, so the binding's
            // validation rules run on the current value.
            TxtNom.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            result = !TxtNom.GetBindingExpression(TextBox.TextProperty).HasError;
            

            return result;
        }

        #endregion

        #region Events

        private void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {
            if (IsValidForm())
            {
                // When Save returns false, the window stays open and FormResult stays false.
                _formResult = gestorPublicitat.Save();
                if (_formResult) this.Close();
            }
        }

        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {
            // Changes are rolled back only when this flag is set; otherwise edits remain in the
            // row and are seen by the Unloaded prompt.
            if (_canRejectChanges)
                gestorPublicitat.FilaPublicitat.RejectChanges();
            FormResult = false;
            this.Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Dragging the window works from a click anywhere on it, since this runs while the
            // left button is down.
            this.DragMove();
        }

        #endregion

    }
}
