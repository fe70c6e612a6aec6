/*
 * Dialog window that adds or edits one numbering record. The constructor creates or loads the row
 * in gestorNumeracions, and InicialitzarDataContext binds the name, two prefix boxes, the number
 * box and the document-type combo to that row. Accept validates the row and saves it. Validation
 * pushes the name binding so its rules run. For expense invoices and repair orders it also checks,
 * against a freshly loaded list of all numberings, that no other row already uses that document
 * type. A label previews the prefixes joined to the number, and the second Unloaded event offers
 * to save pending changes.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Linq;
using System.Data.SqlClient;

using Sys.CoreGestor.DAL.Numeracions;
using Sys.CoreGestor.BLL.Numeracions;

using TelleZo.Resources;
using TelleZo.Resources.idiomas;
using System.Data;

namespace TelleZo.Editors.Numeracions
{
    public partial class Numeracions : Window
    {
        #region Variables globales

        public bool FormResult
        {
            get { return _formResult; }
            set { _formResult = value; }
        }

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
        /// Counts Unloaded events; the save prompt fires only on the second one.
        /// </summary>
        private short _count = 0;

        private int _idNumeracio;

        #endregion

        #region Variables gestores

        Numeracio gestorNumeracions = new Numeracio();
        Sys.CoreGestor.BLL.TipusIva.TipusIva gestorTipusIva = new Sys.CoreGestor.BLL.TipusIva.TipusIva();
        #endregion

        #region Constructor del formulario

        public Numeracions(int Id_Numeracio)
        {
            InitializeComponent();

            this.Unloaded += Numeracions_Unloaded;
            this.Loaded += Numeracions_Loaded;

            _idNumeracio = Id_Numeracio;

            // -1 means create a new row; any other value is the Id of the numbering to load.
            if (_idNumeracio == -1)
            {
                // Estem creant una nova numeració.
                gestorNumeracions.CreateNewMainObject();
                InicialitzarDataContext();
            }
            else
            {
                // Editem una numeració ja existent
                gestorNumeracions.fillNumeracio(_idNumeracio);

                // If no row was found, the controls get no data context and EstaCarregat reports
                // false to the caller.
                if (!gestorNumeracions.Loaded)
                {
                    MessageBox.Show(idiomas.mb_numeracion_1 + _idNumeracio + ".");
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
        private void Numeracions_Loaded(object sender, RoutedEventArgs e)
        {
            _carregat = true;
        }

        void Numeracions_Unloaded(object sender, RoutedEventArgs e)
        {
            _count++;

            // El formulario se cierra dos veces porque cuando lo carga (Loaded), el RadBusyIndiactor
            // "coge" el formulario y lo recarga completamente. Lo que provoca que al
            // cargarlo lo cierre 2 veces
            if (_count == 2)
            {
                if (gestorNumeracions.DataSet.HasChanges())
                {
                    // The prompt text embeds the current name of the row so the user knows which
                    // numbering has pending changes.
                    MessageBoxResult messageBoxResult = MessageBox.Show(idiomas.mb_numeracion_2 + gestorNumeracions.FilaNumeracio.Nom + idiomas.mb_quieres_guardar_los_cambios, idiomas.mb_cambios_realizados, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);

                    if (messageBoxResult == MessageBoxResult.Yes)
                    {
                        gestorNumeracions.Save();
                    }
                }
            }
        }

        #endregion

        #region Metodos y funciones
        private void InicialitzarDataContext()
        {
            // All five controls share the same row as data context, so their bindings write
            // straight into FilaNumeracio and make DataSet.HasChanges true.
            TxtNom.DataContext = gestorNumeracions.FilaNumeracio;
            TxtAlpha1.DataContext = gestorNumeracions.FilaNumeracio;
            TxtAlpha2.DataContext = gestorNumeracions.FilaNumeracio;
            TxtNumeracio.DataContext = gestorNumeracions.FilaNumeracio;

            cmbTipusDocument.DataContext = gestorNumeracions.FilaNumeracio;
            cmbTipusDocument.DisplayMemberPath = "Nom";
            cmbTipusDocument.SelectedValuePath = "Id_TipusNumeracio";
            // Items expose Nom for display and Id_TipusNumeracio as the value, and IsValidForm
            // casts that value to Numeracio.TipusNumeracio.
            cmbTipusDocument.ItemsSource = Numeracio.getListTipusNumeracio();
        }

        private bool IsValidForm()
        {
            bool result = true;

            // UpdateSource forces the typed name into the row now, so any validation error on the
            // binding is current when HasError is read.
            TxtNom.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            result = !TxtNom.GetBindingExpression(TextBox.TextProperty).HasError;

            if (cmbTipusDocument.SelectedValue != null)
            {
                // A separate manager loads every numbering so the check sees all stored rows
                // without touching the row being edited.
                Numeracio gestorNum = new Numeracio();
                gestorNum.fillAllNumeracions();

                // Solo puede haber una numeración para facturas de gastos, por eso se filtra a parte del documento las que tienen <> Id_Numeracio.
                if ((Numeracio.TipusNumeracio)cmbTipusDocument.SelectedValue == Numeracio.TipusNumeracio.Fact_Gastos)
                {
                    // Keeps rows with another Id, not deleted, whose TipusDocument (stored as a
                    // short) is expense invoice; e.g. editing Id 5 while Id 3 already has that
                    // type gives one match and fails validation.
                    var numerac = gestorNum.DataSet.Numeracions
                                     .Cast<DSNumeracions.NumeracionsRow>()
                                     .Where(rowNum => rowNum.Id_Numeracio != gestorNumeracions.FilaNumeracio.Id_Numeracio && rowNum.RowState != DataRowState.Deleted && rowNum.TipusDocument == (short)Numeracio.TipusNumeracio.Fact_Gastos)
                                     .ToArray();

                    // Any match makes the form invalid; the existing row of the same type must be
                    // the only one.
                    result = result && numerac.Count() == 0;

                    if (!result)
                        MessageBox.Show(idiomas.mb_numeracion_3, idiomas.mb_error, MessageBoxButton.OK, MessageBoxImage.Stop);
                }

                // Solo puede haber una numeración para ordenes de reparación, por eso se filtra a parte del documento las que tienen <> Id_Numeracio.
                if ((Numeracio.TipusNumeracio)cmbTipusDocument.SelectedValue == Numeracio.TipusNumeracio.Formularios_Reparacion)
                {
                    // Same filter as above, applied to repair-order numberings; at most one of the
                    // two blocks applies, because the selected value can equal only one type.
                    var numerac = gestorNum.DataSet.Numeracions
                                     .Cast<DSNumeracions.NumeracionsRow>()
                                     .Where(rowNum => rowNum.Id_Numeracio != gestorNumeracions.FilaNumeracio.Id_Numeracio && rowNum.RowState != DataRowState.Deleted && rowNum.TipusDocument == (short)Numeracio.TipusNumeracio.Formularios_Reparacion)
                                     .ToArray();

                    result = result && numerac.Count() == 0;

                    if (!result)
                        MessageBox.Show(idiomas.mb_numeracion_4, idiomas.mb_error, MessageBoxButton.OK, MessageBoxImage.Stop);
                }
            }

            // A document type must also be chosen; with no selection SelectedIndex is -1 and the
            // form is invalid even when the name passed.
            return result && cmbTipusDocument.SelectedIndex != -1;
        }
        #endregion

        #region Eventos de botones
        private void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {
            if (IsValidForm())
            {
                // On failure the window stays open and shows an error naming the row, so the user
                // can correct it and retry.
                _formResult = gestorNumeracions.Save();
                if (_formResult) Close();
                else MessageBox.Show(idiomas.mb_numeracion_5 + gestorNumeracions.FilaNumeracio.Nom + ".", idiomas.mb_error, MessageBoxButton.OK, MessageBoxImage.Stop);
            }
        }

        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {
            if (_canRejectChanges)
                gestorNumeracions.FilaNumeracio.RejectChanges();

            FormResult = false;
            // RejectChanges runs only when _canRejectChanges is set; FormResult is cleared before
            // closing so the caller sees a cancel.
            Close();
        }
        #endregion

        #region Metodos de controles de Parámetros
        private void TxtNumeracio_TextChanged(object sender, TextChangedEventArgs e)
        {
            // The preview is rebuilt from the current text of all three boxes, e.g. prefixes "F"
            // and "A" with number "0001" give "... - FA0001".
            LbResultado.Content = idiomas.Numeraciones_Resultado + " - " + TxtAlpha1.Text + TxtAlpha2.Text + TxtNumeracio.Text;
        }

        private void TxtNumeracio_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys that Helpers.IsValidNumberKey rejects are marked handled so the text box never
            // receives them.
            if (!Helpers.IsValidNumberKey(e))
                e.Handled = true;
        }
        #endregion

        /// <summary>
        /// DragMove moves the window while the left button is held.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
    }
}
