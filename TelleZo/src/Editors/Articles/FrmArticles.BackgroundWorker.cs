using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using Sys.CoreGestor.DAL.FamiliesArticles;

namespace TelleZo.Editors.Articles
{
    public partial class FrmArticles
    {
        /// <summary>
        /// The background part of the editor's jobs, chosen by _arguments; RunWorkerCompleted then
        /// shows the result on the UI thread. The grids show copies, so rows are found in the
        /// article's DataSet by their key; deletes are written by the article's next save.
        /// </summary>
        void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (_arguments == "Saving")
            {
                // The price increases of this session go to the history (ArticlesHistorial) with the article.
                _saved = _gestorArticles.Save();
                if (_saved) _gestorAuditoria.Save();
            }
            else if (_arguments == "Deleting ArticlesTarifes")
            {
                foreach (DSFamiliesArticles.ArticlesTarifesRow row in _gestorArticles.DataSet.ArticlesTarifes.Where(t => t.RowState != DataRowState.Deleted && t.Id_ArticleTarifa == _rowArticleTarifa.Id_ArticleTarifa).ToArray())
                    row.Delete();
            }
            else if (_arguments == "Deleting Taules")
            {
                // Saving the article removes the table's rows, columns and prices with it.
                foreach (DSFamiliesArticles.TaulesRow row in _gestorArticles.DataSet.Taules.Where(t => t.RowState != DataRowState.Deleted && t.Id_Taula == _rowTable.Id_Taula).ToArray())
                    row.Delete();
            }
        }

        /// <summary>
        /// Opens the price-per-tariff editor on a new price of the article (nou) or on the price
        /// selected in the grid; a new price the user accepts is added to the article.
        /// </summary>
        private void EditarArticleTarifa(bool nou)
        {
            DSFamiliesArticles.ArticlesTarifesRow row;
            if (nou)
            {
                row = _gestorArticles.DataSet.ArticlesTarifes.NewArticlesTarifesRow();
                row.Id_Article = _gestorArticles.FilaArticle.Id_Article;
                // The editor requires a tariff and has no selector for it: like a new price table, the price
                // is given at the first cost tariff; with none, nothing is opened.
                using (Sys.CoreGestor.BLL.Tarifes.Tarifa gestorTarifas = new Sys.CoreGestor.BLL.Tarifes.Tarifa())
                {
                    gestorTarifas.fillAllTarifes();
                    Sys.CoreGestor.DAL.Tarifes.DSTarifes.TarifesRow tarifaCost = gestorTarifas.DataSet.Tarifes.FirstOrDefault(t => t.RowState != DataRowState.Deleted && t.Cost);
                    if (tarifaCost == null) return;
                    row.Id_Tarifa = tarifaCost.Id_Tarifa;
                }
            }
            else
            {
                DSFamiliesArticles.ArticlesTarifesRow selected = RadGridPreus.SelectedItem as DSFamiliesArticles.ArticlesTarifesRow;
                if (selected == null) return;
                row = _gestorArticles.DataSet.ArticlesTarifes.FirstOrDefault(t => t.RowState != DataRowState.Deleted && t.Id_ArticleTarifa == selected.Id_ArticleTarifa);
                if (row == null) return;
            }

            ArticlesTarifes editor = new ArticlesTarifes(_gestorArticles, row, !nou, _gestorAuditoria);
            Application.Current.MainWindow.IsEnabled = false;
            editor.Owner = Application.Current.MainWindow;
            editor.ShowInTaskbar = false;
            editor.ShowDialog();
            Application.Current.MainWindow.IsEnabled = true;
            if (editor.FormResult)
            {
                if (nou) _gestorArticles.DataSet.ArticlesTarifes.AddArticlesTarifesRow(row);
                RefreshArticlesTarifes(false);
            }
            editor.Dispose();
        }
    }
}
