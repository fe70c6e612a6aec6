/*
 * Saves the wizard's eight material lists as dataset rows, one row per item. The content pass asks
 * the base manager for a row under the current document line and fills it from the item. The
 * complex-parts pass builds a part row for the current complex article in _dsArticlesComplex. Both
 * passes walk the same lists in the same order and return true.
 */
using System.Data;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using System.ComponentModel;


using MessageBox = Telerik.Windows.Controls.RadWindow;

namespace TelleZo
{
  /// <summary>
  /// Lógica de interacción para Assitent.xaml
  /// </summary>
  public partial class Assistent
  {
    private bool GuardarLiniesContent(Sys.CoreGestor.DAL.Documents.DSDocuments ds)
    {
      BindingList<MaterialItem>[] grids = { _tapajuntasItems, _cristalesItems, _persianasItems, _mosquiterasItems, _acabatsItems, _montatgesItems, _transporteItems, _varisItems };
      foreach (BindingList<MaterialItem> grid in grids)
      {
        foreach (MaterialItem item in grid)
        {
          // The row is keyed by the current document line and the item's article.
          DataRow rowContent = _gestorBaseDocs.newRowLineaContent(ds, _Id_DocumentLinea, item.Id_Article);
          MappingMaterialItemToLineaContent(item, ref rowContent);
        }
      }

      return true;
    }

    private bool GuardarLiniesComplexParts(Sys.CoreGestor.DAL.FamiliesArticles.DSArticlesComplex ds)
    {
      BindingList<MaterialItem>[] grids = { _tapajuntasItems, _cristalesItems, _persianasItems, _mosquiterasItems, _acabatsItems, _montatgesItems, _transporteItems, _varisItems };
      foreach (BindingList<MaterialItem> grid in grids)
      {
        foreach (MaterialItem item in grid)
        {
          var rowPartComplex = _dsArticlesComplex.ArticlesComplexParts.NewArticlesComplexPartsRow();
          // The parent id is set first, so every part links to the current complex article.
          rowPartComplex.Id_ArticleComplex = _rowArticleComplex.Id_ArticleComplex;
          MappingMaterialItemToLineaArticleComplexPart(item, ref rowPartComplex);

          // The row is added only after mapping, so it enters the table with its fields already
          // filled.
          _dsArticlesComplex.ArticlesComplexParts.AddArticlesComplexPartsRow(rowPartComplex);
        }
      }

      return true;
    }
  }
}
