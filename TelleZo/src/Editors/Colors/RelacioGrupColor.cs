/*
 * Lets the user pick colours from the full colour list and link them to one supplier's colour
 * group, inside a dataset shared with the caller. The constructor finds the supplier-group row by
 * id in the supplier manager's dataset, adds the group name to the title, colours the RGB column
 * and loads every colour into the grid. The search box and button filter the grid against the text
 * of its columns, and the clear button brings back the full list. Accept adds a relation row to
 * the shared dataset for each selected colour not yet linked to that supplier and group, then
 * closes with FormResult true. Cancel closes with FormResult false.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media;
using System.Text.RegularExpressions;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.BLL.Proveidors;
using Sys.CoreGestor.BLL.GrupColors;
using Sys.CoreGestor.BLL.Colors;
using Sys.CoreGestor.DAL.Colors;

namespace TelleZo.Editors.Colors
{
    /// <summary>
    /// Interaction logic for RelacioGrupColor.xaml
    /// </summary>
    public partial class RelacioGrupColor : Window
    {
        /// <summary>
        /// The caller's supplier dataset. Relation rows are added straight into it, so the caller
        /// sees them once the window closes.
        /// </summary>
        DSEntitats _dsEntitatsProveidors       = null;
        Proveidor _gestorProveidors            = null;
        global::Sys.CoreGestor.BLL.GrupColors.GrupColors _gestorGrupColor            = new global::Sys.CoreGestor.BLL.GrupColors.GrupColors();
        color _gestorColors                    = new color();
        /// <summary>
        /// The supplier-group row being edited. Its supplier id and group id drive the duplicate
        /// check on Accept, and its own id goes into every new relation row.
        /// </summary>
        DSEntitats.ProveidorsGrupsColorsRow         _currentGrupProveidor = null;
        bool _formResult                       = false;

        /// <summary>
        /// Stays false unless Accept was pressed, so closing the window any other way reports
        /// false.
        /// </summary>
        public bool FormResult
        {
            get { return _formResult; }
        }

        public RelacioGrupColor(ref Proveidor GestorProveidors, Int64 Id_ProveidorsGrupsColors)
        {
            InitializeComponent();
            _gestorProveidors = GestorProveidors;
            _dsEntitatsProveidors = _gestorProveidors.DataSet;
            // First() throws if the current supplier has no non-deleted group row with this id, so
            // the id must belong to FilaProveidor.
            _currentGrupProveidor = _gestorProveidors.FilaProveidor.GetProveidorsGrupsColorsRows().Where(prc => (prc.RowState != System.Data.DataRowState.Deleted) && (prc.Id_ProveidorsGrupsColors == Id_ProveidorsGrupsColors)).First();
            this._gestorGrupColor.fillGrupColors(_currentGrupProveidor.Id_GrupColors);
            // The group name is appended only when fillGrupColors loaded the group. Otherwise the
            // title keeps its XAML text.
            if (_gestorGrupColor.Loaded) LbTitol.Text = LbTitol.Text + " " + _gestorGrupColor.FilaGrupColors.Nom.ToString();


            // Each cell background is bound to the row's RGB field through the indexer path
            // "[RGB]". WPF converts the value to a brush, so it must be text the brush converter
            // accepts, such as a hex colour.
            Style cellStyle = new Style(typeof(GridViewCell));
            cellStyle.Setters.Add(new Setter(Control.BackgroundProperty, new Binding("[RGB]")));
            ColRGB.CellStyle = cellStyle;

            InitGestorsAndControls();
        }

        #region Events
        private void Window_MouseLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {
            // The grid's items are ColorsRow objects, because both the initial load and the search
            // fill it from a DSColors table.
            foreach (DSColors.ColorsRow CurrentColor in RadGridColors.SelectedItems)
            {
               // The row is only created here. It is attached to the table at the end of the loop,
               // and only if the colour is not already linked.
               DSEntitats.RelacioGrupColorProveidorColorRow
               _editingRow = _dsEntitatsProveidors.RelacioGrupColorProveidorColor.NewRelacioGrupColorProveidorColorRow();

               _editingRow.Id_ProveidorsGrupsColors = this._currentGrupProveidor.Id_ProveidorsGrupsColors;
               _editingRow.Id_Color = CurrentColor.Id_Color;
               _editingRow.PerDefecte = false;
               
               // Si no existe ninguna relación por defecto se inserta como PerDefecte
               var relacions = (this._dsEntitatsProveidors.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>().Where(rel => ((rel.RowState != System.Data.DataRowState.Deleted) && (rel.PerDefecte))).ToArray());
               // The check covers the whole relation table, not just this group, and runs again on
               // each pass. With three new colours and no default yet, the first one added becomes
               // PerDefecte and the next two do not. If the first is skipped as a duplicate, the
               // second becomes the default instead.
               if (relacions.Length == 0)_editingRow.PerDefecte = true;


               var grupcolors = (this._dsEntitatsProveidors.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>().Where(grupcolor => (grupcolor.RowState != System.Data.DataRowState.Deleted)).ToArray());
               var grupsproveidor = (this._dsEntitatsProveidors.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>().Where(provgrupcolor => (provgrupcolor.RowState != System.Data.DataRowState.Deleted) && (provgrupcolor.Id_Proveidor == this._currentGrupProveidor.Id_Proveidor) && (provgrupcolor.Id_GrupColors == this._currentGrupProveidor.Id_GrupColors)).ToArray());
               // Joins the non-deleted relations with this supplier's rows for the same group,
               // then keeps only those for the colour being added. A non-empty result means the
               // link already exists.
               var lstRelacionColorGrupProveedorSelected = (from grupcolor in grupcolors
                                       join provgrupcolor in grupsproveidor on grupcolor.Id_ProveidorsGrupsColors equals provgrupcolor.Id_ProveidorsGrupsColors
                                       select new { grupcolor, provgrupcolor }).
                                       Where(a => (a.grupcolor.RowState != System.Data.DataRowState.Deleted) &&
                                       (a.provgrupcolor.Id_Proveidor == _currentGrupProveidor.Id_Proveidor) &&
                                       (a.provgrupcolor.Id_GrupColors == _currentGrupProveidor.Id_GrupColors) &&
                                       (a.grupcolor.Id_Color == _editingRow.Id_Color)).Select(a=>a.grupcolor).ToArray();
               // Rows added on earlier passes are already in the table, so they count in this
               // check too.
               if (lstRelacionColorGrupProveedorSelected.Count() == 0)
               _dsEntitatsProveidors.RelacioGrupColorProveidorColor.AddRelacioGrupColorProveidorColorRow(_editingRow);
            }
            // Set even when nothing was selected or every colour was already linked.
            _formResult = true;
            this.Close();
        }

        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {
            _formResult = false;
            this.Close();
        }

        private void Text_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Keys accepted by neither helper are swallowed. Return is checked separately, so it
            // always triggers a search.
            if (!TelleZo.Resources.Helpers.IsValidKey(e) && !TelleZo.Resources.Helpers.IsValidLetterKey(e))
                e.Handled = true;

            if (e.Key == System.Windows.Input.Key.Return)
                this.btnSearch_Click(sender, e);
        }

        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // With an empty colour table the search does nothing and the grid is left as it is.
            if (_gestorColors.DataSet.Colors.Rows.Count > 0)
            {
                // The filtered rows are merged into a fresh DSColors, so the grid shows copies and
                // the manager's own table is never bound here.
                var colors = _gestorColors.DataSet.Colors.Cast<DSColors.ColorsRow>().Where(row => (row.RowState != System.Data.DataRowState.Deleted) && HasColumnsMatches(row)).ToArray();
                if (colors.Length > 0)
                {
                    using (DSColors dsFiltered = new DSColors())
                    {

                        dsFiltered.Merge(colors.ToArray());
                        this.RadGridColors.DataContext = dsFiltered;

                        this.RadGridColors.ItemsSource = dsFiltered.Colors;
                        this.RadGridColors.Rebind();
                    }
                }
                else
                {
                    // When nothing matches, the grid is emptied rather than left on the previous
                    // results.
                    this.RadGridColors.DataContext = null;

                    this.RadGridColors.ItemsSource = null;
                    this.RadGridColors.Rebind();
                }
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the box puts the full manager table back as the grid source, without the
            // filtering copy used by the search.
            this.txtSearchText.Text = "";
            this.RadGridColors.DataContext = this._gestorColors;
            this.RadGridColors.ItemsSource = _gestorColors.DataSet.Colors;
        }
        #endregion

        #region Private methods

        private void InitGestorsAndControls()
        {
            // All colours are loaded first. Non-deleted rows are then merged into a separate
            // DSColors that the grid binds to.
            _gestorColors.fillAllColor();
            ColNom.DataContext = _gestorColors;

            var colors = _gestorColors.DataSet.Colors.Cast<DSColors.ColorsRow>().Where(row => row.RowState != System.Data.DataRowState.Deleted).ToArray();
            using (DSColors dsColors = new DSColors())
            {
                dsColors.Merge(colors);
                this.RadGridColors.DataContext = dsColors;

                this.RadGridColors.ItemsSource = dsColors.Colors;
                this.RadGridColors.Rebind();
            }
        }

        /// <summary>
        /// Returns true when the trimmed search text is empty. Otherwise it returns true on the
        /// first grid column whose UniqueName names a column of the row and whose upper-cased value
        /// matches. For example, "ro" becomes "RO" and matches a Nom of "Rojo". Columns with no
        /// UniqueName, or one not found in the row's table, are skipped.
        /// </summary>
        private bool HasColumnsMatches(System.Data.DataRow row)
        {
            bool result = false;
            if (this.txtSearchText.Text.Trim().Length == 0) return true;
            // The trimmed, upper-cased search text is used as a regular expression, so characters
            // such as '.' or '*' act as patterns. Text that is not a valid pattern is matched as a
            // literal instead.
            Regex rgx = Functions.SearchRegex(this.txtSearchText.Text.Trim().ToUpper());

            foreach (Telerik.Windows.Controls.GridViewColumn viewColumn in this.RadGridColors.Columns)
            {
                if ((viewColumn.UniqueName != null) && viewColumn.UniqueName.Length > 0)
                {
                    if (row.Table.Columns.Contains(viewColumn.UniqueName))
                    {
                        if (rgx.IsMatch(row[viewColumn.UniqueName].ToString().ToUpper()))
                        {
                            result = true;
                            break;
                        }
                    }

                }
            }

            rgx = null;

            return result;
        }
        #endregion

        #region IDisposable Members
        bool disposed = false;
        /// <summary>
        /// Disposes the data and managers, unhooks the handlers, clears the bindings and images,
        /// then forces a garbage collection. It does not close the window.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.Collect();
        }

        /// <summary>
        /// The disposed flag makes later calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                // If disposing equals true, dispose all managed 
                // and unmanaged resources.
                if (disposing)
                {
                    // Dispose managed resources.

                    // Drop data and gestores
                    if (_dsEntitatsProveidors != null)         _dsEntitatsProveidors.Dispose();
                    // This is the Proveidor passed in by the caller, together with its dataset
                    // above, so the caller must not use either after calling Dispose.
                    if (_gestorProveidors != null)             _gestorProveidors.Dispose();
                    if (_gestorGrupColor != null)              _gestorGrupColor.Dispose();
                    if (_gestorColors != null)                 _gestorColors.Dispose();

                    // Unwire controls events.
                    this.BtAcceptar.Click -= new RoutedEventHandler(BtAcceptar_Click);
                    // Each handler is removed by method, which detaches the delegate hooked up for
                    // that method.
                    this.BtCancelar.Click -= new RoutedEventHandler(BtCancelar_Click);
                    this.btnDelete.Click -= new RoutedEventHandler(btnDelete_Click);
                    this.btnSearch.Click -= new RoutedEventHandler(btnSearch_Click);
                    this.txtSearchText.KeyDown -= new System.Windows.Input.KeyEventHandler(Text_KeyDown);
                    this.MouseLeftButtonDown -= new System.Windows.Input.MouseButtonEventHandler(Window_MouseLeftButtonDown);

                    // Unbind all controls.
                    System.Windows.Data.BindingOperations.ClearBinding(this.BtAcceptar, ContentProperty);
                    // Only the Content or Text property of each listed control is cleared. Other
                    // bindings stay.
                    System.Windows.Data.BindingOperations.ClearBinding(this.BtCancelar, ContentProperty);
                    System.Windows.Data.BindingOperations.ClearBinding(this.btnDelete, ContentProperty);
                    System.Windows.Data.BindingOperations.ClearBinding(this.btnSearch, ContentProperty);
                    System.Windows.Data.BindingOperations.ClearBinding(this.LbTitol, System.Windows.Controls.TextBlock.TextProperty);
                    System.Windows.Data.BindingOperations.ClearBinding(this.BtAcceptarText, System.Windows.Controls.TextBlock.TextProperty);
                    System.Windows.Data.BindingOperations.ClearBinding(this.BtCancelarText, System.Windows.Controls.TextBlock.TextProperty);

                    // Erase image.
                    this.BtAcceptarImage.Source = null;
                    // Dropping the image sources releases the references the buttons hold.
                    this.BtCancelarImage.Source = null;

            }

                // Note disposing has been done.
                disposed = true;
            }
        }
        #endregion
    }
}
