/*
 * Edits one color record through a color manager object and shows the editor as a tab in a Telerik
 * RadPaneGroup. The record is either new (id -1) or an existing one loaded by id. The constructor
 * creates or loads the record and binds the name, description and color selector to its FilaColor
 * row. A combo box switches between a wood panel, a RAL swatch list that is rebuilt on each
 * choice, and a free color selector. Each picking path writes either RGB or Textura on the row,
 * clears the other, and echoes the value in TxtRGB. Tabs are named "Color" while the record has no
 * id and "Color" plus the id once saved, and the open, rename and close calls rely on that scheme.
 */
#pragma warning disable CA1822 // Mark members as static
#pragma warning disable CA1416 // Validate platform compatibility
#pragma warning disable CA1416

using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;
using Sys.CoreGestor.BLL.Colors;

namespace TelleZo.Editors.Colors
{
    /// <summary>
    /// Interaction logic for Colors.xaml
    /// </summary>
    public partial class Colors : Grid
    {
        /// <summary>
        /// True only when the constructor loaded an existing record successfully. It stays false
        /// both for a new record (id -1) and for a failed load.
        /// </summary>
        private bool _loaded = false;
        /// <summary>
        /// Public view of _loaded; setting it changes only the flag and loads nothing.
        /// </summary>
        public bool EstaCarregat
        {
            get { return _loaded; }
            set { _loaded = value; }
        }
        /// <summary>
        /// Holds the name passed to EditarColor; no other member of this class reads it.
        /// </summary>
        private string _nomColor;

        /// <summary>
        /// Set by EditarColor on the editor it places in a pane, together with the tab header built
        /// from the same name.
        /// </summary>
        public string NomColor
        {
            get { return _nomColor; }
            set { _nomColor = value; }
        }

        /// <summary>
        /// NouColor and EditarColor set this to "Color" on the editor they place in a pane; nothing
        /// in this class reads it back.
        /// </summary>
        private string _nom;

        public string Nom
        {
            get { return _nom; }
            set { _nom = value; }
        }

        /// <summary>
        /// Pane group that holds this editor's tab. NouColor uses this instance's value, so it must
        /// be assigned first. The Add, Delete and Exit buttons also pass it to Functions to rename
        /// or close the tab.
        /// </summary>
        public RadPaneGroup RadPaneGroup;
        /// <summary>
        /// Counts Unloaded events. The save prompt in Colors_Unloaded fires only when the count is
        /// exactly 2, so the first unload and any after the second pass without asking.
        /// </summary>
        private short _count = 0;
        /// <summary>
        /// False until the first Loaded event has run. It separates the first load (set the wood
        /// layout) from later ones (refill TxtRGB from the row). It also keeps color selector
        /// changes raised during setup out of the row, and with it out of the DataSet change check.
        /// </summary>
        private bool _carregat = false;
        /// <summary>
        /// Holds the record being edited (FilaColor) and its DataSet; saving, deleting and change
        /// detection all go through it, and Dispose(bool) disposes it.
        /// </summary>
        private color _gestorColors = new color();
        /// <summary>
        /// Is -1 for a new record until a save succeeds and BtAfegir_Click copies the stored
        /// Id_Color into it. It forms the tab name: for example, id 42 gives "Color42".
        /// </summary>
        private int _idColor;
        /// <summary>
        /// Set at the end of Dispose(bool) so the release steps run at most once.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// An IdColor of -1 means a new record; any other value is looked up with fillColor.
        /// InitializeComponent must run first, because InicialitzarDataContext assigns DataContexts
        /// and items on the named controls it creates.
        /// </summary>
        public Colors(int IdColor)
        {
            InitializeComponent();
            this.Unloaded += Colors_Unloaded;
            this.Loaded += Colors_Loaded;
            _idColor = IdColor;

            // Nou Color
            if (IdColor == -1)
            {
                // CreateNewMainObject gives the manager a fresh FilaColor row to bind to; _loaded
                // stays false on this path.
                _gestorColors.CreateNewMainObject();
                InicialitzarDataContext();
            }
            // Editar Color
            else
            {

                // fillColor fills FilaColor for the given id, and the manager's Loaded property
                // then reports whether that worked.
                _gestorColors.fillColor(IdColor);

                // Verificar si el Color s'ha carregat correctament.
                if (_gestorColors.Loaded == false)
                {
                    // On a failed load only the message is shown and no DataContext is set, so the
                    // form controls stay unbound.
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_colors_1);
                    _loaded = false;
                }
                else
                {
                    _loaded = true;
                    InicialitzarDataContext();
                }
            }
        }

        #region "Metodes Loaded i Unloaded"

        /// <summary>
        /// WPF can raise Loaded more than once for the same element, for instance when it is
        /// removed from the tree and added again, so the first run and later runs do different
        /// work.
        /// </summary>
        void Colors_Loaded(object sender, RoutedEventArgs e)
        {
            // Efecte acordio del ColorSelector i Stack
            if (_carregat == false)
            {
                // Same layout as the "Madera" case of CmbColor_SelectionChanged: the wood panel is
                // visible, the RAL list and color selector are hidden, and the wood row is 810
                // pixels high.
                ColorSelector.Visibility = System.Windows.Visibility.Collapsed;
                Stack.Visibility = System.Windows.Visibility.Visible;
                ListRals.Visibility = System.Windows.Visibility.Collapsed;
                RowWood.Height = new GridLength(810, GridUnitType.Pixel);
            }

            if (_carregat == true)
            {
                // Later loads refill TxtRGB from the row. If both RGB and Textura hold values, the
                // second line overwrites the first and the texture is shown; the picking handlers
                // normally leave only one of them set.
                if (!_gestorColors.FilaColor.IsRGBNull()) { TxtRGB.Text = _gestorColors.FilaColor.RGB; }
                if (!_gestorColors.FilaColor.IsTexturaNull()) { TxtRGB.Text = _gestorColors.FilaColor.Textura; }
            }

            // Set after both checks, so the first call takes only the layout branch and every
            // later call only the refill branch.
            _carregat = true;
        }

        /// <summary>
        /// On the second unload only, checks the manager's DataSet for added, modified or deleted
        /// rows. If there are any, it asks by record name whether to save. Answering No leaves the
        /// pending changes in the DataSet as they are.
        /// </summary>
        void Colors_Unloaded(object sender, RoutedEventArgs e)
        {
            _count++;

            if (_count == 2)
            {
                if (_gestorColors.DataSet.HasChanges())
                {
                    // The text is the resource prefix, then the row's Nom, then the save question,
                    // with a separate resource as the caption.
                    MessageBoxResult result = MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_colors_2 + _gestorColors.FilaColor.Nom + TelleZo.Resources.idiomas.idiomas.mb_quieres_guardar_los_cambios, TelleZo.Resources.idiomas.idiomas.mb_cambios_realizados, MessageBoxButton.YesNo, MessageBoxImage.Warning);

                    if (result == MessageBoxResult.Yes)
                    {
                        _gestorColors.Save();
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Points the name, description and color selector bindings at FilaColor, so edits in those
        /// controls land in the row the manager saves. It then fills the group combo and selects
        /// "Madera". When that changes the selection, CmbColor_SelectionChanged runs and applies
        /// the wood layout.
        /// </summary>
        private void InicialitzarDataContext()
        {
            // Databindingcontext per al formulari
            TxtNom.DataContext = _gestorColors.FilaColor;
            TxtDescripcio.DataContext = _gestorColors.FilaColor;
            ColorSelector.DataContext = _gestorColors.FilaColor;

            CmbColor.ItemsSource = GetAllColorPresets();
            CmbColor.SelectedItem = "Madera";
        }

        /// <summary>
        /// UpdateSource pushes the current TxtNom text into the row now, so the binding's
        /// validation runs even if the binding would otherwise update later, for example on lost
        /// focus. HasError then reports the outcome. Only the name is checked here.
        /// </summary>
        private bool IsValidForm()
        {
            bool result = true;

            TxtNom.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            result = !TxtNom.GetBindingExpression(TextBox.TextProperty).HasError;

            return result;
        }

        /// <summary>
        /// Saves only when IsValidForm passes. On success the stored id is read back from the row,
        /// and the tab is renamed from "Color" to "Color" plus the id, with the header "Color "
        /// plus the name. Exit and Delete then find the tab under its id-based name.
        /// </summary>
        private void BtAfegir_Click(object sender, RoutedEventArgs e)
        {
            if (IsValidForm() == true)
            {
                // Save returns true on success; both branches below depend on that value.
                bool resultatOk = _gestorColors.Save();

                // OK new color added;
                if (resultatOk == true)
                {
                    // Demanem el id del Color, per a generar la pestanya associada.
                    _idColor = _gestorColors.FilaColor.Id_Color;

                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_colors_3, TelleZo.Resources.idiomas.idiomas.mb_informacion, MessageBoxButton.OK, MessageBoxImage.Information);
                    // For example, a new record saved with id 42 and name "Roble" leaves the tab
                    // named "Color42" with the header "Color Roble".
                    Functions.CanviarNomPestanya(RadPaneGroup, "Color", "Color" + _idColor, "Color " + _gestorColors.FilaColor.Nom);
                }
                // Error. Color already exists
                else
                {
                    // On failure, a second manager looks up the same name. If it finds a row,
                    // mb_colors_4 is shown; otherwise mb_colors_5 is shown. This gives a duplicate
                    // name its own message, separate from other save errors.
                    color nouColor = new color();
                    nouColor.fillColor(_gestorColors.FilaColor.Nom);
                    if (nouColor.FilaColor != null)
                        MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_colors_4, TelleZo.Resources.idiomas.idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Warning);
                    else
                        MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_colors_5, TelleZo.Resources.idiomas.idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        /// <summary>
        /// Asks for confirmation with a two-line message; (char)13 + (char)10 is a carriage return
        /// plus line feed. On Yes the row is deleted and saved. If that works the tab is closed,
        /// otherwise a warning is shown and the tab stays open.
        /// </summary>
        private void BtEliminar_Click(object sender, RoutedEventArgs e)
        {
            if (MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_colors_6 + _gestorColors.FilaColor.Nom + "?" + (char)13 + (char)10 + TelleZo.Resources.idiomas.idiomas.mb_colors_7, TelleZo.Resources.idiomas.idiomas.mb_eliminacion_registro, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
            {
                // DataRow.Delete marks a stored row as Deleted so the following Save can remove
                // it. A row that was added but never saved is removed from its table at once
                // instead.
                _gestorColors.FilaColor.Delete();

                bool resultatOk = _gestorColors.Save();

                if (resultatOk == true)
                    Functions.TancarDocument(RadPaneGroup, "Color" + _idColor, "Colors");
                else
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_colors_8, TelleZo.Resources.idiomas.idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Closes the tab under the name it has at that point: "Color" plus the id once the record
        /// has a positive id, or plain "Color" for a new one still at -1. These match the names
        /// given by EditarColor, NouColor and the rename in BtAfegir_Click. Nothing is saved here.
        /// </summary>
        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            if (_idColor > 0)
                Functions.TancarDocument(RadPaneGroup, "Color" + _idColor, "Colors");
            else
                Functions.TancarDocument(RadPaneGroup, "Color", "Colors");
        }

        /// <summary>
        /// After the first load, a change in the selector stores the color's text form (for an
        /// opaque color, "#FF" followed by the RGB hex digits) in RGB and clears Textura. TxtRGB is
        /// updated in every case, including changes raised before the first load.
        /// </summary>
        private void ColorSelector_SelectedColorChanged(object sender, EventArgs e)
        {
            if (_carregat == true)
            {
                _gestorColors.FilaColor.RGB = ColorSelector.SelectedColor.ToString();
                _gestorColors.FilaColor.Textura = null;
            }

            TxtRGB.Text = ColorSelector.SelectedColor.ToString();
        }

        
        /// <summary>
        /// The case labels must match the strings from GetAllColorPresets exactly; a group renamed
        /// on only one side falls to the default branch. Each RAL case shows the list and rebuilds
        /// it, and leaves RowWood at whatever height it last had.
        /// </summary>
        private void CmbColor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            switch ((string)CmbColor.SelectedItem)
            {
                // WOOD
                case "Madera":
                    // Same settings as the first-load branch of Colors_Loaded, so choosing
                    // "Madera" again restores the 810-pixel wood row after the selector's star
                    // height.
                    ColorSelector.Visibility = System.Windows.Visibility.Collapsed;
                    Stack.Visibility = System.Windows.Visibility.Visible;
                    ListRals.Visibility = System.Windows.Visibility.Collapsed;
                    RowWood.Height = new GridLength(810, GridUnitType.Pixel);

                    break;

                // RALS 1000
                case "Rals 1000":
                    ColorSelector.Visibility = System.Windows.Visibility.Collapsed;
                    Stack.Visibility = System.Windows.Visibility.Collapsed;
                    ListRals.Visibility = System.Windows.Visibility.Visible;

                    Rals1000();
                    break;

                // RALS 2000
                case "Rals 2000":
                    ColorSelector.Visibility = System.Windows.Visibility.Collapsed;
                    Stack.Visibility = System.Windows.Visibility.Collapsed;
                    ListRals.Visibility = System.Windows.Visibility.Visible;

                    Rals2000();
                    break;

                // RALS 3000
                case "Rals 3000":
                    ColorSelector.Visibility = System.Windows.Visibility.Collapsed;
                    Stack.Visibility = System.Windows.Visibility.Collapsed;
                    ListRals.Visibility = System.Windows.Visibility.Visible;

                    Rals3000();
                    break;

                // RALS 4000
                case "Rals 4000":
                    ColorSelector.Visibility = System.Windows.Visibility.Collapsed;
                    Stack.Visibility = System.Windows.Visibility.Collapsed;
                    ListRals.Visibility = System.Windows.Visibility.Visible;

                    Rals4000();
                    break;

                // RALS 5000
                case "Rals 5000":
                    ColorSelector.Visibility = System.Windows.Visibility.Collapsed;
                    Stack.Visibility = System.Windows.Visibility.Collapsed;
                    ListRals.Visibility = System.Windows.Visibility.Visible;

                    Rals5000();
                    break;

                // RALS 6000
                case "Rals 6000":
                    ColorSelector.Visibility = System.Windows.Visibility.Collapsed;
                    Stack.Visibility = System.Windows.Visibility.Collapsed;
                    ListRals.Visibility = System.Windows.Visibility.Visible;

                    Rals6000();
                    break;

                // RALS 7000
                case "Rals 7000":
                    ColorSelector.Visibility = System.Windows.Visibility.Collapsed;
                    Stack.Visibility = System.Windows.Visibility.Collapsed;
                    ListRals.Visibility = System.Windows.Visibility.Visible;

                    Rals7000();
                    break;

                // RALS 8000
                case "Rals 8000":
                    ColorSelector.Visibility = System.Windows.Visibility.Collapsed;
                    Stack.Visibility = System.Windows.Visibility.Collapsed;
                    ListRals.Visibility = System.Windows.Visibility.Visible;

                    Rals8000();
                    break;

                // RALS 9000
                case "Rals 9000":
                    ColorSelector.Visibility = System.Windows.Visibility.Collapsed;
                    Stack.Visibility = System.Windows.Visibility.Collapsed;
                    ListRals.Visibility = System.Windows.Visibility.Visible;

                    Rals9000();
                    break;

                // ColorSelector
                default:
                    // Reached for any other value, including a null selection, since casting null
                    // to string gives null. It shows the free selector and gives the wood row a
                    // proportional 30* height instead of a fixed one.
                    ColorSelector.Visibility = System.Windows.Visibility.Visible;
                    Stack.Visibility = System.Windows.Visibility.Collapsed;
                    ListRals.Visibility = System.Windows.Visibility.Collapsed;
                    RowWood.Height = new GridLength(30, GridUnitType.Star);

                    break;
            }
        }

        // Revisa el click sobre un color o textura.
        private void Img_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // The sender must be an Image, or the cast throws. TxtRGB shows the image's Name,
            // while Textura stores the image Source as text (for a bitmap, its URI) and RGB is
            // cleared.
            System.Windows.Controls.Image Botonpulsado = (System.Windows.Controls.Image)sender;

            TxtRGB.Text = Botonpulsado.Name;
            _gestorColors.FilaColor.RGB = null;
            _gestorColors.FilaColor.Textura = Botonpulsado.Source.ToString();
        }

        /// <summary>
        /// The null check is needed because each Rals method calls Items.Clear, which drops the
        /// selection and raises this event with nothing selected. The item's children are then read
        /// by position, so this depends on the order AfegirRal adds them.
        /// </summary>
        private void ListRals_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (ListRals.SelectedItem != null)
            {
                ListBoxItem SelectedRAL = (ListBoxItem)ListRals.SelectedItem;
                StackPanel ral = (StackPanel)SelectedRAL.Content;

                // Canvas color = 0
                // Textblock Color = 1
                // Textblock Descripcio = 2
                int i = 0;
                // For example, picking the first entry of Rals1000 stores RGB "#FFD6C794" (the
                // brush text adds the FF alpha), Nom "RAL 1000" and Descripcio "RAL 1000 Beige
                // verdoso".
                foreach (UIElement Element in ral.Children)
                {
                    if (i == 0)
                    {
                        _gestorColors.FilaColor.Textura = null;
                        _gestorColors.FilaColor.RGB = (((Canvas)Element).Background.ToString());
                        TxtRGB.Text = ((Canvas)Element).Background.ToString();
                    }

                    if (i == 1)
                    {
                        // Selecting a swatch replaces whatever name the user had typed with the
                        // RAL code, both on the row and in the box.
                        _gestorColors.FilaColor.Nom = ((TextBlock)Element).Text;
                        TxtNom.Text = ((TextBlock)Element).Text;
                    }

                    if (i == 2)
                    {
                        _gestorColors.FilaColor.Descripcio = ((TextBlock)Element).Text;
                        TxtDescripcio.Text = ((TextBlock)Element).Text;
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// Adds the given editor as a center pane that the user cannot close, float or pin. It uses
        /// the localized new-color header and the name "Color", which is the name BtSortir_Click
        /// and the rename in BtAfegir_Click use while the record has no id. It uses this instance's
        /// RadPaneGroup, not one set on the argument.
        /// </summary>
        public void NouColor(Colors Colors)
        {
            RadDocumentPane nouDocument = new RadDocumentPane();
            nouDocument.CanUserClose = false;
            nouDocument.CanFloat = false;
            nouDocument.CanUserPin = false;
            nouDocument.Header = TelleZo.Resources.idiomas.idiomas.nuevo_color;
            nouDocument.Name = "Color";
            Colors.Nom = "Color";
            nouDocument.Content = Colors;
            RadPaneGroup.AddItem(nouDocument, DockPosition.Center);
        }

        /// <summary>
        /// Stores the name and group on the given editor, then asks Functions.BuscarDocument where
        /// a pane named "Color" plus this instance's _idColor sits. A position of zero or less adds
        /// a new pane under that name. A positive position selects the existing item at that index
        /// instead of adding a second tab.
        /// </summary>
        public void EditarColor(Colors Colors, RadPaneGroup RadPaneGroup, string NomColor)
        {
            int Pos = 0;
            Colors.NomColor = NomColor;
            Colors.RadPaneGroup = RadPaneGroup;

            // Comprovar si el document està obert.
            Pos = Functions.BuscarDocument(RadPaneGroup, "Color" + _idColor);

            // Color no està obert, ho obrim.
            if (Pos <= 0)
            {
                RadDocumentPane nouDocument = new RadDocumentPane();
                nouDocument.CanUserClose = false;
                nouDocument.CanFloat = false;
                nouDocument.CanUserPin = false;
                // For example, a record named "Roble" gets the localized color word, a space and
                // "Roble" as its header.
                nouDocument.Header = TelleZo.Resources.idiomas.idiomas.color + " " + NomColor;
                nouDocument.Name = "Color" + _idColor;
                Colors.Nom = "Color";
                nouDocument.Content = Colors;
                RadPaneGroup.AddItem(nouDocument, DockPosition.Center);
            }
            // Color està obert, el seleccionem.
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Pos];
            }

        }

        /// <summary>
        /// Defineix els grups de colors disponibles al desplegable.
        /// </summary>
        /// <returns>Llista de grups de colors.</returns>
        private List<string> GetAllColorPresets()
        {
            List<string> vehicles = new List<string>()
            {
                "Madera",
                "Rals 1000",
                "Rals 2000",
                "Rals 3000",
                "Rals 4000",
                "Rals 5000",
                "Rals 6000",
                "Rals 7000",
                "Rals 8000",
                "Rals 9000",
            };

            return vehicles;
        }

        /// <summary>
        /// Each Rals method clears the list first, so changing group replaces the swatches instead
        /// of appending to them. It then adds one swatch per AfegirRal call.
        /// </summary>
        private void Rals1000()
        {
            ListRals.Items.Clear();

            AfegirRal("RAL 1000", "RAL 1000\u00A0Beige verdoso", "#D6C794");
            AfegirRal("RAL 1001", "RAL 1001\u00A0Beige", "#D9BA8C");
            AfegirRal("RAL 1002", "RAL 1002\u00A0Amarillo arena", "#D6B075");
            AfegirRal("RAL 1003", "RAL 1003\u00A0Amarillo señales", "#FCA329");
            AfegirRal("RAL 1004", "RAL 1004\u00A0Amarillo oro", "#E39624");
            AfegirRal("RAL 1005", "RAL 1005\u00A0Amarillo miel", "#C98721");
            AfegirRal("RAL 1006", "RAL 1006\u00A0Amarillo maiz", "#E0821F");
            AfegirRal("RAL 1007", "RAL 1007\u00A0Amarillo narciso", "#E37A1F");
            AfegirRal("RAL 1011", "RAL 1011\u00A0Beige marrón", "#AD7A4F");
            AfegirRal("RAL 1012", "RAL 1012\u00A0Amarillo limón", "#E3B838");
            AfegirRal("RAL 1013", "RAL 1013\u00A0Blanco perla", "#FFF5E3");
            AfegirRal("RAL 1014", "RAL 1014\u00A0Marfil", "#F0D6AB");
            AfegirRal("RAL 1015", "RAL 1015\u00A0Marfil claro", "#FCEBCC");
            AfegirRal("RAL 1016", "RAL 1016\u00A0Amarillo azufre", "#FFF542");
            AfegirRal("RAL 1017", "RAL 1017\u00A0Amarillo azafrán", "#FFAB59");
            AfegirRal("RAL 1018", "RAL 1018\u00A0Amarillo zinc", "#FFD64D");
            AfegirRal("RAL 1019", "RAL 1019\u00A0Beige agrisado", "#A38C7A");
            AfegirRal("RAL 1020", "RAL 1020\u00A0Amarillo oliva", "#9C8F61");
            AfegirRal("RAL 1021", "RAL 1021\u00A0Amarillo colza", "#FCBD1F");
            AfegirRal("RAL 1023", "RAL 1023\u00A0Amarillo tráfico", "#FCB821");
            AfegirRal("RAL 1024", "RAL 1024\u00A0Amarillo ocre", "#B58C4F");
            AfegirRal("RAL 1026", "RAL 1026 Amarillo brillante", "#FFFF0A");
            AfegirRal("RAL 1027", "RAL 1027\u00A0Amarillo curry", "#997521");
            AfegirRal("RAL 1028", "RAL 1028\u00A0Amarillo melón", "#FF8C1A");
            AfegirRal("RAL 1032", "RAL 1032\u00A0Amarillo retama", "#E3A329");
            AfegirRal("RAL 1033", "RAL 1033 Amarillo dalia", "#FF9436");
            AfegirRal("RAL 1034", "RAL 1034\u00A0Amarillo pastel", "#F7995C");
        }

        /// <summary>
        /// Same clear-then-add pattern as Rals1000, for the 2000 group.
        /// </summary>
        private void Rals2000()
        {
            ListRals.Items.Clear();

            AfegirRal("RAL 2000", "RAL 2000\u00A0Amarillo naranja", "#E05E1F"); 
            AfegirRal("RAL 2001", "RAL 2001\u00A0Rojo anaranjado", "#BA2E21"); 
            AfegirRal("RAL 2002", "RAL 2002\u00A0Naranja sanguíneo", "#CC241C"); 
            AfegirRal("RAL 2003", "RAL 2003\u00A0Naranja pálido", "#FF6336"); 
            AfegirRal("RAL 2004", "RAL 2004\u00A0Naranja puro", "#F23B1C"); 
            AfegirRal("RAL 2005", "RAL 2005 Naranja brillante", "#FC1C14"); 
            AfegirRal("RAL 2007", "RAL 2007 Naranja claro brillante", "#FF7521"); 
            AfegirRal("RAL 2008", "RAL 2008\u00A0Rojo claro anaranjado", "#FA4F29"); 
            AfegirRal("RAL 2009", "RAL 2009\u00A0Naranja tráfico", "#EB3B1C"); 
            AfegirRal("RAL 2010", "RAL 2010\u00A0Naranja señales", "#D44529"); 
            AfegirRal("RAL 2011", "RAL 2011\u00A0Naranja intenso", "#ED5C29"); 
            AfegirRal("RAL 2012", "RAL 2012\u00A0Naranja salmón", "#DE5247"); 
        }

        /// <summary>
        /// Same clear-then-add pattern, for the 3000 group.
        /// </summary>
        private void Rals3000()
        {
            ListRals.Items.Clear();

            AfegirRal("RAL 3000", "RAL 3000\u00A0Rojo vivo", "#AB1F1C"); 
            AfegirRal("RAL 3001", "RAL 3001\u00A0Rojo señales", "#A3171A"); 
            AfegirRal("RAL 3002", "RAL 3002\u00A0Rojo carmín", "#A31A1A"); 
            AfegirRal("RAL 3003", "RAL 3003\u00A0Rojo rubí", "#8A1214"); 
            AfegirRal("RAL 3004", "RAL 3004\u00A0Rojo púrpura", "#690F14"); 
            AfegirRal("RAL 3005", "RAL 3005\u00A0Rojo vino", "#4F121A"); 
            AfegirRal("RAL 3007", "RAL 3007\u00A0Rojo negruzco", "#2E121A"); 
            AfegirRal("RAL 3009", "RAL 3009\u00A0Rojo óxido", "#5E2121"); 
            AfegirRal("RAL 3011", "RAL 3011\u00A0Rojo Marrón", "#781417"); 
            AfegirRal("RAL 3012", "RAL 3012\u00A0Rojo beige", "#CC8273"); 
            AfegirRal("RAL 3013", "RAL 3013\u00A0Rojo tomate", "#961F1C"); 
            AfegirRal("RAL 3014", "RAL 3014\u00A0Rojo viejo", "#D96675"); 
            AfegirRal("RAL 3015", "RAL 3015\u00A0Rosa claro", "#E89CB5"); 
            AfegirRal("RAL 3016", "RAL 3016\u00A0Rojo coral", "#A62426"); 
            AfegirRal("RAL 3017", "RAL 3017\u00A0Rosa", "#D13654"); 
            AfegirRal("RAL 3018", "RAL 3018\u00A0Rojo fresa", "#CF2942"); 
            AfegirRal("RAL 3020", "RAL 3020\u00A0Rojo tráfico", "#C71712"); 
            AfegirRal("RAL 3022", "RAL 3022\u00A0Rojo salmón", "#D9594F"); 
            AfegirRal("RAL 3024", "RAL 3024 Rojo brillante", "#FC0A1C"); 
            AfegirRal("RAL 3026", "RAL 3026\u00A0Rojo vivo brillante", "#FC1414"); 
            AfegirRal("RAL 3027", "RAL 3027\u00A0Rojo frambuesa", "#B51233"); 
            AfegirRal("RAL 3031", "RAL 3031 Rojo oriente", "#A61C2E");
        }

        /// <summary>
        /// Same pattern for the 4000 group; its first entry is 4001, not 4000.
        /// </summary>
        private void Rals4000()
        {
            ListRals.Items.Clear();

            AfegirRal("RAL 4001", "RAL 4001\u00A0Rojo lila", "#824080");
            AfegirRal("RAL 4002", "RAL 4002\u00A0Rojo violeta", "#8F2640");
            AfegirRal("RAL 4003", "RAL 4003\u00A0Violeta érica", "#C9388C");
            AfegirRal("RAL 4004", "RAL 4004\u00A0Burdeos", "#5C082B");
            AfegirRal("RAL 4005", "RAL 4005\u00A0Lila azulado", "#633D9C");
            AfegirRal("RAL 4006", "RAL 4006\u00A0Púrpura tráfico", "#910F66");
            AfegirRal("RAL 4007", "RAL 4007\u00A0Violeta púrpura", "#380A2E");
            AfegirRal("RAL 4008", "RAL 4008\u00A0Violeta señales", "#7D1F7A");
            AfegirRal("RAL 4009", "RAL 4009 Violeta pastel", "#9E7394");
            AfegirRal("RAL 4010", "RAL 4010 Magenta tele", "#BF1773");
        }

        /// <summary>
        /// Same pattern for the 5000 group; codes in it skip numbers, so the list is not a
        /// contiguous range.
        /// </summary>
        private void Rals5000()
        {
            ListRals.Items.Clear();

            AfegirRal("RAL 5000", "RAL 5000 Azul violeta", "#17336B"); 
            AfegirRal("RAL 5001", "RAL 5001\u00A0Azul verdoso", "#0A3354"); 
            AfegirRal("RAL 5002", "RAL 5002\u00A0Azul ultramar", "#000F75"); 
            AfegirRal("RAL 5003", "RAL 5003\u00A0Azul zafiro", "#001745"); 
            AfegirRal("RAL 5004", "RAL 5004\u00A0Azul negruzco", "#030D1F");
            AfegirRal("RAL 5005", "RAL 5005\u00A0Azul señales", "#002E7A"); 
            AfegirRal("RAL 5007", "RAL 5007\u00A0Azul brillante", "#264F87"); 
            AfegirRal("RAL 5008", "RAL 5008\u00A0Azul grisaceo", "#1A2938"); 
            AfegirRal("RAL 5009", "RAL 5009\u00A0Azul azur", "#174570"); 
            AfegirRal("RAL 5010", "RAL 5010\u00A0Azul genciana", "#002B70"); 
            AfegirRal("RAL 5011", "RAL 5011\u00A0Azul acero", "#03142E"); 
            AfegirRal("RAL 5012", "RAL 5012\u00A0Azul luminoso", "#2973B8"); 
            AfegirRal("RAL 5013", "RAL 5013\u00A0Azul cobalto", "#001245"); 
            AfegirRal("RAL 5014", "RAL 5014\u00A0Azul colombino", "#4D6999"); 
            AfegirRal("RAL 5015", "RAL 5015\u00A0Azul celeste", "#1761AB"); 
            AfegirRal("RAL 5017", "RAL 5017\u00A0Azul tráfico", "#003B80");
            AfegirRal("RAL 5018", "RAL 5018\u00A0Azul turquesa", "#389482"); 
            AfegirRal("RAL 5019", "RAL 5019\u00A0Azul capri", "#0A4278"); 
            AfegirRal("RAL 5020", "RAL 5020\u00A0Azul océano", "#053333"); 
            AfegirRal("RAL 5021", "RAL 5021\u00A0Azul agua", "#1A7A63"); 
            AfegirRal("RAL 5022", "RAL 5022\u00A0Azul noche", "#00084F"); 
            AfegirRal("RAL 5023", "RAL 5023\u00A0Azul distante", "#2E528F");
            AfegirRal("RAL 5024", "RAL 5024\u00A0Azul pastel", "#578CB5");
        }

        /// <summary>
        /// Same pattern for the 6000 group.
        /// </summary>
        private void Rals6000()
        {
            ListRals.Items.Clear();

            AfegirRal("RAL 6000", "RAL 6000\u00A0Verde patina", "#337854");
            AfegirRal("RAL 6001", "RAL 6001\u00A0Verde esmeralda", "#266629");
            AfegirRal("RAL 6002", "RAL 6002\u00A0Verde hoja", "#265721");
            AfegirRal("RAL 6003", "RAL 6003\u00A0Verde oliva", "#3D452E");
            AfegirRal("RAL 6004", "RAL 6004\u00A0Verde azulado", "#0D3B2E");
            AfegirRal("RAL 6005", "RAL 6005\u00A0Verde musgo", "#0A381F");
            AfegirRal("RAL 6006", "RAL 6006\u00A0Oliva grisáceo", "#292B24");
            AfegirRal("RAL 6007", "RAL 6007\u00A0Verde botella", "#1C2617");
            AfegirRal("RAL 6008", "RAL 6008\u00A0Verde parduzco", "#21211A");
            AfegirRal("RAL 6009", "RAL 6009\u00A0Verde abeto", "#17291C");
            AfegirRal("RAL 6010", "RAL 6010\u00A0Verde hierba", "#366926");
            AfegirRal("RAL 6011", "RAL 6011\u00A0Verde reseda", "#5E7D4F");
            AfegirRal("RAL 6012", "RAL 6012\u00A0Verde negruzco", "#1F2E2B");
            AfegirRal("RAL 6013", "RAL 6013\u00A0Verde cana", "#75734F");
            AfegirRal("RAL 6014", "RAL 6014\u00A0Amarillo oliva", "#333026");
            AfegirRal("RAL 6015", "RAL 6015\u00A0Oliva negruzco", "#292B26");
            AfegirRal("RAL 6016", "RAL 6016\u00A0Verde turquesa", "#0F7033");
            AfegirRal("RAL 6017", "RAL 6017\u00A0Verde mayo", "#408236");
            AfegirRal("RAL 6018", "RAL 6018\u00A0Verde amarillento", "#4FA833");
            AfegirRal("RAL 6019", "RAL 6019\u00A0Verde blanquecino", "#BFE3BA");
            AfegirRal("RAL 6020", "RAL 6020\u00A0Verde cromo", "#263829");
            AfegirRal("RAL 6021", "RAL 6021 Verde pálido", "#85A67A");
            AfegirRal("RAL 6022", "RAL 6022\u00A0Oliva parduzco", "#2B261C");
            AfegirRal("RAL 6024", "RAL 6024\u00A0Verde tráfico", "#249140");
            AfegirRal("RAL 6025", "RAL 6025\u00A0Verde helecho", "#4A6E33");
            AfegirRal("RAL 6026", "RAL 6026 Verde ópalo", "#0A5C33");
            AfegirRal("RAL 6027", "RAL 6027\u00A0Verde luminoso", "#7DCCBD");
            AfegirRal("RAL 6028", "RAL 6028\u00A0Verde pino", "#264A33");
            AfegirRal("RAL 6029", "RAL 6029\u00A0Verde menta", "#127826");
            AfegirRal("RAL 6032", "RAL 6032\u00A0Verde señales", "#298A40");
            AfegirRal("RAL 6033", "RAL 6033\u00A0Turquesa menta", "#428C78");
            AfegirRal("RAL 6034", "RAL 6034\u00A0Turquesa pastel", "#7DBDB5");
        }

        /// <summary>
        /// Same pattern for the 7000 group, which is the longest list here.
        /// </summary>
        private void Rals7000()
        {
            ListRals.Items.Clear();
            AfegirRal("RAL 7000", "RAL 7000\u00A0Gris ardilla", "#78858B");
            AfegirRal("RAL 7001", "RAL 7001\u00A0Gris plata", "#8794A6");
            AfegirRal("RAL 7002", "RAL 7002\u00A0Gris oliva", "#7A7561");
            AfegirRal("RAL 7003", "RAL 7003\u00A0Gris musgo", "#707061"); 
            AfegirRal("RAL 7004", "RAL 7004\u00A0Gris señales", "#9C9CA6"); 
            AfegirRal("RAL 7005", "RAL 7005\u00A0Gris ratón", "#616969"); 
            AfegirRal("RAL 7006", "RAL 7006\u00A0Gris beige", "#6B6157"); 
            AfegirRal("RAL 7008", "RAL 7008\u00A0Gris caqui", "#695438"); 
            AfegirRal("RAL 7009", "RAL 7009\u00A0Gris verdoso", "#4D524A"); 
            AfegirRal("RAL 7010", "RAL 7010\u00A0Gris lona", "#4A4F4A");
            AfegirRal("RAL 7011", "RAL 7011\u00A0Gris hierro", "#404A54");
            AfegirRal("RAL 7012", "RAL 7012\u00A0Gris basalto", "#4A5459");
            AfegirRal("RAL 7013", "RAL 7013\u00A0Gris parduzco", "#474238");
            AfegirRal("RAL 7015", "RAL 7015\u00A0Gris pizarra", "#3D4252");
            AfegirRal("RAL 7016", "RAL 7016\u00A0Gris antracita", "#262E38");
            AfegirRal("RAL 7021", "RAL 7021\u00A0Gris negruzco", "#1A2129");
            AfegirRal("RAL 7022", "RAL 7022\u00A0Gris sombra", "#3D3D3B");
            AfegirRal("RAL 7023", "RAL 7023\u00A0Gris hormigón", "#7A7D75");
            AfegirRal("RAL 7024", "RAL 7024\u00A0Gris grafito", "#303845");
            AfegirRal("RAL 7026", "RAL 7026\u00A0Gris granito", "#263338");
            AfegirRal("RAL 7030", "RAL 7030\u00A0Gris piedra", "#918F87");
            AfegirRal("RAL 7031", "RAL 7031 Gris azulado", "#4D5C6B");
            AfegirRal("RAL 7032", "RAL 7032\u00A0Gris guijarro", "#BDBAAB");
            AfegirRal("RAL 7033", "RAL 7033\u00A0Gris cemento", "#7A8275");
            AfegirRal("RAL 7034", "RAL 7034\u00A0Gris amarillento", "#8F8770");
            AfegirRal("RAL 7035", "RAL 7035 Gris luminoso", "#D4D9DB");
            AfegirRal("RAL 7036", "RAL 7036\u00A0Gris platino", "#9E969C");
            AfegirRal("RAL 7037", "RAL 7037\u00A0Gris polvo", "#7A7D80");
            AfegirRal("RAL 7038", "RAL 7038\u00A0Gris ágata", "#BABDBA");
            AfegirRal("RAL 7039", "RAL 7039\u00A0Gris cuarzo", "#615E59");
            AfegirRal("RAL 7040", "RAL 7040\u00A0Gris ventana", "#9EA3B0");
            AfegirRal("RAL 7042", "RAL 7042\u00A0Gris tráfico A", "#8F9699");
            AfegirRal("RAL 7043", "RAL 7043\u00A0Gris tráfico B", "#404545");
            AfegirRal("RAL 7044", "RAL 7044\u00A0Gris seda", "#C2BFB8");
            AfegirRal("RAL 7045", "RAL 7045\u00A0Gris tele 1", "#8F949E");
            AfegirRal("RAL 7046", "RAL 7046\u00A0Gris tele 2", "#78828C");
            AfegirRal("RAL 7047", "RAL 7047\u00A0Gris tele 3", "#D9D6DB");
        }

        /// <summary>
        /// Same pattern for the 8000 group.
        /// </summary>
        private void Rals8000()
        {
            ListRals.Items.Clear();

            AfegirRal("RAL 8000", "RAL 8000\u00A0Pardo verdoso", "#7D5C38"); 
            AfegirRal("RAL 8001", "RAL 8001\u00A0Marrón ocre", "#91522E"); 
            AfegirRal("RAL 8002", "RAL 8002\u00A0Marrón señales", "#6E3B30"); 
            AfegirRal("RAL 8003", "RAL 8003\u00A0Marrón arcilla", "#733B24"); 
            AfegirRal("RAL 8004", "RAL 8004\u00A0Marrón cobre", "#85382B"); 
            AfegirRal("RAL 8007", "RAL 8007\u00A0Marrón corzo", "#5E331F"); 
            AfegirRal("RAL 8008", "RAL 8008\u00A0Pardo oliva", "#633D24"); 
            AfegirRal("RAL 8011", "RAL 8011\u00A0Marrón nuez", "#47261C"); 
            AfegirRal("RAL 8012", "RAL 8012\u00A0Marrón rojo", "#541F1F"); 
            AfegirRal("RAL 8014", "RAL 8014\u00A0Sepia", "#38261C"); 
            AfegirRal("RAL 8015", "RAL 8015 Marrón", "#4D1F1C"); 
            AfegirRal("RAL 8016", "RAL 8016\u00A0Caoba", "#3D1F1C"); 
            AfegirRal("RAL 8017", "RAL 8017\u00A0Chocolate", "#2E1C1C"); 
            AfegirRal("RAL 8019", "RAL 8019\u00A0Marrón grisáceo", "#2B2629"); 
            AfegirRal("RAL 8022", "RAL 8022\u00A0Marrón negruzco", "#0D080D"); 
            AfegirRal("RAL 8023", "RAL 8023\u00A0Marrón anaranjado", "#9C4529"); 
            AfegirRal("RAL 8024", "RAL 8024\u00A0Marrón beige", "#6E4030"); 
            AfegirRal("RAL 8025", "RAL 8025\u00A0Marrón pálido", "#664A3D"); 
            AfegirRal("RAL 8028", "RAL 8028\u00A0Marrón tierra", "#402E21");
        }

        /// <summary>
        /// Same pattern for the 9000 group; its first entry is 9001.
        /// </summary>
        private void Rals9000()
        {
            ListRals.Items.Clear();

            AfegirRal("RAL 9001", "RAL 9001\u00A0Blanco crema", "#FFFCF0"); 
            AfegirRal("RAL 9002", "RAL 9002\u00A0Blanco grisáceo", "#F0EDE6"); 
            AfegirRal("RAL 9003", "RAL 9003\u00A0Blanco señales", "#FFFFFF"); 
            AfegirRal("RAL 9004", "RAL 9004\u00A0Negro señales", "#1C1C21"); 
            AfegirRal("RAL 9005", "RAL 9005\u00A0Negro intenso", "#03050A"); 
            AfegirRal("RAL 9006", "RAL 9006\u00A0Aluminio gris claro", "#A6ABB5"); 
            AfegirRal("RAL 9007", "RAL 9007\u00A0Aluminio gris", "#7D7A78"); 
            AfegirRal("RAL 9010", "RAL 9010\u00A0Blanco puro", "#FAFFFF"); 
            AfegirRal("RAL 9011", "RAL 9011\u00A0Negro grafito", "#0D121A"); 
            AfegirRal("RAL 9016", "RAL 9016\u00A0Blanco tráfico", "#FCFFFF"); 
            AfegirRal("RAL 9017", "RAL 9017\u00A0Negro tráfico", "#14171C"); 
            AfegirRal("RAL 9018", "RAL 9018\u00A0Blanco papiro", "#DBE3DE");
        }

        /// <summary>
        /// Builds one list item whose content is a horizontal StackPanel holding, in this order: a
        /// 100 by 30 Canvas filled with the Hex color, a 200-wide TextBlock with the code, and a
        /// 200-wide TextBlock with the description. ListRals_SelectionChanged reads these back by
        /// index 0, 1 and 2, so adding, removing or reordering children would break it.
        /// </summary>
        private void AfegirRal(string Color, string Descripcio, string Hex)
        {
            ListBoxItem ListRALItem = new ListBoxItem();
            ListRALItem.FontFamily = new FontFamily("Arial");
            ListRALItem.FontSize = 12;

            StackPanel RAL = new StackPanel();
            RAL.Orientation = Orientation.Horizontal;
            RAL.VerticalAlignment = VerticalAlignment.Center;

            BrushConverter brushConverter = new BrushConverter();
            // This fixed brush is used as the text foreground of both TextBlocks.
            Brush BackgroundList = (Brush)brushConverter.ConvertFrom("#FFDAE1EA");

            BrushConverter brushConverter2 = new BrushConverter();
            // BrushConverter turns a string such as "#D6C794" into an opaque solid brush; a
            // malformed string makes the conversion throw.
            Brush ColorSample = (Brush)brushConverter2.ConvertFrom(Hex);

            Canvas RectColor = new Canvas();
            RectColor.Margin = new Thickness(2);
            RectColor.Height = 30;
            RectColor.Width = 100;
            RectColor.Background = ColorSample;

            RAL.Children.Add(RectColor);

            TextBlock txtRAL = new TextBlock();
            txtRAL.Margin = new Thickness(2);
            txtRAL.Width = 200;
            txtRAL.Text = Color;
            txtRAL.VerticalAlignment = VerticalAlignment.Center;
            txtRAL.Foreground = BackgroundList;

            TextBlock txtDescRAL = new TextBlock();
            txtDescRAL.Width = 200;
            txtDescRAL.Margin = new Thickness(2);
            txtDescRAL.Text = Descripcio;
            txtDescRAL.VerticalAlignment = VerticalAlignment.Center;
            txtDescRAL.Foreground = BackgroundList;

            RAL.Children.Add(txtRAL);
            RAL.Children.Add(txtDescRAL);
            ListRALItem.Content = RAL;
            ListRals.Items.Add(ListRALItem);
        }

        #region "Dispose"

        /// <summary>
        /// Runs the full release in Dispose(true), then forces a garbage collection, which blocks
        /// the calling thread while it runs.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.Collect();
        }

        /// <summary>
        /// The first call with disposing true disposes the manager and removes the three button
        /// click handlers. Removing a new delegate for the same method and target matches the one
        /// that was attached. It then clears the text bindings on the description, name and RGB
        /// boxes.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (_gestorColors != null)
                        _gestorColors.Dispose();

                    this.BtAfegir.Click -= new RoutedEventHandler(this.BtAfegir_Click);
                    this.BtEliminar.Click -= new RoutedEventHandler(this.BtEliminar_Click);
                    this.BtSortir.Click -= new RoutedEventHandler(this.BtSortir_Click);

                    System.Windows.Data.BindingOperations.ClearBinding(this.TxtDescripcio, System.Windows.Controls.TextBox.TextProperty);
                    System.Windows.Data.BindingOperations.ClearBinding(this.TxtNom, System.Windows.Controls.TextBox.TextProperty);
                    System.Windows.Data.BindingOperations.ClearBinding(this.TxtRGB, System.Windows.Controls.TextBox.TextProperty);
                }
            }
            // Set outside the inner checks, so a call with disposing false also counts and later
            // calls do nothing.
            disposed = true;
        }

        #endregion
    }
}
