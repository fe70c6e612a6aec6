using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace TelleZo
{
    /// <summary>
    /// Interaction logic for Assistent.xaml
    /// </summary>
    public partial class Assistent : Window
    {
        private bool isOpenFamily = true;

        public Assistent()
        {
            InitializeComponent();
        }

        #region Configurar vistas Assistente
        #region Eventos de cambio de orden de las propiedades desde los radio button

        private bool isRadioChecked = false;
        #endregion

        #region Eventos Logo
        private System.Windows.Point clickPoint;
        private bool imageMove;

        private void Imatge_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            imageMove = true;
            clickPoint = e.GetPosition(this);

            // Each new press installs a fresh transform, so a new drag starts again from the
            // image's untranslated position.
            TranslateTransform transform = new TranslateTransform();

            image1.RenderTransform = transform;

            // Capturing the mouse keeps move and up events arriving while the pointer is outside
            // the image.
            image1.CaptureMouse();
        }

        private void Imatge_MouseMove(object sender, MouseEventArgs e)
        {
            if (imageMove == true)
            {
                ActualizarMedidasLogo();


                double x_offset = e.GetPosition(Imatge).X - clickPoint.X;
                double y_offset = e.GetPosition(Imatge).Y - clickPoint.Y;

                TranslateTransform tt = (TranslateTransform)image1.RenderTransform;
                tt.X += x_offset;
                tt.Y += y_offset;
                // The reference point moves by the applied offset, so the next move event adds
                // only the new movement and not the total since the press.
                clickPoint = new System.Windows.Point(clickPoint.X + x_offset, clickPoint.Y + y_offset);
            }

        }

        private void Imatge_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            imageMove = false;
            image1.ReleaseMouseCapture();
        }
        #endregion

        #region Eventos repintar y cambio propiedades

        void chkMarcos_All_Click(object sender, RoutedEventArgs e)
        {
            ChangeAllCheckBox(chkMarcos_All, Marcos_Hojas, SelectedProp.Color);
        }

        void chkT_All_Click(object sender, RoutedEventArgs e)
        {
            ChangeAllCheckBox(chkT_All, Grid_Tapajunts, SelectedProp.Tapajunt);
        }
        void chkTExt_All_Click(object sender, RoutedEventArgs e)
        {
            ChangeAllCheckBox(chkTExt_All, Grid_TapajuntsExt, SelectedProp.TapajuntExt);
        }
        #endregion
        #endregion
        #region Assistente - Eventos comunes
        void btnCajonVisibility_Click(object sender, RoutedEventArgs e)
        {
            CURSOR = Cursors.Wait;
            ColorThemeString = "#FFC3FACA";
            FlujoObligado.QuestViewCajon(chkPersianaCajon, Prop_tapajunts, propiedades, btnDropDownPropDetails, TextTitCajon, btnDropDownTapajunts, BtnContinuar,TxtAmple, TxtAlt);
            // Without a box, the outer trim colour is set to follow the model; with a box the
            // total price is recalculated.
            if (chkPersianaCajon.IsChecked == false)
            { cmbColorTapajuntaExt.SelectedValue = cmbTipoModelo.SelectedValue; }
            else { ChangePrecioTotalCuadro(false); }
            CURSOR = Cursors.Arrow;
        }
        #endregion
        #region Asistente - Configurador
        FavoritosArticulo selectedFavorito;

        private void btnPropDetails_Click(object sender, RoutedEventArgs e)
        {
            // Each click switches the button between drop-down and plain-button mode.
            if (btnDropDownPropDetails.ButtonType == RadDropDownButtonType.DropDown)
            {
                btnDropDownPropDetails.ButtonType = RadDropDownButtonType.Button;
            }
            else { btnDropDownPropDetails.ButtonType = RadDropDownButtonType.DropDown; }
        }
        #region Cambios medidas fulles i cristles .. cmbTipoApertura_SelectionChanged / txtNumFulles_ValueChanged
        #endregion
        #region Cambio Modelos .. cmbTipoModelo_SelectionChanged;
        #endregion
        private void chkPersianaCajon_Click(object sender, RoutedEventArgs e)
        {
            if (chkPersianaCajon != null)
                if ((bool)chkPersianaCajon.IsChecked)
                {
                    // With a box fitted the shutter button acts as a plain button; without one it
                    // becomes a drop-down again.
                    btnDropDownPersiana.ButtonType = RadDropDownButtonType.Button;
                }
                else
                {
                    btnDropDownPersiana.ButtonType = RadDropDownButtonType.DropDown;
                    // The popup is opened and at once closed, so switching back to DropDown mode
                    // leaves it closed.
                    btnDropDownPersiana.IsOpen = true;
                    btnDropDownPersiana.IsOpen = false;
                }

        }
        #endregion
        #region Dropdown Propiedades - RadGrids.. 
        #region Dropdown medidas
        #endregion
        #region PROPIEDAD ARTICULO
        void ChangeMarcos()
        {
            CalculacionHoja(false, chkHojasEnable.IsChecked, chkPersianaCajon.IsChecked);
        }
        void ChangeHojas()
        {
            CalculacionHoja(true, chkHojasEnable.IsChecked, chkPersianaCajon.IsChecked);
        }
        #endregion
        #region PROPIEDAD TAPAJUNTS
        #endregion
        #region PROPIEDAD VIDRE 
        #endregion
        #region PROPIEDAD GLASS REST 

        #endregion
        #region PROPIEDAD MOSQUITERA

        #endregion
        #region PROPIEDAD ACABAT

        #endregion
        #region PROPIEDAD MUNTATGE
        #endregion
        #region PROPIEDAD TRANSPORT
        #endregion
        #region PROPIEDAD VARIS

        #endregion

        #endregion Dropdown propiedades.
        #region EVENTOS DIMENSIONES
        #endregion
        #region EVENTOS COMANDO
        private void BtnContinuar_Click(object sender, RoutedEventArgs e)
        {
            //Posición a PRESUPUESTO AVIABLE.
            CURSOR = Cursors.Wait;
            ShowPrecioTotal();
            CURSOR = Cursors.Arrow;
        }

        private void BtnPressupost_Click(object sender, RoutedEventArgs e)
        {
            CURSOR = Cursors.Wait;
            Presupuesto_Clicked("DESAR");
            CURSOR = Cursors.Arrow;
        }

        private void BtnCancelar_Click(object sender, RoutedEventArgs e)
        {
            // The parent must be a RadPane or the cast throws; with no parent nothing happens.
            RadPane pane = ((RadPane)((Assistent)this).Parent);
            if (pane != null)
            {
                // Only the new-offer pane is reset; in any other pane, cancel does nothing.
                switch (pane.Name)
                {
                    case "PaneAssistentOfertasNew":
                        Ribbon.QA_FileSaveAs.IsEnabled = false;
                        Ribbon.QA_SaveOfert.IsEnabled = false;
                        Ribbon.QA_ImprimirOfert.IsEnabled = false;
                        Ribbon.QA_MostrarPrecios.IsEnabled = false;
                        // The offer name is removed before the form collection is rebuilt.
                        NomenclaturaNuevaOferta(Ribbon.textBoxNomenclatura.Text, Action.DELETE);
                        CreateCollectionForms();

                        if (pane.Content is Assistent)
                        {
                            ((Assistent)this).imageChild.Visibility = Visibility.Collapsed;
                            ((Assistent)this).imagen.Visibility = Visibility.Collapsed;
                            ((Assistent)this).imageChild.Visibility = Visibility.Visible;
                            ((Assistent)this).imagen.Visibility = Visibility.Visible;
                            
                            ((Assistent)pane.Content).userControl11.Visibility = Visibility.Collapsed;
                            ((Assistent)pane.Content).userControl11.Visibility = Visibility.Visible;
                        }
                        break;
                }
            }
        }
        #endregion


        #region Manejo de los CloseUp en el evento Loaded

        /// <summary>
        /// Only the measures, trim and shutter drop-downs are closed; the others keep their state.
        /// </summary>
        private void CloseUpISEXPANDED()
        {
            if (btnDropDownMesures.IsOpen)
            {
                btnDropDownMesures.IsOpen = false;
            }

            if (btnDropDownTapajunts.IsOpen)
            { btnDropDownTapajunts.IsOpen = false; }

            if (btnDropDownPersiana.IsOpen)
            { btnDropDownPersiana.IsOpen = false; }
        }

        public void PropiedadesPaneIsChecked()
        {
            isRadioChecked = false;
        }
        #endregion

    }

}
