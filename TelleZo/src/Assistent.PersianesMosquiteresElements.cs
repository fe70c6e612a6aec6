/*
 * Fills the blind and mosquito-net article pickers and grids in the assistant window. Blind
 * articles are loaded into the shared `_auxPersiana2` dataset, narrowed by a supplier and series
 * taken from either the document line or the complex-article row. Mosquito-net articles are loaded
 * into `_auxMosquiteres`; only those with a tariff or a table row are copied into a fresh dataset.
 * Each method ends the same way: it points its search control at the data, rebinds the control,
 * and binds its grid to an item collection.
 */
using TelleZo.Controls;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.DAL.FamiliesArticles;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Windows.Controls.Primitives;
using System.Runtime.CompilerServices;
using Telerik.Windows.Data;
using Classificacions = Sys.CoreGestor.BLL.Articles.Article;


namespace TelleZo
{
    public partial class Assistent : Window
    {
        private void InitPersianasElements2()
        {
            // Supplier and series stay null unless the source row holds a value, and which of them
            // are set then decides which loader runs.
            long? proveidor=null;
            int? serie=null;

            // Simple articles read both values from the document line by column name, while
            // complex articles use the typed row's null checks.
            if (!_IsArticleComplex)
            {
                if (_lineaDocument != null && !Functions.IsEmptyOrNull(_lineaDocument["Id_Proveidor"]))
                    proveidor = (long)_lineaDocument["Id_Proveidor"];

                if (_lineaDocument != null && !Functions.IsEmptyOrNull(_lineaDocument["Id_Serie"]))
                    serie = (int)_lineaDocument["Id_Serie"];
            }
            else
            {
                if (_rowArticleComplex != null && !_rowArticleComplex.IsId_ProveidorNull())
                    proveidor = _rowArticleComplex.Id_Proveidor;

                if (_rowArticleComplex != null && !_rowArticleComplex.IsId_SerieNull())
                    serie = _rowArticleComplex.Id_Serie;
            }


            if (proveidor != null && serie != null)
            {
                // The loader runs only when Articles is still empty, so a later call reuses the
                // rows already loaded.
                if (_auxPersiana2.DataSet.Articles.Rows.Count == 0)
                    _auxPersiana2.fillArticlesByTipusMaterialNoProveidorNoSerie((int)Classificacions.TipusMaterial.Persiana, proveidor.Value, serie.Value);
                
            }

            if (proveidor != null && serie == null)
            {
                if (_auxPersiana2.DataSet.Articles.Rows.Count == 0)
                    _auxPersiana2.fillArticlesByTipusMaterialNoProveidor((int)Classificacions.TipusMaterial.Persiana, proveidor.Value);
                
            }

            if (proveidor == null && serie == null)
            {
                if (_auxPersiana2.DataSet.Articles.Rows.Count == 0)
                    _auxPersiana2.fillArticlesByTipusMaterial((int)Classificacions.TipusMaterial.Persiana);
                
            }



            // The search control browses the same dataset the loader filled, not a copy.
            searchingControlPersianas2.BrowseDataSet = _auxPersiana2.DataSet;
            searchingControlPersianas2.ReBinding();

            // The grid gets the collection as both data context and items source, and `Rebind`
            // refreshes the display.
            RadGridPersiana.DataContext = _persianasItems;
            RadGridPersiana.ItemsSource = _persianasItems;
            RadGridPersiana.Rebind();
        }


        private void InitMosquiterasElements()
        {
            // This starts empty and receives only the article rows selected below.
            var taulesArticles=new DSFamiliesArticles();
            if (_auxMosquiteres.DataSet.Articles.Rows.Count == 0)
                _auxMosquiteres.fillArticlesByTipusMaterial((int)Classificacions.TipusMaterial.Mosquitera);


            // The inner join yields one entry per tariff row, so an article with two tariffs
            // appears twice here. Deleted rows and other material types are dropped.
            var arti = _auxMosquiteres.DataSet.Articles.Cast<DSFamiliesArticles.ArticlesRow>() //Filtra articles
                       .Join(_auxMosquiteres.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>(), art => art.Id_Article, arttarif => arttarif.Id_Article, (art, arttarif) => new { art })
                       .Where(a => a.art.RowState != DataRowState.Deleted && a.art.Id_TipusMaterial == (int)Classificacions.TipusMaterial.Mosquitera)
                       .Select(a => a.art)
                       .ToArray();

            // This uses the same filter as above, but an article must have at least one row in
            // `Taules`.
            var artiWhitTable = _auxMosquiteres.DataSet.Articles.Cast<DSFamiliesArticles.ArticlesRow>() //Filtra articles
                               .Join(_auxMosquiteres.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>(), art => art.Id_Article, arttarif => arttarif.Id_Article, (art, arttarif) => new { art })
                               .Where(a => a.art.RowState != DataRowState.Deleted && a.art.Id_TipusMaterial == (int)Classificacions.TipusMaterial.Mosquitera)
                               .Select(a => a.art)
                               .ToArray();

            if (arti.Length > 0)
            {
                taulesArticles.Merge(arti);
            }

            if (artiWhitTable.Length > 0)
            {
                taulesArticles.Merge(artiWhitTable);
            }
            // The search control sees only the merged articles, not everything loaded into
            // `_auxMosquiteres`.
            searchingControlMosquiteras.BrowseDataSet = taulesArticles;
            searchingControlMosquiteras.ReBinding();

            RadGridMosquitera.DataContext = _mosquiterasItems;
            RadGridMosquitera.ItemsSource = _mosquiterasItems;
            RadGridMosquitera.Rebind();
        }
    }
}
