/*
 * Runs the Article manager against the test database. The tests cover creating, editing, listing
 * and deleting an article, and refusing its deletion while a quote line or a complex article's
 * part uses it. They also cover its suppliers and series, a size-based price table with increases
 * and its audit entry, and the price calculated for a sale tariff built on a cost tariff. Each
 * test makes its own articles with NewArticle and checks results by reloading into a fresh manager
 * or refilling one.
 */
using System.Linq;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Auditoria;
using Sys.CoreGestor.BLL.Documents.Venda;
using Sys.CoreGestor.BLL.Tarifes;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Xunit;

namespace TelleZo.Tests.Articles
{
    public class ArticleTests
    {
        public ArticleTests()
        {
            TestDatabase.Ensure();
        }

        /// <summary>
        /// Creates and saves an article with the given reference and calculation type and with its
        /// material set to Model. Returns the key the article has after the save.
        /// </summary>
        private static long NewArticle(string referencia, Article.TipoCalculo calcul)
        {
            Article gestor = new Article();
            Assert.True(gestor.CreateNewMainObject(referencia));
            gestor.FilaArticle.Id_TipusMaterial = (short)Article.TipusMaterial.Model;
            gestor.FilaArticle.Id_TipusCalcul = (int)calcul;
            Assert.True(gestor.Save());
            return gestor.FilaArticle.Id_Article;
        }

        [Fact]
        public void CreateEditListAndDeleteAnArticle()
        {
            long id = NewArticle("ART-1", Article.TipoCalculo.Directe);
            Assert.True(id > 0);

            Article gestor = new Article();
            gestor.fillArticle(id, true);
            // Loaded reports whether the fill found the article; the deletion checks below rely on
            // it turning false.
            Assert.True(gestor.Loaded);
            // The editor offers a Mat article the calculation types of Mat, metres among them.
            Assert.Contains(gestor.getListTipusCalculs(Article.getCastTipusMaterial((short)Article.TipusMaterial.Mat)), t => t.Id_TipusCalcul == (int)Article.TipoCalculo.Metros);
            gestor.FilaArticle.Descripcio = "Ventana corredera";
            gestor.FilaArticle.Profunditat = 60m;
            gestor.FilaArticle.Imatge = "<Modelo><Hoja /></Modelo>";
            Assert.True(gestor.Save());

            // The drawing (XML) is read by the full loads only.
            gestor.fillArticleSensePreuInfo(id);
            Assert.True(gestor.FilaArticle.IsImatgeNull());
            gestor.fillArticleSensePreuInfoAmbImatge(id);
            Assert.Equal("<Modelo><Hoja /></Modelo>", gestor.FilaArticle.Imatge);

            Article llista = new Article();
            llista.fillLlistatArticles();
            Assert.Contains(llista.DataSet.LlistaArticles, r => r.Id_Article == id && r.Referencia == "ART-1");

            gestor.fillArticle(id, true);
            Assert.Equal("Ventana corredera", gestor.FilaArticle.Descripcio);
            Assert.Equal(60m, gestor.FilaArticle.Profunditat);
            gestor.FilaArticle.Delete();
            Assert.True(gestor.Save());
            gestor.fillArticle(id, true);
            // Once the deletion is saved, the key no longer loads.
            Assert.False(gestor.Loaded);
        }

        [Fact]
        public void AnArticleOnAQuoteLineIsNotDeleted()
        {
            long id = NewArticle("ART-USED", Article.TipoCalculo.Directe);
            using (PressupostVenda pressupost = new PressupostVenda())
            {
                Assert.True(pressupost.CreateNewPressupost(5, 1, "P-ART-1"));
                // The line takes the quote's key and the article's key, so the article is in use
                // once the quote is saved.
                DSDocuments.PressupostosVendaLiniesRow linia = pressupost.DataSet.PressupostosVendaLinies.NewPressupostosVendaLiniesRow();
                linia.Id_PressupostVenda = pressupost.FilaPressupost.Id_PressupostVenda;
                linia.Posicio = 1;
                linia.Id_Article = id;
                pressupost.DataSet.PressupostosVendaLinies.AddPressupostosVendaLiniesRow(linia);
                Assert.True(pressupost.Save());
            }

            Article gestor = new Article();
            gestor.fillArticle(id, true);
            gestor.FilaArticle.Delete();
            // Save's result is not checked here; the test only checks that the article still loads
            // after the attempted deletion.
            gestor.Save();
            gestor.fillArticle(id, true);
            Assert.True(gestor.Loaded);
        }

        [Fact]
        public void AComplexArticleWithItsParts()
        {
            long id = NewArticle("ART-PART", Article.TipoCalculo.Directe);
            ArticleComplex complex = new ArticleComplex();
            Assert.True(complex.CreateNewMainObject());
            complex.FilaArticleComplex.ReferenciaArticle = "COMPLEX-1";
            complex.FilaArticleComplex.Imatge = "<Modelo><Hoja /></Modelo>";
            DSArticlesComplex.ArticlesComplexPartsRow part = complex.DataSet.ArticlesComplexParts.NewArticlesComplexPartsRow();
            // The part takes the new complex row's key before the save; idComplex is read again
            // after it.
            part.Id_ArticleComplex = complex.FilaArticleComplex.Id_ArticleComplex;
            part.Id_Article = id;
            part.Quantitat = 2;
            complex.DataSet.ArticlesComplexParts.AddArticlesComplexPartsRow(part);
            Assert.True(complex.Save());
            long idComplex = complex.FilaArticleComplex.Id_ArticleComplex;

            ArticleComplex llista = new ArticleComplex();
            llista.fillLlistatArticlesComplex();
            Assert.Contains(llista.DataSet.ArticlesComplex, a => a.Id_ArticleComplex == idComplex && a.ReferenciaArticle == "COMPLEX-1");
            // As LlistatArticlesComplex's edit (LoadArticleComplex): the chosen one comes with its drawing and its parts once.
            if (!llista.Loaded) llista.fillArticleComplex(idComplex);
            Assert.Equal("<Modelo><Hoja /></Modelo>", llista.DataSet.ArticlesComplex.Single(a => a.Id_ArticleComplex == idComplex).Imatge);
            Assert.Equal(2, llista.DataSet.ArticlesComplexParts.Single(p => p.Id_ArticleComplex == idComplex).Quantitat);

            // A part uses the article: it is not deleted until the complex article goes, and the save says so.
            Article gestor = new Article();
            gestor.fillArticle(id, true);
            gestor.FilaArticle.Delete();
            Assert.False(gestor.Save());
            gestor.fillArticle(id, true);
            Assert.True(gestor.Loaded);

            // Deleting and saving the complex article first is what lets the second deletion of
            // the article save. Before that, Single requires the complex article to still have
            // exactly one part.
            complex.fillArticleComplex(idComplex);
            Assert.Equal(2, complex.DataSet.ArticlesComplexParts.Single().Quantitat);
            complex.FilaArticleComplex.Delete();
            Assert.True(complex.Save());
            // gestor was refilled after the refused save, so this deletes the reloaded row.
            gestor.FilaArticle.Delete();
            Assert.True(gestor.Save());
            gestor.fillArticle(id, true);
            Assert.False(gestor.Loaded);
        }

        [Fact]
        public void SuppliersAndSeriesOfAnArticle()
        {
            long id = NewArticle("ART-PROV", Article.TipoCalculo.Directe);
            Article gestor = new Article();
            gestor.fillArticle(id, true);
            gestor.FilaArticle.Id_TipusMaterial = (short)Article.TipusMaterial.Registre;
            Assert.True(gestor.AddNewArticleProveidor(id, 501));
            // The new article had no suppliers, so index 0 is the row just added for supplier 501.
            DSFamiliesArticles.ArticlesProveidorsRow prov = gestor.DataSet.ArticlesProveidors[0];
            prov.PerDefecte = true;
            // The tariff and the series are added under the supplier row's key, before anything is
            // saved.
            Assert.True(gestor.AddNewArticleProveidorTarifa(prov.Id_ArticleProveidor));
            Assert.True(gestor.AddNewArticleProveidorSerie(prov.Id_ArticleProveidor));
            DSFamiliesArticles.ArticleProveidorSerieRow serie = gestor.DataSet.ArticleProveidorSerie[0];
            serie.Id_Serie = 7;
            serie.Predeterminat = true;
            serie.Imatge = "<Dibuix/>";
            serie.AmpleMinim = 400;
            serie.AmpleMaxim = 2400;
            Assert.True(gestor.Save());

            Article other = new Article();
            other.fillArticlesProveidors(501);
            Assert.True(other.Loaded);
            other.fillArticle(id, true);
            // Single requires the article to come back with exactly one supplier, which must keep
            // PerDefecte and its single series.
            DSFamiliesArticles.ArticlesProveidorsRow loaded = other.DataSet.ArticlesProveidors.Single();
            Assert.True(loaded.PerDefecte);
            DSFamiliesArticles.ArticleProveidorSerieRow loadedSerie = loaded.GetArticleProveidorSerieRows().Single();
            Assert.Equal(7, loadedSerie.Id_Serie);
            Assert.Equal(2400m, loadedSerie.AmpleMaxim);
            // Shutters (Registre) load with their suppliers' tariffs, as Monobloc does.
            Article persianes = new Article();
            persianes.fillArticlesByTipusMaterial((int)Article.TipusMaterial.Registre);
            Assert.Contains(persianes.DataSet.ArticlesProveidorsTarifes, t => t.Id_ArticleProveidor == loaded.Id_ArticleProveidor);

            // Removing the supplier removes its series too.
            loaded.Delete();
            Assert.True(other.Save());
            other.fillArticlesProveidorsSeries(7);
            // Loading the series of serie 7 now finds nothing.
            Assert.False(other.Loaded);
        }

        /// <summary>Makes a price table of the article (heights 1000/2000 by widths 500/1000) for supplier 601, colour group 3, tariff 1.</summary>
        private static void AddTaula(Article gestor, long id)
        {
            Assert.True(gestor.AddNewTaula(id));
            // Last() picks the table row just added; the rows, columns and cells below are picked
            // the same way.
            DSFamiliesArticles.TaulesRow taula = gestor.DataSet.Taules.Last();
            taula.Id_Proveidor = 601;
            taula.Id_GrupColors = 3;
            taula.Id_Tarifa = 1;
            decimal[] alts = { 1000, 2000 }, amples = { 500, 1000 };
            foreach (decimal alt in alts)
            {
                gestor.AddNewTaulaFila(taula.Id_Taula);
                gestor.DataSet.TaulesFiles.Last().Valor = alt;
            }
            foreach (decimal ample in amples)
            {
                gestor.AddNewTaulaColumna(taula.Id_Taula);
                gestor.DataSet.TaulesColumnes.Last().Valor = ample;
            }
            // Filtering by Id_Taula keeps the cells to this table. Each of the 2 rows is paired
            // with each of the 2 columns, giving 4 cells in all, all of tariff 1.
            foreach (DSFamiliesArticles.TaulesFilesRow fila in gestor.DataSet.TaulesFiles.Where(f => f.Id_Taula == taula.Id_Taula).ToArray())
                foreach (DSFamiliesArticles.TaulesColumnesRow columna in gestor.DataSet.TaulesColumnes.Where(c => c.Id_Taula == taula.Id_Taula).ToArray())
                {
                    gestor.AddNewTaulaValorTarifa(fila.Id_Fila, columna.Id_Columna);
                    gestor.DataSet.TaulesValorsTarifes.Last().Id_Tarifa = 1;
                    // The price is height / 10 + width / 100: 1000 by 500 gives 105, 1000 by 1000
                    // gives 110, 2000 by 500 gives 205, and 2000 by 1000 gives 210.
                    gestor.DataSet.TaulesValorsTarifes.Last().PreuProveidor = fila.Valor / 10 + columna.Valor / 100;
                }
        }

        /// <summary>
        /// Prices one size through a fresh manager for tariff 1, supplier 601 and colour group 3;
        /// Single requires exactly one cell to match.
        /// </summary>
        private static decimal PreuTaula(long id, decimal alt, decimal ample)
        {
            Article gestor = new Article();
            gestor.fillPreu(id, 1, 601, null, 3, alt, ample);
            Assert.True(gestor.Loaded);
            return gestor.DataSet.TaulesValorsTarifes.Single().PreuProveidor;
        }

        [Fact]
        public void PriceTableBySizeWithIncreases()
        {
            long id = NewArticle("ART-TAULA", Article.TipoCalculo.Taula);
            Article gestor = new Article();
            gestor.fillArticle(id, true);
            AddTaula(gestor, id);
            Assert.True(gestor.Save());

            // A size is priced by the first row and column that reach it.
            Assert.Equal(110m, PreuTaula(id, 900, 800));
            Assert.Equal(210m, PreuTaula(id, 1500, 1000));
            Article fora = new Article();
            // Height 2500 is above the tallest row, 2000, so no cell is found and the manager is
            // not Loaded.
            fora.fillPreu(id, 1, 601, null, 3, 2500, 800);
            Assert.False(fora.Loaded);

            // A 10 % increase in the same session (the new cells have their keys), then a fixed one
            // of 5, on every cell of the table; the increase goes to the price history.
            foreach (DSFamiliesArticles.TaulesValorsTarifesRow cell in gestor.DataSet.TaulesValorsTarifes) cell.PreuProveidor *= 1 + 0.10m;
            DSFamiliesArticles.TaulesRow taula = gestor.DataSet.Taules.Single();
            Auditoria historial = new Auditoria();
            historial.CreateNewMainObject("Increment Taula", "Increment 10 %", "TaulesValorsTarifes", "PreuProveidor", id, null, taula.Id_Taula, taula.Id_GrupColors, null, taula.Id_Proveidor, null, taula.Id_Tarifa, "", "0.10", "");
            Assert.True(gestor.Save());
            // The table and the audit entry are saved separately, the table first.
            Assert.True(historial.Save());
            // The audit entry is found by the article's key; Single requires exactly one.
            historial.FillById(id);
            Assert.Equal("Increment Taula", historial.DataSet.Auditoria.Single().TipusEvent);
            // Reloading first makes the fixed increase apply to the saved, already increased
            // prices.
            gestor.fillArticle(id, true);
            foreach (DSFamiliesArticles.TaulesValorsTarifesRow cell in gestor.DataSet.TaulesValorsTarifes) cell.PreuProveidor += 5;
            Assert.True(gestor.Save());
            Assert.Equal(110m * 1.10m + 5, PreuTaula(id, 900, 800));

            // Deleting the table removes its rows, columns and cells.
            gestor.fillArticle(id, true);
            gestor.DataSet.Taules.Single().Delete();
            Assert.True(gestor.Save());
            gestor.fillArticle(id, true);
            // The sum is zero only when both the rows and the cells of the deleted table are gone.
            Assert.Equal(0, gestor.DataSet.TaulesFiles.Count + gestor.DataSet.TaulesValorsTarifes.Count);
        }

        [Fact]
        public void PriceOfAnArticleForASaleTariff()
        {
            Tarifa cost = new Tarifa();
            cost.CreateNewMainObject();
            cost.FilaTarifa.Nom = "Coste articulos";
            cost.FilaTarifa.Cost = true;
            Assert.True(cost.Save());
            Tarifa venda = new Tarifa();
            venda.CreateNewMainObject();
            venda.FilaTarifa.Nom = "PVP articulos";
            // The sale tariff hangs on the cost tariff and prices by an increase of 50 over cost.
            venda.FilaTarifa.Id_TarifaPare = cost.FilaTarifa.Id_Tarifa;
            venda.FilaTarifa.Id_TipoCalculPreu = (int)Tarifa.TipoCalculPreu.IncrementSobreCost;
            venda.FilaTarifa.IncrementVenta = 50;
            Assert.True(venda.Save());
            Sys.CoreGestor.BLL.TipusIva.TipusIva iva = new Sys.CoreGestor.BLL.TipusIva.TipusIva();
            iva.CreateNewMainObject();
            iva.FilaTipusIva.Nom = "General";
            iva.FilaTipusIva.Percentatge = 0.21m;
            Assert.True(iva.Save());

            long id = NewArticle("ART-PVP", Article.TipoCalculo.Directe);
            Article gestor = new Article();
            gestor.fillArticle(id, true);
            gestor.FilaArticle.Id_TipusIva = iva.FilaTipusIva.Id_TipusIva;
            gestor.AddNewArticleTarifa(id);
            // The price row is for the cost tariff, supplier 603 and colour group 4. The
            // calculation below asks for the sale tariff with that same supplier and colour group.
            DSFamiliesArticles.ArticlesTarifesRow preu = gestor.DataSet.ArticlesTarifes[0];
            preu.Id_Tarifa = cost.FilaTarifa.Id_Tarifa;
            preu.Id_Proveidor = 603;
            preu.Id_GrupColors = 4;
            preu.PrecioCost = 10;
            preu.Dto = 10;
            Assert.True(gestor.Save());

            PreuArticle calculat = new CalculPreuArticle().getPreuArticle(id, venda.FilaTarifa.Id_Tarifa, 603, null, null, 4, null, null);
            Assert.Equal(10m, calculat.PreuCost);
            // The expected values fit a cost of 10 raised by the sale tariff's 50 % to 15, then
            // reduced by the row's 10 % Dto to 13.5. The VAT percentage comes from the article's
            // TipusIva.
            Assert.Equal(15m, calculat.PreuVendaBase);
            Assert.Equal(13.5m, calculat.PreuVenda);
            Assert.Equal(0.21m, calculat.PercentatgeIva);
            // No price for another colour group.
            Assert.Equal(0m, new CalculPreuArticle().getPreuArticle(id, venda.FilaTarifa.Id_Tarifa, 603, null, null, 5, null, null).PreuVenda);
            Article sensePreu = new Article();
            sensePreu.fillPreu(id, cost.FilaTarifa.Id_Tarifa, 603, null, 5, null, null);
            Assert.False(sensePreu.Loaded);
        }
    }
}
