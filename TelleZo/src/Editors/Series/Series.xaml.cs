using System;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls.GridView;
using Sys.CoreGestor.BLL.Series;

namespace TelleZo.Editors.Series
{
    /// <summary>
    /// Lógica de interacción para Series.xaml
    /// </summary>
    public partial class Series : Window
    {
        #region Flags

        private bool _formResult = false;
        private bool _canRejectChanges = false;

        public bool FormResult
        {
            get { return _formResult; }
            set { _formResult = value; }
        }

        private bool _loaded;

        public bool EstaCarregat
        {
            get { return _loaded; }
            set { _loaded = value; }
        }

        private bool _carregat;

        #endregion

        #region Variables Globales

        private int _idSerie;

        private short _count = 0;

        Sys.CoreGestor.BLL.Series.Serie gestorSeries = new Sys.CoreGestor.BLL.Series.Serie();

        #endregion

        #region Constructores

        /// <summary>
        /// Constructor de la classe Series
        /// </summary>
        /// <param name="Id_Serie">Identificador de la Serie, si es -1 es nueva</param>
        public Series(int Id_Serie)
        {
            InitializeComponent();
            this.Unloaded += new RoutedEventHandler(Series_Unloaded);
            this.Loaded += new RoutedEventHandler(Series_Loaded);
            _idSerie = Id_Serie;

            //identificador de la serie por parámetros del constructor
            //nueva serie
            if (_idSerie == -1)
            {
                // An id of -1 means a new serie: a fresh main object is created and bound instead
                // of loading from the database.
                gestorSeries.CreateNewMainObject();
                InicialitzarDataContext();
            }
            //edición
            else
            {
                
                gestorSeries.fillSerie(_idSerie);
                // En el caso de que no se cargue quiere decir que no han encontrado ningún registro en la base de datos con el id pasado.
                if (!gestorSeries.Loaded)
                {
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_series_1 + _idSerie.ToString() + ".");
                    // When no record matches the id, the DataContext is never set, so the text
                    // boxes stay unbound; EstaCarregat lets the caller detect this case.
                    _loaded = false;
                }
                // todo correcto!
                else
                {
                    _loaded = true;
                    InicialitzarDataContext();
                }
            }
            
        }

        /// <summary>
        /// Quan es carregui la finestra
        /// </summary>
        void Series_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_carregat)
            {


            }

            _carregat = true;
        }

        /// <summary>
        /// Quan es tanqui la finestra
        /// </summary>
        void Series_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unloaded is counted, and the unsaved-changes prompt runs only on the second Unloaded
            // event; on the first or any later one, nothing is asked or saved.
            _count = (short)(_count + 1);
            if (_count == 2)
            {
                // The prompt depends on HasChanges over the whole DataSet, not only the serie row,
                // so any pending change in that DataSet triggers it.
                if (gestorSeries.DataSet.HasChanges())
                {
                    MessageBoxResult resultMB = MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_series_2, TelleZo.Resources.idiomas.idiomas.mb_cambios_realizados, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                    if (resultMB == MessageBoxResult.Yes)
                    {
                        gestorSeries.Save();
                    }
                }
            }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Inicialitzar Les dades a mostrar (DataContext) i Omplir els combobox si es el cas.
        /// </summary>
        private void InicialitzarDataContext()
        {
            //seccio dades de la serie
            TxtNom.DataContext = gestorSeries.FilaSerie;
            TxtDescripcio.DataContext = gestorSeries.FilaSerie;
            TxtDescripcioPressupost.DataContext = gestorSeries.FilaSerie;
        }

        /// <summary>
        /// Si el formulari es valid
        /// </summary>
        bool IsValidForm()
        {
            bool validForm = true;
            // UpdateSource pushes the typed text into the row so that ValidatesOnExceptions can
            // turn a setter exception into a binding error; without it, HasError would reflect
            // only earlier edits.
            TxtNom.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            // Only the name is validated; description and budget description are never checked
            // here.
            validForm = !TxtNom.GetBindingExpression(TextBox.TextProperty).HasError;
            return validForm;
        }

        #endregion

        #region Eventos

        /// <summary>
        /// Acceptar
        /// </summary>
        void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {
            if (IsValidForm())
            {
                // FormResult is the result of Save, so a caller can tell whether the serie was
                // stored; on failure the window stays open and shows a warning.
                _formResult = gestorSeries.Save();
                if (_formResult)
                    this.Close();
                else
                    MessageBox.Show("No se ha generado correctamente la serie","Atención!", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Cancelar
        /// </summary>
        void BtCancelar_Click(object sender, RoutedEventArgs e)
        {
            // _canRejectChanges is never set to true in this class, so as written Cancel keeps the
            // row edits and only closes.
            if (_canRejectChanges)
                gestorSeries.FilaSerie.RejectChanges();

            this.FormResult = false;
            this.Close();
        }

        /// <summary>
        /// Arrastrar ventana
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The window has no title bar (WindowStyle None), so dragging with the left button is
            // the only way to move it.
            DragMove();
        }

        #endregion

    }
}
