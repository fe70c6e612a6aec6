/*
 * Lets the user pick a numbering series for one document type and reserve the next document number
 * from it. The constructor loads every series, keeps the non-deleted ones of the given type in a
 * temporary data set and gives that to the searching control. Choosing an entry there loads that
 * one series into a second manager, whose row feeds the prefix labels and the counter box. On
 * accept the prefix and counter form the document number, which is accepted only when no document
 * with it exists; the series counter is then incremented, zero-padded and saved. The caller reads
 * FormResult, Id_Numeracio and NumeroDocument after the window closes and must call Dispose
 * itself.
 */
using TelleZo.Controls;
using TelleZo.Resources.idiomas;
using Sys.CoreGestor.BLL.Documents;
using Sys.CoreGestor.BLL.Numeracions;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace TelleZo.Editors.Documents
{
    /// <summary>
    /// Interaction logic for SeleccioNumeracio.xaml
    /// </summary>
    public partial class SeleccioNumeracio : Window
    {
        #region Public Property

        /// <summary>
        /// Set to true only when the incremented counter has been saved in the accept handler;
        /// cancel resets it to false.
        /// </summary>
        bool _formResult = false;
        public bool FormResult
        {
            get { return _formResult; }
            set { _formResult = value; }
        }

        /// <summary>
        /// Id of the series last loaded through the searching control; stays 0 until a selection
        /// loads.
        /// </summary>
        public int Id_Numeracio;

        /// <summary>
        /// Number built from the letters prefix, the numbers prefix and the counter. It is rebuilt
        /// on each selection and again on accept, from the label contents and the box text.
        /// </summary>
        public string NumeroDocument;

        #endregion


        #region Private Properties

        private bool _canRejectChanges = false;

        /// <summary>
        /// Holds every series; used here only as the list source for the searching control and as
        /// its row binding.
        /// </summary>
        Numeracio gestorNumeracio = new Numeracio();

        /// <summary>
        /// Holds the single series picked in the list; its row is what the labels and the box show
        /// and what accept saves.
        /// </summary>
        Numeracio gestorNumeracioAux = new Numeracio();

        /// <summary>
        /// Flag: Has Dispose already been called? 
        /// </summary>
        bool disposed = false;

        #endregion

        #region Constructor

        public SeleccioNumeracio(int tipusDocument)
        {
            InitializeComponent();

            //--------------------------------------------------
            // Carrega la numeracio
            //--------------------------------------------------
            gestorNumeracio.fillAllNumeracions();

            // Skips rows marked deleted, since reading their columns would throw, and keeps only
            // series for the requested document type.
            var query = from c in gestorNumeracio.DataSet.Numeracions.Cast<Sys.CoreGestor.DAL.Numeracions.DSNumeracions.NumeracionsRow>()
                        where c.RowState != System.Data.DataRowState.Deleted && c.TipusDocument == tipusDocument
                        select c;

            // The filtered rows are merged into a separate data set so the search list shows only
            // this type rather than all series.
            using (Sys.CoreGestor.DAL.Numeracions.DSNumeracions dsTemp = new Sys.CoreGestor.DAL.Numeracions.DSNumeracions())
            {
                dsTemp.Merge(query.ToArray());

                //--------------------------
                // Acciona el SearchingControl
                //--------------------------
                InicialitzarSearching();
                this.searchingControlNumeracio.Owner = this;
                this.searchingControlNumeracio.RowBinding = gestorNumeracio.FilaNumeracio;
                this.searchingControlNumeracio.BrowseDataSet = dsTemp;
                // ReBinding is called only after both RowBinding and BrowseDataSet have been
                // assigned.
                this.searchingControlNumeracio.ReBinding();
            }
            //--------------------------
            // Data Context
            //--------------------------  
            LbAlpha1.DataContext = gestorNumeracioAux.FilaNumeracio;
            LbAlpha2.DataContext = gestorNumeracioAux.FilaNumeracio;
            txtNumero.DataContext = gestorNumeracioAux.FilaNumeracio;

            //--------------------------
            // Estat
            //--------------------------            
            txtNumero.IsEnabled = false;
        }

        private void InicialitzarSearching()
        {
            //--------------------------
            // Rows
            //--------------------------
            this.searchingControlNumeracio.Owner = this;
            // This subscription drives the rest of the form: every selection loads the series and
            // fills the labels and the box.
            this.searchingControlNumeracio.ValueChanged += searchingControlNumeracio_ValueChanged;
        }

        #endregion

        #region Private Methods

        private bool IsValidForm()
        {
            bool valid = true;
            // Pushes the typed text into the bound row first, so HasError reflects the row's
            // validation of the current text.
            txtNumero.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            valid = !txtNumero.GetBindingExpression(TextBox.TextProperty).HasError;
            // The counter must end in a digit, or the increment on accept finds none to parse.
            valid = valid && txtNumero.Text.Length > 0 && Regex.IsMatch(txtNumero.Text, "[0-9]$");
            return valid;
        }

        #endregion

        #region Events Form

        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            DragMove();
        }

       
        private void txtNumero_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only top-row and numeric-keypad digit keys reach the box; any other key is marked
            // handled and swallowed.
            if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
                e.Handled = false;
            else
                e.Handled = true;
        }


        #endregion

        private void BtAcceptar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (IsValidForm())
            {

                //--------------------------
                // Crea el Document.
                //--------------------------
                NumeroDocument = "";
                // Null label content means the series has no letters or numbers prefix, so that
                // part is left out of the number.
                if (LbAlpha1.Content != null)
                    NumeroDocument = LbAlpha1.Content.ToString();

                if (LbAlpha2.Content != null)
                    NumeroDocument += LbAlpha2.Content.ToString();

                NumeroDocument += txtNumero.Text;

                Document gestorDocument = new Document();
                // Looks up the built number; a loaded document means the number is already taken.
                gestorDocument.fillDocumentByNumeroDocument(NumeroDocument);


                if (!gestorDocument.Loaded)
                {
                    // Incrementem numero de la numeracio

                    long numero = 1;
                    // The quantifier limits the trailing digits matched to the counter's own
                    // length. Example: counter 00041 has length 5, so the match is 00041 and
                    // numero becomes 42; the loop then pads three zeros and the saved counter is
                    // 00042.
                    System.Text.RegularExpressions.Regex regexNumero = new System.Text.RegularExpressions.Regex("([0-9]{0," + this.gestorNumeracioAux.FilaNumeracio.Numeracio.Length + "})$");
                    numero = Int64.Parse(regexNumero.Match(this.gestorNumeracioAux.FilaNumeracio.Numeracio).Value) + 1;
                    string strNumeroCompletToSave = string.Empty;
                    // Padding keeps the width, but when the number outgrows it nothing is added,
                    // so 9 becomes 10 and the counter gets one character longer.
                    while (strNumeroCompletToSave.Length < this.gestorNumeracioAux.FilaNumeracio.Numeracio.Length - (numero.ToString().Length))
                        strNumeroCompletToSave = strNumeroCompletToSave + "0";
                    this.gestorNumeracioAux.FilaNumeracio.Numeracio = strNumeroCompletToSave + numero.ToString();
                    // Saves the next counter value to the series; no document is created in this
                    // handler.
                    _formResult = gestorNumeracioAux.Save();

                    if (FormResult) Close();
                    else
                    {
                        // A failed save shows the same already-exists message and leaves the
                        // window open for another try.
                        Notificacio notificacio = new Notificacio(Notificacio.TipusMissatge.Error,
                            idiomas.mb_el_documento + NumeroDocument + idiomas.mb_ya_existe_en_la_base_de_datos,
                            idiomas.mb_seleccionar_numeracion, this, "");
                        notificacio.ShowDialog();
                        notificacio.Dispose();

                    }
                }
                else
                {
                    Notificacio notificacio = new Notificacio(Notificacio.TipusMissatge.Error,
                        idiomas.mb_el_documento + NumeroDocument + idiomas.mb_ya_existe_en_la_base_de_datos,
                        idiomas.mb_seleccionar_numeracion, this, "");
                    notificacio.ShowDialog();
                    notificacio.Dispose();
                }

                gestorDocument.Dispose();
            }
            else
            {
                // Reached when the box is empty, fails binding validation or does not end in a
                // digit.
                Notificacio notificacio = new Notificacio(Notificacio.TipusMissatge.Error, idiomas.mb_seleccionumeracio_1, idiomas.mb_seleccionar_numeracion, this, "");
                notificacio.ShowDialog();
                notificacio.Dispose();

            }
        }

        private void BtCancelar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (_canRejectChanges) gestorNumeracioAux.FilaNumeracio.RejectChanges();

            // Tells the caller that nothing was reserved.
            FormResult = false;
            this.Close();
        }


        private void searchingControlNumeracio_ValueChanged(SearchingControl sender, EventArgs e)
        {
            // SelectedItem is cast to Int32 and used as the id of the series to load.
            if (searchingControlNumeracio.SelectedItem != null)
                gestorNumeracioAux.fillNumeracio((Int32)searchingControlNumeracio.SelectedItem);

            if (gestorNumeracioAux.Loaded)
            {
                // The box stays disabled from the constructor until a series has loaded, so no
                // counter can be typed without a selected series.
                txtNumero.IsEnabled = true;
                // The row is read anew by each fill, so the box is bound to the one just read.
                txtNumero.DataContext = gestorNumeracioAux.FilaNumeracio;
                Id_Numeracio = gestorNumeracioAux.FilaNumeracio.Id_Numeracio;

                //Documento a usar en el Document
                NumeroDocument = string.Empty;
                // Letters and numbers are each optional; a null column adds nothing to the number
                // and clears its label.
                if (!gestorNumeracioAux.FilaNumeracio.IsLletresNull())
                    NumeroDocument = gestorNumeracioAux.FilaNumeracio.Lletres;

                if (!gestorNumeracioAux.FilaNumeracio.IsNumerosNull())
                    NumeroDocument += gestorNumeracioAux.FilaNumeracio.Numeros;

                NumeroDocument += gestorNumeracioAux.FilaNumeracio.Numeracio;

                if (!gestorNumeracioAux.FilaNumeracio.IsLletresNull())
                    LbAlpha1.Content = gestorNumeracioAux.FilaNumeracio.Lletres;
                else
                    LbAlpha1.Content = null;

                if (!gestorNumeracioAux.FilaNumeracio.IsNumerosNull())
                    LbAlpha2.Content = gestorNumeracioAux.FilaNumeracio.Numeros;
                else
                    LbAlpha2.Content = null;

                // Shows the stored counter, which accept later combines with the labels and checks
                // for an existing document.
                txtNumero.Text = gestorNumeracioAux.FilaNumeracio.Numeracio;
            }

        }

        #region Dispose

        public void Dispose()
        {
            Dispose(true);
            // Suppress finalization.
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Follows the usual dispose pattern; because the flag is set at the end, any call after
        /// the first does nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources.
                    gestorNumeracio.Dispose();
                    gestorNumeracioAux.Dispose();

                    // Removes the button and selection handlers and clears the content and text
                    // bindings taken on the row.
                    BtAcceptar.Click -= new System.Windows.RoutedEventHandler(BtAcceptar_Click);
                    BtCancelar.Click -= new System.Windows.RoutedEventHandler(BtCancelar_Click);
                    this.searchingControlNumeracio.RowBinding = null;
                    this.searchingControlNumeracio.ValueChanged -= searchingControlNumeracio_ValueChanged;
                    BindingOperations.ClearBinding(LbAlpha1, ContentControl.ContentProperty);
                    BindingOperations.ClearBinding(LbAlpha2, ContentControl.ContentProperty);
                    BindingOperations.ClearBinding(txtNumero, TextBox.TextProperty);
                }
            }
            // Note disposing has been done.
            disposed = true;
        }



        #endregion
    }
}
