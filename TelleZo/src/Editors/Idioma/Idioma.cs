/*
 * Dialog window that adds or edits one language record. The constructor creates a new row in
 * gestorIdioma or loads an existing one, and the combo box offers cultures. The chosen CultureInfo
 * is kept in _idioma until Accept copies its tag and display name into the row and saves it.
 * Before saving, a second, short-lived manager looks up the tag so that a duplicate is refused.
 * Closing the window raises Unloaded, and the second such event asks whether to save any pending
 * changes.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sys.CoreGestor.BLL.Traduccions;
using TelleZo.Resources.idiomas;
using System.ComponentModel;
using System.Globalization;

namespace TelleZo.Editors.Idioma
{
    public partial class Idioma : Window
    {
        #region Variables globales

        /// <summary>
        /// True only after Accept saved the row; Cancel sets it to false, so after the dialog
        /// closes the caller can tell a save from a cancel.
        /// </summary>
        public bool FormResult
        {
            get { return _formResult; }
            set { _formResult = value; }
        }

        /// <summary>
        /// After a failed lookup the constructor returns early and this stays false; the
        /// constructor also leaves it false for a new language (-1).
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
        /// Counts Unloaded events; only the second one triggers the unsaved-changes prompt, and any
        /// later ones do nothing.
        /// </summary>
        private short _count = 0;

        private int _idIdioma;
        /// <summary>
        /// Culture picked in the combo box; it is null until the first selection, which is why
        /// Accept starts disabled.
        /// </summary>
        private CultureInfo _idioma;

        #endregion

        #region Variables gestores

        Sys.CoreGestor.BLL.Idiomes.Idioma gestorIdioma = new Sys.CoreGestor.BLL.Idiomes.Idioma();
        #endregion

        #region Constructor del formulario

        public Idioma(int Id_Idioma)
        {
            InitializeComponent();

            this.Unloaded += Idioma_Unloaded;
            this.Loaded += Idioma_Loaded;

            _idIdioma = Id_Idioma;

            // -1 marks a new record; any other value is treated as the Id to load.
            if (_idIdioma == -1)
            {
                // Estem creant un nou idioma.
                gestorIdioma.CreateNewMainObject();
                InicialitzarDataContext();
            }
            else
            {
                // Editem un idioma ja existent
                gestorIdioma.fillIdioma(_idIdioma);

                // When the Id matches nothing, InicialitzarDataContext is skipped, so the combo
                // box stays empty and Accept is never configured.
                if (!gestorIdioma.Loaded)
                {
                    MessageBox.Show(idiomas.mb_idioma_1 + _idIdioma + ".");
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
        private void Idioma_Loaded(object sender, RoutedEventArgs e)
        {
            _carregat = true;
        }

        void Idioma_Unloaded(object sender, RoutedEventArgs e)
        {
            _count++;

            // El formulario se cierra dos veces porque cuando lo carga (Loaded), el RadBusyIndiactor
            // "coge" el formulario y lo recarga completamente. Lo que provoca que al
            // cargarlo lo cierre 2 veces
            if (_count == 2)
            {
                if (gestorIdioma.DataSet.HasChanges())
                {
                    MessageBoxResult messageBoxResult = MessageBox.Show(idiomas.mb_idioma_2, idiomas.mb_cambios_realizados, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);

                    if (messageBoxResult == MessageBoxResult.Yes)
                    {
                        gestorIdioma.Save();
                    }
                }
            }
        }

        #endregion

        #region Metodos y funciones
        private void InicialitzarDataContext()
        {
            CmbIdioma.ItemsSource = Sys.CoreGestor.BLL.Traduccions.Traduccions.getListIdiomes();
            CmbIdioma.DisplayMemberPath = "DisplayName";
            CmbIdioma.SelectedValuePath = "IetfLanguageTag";

            // Accept stays disabled until CmbIdioma_SelectionChanged fills _idioma, because
            // IsValidForm and BtAcceptar_Click read its tag without a null check.
            BtAcceptar.IsEnabled = false;
        }

        private bool IsValidForm()
        {
            bool result = true;

            // A separate manager is used so the lookup does not replace the row being edited in
            // gestorIdioma; the using block disposes it afterwards.
            using(Sys.CoreGestor.BLL.Idiomes.Idioma gestIdioma = new Sys.CoreGestor.BLL.Idiomes.Idioma())
            {
                gestIdioma.fillIdiomaByCodi(_idioma.IetfLanguageTag);
                // The form is valid only when no stored language has this tag: picking a culture
                // whose IetfLanguageTag is already saved makes Loaded true and the result false.
                result = !gestIdioma.Loaded;
            }

            return result;
        }
        #endregion

        #region Eventos de botones
        private void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {
            if(IsValidForm())
            {
                gestorIdioma.FilaIdioma.Codi = _idioma.IetfLanguageTag;
                gestorIdioma.FilaIdioma.Nom = _idioma.DisplayName;
                // The window closes only when Save returns true; otherwise it stays open without a
                // message.
                _formResult = gestorIdioma.Save();
                if (_formResult) Close();
            }
            else MessageBox.Show(idiomas.mb_el_idioma_ya_existe_en_la_base_de_datos, idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Warning);
        }

        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {
            if (_canRejectChanges)
                gestorIdioma.FilaIdioma.RejectChanges();

            // RejectChanges runs only when _canRejectChanges is set; FormResult is cleared before
            // Close so the caller sees a cancel.
            FormResult = false;
            Close();
        }
        #endregion

        #region Manejadores de eventos
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void CmbIdioma_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The cast assumes getListIdiomes supplies CultureInfo items, which the DisplayName
            // and IetfLanguageTag paths set in InicialitzarDataContext also rely on.
            _idioma = (CultureInfo)CmbIdioma.SelectedItem;
            BtAcceptar.IsEnabled = true;
        }

        #endregion
    }
}
