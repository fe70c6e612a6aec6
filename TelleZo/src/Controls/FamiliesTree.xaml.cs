/*
 * Shows article families as a drop-down tree, lets the user pick one, and mirrors the choice into
 * a text box, two selection fields and, optionally, a long column of a DataRow. ReBindingControl
 * loads every family through _gestorFamilias, builds top-level nodes from rows without a parent
 * and lets FillChilds add descendants recursively, preselecting the node whose id matches
 * _selectedId_Familia. Each node's Name carries its id, which TreeFamilias_SelectionChanged parses
 * back when the user picks a node, then writes to the bound row before raising ValueChanged.
 * ResetControl and ReBindingControl detach that handler while they change the selection, so only
 * user picks reach the row and the event.
 */
using System;
using System.Collections.Generic;

using System.Linq;

using System.Windows.Controls;
using System.ComponentModel;
using Telerik.Windows.Controls;
using System.Data;
using System.Windows;
using System.Windows.Data;

namespace TelleZo.Controls
{
    /// <summary>
    /// UserControl per a filtrar les families
    /// </summary>
    public partial class FamiliesTree : UserControl
    {

        #region Atributes
        /// <summary>
        /// Loads the family rows shown in the tree; the constructor replaces this first instance
        /// with a fresh one and sets SenseDetall and SenseHerencia on it before any load.
        /// </summary>
        private Sys.CoreGestor.BLL.Families.Familia _gestorFamilias = new Sys.CoreGestor.BLL.Families.Familia();
        private Sys.CoreGestor.BLL.Families.Familia _gestorAuxFamilias = new Sys.CoreGestor.BLL.Families.Familia();

        /// <summary>
        /// Id of the chosen family, or null when nothing is chosen; ReBindingControl reads it to
        /// preselect a node and the selection handler overwrites it.
        /// </summary>
        private long? _selectedId_Familia;

        //Indicar el nom binding que dependra de l'identifciador
        private string _idBindingName = String.Empty;

        //Identificador de la fila del DataControl del Grid amb el que es binding
        private DataRow _rowBinding = null;

        //Aquest valor indica el nom del valor seleccionat
        private string _selectedNomFamilia = String.Empty;

        /// <summary>
        /// Set by Dispose(bool) so that a second call does nothing.
        /// </summary>
        private bool disposed = false;
        #endregion

        /// <summary>
        /// Delegat de l'event de canvi de valor
        /// </summary>
        public delegate void ValueChangedEventHandler(FamiliesTree sender, EventArgs e);

        #region Properties

        /// <summary>
        /// Identifciador de la familia seleccionada
        /// </summary>
        [Description("Identificador de la familia seleccionado"), Browsable(false), Category("TelleZo")]
        public long? SelectedId_Familia
        {
            get { return _selectedId_Familia; }
            // Setting this does not touch the tree; the value only takes effect on the next
            // ReBindingControl, and even then a matching bound column replaces it.
            set { _selectedId_Familia = value; }
        }

        /// <summary>
        /// Indica el nom de la familia seleccionada
        /// </summary>
        [Description("Nombre de la familia seleccionado"), Browsable(false), Category("TelleZo")]
        public string SelectedNomFamilia
        {
            get { return _selectedNomFamilia; }
            set { _selectedNomFamilia = value; }
        }

        /// <summary>
        /// Evento identificador del valor
        /// </summary>
        [Description("Evento de control de cambios, es cuando se ha cambiado el valor del binding"), Browsable(true), Category("MimezoEvents")]
        public event ValueChangedEventHandler ValueChanged;

        /// <summary>
        /// Indica el binding que hi ha dependencia
        /// </summary>
        [Description("Nombre de columna idenficador que se debe de actualizar"), Browsable(true), DefaultValue(""), Category("TelleZo")]
        public string IdBindingName
        {
            get { return _idBindingName; }
            // Trimmed on assignment so column lookups match names typed with surrounding spaces;
            // assigning null throws NullReferenceException from Trim.
            set { _idBindingName = value.Trim(); }
        }

        /// <summary>
        /// Indica la fila actual que s ha de dependencia de Binding
        /// </summary>
        [Description("Fila del control"), Browsable(false)]
        public DataRow RowBinding
        {
            get { return _rowBinding; }
            // The row whose IdBindingName column is read when the tree is rebuilt and written when
            // the user changes the selection; the control never adds or removes the row itself.
            set { _rowBinding = value; }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Constructor que inicialitza un nou control de seleccio de famílies
        /// </summary>
        public FamiliesTree()
        {
            InitializeComponent();

            // The two flags are set here, before any load, so every later fillAllFamilies call in
            // ReBindingControl runs with them.
            _gestorFamilias = new Sys.CoreGestor.BLL.Families.Familia();
            _gestorFamilias.SenseDetall = true;
            _gestorFamilias.SenseHerencia = true;
            
        }

        /// <summary>
        /// Reinicia el control
        /// </summary>
        public void ResetControl()
        {
            //Eliminar el event
            this.TreeFamilias.SelectionChanged -= new SelectionChangedEventHandler(TreeFamilias_SelectionChanged);

            //Reiniciar els controls
            this.txtSelectedFamilia.Text = string.Empty;
            // Copies the now empty text so the name property and the text box agree.
            _selectedNomFamilia = this.txtSelectedFamilia.Text;

            _selectedId_Familia = null;

            // Runs while the handler is detached, so clearing the selection neither writes DBNull
            // to the bound row, nor raises ValueChanged, nor closes the drop-down.
            this.TreeFamilias.SelectedItem = null;

            //Tornar a afegir l'event
            this.TreeFamilias.SelectionChanged += new SelectionChangedEventHandler(TreeFamilias_SelectionChanged);

        }

        /// <summary>
        /// Carrega el control
        /// </summary>
        public void ReBindingControl(bool putName)
        {
            //Eliminar el event
            this.TreeFamilias.SelectionChanged -= new SelectionChangedEventHandler(TreeFamilias_SelectionChanged);

            //Fill all families
            _gestorFamilias.fillAllFamilies();

            // The using block disposes whatever DataSet returns once the tree has been built, on
            // every call.
            using (Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles ds = _gestorFamilias.DataSet)
            {
                // With no family rows the existing nodes are kept and nothing is reselected; only
                // a non-empty load clears and rebuilds the tree.
                if (ds.FamiliesVista.Count > 0)
                {
                    this.TreeFamilias.Items.Clear();

                    System.Collections.Generic.List<Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.FamiliesVistaRow> zonaPareFilter;

                    if (this.Parent != null)
                    {

                        // Sizes the drop-down content and the tree to the parent's Width, parsed
                        // from its string form; e.g. a parent 250 wide gives both a width of 250.
                        Double valuePx = Double.Parse(this.Parent.GetValue(FrameworkElement.WidthProperty).ToString());

                        this.GridDropDownContent.Width = valuePx;

                        this.TreeFamilias.Width = valuePx;
                    }

                    //Si existeix el camp, es rebutja el valor s'aplicara amb el binding
                    if (_idBindingName.Trim().Length > 0 && _rowBinding != null && _rowBinding.Table.Columns.Contains(_idBindingName.Trim()) && _rowBinding.Table.Columns[_idBindingName.Trim()].DataType == typeof(long))
                    {
                        // The bound column takes precedence over SelectedId_Familia: it is read
                        // only when IdBindingName is non-empty, the row is set, the column exists
                        // and holds long. A DBNull cell makes the cast throw, and the catch turns
                        // that into no selection.
                        try
                        {
                            _selectedId_Familia = (long)_rowBinding[_idBindingName.Trim()];
                        }
                        catch
                        {
                            _selectedId_Familia = null;
                        }
                    }

                    // Top-level families are the rows with no parent id; rows marked Deleted are
                    // skipped so pending deletions do not appear.
                    zonaPareFilter = ds.FamiliesVista.Cast<Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.FamiliesVistaRow>().Where(rowFam => rowFam.RowState != DataRowState.Deleted && rowFam.IsId_FamiliaPareNull()).ToList();

                    foreach (Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.FamiliesVistaRow row in zonaPareFilter)
                    {
                        RadTreeViewItem viewItems = new RadTreeViewItem();
                        viewItems.Header = row.NomFamilia;
                        // The id is stored in the node Name, e.g. Fam_42, because the selection
                        // handler recovers it by splitting on the underscore.
                        viewItems.Name = "Fam_" + row.Id_Familia.ToString();

                        this.TreeFamilias.Items.Add(viewItems);

                        // Children are added before the selection test, so the whole branch under
                        // this node exists whatever is selected.
                        FillChilds(viewItems, ds, row.Id_Familia, putName);

                        if (_selectedId_Familia.HasValue && _selectedId_Familia.Value == row.Id_Familia)
                        {
                            // Setting the selection here does not run the handler because it is
                            // detached above, so the bound row stays unchanged; the name text is
                            // only written when putName is true, and btnRefresh_Click passes
                            // false.
                            this.TreeFamilias.SelectedItem = viewItems;

                            if (putName)
                                this.txtSelectedFamilia.Text = row.NomFamilia;
                        }
                    }
                }
            }

            //Tornar a afegir l'event
            this.TreeFamilias.SelectionChanged += new SelectionChangedEventHandler(TreeFamilias_SelectionChanged);
        }

        /// <summary>
        /// Inicialitza les childres
        /// </summary>
        /// <param name="item"></param>
        /// <param name="ds"></param>
        /// <param name="Id_Familia"></param>
        /// <param name="putName"></param>
        public void FillChilds(RadTreeViewItem item, Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles ds, long Id_Familia, bool putName)
        {

            System.Collections.Generic.List<Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.FamiliesVistaRow> zonaPareFilter;

            // Scans every row again for each node, keeping the non-deleted rows whose parent id
            // equals Id_Familia; e.g. for Id_Familia 5 a row with parent 5 becomes a child, while
            // rows with a null parent are excluded by the null check before the comparison.
            zonaPareFilter = ds.FamiliesVista.Cast<Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.FamiliesVistaRow>().Where(rowFam => rowFam.RowState != DataRowState.Deleted && !rowFam.IsId_FamiliaPareNull() && rowFam.Id_FamiliaPare == Id_Familia).ToList();

            foreach (Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.FamiliesVistaRow row in zonaPareFilter)
            {
                RadTreeViewItem viewItems = new RadTreeViewItem();
                viewItems.Header = row.NomFamilia;
                viewItems.Name = "Fam_" + row.Id_Familia.ToString();

                item.Items.Add(viewItems);

                // Recursion goes depth first until a family has no child rows, so the tree nests
                // as deep as the parent chain in the data.
                FillChilds(viewItems, ds, row.Id_Familia, putName);

                if (_selectedId_Familia.HasValue && _selectedId_Familia.Value == row.Id_Familia)
                {
                    // Same preselection rule as for top-level nodes; the match can sit at any
                    // depth, and it is the tree's SelectedItem that is set, not the parent item's.
                    this.TreeFamilias.SelectedItem = viewItems;

                    if (putName)
                        this.txtSelectedFamilia.Text = row.NomFamilia;
                }
            }
        }


        /// <summary>
        /// Event que es dispara quan el valor canvia
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TreeFamilias_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {


            // Only user changes arrive here, since the rebuild and reset detach the handler. A
            // non-null item writes its id to the bound row; a null one tries to clear the column
            // to DBNull.
            if (this.TreeFamilias.SelectedItem != null)
            {
                // The node header becomes both the visible text and SelectedNomFamilia.
                this.txtSelectedFamilia.Text = ((RadTreeViewItem)this.TreeFamilias.SelectedItem).Header.ToString();
                _selectedNomFamilia = this.txtSelectedFamilia.Text;
                // Recovers the id from the Name set when the node was built: Fam_42 splits into
                // Fam and 42, giving 42.
                _selectedId_Familia = long.Parse(((RadTreeViewItem)this.TreeFamilias.SelectedItem).Name.Split('_')[1]);

                if (_idBindingName.Trim().Length > 0 && _rowBinding != null && _rowBinding.Table.Columns.Contains(_idBindingName.Trim()) && _rowBinding.Table.Columns[_idBindingName.Trim()].DataType == typeof(long))
                {
                    try
                    {
                        // Any failure writing the row is swallowed, so the fields and ValueChanged
                        // still reflect the new pick even if the row kept its old value.
                        _rowBinding[_idBindingName.Trim()] = _selectedId_Familia;
                    }
                    catch
                    {

                    }
                }

                // Raised after the row is updated, so handlers reading RowBinding see the new id.
                if (ValueChanged != null)
                {
                    ValueChanged(this, new EventArgs());
                }

                // Closes the drop-down once a choice has been made.
                btnDropDown.IsOpen = false;
            }
            else
            {
                this.txtSelectedFamilia.Text = string.Empty;
                _selectedNomFamilia = this.txtSelectedFamilia.Text;
                _selectedId_Familia = null;

                if (_idBindingName.Trim().Length > 0 && _rowBinding != null && _rowBinding.Table.Columns.Contains(_idBindingName.Trim()) && _rowBinding.Table.Columns[_idBindingName.Trim()].DataType == typeof(long))
                {
                    try
                    {
                        _rowBinding[_idBindingName.Trim()] = DBNull.Value;
                    }
                    catch
                    {
                        // Used when the column rejects DBNull: it restores the row's original
                        // value when the row has one. A newly added row keeps its current value.
                        if (_rowBinding.HasVersion(DataRowVersion.Original))
                            _rowBinding[_idBindingName.Trim()] = _rowBinding[_idBindingName.Trim(), DataRowVersion.Original];
                    }
                }

                if (ValueChanged != null)
                {
                    ValueChanged(this, new EventArgs());
                }

                btnDropDown.IsOpen = false;
            }

        }

        /// <summary>
        /// Recarrega la informacio
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            // Reloads from the data source but passes false, so the text box keeps its current
            // text even when the previously selected node is found again.
            ReBindingControl(false);
        }
        #endregion

        #region Dispose
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                // Only on an explicit Dispose: detaches the selection handler, disposes both
                // family managers and clears any binding on the selected-family text.
                if (disposing)
                {
                    // Dispose managed resources.

                    this.TreeFamilias.SelectionChanged -= new SelectionChangedEventHandler(TreeFamilias_SelectionChanged);

                    if (_gestorFamilias != null)
                        _gestorFamilias.Dispose();

                    if (_gestorAuxFamilias != null)
                        _gestorAuxFamilias.Dispose();

                    BindingOperations.ClearBinding(this.txtSelectedFamilia, TextBlock.TextProperty);
                }

                // Note disposing has been done.
                disposed = true;

            }
        }
        #endregion
    }
}
