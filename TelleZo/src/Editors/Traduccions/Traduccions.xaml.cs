/*
 * Lets the user translate descriptive texts into a chosen language for four kinds of records:
 * articles, series, colors and company document texts. The user picks a language, then a table,
 * then a field. Choosing a table rebuilds the grid columns and the field list. Choosing a field
 * loads the source rows, left-joined with their existing translations, into plain row objects
 * shown in a Telerik grid. When a row edit ends, that row is flagged as modified, and the Save
 * button writes only flagged rows back through one shared translation manager, which creates,
 * updates or deletes translation records before persisting. The fields _idioma, _taula and _camp
 * carry the current selection between handlers and drive every dispatch.
 */
namespace TelleZo.Editors.Traduccions
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using System.Windows.Input;
    using System.Windows.Media;
    using Sys.CoreGestor.BLL.Traduccions;
    using Sys.CoreGestor.DAL.Traduccions;
    using Sys.CoreGestor.Resources;
    using Telerik.Windows.Controls;
    using Sys.CoreGestor.BLL.Idiomes;

    public partial class Traduccions : Window
    {
        /// <summary>
        /// One translation manager is used for every load and save. Its DataSet holds both the
        /// source rows and the Traduccions rows that the Save methods edit, so loads and saves must
        /// run against this same instance.
        /// </summary>
        Sys.CoreGestor.BLL.Traduccions.Traduccions _gestorTraduccions = new Sys.CoreGestor.BLL.Traduccions.Traduccions();
        /// <summary>
        /// Set to true by the accept button and to false by the cancel button, just before the
        /// window closes.
        /// </summary>
        bool _formResult = false;
        /// <summary>
        /// IETF language tag taken from the language combo's SelectedValue. It is empty until a
        /// language is chosen and is passed unchanged to every fill, search and create call.
        /// </summary>
        string _idioma = "";
        /// <summary>
        /// Selected table name, compared with the Idiomas resource strings to choose the columns,
        /// loader and saver. It stays empty until a table is chosen, which the language handler
        /// checks through its length.
        /// </summary>
        string _taula = "";
        /// <summary>
        /// Selected field name. Null or empty means no field is chosen, so nothing is loaded; only
        /// the company-texts table branches on its actual value.
        /// </summary>
        string _camp = "";

        /// <summary>
        /// Fills the language and table combos. The grid stays empty until both a table and a field
        /// are chosen.
        /// </summary>
        public Traduccions()
        {
            InitializeComponent();

            // The Idioma object is disposed as soon as its list is read. The combo shows each
            // DisplayName but yields IetfLanguageTag as its SelectedValue, and that value becomes
            // _idioma.
            using (Idioma o = new Idioma())
            {
                CmbIdioma.ItemsSource = o.getIdiomesList();
                CmbIdioma.DisplayMemberPath = "DisplayName";
                CmbIdioma.SelectedValuePath = "IetfLanguageTag";
            }

            // The table list comes from a static call, so it does not depend on _gestorTraduccions
            // or on any loaded data.
            CmbTaula.ItemsSource = Sys.CoreGestor.BLL.Traduccions.Traduccions.getListTaules();
        }

        #region Privat

        /// <summary>
        /// Builds the article layout: a hidden read-only Id, a read-only reference and description,
        /// an editable translation, and a hidden Modified check column. The star widths 100, 200
        /// and 200 split the visible width 1:2:2, so 500 pixels become 100, 200 and 200.
        /// </summary>
        private void InitColumnsArticle()
        {
            // Clearing first and turning auto-generation off keeps out columns left from a
            // previous table and columns generated from the row class's own properties.
            RadGridTraduccions.Columns.Clear();
            RadGridTraduccions.AutoGenerateColumns = false;

            // The Id column is present but hidden and read-only, so the key travels with the row
            // without being shown or edited.
            GridViewDataColumn gvdcColumna0 = new GridViewDataColumn();
            gvdcColumna0.Header = "Id";
            gvdcColumna0.UniqueName = "Id";
            gvdcColumna0.SetBinding(TextBox.TextProperty, new Binding("[Id]"));
            gvdcColumna0.IsReadOnly = true;
            gvdcColumna0.IsVisible = false;

            // Articles show their reference in this position, where the other three tables show a
            // name bound to Nom.
            GridViewDataColumn gvdcColumna1 = new GridViewDataColumn();
            gvdcColumna1.Header = Idiomas.Traducciones_Columna_Referencia;
            gvdcColumna1.UniqueName = "Referencia";
            gvdcColumna1.Width = new GridViewLength(100, GridViewLengthUnitType.Star);
            gvdcColumna1.SetBinding(TextBox.TextProperty, new Binding("[Referencia]"));
            gvdcColumna1.IsReadOnly = true;

            GridViewDataColumn gvdcColumna2 = new GridViewDataColumn();
            gvdcColumna2.Header = Idiomas.Traducciones_Columna_Descripcion;
            gvdcColumna2.UniqueName = "Descripcio";
            gvdcColumna2.Width = new GridViewLength(200, GridViewLengthUnitType.Star);
            gvdcColumna2.SetBinding(TextBox.TextProperty, new Binding("[Descripcio]"));
            gvdcColumna2.IsReadOnly = true;

            // This is the only column without IsReadOnly, so the translation is the only cell a
            // user can change. Its header comes from a different resource class than the other
            // headers.
            GridViewDataColumn gvdcColumna3 = new GridViewDataColumn();
            gvdcColumna3.Header = TelleZo.Resources.idiomas.idiomas.descripcion_presupuesto;
            gvdcColumna3.UniqueName = "Traduccio";
            gvdcColumna3.Width = new GridViewLength(200, GridViewLengthUnitType.Star);
            gvdcColumna3.SetBinding(TextBox.TextProperty, new Binding("[Traduccio]"));

            // Kept hidden. The save methods read the Modified property of the row objects
            // directly, not this column.
            GridViewCheckBoxColumn gvccColumna0 = new GridViewCheckBoxColumn();
            gvccColumna0.Header = "Modified";
            gvccColumna0.UniqueName = "Modified";
            gvccColumna0.SetBinding(TextBox.TextProperty, new Binding("[Modified]"));
            gvccColumna0.IsVisible = false;


            RadGridTraduccions.Columns.Add(gvdcColumna0);
            RadGridTraduccions.Columns.Add(gvdcColumna1);
            RadGridTraduccions.Columns.Add(gvdcColumna2);
            RadGridTraduccions.Columns.Add(gvdcColumna3);
            RadGridTraduccions.Columns.Add(gvccColumna0);
        }

        /// <summary>
        /// Same layout as the article grid, except that the second column shows the series name
        /// bound to Nom.
        /// </summary>
        private void InitColumnsSeries()
        {
            RadGridTraduccions.Columns.Clear();
            RadGridTraduccions.AutoGenerateColumns = false;

            GridViewDataColumn gvdcColumna0 = new GridViewDataColumn();
            gvdcColumna0.Header = "Id";
            gvdcColumna0.UniqueName = "Id";
            gvdcColumna0.SetBinding(TextBox.TextProperty, new Binding("[Id]"));
            gvdcColumna0.IsReadOnly = true;
            gvdcColumna0.IsVisible = false;

            GridViewDataColumn gvdcColumna1 = new GridViewDataColumn();
            gvdcColumna1.Header = Idiomas.Traducciones_Columna_Nombre;
            gvdcColumna1.UniqueName = "Nom";
            gvdcColumna1.Width = new GridViewLength(100, GridViewLengthUnitType.Star);
            gvdcColumna1.SetBinding(TextBox.TextProperty, new Binding("[Nom]"));
            gvdcColumna1.IsReadOnly = true;

            GridViewDataColumn gvdcColumna2 = new GridViewDataColumn();
            gvdcColumna2.Header = Idiomas.Traducciones_Columna_Descripcion;
            gvdcColumna2.UniqueName = "Descripcio";
            gvdcColumna2.Width = new GridViewLength(200, GridViewLengthUnitType.Star);
            gvdcColumna2.SetBinding(TextBox.TextProperty, new Binding("[Descripcio]"));
            gvdcColumna2.IsReadOnly = true;

            GridViewDataColumn gvdcColumna3 = new GridViewDataColumn();
            gvdcColumna3.Header = TelleZo.Resources.idiomas.idiomas.descripcion_presupuesto;
            gvdcColumna3.UniqueName = "Traduccio";
            gvdcColumna3.Width = new GridViewLength(200, GridViewLengthUnitType.Star);
            gvdcColumna3.SetBinding(TextBox.TextProperty, new Binding("[Traduccio]"));

            GridViewCheckBoxColumn gvccColumna0 = new GridViewCheckBoxColumn();
            gvccColumna0.Header = "Modified";
            gvccColumna0.UniqueName = "Modified";
            gvccColumna0.SetBinding(TextBox.TextProperty, new Binding("[Modified]"));
            gvccColumna0.IsVisible = false;


            RadGridTraduccions.Columns.Add(gvdcColumna0);
            RadGridTraduccions.Columns.Add(gvdcColumna1);
            RadGridTraduccions.Columns.Add(gvdcColumna2);
            RadGridTraduccions.Columns.Add(gvdcColumna3);
            RadGridTraduccions.Columns.Add(gvccColumna0);
        }

        /// <summary>
        /// Same layout as the series grid, used for colors. The Color row class exposes the same
        /// Id, Nom, Descripcio, Traduccio and Modified members.
        /// </summary>
        private void InitColumnsColors()
        {
            RadGridTraduccions.Columns.Clear();
            RadGridTraduccions.AutoGenerateColumns = false;

            GridViewDataColumn gvdcColumna0 = new GridViewDataColumn();
            gvdcColumna0.Header = "Id";
            gvdcColumna0.UniqueName = "Id";
            gvdcColumna0.SetBinding(TextBox.TextProperty, new Binding("[Id]"));
            gvdcColumna0.IsReadOnly = true;
            gvdcColumna0.IsVisible = false;

            GridViewDataColumn gvdcColumna1 = new GridViewDataColumn();
            gvdcColumna1.Header = Idiomas.Traducciones_Columna_Nombre;
            gvdcColumna1.UniqueName = "Nom";
            gvdcColumna1.Width = new GridViewLength(100, GridViewLengthUnitType.Star);
            gvdcColumna1.SetBinding(TextBox.TextProperty, new Binding("[Nom]"));
            gvdcColumna1.IsReadOnly = true;

            GridViewDataColumn gvdcColumna2 = new GridViewDataColumn();
            gvdcColumna2.Header = Idiomas.Traducciones_Columna_Descripcion;
            gvdcColumna2.UniqueName = "Descripcio";
            gvdcColumna2.Width = new GridViewLength(200, GridViewLengthUnitType.Star);
            gvdcColumna2.SetBinding(TextBox.TextProperty, new Binding("[Descripcio]"));
            gvdcColumna2.IsReadOnly = true;

            GridViewDataColumn gvdcColumna3 = new GridViewDataColumn();
            gvdcColumna3.Header = TelleZo.Resources.idiomas.idiomas.descripcion_presupuesto;
            gvdcColumna3.UniqueName = "Traduccio";
            gvdcColumna3.Width = new GridViewLength(200, GridViewLengthUnitType.Star);
            gvdcColumna3.SetBinding(TextBox.TextProperty, new Binding("[Traduccio]"));

            GridViewCheckBoxColumn gvccColumna0 = new GridViewCheckBoxColumn();
            gvccColumna0.Header = "Modified";
            gvccColumna0.UniqueName = "Modified";
            gvccColumna0.SetBinding(TextBox.TextProperty, new Binding("[Modified]"));
            gvccColumna0.IsVisible = false;


            RadGridTraduccions.Columns.Add(gvdcColumna0);
            RadGridTraduccions.Columns.Add(gvdcColumna1);
            RadGridTraduccions.Columns.Add(gvdcColumna2);
            RadGridTraduccions.Columns.Add(gvdcColumna3);
            RadGridTraduccions.Columns.Add(gvccColumna0);
        }

        /// <summary>
        /// Same layout as the series grid, for company texts. Here Nom holds the name of the text
        /// field being translated, such as TextPressupost, rather than a record name.
        /// </summary>
        private void InitColumnsTextosEmpresa()
        {
            RadGridTraduccions.Columns.Clear();
            RadGridTraduccions.AutoGenerateColumns = false;

            GridViewDataColumn gvdcColumna0 = new GridViewDataColumn();
            gvdcColumna0.Header = "Id";
            gvdcColumna0.UniqueName = "Id";
            gvdcColumna0.SetBinding(TextBox.TextProperty, new Binding("[Id]"));
            gvdcColumna0.IsReadOnly = true;
            gvdcColumna0.IsVisible = false;

            GridViewDataColumn gvdcColumna1 = new GridViewDataColumn();
            gvdcColumna1.Header = Idiomas.Traducciones_Columna_Nombre;
            gvdcColumna1.UniqueName = "Nom";
            gvdcColumna1.Width = new GridViewLength(100, GridViewLengthUnitType.Star);
            gvdcColumna1.SetBinding(TextBox.TextProperty, new Binding("[Nom]"));
            gvdcColumna1.IsReadOnly = true;

            GridViewDataColumn gvdcColumna2 = new GridViewDataColumn();
            gvdcColumna2.Header = Idiomas.Traducciones_Columna_Descripcion;
            gvdcColumna2.UniqueName = "Descripcio";
            gvdcColumna2.Width = new GridViewLength(200, GridViewLengthUnitType.Star);
            gvdcColumna2.SetBinding(TextBox.TextProperty, new Binding("[Descripcio]"));
            gvdcColumna2.IsReadOnly = true;

            GridViewDataColumn gvdcColumna3 = new GridViewDataColumn();
            gvdcColumna3.Header = TelleZo.Resources.idiomas.idiomas.descripcion_presupuesto;
            gvdcColumna3.UniqueName = "Traduccio";
            gvdcColumna3.Width = new GridViewLength(200, GridViewLengthUnitType.Star);
            gvdcColumna3.SetBinding(TextBox.TextProperty, new Binding("[Traduccio]"));

            GridViewCheckBoxColumn gvccColumna0 = new GridViewCheckBoxColumn();
            gvccColumna0.Header = "Modified";
            gvccColumna0.UniqueName = "Modified";
            gvccColumna0.SetBinding(TextBox.TextProperty, new Binding("[Modified]"));
            gvccColumna0.IsVisible = false;


            RadGridTraduccions.Columns.Add(gvdcColumna0);
            RadGridTraduccions.Columns.Add(gvdcColumna1);
            RadGridTraduccions.Columns.Add(gvdcColumna2);
            RadGridTraduccions.Columns.Add(gvdcColumna3);
            RadGridTraduccions.Columns.Add(gvccColumna0);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Lets the user move the window by dragging anywhere on it. DragMove must be called while
        /// the left mouse button is down, which this event ensures.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// Accept does not save anything itself; only the Save button writes translations before
        /// the window closes.
        /// </summary>
        private void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {
            _formResult = true;
            this.Close();
        }

        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {
            // Discards every DataSet change that has not been accepted, so uncommitted additions,
            // edits and deletions of translation rows are rolled back before closing.
            _gestorTraduccions.DataSet.RejectChanges();
            _formResult = false;
            this.Close();
        }

        /// <summary>
        /// Dispatches to the save method for the current table and, for company texts, for the
        /// current field. It then reports success or failure from that method's boolean result. If
        /// no table or field matches, nothing is saved and no message appears.
        /// </summary>
        private void BtSave_Click(object sender, RoutedEventArgs e)
        {
            if (_taula == Idiomas.Traducciones_Articulos)
            {
                if (!SaveArticles())
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_traducciones_no_guardadas, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK);
                else
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_traducciones_guardadas_correctamente, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK);
            }
            else if (_taula == Idiomas.Traducciones_Series)
            {
                if (!SaveSeries())
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_traducciones_no_guardadas, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK);
                else
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_traducciones_guardadas_correctamente, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK);
            }
            else if (_taula == Idiomas.Traducciones_Colores)
            {
                if (!SaveColors())
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_traducciones_no_guardadas, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK);
                else
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_traducciones_guardadas_correctamente, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK);
            }
            else if (_taula == Idiomas.Traducciones_TextosEmpresa)
            {
                // Company texts are stored per field, so the field choice picks which saver runs.
                // For example, _camp equal to Traducciones_TextoFactura calls SaveTextFactura,
                // which writes under field TextFactura.
                if (_camp == Idiomas.Traducciones_TextoPresupuesto)
                {
                    if (!SaveTextPressupost())
                        MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_traducciones_no_guardadas, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK);
                    else
                        MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_traducciones_guardadas_correctamente, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK);
                }
                else if (_camp == Idiomas.Traducciones_TextoPedido)
                {
                    if (!SaveTextPedido())
                        MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_traducciones_no_guardadas, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK);
                    else
                        MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_traducciones_guardadas_correctamente, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK);
                }
                else if (_camp == Idiomas.Traducciones_TextoAlbaran)
                {
                    if (!SaveTextAlbara())
                        MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_traducciones_no_guardadas, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK);
                    else
                        MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_traducciones_guardadas_correctamente, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK);
                }
                else if (_camp == Idiomas.Traducciones_TextoFactura)
                {
                    if (!SaveTextFactura())
                        MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_traducciones_no_guardadas, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK);
                    else
                        MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_traducciones_guardadas_correctamente, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK);
                }
                else if (_camp == Idiomas.Traducciones_TextoDocumentos)
                {
                    if (!SaveTextDocument())
                        MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_traducciones_no_guardadas, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK);
                    else
                        MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_traducciones_guardadas_correctamente, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK);
                }
            }
        }

        /// <summary>
        /// Stores the new language and reloads the grid only when a table and a field are already
        /// chosen, so the translations shown match the language that saves will use.
        /// </summary>
        private void CmbIdioma_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectedValue is the IETF tag because of the SelectedValuePath set in the
            // constructor.
            _idioma = (string)CmbIdioma.SelectedValue;

            // _taula starts as an empty string, so its Length check is valid before any table is
            // chosen. The field check uses the field stored by the last CampChanged.
            if (_taula.Length > 0 && !string.IsNullOrEmpty(_camp))
                CampChanged();
        }

        /// <summary>
        /// Switching tables drops the grid contents, rebuilds the columns for the new table and
        /// replaces the field list.
        /// </summary>
        private void CmbTaula_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _taula = (string)CmbTaula.SelectedValue;

            // The items source is detached before Items.Clear, so the clear acts on an unbound
            // grid.
            RadGridTraduccions.Columns.Clear();
            RadGridTraduccions.ItemsSource = null;
            RadGridTraduccions.Items.Clear();

            // An unknown table name leaves the grid without columns, while the field list below is
            // still refreshed.
            if (_taula == Idiomas.Traducciones_Articulos)
                InitColumnsArticle();
            else if (_taula == Idiomas.Traducciones_Series)
                InitColumnsSeries();
            else if (_taula == Idiomas.Traducciones_Colores)
                InitColumnsColors();
            else if (_taula == Idiomas.Traducciones_TextosEmpresa)
                InitColumnsTextosEmpresa();

            // Resetting the field selection to null makes CampChanged see no field, so the grid
            // stays empty until a field for the new table is picked.
            CmbCamp.ItemsSource = Sys.CoreGestor.BLL.Traduccions.Traduccions.getListCamps(_taula);
            CmbCamp.SelectedItem = null;
        }

        /// <summary>
        /// Also runs when the table handler replaces or resets the field list; CampChanged ignores
        /// a null selection.
        /// </summary>
        private void CmbCamp_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            CampChanged();
        }

        /// <summary>
        /// Marks the edited row as modified so the next save includes it. The cast must match the
        /// row class that the current table's loader put into the grid, for example Article for the
        /// articles table. The selected row is the one treated as edited.
        /// </summary>
        private void RadGridTraduccions_RowEditEnded(object sender, GridViewRowEditEndedEventArgs e)
        {
            if (_taula == Idiomas.Traducciones_Articulos)
                ((Article)RadGridTraduccions.SelectedItem).Modified = true;
            else if (_taula == Idiomas.Traducciones_Series)
                ((Serie)RadGridTraduccions.SelectedItem).Modified = true;
            else if (_taula == Idiomas.Traducciones_Colores)
                ((Color)RadGridTraduccions.SelectedItem).Modified = true;
            else if (_taula == Idiomas.Traducciones_TextosEmpresa)
                ((Text)RadGridTraduccions.SelectedItem).Modified = true;
        }

        #endregion

        #region Classes

        /// <summary>
        /// Grid row for an article. Id is the article key, matched against Id_Element in
        /// translation records. Descripcio is the source text shown for reference, Traduccio is the
        /// editable translation, and Modified is set by RowEditEnded.
        /// </summary>
        class Article
        {
            private long _id;
            public long Id
            {
                get { return _id; }
                set { _id = value; }
            }

            private string _referencia;
            public string Referencia
            {
                get { return _referencia; }
                set { _referencia = value; }
            }

            private string _descripcio;
            public string Descripcio
            {
                get { return _descripcio; }
                set { _descripcio = value; }
            }

            private string _traduccio;
            public string Traduccio
            {
                get { return _traduccio; }
                set { _traduccio = value; }
            }

            /// <summary>
            /// Starts false for every loaded row, so a save writes nothing for a row until an edit
            /// on it has ended.
            /// </summary>
            private bool _modified = false;
            public bool Modified
            {
                get { return _modified; }
                set { _modified = value; }
            }

            /// <summary>
            /// The loader has already replaced a null source description or a missing translation
            /// with an empty string before this is called.
            /// </summary>
            public Article(long id, string referencia, string descripcio, string traduccio)
            {
                _id = id;
                _referencia = referencia;
                _descripcio = descripcio;
                _traduccio = traduccio;

            }
        }

        /// <summary>
        /// Grid row for a series; each member plays the same role as in Article, except that Nom
        /// takes the place of Referencia.
        /// </summary>
        class Serie
        {
            private long _id;
            public long Id
            {
                get { return _id; }
                set { _id = value; }
            }

            private string _nom;
            public string Nom
            {
                get { return _nom; }
                set { _nom = value; }
            }

            private string _descripcio;
            public string Descripcio
            {
                get { return _descripcio; }
                set { _descripcio = value; }
            }

            private string _traduccio;
            public string Traduccio
            {
                get { return _traduccio; }
                set { _traduccio = value; }
            }

            private bool _modified = false;
            public bool Modified
            {
                get { return _modified; }
                set { _modified = value; }
            }

            public Serie(long id, string nom, string descripcio, string traduccio)
            {
                _id = id;
                _nom = nom;
                _descripcio = descripcio;
                _traduccio = traduccio;

            }
        }

        /// <summary>
        /// Grid row for a color, shaped like Serie. Inside this window the nested name Color takes
        /// precedence over System.Windows.Media.Color, so the casts in RowEditEnded and SaveColors
        /// refer to this class.
        /// </summary>
        class Color
        {
            private long _id;
            public long Id
            {
                get { return _id; }
                set { _id = value; }
            }

            private string _nom;
            public string Nom
            {
                get { return _nom; }
                set { _nom = value; }
            }

            private string _descripcio;
            public string Descripcio
            {
                get { return _descripcio; }
                set { _descripcio = value; }
            }

            private string _traduccio;
            public string Traduccio
            {
                get { return _traduccio; }
                set { _traduccio = value; }
            }

            private bool _modified = false;
            public bool Modified
            {
                get { return _modified; }
                set { _modified = value; }
            }

            public Color(long id, string nom, string descripcio, string traduccio)
            {
                _id = id;
                _nom = nom;
                _descripcio = descripcio;
                _traduccio = traduccio;

            }
        }

        /// <summary>
        /// Grid row for one company's text field. Id is the company key, Nom is the field name and
        /// Descripcio is that company's text for the field.
        /// </summary>
        class Text
        {
            private long _id;
            public long Id
            {
                get { return _id; }
                set { _id = value; }
            }

            private string _nom;
            public string Nom
            {
                get { return _nom; }
                set { _nom = value; }
            }

            private string _descripcio;
            public string Descripcio
            {
                get { return _descripcio; }
                set { _descripcio = value; }
            }

            private string _traduccio;
            public string Traduccio
            {
                get { return _traduccio; }
                set { _traduccio = value; }
            }

            private bool _modified = false;
            public bool Modified
            {
                get { return _modified; }
                set { _modified = value; }
            }

            public Text(long id, string nom, string descripcio, string traduccio)
            {
                _id = id;
                _nom = nom;
                _descripcio = descripcio;
                _traduccio = traduccio;

            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Reads the field from the combo and calls the loader matching the current table and, for
        /// company texts, the field. A null field, as after a table change, loads nothing.
        /// </summary>
        private void CampChanged()
        {
            _camp = (string)CmbCamp.SelectedValue;

            // Branches only on the known table and field names; any other value leaves the grid as
            // it is.
            if (_camp != null)
            {
                if (_taula == Idiomas.Traducciones_Articulos)
                    LoadArticles();
                else if (_taula == Idiomas.Traducciones_Series)
                    LoadSeries();
                else if (_taula == Idiomas.Traducciones_Colores)
                    LoadColors();
                else if (_taula == Idiomas.Traducciones_TextosEmpresa)
                {
                    // Each company text field has its own loader, because the source column and
                    // the field name passed to the fill differ.
                    if (_camp == Idiomas.Traducciones_TextoPresupuesto)
                        LoadTextosEmpresaPresupuesto();
                    else if (_camp == Idiomas.Traducciones_TextoPedido)
                        LoadTextosEmpresaPedido();
                    else if (_camp == Idiomas.Traducciones_TextoAlbaran)
                        LoadTextosEmpresaAlbaran();
                    else if (_camp == Idiomas.Traducciones_TextoFactura)
                        LoadTextosEmpresaFactura();
                    else if (_camp == Idiomas.Traducciones_TextoDocumentos)
                        LoadTextosEmpresaDocument();
                }
            }
        }

        /// <summary>
        /// Refills the manager's DataSet for the current language, table Articles and field
        /// DescripcioPressupost. It then left-joins each article row with its translation on
        /// Id_Element. Articles without a translation still appear, with an empty Traduccio, and a
        /// null DescripcioPressupost shows as empty. For example, an article with Id 7 and no
        /// matching translation row yields Article(7, reference, description, "").
        /// </summary>
        private void LoadArticles()
        {
            _gestorTraduccions.fillByIdiomaTaulaCamp(_idioma, "Articles", "DescripcioPressupost");
            // The join keys only on Id_Element; the language, table and field appear only in the
            // fill call above, so that fill has to run first.
            var articulos = (from a in ((DSTraduccions)_gestorTraduccions.DataSet).Articles
                             join t in ((DSTraduccions)_gestorTraduccions.DataSet).Traduccions on a.Id_Article equals t.Id_Element into llista
                             from t in llista.DefaultIfEmpty()
                             select new Article(a.Id_Article, a.Referencia, (a.IsDescripcioPressupostNull()) ? "" : a.DescripcioPressupost, (t == null) ? "" : t.Traduccio)).ToArray();

            // ToArray has already copied the results, so the grid edits these Article objects and
            // not the DataSet rows. Edits reach the DataSet only through SaveArticles.
            RadGridTraduccions.ItemsSource = articulos;
        }

        /// <summary>
        /// Same pattern as LoadArticles, for table Series and field DescripcioPressupost, joining
        /// on Id_Serie.
        /// </summary>
        private void LoadSeries()
        {
            _gestorTraduccions.fillByIdiomaTaulaCamp(_idioma, "Series", "DescripcioPressupost");
            var series = (from s in ((DSTraduccions)_gestorTraduccions.DataSet).Series
                          join t in ((DSTraduccions)_gestorTraduccions.DataSet).Traduccions on s.Id_Serie equals t.Id_Element into llistaSeries
                          from t in llistaSeries.DefaultIfEmpty()
                          select new Serie(s.Id_Serie, s.Nom, (s.IsDescripcioPressupostNull()) ? "" : s.DescripcioPressupost, (t == null) ? "" : t.Traduccio)).ToArray();

            RadGridTraduccions.ItemsSource = series;
            
        }

        /// <summary>
        /// Same pattern for table Colors, but the field is Descripcio, matching each color's
        /// Descripcio column.
        /// </summary>
        private void LoadColors()
        {
            _gestorTraduccions.fillByIdiomaTaulaCamp(_idioma, "Colors", "Descripcio");
            var colores = (from c in ((DSTraduccions)_gestorTraduccions.DataSet).Colors
                           join t in ((DSTraduccions)_gestorTraduccions.DataSet).Traduccions on c.Id_Color equals t.Id_Element into llistaColors
                           from t in llistaColors.DefaultIfEmpty()
                           select new Color(c.Id_Color, c.Nom, (c.IsDescripcioNull()) ? "" : c.Descripcio, (t == null) ? "" : t.Traduccio)).ToArray();

            RadGridTraduccions.ItemsSource = colores;
        }

        /// <summary>
        /// Loads each row of EmpresesConf with its TextPressupost and the matching translation.
        /// Each row gets the literal field name as Nom, and SaveTextPressupost must use the same
        /// table and field strings.
        /// </summary>
        private void LoadTextosEmpresaPresupuesto()
        {
            _gestorTraduccions.fillByIdiomaTaulaCamp(_idioma, "Empresa", "TextPressupost");
            // EmpresesConf supplies both the company key and the source text, and Id_Empresa is
            // matched against Id_Element.
            var textosEmpresa = (from e in ((DSTraduccions)_gestorTraduccions.DataSet).EmpresesConf
                                 join t in ((DSTraduccions)_gestorTraduccions.DataSet).Traduccions on e.Id_Empresa equals t.Id_Element into llistaEmpresa
                                 from t in llistaEmpresa.DefaultIfEmpty()
                                 select new Text(e.Id_Empresa, "TextPressupost", (e.IsTextPressupostNull()) ? "" : e.TextPressupost, (t == null) ? "" : t.Traduccio)).ToArray();

            RadGridTraduccions.ItemsSource = textosEmpresa;
        }

        /// <summary>
        /// Same as the budget text loader, but for field TextComanda, which SaveTextPedido writes.
        /// </summary>
        private void LoadTextosEmpresaPedido()
        {
            _gestorTraduccions.fillByIdiomaTaulaCamp(_idioma, "Empresa", "TextComanda");
            var textosEmpresa = (from e in ((DSTraduccions)_gestorTraduccions.DataSet).EmpresesConf
                                 join t in ((DSTraduccions)_gestorTraduccions.DataSet).Traduccions on e.Id_Empresa equals t.Id_Element into llistaEmpresa
                                 from t in llistaEmpresa.DefaultIfEmpty()
                                 select new Text(e.Id_Empresa, "TextComanda", (e.IsTextComandaNull()) ? "" : e.TextComanda, (t == null) ? "" : t.Traduccio)).ToArray();

            RadGridTraduccions.ItemsSource = textosEmpresa;
        }

        /// <summary>
        /// Same loader pattern for field TextAlbara, which SaveTextAlbara writes.
        /// </summary>
        private void LoadTextosEmpresaAlbaran()
        {
            _gestorTraduccions.fillByIdiomaTaulaCamp(_idioma, "Empresa", "TextAlbara");
            var textosEmpresa = (from e in ((DSTraduccions)_gestorTraduccions.DataSet).EmpresesConf
                                 join t in ((DSTraduccions)_gestorTraduccions.DataSet).Traduccions on e.Id_Empresa equals t.Id_Element into llistaEmpresa
                                 from t in llistaEmpresa.DefaultIfEmpty()
                                 select new Text(e.Id_Empresa, "TextAlbara", (e.IsTextAlbaraNull()) ? "" : e.TextAlbara, (t == null) ? "" : t.Traduccio)).ToArray();

            RadGridTraduccions.ItemsSource = textosEmpresa;
        }

        /// <summary>
        /// Same loader pattern for field TextFactura, which SaveTextFactura writes.
        /// </summary>
        private void LoadTextosEmpresaFactura()
        {
            _gestorTraduccions.fillByIdiomaTaulaCamp(_idioma, "Empresa", "TextFactura");
            var textosEmpresa = (from e in ((DSTraduccions)_gestorTraduccions.DataSet).EmpresesConf
                                 join t in ((DSTraduccions)_gestorTraduccions.DataSet).Traduccions on e.Id_Empresa equals t.Id_Element into llistaEmpresa
                                 from t in llistaEmpresa.DefaultIfEmpty()
                                 select new Text(e.Id_Empresa, "TextFactura", (e.IsTextFacturaNull()) ? "" : e.TextFactura, (t == null) ? "" : t.Traduccio)).ToArray();

            RadGridTraduccions.ItemsSource = textosEmpresa;
        }

        /// <summary>
        /// Same loader pattern for field LOPD, reached through the documents choice and written by
        /// SaveTextDocument.
        /// </summary>
        private void LoadTextosEmpresaDocument()
        {
            _gestorTraduccions.fillByIdiomaTaulaCamp(_idioma, "Empresa", "LOPD");
            var textosEmpresa = (from e in ((DSTraduccions)_gestorTraduccions.DataSet).EmpresesConf
                                 join t in ((DSTraduccions)_gestorTraduccions.DataSet).Traduccions on e.Id_Empresa equals t.Id_Element into llistaEmpresa
                                 from t in llistaEmpresa.DefaultIfEmpty()
                                 select new Text(e.Id_Empresa, "LOPD", (e.IsLOPDNull()) ? "" : e.LOPD, (t == null) ? "" : t.Traduccio)).ToArray();

            RadGridTraduccions.ItemsSource = textosEmpresa;
        }

        /// <summary>
        /// Writes the flagged article rows into the manager's Traduccions table, then persists with
        /// Save and returns its result. A non-empty translation updates the existing record or
        /// creates a new one. An empty translation deletes the existing record, if there is one.
        /// </summary>
        private bool SaveArticles()
        {
            // The filtered rows are copied to an array before the loop, so the loop does not
            // enumerate the grid's items while the DataSet underneath changes.
            var rows = from rowArticle in RadGridTraduccions.Items.Cast<Article>().Where(rowArticle => rowArticle.Modified == true).ToArray()
                       select rowArticle;

            foreach (Article row in rows)
            {
                // Example: a row whose translation was cleared to "" takes the else branch and,
                // when a record exists, deletes it rather than storing an empty translation.
                if (row.Traduccio != "")
                {
                    // SearchTraduccio's result decides between create and update. On true, the
                    // update reads FilaTraduccio, so the search must run right before that lookup.
                    if (!_gestorTraduccions.SearchTraduccio(row.Id, _idioma, "Articles", "DescripcioPressupost", row.Traduccio))
                    {
                        _gestorTraduccions.CreateNewMainObject(row.Id, _idioma, "Articles", "DescripcioPressupost", row.Traduccio);
                    }
                    else
                    {
                        ((DSTraduccions)_gestorTraduccions.DataSet).Traduccions.FindById_Traduccio(_gestorTraduccions.FilaTraduccio.Id_Traduccio).Traduccio = row.Traduccio;
                    }
                }
                else
                {
                    // The delete path uses the same search and the same FilaTraduccio lookup; when
                    // no record exists, nothing happens for this row.
                    if (_gestorTraduccions.SearchTraduccio(row.Id, _idioma, "Articles", "DescripcioPressupost", row.Traduccio))
                    {
                        ((DSTraduccions)_gestorTraduccions.DataSet).Traduccions.FindById_Traduccio(_gestorTraduccions.FilaTraduccio.Id_Traduccio).Delete();
                    }
                }
            }

            // One Save call covers all rows. A false result makes BtSave_Click show the not-saved
            // message.
            return _gestorTraduccions.Save();
        }

        /// <summary>
        /// Same flow as SaveArticles, with table Series and field DescripcioPressupost; these
        /// strings match the ones in LoadSeries.
        /// </summary>
        private bool SaveSeries()
        {
            var rows = from rowArticle in RadGridTraduccions.Items.Cast<Serie>().Where(rowArticle => rowArticle.Modified == true).ToArray()
                       select rowArticle;

            foreach (Serie row in rows)
            {
                // An empty translation means removal and a non-empty one means create or update,
                // as in SaveArticles.
                if (row.Traduccio != "")
                {
                    if (!_gestorTraduccions.SearchTraduccio(row.Id, _idioma, "Series", "DescripcioPressupost", row.Traduccio))
                    {
                        _gestorTraduccions.CreateNewMainObject(row.Id, _idioma, "Series", "DescripcioPressupost", row.Traduccio);
                    }
                    else
                    {
                        ((DSTraduccions)_gestorTraduccions.DataSet).Traduccions.FindById_Traduccio(_gestorTraduccions.FilaTraduccio.Id_Traduccio).Traduccio = row.Traduccio;
                    }
                }
                else
                {
                    if (_gestorTraduccions.SearchTraduccio(row.Id, _idioma, "Series", "DescripcioPressupost", row.Traduccio))
                    {
                        ((DSTraduccions)_gestorTraduccions.DataSet).Traduccions.FindById_Traduccio(_gestorTraduccions.FilaTraduccio.Id_Traduccio).Delete();
                    }
                }
            }

            return _gestorTraduccions.Save();
        }

        /// <summary>
        /// Same flow with table Colors and field Descripcio, matching LoadColors.
        /// </summary>
        private bool SaveColors()
        {
            var rows = from rowArticle in RadGridTraduccions.Items.Cast<Color>().Where(rowArticle => rowArticle.Modified == true).ToArray()
                       select rowArticle;

            foreach (Color row in rows)
            {
                // The same empty-versus-non-empty rule decides between deleting and writing the
                // color's translation.
                if (row.Traduccio != "")
                {
                    if (!_gestorTraduccions.SearchTraduccio(row.Id, _idioma, "Colors", "Descripcio", row.Traduccio))
                    {
                        _gestorTraduccions.CreateNewMainObject(row.Id, _idioma, "Colors", "Descripcio", row.Traduccio);
                    }
                    else
                    {
                        ((DSTraduccions)_gestorTraduccions.DataSet).Traduccions.FindById_Traduccio(_gestorTraduccions.FilaTraduccio.Id_Traduccio).Traduccio = row.Traduccio;
                    }
                }
                else
                {
                    if (_gestorTraduccions.SearchTraduccio(row.Id, _idioma, "Colors", "Descripcio", row.Traduccio))
                    {
                        ((DSTraduccions)_gestorTraduccions.DataSet).Traduccions.FindById_Traduccio(_gestorTraduccions.FilaTraduccio.Id_Traduccio).Delete();
                    }
                }
            }
            return _gestorTraduccions.Save();
        }

        /// <summary>
        /// Same flow for company texts, under table Empresa and field TextPressupost; Id here is
        /// the company key.
        /// </summary>
        private bool SaveTextPressupost()
        {
            var rows = from rowEmpresa in RadGridTraduccions.Items.Cast<Text>().Where(rowEmpresa => rowEmpresa.Modified == true).ToArray()
                       select rowEmpresa;

            foreach (Text row in rows)
            {
                // A cleared company text removes its stored translation instead of saving an empty
                // one.
                if (row.Traduccio != "")
                {
                    if (!_gestorTraduccions.SearchTraduccio(row.Id, _idioma, "Empresa", "TextPressupost", row.Traduccio))
                    {
                        _gestorTraduccions.CreateNewMainObject(row.Id, _idioma, "Empresa", "TextPressupost", row.Traduccio);
                    }
                    else
                    {
                        ((DSTraduccions)_gestorTraduccions.DataSet).Traduccions.FindById_Traduccio(_gestorTraduccions.FilaTraduccio.Id_Traduccio).Traduccio = row.Traduccio;
                    }
                }
                else
                {
                    if (_gestorTraduccions.SearchTraduccio(row.Id, _idioma, "Empresa", "TextPressupost", row.Traduccio))
                    {
                        ((DSTraduccions)_gestorTraduccions.DataSet).Traduccions.FindById_Traduccio(_gestorTraduccions.FilaTraduccio.Id_Traduccio).Delete();
                    }
                }
            }
            return _gestorTraduccions.Save();
        }

        /// <summary>
        /// Same flow with field TextComanda, matching LoadTextosEmpresaPedido.
        /// </summary>
        private bool SaveTextPedido()
        {
            var rows = from rowEmpresa in RadGridTraduccions.Items.Cast<Text>().Where(rowEmpresa => rowEmpresa.Modified == true).ToArray()
                       select rowEmpresa;

            foreach (Text row in rows)
            {
                if (row.Traduccio != "")
                {
                    if (!_gestorTraduccions.SearchTraduccio(row.Id, _idioma, "Empresa", "TextComanda", row.Traduccio))
                    {
                        _gestorTraduccions.CreateNewMainObject(row.Id, _idioma, "Empresa", "TextComanda", row.Traduccio);
                    }
                    else
                    {
                        ((DSTraduccions)_gestorTraduccions.DataSet).Traduccions.FindById_Traduccio(_gestorTraduccions.FilaTraduccio.Id_Traduccio).Traduccio = row.Traduccio;
                    }
                }
                else
                {
                    if (_gestorTraduccions.SearchTraduccio(row.Id, _idioma, "Empresa", "TextComanda", row.Traduccio))
                    {
                        ((DSTraduccions)_gestorTraduccions.DataSet).Traduccions.FindById_Traduccio(_gestorTraduccions.FilaTraduccio.Id_Traduccio).Delete();
                    }
                }
            }
            return _gestorTraduccions.Save();
        }

        /// <summary>
        /// Same flow with field TextAlbara, matching LoadTextosEmpresaAlbaran.
        /// </summary>
        private bool SaveTextAlbara()
        {
            var rows = from rowEmpresa in RadGridTraduccions.Items.Cast<Text>().Where(rowEmpresa => rowEmpresa.Modified == true).ToArray()
                       select rowEmpresa;

            foreach (Text row in rows)
            {
                if (row.Traduccio != "")
                {
                    if (!_gestorTraduccions.SearchTraduccio(row.Id, _idioma, "Empresa", "TextAlbara", row.Traduccio))
                    {
                        _gestorTraduccions.CreateNewMainObject(row.Id, _idioma, "Empresa", "TextAlbara", row.Traduccio);
                    }
                    else
                    {
                        ((DSTraduccions)_gestorTraduccions.DataSet).Traduccions.FindById_Traduccio(_gestorTraduccions.FilaTraduccio.Id_Traduccio).Traduccio = row.Traduccio;
                    }
                }
                else
                {
                    if (_gestorTraduccions.SearchTraduccio(row.Id, _idioma, "Empresa", "TextAlbara", row.Traduccio))
                    {
                        ((DSTraduccions)_gestorTraduccions.DataSet).Traduccions.FindById_Traduccio(_gestorTraduccions.FilaTraduccio.Id_Traduccio).Delete();
                    }
                }
            }
            return _gestorTraduccions.Save();
        }

        /// <summary>
        /// Same flow with field TextFactura, matching LoadTextosEmpresaFactura.
        /// </summary>
        private bool SaveTextFactura()
        {
            var rows = from rowEmpresa in RadGridTraduccions.Items.Cast<Text>().Where(rowEmpresa => rowEmpresa.Modified == true).ToArray()
                       select rowEmpresa;

            foreach (Text row in rows)
            {
                if (row.Traduccio != "")
                {
                    if (!_gestorTraduccions.SearchTraduccio(row.Id, _idioma, "Empresa", "TextFactura", row.Traduccio))
                    {
                        _gestorTraduccions.CreateNewMainObject(row.Id, _idioma, "Empresa", "TextFactura", row.Traduccio);
                    }
                    else
                    {
                        ((DSTraduccions)_gestorTraduccions.DataSet).Traduccions.FindById_Traduccio(_gestorTraduccions.FilaTraduccio.Id_Traduccio).Traduccio = row.Traduccio;
                    }
                }
                else
                {
                    if (_gestorTraduccions.SearchTraduccio(row.Id, _idioma, "Empresa", "TextFactura", row.Traduccio))
                    {
                        ((DSTraduccions)_gestorTraduccions.DataSet).Traduccions.FindById_Traduccio(_gestorTraduccions.FilaTraduccio.Id_Traduccio).Delete();
                    }
                }
            }
            return _gestorTraduccions.Save();
        }

        /// <summary>
        /// Same flow with field LOPD, matching LoadTextosEmpresaDocument.
        /// </summary>
        private bool SaveTextDocument()
        {
            var rows = from rowEmpresa in RadGridTraduccions.Items.Cast<Text>().Where(rowEmpresa => rowEmpresa.Modified == true).ToArray()
                       select rowEmpresa;

            foreach (Text row in rows)
            {
                if (row.Traduccio != "")
                {
                    if (!_gestorTraduccions.SearchTraduccio(row.Id, _idioma, "Empresa", "LOPD", row.Traduccio))
                    {
                        _gestorTraduccions.CreateNewMainObject(row.Id, _idioma, "Empresa", "LOPD", row.Traduccio);
                    }
                    else
                    {
                        ((DSTraduccions)_gestorTraduccions.DataSet).Traduccions.FindById_Traduccio(_gestorTraduccions.FilaTraduccio.Id_Traduccio).Traduccio = row.Traduccio;
                    }
                }
                else
                {
                    if (_gestorTraduccions.SearchTraduccio(row.Id, _idioma, "Empresa", "LOPD", row.Traduccio))
                    {
                        ((DSTraduccions)_gestorTraduccions.DataSet).Traduccions.FindById_Traduccio(_gestorTraduccions.FilaTraduccio.Id_Traduccio).Delete();
                    }
                }
            }
            return _gestorTraduccions.Save();
        }

        #endregion


    }
}
