/*
 * Fills a MaterialItem from an article row of the families-and-articles data set, for the
 * assistant window. It copies the identity, description, reference and the calculation and
 * material types. For slat articles it also takes the interior glass polygon image from the
 * article's stored XML model. When _IsArticle is false it also picks a supplier: it merges the
 * auxiliary data sets that match the material type, then tries the supplier chosen in the search
 * control, then the article's default supplier, then any supplier linked to the article. Supplier
 * and tariff managers are filled lazily before use, and the method returns false when no supplier
 * is selected or none is linked to the article.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TelleZo.Desing;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.DAL.Tarifes;
using System.Xml;
using Telerik.Windows.Controls.GridView;

namespace TelleZo
{
    /// <summary>
    /// Lógica de interacción para Assistent.xaml
    /// </summary>
    public partial class Assistent : Window
    {
        /// <summary>
        /// Writes into item in place and returns true unless the supplier step fails. The tariff
        /// step still runs after such a failure, and the returned value says nothing about whether
        /// a cost tariff was found.
        /// </summary>
        private bool MappingArticleToMaterialItem(DSFamiliesArticles.ArticlesRow rowArticle, ref MaterialItem item)
        {
            bool result = true;

            item.Id_Article = rowArticle.Id_Article;
            // The budget description wins when present, and Descripcio is the fallback, so an
            // article without a budget text still gets a description.
            if (rowArticle.IsDescripcioPressupostNull())
                item.Description = rowArticle.Descripcio;
            else
                item.Description = rowArticle.DescripcioPressupost;
            item.Referencia = rowArticle.Referencia;

            // Each type is kept both as the BLL enum and as the raw int. The later checks in this
            // method compare the int copies on item, not the enums.
            item.TipoCalculo = (Sys.CoreGestor.BLL.Articles.Article.TipoCalculo)rowArticle.Id_TipusCalcul;
            item.IntTipoCalculo = rowArticle.Id_TipusCalcul;
            item.TipusMaterial = (Sys.CoreGestor.BLL.Articles.Article.TipusMaterial)rowArticle.Id_TipusMaterial;
            item.IntTipusMaterial = rowArticle.Id_TipusMaterial;

            // Only slat articles take a picture from the XML model; other material types leave
            // item.Imagen untouched.
            if (rowArticle.Id_TipusMaterial == (int)Sys.CoreGestor.BLL.Articles.Article.TipusMaterial.Lama)
            {
                if (rowArticle != null)
                    if (!rowArticle.IsImatgeNull())
                    {
                        // Any failure here is swallowed, leaving item.Imagen and _imagenPoligono
                        // as they were. Such failures include malformed XML, a model that does not
                        // deserialize, or a null polygon, whose Imagen access throws.
                        try
                        {
                            TelleZo.Desing.Modelo vidro = new TelleZo.Desing.Modelo();
                            XmlDocument xml = new XmlDocument();
                            xml.LoadXml(rowArticle.Imatge);
                            // The Modelo created just above is replaced by the deserialized one,
                            // which is read from the document's root element.
                            vidro = (TelleZo.Desing.Modelo)Sys.CoreGestor.XMLClasses.XMLSerialization.DeSerializateClassFromXml(typeof(TelleZo.Desing.Modelo), xml.DocumentElement);
                            TelleZo.Desing.Poligono pol = vidro.getByTipoAndPosicion(TelleZo.Desing.TipoPoligono.Vidrio, TelleZo.Desing.TipoPosition.Interior);
                            item.Imagen = pol.Imagen;
                           
                            // The same image is also kept in the window field _imagenPoligono, so
                            // the last slat article mapped with a readable model sets its value.
                            _imagenPoligono = pol.Imagen;
                        }
                        catch
                        {
                        }
                    }
            }

            // Supplier and tariff resolution runs only when _IsArticle is false. Otherwise the
            // method returns true right after the fields above.
            if (!_IsArticle)
            {
                // Suppliers are loaded once on demand, because every query below reads
                // gestorProveidors.DataSet.
                if (!gestorProveidors.Loaded)
                    gestorProveidors.fillAllProveidors();

                // A null or empty selection in the supplier search control leaves IdProveidor
                // null. That skips all supplier lookups and makes the method return false, though
                // the tariff step still runs.
                long? IdProveidor = null;
                if (!Functions.IsEmptyOrNull(searchingControlProveidor.SelectedItem))
                    IdProveidor = (long)searchingControlProveidor.SelectedItem;

                if (IdProveidor != null)
                {
                    // A fresh data set combines the two auxiliary sources for the article's
                    // material family, so the joins below see article-supplier, table and tariff
                    // rows from both. Roda reuses the shutter sources and Lama the glass ones,
                    // while Transport has a single source. Any other material type leaves the set
                    // empty, so no supplier is found and the result is false.
                    DSFamiliesArticles dsArticles = new DSFamiliesArticles();

                    switch (rowArticle.Id_TipusMaterial)
                    {
                        case (int)Sys.CoreGestor.BLL.Articles.Article.TipusMaterial.Acabats:
                            dsArticles.Merge(_auxAcabats.DataSet);
                            dsArticles.Merge(_auxAcabats2.DataSet);
                            break;
                        case (int)Sys.CoreGestor.BLL.Articles.Article.TipusMaterial.Muntatges:
                            dsArticles.Merge(_auxMuntatges.DataSet);
                            dsArticles.Merge(_auxMuntatges2.DataSet);
                            break;
                        case (int)Sys.CoreGestor.BLL.Articles.Article.TipusMaterial.Persianes:
                            dsArticles.Merge(_auxPersiana.DataSet);
                            dsArticles.Merge(_auxPersiana2.DataSet);
                            break;
                        case (int)Sys.CoreGestor.BLL.Articles.Article.TipusMaterial.Roda:
                            dsArticles.Merge(_auxPersiana.DataSet);
                            dsArticles.Merge(_auxPersiana2.DataSet);
                            break;
                        case (int)Sys.CoreGestor.BLL.Articles.Article.TipusMaterial.Vidres:
                            dsArticles.Merge(_auxVidres.DataSet);
                            dsArticles.Merge(_auxVidres2.DataSet);
                            break;
                        case (int)Sys.CoreGestor.BLL.Articles.Article.TipusMaterial.Lama:
                            dsArticles.Merge(_auxVidres.DataSet);
                            dsArticles.Merge(_auxVidres2.DataSet);
                            break;
                        case (int)Sys.CoreGestor.BLL.Articles.Article.TipusMaterial.Tapajunts:
                            dsArticles.Merge(_auxTapajunts.DataSet);
                            dsArticles.Merge(_auxTapajunts2.DataSet);
                            break;
                        case (int)Sys.CoreGestor.BLL.Articles.Article.TipusMaterial.Mosquiteres:
                            dsArticles.Merge(_auxMosquiteres.DataSet);
                            dsArticles.Merge(_auxMosquiteres2.DataSet);
                            break;
                        case (int)Sys.CoreGestor.BLL.Articles.Article.TipusMaterial.Varis:
                            dsArticles.Merge(_auxVaris.DataSet);
                            dsArticles.Merge(_auxVaris2.DataSet);
                            break;
                        case (int)Sys.CoreGestor.BLL.Articles.Article.TipusMaterial.Transport:
                            dsArticles.Merge(_auxTransports.DataSet);
                            break;
                    }

                    DSEntitats.ProveidorsVistaRow[] proveidors;
                    // Table-priced articles need a Taules row for this article and the selected
                    // supplier; other articles need an ArticlesTarifes row instead. Either join
                    // can return the same supplier more than once, which does no harm because only
                    // the first entry is read.
                    if (item.IntTipoCalculo == (int)Sys.CoreGestor.BLL.Articles.Article.TipoCalculo.Taula)
                    {
                        proveidors = (
                                    from proveidor in gestorProveidors.DataSet.ProveidorsVista.Cast<DSEntitats.ProveidorsVistaRow>().Where(p => p.RowState != System.Data.DataRowState.Deleted)
                                    join articleproveidors in dsArticles.ArticlesProveidors.Where(ap => ap.RowState != System.Data.DataRowState.Deleted)
                                    on proveidor.Id_Proveidor equals articleproveidors.Id_Proveidor
                                    join taules in dsArticles.Taules.Where(t => t.RowState != System.Data.DataRowState.Deleted)
                                    on new { articleproveidors.Id_Article, articleproveidors.Id_Proveidor } equals new { taules.Id_Article, taules.Id_Proveidor }
                                    where proveidor.RowState != System.Data.DataRowState.Deleted &&
                                          articleproveidors.RowState != System.Data.DataRowState.Deleted &&
                                          articleproveidors.Id_Article == rowArticle.Id_Article &&
                                          articleproveidors.Id_Proveidor == IdProveidor &&
                                          taules.Id_Proveidor == IdProveidor
                                    select proveidor
                            ).ToArray();
                    }
                    else
                    {
                        proveidors = (
                                    from proveidor in gestorProveidors.DataSet.ProveidorsVista.Cast<DSEntitats.ProveidorsVistaRow>()
                                    join articleproveidors in dsArticles.ArticlesProveidors.Where(ap => ap.RowState != System.Data.DataRowState.Deleted)
                                    on proveidor.Id_Proveidor equals articleproveidors.Id_Proveidor
                                    join articletarifes in dsArticles.ArticlesTarifes.Where(at => at.RowState != System.Data.DataRowState.Deleted)
                                    on new { articleproveidors.Id_Article, articleproveidors.Id_Proveidor } equals new { articletarifes.Id_Article, articletarifes.Id_Proveidor }
                                    where proveidor.RowState != System.Data.DataRowState.Deleted &&
                                          articleproveidors.RowState != System.Data.DataRowState.Deleted &&
                                          articleproveidors.Id_Article == rowArticle.Id_Article &&
                                          articleproveidors.Id_Proveidor == IdProveidor
                                    select proveidor
                            ).ToArray();

                    }

                    // Glass articles skip the selected-supplier match even when it exists and go
                    // straight to the default-supplier lookup.
                    if (proveidors.Count() > 0 && item.IntTipusMaterial != (int)Sys.CoreGestor.BLL.Articles.Article.TipusMaterial.Vidres)
                    {
                        item.Id_Proveidor = proveidors[0].Id_Proveidor;
                        item.NomProveidor = proveidors[0].IsNomComercialNull() ? proveidors[0].NomFiscal : proveidors[0].NomComercial;
                    }
                    else
                    {
                        // First fallback: the article's supplier flagged PerDefecte, whichever
                        // supplier is selected in the control.
                        proveidors = (
                                    from proveidor in gestorProveidors.DataSet.ProveidorsVista.Cast<DSEntitats.ProveidorsVistaRow>()
                                    join articleproveidors in dsArticles.ArticlesProveidors.Where(ap => ap.RowState != System.Data.DataRowState.Deleted)
                                    on proveidor.Id_Proveidor equals articleproveidors.Id_Proveidor
                                    where proveidor.RowState != System.Data.DataRowState.Deleted &&
                                          articleproveidors.RowState != System.Data.DataRowState.Deleted &&
                                          articleproveidors.Id_Article == rowArticle.Id_Article &&
                                          articleproveidors.PerDefecte == true
                                    select proveidor
                            ).ToArray();

                        if (proveidors.Count() > 0)
                        {
                            item.Id_Proveidor = proveidors[0].Id_Proveidor;
                            item.NomProveidor = proveidors[0].IsNomComercialNull() ? proveidors[0].NomFiscal : proveidors[0].NomComercial;
                        }
                        else
                        {
                            // Second fallback: every non-deleted supplier linked to the article,
                            // with no filter on the selection or on table or tariff rows.
                            proveidors = (
                                    from proveidor in gestorProveidors.DataSet.ProveidorsVista.Cast<DSEntitats.ProveidorsVistaRow>()
                                    join articleproveidors in dsArticles.ArticlesProveidors.Where(ap => ap.RowState != System.Data.DataRowState.Deleted)
                                    on proveidor.Id_Proveidor equals articleproveidors.Id_Proveidor
                                    where proveidor.RowState != System.Data.DataRowState.Deleted &&
                                          articleproveidors.RowState != System.Data.DataRowState.Deleted &&
                                          articleproveidors.Id_Article == rowArticle.Id_Article
                                    select proveidor
                            ).ToArray();

                            if (proveidors.Count() > 0)
                            {
                                // A single linked supplier is taken outright. With several, only
                                // the selected one is accepted; if none of them matches, item's
                                // supplier fields stay as they were and result remains true.
                                if (proveidors.Count() == 1)
                                {
                                    item.Id_Proveidor = proveidors[0].Id_Proveidor;
                                    item.NomProveidor = proveidors[0].IsNomComercialNull() ? proveidors[0].NomFiscal : proveidors[0].NomComercial;
                                }
                                else
                                {
                                    foreach (DSEntitats.ProveidorsVistaRow row in proveidors)
                                    {
                                        if (row.Id_Proveidor == IdProveidor)
                                        {
                                            item.Id_Proveidor = row.Id_Proveidor;
                                            item.NomProveidor = row.IsNomComercialNull() ? row.NomFiscal : row.NomComercial;
                                        }
                                    }
                                }
                            }
                            else
                                result = false;
                        }
                    }
                }
                else
                    result = false;

                // Tariffs are loaded once on demand, whatever the supplier step produced.
                if (!gestorTarifas.Loaded)
                    gestorTarifas.fillAllTarifes();

                // The first non-deleted tariff flagged Cost becomes the cost tariff, and with none
                // TarifaCoste is left unchanged. Example: tariffs 3 (Cost false) and 7 (Cost true)
                // give TarifaCoste 7.
                if (gestorTarifas.DataSet.Tarifes.Count(t => t.RowState != System.Data.DataRowState.Deleted && t.Cost == true) > 0)
                    item.TarifaCoste = gestorTarifas.DataSet.Tarifes.First(t => t.RowState != System.Data.DataRowState.Deleted && t.Cost == true).Id_Tarifa;
            }


            return result;
        }
    }
}
