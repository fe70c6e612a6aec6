/*
 * A WPF window for choosing how a document is printed: with or without images, data and (for
 * ALBARÀ) valuation. The constructor picks the layout from the document type and pre-checks the
 * boxes from the current user's stored print preference. The checkbox click handlers keep the
 * private flags in step with the boxes. The public properties expose those flags, so they can be
 * read once the window has closed. FormResult tells whether Acceptar (true) or Cancelar (false)
 * closed it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sys.CoreGestor.BLL.Documents;
using Sys.CoreGestor.BLL.Security;

namespace TelleZo.Reports.Editors
{
    public partial class SeleccioReport : Window, IDisposable
    {
        /// <summary>
        /// Only BtAcceptar_Click or the FormResult setter makes this true, so closing the window
        /// any other way reads as a cancel.
        /// </summary>
        private bool _formResult = false;
        /// <summary>
        /// The three defaults below are used when the user has no stored preference; the else
        /// branches copy them into the checkboxes.
        /// </summary>
        private bool _ambImatges = true;
        private bool _ambDades = true;
        private bool _valorat = false;

        Document.TipusDocument _tipusDocument;

        public bool FormResult
        {
            get { return _formResult; }
            set { _formResult = value; }
        }

        public bool AmbImatges
        {
            get { return _ambImatges; }
            set { _ambImatges = value; }
        }

        public bool AmbDades
        {
            get { return _ambDades; }
            set { _ambDades = value; }
        }

        public bool Valorat
        {
            get { return _valorat; }
            set { _valorat = value; }
        }

        private bool disposed = false;
        
        public SeleccioReport(Document.TipusDocument tipusDocument)
        {
            _tipusDocument = tipusDocument;
            // This has to run before the branches below, because they use controls that the XAML
            // creates.
            InitializeComponent();
            // PRESSUPOST and COMANDA share one layout and differ only in the title text.
            if (_tipusDocument == Document.TipusDocument.PRESSUPOST || _tipusDocument == Document.TipusDocument.COMANDA)
            {
                LbTítol.Content = _tipusDocument == Document.TipusDocument.PRESSUPOST ? TelleZo.Resources.idiomas.idiomas.documento_impresion_presupuesto : TelleZo.Resources.idiomas.idiomas.documento_impresion_pedido;
                ChkValorat.Visibility = Visibility.Hidden;
                LbValorat.Visibility = Visibility.Hidden;
                ChkImatge.Visibility = Visibility.Visible;
                LbImatge.Visibility = Visibility.Visible;
                // The valued option is hidden and unchecked here, and _valorat keeps its default
                // of false.
                ChkValorat.IsChecked = false;
                ChkDades.IsChecked = true;
                // The stored column is read only when IsImpressioPressupostNull is false;
                // otherwise the defaults fill the boxes.
                if (!UserSession.instance().CurrentUserGestor.FilaUsuari.IsImpressioPressupostNull())
                {
                    // Each case sets the field and the checkbox in one chained assignment so they
                    // agree, e.g. SenseImatges gives images false and data true. A value matching
                    // no case leaves the fields at their defaults and ChkImatge in its XAML state.
                    switch (UserSession.instance().CurrentUserGestor.FilaUsuari.ImpressioPressupost)
                    {
                        case (int)Document.ImpressioPressupost.Pdf:
                            ChkImatge.IsChecked = _ambImatges = true;
                            ChkDades.IsChecked = _ambDades = true;
                            break;
                        case (int)Document.ImpressioPressupost.SenseImatges:
                            ChkImatge.IsChecked = _ambImatges = false;
                            ChkDades.IsChecked = _ambDades = true;
                            break;
                        case (int)Document.ImpressioPressupost.SenseDades:
                            ChkImatge.IsChecked = _ambImatges = true;
                            ChkDades.IsChecked = _ambDades = false;
                            break;
                        case (int)Document.ImpressioPressupost.SenseImatgesSenseDades:
                            ChkImatge.IsChecked = _ambImatges = false;
                            ChkDades.IsChecked = _ambDades = false;
                            break;
                    }
                }
                else
                {
                    ChkImatge.IsChecked = _ambImatges;
                    ChkDades.IsChecked = _ambDades;
                }
            }
            else if (_tipusDocument == Document.TipusDocument.ALBARÀ)
            {
                // ALBARÀ shows all three options, and its stored preference covers eight
                // combinations of images, valued and data.
                LbTítol.Content = TelleZo.Resources.idiomas.idiomas.documento_impresion_albaran;
                ChkValorat.Visibility = Visibility.Visible;
                LbValorat.Visibility = Visibility.Visible;
                ChkImatge.Visibility = Visibility.Visible;
                LbImatge.Visibility = Visibility.Visible;
                ChkDades.IsChecked = true;

                if (!UserSession.instance().CurrentUserGestor.FilaUsuari.IsImpressioAlbaraNull())
                {

                    // The preference is decoded the same way as above, e.g. SenseDadesNoValorat
                    // gives images true, valued false and data false.
                    switch (UserSession.instance().CurrentUserGestor.FilaUsuari.ImpressioAlbara)
                    {
                        case (int)Document.ImpressioAlbara.Pdf:
                            ChkImatge.IsChecked = _ambImatges = true;
                            ChkValorat.IsChecked = _valorat = true;
                            ChkDades.IsChecked = _ambDades = true;
                            break;
                        case (int)Document.ImpressioAlbara.NoValorat:
                            ChkImatge.IsChecked = _ambImatges = true;
                            ChkValorat.IsChecked = _valorat = false;
                            ChkDades.IsChecked = _ambDades = true;
                            break;
                        case (int)Document.ImpressioAlbara.SenseImatges:
                            ChkImatge.IsChecked = _ambImatges = false;
                            ChkValorat.IsChecked = _valorat = true;
                            ChkDades.IsChecked = _ambDades = true;
                            break;
                        case (int)Document.ImpressioAlbara.SenseImatgesNoValorat:
                            ChkImatge.IsChecked = _ambImatges = false;
                            ChkValorat.IsChecked = _valorat = false;
                            ChkDades.IsChecked = _ambDades = true;
                            break;
                        case (int)Document.ImpressioAlbara.SenseDades:
                            ChkImatge.IsChecked = _ambImatges = true;
                            ChkValorat.IsChecked = _valorat = true;
                            ChkDades.IsChecked = _ambDades = false;
                            break;
                        case (int)Document.ImpressioAlbara.SenseDadesNoValorat:
                            ChkImatge.IsChecked = _ambImatges = true;
                            ChkValorat.IsChecked = _valorat = false;
                            ChkDades.IsChecked = _ambDades = false;
                            break;
                        case (int)Document.ImpressioAlbara.SenseDadesSenseImatges:
                            ChkImatge.IsChecked = _ambImatges = false;
                            ChkValorat.IsChecked = _valorat = true;
                            ChkDades.IsChecked = _ambDades = false;
                            break;
                        case (int)Document.ImpressioAlbara.SenseDadesSenseImatgesNoValorat:
                            ChkImatge.IsChecked = _ambImatges = false;
                            ChkValorat.IsChecked = _valorat = false;
                            ChkDades.IsChecked = _ambDades = false;
                            break;
                    }
                }
                else
                {
                    ChkImatge.IsChecked = _ambImatges;
                    ChkValorat.IsChecked = _valorat;
                    ChkDades.IsChecked = _ambDades;
                }
            }
            else if (_tipusDocument == Document.TipusDocument.FITXATGE)
            {
                // For FITXATGE only the data option is hidden and no preference is read, so the
                // flags keep their defaults. Any other document type skips every branch and shows
                // the window as the XAML defines it.
                ChkDades.Visibility = Visibility.Hidden;
                LbDades.Visibility = Visibility.Hidden;
            }
        }

        private void SeleccioReport_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove lets the window be dragged from anywhere, and it requires the left button
            // to be down, which this handler's event ensures.
            this.DragMove();
        }

        private void ChkImatge_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool; comparing with true maps null to false.
            _ambImatges = ChkImatge.IsChecked == true;
        }

        private void ChkValorat_Click(object sender, RoutedEventArgs e)
        {
            _valorat = ChkValorat.IsChecked == true;
        }

        private void ChkDades_Click(object sender, RoutedEventArgs e)
        {
            _ambDades = ChkDades.IsChecked == true;
        }

        private void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {
            // The result is set before Close so it is already in place when the window finishes
            // closing.
            _formResult = true;
            this.Close();
        }

        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {
            _formResult = false;
            this.Close();
        }
    
        public void Dispose()
        {
            // The dispose pattern is called with disposing true, and a full garbage collection is
            // then forced.
            this.Dispose(true);
            GC.Collect();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                }
            }
            // The flag is set on every call, so after the first call it stays true.
            this.disposed = true;
        }
    }
}
