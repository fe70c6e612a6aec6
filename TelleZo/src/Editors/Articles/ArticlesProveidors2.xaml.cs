/*
 * A WPF dialog that lets the user pick suppliers to link to the current article. Search lists the
 * rows of the supplier gestor's ProveidorsVista that are not yet linked to the article and that
 * match the search text in any grid column. Accept adds one ArticlesProveidors row per selected
 * supplier to the article gestor's dataset, in memory only, and Cancel can roll back that table in
 * modify mode. Callers read FormResult after the window closes to learn which button closed it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using TelleZo.Resources;
using Sys.CoreGestor.DAL.FamiliesArticles;
using TelleZo.Resources.idiomas;
using Sys.CoreGestor.DAL.Entitats;
using System.Windows.Input;
using System.Linq;
using System.Text.RegularExpressions;

namespace TelleZo.Editors.Articles
{
    public partial class ArticlesProveidors2 : Window                                            
    {
        #region Fields (9) 

        /// <summary>
        /// The article gestor's own dataset, so rows added on Accept land directly in the caller's
        /// data.
        /// </summary>
        private DSFamiliesArticles _dsArticles;
        /// <summary>
        /// Supplies the Id_Article that Search uses to exclude suppliers already linked to the
        /// article.
        /// </summary>
        private Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.ArticlesProveidorsRow _editingRow;
        private Sys.CoreGestor.BLL.Articles.Article _gestorArticles;
        private Sys.CoreGestor.BLL.Proveidors.Proveidor _gestorProveidors = new Sys.CoreGestor.BLL.Proveidors.Proveidor();
        /// <summary>
        /// Set to true only by Accept and to false by Cancel.
        /// </summary>
        private bool _formResult = false;
        private bool _modifing = false;
        private bool _canRejectChanges = false;
        private bool _visible = true;

        bool disposed = false;

        #endregion Fields 

        #region Constructors (1) 

        public ArticlesProveidors2(Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.ArticlesProveidorsRow row, bool modifing, Sys.CoreGestor.BLL.Articles.Article gestorArticles, bool _visibleFields)
        {
            InitializeComponent();

            _gestorArticles = gestorArticles;
            _dsArticles = _gestorArticles.DataSet;
            _visible = _visibleFields;
            _editingRow = row;
            _modifing = modifing;
            LbTitol.Text = LbTitol.Text + " " + gestorArticles.FilaArticle.Referencia.ToString();
            // In modify mode, Cancel may reject changes only when the passed row was not already
            // Modified on entry. This keeps edits made before the dialog opened from being thrown
            // away.
            if (_modifing) _canRejectChanges = (row.RowState != DataRowState.Modified);
            InitGestorsAndControls();
        }



        #endregion Constructors 

        #region Properties (2) 
        public bool FormResult
        {
            get { return _formResult; }
        }
        public bool Visible
        {
            get { return _visible; }
            set { _visible = value; }
        }
        #endregion Properties 

        #region Methods (10) 

        // Private Methods (10) 
        private void InitGestorsAndControls()
        {
            // Suppliers must be loaded first, because Search does nothing while ProveidorsVista is
            // empty.
            _gestorProveidors.fillAllProveidors();
            Search();
        }

        private bool IsValidForm()
        {
            bool _result = true;
         
            return _result;
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {
            if (IsValidForm())
            {

                foreach (DSEntitats.ProveidorsVistaRow row in RadGridProveidors.SelectedItems)
                {
                    // This local shadows the field. Each selected supplier gets a fresh, still
                    // detached row.
                    DSFamiliesArticles.ArticlesProveidorsRow _editingRow = _dsArticles.ArticlesProveidors.NewArticlesProveidorsRow();
                    _editingRow.Id_Article = _gestorArticles.FilaArticle.Id_Article;
                    _editingRow.Id_Proveidor = row.Id_Proveidor;
                    _editingRow.PerDefecte = false;
                    // DataTable.Select sees current rows, including those added in earlier passes
                    // of this loop. For example, if the article has no default and the user
                    // selects A then B, only A gets PerDefecte true.
                    DSFamiliesArticles.ArticlesProveidorsRow[] existenciesPerdefecteRow = (DSFamiliesArticles.ArticlesProveidorsRow[])_gestorArticles.DataSet.ArticlesProveidors.Select("Id_Article = " + _editingRow.Id_Article + " AND PerDefecte = 1");
                    if (existenciesPerdefecteRow.Count() == 0) _editingRow.PerDefecte = true;
                    // Links marked Deleted are ignored, so a supplier whose link was deleted can
                    // be linked again. The row is added only when no live link to that supplier
                    // exists.
                    var proveidorsArticle = _dsArticles.ArticlesProveidors.Cast<DSFamiliesArticles.ArticlesProveidorsRow>().Where(
                        artprov => artprov.RowState != DataRowState.Deleted &&
                                           artprov.Id_Proveidor == _editingRow.Id_Proveidor &&
                                           artprov.Id_Article == _editingRow.Id_Article).
                        AsQueryable();
                    if (proveidorsArticle.Count() == 0) _dsArticles.ArticlesProveidors.AddArticlesProveidorsRow(_editingRow);
                }
                _formResult = true;
                Close();
            }
        }

        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {
            // RejectChanges acts on the whole ArticlesProveidors table, undoing every pending
            // change in it, not just one row.
            if (_modifing && _canRejectChanges) _gestorArticles.DataSet.ArticlesProveidors.RejectChanges();

            if (_modifing && !IsValidForm())
            {
                MessageBox.Show(idiomas.mb_ArticlesProveidors2_1, idiomas.mb_error_de_validacion, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
            else
            {
                _formResult = false;
                Close();
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the text makes HasColumnsMatches accept every row, so the full list of
            // unlinked suppliers comes back.
            txtSearchText.Text = "";
            Search();
        }

        private void Text_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys that neither Helpers check accepts are marked handled and never reach the text
            // box.
            if (!(Helpers.IsValidKey(e) || Helpers.IsValidLetterKey(e))) e.Handled = true;
        }

        private void Text_KeyUp(object sender, KeyEventArgs e)
        {
            // The filter is rebuilt on every key release, so the list follows the text as it is
            // typed.
            Search();              
        }

        private void Search()
        {
            // With no suppliers loaded, the grid keeps whatever it last showed.
            if (_gestorProveidors.DataSet.ProveidorsVista.Rows.Count > 0)
            {
                // IDs of suppliers already linked to the article, skipping rows marked Deleted.
                List<long> idsProveidors = _gestorArticles.DataSet.ArticlesProveidors.Cast<DSFamiliesArticles.ArticlesProveidorsRow>().Where(
                        arts => arts.RowState != DataRowState.Deleted && arts.Id_Article == _editingRow.Id_Article).Select(arts => arts.Id_Proveidor).ToList();

                // This runs the same filter as the query below, only to decide whether there is
                // anything to bind.
                int count = _gestorProveidors.DataSet.ProveidorsVista.Cast<DSEntitats.ProveidorsVistaRow>().
                Where(row =>
                    row.RowState != DataRowState.Deleted &&
                    !idsProveidors.Contains(row.Id_Proveidor) &&
                    (HasColumnsMatches(row))).Count();
                if (count > 0)
                {
                    DSEntitats.ProveidorsVistaRow[] rows = _gestorProveidors.DataSet.ProveidorsVista.Cast<DSEntitats.ProveidorsVistaRow>().
                    Where(row =>
                        row.RowState != DataRowState.Deleted &&
                        !idsProveidors.Contains(row.Id_Proveidor) &&
                        (HasColumnsMatches(row))).ToArray<DSEntitats.ProveidorsVistaRow>();

                    // Merge copies the matching rows into a new DSEntitats. The grid therefore
                    // shows only the filtered set, separate from the gestor's full table.
                    using (DSEntitats dsEntitats = new DSEntitats())
                    {
                        dsEntitats.Merge(rows);
                        ColId_Proveidor.DataContext = dsEntitats.ProveidorsVista;
                        ColNomFiscal.DataContext = dsEntitats.ProveidorsVista;
                        RadGridProveidors.DataContext = dsEntitats;
                        RadGridProveidors.ItemsSource = dsEntitats.ProveidorsVista;
                    }
                }
                else
                {
                    // When nothing matches, the grid is unbound and Rebind redraws it empty.
                    RadGridProveidors.DataContext = null;
                    RadGridProveidors.ItemsSource = null;
                    RadGridProveidors.Rebind();
                }
            }
        }

        /// <summary>
        /// Returns true for blank search text. Otherwise it returns true on the first grid column
        /// whose UniqueName exists in the row and whose value matches. For example, the text "bar"
        /// becomes "BAR" and matches a NomFiscal of "BARNA SL".
        /// </summary>
        private bool HasColumnsMatches(DataRow row)
        {
            bool _result = false;

            if (txtSearchText.Text.Trim().Length==0) return true;

            // The trimmed, upper-cased search text is used as a regular expression, not as a
            // literal, and is matched against the upper-cased value, making the search
            // case-insensitive. Text that is not a valid pattern is matched as a literal
            // instead.
            Regex _regex = Functions.SearchRegex(txtSearchText.Text.Trim().ToUpper());
            // Only columns currently defined on the grid are searched, so adding or removing a
            // grid column changes what the search covers.
            foreach (var columns in RadGridProveidors.Columns)
            {
                if (columns.UniqueName != null && columns.UniqueName.Length > 0)
                {
                    if (row.Table.Columns.Contains(columns.UniqueName))
                    {
                        if (_regex.IsMatch(row[columns.UniqueName].ToString().ToUpper()))
                        {
                            _result = true;
                            break;
                        }
                    }
                }
            }
            return _result;
        }

        #endregion Methods 

        #region Release (2) 

        /// <summary>
        /// Runs the managed cleanup and then forces a garbage collection.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.Collect();
        }

        /// <summary>
        /// Disposes the supplier gestor, clears the column bindings and detaches the window's
        /// handlers. The disposed flag turns any later call into a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (_editingRow != null) _editingRow = null;
                    if (_gestorProveidors != null) _gestorProveidors.Dispose();

                    System.Windows.Data.BindingOperations.ClearBinding(ColId_Proveidor, TextBlock.TextProperty);
                    System.Windows.Data.BindingOperations.ClearBinding(ColId_Proveidor, TextBlock.TextProperty);
                    System.Windows.Data.BindingOperations.ClearBinding(ColNomFiscal, TextBlock.TextProperty);
                    BtAcceptar.Click -= BtAcceptar_Click;
                    BtCancelar.Click -= BtCancelar_Click;
                    this.MouseLeftButtonDown -= Window_MouseLeftButtonDown;

                    
                }
            }
            disposed = true;
        }
        #endregion Release 
    }
}
