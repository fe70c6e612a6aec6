/*
 * A lookup field: a text box showing the description of a chosen ID, plus a button that opens a
 * SearchGrid picker in a fixed-size window. The host sets the browse DataSet, table, ID and
 * description column names, the visible columns and optionally a DataRow whose ID column is to be
 * updated, then calls ReBinding, also run by setting SelectedItem, which checks the setup, fills
 * the description from the current ID and builds a new SearchGrid. The browse button or
 * ShowForSelect shows the picker modally; when a row is picked, supportSearch_SearchResulted
 * writes its ID to the bound row and SelectedItem, shows its description, hides the window and
 * raises ValueChanged. Closing the window only hides it, so it is reused until the next ReBinding.
 */
using System.Windows;
using System.Windows.Controls;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Input;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Telerik.Windows.Controls;
using System;
using Microsoft.Win32;
using Telerik.Windows.Controls.GridView;

namespace TelleZo.Controls
{
    public partial class SearchingControl : UserControl
    {
        public delegate void ValueChangedEventHandler(SearchingControl sender, EventArgs e);

        [Browsable(true), Category("MimezoEvents"), System.ComponentModel.Description("Evento de control de cambios, es cuando se ha cambiado el valor del binding")]
        public event ValueChangedEventHandler ValueChanged;

        /// <summary>
        /// The name setters here and below trim the value, so names typed with surrounding spaces
        /// are stored without them.
        /// </summary>
        private string _idBindingName = string.Empty;
        [Browsable(true), DefaultValue(""), Category("TelleZo"), System.ComponentModel.Description("Nombre de columna idenficador que se debe de actualizar")]
        public string IdBindingName
        {
            get { return _idBindingName; }
            set { _idBindingName = value.Trim(); }
        }

        private string _idBrowseName = string.Empty;
        [Browsable(true), DefaultValue(""), Category("TelleZo"), System.ComponentModel.Description("Nombre de columna de identificador del conjunto donde se realizara la búsqueda")]
        public string IDColumnOnBrowseDataSet
        {
            get { return _idBrowseName; }
            set { _idBrowseName = value.Trim(); }
        }

        private string _NomBrowseName = string.Empty;
        [Browsable(true), DefaultValue(""), Category("TelleZo"), System.ComponentModel.Description("Nombre de columna de descripión del conjunto donde se realizara la búsqueda")]
        public string DescriptionColumnOnBrowseDataSet
        {
            get { return _NomBrowseName; }
            set { _NomBrowseName = value.Trim(); }
        }

        /// <summary>
        /// Only read when the main description column gives an empty string for the found row.
        /// </summary>
        private string _AlternateNomBrowseName = string.Empty;
        [Browsable(true), DefaultValue(""), Category("TelleZo"), System.ComponentModel.Description("Nombre de columna de descripión del conjunto donde se realizara la búsqueda en caso que el DescriptionColumnOnBrowseDataSet devuelva una cadena vacía")]
        public string AlternateDescriptionColumnOnBrowseDataSet
        {
            get { return _AlternateNomBrowseName; }
            set { _AlternateNomBrowseName = value.Trim(); }
        }

        /// <summary>
        /// Optional row edited in place; ReBinding reads and supportSearch_SearchResulted writes
        /// its IdBindingName column.
        /// </summary>
        private DataRow _rowBinding = null;

        private DataSet _DSCurrentBrowse = new DataSet();
        [Browsable(false), System.ComponentModel.Description("Conjunto donde se realizara la búsqueda")]
        public DataSet BrowseDataSet
        {
            get { return _DSCurrentBrowse; }
            // A DataSet is stored as a merged copy with constraints off, so later changes to the
            // caller's DataSet are not seen until it is set again; null is stored as null.
            set
            {
                if (value != null)
                {
                    _DSCurrentBrowse = new DataSet();
                    _DSCurrentBrowse.EnforceConstraints = false;
                    _DSCurrentBrowse.Merge(value);
                }
                else
                    _DSCurrentBrowse = null;
            }
        }

        private string _tableNameBrowse = string.Empty;
        [Browsable(true), DefaultValue(""), Category("TelleZo"), System.ComponentModel.Description("Nombre de la tabla en el conjunto donde se realizara la búsqueda")]
        public string TableNameOnBrowseDataSet
        {
            get { return _tableNameBrowse; }
            set { _tableNameBrowse = value.Trim(); }
        }

        /// <summary>
        /// Only a getter: callers fill this list in place, and each ReBinding hands its contents to
        /// a new SearchGrid, which copies them.
        /// </summary>
        private List<ColumnDefinitionGrid> _VisibleColumsBrowse = new List<ColumnDefinitionGrid>();
        [Browsable(true), Editor(typeof(CollectionEditor), typeof(UITypeEditor)), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Category("TelleZo"), System.ComponentModel.Description("Columnas visibles en el conjunto donde se realizara la búsqueda")]
        public List<ColumnDefinitionGrid> VisibleColumsOnBrowseDataSet
        {
            get { return _VisibleColumsBrowse; }
        }

        private string _TitleBrowseWindow = "Buscador";
        [Browsable(true), DefaultValue("Buscador"), Category("TelleZo"), System.ComponentModel.Description("Titulo de la ventana donde se realizara la búsqueda")]
        public string TitleBrowseWindow
        {
            get { return _TitleBrowseWindow; }
            set { _TitleBrowseWindow = value.Trim(); }
        }
        /// <summary>
        /// Set when a row is picked and never reset in this class, so ShowForSelect also returns
        /// true after any earlier pick.
        /// </summary>
        private bool bSeleccionHecha = false;

        [Browsable(false), System.ComponentModel.Description("Fila del control")]
        public DataRow RowBinding
        {
            get { return _rowBinding; }
            set { _rowBinding = value; }
        }

        private object _selectedItem = null;
        [Browsable(false), System.ComponentModel.Description("Objecto selecciona (ID)")]
        public object SelectedItem
        {
            get { return _selectedItem; }
            // Setting the value runs ReBinding, so it throws if the browse setup is incomplete,
            // and it rebuilds the picker.
            set { _selectedItem = value; ReBinding(); }
        }

        private string _selectedDescripcion = string.Empty;
        [Browsable(false), System.ComponentModel.Description("Descripción seleccionada")]
        public string SelectedDescripcion
        {
            get { return _selectedDescripcion; }
            set { _selectedDescripcion = value; }
        }

        private bool _bOnlyButton = false;
        [Browsable(true), DefaultValue(false), Category("TelleZo"), System.ComponentModel.Description("Mostrar solo el botón de búsqueda")]
        public bool OnlyButton
        {
            get { return _bOnlyButton; }
            // True collapses the text column to zero width, leaving only the button visible.
            set
            {
                _bOnlyButton = value;
                if (_bOnlyButton)
                    colTexto.Width = new System.Windows.GridLength(0);
                else
                    colTexto.Width = new System.Windows.GridLength(1, System.Windows.GridUnitType.Star);
            }
        }

        public SearchingControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Built anew by each ReBinding; while null, browsing shows the no-data message.
        /// </summary>
        private SearchGrid supportSearch;
        /// <summary>
        /// Window hosting supportSearch; created on the first browse and dropped by ReBinding.
        /// </summary>
        private Window containerWindow;

        /// <summary>
        /// Clears the selection and the bound ID; any exception, such as with no bound row, is
        /// swallowed, and the two fields are cleared before that point. The text box is not cleared
        /// here.
        /// </summary>
        public void ResetControl()
        {
            try
            {
                _selectedItem = null;
                _selectedDescripcion = string.Empty;
                _rowBinding[_idBindingName] = DBNull.Value;
            }
            catch
            {
            }
        }

        /// <summary>
        /// The checks run in order and the first failing rule throws; the checks on the bound row
        /// apply only when a row is set.
        /// </summary>
        public void ReBinding()
        {
            if (_rowBinding != null)
            {
                if (_idBindingName.Length == 0) throw new Exception("El IdBindingName es obligatorio");
                if (!_rowBinding.Table.Columns.Contains(this._idBindingName)) throw new Exception("El IdBindingName no forma parte de la fila asignada al control");
                if (!_DSCurrentBrowse.Tables[_tableNameBrowse].Columns[_idBrowseName].GetType().Equals(_rowBinding.Table.Columns[_idBindingName].GetType())) throw new Exception("El tipos de las columnas de identificadores deben de ser iguales");
            }

            if (_DSCurrentBrowse.Tables.Count == 0) throw new Exception("El BrowseDataSet es obligatorio");
            if (_tableNameBrowse.Length == 0) throw new Exception("El TableNameOnBrowseDataSet es obligatorio");
            if (!_DSCurrentBrowse.Tables.Contains(_tableNameBrowse)) throw new Exception("La TableNameOnBrowseDataSet tiene que existir en BrowseDataSet");
            if (_idBrowseName.Length == 0) throw new Exception("El IDColumnOnBrowseDataSet es obligatorio");
            if (_NomBrowseName.Length == 0) throw new Exception("El DescriptionColumnOnBrowseDataSet es obligatorio");
            if (!_DSCurrentBrowse.Tables[_tableNameBrowse].Columns.Contains(this._idBrowseName)) throw new Exception("El IDColumnOnBrowseDataSet tiene que existir en el BrowseDataSet");
            if (!_DSCurrentBrowse.Tables[_tableNameBrowse].Columns.Contains(this._NomBrowseName)) throw new Exception("El DescriptionColumnOnBrowseDataSet tiene que existir en el BrowseDataSet");

            // The description is cleared first, so an ID without a single match leaves it empty.
            this._selectedDescripcion = string.Empty;
            txtNoms.Text = string.Empty;
            // A non-null ID in the bound row takes priority over SelectedItem and is also copied
            // into _selectedItem.
            if (_rowBinding != null && !_rowBinding.IsNull(_idBindingName))
            {
                // Matching uses object Equals, so both ID columns must hold the same CLR type: an
                // Int32 1 does not equal an Int64 1.
                IEnumerable<DataRow> rowEnum = from DataRow r in _DSCurrentBrowse.Tables[this._tableNameBrowse].Rows where r[this._idBrowseName].Equals(_rowBinding[this._idBindingName]) select r;
                _selectedItem = this._rowBinding[_idBindingName];
                // Exactly one match is needed; a missing or duplicated ID leaves the description
                // empty.
                if (rowEnum.Count() == 1)
                {

                    if (rowEnum.First()[this._NomBrowseName].ToString().Length > 0)
                    {
                        this._selectedDescripcion = rowEnum.First()[this._NomBrowseName].ToString();
                        this.txtNoms.Text = rowEnum.First()[this._NomBrowseName].ToString();
                    }
                    else if (this._AlternateNomBrowseName.Length > 0)
                    {
                        // Used when the main description is empty and an alternate column name is
                        // set.
                        this._selectedDescripcion = rowEnum.First()[this._AlternateNomBrowseName].ToString();
                        this.txtNoms.Text = rowEnum.First()[this._AlternateNomBrowseName].ToString();
                    }
                }
            }
            else
            {
                // Without a bound ID the current SelectedItem is looked up instead, using only the
                // main description column.
                if (_selectedItem != null)
                {
                    IEnumerable<DataRow> rowEnum = from DataRow r in _DSCurrentBrowse.Tables[this._tableNameBrowse].Rows where r[this._idBrowseName].Equals(_selectedItem) select r;
                    if (rowEnum.Count() == 1)
                    {
                        this._selectedDescripcion = rowEnum.First()[this._NomBrowseName].ToString();
                        this.txtNoms.Text = rowEnum.First()[this._NomBrowseName].ToString();
                    }
                }
            }

            // Dropping the window makes the next browse build a new one around the SearchGrid
            // created below; the previous window is not closed here.
            if (containerWindow != null)
                containerWindow = null;

            // The picker gets its own copy of the browse data, so later changes to BrowseDataSet
            // need another ReBinding before they appear in it.
            supportSearch = new SearchGrid(_DSCurrentBrowse,  _tableNameBrowse, _VisibleColumsBrowse);                
            supportSearch.SearchResulted += new SearchGrid.SearchResultedEventHandler(supportSearch_SearchResulted);
        }      

        /// <summary>
        /// Opens the picker modally and returns after it is hidden, reporting bSeleccionHecha.
        /// </summary>
        public bool ShowForSelect()
        {
            btnBrowse_Click(null, null);
            return bSeleccionHecha;
        }

        /// <summary>
        /// On a pick the shown text falls back to the alternate column when the main one is empty,
        /// but _selectedDescripcion always takes the main column, even when empty. Hiding the
        /// window lets ShowDialog in btnBrowse_Click return.
        /// </summary>
        void supportSearch_SearchResulted(SearchGrid sender, SearchResultEventArgs e)
        {
            if (e.HasResult)
            {
                bSeleccionHecha = true;

                if (e.rowResult[_NomBrowseName].ToString().Length > 0)
                    txtNoms.Text = e.rowResult[_NomBrowseName].ToString();
                else
                    txtNoms.Text = _AlternateNomBrowseName.Length > 0 ? e.rowResult[_AlternateNomBrowseName].ToString() : string.Empty;

                if (_rowBinding != null)
                {
                    // The bound row is written before ValueChanged fires, so handlers see the new
                    // ID.
                    _rowBinding[_idBindingName] = e.rowResult[_idBrowseName];
                }
                _selectedItem = e.rowResult[_idBrowseName];
                _selectedDescripcion = e.rowResult[_NomBrowseName].ToString();

                if (this.containerWindow != null)
                {
                    containerWindow.Hide();
                }

                // ValueChanged fires only on a pick, not on cancel.
                if (ValueChanged != null)
                {
                    ValueChanged(this, new EventArgs());
                }
            }
            else
                 containerWindow.Hide();
        }

        private void btnBrowse_Click(object sender, RoutedEventArgs e)
        {          
            // A missing picker, before any ReBinding, or a grid without an item collection is
            // reported as no data.
            if (supportSearch == null || supportSearch.SearchingView.Items == null)
            {
                MessageBox.Show("No existen datos a seleccionar", "Atención", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
            else
            {
                if (containerWindow == null)
                {
                    // The window is fixed at 900 by 600, built once per SearchGrid, and a
                    // left-button press anywhere in it starts a drag move.
                    containerWindow = new Window();                       
                    containerWindow.WindowStartupLocation = WindowStartupLocation.CenterScreen;                    
                    containerWindow.WindowStyle = System.Windows.WindowStyle.ToolWindow;
                    containerWindow.ShowInTaskbar = false;
                    containerWindow.MouseLeftButtonDown +=new MouseButtonEventHandler(Window_MouseLeftButtonDown);                                        
                    containerWindow.Title = this._TitleBrowseWindow.Trim();
                    containerWindow.Width = 900;
                    containerWindow.MaxWidth = 900;
                    containerWindow.MinWidth = 900;
                    containerWindow.Height = 600;
                    containerWindow.MaxHeight = 600;
                    containerWindow.MinHeight = 600;
                    containerWindow.Content = supportSearch;
                    containerWindow.Closing += new System.ComponentModel.CancelEventHandler(containerWindow_Closing);
                }

                try
                {
                    // Owner is a public field set by the host; when it is null the exception is
                    // swallowed and the window opens without an owner.
                    this.Owner.IsEnabled = false;
                    containerWindow.ShowInTaskbar = false;//esta se usa para evitar que en scheduler se vean dos ventanas
                    containerWindow.Owner = this.Owner;
                }
                catch
                {
                }

                // Blocks until the window is hidden by a pick, a cancel or an attempt to close it.
                containerWindow.ShowDialog();

                try
                {
                    // Re-enables the host window once the picker is hidden.
                    this.Owner.IsEnabled = true;
                }
                catch
                {
                }
            }                       
        }

        void containerWindow_LostFocus(object sender, RoutedEventArgs e)
        {
            containerWindow.Hide();
        }

        void containerWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Cancelling the close keeps the window for reuse; hiding it instead still ends
            // ShowDialog.
            e.Cancel = true;
            try
            {
                containerWindow.Hide();
            }
            catch
            {
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove is valid here because the handler runs on a left-button press.
            containerWindow.DragMove();
        }

        /// <summary>
        /// Host window disabled while the picker is open and set as the picker's owner; may stay
        /// null.
        /// </summary>
        public Window Owner;

        private void txtNoms_KeyUp(object sender, KeyEventArgs e)
        {
            // Key releases in the description box are marked handled so they go no further.
            e.Handled = true;
        }
    }
}
