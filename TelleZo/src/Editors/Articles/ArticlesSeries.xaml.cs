/*
 * A modal WPF window for choosing series to link to one supplier-article row. On construction it
 * loads every series and fills the grid with those not yet linked to the editing row's
 * Id_ArticleProveidor that also match the search box. Accept adds one ArticleProveidorSerie row
 * per selected grid item to the article manager's dataset and skips pairs that are already there.
 * Cancel can roll that table back. FormResult tells the caller which button closed the window, and
 * each key release in the search box runs the filter again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.DAL.Series;
using Telerik.Windows.Controls;
using TelleZo.Resources;
using Sys.CoreGestor.BLL.Series;
using System.Text.RegularExpressions;
using System.Data;

namespace TelleZo.Editors.Articles
{
    public partial class ArticlesSeries
    {
        #region Variables
        /// <summary>
        /// This is the article manager's own dataset, so the link rows added on Accept land in the
        /// caller's ArticleProveidorSerie table.
        /// </summary>
        DSFamiliesArticles _dsArticles;
        /// <summary>
        /// Every new link takes its Id_ArticleProveidor from this row, and Search uses the same id
        /// to hide series that are already linked.
        /// </summary>
        DSFamiliesArticles.ArticleProveidorSerieRow _editingRow;
        Article _gestorArticles;
        private Serie _gestorSeries = new Serie();
        /// <summary>
        /// Only Accept sets this to true, so a window closed any other way reports false.
        /// </summary>
        private bool _formResult = false;
        private bool _modifing = false;
        private bool _canRejectChanges = false;
        #endregion

        #region La nostra
        public bool FormResult { get { return _formResult; } }

        private bool disposed = false;
        #endregion

        #region Constructores
        public ArticlesSeries(DSFamiliesArticles.ArticleProveidorSerieRow row, bool modifing, Article gestorArticles)
        {
            InitializeComponent();
            _gestorArticles = gestorArticles;
            _dsArticles = _gestorArticles.DataSet;
            this._editingRow = row;
            _modifing = modifing;
            LbTitol.Text += gestorArticles.FilaArticle.Referencia.ToString();
            // Cancel rolls the table back only when this is true. If the row was already Modified
            // when the window opened, no rollback happens and those earlier edits stay.
            if( _modifing )_canRejectChanges = _editingRow.RowState != System.Data.DataRowState.Modified;
            InitGestorsAndControls();
        }
        #endregion

        #region Funciones

        private void InitGestorsAndControls()
        {
            // Series must be loaded before Search runs, because Search leaves the grid untouched
            // when the Series table has no rows.
            _gestorSeries.fillAllSeries();
            Search();
        }

        bool IsValidForm()
        {
            bool valid = true;          
            return valid;
        }

        #endregion

        #region EventHandlers
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {
            if (IsValidForm())
            {                
                // Each selected grid item is cast to a series row, and its id becomes the new
                // link's Id_Serie.
                foreach (var item in RadGridSeries.SelectedItems)
                {
                    // The new row starts with Predeterminat false and all limits and discounts at
                    // zero. It belongs to no table until the Add call below.
                    var _newRow = _dsArticles.ArticleProveidorSerie.NewArticleProveidorSerieRow();
                    _newRow.Id_Serie = ((DSSeries.SeriesRow)item).Id_Serie;
                    _newRow.Id_ArticleProveidor = _editingRow.Id_ArticleProveidor;
                    _newRow.Predeterminat = false;
                    _newRow.AltMaxim = decimal.Zero;
                    _newRow.AltMinim = decimal.Zero;
                    _newRow.AmpleMaxim = decimal.Zero;
                    _newRow.AmpleMinim = decimal.Zero;
                    _newRow.DescompteAlt = decimal.Zero;
                    _newRow.DescompteAmple = decimal.Zero;
                    _newRow.VidreMaxim = decimal.Zero;
                    _newRow.VidreMinim = decimal.Zero;
                    _newRow.MinimAFacturar = decimal.Zero;
                    // A row is added only if no undeleted row holds the same pair. For example, if
                    // the table already has (Id_ArticleProveidor 7, Id_Serie 5), selecting series
                    // 5 adds nothing. An empty table skips the query and adds directly.
                    if (_dsArticles.ArticleProveidorSerie.Count > 0)
                    {
                        var query = (from artprovser in _dsArticles.ArticleProveidorSerie.Cast<DSFamiliesArticles.ArticleProveidorSerieRow>() where artprovser.RowState != DataRowState.Deleted && artprovser.Id_ArticleProveidor == _newRow.Id_ArticleProveidor && artprovser.Id_Serie == _newRow.Id_Serie select artprovser).AsQueryable();
                        if (query.Count() == 0) _dsArticles.ArticleProveidorSerie.AddArticleProveidorSerieRow(_newRow);
                    }
                    else _dsArticles.ArticleProveidorSerie.AddArticleProveidorSerieRow(_newRow);
                }
                _formResult = true;
                this.Close();
            }
        }

        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {
            // RejectChanges undoes every pending change in the whole ArticleProveidorSerie table,
            // not only the rows from this window.
            if (_modifing && _canRejectChanges) _dsArticles.ArticleProveidorSerie.RejectChanges();
            _formResult = false;
            this.Close();
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Empty search text makes HasColumnsMatches accept every row, so all unlinked series
            // show again.
            txtSearchText.Text = "";
            Search();
        }

        private void Text_KeyDown(object sender, KeyEventArgs e)
        {
            // A key gets through if either helper accepts it. Otherwise marking it Handled keeps
            // it out of the text box.
            if (!Helpers.IsValidKey(e))
                if (!Helpers.IsValidLetterKey(e)) e.Handled = true;
        }

        private void Text_KeyUp(object sender, KeyEventArgs e)
        {
            // KeyUp fires after the text box holds the new character, so the filter sees the
            // current text.
            this.Search();
        }

        private void Search()
        {
            if (_gestorSeries.DataSet.Series.Rows.Count > 0)
            {
                // These are the ids of series already linked to the editing row, with deleted
                // links ignored. They are left out of the grid.
                List<int> idsSeries = _gestorArticles.DataSet.ArticleProveidorSerie.Cast<DSFamiliesArticles.ArticleProveidorSerieRow>().Where(arts => arts.RowState != DataRowState.Deleted && arts.Id_ArticleProveidor == _editingRow.Id_ArticleProveidor).Select(arts => arts.Id_Serie).ToList();
                // The count is taken first so that an empty result can clear the grid. The same
                // filter is then run again to collect the rows.
                int count = (from row in _gestorSeries.DataSet.Series.Cast<DSSeries.SeriesRow>() where row.RowState != DataRowState.Deleted && !idsSeries.Contains(row.Id_Serie) && HasColumnsMatches(row) select row).Count();
                if (count > 0)
                {
                    object[] objResult = (from row in _gestorSeries.DataSet.Series.Cast<DSSeries.SeriesRow>() where row.RowState != DataRowState.Deleted && !idsSeries.Contains(row.Id_Serie) && HasColumnsMatches(row) select row).ToArray();

                    using (DSSeries dsSeries = new DSSeries())
                    {
                        // Merge copies the matching rows into a new DSSeries, so the grid is bound
                        // to that copy and not to the manager's Series table.
                        dsSeries.Merge((DataRow[])objResult);
                        ColId_Serie.DataContext = dsSeries.Series;
                        ColNom.DataContext = dsSeries.Series;
                        RadGridSeries.DataContext = dsSeries;
                        this.RadGridSeries.ItemsSource = dsSeries.Series;
                    }
                }
                else
                {
                    // When nothing matches, clearing both sources and calling Rebind leaves the
                    // grid with no rows.
                    RadGridSeries.DataContext = null;
                    RadGridSeries.ItemsSource = null;
                    RadGridSeries.Rebind();
                }
            }
        }

        /// <summary>
        /// La idea de esta función es ver si los datos que está introducciendo el usuario concuerda con algún dato de la fila en alguna columna
        /// Para verificar que concuerdan, la comparación se realiza en mayúsculas por lo que en el buscador todo se forzará a mayúsculas
        /// </summary>
        /// <param name="row">Fila con los datos</param>
        /// <returns></returns>
        private bool HasColumnsMatches(DataRow row)
        {
            bool hasmatch = false;
            // Text that is empty or only whitespace counts as a match for every row.
            if (txtSearchText.Text.Trim().Length == 0) return true;
            // The search text is used as a regular expression pattern, so characters such as "("
            // or "*" keep their regex meaning, and an invalid pattern matches no row.
            Regex rgx;
            try { rgx = new Regex(txtSearchText.Text.Trim().ToUpper()); }
            catch (ArgumentException) { return false; }
            // Only grid columns whose UniqueName names a column of the row's table are tested, and
            // the first hit ends the loop. For example, the text "al" becomes "AL", which matches
            // the value "Aluminio" once it is uppercased to "ALUMINIO".
            foreach (Telerik.Windows.Controls.GridViewColumn item in RadGridSeries.Columns)
            {
                if (item.UniqueName != null)
                {
                    if (item.UniqueName.Length > 0)
                    {
                        if (row.Table.Columns.Contains(item.UniqueName))
                        {
                            if (rgx.IsMatch(row[item.UniqueName].ToString().ToUpper()))
                            {
                                hasmatch = true;
                                break;
                            }
                        }
                    }
                }
            }
            return hasmatch;
        }
        #endregion

        #region Destructor
        public void Dispose()
        {
            Dispose(true);
            GC.Collect();
        }

        /// <summary>
        /// Disposes both datasets and managers, clears the two column bindings and unhooks the
        /// window's handlers. Because _dsArticles is the manager's DataSet, the article manager and
        /// its data are disposed together here.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (_dsArticles != null) _dsArticles.Dispose();
                    if (_editingRow != null) _editingRow = null;
                    if (_gestorArticles != null) _gestorArticles.Dispose();
                    if (_gestorSeries != null) _gestorSeries.Dispose();
                    //descativar eventos y control
                    BindingOperations.ClearBinding(ColId_Serie, TextBlock.TextProperty);
                    BindingOperations.ClearBinding(ColNom, TextBlock.TextProperty);
                    BtAcceptar.Click -= new System.Windows.RoutedEventHandler(BtAcceptar_Click);
                    BtCancelar.Click -= new System.Windows.RoutedEventHandler(BtCancelar_Click);
                    this.MouseLeftButtonDown -= new MouseButtonEventHandler(this.Window_MouseLeftButtonDown);
                }
            }
            // The flag is set even when disposing is false, so a later call with true skips the
            // cleanup branch.
            disposed = true;
        }
        #endregion
    }
}
