using System;
using System.Collections.Generic;
using System.Linq;
using Sys.CoreGestor.BLL.Tarifes;
using Sys.CoreGestor.DAL.FamiliesArticles;

namespace Sys.CoreGestor.BLL.Articles
{
    /// <summary>
    /// Works out an article's price for a tariff. The supplier's price comes from the article's
    /// price table (by height and width) or its price per tariff, for the cost tariff the tariff
    /// hangs from; each sale tariff from there down adds its increment (over cost) or its margin
    /// (over sale). The VAT is the article's.
    /// </summary>
    public class CalculPreuArticle : IDisposable
    {
        /// <summary>
        /// The price of the article for the tariff, supplier, series and colour group; Alt and
        /// Ample (mm) pick the cell of a price table and measure the surface or the length of
        /// articles priced that way. Without a price everything is 0. The client is not used.
        /// </summary>
        public PreuArticle getPreuArticle(long Id_Article, int Id_Tarifa, long? Id_Proveidor, long? Id_Client, int? Id_Serie, int? Id_GrupColors, decimal? Alt, decimal? Ample)
        {
            PreuArticle preu = new PreuArticle();

            // The tariffs from the one asked for up to its cost tariff (each loaded by its own gestor,
            // whose next fill would clear the row).
            List<Sys.CoreGestor.DAL.Tarifes.DSTarifes.TarifesRow> tarifes = new List<Sys.CoreGestor.DAL.Tarifes.DSTarifes.TarifesRow>();
            int? id = Id_Tarifa;
            while (id.HasValue && tarifes.All(t => t.Id_Tarifa != id.Value))
            {
                Tarifa gestorTarifa = new Tarifa();
                gestorTarifa.fillTarifa(id.Value);
                if (!gestorTarifa.Loaded) break;
                tarifes.Add(gestorTarifa.FilaTarifa);
                id = gestorTarifa.FilaTarifa.Cost || gestorTarifa.FilaTarifa.IsId_TarifaPareNull() ? null : gestorTarifa.FilaTarifa.Id_TarifaPare;
            }
            if (tarifes.Count == 0 || !tarifes.Last().Cost)
            {
                Tarifa gestorTarifa = new Tarifa();
                gestorTarifa.fillByTarifaPerDefecte(true);
                if (!gestorTarifa.Loaded) return preu;
                tarifes.Add(gestorTarifa.FilaTarifa);
            }
            Sys.CoreGestor.DAL.Tarifes.DSTarifes.TarifesRow tarifaCost = tarifes.Last();

            decimal preuProveidor = 0, dto = 0;
            using (Article article = new Article())
            {
                article.fillPreu(Id_Article, tarifaCost.Id_Tarifa, Id_Proveidor ?? 0, Id_Serie, Id_GrupColors ?? 0, Alt, Ample);
                if (article.FilaArticle == null) return preu;
                DSFamiliesArticles ds = article.DataSet;
                Article.TipoCalculo calcul = Article.getCastTipoCalculo(article.FilaArticle.Id_TipusCalcul);
                if (calcul == Article.TipoCalculo.Taula)
                {
                    if (!article.Loaded || ds.TaulesValorsTarifes.Count == 0) return preu;
                    preuProveidor = ds.TaulesValorsTarifes[ds.TaulesValorsTarifes.Count - 1].PreuProveidor;
                    DSFamiliesArticles.TaulesRow taula = ds.Taules[0];
                    if (!taula.IsDiferencialNull()) preuProveidor *= 1 + taula.Diferencial / 100;
                    if (!taula.IsDtoNull()) dto = taula.Dto;
                }
                else
                {
                    if (ds.ArticlesTarifes.Count == 0) return preu;
                    // With a base colour group the base group's price (loaded after the own one) is used.
                    preuProveidor = ds.ArticlesTarifes[ds.ArticlesTarifes.Count - 1].PrecioCost;
                    if (!ds.ArticlesTarifes[0].IsDtoNull()) dto = ds.ArticlesTarifes[0].Dto;
                    if (calcul == Article.TipoCalculo.Superficie) preuProveidor *= (Alt ?? 0) / 1000 * ((Ample ?? 0) / 1000);
                    else if (calcul == Article.TipoCalculo.Metros) preuProveidor *= (Ample ?? 0) / 1000;
                }
                if (!article.FilaArticle.IsNull("Id_TipusIva"))
                {
                    using (Sys.CoreGestor.BLL.TipusIva.TipusIva gestorIva = new Sys.CoreGestor.BLL.TipusIva.TipusIva())
                    {
                        gestorIva.fillTipusIva(article.FilaArticle.Id_TipusIva);
                        if (gestorIva.Loaded && !gestorIva.FilaTipusIva.IsNull("Percentatge")) preu.PercentatgeIva = gestorIva.FilaTipusIva.Percentatge;
                    }
                }
            }

            preu.PreuCost = preuProveidor * (1 + tarifaCost.IncrementCost / 100);
            decimal venda = preu.PreuCost;
            for (int i = tarifes.Count - 2; i >= 0; i--)
            {
                bool marge = !tarifes[i].IsId_TipoCalculPreuNull() && tarifes[i].Id_TipoCalculPreu == (int)Tarifa.TipoCalculPreu.MargeSobreVenda;
                venda = marge ? venda / (1 - tarifes[i].IncrementVenta / 100) : venda * (1 + tarifes[i].IncrementVenta / 100);
            }
            preu.PreuVendaBase = venda;
            preu.DtoArticleTarifa = dto / 100;
            preu.PreuVenda = venda * (1 - preu.DtoArticleTarifa);
            preu.PreuVendaIvaInclos = preu.PreuVenda * (1 + preu.PercentatgeIva);
            return preu;
        }

        public void Dispose()
        {
        }
    }
}
