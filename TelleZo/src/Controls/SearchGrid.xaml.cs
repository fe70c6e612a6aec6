/*
 * A searchable, read-only Telerik grid over one table of a private copy of a DataSet, used as a
 * picker. The constructor merges the caller's DataSet into its own DataSet with constraints off,
 * stores the table name and column definitions and, outside design time, builds one grid column
 * per definition and binds the table's rows. Each key release in the text box reruns Search, which
 * keeps the rows whose visible columns match the typed text and rebinds the grid to a copied table
 * of them. Double-click and the accept and cancel buttons raise SearchResulted with the selected
 * DataRow, or null, and a flag telling whether a row was chosen.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using System.Windows.Data;
using Sys.CoreControls;
using System.Linq;
using System.Text.RegularExpressions;
using TelleZo.Resources;

namespace TelleZo.Controls
{
    public partial class SearchGrid : UserControl
    {
        public delegate void SearchResultedEventHandler(SearchGrid sender, SearchResultEventArgs e);

        [System.ComponentModel.Browsable(true), System.ComponentModel.Category("MimezoEvents"), System.ComponentModel.Description("Evento de resultados de búsquedas")]
        public event SearchResultedEventHandler SearchResulted;

        /// <summary>
        /// Private copy filled by Merge in the constructor; searches read its table but never
        /// change it, so after a search the grid shows copied rows, not these.
        /// </summary>
        private DataSet DSCurrent = new DataSet();
        private string TableName = string.Empty;
        /// <summary>
        /// Column definitions in display order; they drive both the grid columns built by
        /// Initialize and the columns that HasColumnsMatches tests.
        /// </summary>
        private List<ColumnDefinitionGrid> VisibleColums = new List<ColumnDefinitionGrid>();

        public SearchGrid()
        {
            InitializeComponent();
        }

        public SearchGrid(DataSet ds, string tableName, List<ColumnDefinitionGrid> visibleColums) : this()
        {
            // Constraints are turned off before Merge so that data breaking keys or relations of
            // the schema can still be copied in without an exception.
            DSCurrent.EnforceConstraints = false;
            DSCurrent.Merge(ds);
            TableName = tableName;
            VisibleColums.AddRange(visibleColums);

            // In the designer the grid is left with no columns or rows.
            if (!SysUtils.IsDesignerTime())
                Initialize();
        }

        /// <summary>
        /// Rebuilds the grid's columns from VisibleColums and binds the table rows; any failure,
        /// such as a missing table, is rethrown as a plain Exception that carries only the original
        /// message.
        /// </summary>
        private void Initialize()
        {
            try
            {
                SearchingView.Columns.Clear();

                foreach (ColumnDefinitionGrid col in VisibleColums)
                {
                    GridViewDataColumn appColumn = new GridViewDataColumn();
                    // The RGB column gets no UniqueName and no text binding; it shows its value
                    // only as the cell background, through the style set further down.
                    if (col.ColumnFieldName != "RGB") appColumn.UniqueName = col.ColumnFieldName;
                    appColumn.TextWrapping = TextWrapping.Wrap;
          
                    // Blank formats are ignored, so the column keeps the grid's default
                    // formatting.
                    if (col.DataFormatString.Trim().Length> 0)
                        appColumn.DataFormatString = col.DataFormatString;
                    appColumn.IsFilterable = false;
                    appColumn.IsGroupable = false;
                    appColumn.IsReadOnly = true;
                    appColumn.IsSortable = false;
                    // By default all columns share the free width in equal star parts; Referencia
                    // and GruixVidre below override this with fixed pixel widths.
                    appColumn.Width = new GridViewLength(100, GridViewLengthUnitType.Star);

                    if (col.ColumnFieldName == "Referencia")
                        appColumn.Width = new GridViewLength(100);

                    // GruixVidre is shown as a right-aligned whole number, for example 4.0 shows
                    // as 4; this replaces any format given in the definition.
                    if (col.ColumnFieldName == "GruixVidre")
                    {
                        appColumn.Width = new GridViewLength(55);
                        appColumn.DataFormatString ="{0:f0}";
                        appColumn.TextAlignment =TextAlignment.Right;
                    }
                        
                    // The indexer path "[Field]" reads the value from the DataRow by column name.
                    if (col.ColumnFieldName != "RGB") appColumn.SetBinding(TextBox.TextProperty, new Binding("[" + col.ColumnFieldName + "]"));
                    appColumn.Header = col.ColumnTitle;

                    if (col.ColumnFieldName == "RGB")
                    {
                        System.Windows.Style newStyle = new System.Windows.Style(typeof(GridViewCell));
                        // The cell background is bound to the row's RGB value.
                        newStyle.Setters.Add(new Setter(Control.BackgroundProperty, new Binding("[" + col.ColumnFieldName + "]")));
                        appColumn.CellStyle = newStyle;
                    }

                    SearchingView.Columns.Add(appColumn);
                }

                SearchingView.DataContext = DSCurrent;
                // For TipusIva only rows whose FechaFin is null are listed, and they are copies
                // made by CopyToDataTable; if no row qualifies, CopyToDataTable throws and the
                // catch below reports it.
                if (TableName == "TipusIva")
                {
                    SearchingView.ItemsSource = DSCurrent.Tables[TableName].AsEnumerable().Where(row => row.Field<object>("FechaFin") == null).CopyToDataTable().Rows;
                }
                else
                {
                    // Search later replaces this source with copies of the matching rows; clearing
                    // the text restores every non-deleted row that passes the "TipusIva" date
                    // filter.
                    SearchingView.ItemsSource = DSCurrent.Tables[TableName].Rows;
                }
                SearchingView.Rebind();
            }
            catch (Exception ex)
            {
                throw new Exception("La implementación del componente no es válida. Error:" + ex.Message);
            }
        }

        /// <summary>
        /// Reports the selected row; with no DataRow selected the event still fires, with a null
        /// row and HasResult false.
        /// </summary>
        private void SearchingView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (this.SearchResulted != null)
            {
                DataRow result = SearchingView.SelectedItem as DataRow;
                if (result != null)
                    SearchResulted(this, new SearchResultEventArgs(result, true));
                else
                    SearchResulted(this, new SearchResultEventArgs(result, false));
            }
        }

        /// <summary>
        /// Empty text makes HasColumnsMatches accept every row, so Search lists the whole table
        /// again.
        /// </summary>
        private void btnDeleteSearch_Click(object sender, RoutedEventArgs e)
        {            
            txtSearchText.Text = "";
            Search();
        }

        private void Text_KeyDown(object sender, KeyEventArgs e)
        {            
            // Keys rejected by both Helpers checks are marked handled so they never reach the text
            // box.
            if ( (!Helpers.IsValidKey(e)) && (!Helpers.IsValidLetterKey(e)) )
                e.Handled = true;               
        }

        private void Text_KeyUp(object sender, KeyEventArgs e)
        {            
            // Search runs on every key release, including keys that did not change the text.
            Search();
        }

        private void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {
            if (this.SearchResulted != null)
            {
                // Same result rules as a double-click on the grid.
                DataRow result = SearchingView.SelectedItem as DataRow;
                if (result != null)
                    SearchResulted(this, new SearchResultEventArgs(result, true));
                else
                    SearchResulted(this, new SearchResultEventArgs(result, false));
            }
        }

        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {            
            // Cancel always reports no result and a null row.
            if (this.SearchResulted != null)
                SearchResulted(this, new SearchResultEventArgs(null, false));
        }

        private void SearchingView_RowLoaded(object sender, RowLoadedEventArgs e)
        {
        }

        /// <summary>
        /// The matching query runs twice, first to count and then to copy, because CopyToDataTable
        /// throws on an empty sequence. Deleted rows are skipped, and for TipusIva only rows with a
        /// null FechaFin count. With no match the grid is emptied; with an empty source table
        /// nothing is changed.
        /// </summary>
        private void Search()
        {    
            if (DSCurrent.Tables[TableName].Rows.Count > 0)
            {
                int CurrentVisibles = (from DataRow row in DSCurrent.Tables[TableName].Rows
                                       where row.RowState != DataRowState.Deleted && HasColumnsMatches(row)
                                             && (TableName != "TipusIva" || row.Field<object>("FechaFin") == null)
                                       select row).Count();

                if (CurrentVisibles > 0)
                {
                    var visibles = (from DataRow row in DSCurrent.Tables[TableName].Rows
                                    where row.RowState != DataRowState.Deleted && HasColumnsMatches(row)
                                          && (TableName != "TipusIva" || row.Field<object>("FechaFin") == null)
                                    select row).CopyToDataTable();

                    // The grid now shows copies, so a row picked after a search belongs to this
                    // new table, not to DSCurrent.
                    SearchingView.DataContext = visibles;
                    SearchingView.ItemsSource = visibles.Rows;
                    SearchingView.Rebind();                   
                }
                else
                {
                    SearchingView.DataContext = null;
                    SearchingView.ItemsSource = null;
                    SearchingView.Rebind();
                }
            }           
        }

        /// <summary>
        /// A row matches when the pattern matches in at least one visible column whose field name
        /// is non-empty and exists in the row's table; other columns are skipped. Both sides are
        /// upper-cased, so typed "ab" is tested as "AB" against a value "xAbc" read as "XABC".
        /// </summary>
        private bool HasColumnsMatches(DataRow row)
        {
            bool hasMatch = false;                    
            // Blank text accepts every row without building a pattern.
            if (this.txtSearchText.Text.Trim().Length == 0)
                return true;

            // The typed text is used as a regular expression; text that is not a valid pattern is
            // matched literally instead; upper-casing both sides makes the match
            // case-insensitive.
            Regex rex = Functions.SearchRegex(this.txtSearchText.Text.Trim().ToUpper());
            foreach (ColumnDefinitionGrid col in VisibleColums)
            {
                if ((col.ColumnFieldName != null) && (col.ColumnFieldName.Length > 0))
                {
                    if (row.Table.Columns.Contains(col.ColumnFieldName))
                    {
                        if (rex.IsMatch(row[col.ColumnFieldName].ToString().ToUpper()))
                        {
                            hasMatch = true;
                            // The first matching column settles the result; the rest are not
                            // tested.
                            break;
                        }
                    }
                }
            }
            return hasMatch;
        }
    }

    /// <summary>
    /// Carries the chosen row and whether one was chosen; from the SearchGrid handlers rowResult is
    /// null whenever HasResult is false.
    /// </summary>
    public class SearchResultEventArgs : EventArgs
    {
        public DataRow rowResult = null;
        public bool HasResult = false;

        public SearchResultEventArgs(DataRow row, bool HasResult)
        {
            this.rowResult = row;
            this.HasResult = HasResult;
        }
    }

    /// <summary>
    /// Modelo para configurar las columnas que se mostrarán en los
    /// buscadores.
    /// </summary>
    public class ColumnDefinitionGrid
    {
        private string _columnTitle = string.Empty;
        private string _columnFieldName = string.Empty;
        private string _dataFormatString = string.Empty;
        /// Formato para el campo
        public string DataFormatString { get { return _dataFormatString; }  set { _dataFormatString = value; } }
        /// Título de la Columna
        public string ColumnTitle { get { return _columnTitle; } set { _columnTitle = value; } }
        /// Nombre del Campo para la columna
        public string ColumnFieldName { get { return _columnFieldName; }  set { _columnFieldName = value; }}
        /// Constructor por defecto
        public ColumnDefinitionGrid()
        {
            // DataFormatString keeps its empty initial value, which Initialize relies on when it
            // trims it.
            _columnTitle = string.Empty;
            _columnFieldName = string.Empty;
        }

        /// <summary>
        /// Constructor estándar.
        /// </summary>
        /// <param name="Title">Título de la columna</param>
        /// <param name="FieldName">Nombre del campo que se asosciara a la columna</param>
        public ColumnDefinitionGrid(string Title, string FieldName)
        {
            // This form leaves DataFormatString empty, so the column gets no format.
            this._columnTitle = Title;
            this._columnFieldName = FieldName;
        }
        public ColumnDefinitionGrid(string Title, string FieldName, string FormatString)
        {
            this._columnTitle = Title;
            this._columnFieldName = FieldName;
            // The format is assigned to the grid column's DataFormatString when not blank.
            _dataFormatString = FormatString;
        }
    }
}
