/*
 * Dialog window that adds or edits a single record through a Partida manager. The constructor
 * either creates a new row or loads the one with the given Id, and only the name box is bound to
 * that row. Accept saves the row once the name binding reports no validation error. Cancel rejects
 * the row's changes when _canRejectChanges is set, and the second Unloaded event prompts to save
 * pending changes.
 */
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sys.CoreGestor.BLL.Partidas;

using TelleZo.Resources.idiomas;

namespace TelleZo.Editors.Partides
{
    public partial class Partides : Window
    {
        #region Variables globales

        /// <summary>
        /// True only after Accept saved the row; cleared by Cancel, so the caller can read it after
        /// the dialog closes.
        /// </summary>
        public bool FormResult
        {
            get { return _formResult; }
            set { _formResult = value; }
        }

        /// <summary>
        /// True once a row is ready to edit, whether newly created or found by Id; false only when
        /// the lookup for an existing Id failed.
        /// </summary>
        public bool EstaCarregat
        {
            get { return _loaded; }
            set { _loaded = value; }
        }

        private bool _formResult = false;
        private bool _canRejectChanges = false;
        private bool _loaded = false;
        private bool _carregat = false;
        /// <summary>
        /// Counts Unloaded events; only the second one checks for unsaved changes.
        /// </summary>
        private short _count = 0;

        private int _idPartides;

        #endregion

        #region Variables gestores

        Partida gestorPartides = new Partida();
        #endregion

        #region Constructor del formulario

        public Partides(int Id_Partides)
        {
            InitializeComponent();

            this.Unloaded += Partides_Unloaded;
            this.Loaded += Partides_Loaded;

            _idPartides = Id_Partides;

            // -1 requests a new record; here _loaded is set to true for that case as well.
            if (_idPartides == -1)
            {
                // Estem creant una nova partida.
                gestorPartides.CreateNewMainObject();
                _loaded = true;
                InicialitzarDataContext();
            }
            else
            {
                // Editem una partida ja existent
                gestorPartides.fillPartida(_idPartides);

                // When the Id matches nothing, the name box gets no data context and the
                // constructor returns early.
                if (!gestorPartides.Loaded)
                {
                    MessageBox.Show(idiomas.mb_partides_1 + _idPartides + ".");
                    _loaded = false;
                    return;
                }
                else
                {
                    _loaded = true;
                    InicialitzarDataContext();
                }
            }
        }
        #endregion

        #region Eventos del formulario
        private void Partides_Loaded(object sender, RoutedEventArgs e)
        {
            _carregat = true;
        }

        void Partides_Unloaded(object sender, RoutedEventArgs e)
        {
            _count++;

            // El formulario se cierra dos veces porque cuando lo carga (Loaded), el RadBusyIndiactor
            // "coge" el formulario y lo recarga completamente. Lo que provoca que al
            // cargarlo lo cierre 2 veces
            if (_count == 2)
            {
                // Any pending edit in the manager's data set, including a new row never saved,
                // leads to this question.
                if (gestorPartides.DataSet.HasChanges())
                {
                    MessageBoxResult messageBoxResult = MessageBox.Show(idiomas.mb_partides_2, idiomas.mb_cambios_realizados, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);

                    if (messageBoxResult == MessageBoxResult.Yes)
                    {
                        gestorPartides.Save();
                    }
                }
            }
        }

        #endregion

        #region Metodos y funciones
        private void InicialitzarDataContext()
        {
            // Binding the name box to FilaPartidas makes typed text flow into the row that Save
            // writes.
            TxtNom.DataContext = gestorPartides.FilaPartidas;
        }

        private bool IsValidForm()
        {
            bool result = true;

            // UpdateSource pushes the current text into the row so the binding's validation runs
            // before HasError is read.
            TxtNom.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            result = !TxtNom.GetBindingExpression(TextBox.TextProperty).HasError;

            return result;
        }
        #endregion

        #region Eventos de botones
        private void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {
            if (IsValidForm())
            {
                // If Save returns false the window stays open without a message and FormResult
                // stays false.
                _formResult = gestorPartides.Save();
                if (_formResult) Close();
            }
        }

        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {
            if (_canRejectChanges)
                gestorPartides.FilaPartidas.RejectChanges();

            // FormResult is cleared before Close so the caller treats the dialog as cancelled.
            FormResult = false;
            Close();
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove moves the window while the left mouse button is held.
            this.DragMove();
        }

        #endregion
    }
}
