/*
 * A dialog that lets the user link color groups to one supplier. The constructor takes the
 * supplier manager's DataSet and supplier id, loads every color group, and fills the grid with the
 * groups this supplier does not have yet. Search and clear rebuild the grid with the same filter,
 * and search also requires a text match in a grid column. Accept adds a link row and a list row to
 * the shared DataSet for each selected group that is not already linked, sets FormResult and
 * closes. Cancel closes with FormResult false, so the caller should read FormResult after the
 * window closes to know whether rows were added.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sys.CoreGestor.BLL.GrupColors;
using Sys.CoreGestor.DAL.Entitats;

namespace TelleZo.Editors.Entitats
{
    /// <summary>
    /// Lógica de interacción para ProveidorsGrupsColors.xaml
    /// </summary>
    public partial class ProveidorsGrupsColors : Window
    {        
        /// <summary>
        /// The same DataSet the caller's supplier manager exposes, so rows added here are visible
        /// to the caller without copying back.
        /// </summary>
        private DSEntitats _dsProveidorsGrupsColors;
        /// <summary>
        /// Holds every color group, loaded once in InitGestorsAndControls; it is the source for the
        /// initial list, for search and for clear.
        /// </summary>
        private GrupColors _gestorGrupColors = new GrupColors();
        /// <summary>
        /// Set only by the Accept and Cancel handlers just before Close.
        /// </summary>
        private bool _formResult = false;
        /// <summary>
        /// Starts at -1 and is replaced in the constructor by the supplier id that every link row
        /// is filtered on and created with.
        /// </summary>
        private long _idProveidor = -1;
        private bool disposed = false;

        public bool FormResult
        {
            get
            {
                return _formResult;
            }
        }

        /// <summary>
        /// The manager must already hold a loaded supplier row, since its id is read from
        /// FilaProveidor before the grid is built.
        /// </summary>
        public ProveidorsGrupsColors(ref Sys.CoreGestor.BLL.Proveidors.Proveidor gestorProveidors)
        {            
            InitializeComponent();
            _dsProveidorsGrupsColors = gestorProveidors.DataSet;            
            _idProveidor = gestorProveidors.FilaProveidor.Id_Proveidor;
            InitGestorsAndControls();
        }

        /// <summary>
        /// Builds the initial grid contents with the same rules as btnDelete_Click, minus clearing
        /// the search text.
        /// </summary>
        private void InitGestorsAndControls()
        {
            _gestorGrupColors.fillAllGrupColors();
            ColId_GrupColors.DataContext = _gestorGrupColors;
            ColNom.DataContext = _gestorGrupColors;

            // Counts live link rows for all suppliers, not only this one; with none at all, every
            // non-deleted group is listed in the else branch.
            if (_dsProveidorsGrupsColors.ProveidorsGrupsColors.Count(t => t.RowState != DataRowState.Deleted) > 0)
            {
                #region
                DataTable dataModify = _dsProveidorsGrupsColors.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>().Where(provcolor => provcolor.RowState != DataRowState.Deleted && provcolor.Id_Proveidor == _idProveidor).CopyToDataTable();
                // When this supplier already links as many groups as exist, no group is left to
                // offer and the grid is not bound at all. For example, with 4 groups and 4 links
                // the grid stays empty; with 4 groups and 1 link it shows 3.
                if (dataModify.Rows.Count != _gestorGrupColors.DataSet.GrupColors.Count(t => t.RowState != DataRowState.Deleted) &&
                    _gestorGrupColors.DataSet.GrupColors.Count(t => t.RowState != DataRowState.Deleted) > 0)
                {
                    // Keeps each non-deleted group whose id is not among this supplier's
                    // non-deleted link rows.
                    var rowsHas = _gestorGrupColors.DataSet.GrupColors.Cast<Sys.CoreGestor.DAL.Colors.DSGrupColors.GrupColorsRow>()
                        .Where(rowColor => rowColor.RowState != DataRowState.Deleted &&
                                        !_dsProveidorsGrupsColors.ProveidorsGrupsColors.Where(provcolor => provcolor.RowState != DataRowState.Deleted && provcolor.Id_Proveidor == _idProveidor)
                                            .Select(provcolor => provcolor.Id_GrupColors).Contains(rowColor.Id_GrupColors)).ToArray();

                    // Merge copies the chosen rows into a fresh typed DataSet so the grid shows a
                    // filtered table rather than the manager's full one.
                    using (Sys.CoreGestor.DAL.Colors.DSGrupColors dsGrupColors = new Sys.CoreGestor.DAL.Colors.DSGrupColors())
                    {
                        // With no rows left, the merge is skipped and the grid is bound to an
                        // empty table.
                        if (rowsHas != null && rowsHas.Length != 0)
                            dsGrupColors.Merge(rowsHas);
                        RadGridGrupColors.DataContext = dsGrupColors;
                        RadGridGrupColors.ItemsSource = dsGrupColors.GrupColors;
                        RadGridGrupColors.Rebind();
                    }
                }
                #endregion
            }
            else
            {
                #region
                var rows = _gestorGrupColors.DataSet.GrupColors.Cast<Sys.CoreGestor.DAL.Colors.DSGrupColors.GrupColorsRow>()
                                        .Where(rowColor => rowColor.RowState != DataRowState.Deleted).ToArray();
                using (Sys.CoreGestor.DAL.Colors.DSGrupColors dsGrupColors = new Sys.CoreGestor.DAL.Colors.DSGrupColors())
                {
                    if (rows != null && rows.Length != 0)
                        dsGrupColors.Merge(rows);
                    RadGridGrupColors.DataContext = dsGrupColors;
                    RadGridGrupColors.ItemsSource = dsGrupColors.GrupColors;
                    RadGridGrupColors.Rebind();
                }
                #endregion
            }
        }

        /// <summary>
        /// Lets the user drag the window by clicking anywhere on its background.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// For each selected grid row, builds a link row and a matching list row, then adds both
        /// only if the link does not already exist, keeping the two tables in step.
        /// </summary>
        private void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {
            foreach (DataRow row in RadGridGrupColors.SelectedItems)
            {
                DSEntitats.ProveidorsGrupsColorsRow _editingRow = _dsProveidorsGrupsColors.ProveidorsGrupsColors.NewProveidorsGrupsColorsRow();
                DSEntitats.LlistaProveidorsGrupsColorsRow llistaFila = _dsProveidorsGrupsColors.LlistaProveidorsGrupsColors.NewLlistaProveidorsGrupsColorsRow();
                _editingRow.Id_Proveidor = _idProveidor;
                // The first column of the grid's table is read as the group id, so it must hold an
                // int.
                _editingRow.Id_GrupColors = (int)row[0];

                #region
                llistaFila.Id_Proveidor = _idProveidor;
                llistaFila.Id_GrupColors = (int)row[0];
                // Loads the single group again to copy its name into the list row; if the load
                // fails, Nom is left unset.
                using (Sys.CoreGestor.BLL.GrupColors.GrupColors gestorgrupColors = new Sys.CoreGestor.BLL.GrupColors.GrupColors())
                {
                    gestorgrupColors.fillGrupColors((int)row[0]);                    
                    if (gestorgrupColors.Loaded)
                        llistaFila.Nom = gestorgrupColors.FilaGrupColors.Nom;
                }
                #endregion

                // With no live link rows at all, no duplicate is possible and both rows are added
                // directly.
                if (_dsProveidorsGrupsColors.ProveidorsGrupsColors.Count(t => t.RowState != DataRowState.Deleted) > 0)
                {
                    // Looks for a live link with the same supplier and group. For example, if
                    // supplier 7 already links group 3 and the user selects 3 and 5, only group 5
                    // gets new rows.
                    IQueryable<DSEntitats.ProveidorsGrupsColorsRow> IQThisProveidorGColor = _dsProveidorsGrupsColors.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>()
                        .Where(prov => prov.RowState != DataRowState.Deleted &&
                                prov.Id_Proveidor == _editingRow.Id_Proveidor && prov.Id_GrupColors == _editingRow.Id_GrupColors).AsQueryable();

                    if(IQThisProveidorGColor.Count() == 0)
                    {
                        _dsProveidorsGrupsColors.ProveidorsGrupsColors.AddProveidorsGrupsColorsRow(_editingRow);
                        _dsProveidorsGrupsColors.LlistaProveidorsGrupsColors.AddLlistaProveidorsGrupsColorsRow(llistaFila);
                    }
                }
                else
                {
                    _dsProveidorsGrupsColors.ProveidorsGrupsColors.AddProveidorsGrupsColorsRow(_editingRow);
                    _dsProveidorsGrupsColors.LlistaProveidorsGrupsColors.AddLlistaProveidorsGrupsColorsRow(llistaFila);
                }
            }
            // FormResult becomes true even when nothing was selected or every selection was a
            // duplicate.
            _formResult = true;
            Close();
        }
        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {
            _formResult = false;
            Close();
        }

        /// <summary>
        /// Keys that pass neither helper check are marked handled, which stops them from reaching
        /// the text box.
        /// </summary>
        private void Text_KeyDown(object sender, KeyEventArgs e)
        {
            if (!TelleZo.Resources.Helpers.IsValidKey(e) && !TelleZo.Resources.Helpers.IsValidLetterKey(e))
                e.Handled = true;

            // Return runs the search as if the search button were pressed.
            if (e.Key == Key.Return)
                btnSearch_Click(sender, e);
        }

        /// <summary>
        /// Rebuilds the grid with the same rules as the initial load, adding HasColumnsMatches so
        /// only groups matching the search text remain.
        /// </summary>
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            if (_dsProveidorsGrupsColors.ProveidorsGrupsColors.Count(t => t.RowState != DataRowState.Deleted) > 0)
            {
                #region
                DSEntitats.ProveidorsGrupsColorsRow[] dataModify = _dsProveidorsGrupsColors.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>().Where(provcolor => provcolor.RowState != DataRowState.Deleted && provcolor.Id_Proveidor == _idProveidor).ToArray();
                // As in the initial load, when this supplier links as many groups as exist the
                // grid is left as it was.
                if (dataModify.Length != _gestorGrupColors.DataSet.GrupColors.Count(t => t.RowState != DataRowState.Deleted) &&
                    _gestorGrupColors.DataSet.GrupColors.Count(t => t.RowState != DataRowState.Deleted) > 0)
                {
                    var rowsHas = _gestorGrupColors.DataSet.GrupColors.Cast<Sys.CoreGestor.DAL.Colors.DSGrupColors.GrupColorsRow>()
                        .Where(rowColor => rowColor.RowState != DataRowState.Deleted &&
                                        !_dsProveidorsGrupsColors.ProveidorsGrupsColors.Where(provcolor => provcolor.RowState != DataRowState.Deleted && provcolor.Id_Proveidor == _idProveidor)
                                            .Select(provcolor => provcolor.Id_GrupColors).Contains(rowColor.Id_GrupColors) && HasColumnsMatches(rowColor)).ToArray();

                    using (Sys.CoreGestor.DAL.Colors.DSGrupColors dsGrupColors = new Sys.CoreGestor.DAL.Colors.DSGrupColors())
                    {
                        if (rowsHas != null && rowsHas.Length != 0)
                            dsGrupColors.Merge(rowsHas);
                        RadGridGrupColors.DataContext = dsGrupColors;
                        RadGridGrupColors.ItemsSource = dsGrupColors.GrupColors;
                        RadGridGrupColors.Rebind();
                    }
                }
                #endregion
            }
            else
            {
                #region
                var rows = _gestorGrupColors.DataSet.GrupColors.Cast<Sys.CoreGestor.DAL.Colors.DSGrupColors.GrupColorsRow>()
                                        .Where(rowColor => rowColor.RowState != DataRowState.Deleted && HasColumnsMatches(rowColor)).ToArray();
                using (Sys.CoreGestor.DAL.Colors.DSGrupColors dsGrupColors = new Sys.CoreGestor.DAL.Colors.DSGrupColors())
                {
                    if (rows != null && rows.Length != 0)
                        dsGrupColors.Merge(rows);
                    RadGridGrupColors.DataContext = dsGrupColors;
                    RadGridGrupColors.ItemsSource = dsGrupColors.GrupColors;
                    RadGridGrupColors.Rebind();
                }
                #endregion
            }
        }

        /// <summary>
        /// Clears the search text and rebuilds the unfiltered list of groups not yet linked to this
        /// supplier.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            txtSearchText.Text = "";
            if (_dsProveidorsGrupsColors.ProveidorsGrupsColors.Count(t => t.RowState != DataRowState.Deleted) > 0)
            {
                #region
                DSEntitats.ProveidorsGrupsColorsRow[] dataModify = _dsProveidorsGrupsColors.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>().Where(provcolor => provcolor.RowState != DataRowState.Deleted && provcolor.Id_Proveidor == _idProveidor).ToArray();
                if (dataModify.Length != _gestorGrupColors.DataSet.GrupColors.Count(t => t.RowState != DataRowState.Deleted) &&
                    _gestorGrupColors.DataSet.GrupColors.Count(t => t.RowState != DataRowState.Deleted) > 0)
                {
                    var rowsHas = _gestorGrupColors.DataSet.GrupColors.Cast<Sys.CoreGestor.DAL.Colors.DSGrupColors.GrupColorsRow>()
                        .Where(rowColor => rowColor.RowState != DataRowState.Deleted &&
                                        !_dsProveidorsGrupsColors.ProveidorsGrupsColors.Where(provcolor => provcolor.RowState != DataRowState.Deleted && provcolor.Id_Proveidor == _idProveidor)
                                            .Select(provcolor => provcolor.Id_GrupColors).Contains(rowColor.Id_GrupColors)).ToArray();

                    using (Sys.CoreGestor.DAL.Colors.DSGrupColors dsGrupColors = new Sys.CoreGestor.DAL.Colors.DSGrupColors())
                    {
                        if (rowsHas != null && rowsHas.Length != 0)
                            dsGrupColors.Merge(rowsHas);
                        RadGridGrupColors.DataContext = dsGrupColors;
                        RadGridGrupColors.ItemsSource = dsGrupColors.GrupColors;
                        RadGridGrupColors.Rebind();
                    }
                }
                #endregion
            }
            else
            {
                #region
                var rows = _gestorGrupColors.DataSet.GrupColors.Cast<Sys.CoreGestor.DAL.Colors.DSGrupColors.GrupColorsRow>()
                                        .Where(rowColor => rowColor.RowState != DataRowState.Deleted).ToArray();
                using (Sys.CoreGestor.DAL.Colors.DSGrupColors dsGrupColors = new Sys.CoreGestor.DAL.Colors.DSGrupColors())
                {
                    if (rows != null && rows.Length != 0)
                        dsGrupColors.Merge(rows);
                    RadGridGrupColors.DataContext = dsGrupColors;
                    RadGridGrupColors.ItemsSource = dsGrupColors.GrupColors;
                    RadGridGrupColors.Rebind();
                }
                #endregion
            }
        }

        /// <summary>
        /// Returns true when the search box is blank, or when any grid column whose UniqueName
        /// names a column of the row's table holds a value that matches the search.
        /// </summary>
        private bool HasColumnsMatches(DataRow row)
        {
            bool exists = false;
            if (txtSearchText.Text.Trim().Length == 0)
                return true;

            // The trimmed text is used as a regular expression pattern, or as literal text when it
            // is not a valid pattern. Both the pattern and the
            // values are uppercased, so matching ignores case. For example, "bl" becomes "BL" and
            // matches "Blau".
            System.Text.RegularExpressions.Regex rgx = Functions.SearchRegex(txtSearchText.Text.Trim().ToUpper());

            // Only columns shown in the grid are searched, so a table column with no matching grid
            // column is ignored.
            foreach (Telerik.Windows.Controls.GridViewColumn currentColumn in RadGridGrupColors.Columns)
            {
                if (currentColumn.UniqueName != null && currentColumn.UniqueName.Length > 0)
                {
                    if (row.Table.Columns.Contains(currentColumn.UniqueName))
                    {
                        if (currentColumn.UniqueName != null)
                        {
                            #region
                            // Values are converted with ToString, so numbers match on their text
                            // form; for example, a search for "12" matches id 12 and also 112.
                            if (rgx.IsMatch(row[currentColumn.UniqueName].ToString().ToUpper()))
                            {
                                exists = true;
                                // The first matching column settles the result, so the remaining
                                // columns are not checked.
                                break;
                            }
                            #endregion
                        }
                    }
                }
            }

            rgx = null;
            return exists;
        }

        /// <summary>
        /// Forces a garbage collection after releasing the DataSets.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.Collect();
        }
        /// <summary>
        /// The disposed flag makes repeat calls do nothing; disposing is true only when called
        /// through Dispose().
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    // This disposes the DataSet obtained from the caller's supplier manager, not a
                    // copy.
                    if (_dsProveidorsGrupsColors != null) _dsProveidorsGrupsColors.Dispose();
                    if (_gestorGrupColors != null) _gestorGrupColors.Dispose();                  
                }
            }
            this.disposed = true;
        }
    }
}
