/*
 * Edits one company's configuration row in a draggable WPF window. The constructor loads the row
 * for the current user's company through a single manager object, fills in default header and
 * footer colours, and makes that row the DataContext of every input control. The button handlers
 * then write straight into the row: a file dialog stores a resized logo, and colour dialogs store
 * "#RRGGBB" strings. Accept saves through the manager and closes, while Cancel only closes. Typing
 * in the colour boxes only repaints the preview swatches, and Dispose releases the manager,
 * detaches the button handlers and clears the bindings.
 */
using System;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Sys.CoreGestor.BLL.Security;


namespace TelleZo.Editors.Configuracio
{
    public partial class ConfiguracioEmpresa : System.Windows.Window
    {
        /// <summary>
        /// Set to true by both logo handlers whenever the logo is replaced or removed; nothing here
        /// ever resets it.
        /// </summary>
        bool _imatgeModificada = false;
        /// <summary>
        /// Created along with the window using the administration write connection, and shared by
        /// every handler: the constructor fills it, the colour and logo handlers edit its
        /// FilaEmpresaConf row, Accept saves it, and Dispose releases it.
        /// </summary>
        Sys.CoreGestor.BLL.Empreses.Empresa _gestorEmpresa = new Sys.CoreGestor.BLL.Empreses.Empresa(Sys.CoreControls.CoreSettings.instance().AdministrationWriteConnectionString);
        
        
        public ConfiguracioEmpresa()
        {
            InitializeComponent();
            // The configuration row is loaded for the company of the logged-in user. If it cannot
            // be loaded, the window closes as soon as it has loaded, and no DataContext is ever
            // set.
            _gestorEmpresa.fillEmpresa(UserSession.instance().CurrentUserGestor.FilaUsuari.Id_Empresa);
            // This Loaded is the manager's flag that the fill succeeded; the Loaded in the else
            // branch is the window's own event.
            if (_gestorEmpresa.Loaded)
            {
                InicialitzarDataContextEmpresa();
                // The defaults are written into the row itself, not into the text boxes, and they
                // replace only null columns. A colour that is already stored is left as it is.
                if (_gestorEmpresa.FilaEmpresaConf.IsRGBHeaderNull()) _gestorEmpresa.FilaEmpresaConf.RGBHeader = "#eaeaea";
                // This default comes from System.Windows.Media.Colors.LightGray.ToString(), which is "#FFD3D3D3". It
                // keeps the alpha byte, unlike the six-digit "#eaeaea" defaults and the values
                // written by the colour buttons.
                if (_gestorEmpresa.FilaEmpresaConf.IsRGBHeaderLineNull()) _gestorEmpresa.FilaEmpresaConf.RGBHeaderLine = System.Windows.Media.Colors.LightGray.ToString();
                if (_gestorEmpresa.FilaEmpresaConf.IsRGBFooterLineNull()) _gestorEmpresa.FilaEmpresaConf.RGBFooterLine = "#eaeaea";
                if (_gestorEmpresa.FilaEmpresaConf.IsRGBFooterNull()) _gestorEmpresa.FilaEmpresaConf.RGBFooter = "#eaeaea";
            }
            else Loaded += (s, ev) => Close();
        }


        #region Configuració
        /// <summary>
        /// Must run only after a successful fill, because it reads FilaEmpresaConf. Every control
        /// gets the same row object, so each control's bindings resolve against the same data and
        /// an edit through one control is already in the row that Save receives.
        /// </summary>
        private void InicialitzarDataContextEmpresa()
        {
            ImatgeEmpresa.DataContext = _gestorEmpresa.FilaEmpresaConf;
            TxtLOPD.DataContext = _gestorEmpresa.FilaEmpresaConf;
            TxtPresupuesto.DataContext = _gestorEmpresa.FilaEmpresaConf;
            TxtPedido.DataContext = _gestorEmpresa.FilaEmpresaConf;
            TxtAlbaran.DataContext = _gestorEmpresa.FilaEmpresaConf;
            TxtFactura.DataContext = _gestorEmpresa.FilaEmpresaConf;
            TxtRGBHeader.DataContext = _gestorEmpresa.FilaEmpresaConf;
            TxtHeader.DataContext = _gestorEmpresa.FilaEmpresaConf;
            TxtRGBHeaderLine.DataContext = _gestorEmpresa.FilaEmpresaConf;
            TxtHeaderLine.DataContext = _gestorEmpresa.FilaEmpresaConf;
            TxtRGBFooterLine.DataContext = _gestorEmpresa.FilaEmpresaConf;
            TxtFooterLine.DataContext = _gestorEmpresa.FilaEmpresaConf;
            TxtRGBFooter.DataContext = _gestorEmpresa.FilaEmpresaConf;
            TxtFooter.DataContext = _gestorEmpresa.FilaEmpresaConf;            
            ChkPreu0.DataContext = _gestorEmpresa.FilaEmpresaConf;
        }
        #endregion

        #region Interfície        
        /// <summary>
        /// DragMove needs the left button to be down, which this event guarantees, so the
        /// borderless window can be moved by dragging anywhere on it.
        /// </summary>
        private void ConfiguracioEmpresa_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// If Save throws, Close is not reached and the window stays open with its edits.
        /// </summary>
        private void BtAcceptar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            _gestorEmpresa.Save();
            Close();
        }

        /// <summary>
        /// Row changes already made by the handlers stay in the in-memory row; this window just
        /// does not save them.
        /// </summary>
        private void BtCancelar_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// The preview shows the chosen file at its original size, while the stored Logo is the
        /// value ResizeImage returns for that path with the bounds 500 and 500. Cancelling the
        /// dialog leaves both the image and the flag unchanged.
        /// </summary>
        private void BtFoto_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog diagObrir = new System.Windows.Forms.OpenFileDialog();
            diagObrir.Filter = "Arxivos de imagen (*.jpg;*.png)|*.jpg;*.png";
            if (diagObrir.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                BitmapImage bitmap = new BitmapImage(new Uri(diagObrir.FileName));
                ImatgeEmpresa.Source = bitmap;
                _gestorEmpresa.FilaEmpresaConf.Logo = ImageFunctions.ResizeImage(diagObrir.FileName, 500, 500);                
                _imatgeModificada = true;
                if (bitmap.StreamSource != null) bitmap.StreamSource.Dispose();
            }
        }

        /// <summary>
        /// Only the row's Logo is set to null; the image control's Source is not reassigned here.
        /// </summary>
        private void BtEliminarFoto_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            if (ImatgeEmpresa.Source is BitmapImage && ((BitmapImage)ImatgeEmpresa.Source).StreamSource != null) ((BitmapImage)ImatgeEmpresa.Source).StreamSource.Dispose();
            _gestorEmpresa.FilaEmpresaConf.Logo = null;
            _imatgeModificada = true;
        }

        /// <summary>
        /// Marking every key as handled means KeyDown input never reaches the box it is attached
        /// to, so that box can only change through code or bindings.
        /// </summary>
        private void TxtNoKey_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Shows the colour dialog owned by this window. ShowDialog returns a nullable bool, and
        /// Value is true only when the user accepts. Example: a chosen colour whose ToString is
        /// "#FF1E90FF" loses the leading "#" and the alpha byte through Substring(3), giving
        /// "#1E90FF". That string goes to both the text box and the row, and the swatch gets the
        /// full colour.
        /// </summary>
        private void BtRGBHeader_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            global::Editors.Colors.ColorDialog ColorPicker = new global::Editors.Colors.ColorDialog();
            ColorPicker.Owner = this;
            if (ColorPicker.ShowDialog().Value)
            {
                TxtHeader.Text = "#" + ColorPicker.SelectedColor.ToString().Substring(3);
                TxtRGBHeader.Background = new SolidColorBrush(ColorPicker.SelectedColor);
                _gestorEmpresa.FilaEmpresaConf.RGBHeader = "#" + ColorPicker.SelectedColor.ToString().Substring(3);
            }
            ColorPicker = null;
        }

        /// <summary>
        /// Same flow as the header button, for the header line's text box, swatch and RGBHeaderLine
        /// column.
        /// </summary>
        private void BtRGBHeaderLine_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            global::Editors.Colors.ColorDialog ColorPicker = new global::Editors.Colors.ColorDialog();
            ColorPicker.Owner = this;
            if (ColorPicker.ShowDialog().Value)
            {
                TxtHeaderLine.Text = "#" + ColorPicker.SelectedColor.ToString().Substring(3);
                TxtRGBHeaderLine.Background = new SolidColorBrush(ColorPicker.SelectedColor);
                _gestorEmpresa.FilaEmpresaConf.RGBHeaderLine = "#" + ColorPicker.SelectedColor.ToString().Substring(3);
            }
            ColorPicker = null;
        }

        /// <summary>
        /// Same flow as the header button, for the footer line's text box, swatch and RGBFooterLine
        /// column.
        /// </summary>
        private void BtRGBFooterLine_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            global::Editors.Colors.ColorDialog ColorPicker = new global::Editors.Colors.ColorDialog();
            ColorPicker.Owner = this;
            if (ColorPicker.ShowDialog().Value)
            {
                TxtFooterLine.Text = "#" + ColorPicker.SelectedColor.ToString().Substring(3);
                TxtRGBFooterLine.Background = new SolidColorBrush(ColorPicker.SelectedColor);
                _gestorEmpresa.FilaEmpresaConf.RGBFooterLine = "#" + ColorPicker.SelectedColor.ToString().Substring(3);
            }
            ColorPicker = null;
        }

        /// <summary>
        /// Same flow as the header button, for the footer's text box, swatch and RGBFooter column.
        /// </summary>
        private void BtRGBFooter_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            global::Editors.Colors.ColorDialog ColorPicker = new global::Editors.Colors.ColorDialog();
            ColorPicker.Owner = this;
            if (ColorPicker.ShowDialog().Value)
            {
                TxtFooter.Text = "#" + ColorPicker.SelectedColor.ToString().Substring(3);
                TxtRGBFooter.Background = new SolidColorBrush(ColorPicker.SelectedColor);
                _gestorEmpresa.FilaEmpresaConf.RGBFooter = "#" + ColorPicker.SelectedColor.ToString().Substring(3);
            }
            ColorPicker = null;
        }

        /// <summary>
        /// Text that ColorConverter cannot parse throws, and the empty catch then leaves the swatch
        /// at its last valid colour. This handler never writes the row.
        /// </summary>
        private void TxtHeader_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                Color color = (Color)System.Windows.Media.ColorConverter.ConvertFromString(TxtHeader.Text);
                TxtRGBHeader.Background = new SolidColorBrush(color);
            }
            catch { }
        }

        /// <summary>
        /// Same parse-or-keep rule as TxtHeader_LostFocus, for the header line.
        /// </summary>
        private void TxtHeaderLine_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                Color color = (Color)System.Windows.Media.ColorConverter.ConvertFromString(TxtHeaderLine.Text);
                TxtRGBHeaderLine.Background = new SolidColorBrush(color);
            }
            catch { }
        }

        /// <summary>
        /// Same parse-or-keep rule as TxtHeader_LostFocus, for the footer line.
        /// </summary>
        private void TxtFooterLine_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                Color color = (Color)System.Windows.Media.ColorConverter.ConvertFromString(TxtFooterLine.Text);
                TxtRGBFooterLine.Background = new SolidColorBrush(color);
            }
            catch { }
        }

        /// <summary>
        /// Same parse-or-keep rule as TxtHeader_LostFocus, for the footer.
        /// </summary>
        private void TxtFooter_LostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                Color color = (Color)System.Windows.Media.ColorConverter.ConvertFromString(TxtFooter.Text);
                TxtRGBFooter.Background = new SolidColorBrush(color);
            }
            catch { }
        }

        /// <summary>
        /// Runs after each key, giving a live preview while the user types. For example, "#1E9"
        /// parses as a short-form colour and repaints the swatch. "#1E90F" has no valid length, so
        /// it throws and the previous swatch stays until more digits are typed.
        /// </summary>
        private void TxtHeader_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                Color color = (Color)System.Windows.Media.ColorConverter.ConvertFromString(TxtHeader.Text);
                TxtRGBHeader.Background = new SolidColorBrush(color);
            }
            catch { }
        }

        /// <summary>
        /// Live preview for the header line, with the same keep-last-valid behaviour.
        /// </summary>
        private void TxtHeaderLine_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                Color color = (Color)System.Windows.Media.ColorConverter.ConvertFromString(TxtHeaderLine.Text);
                TxtRGBHeaderLine.Background = new SolidColorBrush(color);
            }
            catch { }
        }

        /// <summary>
        /// Live preview for the footer line, with the same keep-last-valid behaviour.
        /// </summary>
        private void TxtFooterLine_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                Color color = (Color)System.Windows.Media.ColorConverter.ConvertFromString(TxtFooterLine.Text);
                TxtRGBFooterLine.Background = new SolidColorBrush(color);
            }
            catch { }
        }

        /// <summary>
        /// Live preview for the footer, with the same keep-last-valid behaviour.
        /// </summary>
        private void TxtFooter_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                Color color = (Color)System.Windows.Media.ColorConverter.ConvertFromString(TxtFooter.Text);
                TxtRGBFooter.Background = new SolidColorBrush(color);
            }
            catch { }
        }
        #endregion

        #region implementació de IDispose
        /// <summary>
        /// This is a public method on the window, and callers must invoke it themselves; after the
        /// managed cleanup it forces a full garbage collection.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.Collect();
        }

        /// <summary>
        /// The disposed flag makes a second call do nothing. The manager is released first, so
        /// FilaEmpresaConf must not be used after this. The flag is set even when disposing is
        /// false, in which case nothing is released.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Dispose managed resources
                    // Codi per alliberar managed resources                                        
                    if (_gestorEmpresa != null) _gestorEmpresa.Dispose();
                    // Removes the Click handlers of all eight buttons. The LostFocus, KeyUp and
                    // mouse handlers stay attached.
                    this.BtAcceptar.Click -= BtAcceptar_Click;
                    this.BtCancelar.Click -= BtCancelar_Click;
                    this.BtFoto.Click -= BtFoto_Click;
                    this.BtEliminarFoto.Click -= BtEliminarFoto_Click;
                    this.BtRGBFooter.Click -= BtRGBFooter_Click;
                    this.BtRGBFooterLine.Click -= BtRGBFooterLine_Click;
                    this.BtRGBHeader.Click -= BtRGBHeader_Click;
                    this.BtRGBHeaderLine.Click -= BtRGBHeaderLine_Click;
                    // Clears the Text bindings of the document and colour text boxes, the
                    // Background bindings of the four swatches, and the check box's IsChecked
                    // binding. This cuts the controls' binding links to the row.
                    BindingOperations.ClearBinding(TxtLOPD, System.Windows.Controls.TextBox.TextProperty);
                    BindingOperations.ClearBinding(TxtPresupuesto, System.Windows.Controls.TextBox.TextProperty);
                    BindingOperations.ClearBinding(TxtPedido, System.Windows.Controls.TextBox.TextProperty);
                    BindingOperations.ClearBinding(TxtAlbaran, System.Windows.Controls.TextBox.TextProperty);
                    BindingOperations.ClearBinding(TxtFactura, System.Windows.Controls.TextBox.TextProperty);
                    BindingOperations.ClearBinding(TxtHeader, System.Windows.Controls.TextBox.TextProperty);
                    BindingOperations.ClearBinding(TxtHeaderLine, System.Windows.Controls.TextBox.TextProperty);
                    BindingOperations.ClearBinding(TxtFooter, System.Windows.Controls.TextBox.TextProperty);
                    BindingOperations.ClearBinding(TxtFooterLine, System.Windows.Controls.TextBox.TextProperty);                    
                    BindingOperations.ClearBinding(TxtRGBHeader, System.Windows.Controls.TextBox.BackgroundProperty);
                    BindingOperations.ClearBinding(TxtRGBHeaderLine, System.Windows.Controls.TextBox.BackgroundProperty);
                    BindingOperations.ClearBinding(TxtRGBFooter, System.Windows.Controls.TextBox.BackgroundProperty);
                    BindingOperations.ClearBinding(TxtRGBFooterLine, System.Windows.Controls.TextBox.BackgroundProperty);
                    BindingOperations.ClearBinding(ChkPreu0, ToggleButton.IsCheckedProperty);
                    // Disposes the preview's stream only when the image is a BitmapImage with a
                    // StreamSource; a source built from a file Uri has none.
                    if (ImatgeEmpresa.Source is BitmapImage && ((BitmapImage)ImatgeEmpresa.Source).StreamSource != null) ((BitmapImage)ImatgeEmpresa.Source).StreamSource.Dispose();                    
                }
            }
            disposed = true;
        }

        /// <summary>
        /// Starts false and is set once by Dispose(bool), so cleanup runs at most once.
        /// </summary>
        private bool disposed = false;
        #endregion

    }
}
