/*
 * Loads articles and everything hanging off them into one typed dataset, lets callers add rows to
 * it, and writes the changes back to the database. The related data is supplier links, supplier
 * tariffs, series, price increments, final articles, tariffs, final tariffs, and price tables with
 * their rows, columns and value cells. The fill methods empty the shared dataset, fill it through
 * the table adapters, and set _loaded and, when exactly one article comes back, _filaArticle. The
 * get methods build and return a separate dataset and leave that state alone. Save writes parent
 * tables before children: each new parent row is inserted on its own and its new children are
 * moved from the old key to the key the insert left in the row. Children are deleted before their
 * parent. Static helpers turn stored numbers into the material and calculation enums and build the
 * lists a UI binds to, and a small recursive lookup reads a property up a family's parent chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sys.CoreGestor.DAL.FamiliesArticles;
using DSFamiliesArticlesTableAdapters = Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticlesTableAdapters;
using System.Data;
using System.ComponentModel;
using System.Collections;
using Sys.CoreControls;

namespace Sys.CoreGestor.BLL.Articles
{
    /// <summary>
    /// DataObject lets design-time data source tools list this class. Each instance owns one shared
    /// dataset and one adapter per table; Dispose releases all of them, so an instance should be
    /// disposed once it is no longer used.
    /// </summary>
    [DataObject()]
    public class Article : CoreObject, IDisposable
    {
        /// <summary>
        /// Members are numbered from 1 in declaration order: Directe 1, Taula 2, Superficie 3,
        /// Metros 4, Porte 5, Acabats 6 and so on. fillPreu and fillPreus compare the stored
        /// Id_TipusCalcul with (int)Taula, and getCastTipoCalculo maps stored ints back. Inserting
        /// or reordering members would change what rows already in the database mean.
        /// </summary>
        public enum TipoCalculo { Directe = 1, Taula, Superficie, Metros
            , Porte, Acabats, Complex, ConReferenciaCruzada, MetroCuadradoLuz, Mosquitera, Nothing, Por_Tablas, Quantitat, escuadrat_por_superficie, m2, mm, multicolor };
        /// <summary>
        /// Numbered 1 to 3 (Cuadrado, Redondo, Escuadra). AddNewArticleIncrementsPreus stores the
        /// number in the TipusIncrement column, so the order must not change.
        /// </summary>
        public enum TipusIncrement { Cuadrado = 1, Redondo, Escuadra };
        /// <summary>
        /// Counting from Model = 1 gives Registre 4, Vidre 5, Varis 8, Lama 15, Monobloc 16, Panel
        /// 17 and Mat 18. Acabat and Persiana are aliases that share the values of Acabats (2) and
        /// Registre (4). A stored 4 therefore matches both Registre and Persiana, and Enum.ToString
        /// on such a value may print either name.
        /// </summary>
        public enum TipusMaterial { Model = 1, Acabats, Muntatge, Registre, Vidre, Tapajunts, Mosquitera, Varis
            , Transport, Marco, Hoja, Junquillo, Poste, Barrotillo, Lama, Monobloc, Panel, Mat
            , Bastidor, Cristal, Vidres, Material, MaterialVidre, Mosquiteres, Muntatges, Nothing, Persianes, Roda
            , VidreSAI, PersianaElectricaRadioControlada, Acabat = Acabats, Persiana = Registre
        };
        /// <summary>
        /// Built on first use by getListTipusCalculs, or whenever InitRelTipusMaterialTipoCalculo
        /// is called, which replaces the whole map. It is keyed by material and then by calculation
        /// type.
        /// </summary>
        protected Dictionary<TipusMaterial, Dictionary<TipoCalculo, TipoCalculoItem>> _relTipusMaterialTipoCalculo;
        /// <summary>
        /// The dataset that every fill method clears and refills, that the no-argument Add and
        /// Create methods write into, and that Save() sends to the database.
        /// </summary>
        protected DSFamiliesArticles _dsArticles = new DSFamiliesArticles();
        /// <summary>
        /// Each table adapter keeps its own connection. initializeConnections sets all of them to
        /// one string, and Dispose releases each one, so a new adapter field has to be added in
        /// both places.
        /// </summary>
        protected DSFamiliesArticlesTableAdapters.FamiliesTableAdapter _taFamilies = new DSFamiliesArticlesTableAdapters.FamiliesTableAdapter();
        protected DSFamiliesArticlesTableAdapters.ArticlesTableAdapter _taArticles = new DSFamiliesArticlesTableAdapters.ArticlesTableAdapter();
        protected DSFamiliesArticlesTableAdapters.ArticlesProveidorsTableAdapter _taArticlesProveidors = new DSFamiliesArticlesTableAdapters.ArticlesProveidorsTableAdapter();
        protected DSFamiliesArticlesTableAdapters.ArticlesProveidorsTarifesTableAdapter _taArticlesProveidorsTarifes = new DSFamiliesArticlesTableAdapters.ArticlesProveidorsTarifesTableAdapter();
        protected DSFamiliesArticlesTableAdapters.ArticleProveidorSerieTableAdapter _taArticleProveidorSerie = new DSFamiliesArticlesTableAdapters.ArticleProveidorSerieTableAdapter();
        protected DSFamiliesArticlesTableAdapters.ArticlesIncrementsPreusTableAdapter _taArticlesIncrementsPreus = new DSFamiliesArticlesTableAdapters.ArticlesIncrementsPreusTableAdapter();
        protected DSFamiliesArticlesTableAdapters.ArticlesFinalsTableAdapter _taArticlesFinals = new DSFamiliesArticlesTableAdapters.ArticlesFinalsTableAdapter();
        protected DSFamiliesArticlesTableAdapters.ArticlesTarifesTableAdapter _taArticlesTarifes = new DSFamiliesArticlesTableAdapters.ArticlesTarifesTableAdapter();
        protected DSFamiliesArticlesTableAdapters.ArticlesTarifesFinalTableAdapter _taArticlesTarifesFinal = new DSFamiliesArticlesTableAdapters.ArticlesTarifesFinalTableAdapter();
        protected DSFamiliesArticlesTableAdapters.TaulesTableAdapter _taTaules = new DSFamiliesArticlesTableAdapters.TaulesTableAdapter();
        protected DSFamiliesArticlesTableAdapters.TaulesFilesTableAdapter _taTaulesFiles = new DSFamiliesArticlesTableAdapters.TaulesFilesTableAdapter();
        protected DSFamiliesArticlesTableAdapters.TaulesColumnesTableAdapter _taTaulesColumnes = new DSFamiliesArticlesTableAdapters.TaulesColumnesTableAdapter();
        protected DSFamiliesArticlesTableAdapters.TaulesValorsTarifesTableAdapter _taTaulesValorsTarifes = new DSFamiliesArticlesTableAdapters.TaulesValorsTarifesTableAdapter();
        /// <summary>
        /// Used only by fillLlistatArticles, which fills the LlistaArticles table instead of
        /// Articles.
        /// </summary>
        protected DSFamiliesArticlesTableAdapters.LlistaArticlesTableAdapter _taLlistaArticles = new DSFamiliesArticlesTableAdapters.LlistaArticlesTableAdapter();
        /// <summary>
        /// The article the object currently works on. It is set by the fill methods only when
        /// exactly one article was loaded and by CreateNewMainObject, and ClearDataSet resets it to
        /// null.
        /// </summary>
        protected DSFamiliesArticles.ArticlesRow _filaArticle = null;
        /// <summary>
        /// When true, Save skips ClearHerencia and the fill and get methods skip
        /// FillDatasetAmbHerencia. It is read and written through SenseHerencia.
        /// </summary>
        protected bool _senseHerencia = false;
        /// <summary>
        /// Handed out as is by PropiedadesArticlesHeredables, so callers share this one table with
        /// the instance.
        /// </summary>
        protected Hashtable _propiedadesArticlesHeredables = new Hashtable();
        /// <summary>
        /// Set by Dispose(bool) so the adapters and dataset are released at most once.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// C# runs the field initializers before this body, so the dataset and all fourteen
        /// adapters already exist when the price-cell adapter's commands are adjusted here.
        /// </summary>
        public Article()
        {
            // Nothing the database returns is copied back into a changed or deleted price-cell
            // row. The insert still gives the new cell its key (the data layer's adapter sends the
            // rows one by one), so a cell just saved can be changed and saved again.
            _taTaulesValorsTarifes.Adapter.UpdateCommand.UpdatedRowSource = UpdateRowSource.None;
            _taTaulesValorsTarifes.Adapter.DeleteCommand.UpdatedRowSource = UpdateRowSource.None;
            _taTaulesValorsTarifes.Adapter.UpdateBatchSize = 0;
        }

        /// <summary>
        /// The connection string goes to the base constructor. Field initializers run before that
        /// call, so the adapters already exist if the base constructor calls an overridden member
        /// such as initializeConnections.
        /// </summary>
        public Article(string Conn)
            : base(Conn)
        {
            // Same three settings as the parameterless constructor. Both constructors must keep
            // them in step, or price cells saved through an instance built with a connection
            // string would be written differently.
            _taTaulesValorsTarifes.Adapter.UpdateCommand.UpdatedRowSource = UpdateRowSource.None;
            _taTaulesValorsTarifes.Adapter.DeleteCommand.UpdatedRowSource = UpdateRowSource.None;
            _taTaulesValorsTarifes.Adapter.UpdateBatchSize = 0;
        }

        #region Gets y Sets
        /// <summary>
        /// Points all fourteen adapters at one connection string. A string that
        /// CoreSettings.IsValidConnectionString rejects is ignored without an error, so every
        /// adapter keeps the string it had before.
        /// </summary>
        public override void initializeConnections(string pConnectionString)
        {
            if (CoreSettings.IsValidConnectionString(pConnectionString))
            {
                _taFamilies.Connection.ConnectionString = pConnectionString;
                _taArticles.Connection.ConnectionString = pConnectionString;
                _taArticlesProveidors.Connection.ConnectionString = pConnectionString;
                _taArticlesProveidorsTarifes.Connection.ConnectionString = pConnectionString;
                _taArticleProveidorSerie.Connection.ConnectionString = pConnectionString;
                _taArticlesIncrementsPreus.Connection.ConnectionString = pConnectionString;
                _taArticlesFinals.Connection.ConnectionString = pConnectionString;
                _taArticlesTarifes.Connection.ConnectionString = pConnectionString;
                _taArticlesTarifesFinal.Connection.ConnectionString = pConnectionString;
                _taTaules.Connection.ConnectionString = pConnectionString;
                _taTaulesFiles.Connection.ConnectionString = pConnectionString;
                _taTaulesColumnes.Connection.ConnectionString = pConnectionString;
                _taTaulesValorsTarifes.Connection.ConnectionString = pConnectionString;
                _taLlistaArticles.Connection.ConnectionString = pConnectionString;
            }
        }

        /// <summary>
        /// Saves the shared dataset; the result has the same meaning as in Save(ds).
        /// </summary>
        public override bool Save()
        {
            return Save(_dsArticles);
        }

        /// <summary>
        /// Writes all pending changes in ds in an order that keeps foreign keys valid. New articles
        /// go first, then deleted articles with their children, then supplier data, tariffs, final
        /// articles and price tables, and finally the remaining Articles changes. The result is
        /// false when a delete was refused because the article still has dependants, when a child
        /// save reports false, or when an exception is caught and logged through putError.
        /// </summary>
        public bool Save(DSFamiliesArticles ds)
        {
            bool bSaved = true;
            try
            {
                // Only the article inserts and deletes depend on this check. The supplier, tariff,
                // final-article and table saves further down run whether or not Articles changed.
                if (ds.Articles.GetChanges() != null)
                {
                    // Runs before any row is sent, so whatever ClearHerencia changes in ds is what
                    // gets written.
                    if (!_senseHerencia) ClearHerencia(ds);

                    // The query is copied into an array first, so rows that become Unchanged
                    // during Update do not change the sequence being iterated. The state is
                    // checked again inside the loop for the same reason.
                    foreach (DSFamiliesArticles.ArticlesRow rowArt in (from article in ds.Articles.Cast<DSFamiliesArticles.ArticlesRow>() where article.RowState == DataRowState.Added select article).ToArray())
                    {
                        if (rowArt.RowState == DataRowState.Added)
                        {
                            // idAnt is the key the new row held before the insert, and
                            // rowArt.Id_Article after the Update is the key it holds afterwards.
                            // For example, if a new article held -1 and the insert leaves 250 in
                            // the row, every added supplier link, tariff and table with Id_Article
                            // -1 becomes 250.
                            long idAnt = rowArt.Id_Article;
                            // Inserting this one row now, rather than with the table update at the
                            // end, gives the children their final parent key before their own
                            // tables are saved.
                            _taArticles.Update(rowArt);
                            // Only children that are still Added are re-pointed; rows already
                            // stored keep the key they have.
                            foreach (DSFamiliesArticles.ArticlesProveidorsRow artproArt in (from articleproveidor in ds.ArticlesProveidors.Cast<DSFamiliesArticles.ArticlesProveidorsRow>() where articleproveidor.RowState == DataRowState.Added && articleproveidor.Id_Article == idAnt select articleproveidor).ToArray())
                            {
                                if (artproArt.RowState == DataRowState.Added && artproArt.Id_Article == idAnt)
                                    artproArt.Id_Article = rowArt.Id_Article;
                            }
                            foreach (DSFamiliesArticles.ArticlesTarifesRow arttarArt in (from articletarifes in ds.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>() where articletarifes.RowState == DataRowState.Added && articletarifes.Id_Article == idAnt select articletarifes).ToArray())
                            {
                                if (arttarArt.RowState == DataRowState.Added && arttarArt.Id_Article == idAnt)
                                    arttarArt.Id_Article = rowArt.Id_Article;
                            }
                            foreach (DSFamiliesArticles.TaulesRow taulaArt in (from taula in ds.Taules.Cast<DSFamiliesArticles.TaulesRow>() where taula.RowState == DataRowState.Added && taula.Id_Article == idAnt select taula).ToArray())
                            {
                                if (taulaArt.RowState == DataRowState.Added && taulaArt.Id_Article == idAnt)
                                    taulaArt.Id_Article = rowArt.Id_Article;
                            }
                        }
                    }
                    // Deleted articles are handled one at a time. Their children are deleted and
                    // sent first, so the final Articles update can send the parent's delete
                    // without leaving orphans.
                    foreach (DSFamiliesArticles.ArticlesRow rowArt in (from article in ds.Articles.Cast<DSFamiliesArticles.ArticlesRow>() where article.RowState == DataRowState.Deleted select article).ToArray())
                    {
                        if (rowArt.RowState == DataRowState.Deleted)
                        {
                            // A Deleted row only exposes its Original version; reading the key
                            // through the normal property would throw
                            // DeletedRowInaccessibleException.
                            long idDel = Int64.Parse(rowArt["Id_Article", DataRowVersion.Original].ToString());
                            // Asks the database whether other data still points at the article
                            // (see HaveDependenciesArticle); if it does, the delete is undone
                            // instead of sent.
                            if (!HaveDependenciesArticle(idDel))
                            {
                                // Marks the article's remaining supplier links as deleted;
                                // SaveArticlesProveidors then also removes their supplier tariffs,
                                // series and the series' final articles.
                                foreach (DSFamiliesArticles.ArticlesProveidorsRow artproArt in (from articleproveidor in ds.ArticlesProveidors.Cast<DSFamiliesArticles.ArticlesProveidorsRow>() where articleproveidor.RowState != DataRowState.Deleted && articleproveidor.Id_Article == idDel select articleproveidor).ToArray())
                                {
                                    if (artproArt.RowState != DataRowState.Deleted) artproArt.Delete();
                                }
                                // Sent at once so these deletes reach the database before the
                                // article's own delete at the end of Save.
                                if (ds.ArticlesProveidors.GetChanges() != null) bSaved = bSaved && SaveArticlesProveidors(ds);

                                // Tariffs of the deleted article; SaveArticlesTarifes also removes
                                // their final tariffs before deleting them.
                                foreach (DSFamiliesArticles.ArticlesTarifesRow arttarArt in (from articletarifes in ds.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>() where articletarifes.RowState != DataRowState.Deleted && articletarifes.Id_Article == idDel select articletarifes).ToArray())
                                {
                                    if (arttarArt.RowState != DataRowState.Deleted) arttarArt.Delete();
                                }
                                if (ds.ArticlesTarifes.GetChanges() != null) bSaved = bSaved && SaveArticlesTarifes(ds);

                                // Price tables of the deleted article; SaveTaules removes their
                                // rows, columns and value cells first.
                                foreach (DSFamiliesArticles.TaulesRow ttaulaArt in (from taula in ds.Taules.Cast<DSFamiliesArticles.TaulesRow>() where taula.RowState != DataRowState.Deleted && taula.Id_Article == idDel select taula).ToArray())
                                {
                                    if (ttaulaArt.RowState != DataRowState.Deleted) ttaulaArt.Delete();
                                }
                                
                                if (ds.Taules.GetChanges() != null) bSaved = bSaved && SaveTaules(ds);
                            }
                            else
                            {
                                // RejectChanges turns the Deleted row back into an unchanged one,
                                // so the final Articles update sends no delete for it. The refused
                                // delete makes the result false.
                                rowArt.RejectChanges();
                                bSaved = false;
                                // Child rows of the kept article that a caller had already marked
                                // as deleted are restored as well, so no child delete is sent for
                                // an article that stays.
                                foreach (DSFamiliesArticles.ArticlesProveidorsRow artproArt in (from articleproveidor in ds.ArticlesProveidors.Cast<DSFamiliesArticles.ArticlesProveidorsRow>() where articleproveidor.RowState == DataRowState.Deleted && articleproveidor.Id_Article == idDel select articleproveidor).ToArray())
                                {
                                    artproArt.RejectChanges();
                                }
                                foreach (DSFamiliesArticles.ArticlesTarifesRow arttarArt in (from articletarifes in ds.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>() where articletarifes.RowState == DataRowState.Deleted && articletarifes.Id_Article == idDel select articletarifes).ToArray())
                                {
                                    arttarArt.RejectChanges();
                                }
                                foreach (DSFamiliesArticles.TaulesRow taulaArt in (from taula in ds.Taules.Cast<DSFamiliesArticles.TaulesRow>() where taula.RowState == DataRowState.Deleted && taula.Id_Article == idDel select taula).ToArray())
                                {
                                    taulaArt.RejectChanges();
                                }
                            }
                        }
                    }
                }
                // When supplier links changed, SaveArticlesProveidors also saves supplier tariffs,
                // series, price increments and final articles. Otherwise those three tables are
                // updated directly in the else branch, and final articles are left to the call two
                // lines down.
                if (ds.ArticlesProveidors.GetChanges() != null) bSaved = bSaved && SaveArticlesProveidors(ds);
                else
                {
                    if (ds.ArticlesProveidorsTarifes.GetChanges() != null) _taArticlesProveidorsTarifes.Update(ds.ArticlesProveidorsTarifes);
                    if (ds.ArticleProveidorSerie.GetChanges() != null) _taArticleProveidorSerie.Update(ds.ArticleProveidorSerie);
                    if (ds.ArticlesIncrementsPreus.GetChanges() != null) _taArticlesIncrementsPreus.Update(ds.ArticlesIncrementsPreus);
                }
                // Skipped when the delete loop above already saved every tariff change, since
                // GetChanges is then null.
                if (ds.ArticlesTarifes.GetChanges() != null) bSaved = bSaved && SaveArticlesTarifes(ds);
                if (ds.ArticlesFinals.GetChanges() != null) bSaved = bSaved && SaveArticlesFinals(ds);
                // Called every time; SaveTaules returns true when none of its tables changed.
                bSaved=bSaved && SaveTaules(ds);
                
                // Last, so the only remaining Articles changes are edits and deletes whose
                // children are already gone; new articles were inserted one by one earlier.
                if (ds.Articles.GetChanges() != null) _taArticles.Update(ds.Articles);
            }
            catch (Exception ex)
            {
                // putError records the exception with the file and method name; the caller only
                // sees false.
                putError(ex, "Article.cs", "Save");
                bSaved = false;
            }
            return bSaved;
        }

        /// <summary>
        /// Saves supplier links and the tables under them: supplier tariffs, series, price
        /// increments and final articles. New links are inserted one by one and their children
        /// re-pointed. For deleted links, their tariffs, series and the series' final articles are
        /// deleted and sent first. Returns true once every update has run, and false only when an
        /// exception is caught.
        /// </summary>
        protected bool SaveArticlesProveidors(DSFamiliesArticles ds)
        {
            // Starts false, so an exception thrown before the assignment further down makes the
            // method report failure.
            bool bSaved = false;
            try
            {
                if (ds.ArticlesProveidors.GetChanges() != null)
                {
                    // Copied to an array before the loop, because each single-row Update turns its
                    // row Unchanged.
                    foreach (DSFamiliesArticles.ArticlesProveidorsRow rowArtPro in (from articleproveidor in ds.ArticlesProveidors.Cast<DSFamiliesArticles.ArticlesProveidorsRow>() where articleproveidor.RowState == DataRowState.Added select articleproveidor).ToArray())
                    {
                        if (rowArtPro.RowState == DataRowState.Added)
                        {
                            // Same key hand-over as for articles: children that still carry idAnt
                            // are moved to the key the insert left in rowArtPro.
                            long idAnt = rowArtPro.Id_ArticleProveidor;
                            _taArticlesProveidors.Update(rowArtPro);
                            // Added supplier tariffs of the new link take its new key.
                            foreach (DSFamiliesArticles.ArticlesProveidorsTarifesRow artproarttar in (from articleproveidortarifa in ds.ArticlesProveidorsTarifes.Cast<DSFamiliesArticles.ArticlesProveidorsTarifesRow>() where articleproveidortarifa.RowState == DataRowState.Added && articleproveidortarifa.Id_ArticleProveidor == idAnt select articleproveidortarifa).ToArray())
                            {
                                if (artproarttar.RowState == DataRowState.Added && artproarttar.Id_ArticleProveidor == idAnt)
                                    artproarttar.Id_ArticleProveidor = rowArtPro.Id_ArticleProveidor;
                            }
                            // Added series of the new link take its new key; their final articles
                            // and increments reference the series, not the link, so they need no
                            // change here.
                            foreach (DSFamiliesArticles.ArticleProveidorSerieRow rowSerie in (from articleproveidorserie in ds.ArticleProveidorSerie.Cast<DSFamiliesArticles.ArticleProveidorSerieRow>() where articleproveidorserie.RowState == DataRowState.Added && articleproveidorserie.Id_ArticleProveidor == idAnt select articleproveidorserie).ToArray())
                            {
                                if (rowSerie.RowState == DataRowState.Added && rowSerie.Id_ArticleProveidor == idAnt)
                                    rowSerie.Id_ArticleProveidor = rowArtPro.Id_ArticleProveidor;
                            }
                        }
                    }
                    // Deleted supplier links: their tariffs and series go first, so the bulk
                    // update below can delete the links themselves.
                    foreach (DSFamiliesArticles.ArticlesProveidorsRow rowArtPro in (from articleproveidor in ds.ArticlesProveidors.Cast<DSFamiliesArticles.ArticlesProveidorsRow>() where articleproveidor.RowState == DataRowState.Deleted select articleproveidor).ToArray())
                    {
                        if (rowArtPro.RowState == DataRowState.Deleted)
                        {
                            // The key of a Deleted row is only readable from its Original version.
                            long idDel = Int64.Parse(rowArtPro["Id_ArticleProveidor", DataRowVersion.Original].ToString());
                            // Every remaining tariff of the deleted link is marked deleted and
                            // then sent in one update of the whole table.
                            foreach (DSFamiliesArticles.ArticlesProveidorsTarifesRow artproarttar in (from articleproveidortarifa in ds.ArticlesProveidorsTarifes.Cast<DSFamiliesArticles.ArticlesProveidorsTarifesRow>() where articleproveidortarifa.RowState != DataRowState.Deleted && articleproveidortarifa.Id_ArticleProveidor == idDel select articleproveidortarifa).ToArray())
                            {
                                if (artproarttar.RowState != DataRowState.Deleted) artproarttar.Delete();
                            }
                            if (ds.ArticlesProveidorsTarifes.GetChanges() != null) _taArticlesProveidorsTarifes.Update(ds.ArticlesProveidorsTarifes);

                            // For each series of the deleted link, its final articles are deleted
                            // and saved before the series itself is marked deleted.
                            foreach (DSFamiliesArticles.ArticleProveidorSerieRow rowSerie in (from articleproveidorserie in ds.ArticleProveidorSerie.Cast<DSFamiliesArticles.ArticleProveidorSerieRow>() where articleproveidorserie.RowState != DataRowState.Deleted && articleproveidorserie.Id_ArticleProveidor == idDel select articleproveidorserie).ToArray())
                            {
                                // Final articles hang off the series by Id_ArticleProveidorSerie,
                                // so they are matched on the series key.
                                foreach (DSFamiliesArticles.ArticlesFinalsRow artprosercom in (from articlesfinals in ds.ArticlesFinals.Cast<DSFamiliesArticles.ArticlesFinalsRow>() where articlesfinals.RowState != DataRowState.Deleted && articlesfinals.Id_ArticleProveidorSerie == rowSerie.Id_ArticleProveidorSerie select articlesfinals).ToArray())
                                {
                                    if (artprosercom.RowState != DataRowState.Deleted) artprosercom.Delete();
                                }
                                // SaveArticlesFinals also deletes the final tariffs of these final
                                // articles before deleting them.
                                if (ds.ArticlesFinals.GetChanges() != null) bSaved = SaveArticlesFinals(ds);

                                if (rowSerie.RowState != DataRowState.Deleted) rowSerie.Delete();
                            }
                            // Sends the series deletes once their final articles are gone.
                            if (ds.ArticleProveidorSerie.GetChanges() != null) _taArticleProveidorSerie.Update(ds.ArticleProveidorSerie);
                        }
                    }
                    // Sends edits and the link deletes; new links were already inserted one by one
                    // above.
                    _taArticlesProveidors.Update(ds.ArticlesProveidors);
                }
                // Catches changes that did not come through the loops, such as edits to existing
                // tariffs, series or increments, or children of new links. When GetChanges is null
                // the update is skipped.
                if (ds.ArticlesProveidorsTarifes.GetChanges() != null) _taArticlesProveidorsTarifes.Update(ds.ArticlesProveidorsTarifes);
                if (ds.ArticleProveidorSerie.GetChanges() != null) _taArticleProveidorSerie.Update(ds.ArticleProveidorSerie);
                if (ds.ArticlesIncrementsPreus.GetChanges() != null) _taArticlesIncrementsPreus.Update(ds.ArticlesIncrementsPreus);
                // Reached only when no update threw an exception.
                bSaved = true;
                // Final articles are saved after their series, so new final articles can refer to
                // series inserted above.
                if (ds.ArticlesFinals.GetChanges() != null) bSaved = bSaved && SaveArticlesFinals(ds);
            }
            catch (Exception ex)
            {
                // The exception is logged; bSaved keeps the value it had, which is false unless
                // the assignment above had already run.
                putError(ex, "Article.cs", "SaveArticlesProveidors");
            }
            return bSaved;
        }

        /// <summary>
        /// Saves article tariffs and their final tariffs. New tariffs are inserted one by one so
        /// their final tariffs get the new key, and for deleted tariffs the final tariffs are
        /// deleted and sent first. Returns true when all updates ran, and false after a logged
        /// exception.
        /// </summary>
        protected bool SaveArticlesTarifes(DSFamiliesArticles ds)
        {
            bool bSaved = false;
            try
            {
                if (ds.ArticlesTarifes.GetChanges() != null)
                {
                    // Copied to an array, because each single-row Update turns its row Unchanged
                    // during the loop.
                    foreach (DSFamiliesArticles.ArticlesTarifesRow rowArtTar in (from articletarifa in ds.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>() where articletarifa.RowState == DataRowState.Added select articletarifa).ToArray())
                    {
                        if (rowArtTar.RowState == DataRowState.Added)
                        {
                            // Example: a new tariff holding -3 that the insert leaves as 88 moves
                            // every added final tariff with Id_ArticleTarifa -3 to 88.
                            long idAnt = rowArtTar.Id_ArticleTarifa;
                            _taArticlesTarifes.Update(rowArtTar);
                            foreach (DSFamiliesArticles.ArticlesTarifesFinalRow artartfin in (from articletarifafinal in ds.ArticlesTarifesFinal.Cast<DSFamiliesArticles.ArticlesTarifesFinalRow>() where articletarifafinal.RowState == DataRowState.Added && articletarifafinal.Id_ArticleTarifa == idAnt select articletarifafinal).ToArray())
                            {
                                if (artartfin.RowState == DataRowState.Added && artartfin.Id_ArticleTarifa == idAnt)
                                    artartfin.Id_ArticleTarifa = rowArtTar.Id_ArticleTarifa;
                            }
                        }
                    }
                    // Deleted tariffs: their final tariffs must leave the database before the
                    // tariff rows.
                    foreach (DSFamiliesArticles.ArticlesTarifesRow rowArtTar in (from articletarifa in ds.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>() where articletarifa.RowState == DataRowState.Deleted select articletarifa).ToArray())
                    {
                        if (rowArtTar.RowState == DataRowState.Deleted)
                        {
                            // Read from the Original version because the row is Deleted.
                            long idDel = Int64.Parse(rowArtTar["Id_ArticleTarifa", DataRowVersion.Original].ToString());
                            foreach (DSFamiliesArticles.ArticlesTarifesFinalRow artartfin in (from articletarifafinal in ds.ArticlesTarifesFinal.Cast<DSFamiliesArticles.ArticlesTarifesFinalRow>() where articletarifafinal.RowState != DataRowState.Deleted && articletarifafinal.Id_ArticleTarifa == idDel select articletarifafinal).ToArray())
                            {
                                if (artartfin.RowState != DataRowState.Deleted) artartfin.Delete();
                            }
                            // Sends those deletes at once, before the tariff deletes in the bulk
                            // update below.
                            if (ds.ArticlesTarifesFinal.GetChanges() != null) _taArticlesTarifesFinal.Update(ds.ArticlesTarifesFinal);
                        }
                    }
                    // Sends the tariff edits and deletes; inserts were done row by row above.
                    _taArticlesTarifes.Update(ds.ArticlesTarifes);
                }
                // Final-tariff changes made without any tariff change are still saved here.
                if (ds.ArticlesTarifesFinal.GetChanges() != null) _taArticlesTarifesFinal.Update(ds.ArticlesTarifesFinal);
                bSaved = true;
            }
            catch (Exception ex)
            {
                putError(ex, "Article.cs", "SaveArticlesTarifes");
            }
            return bSaved;
        }

        /// <summary>
        /// Saves final articles and their final tariffs with the same steps as SaveArticlesTarifes.
        /// New final articles are inserted one by one with their final tariffs re-pointed, and
        /// deleted ones lose their final tariffs first. Returns true when all updates ran, and
        /// false after a logged exception.
        /// </summary>
        protected bool SaveArticlesFinals(DSFamiliesArticles ds)
        {
            bool bSaved = false;
            try
            {
                if (ds.ArticlesFinals.GetChanges() != null)
                {
                    foreach (DSFamiliesArticles.ArticlesFinalsRow rowArtFin in (from articlefinal in ds.ArticlesFinals.Cast<DSFamiliesArticles.ArticlesFinalsRow>() where articlefinal.RowState == DataRowState.Added select articlefinal).ToArray())
                    {
                        if (rowArtFin.RowState == DataRowState.Added)
                        {
                            // idAnt is the final article's key before the insert; added final
                            // tariffs still carrying it take the key the insert left in the row.
                            long idAnt = rowArtFin.Id_ArticleFinal;
                            _taArticlesFinals.Update(rowArtFin);
                            foreach (DSFamiliesArticles.ArticlesTarifesFinalRow artartfin in (from articletarifafinal in ds.ArticlesTarifesFinal.Cast<DSFamiliesArticles.ArticlesTarifesFinalRow>() where articletarifafinal.RowState == DataRowState.Added && articletarifafinal.Id_ArticleFinal == idAnt select articletarifafinal).ToArray())
                            {
                                if (artartfin.RowState == DataRowState.Added && artartfin.Id_ArticleFinal == idAnt)
                                    artartfin.Id_ArticleFinal = rowArtFin.Id_ArticleFinal;
                            }
                        }
                    }
                    // Deleted final articles: their final tariffs are deleted and sent before the
                    // parent rows.
                    foreach (DSFamiliesArticles.ArticlesFinalsRow rowArtFin in (from articlefinal in ds.ArticlesFinals.Cast<DSFamiliesArticles.ArticlesFinalsRow>() where articlefinal.RowState == DataRowState.Deleted select articlefinal).ToArray())
                    {
                        if (rowArtFin.RowState == DataRowState.Deleted)
                        {
                            // The key of a Deleted row is only readable from its Original version.
                            long idDel = Int64.Parse(rowArtFin["Id_ArticleFinal", DataRowVersion.Original].ToString());
                            foreach (DSFamiliesArticles.ArticlesTarifesFinalRow artartfin in (from articletarifafinal in ds.ArticlesTarifesFinal.Cast<DSFamiliesArticles.ArticlesTarifesFinalRow>() where articletarifafinal.RowState != DataRowState.Deleted && articletarifafinal.Id_ArticleFinal == idDel select articletarifafinal).ToArray())
                            {
                                if (artartfin.RowState != DataRowState.Deleted) artartfin.Delete();
                            }
                            if (ds.ArticlesTarifesFinal.GetChanges() != null) _taArticlesTarifesFinal.Update(ds.ArticlesTarifesFinal);
                        }
                    }
                    // Sends edits and deletes of final articles once their final tariffs are gone.
                    _taArticlesFinals.Update(ds.ArticlesFinals);
                }
                // Final-tariff edits made on their own are saved here even when no final article
                // changed.
                if (ds.ArticlesTarifesFinal.GetChanges() != null) _taArticlesTarifesFinal.Update(ds.ArticlesTarifesFinal);
                bSaved = true;
            }
            catch (Exception ex)
            {
                putError(ex, "Article.cs", "SaveArticlesFinals");
            }
            return bSaved;
        }

        /// <summary>
        /// Saves price tables and their rows, columns and value cells. Deleted tables are removed
        /// together with their rows, columns and cells, and new tables are inserted one by one with
        /// their rows and columns re-pointed. New rows and columns are then inserted one by one
        /// with their cells re-pointed, and the cells and remaining table changes go last. Returns
        /// true when everything ran, and false after a logged exception.
        /// </summary>
        protected bool SaveTaules(DSFamiliesArticles ds)
        {
            bool bSaved = false;
            try
            {
                if (ds.Taules.GetChanges() != null)
                {
                    // The deleted tables are kept in an array so the same rows can be passed to
                    // the adapter after their children are gone.
                    DSFamiliesArticles.TaulesRow[] rowsTaulesDel = (from taula in ds.Taules.Cast<DSFamiliesArticles.TaulesRow>() where taula.RowState == DataRowState.Deleted select taula).ToArray();
                    foreach (DSFamiliesArticles.TaulesRow rowTaules in rowsTaulesDel)
                    {
                        if (rowTaules.RowState == DataRowState.Deleted)
                        {
                            // Table keys are int here, unlike the long article keys, so
                            // Int32.Parse is used on the Original version.
                            int idDel = Int32.Parse(rowTaules["Id_Taula", DataRowVersion.Original].ToString());
                            // The table's rows and columns are collected up front, before any of
                            // them is marked deleted, so the later Update calls receive exactly
                            // these rows.
                            DSFamiliesArticles.TaulesFilesRow[] rowsFiles = (from taulafila in ds.TaulesFiles.Cast<DSFamiliesArticles.TaulesFilesRow>() where taulafila.RowState != DataRowState.Deleted && taulafila.Id_Taula == idDel select taulafila).ToArray();
                            DSFamiliesArticles.TaulesColumnesRow[] rowsColumnes = (from taulacolumna in ds.TaulesColumnes.Cast<DSFamiliesArticles.TaulesColumnesRow>() where taulacolumna.RowState != DataRowState.Deleted && taulacolumna.Id_Taula == idDel select taulacolumna).ToArray();
                            foreach (DSFamiliesArticles.TaulesFilesRow rowTaulesFiles in rowsFiles)
                            {
                                if (rowTaulesFiles.RowState != DataRowState.Deleted) rowTaulesFiles.Delete();
                                // After Delete only the Original version of the row key is
                                // readable, so it is taken from there.
                                int idfiladel = Int32.Parse(rowTaulesFiles["Id_Fila", DataRowVersion.Original].ToString());
                                foreach (DSFamiliesArticles.TaulesColumnesRow taulascol in rowsColumnes)
                                {
                                    if (taulascol.RowState != DataRowState.Deleted) taulascol.Delete();
                                    int idcoldel = Int32.Parse(taulascol["Id_Columna", DataRowVersion.Original].ToString());
                                    // Value cells are matched on both row and column keys, one
                                    // pair at a time. For example, with 3 rows and 4 columns the
                                    // inner query runs 12 times.
                                    foreach (DSFamiliesArticles.TaulesValorsTarifesRow taulavaltar in (from taulavalor in ds.TaulesValorsTarifes.Cast<DSFamiliesArticles.TaulesValorsTarifesRow>() where taulavalor.RowState != DataRowState.Deleted && taulavalor.Id_Fila == idfiladel && taulavalor.Id_Columna == idcoldel select taulavalor).ToArray())
                                    {
                                        if (taulavaltar.RowState != DataRowState.Deleted)
                                        {
                                            taulavaltar.Delete();
                                            // Each cell's delete is sent immediately, before its
                                            // row and column deletes go out below.
                                            _taTaulesValorsTarifes.Update(taulavaltar);
                                        }
                                    }
                                    taulascol.Delete();
                                }
                                rowTaulesFiles.Delete();
                            }
                            // Columns and rows are sent only after all their cells, and before the
                            // table delete.
                            _taTaulesColumnes.Update(rowsColumnes);
                            _taTaulesFiles.Update(rowsFiles);
                        }
                    }
                    // The table deletes are sent after their rows and columns.
                    _taTaules.Update(rowsTaulesDel);
                    // New tables are inserted one by one, so their new rows and columns can take
                    // the table's key before being saved.
                    foreach (DSFamiliesArticles.TaulesRow rowTaules in (from taula in ds.Taules.Cast<DSFamiliesArticles.TaulesRow>() where taula.RowState == DataRowState.Added select taula).ToArray())
                    {
                        if (rowTaules.RowState == DataRowState.Added)
                        {
                            // Example: a new table holding -1 that the insert leaves as 40 moves
                            // every added row and column with Id_Taula -1 to 40.
                            int idAnt = rowTaules.Id_Taula;
                            _taTaules.Update(rowTaules);                            
                            // Unlike the other save methods, there is no second RowState check
                            // inside these loops; the query already selects only Added rows.
                            foreach (DSFamiliesArticles.TaulesFilesRow rowTaulesFiles in (from taulafila in ds.TaulesFiles.Cast<DSFamiliesArticles.TaulesFilesRow>() where taulafila.RowState == DataRowState.Added && taulafila.Id_Taula == idAnt select taulafila).ToArray())
                            {
                                rowTaulesFiles.Id_Taula = rowTaules.Id_Taula;
                            }
                            foreach (DSFamiliesArticles.TaulesColumnesRow taulascol in (from taulacolumna in ds.TaulesColumnes.Cast<DSFamiliesArticles.TaulesColumnesRow>() where taulacolumna.RowState == DataRowState.Added && taulacolumna.Id_Taula == idAnt select taulacolumna).ToArray())
                            {
                                taulascol.Id_Taula = rowTaules.Id_Taula;
                            }
                        }
                    }
                }
                // Runs whether or not Taules changed, so rows added to an existing table are saved
                // too.
                if (ds.TaulesFiles.GetChanges() != null)
                {
                    foreach (DSFamiliesArticles.TaulesFilesRow rowFila in (from taulafila in ds.TaulesFiles.Cast<DSFamiliesArticles.TaulesFilesRow>() where taulafila.RowState == DataRowState.Added select taulafila).ToArray())
                    {
                        // Each new row is inserted on its own, so added cells still carrying its
                        // old key take the new one.
                        int IdAnt = rowFila.Id_Fila;
                        _taTaulesFiles.Update(rowFila);
                        // Cells are matched only on Id_Fila here, and on Id_Columna in the next
                        // block. A cell whose row and column are both new is moved once by each
                        // block.
                        foreach (DSFamiliesArticles.TaulesValorsTarifesRow rowValor in (from taulavalortarifa in ds.TaulesValorsTarifes.Cast<DSFamiliesArticles.TaulesValorsTarifesRow>() where taulavalortarifa.RowState == DataRowState.Added && taulavalortarifa.Id_Fila == IdAnt select taulavalortarifa).ToArray())
                        {
                            rowValor.Id_Fila = rowFila.Id_Fila;
                        }
                    }
                }
                // The same single insert and re-pointing as for rows, done for columns.
                if (ds.TaulesColumnes.GetChanges() != null)
                {
                    foreach (DSFamiliesArticles.TaulesColumnesRow rowFila in (from taula in ds.TaulesColumnes.Cast<DSFamiliesArticles.TaulesColumnesRow>() where taula.RowState == DataRowState.Added select taula).ToArray())
                    {
                        int IdAnt = rowFila.Id_Columna;
                        _taTaulesColumnes.Update(rowFila);
                        foreach (DSFamiliesArticles.TaulesValorsTarifesRow rowValor in (from taulavalortarifa in ds.TaulesValorsTarifes.Cast<DSFamiliesArticles.TaulesValorsTarifesRow>() where taulavalortarifa.RowState == DataRowState.Added && taulavalortarifa.Id_Columna == IdAnt select taulavalortarifa).ToArray())
                        {
                            rowValor.Id_Columna = rowFila.Id_Columna;
                        }
                    }
                }
                // All remaining cell inserts, edits and deletes go in one update, after their rows
                // and columns exist.
                if (ds.TaulesValorsTarifes.GetChanges() != null)
                    _taTaulesValorsTarifes.Update(ds.TaulesValorsTarifes);
                // Remaining table edits are sent last.
                if (ds.Taules.GetChanges() != null)
                    _taTaules.Update(ds.Taules);                
                bSaved = true;
            }
            catch (Exception ex)
            {
                putError(ex, "Article.cs", "SaveTaules");
            }
            return bSaved;
        }

        /// <summary>
        /// Returns false only when the shared dataset is null. Otherwise it empties every table and
        /// forgets the current article row, which every fill method relies on before loading.
        /// </summary>
        public override bool ClearDataSet()
        {
            if (_dsArticles == null) return false;

            _filaArticle = null;
            _dsArticles.Clear();
            return true;
        }

        /// <summary>
        /// The new article is appended, so it is the last row of Articles.
        /// </summary>
        public override bool CreateNewMainObject()
        {
            // With an empty name, both Descripcio and Referencia start as empty strings.
            bool bCreated = CreateNewMainObject(_dsArticles, string.Empty);
            if (bCreated) _filaArticle = _dsArticles.Articles[_dsArticles.Articles.Count - 1];
            return bCreated;
        }

        /// <summary>
        /// Uses nom as both description and reference; the new row becomes the current article when
        /// it was added.
        /// </summary>
        public bool CreateNewMainObject(string nom)
        {
            bool bCreated = CreateNewMainObject(_dsArticles, nom);
            if (bCreated) _filaArticle = _dsArticles.Articles[_dsArticles.Articles.Count - 1];
            return bCreated;
        }

        /// <summary>
        /// Adds one Added row to ds.Articles with defaults: description and reference set to nom,
        /// an empty DescripcioPressupost, Kg 0 and today's date as DataCreacio. The row only
        /// reaches the database on the next Save. Returns false after a logged exception.
        /// </summary>
        public bool CreateNewMainObject(DSFamiliesArticles ds, string nom)
        {
            bool bCreated = false;
            try
            {
                // Constraint checking is switched off and left off on ds after the call, so later
                // rows in the same dataset are not checked either.
                ds.EnforceConstraints = false;
                // Other columns keep whatever default the typed table gives them.
                DSFamiliesArticles.ArticlesRow rowClient = ds.Articles.NewArticlesRow();
                rowClient.Descripcio = nom;
                rowClient.Referencia = nom;
                rowClient.DescripcioPressupost = "";
                rowClient.Kg = 0;
                rowClient.DataCreacio = DateTime.Today;
                ds.Articles.AddArticlesRow(rowClient);

                bCreated = true;
            }
            catch (Exception ex)
            {
                putError(ex, "Article.cs", "CreateNewMainObject");
            }
            return bCreated;
        }

        /// <summary>
        /// Adds the link to the shared dataset; see the overload below.
        /// </summary>
        public bool AddNewArticleProveidor(long Id_Article, long Id_Proveidor)
        {
            return AddNewArticleProveidor(_dsArticles, Id_Article, Id_Proveidor);
        }

        /// <summary>
        /// Adds an Added supplier link with only the two keys set. When Id_Article is the key of a
        /// new, unsaved article, Save moves the link to the article's real key after inserting it.
        /// Returns false after a logged exception.
        /// </summary>
        public bool AddNewArticleProveidor(DSFamiliesArticles ds, long Id_Article, long Id_Proveidor)
        {
            bool bCreated = false;
            try
            {
                DSFamiliesArticles.ArticlesProveidorsRow rowArtPro = ds.ArticlesProveidors.NewArticlesProveidorsRow();
                rowArtPro.Id_Article = Id_Article;
                rowArtPro.Id_Proveidor = Id_Proveidor;
                ds.ArticlesProveidors.AddArticlesProveidorsRow(rowArtPro);

                bCreated = true;
            }
            catch (Exception ex)
            {
                putError(ex, "Article.cs", "AddNewArticleProveidor");
            }
            return bCreated;
        }

        /// <summary>
        /// Adds the tariff to the shared dataset; see the overload below.
        /// </summary>
        public bool AddNewArticleProveidorTarifa(long Id_ArticleProveidor)
        {
            return AddNewArticleProveidorTarifa(_dsArticles, Id_ArticleProveidor);
        }

        /// <summary>
        /// Adds a supplier tariff for Id_ArticleProveidor with no other column set. A key of an
        /// unsaved link is updated by SaveArticlesProveidors once the link is inserted. Returns
        /// false after a logged exception.
        /// </summary>
        public bool AddNewArticleProveidorTarifa(DSFamiliesArticles ds, long Id_ArticleProveidor)
        {
            bool bCreated = false;
            try
            {
                DSFamiliesArticles.ArticlesProveidorsTarifesRow rowArtProTar = ds.ArticlesProveidorsTarifes.NewArticlesProveidorsTarifesRow();
                rowArtProTar.Id_ArticleProveidor = Id_ArticleProveidor;
                ds.ArticlesProveidorsTarifes.AddArticlesProveidorsTarifesRow(rowArtProTar);

                bCreated = true;
            }
            catch (Exception ex)
            {
                putError(ex, "Article.cs", "AddNewArticleProveidorTarifa");
            }
            return bCreated;
        }

        /// <summary>
        /// Adds the series row to the shared dataset; see the overload below.
        /// </summary>
        public bool AddNewArticleProveidorSerie(long Id_ArticleProveidor)
        {
            return AddNewArticleProveidorSerie(_dsArticles, Id_ArticleProveidor);
        }

        /// <summary>
        /// Adds a series row for the supplier link with only that key set; SaveArticlesProveidors
        /// re-points it if the link is new. Returns false after a logged exception.
        /// </summary>
        public bool AddNewArticleProveidorSerie(DSFamiliesArticles ds, long Id_ArticleProveidor)
        {
            bool bCreated = false;
            try
            {
                DSFamiliesArticles.ArticleProveidorSerieRow rowSerie = ds.ArticleProveidorSerie.NewArticleProveidorSerieRow();
                rowSerie.Id_ArticleProveidor = Id_ArticleProveidor;
                ds.ArticleProveidorSerie.AddArticleProveidorSerieRow(rowSerie);

                bCreated = true;
            }
            catch (Exception ex)
            {
                putError(ex, "Article.cs", "AddNewArticleProveidorSerie");
            }
            return bCreated;
        }

        /// <summary>
        /// Adds the increment to the shared dataset; see the overload below.
        /// </summary>
        public bool AddNewArticleIncrementsPreus(long Id_ArticleProveidorSerie, TipusIncrement tipoInc, decimal IncPto)
        {
            return AddNewArticleIncrementsPreus(_dsArticles, Id_ArticleProveidorSerie, tipoInc, IncPto);
        }

        /// <summary>
        /// Adds a price increment for a series. The increment type is stored as its enum number and
        /// IncPto as given. Returns false after a logged exception.
        /// </summary>
        public bool AddNewArticleIncrementsPreus(DSFamiliesArticles ds, long Id_ArticleProveidorSerie, TipusIncrement tipoInc, decimal IncPto)
        {
            bool bCreated = false;
            try
            {
                DSFamiliesArticles.ArticlesIncrementsPreusRow rowInc = ds.ArticlesIncrementsPreus.NewArticlesIncrementsPreusRow();
                rowInc.Id_ArticleProveidorSerie = Id_ArticleProveidorSerie;
                // For example, TipusIncrement.Redondo is stored as 2 and Escuadra as 3.
                rowInc.TipusIncrement = (int)tipoInc;
                rowInc.IncPto = IncPto;
                ds.ArticlesIncrementsPreus.AddArticlesIncrementsPreusRow(rowInc);

                bCreated = true;
            }
            catch (Exception ex)
            {
                putError(ex, "Article.cs", "AddNewArticleIncrementsPreus");
            }
            return bCreated;
        }

        /// <summary>
        /// Adds the final article to the shared dataset; see the overload below.
        /// </summary>
        public bool AddNewArticleFinal(long Id_ArticleProveidorSerie)
        {
            return AddNewArticleFinal(_dsArticles, Id_ArticleProveidorSerie);
        }

        /// <summary>
        /// Adds a final article for the given series with only that key set. Save writes it through
        /// SaveArticlesFinals, after the series. Returns false after a logged exception.
        /// </summary>
        public bool AddNewArticleFinal(DSFamiliesArticles ds, long Id_ArticleProveidorSerie)
        {
            bool bCreated = false;
            try
            {
                DSFamiliesArticles.ArticlesFinalsRow rowFinal = ds.ArticlesFinals.NewArticlesFinalsRow();
                rowFinal.Id_ArticleProveidorSerie = Id_ArticleProveidorSerie;
                ds.ArticlesFinals.AddArticlesFinalsRow(rowFinal);

                bCreated = true;
            }
            catch (Exception ex)
            {
                putError(ex, "Article.cs", "AddNewArticleFinal");
            }
            return bCreated;
        }

        /// <summary>
        /// Adds the tariff to the shared dataset; see the overload below.
        /// </summary>
        public bool AddNewArticleTarifa(long Id_Article)
        {
            return AddNewArticleTarifa(_dsArticles, Id_Article);
        }

        /// <summary>
        /// Adds an article tariff with only Id_Article set; Save moves it to the real article key
        /// when the article is new. Returns false after a logged exception.
        /// </summary>
        public bool AddNewArticleTarifa(DSFamiliesArticles ds, long Id_Article)
        {
            bool bCreated = false;
            try
            {
                DSFamiliesArticles.ArticlesTarifesRow rowArtPreu = ds.ArticlesTarifes.NewArticlesTarifesRow();
                rowArtPreu.Id_Article = Id_Article;
                ds.ArticlesTarifes.AddArticlesTarifesRow(rowArtPreu);

                bCreated = true;
            }
            catch (Exception ex)
            {
                putError(ex, "Article.cs", "AddNewArticleTarifa");
            }
            return bCreated;
        }

        /// <summary>
        /// Adds the final tariff to the shared dataset; see the overload below.
        /// </summary>
        public bool AddNewArticleTarifaFinal(long Id_ArticleFinal)
        {
            return AddNewArticleTarifaFinal(_dsArticles, Id_ArticleFinal);
        }

        /// <summary>
        /// Adds a final tariff for the given final article; SaveArticlesFinals re-points it if that
        /// final article is new. Returns false after a logged exception.
        /// </summary>
        public bool AddNewArticleTarifaFinal(DSFamiliesArticles ds, long Id_ArticleFinal)
        {
            bool bCreated = false;
            try
            {
                DSFamiliesArticles.ArticlesTarifesFinalRow rowArtPreFin = ds.ArticlesTarifesFinal.NewArticlesTarifesFinalRow();
                rowArtPreFin.Id_ArticleFinal = Id_ArticleFinal;
                ds.ArticlesTarifesFinal.AddArticlesTarifesFinalRow(rowArtPreFin);

                bCreated = true;
            }
            catch (Exception ex)
            {
                putError(ex, "Article.cs", "AddNewArticleTarifaFinal");
            }
            return bCreated;
        }

        /// <summary>
        /// Adds the table to the shared dataset; see the overload below.
        /// </summary>
        public bool AddNewTaula(long Id_Article)
        {
            return AddNewTaula(_dsArticles, Id_Article);
        }

        /// <summary>
        /// Adds a price table for the article with only Id_Article set; Save re-points it when the
        /// article is new, and SaveTaules inserts it before its rows and columns. Returns false
        /// after a logged exception.
        /// </summary>
        public bool AddNewTaula(DSFamiliesArticles ds, long Id_Article)
        {
            bool bCreated = false;
            try
            {
                DSFamiliesArticles.TaulesRow rowTaules = ds.Taules.NewTaulesRow();
                rowTaules.Id_Article = Id_Article;
                ds.Taules.AddTaulesRow(rowTaules);

                bCreated = true;
            }
            catch (Exception ex)
            {
                putError(ex, "Article.cs", "AddNewTaula");
            }
            return bCreated;
        }

        /// <summary>
        /// Adds the table row to the shared dataset; see the overload below.
        /// </summary>
        public bool AddNewTaulaFila(int Id_Taula)
        {
            return AddNewTaulaFila(_dsArticles, Id_Taula);
        }

        /// <summary>
        /// Adds a row to a price table; the int key matches Id_Taula. SaveTaules moves it to the
        /// table's real key when the table is new. Returns false after a logged exception.
        /// </summary>
        public bool AddNewTaulaFila(DSFamiliesArticles ds, int Id_Taula)
        {
            bool bCreated = false;
            try
            {
                DSFamiliesArticles.TaulesFilesRow rowTaulesFiles = ds.TaulesFiles.NewTaulesFilesRow();
                rowTaulesFiles.Id_Taula = Id_Taula;
                ds.TaulesFiles.AddTaulesFilesRow(rowTaulesFiles);

                bCreated = true;
            }
            catch (Exception ex)
            {
                putError(ex, "Article.cs", "AddNewTaulaFila");
            }
            return bCreated;
        }

        /// <summary>
        /// Adds the table column to the shared dataset; see the overload below.
        /// </summary>
        public bool AddNewTaulaColumna(int Id_Taula)
        {
            return AddNewTaulaColumna(_dsArticles, Id_Taula);
        }

        /// <summary>
        /// Adds a column to a price table; it is saved and re-pointed like the rows. Returns false
        /// after a logged exception.
        /// </summary>
        public bool AddNewTaulaColumna(DSFamiliesArticles ds, int Id_Taula)
        {
            bool bCreated = false;
            try
            {
                DSFamiliesArticles.TaulesColumnesRow rowTaulesColumnes = ds.TaulesColumnes.NewTaulesColumnesRow();
                rowTaulesColumnes.Id_Taula = Id_Taula;
                ds.TaulesColumnes.AddTaulesColumnesRow(rowTaulesColumnes);

                bCreated = true;
            }
            catch (Exception ex)
            {
                putError(ex, "Article.cs", "AddNewTaulaColumna");
            }
            return bCreated;
        }

        /// <summary>
        /// Adds the value cell to the shared dataset; see the overload below.
        /// </summary>
        public bool AddNewTaulaValorTarifa(int Id_Fila, int Id_Columna)
        {
            return AddNewTaulaValorTarifa(_dsArticles, Id_Fila, Id_Columna);
        }

        /// <summary>
        /// Adds a value cell at the crossing of one row and one column. SaveTaules updates either
        /// key when the row or the column is new. Returns false after a logged exception.
        /// </summary>
        public bool AddNewTaulaValorTarifa(DSFamiliesArticles ds, int Id_Fila, int Id_Columna)
        {
            bool bCreated = false;
            try
            {
                DSFamiliesArticles.TaulesValorsTarifesRow rowTaulesValors = ds.TaulesValorsTarifes.NewTaulesValorsTarifesRow();
                rowTaulesValors.Id_Fila = Id_Fila;
                rowTaulesValors.Id_Columna = Id_Columna;
                ds.TaulesValorsTarifes.AddTaulesValorsTarifesRow(rowTaulesValors);

                bCreated = true;
            }
            catch (Exception ex)
            {
                putError(ex, "Article.cs", "AddNewTaulaValorTarifa");
            }
            return bCreated;
        }
        #endregion

        #region Gets i sets
        /// <summary>
        /// Hides the base member with the typed dataset, so callers reach the typed tables without
        /// a cast.
        /// </summary>
        public new DSFamiliesArticles DataSet { get { return _dsArticles; } }
        /// <summary>
        /// Gives the base class the same shared dataset under its general DataSet type.
        /// </summary>
        protected override DataSet MainDataSet { get { return _dsArticles; } }

        /// <summary>
        /// Null until a fill method finds exactly one article or CreateNewMainObject adds one, and
        /// null again after ClearDataSet.
        /// </summary>
        public DSFamiliesArticles.ArticlesRow FilaArticle { get { return _filaArticle; } }
        #endregion

        #region Funcions de carrega privades
        /// <summary>
        /// Asks the database for a count of rows that depend on the article. A null result counts
        /// as no dependants. Otherwise the value's text is parsed as an int, so "0" gives false and
        /// "2" gives true.
        /// </summary>
        protected bool HaveDependenciesArticle(long Id_Article)
        {
            object oCount = _taArticles.GetCountsOfChilds(Id_Article);
            return (oCount != null ? Int32.Parse(oCount.ToString()) > 0 : false);
        }

        /// <summary>
        /// Loads the rows and columns of every table already in ds, then a value cell for each row
        /// and column pair. The pairs are taken from everything in TaulesFiles and TaulesColumnes
        /// so far, not only from the current table.
        /// </summary>
        protected void LoadDetallTaules(ref DSFamiliesArticles ds)
        {
            if (ds.Taules.Rows.Count > 0)
            {
                foreach (DSFamiliesArticles.TaulesRow taula in ds.Taules.Rows)
                {
                    // Rows and columns are fetched table by table, keyed on Id_Taula.
                    _taTaulesFiles.FillByTaula(ds.TaulesFiles, taula.Id_Taula);
                    _taTaulesColumnes.FillByTaula(ds.TaulesColumnes, taula.Id_Taula);
                    // Cells are only looked up when both rows and columns exist, since each cell
                    // needs one of each.
                    if (ds.TaulesFiles.Rows.Count > 0 && ds.TaulesColumnes.Rows.Count > 0)
                    {
                        foreach (DSFamiliesArticles.TaulesFilesRow rowFila in ds.TaulesFiles.Rows)
                        {
                            foreach (DSFamiliesArticles.TaulesColumnesRow rowCol in ds.TaulesColumnes.Rows)
                            {
                                // One query per row and column pair: with 3 rows and 5 columns
                                // loaded this makes 15 calls.
                                _taTaulesValorsTarifes.FillByFilaColumna(ds.TaulesValorsTarifes, rowFila.Id_Fila, rowCol.Id_Columna);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Loads the family of each article in ds into Families, one query per article row; an
        /// empty Articles table loads nothing.
        /// </summary>
        protected void LoadFamiliaArticle(ref DSFamiliesArticles ds)
        {
           if (ds.Articles.Rows.Count > 0)
            {
                foreach (DSFamiliesArticles.ArticlesRow rowArt in ds.Articles.Rows) _taFamilies.FillByFamilia(ds.Families, rowArt.Id_Familia);
            }
        }
        #endregion

        #region Gets Dropdown parametritzats

        /// <summary>
        /// The ten material types offered in the material drop-down, in display order, each with
        /// its Spanish label. Registre is shown as "Persiana" and Vidre as "Cristal". Types such as
        /// Marco or Monobloc are not offered.
        /// </summary>
        public static BindingList<TipusMaterialItem> getListTipusMaterial()
        {
            BindingList<TipusMaterialItem> lstTiposMaterial = new BindingList<TipusMaterialItem>();
            lstTiposMaterial.Add(new TipusMaterialItem((short)TipusMaterial.Model, "Modelo"));
            lstTiposMaterial.Add(new TipusMaterialItem((short)TipusMaterial.Tapajunts, "Tapajuntas"));
            lstTiposMaterial.Add(new TipusMaterialItem((short)TipusMaterial.Vidre, "Cristal"));
            lstTiposMaterial.Add(new TipusMaterialItem((short)TipusMaterial.Panel, "Panel"));
            lstTiposMaterial.Add(new TipusMaterialItem((short)TipusMaterial.Mosquitera, "Mosquitera"));
            lstTiposMaterial.Add(new TipusMaterialItem((short)TipusMaterial.Registre, "Persiana"));
            lstTiposMaterial.Add(new TipusMaterialItem((short)TipusMaterial.Acabats, "Acabados"));
            lstTiposMaterial.Add(new TipusMaterialItem((short)TipusMaterial.Muntatge, "Montaje"));
            lstTiposMaterial.Add(new TipusMaterialItem((short)TipusMaterial.Transport, "Transporte"));
            lstTiposMaterial.Add(new TipusMaterialItem((short)TipusMaterial.Varis, "Varios"));
            return lstTiposMaterial;
        }

        /// <summary>
        /// Returns the calculation types allowed for a material, building the map on first use.
        /// Only the fourteen materials given an entry in InitRelTipusMaterialTipoCalculo are
        /// accepted; any other, such as Marco or Monobloc, makes the indexer throw
        /// KeyNotFoundException. Each call returns a new list, but the items in it are the shared
        /// TipoCalculoItem instances.
        /// </summary>
        public BindingList<TipoCalculoItem> getListTipusCalculs(TipusMaterial tipoMat)
        {
            if (_relTipusMaterialTipoCalculo == null) InitRelTipusMaterialTipoCalculo();
            // The inner dictionary is only read here, never copied, so the list built below cannot
            // change the map.
            Dictionary<TipoCalculo, TipoCalculoItem> lstTiposCalculs = _relTipusMaterialTipoCalculo[tipoMat];
            BindingList<TipoCalculoItem> lstTiposCalculsCast = new BindingList<TipoCalculoItem>();
            // The list follows the dictionary's enumeration order, which for a dictionary that was
            // only added to is in practice the order of insertion.
            foreach (KeyValuePair<TipoCalculo, TipoCalculoItem> item in lstTiposCalculs)
            {
                lstTiposCalculsCast.Add(item.Value);
            }
            return lstTiposCalculsCast;
        }
        
        /// <summary>
        /// Turns a stored number into a TipusMaterial. Values 1 to 18, Model through Mat, map to
        /// their member. Anything else, for example 19 (Bastidor) or 0, falls back to Varis.
        /// </summary>
        public static TipusMaterial getCastTipusMaterial(short idTipusMaterial)
        {
            // Default for every number not listed in the switch.
            TipusMaterial tipusMaterial = TipusMaterial.Varis;

            switch(idTipusMaterial)
            {
                case ((short)TipusMaterial.Model):
                    tipusMaterial = TipusMaterial.Model;
                    break;
                case ((short)TipusMaterial.Acabats):
                    tipusMaterial = TipusMaterial.Acabats;
                    break;
                case((short)TipusMaterial.Muntatge):
                    tipusMaterial = TipusMaterial.Muntatge;
                    break;
                case((short)TipusMaterial.Registre):
                    tipusMaterial = TipusMaterial.Registre;
                    break;
                case((short)TipusMaterial.Vidre):
                    tipusMaterial = TipusMaterial.Vidre;
                    break;
                case((short)TipusMaterial.Tapajunts):
                    tipusMaterial = TipusMaterial.Tapajunts;
                    break;
                case((short)TipusMaterial.Mosquitera):
                    tipusMaterial = TipusMaterial.Mosquitera;
                    break;
                case((short)TipusMaterial.Varis):
                    tipusMaterial = TipusMaterial.Varis;
                    break;
                case((short)TipusMaterial.Transport):
                    tipusMaterial = TipusMaterial.Transport;
                    break;
                case((short)TipusMaterial.Marco):
                    tipusMaterial = TipusMaterial.Marco;
                    break;
                case((short)TipusMaterial.Hoja):
                    tipusMaterial = TipusMaterial.Hoja;
                    break;
                case((short)TipusMaterial.Junquillo):
                    tipusMaterial = TipusMaterial.Junquillo;
                    break;
                case((short)TipusMaterial.Poste):
                    tipusMaterial = TipusMaterial.Poste;
                    break;
                case((short)TipusMaterial.Barrotillo):
                    tipusMaterial = TipusMaterial.Barrotillo;
                    break;
                case((short)TipusMaterial.Lama):
                    tipusMaterial = TipusMaterial.Lama;
                    break;
                case((short)TipusMaterial.Monobloc):
                    tipusMaterial = TipusMaterial.Monobloc;
                    break;
                case((short)TipusMaterial.Panel):
                    tipusMaterial = TipusMaterial.Panel;
                    break;
                case((short)TipusMaterial.Mat):
                    tipusMaterial = TipusMaterial.Mat;
                    break;
            }
            return tipusMaterial;
        }

        /// <summary>
        /// Turns a stored number into a TipoCalculo. Only 2, 3 and 4 map to Taula, Superficie and
        /// Metros. Every other value, for example 1 or 6 (Acabats), gives Directe.
        /// </summary>
        public static TipoCalculo getCastTipoCalculo(int IdTipoCalculo)
        {
            // Default for every number the switch does not list.
            TipoCalculo tipoCalculo = TipoCalculo.Directe;

            switch(IdTipoCalculo)
            {
                case (int)TipoCalculo.Taula:
                    tipoCalculo = TipoCalculo.Taula;
                    break;
                case (int)TipoCalculo.Metros:
                    tipoCalculo = TipoCalculo.Metros;
                    break;
                case (int)TipoCalculo.Superficie:
                    tipoCalculo = TipoCalculo.Superficie;
                    break;
            }
            return tipoCalculo;
        }

        /// <summary>
        /// Builds the map from material type to the calculation types it may use, replacing any
        /// earlier map. The four item objects are created once and shared by every inner
        /// dictionary.
        /// </summary>
        public void InitRelTipusMaterialTipoCalculo()
        {
            _relTipusMaterialTipoCalculo = new Dictionary<TipusMaterial, Dictionary<TipoCalculo, TipoCalculoItem>>();

            // Each item pairs the enum number with the label that getListTipusCalculs shows.
            TipoCalculoItem tcDirecte = new TipoCalculoItem((int)TipoCalculo.Directe, "Directo (Cantidad * Precio)");
            TipoCalculoItem tcTaula = new TipoCalculoItem((int)TipoCalculo.Taula, "Consulta de tabla de precios (Alto * Ancho)");
            TipoCalculoItem tcSuperficie = new TipoCalculoItem((int)TipoCalculo.Superficie, "Superficie (Alto * Ancho)");
            TipoCalculoItem tcMetros = new TipoCalculoItem((int)TipoCalculo.Metros, "Metros Lineales (Largo * Precio)");


            // Model allows table lookup and surface, in that order.
            Dictionary<TipoCalculo, TipoCalculoItem> dctModeles = new Dictionary<TipoCalculo, TipoCalculoItem>();
            dctModeles.Add(TipoCalculo.Taula, tcTaula);
            dctModeles.Add(TipoCalculo.Superficie, tcSuperficie);
            _relTipusMaterialTipoCalculo.Add(TipusMaterial.Model, dctModeles);

            Dictionary<TipoCalculo, TipoCalculoItem> dctAcabats = new Dictionary<TipoCalculo, TipoCalculoItem>();
            dctAcabats.Add(TipoCalculo.Directe, tcDirecte);
            dctAcabats.Add(TipoCalculo.Metros, tcMetros);
            _relTipusMaterialTipoCalculo.Add(TipusMaterial.Acabats, dctAcabats);

            Dictionary<TipoCalculo, TipoCalculoItem> dctMuntatges = new Dictionary<TipoCalculo, TipoCalculoItem>();
            dctMuntatges.Add(TipoCalculo.Directe, tcDirecte);
            dctMuntatges.Add(TipoCalculo.Taula, tcTaula);
            dctMuntatges.Add(TipoCalculo.Superficie, tcSuperficie);
            _relTipusMaterialTipoCalculo.Add(TipusMaterial.Muntatge, dctMuntatges);

            Dictionary<TipoCalculo, TipoCalculoItem> dctRegistres = new Dictionary<TipoCalculo, TipoCalculoItem>();
            dctRegistres.Add(TipoCalculo.Directe, tcDirecte);
            dctRegistres.Add(TipoCalculo.Taula, tcTaula);
            dctRegistres.Add(TipoCalculo.Superficie, tcSuperficie);
            _relTipusMaterialTipoCalculo.Add(TipusMaterial.Registre, dctRegistres);

            // Glass allows only surface calculation.
            Dictionary<TipoCalculo, TipoCalculoItem> dctVidres = new Dictionary<TipoCalculo, TipoCalculoItem>();
            dctVidres.Add(TipoCalculo.Superficie, tcSuperficie);
            _relTipusMaterialTipoCalculo.Add(TipusMaterial.Vidre, dctVidres);

            Dictionary<TipoCalculo, TipoCalculoItem> dctTapajunts = new Dictionary<TipoCalculo, TipoCalculoItem>();
            dctTapajunts.Add(TipoCalculo.Taula, tcTaula);
            dctTapajunts.Add(TipoCalculo.Superficie, tcSuperficie);
            _relTipusMaterialTipoCalculo.Add(TipusMaterial.Tapajunts, dctTapajunts);

            Dictionary<TipoCalculo, TipoCalculoItem> dctMosquiteres = new Dictionary<TipoCalculo, TipoCalculoItem>();
            dctMosquiteres.Add(TipoCalculo.Taula, tcTaula);
            dctMosquiteres.Add(TipoCalculo.Superficie, tcSuperficie);
            _relTipusMaterialTipoCalculo.Add(TipusMaterial.Mosquitera, dctMosquiteres);

            // Varis and Transport allow only the direct calculation.
            Dictionary<TipoCalculo, TipoCalculoItem> dctVaris = new Dictionary<TipoCalculo, TipoCalculoItem>();
            dctVaris.Add(TipoCalculo.Directe, tcDirecte);
            _relTipusMaterialTipoCalculo.Add(TipusMaterial.Varis, dctVaris);

            Dictionary<TipoCalculo, TipoCalculoItem> dctTransport = new Dictionary<TipoCalculo, TipoCalculoItem>();
            dctTransport.Add(TipoCalculo.Directe, tcDirecte);
            _relTipusMaterialTipoCalculo.Add(TipusMaterial.Transport, dctTransport);

            // Lamas and Mat accept all four calculation types, each with its own dictionary.
            Dictionary<TipoCalculo, TipoCalculoItem> dctLamas = new Dictionary<TipoCalculo, TipoCalculoItem>();
            dctLamas.Add(TipoCalculo.Directe, tcDirecte);
            dctLamas.Add(TipoCalculo.Taula, tcTaula);
            dctLamas.Add(TipoCalculo.Superficie, tcSuperficie);
            dctLamas.Add(TipoCalculo.Metros, tcMetros);
            _relTipusMaterialTipoCalculo.Add(TipusMaterial.Lama, dctLamas);

            Dictionary<TipoCalculo, TipoCalculoItem> dctPanel = new Dictionary<TipoCalculo, TipoCalculoItem>();
            dctPanel.Add(TipoCalculo.Directe, tcDirecte);
            dctPanel.Add(TipoCalculo.Superficie, tcSuperficie);
            _relTipusMaterialTipoCalculo.Add(TipusMaterial.Panel, dctPanel);

            Dictionary<TipoCalculo, TipoCalculoItem> dctMat = new Dictionary<TipoCalculo, TipoCalculoItem>();
            dctMat.Add(TipoCalculo.Directe, tcDirecte);
            dctMat.Add(TipoCalculo.Taula, tcTaula);
            dctMat.Add(TipoCalculo.Superficie, tcSuperficie);
            dctMat.Add(TipoCalculo.Metros, tcMetros);
            _relTipusMaterialTipoCalculo.Add(TipusMaterial.Mat, dctMat);

            // Every calculation type, for the article editor (Material) and the article list's glass column (MaterialVidre).
            Dictionary<TipoCalculo, TipoCalculoItem> dctTots = new Dictionary<TipoCalculo, TipoCalculoItem>();
            dctTots.Add(TipoCalculo.Directe, tcDirecte);
            dctTots.Add(TipoCalculo.Taula, tcTaula);
            dctTots.Add(TipoCalculo.Superficie, tcSuperficie);
            dctTots.Add(TipoCalculo.Metros, tcMetros);
            _relTipusMaterialTipoCalculo.Add(TipusMaterial.Material, dctTots);
            // Material and MaterialVidre share one dictionary instance, so a change made through
            // either key also shows under the other.
            _relTipusMaterialTipoCalculo.Add(TipusMaterial.MaterialVidre, dctTots);

        }

        /// <summary>
        /// Reloads every article without its related tables; _loaded and _filaArticle are left as
        /// ClearDataSet set them.
        /// </summary>
        public void fillAllArticlesSenseDetall()
        {
            ClearDataSet();
            _taArticles.Fill(_dsArticles.Articles);
        }

        /// <summary>
        /// Fills the article list table and all supplier links; _loaded is not set.
        /// </summary>
        public void fillLlistatArticles()
        {
            ClearDataSet();
            // Constraints are switched off before filling, so supplier links whose article row is
            // not in Articles can still be loaded.
            _dsArticles.EnforceConstraints = false;


            // LlistaArticles is filled instead of Articles, so FilaArticle stays null.
            _taLlistaArticles.FillLlistaArticles(_dsArticles.LlistaArticles);
            _taArticlesProveidors.Fill(_dsArticles.ArticlesProveidors);

        }

        /// <summary>
        /// Loads the article list with prices into Articles; constraints are off and _loaded is not
        /// set.
        /// </summary>
        public void fillLlistatArticlesAmbPreu() 
        {
            ClearDataSet();
            _dsArticles.EnforceConstraints = false;
            _taArticles.FillLlistaArticlesAmbPreu(_dsArticles.Articles);
        }


        /// <summary>
        /// Loads one article with FillByArticle, where fillArticleSensePreuInfo uses
        /// FillByArticleSenseImatge, and also loads its tariffs and tables. Increments, final
        /// articles and table details are not loaded.
        /// </summary>
        public void fillArticleSensePreuInfoAmbImatge(long id_Article, bool bAmbDetallFamilia = false)
        {
            ClearDataSet();

            _taArticles.FillByArticle(_dsArticles.Articles, id_Article);
            // Exactly one row counts as loaded; zero or several leave _loaded false and
            // FilaArticle null.
            _loaded = _dsArticles.Articles.Count == 1;
            if (_loaded)
            {
                _taArticlesProveidors.FillByArticle(_dsArticles.ArticlesProveidors, id_Article);
                _taArticlesProveidorsTarifes.FillByArticle(_dsArticles.ArticlesProveidorsTarifes, id_Article);
                _taArticleProveidorSerie.FillByArticle(_dsArticles.ArticleProveidorSerie, id_Article);
                _taArticlesTarifes.FillByArticle(_dsArticles.ArticlesTarifes, id_Article);
                _taTaules.FillByArticle(_dsArticles.Taules, id_Article);
                // Set last, after the related tables are filled.
                _filaArticle = _dsArticles.Articles[0];
            }
        }

        /// <summary>
        /// Loads one article through FillByArticleSenseImatge with its supplier links, supplier
        /// tariffs and series only.
        /// </summary>
        public void fillArticleSensePreuInfo(long Id_Article, bool bAmbDetallFamilia = false)
        {
            ClearDataSet();

            _taArticles.FillByArticleSenseImatge(_dsArticles.Articles, Id_Article);
            _loaded = _dsArticles.Articles.Count == 1;
            if (_loaded)
            {
                _taArticlesProveidors.FillByArticle(_dsArticles.ArticlesProveidors, Id_Article);
                _taArticlesProveidorsTarifes.FillByArticle(_dsArticles.ArticlesProveidorsTarifes, Id_Article);
                _taArticleProveidorSerie.FillByArticle(_dsArticles.ArticleProveidorSerie, Id_Article);
                _filaArticle = _dsArticles.Articles[0];
            }
        }

        /// <summary>
        /// Loads only the article row; FilaArticle is set when exactly one row comes back.
        /// </summary>
        public void fillArticleSenseDetall(long Id_Article)
        {
            ClearDataSet();
            _taArticles.FillByArticle(_dsArticles.Articles, Id_Article);
            _loaded = _dsArticles.Articles.Count == 1;
            if (_loaded) _filaArticle = _dsArticles.Articles[0];

        }

        /// <summary>
        /// Loads the article list, all supplier links and all series with constraints off; _loaded
        /// is not set.
        /// </summary>
        public void fillAllArticlesProveidorsSeries()
        {
            ClearDataSet();
            _dsArticles.EnforceConstraints = false;

            _taArticles.FillLlistaArticle(_dsArticles.Articles);
            _taArticlesProveidors.Fill(_dsArticles.ArticlesProveidors);
            _taArticleProveidorSerie.Fill(_dsArticles.ArticleProveidorSerie);

        }

        /// <summary>
        /// Loads the supplier links of one supplier; _loaded is true when at least one link is
        /// found. Articles stays empty.
        /// </summary>
        public void fillArticlesProveidors(long id_Proveidor)
        {
            ClearDataSet();
            _dsArticles.EnforceConstraints = false;
            _taArticlesProveidors.FillByProveidor(_dsArticles.ArticlesProveidors, id_Proveidor);
            _loaded = _dsArticles.ArticlesProveidors.Rows.Count > 0;
        }

        /// <summary>
        /// Loads the series rows of one series; _loaded is true when any row is found.
        /// </summary>
        public void fillArticlesProveidorsSeries(int id_Serie)
        {
            ClearDataSet();
            _dsArticles.EnforceConstraints = false;
            _taArticleProveidorSerie.FillBySerie(_dsArticles.ArticleProveidorSerie, id_Serie);
            _loaded = _dsArticles.ArticleProveidorSerie.Rows.Count > 0;
        }

        /// <summary>
        /// Loads every tariff and every price table without articles, with constraints off; _loaded
        /// is not set.
        /// </summary>
        public void fillAllArticlesPreus()
        {
            ClearDataSet();
            _dsArticles.EnforceConstraints = false;
            _taArticlesTarifes.Fill(_dsArticles.ArticlesTarifes);
            _taTaules.Fill(_dsArticles.Taules);
        }

        /// <summary>
        /// Loads one article with every related table, the price tables' rows, columns and cells
        /// included. Families is filled in full only on request. Nothing beyond the article row is
        /// loaded unless exactly one article is found.
        /// </summary>
        public void fillArticle(long Id_Article, bool bAmbDetallFamilia = false)
        {
            ClearDataSet();

            _taArticles.FillByArticle(_dsArticles.Articles, Id_Article);
            _loaded = _dsArticles.Articles.Count == 1;
            if (_loaded)
            {
                // Runs right after the article row arrives and before the child tables are filled.
                if (!_senseHerencia) FillDatasetAmbHerencia(_dsArticles);
                _taArticlesProveidors.FillByArticle(_dsArticles.ArticlesProveidors, Id_Article);
                _taArticlesProveidorsTarifes.FillByArticle(_dsArticles.ArticlesProveidorsTarifes, Id_Article);
                _taArticleProveidorSerie.FillByArticle(_dsArticles.ArticleProveidorSerie, Id_Article);
                _taArticlesIncrementsPreus.FillByArticle(_dsArticles.ArticlesIncrementsPreus, Id_Article);
                _taArticlesFinals.FillByArticle(_dsArticles.ArticlesFinals, Id_Article);
                _taArticlesTarifes.FillByArticle(_dsArticles.ArticlesTarifes, Id_Article);
                _taArticlesTarifesFinal.FillByArticle(_dsArticles.ArticlesTarifesFinal, Id_Article);
                _taTaules.FillByArticle(_dsArticles.Taules, Id_Article);
                // The table details come from the per-article queries here rather than from
                // LoadDetallTaules.
                _taTaulesFiles.FillByArticle(_dsArticles.TaulesFiles, Id_Article);
                _taTaulesColumnes.FillByArticle(_dsArticles.TaulesColumnes, Id_Article);
                _taTaulesValorsTarifes.FillByArticle(_dsArticles.TaulesValorsTarifes, Id_Article);

                // Fill loads every family, not only the article's; the methods that use
                // LoadFamiliaArticle load one family per article instead.
                if (bAmbDetallFamilia) _taFamilies.Fill(_dsArticles.Families);

                _filaArticle = _dsArticles.Articles[0];
            }
        }

        /// <summary>
        /// Loads one article without the image query, together with its tariffs and price tables,
        /// for screens that only need the price setup.
        /// </summary>
        public void fillArticleTaules(long Id_Article)
        {
            ClearDataSet();

            _taArticles.FillByArticleSenseImatge(_dsArticles.Articles, Id_Article);
            _loaded = _dsArticles.Articles.Count == 1;
            if (_loaded)
            {
                _taArticlesTarifes.FillByArticle(_dsArticles.ArticlesTarifes, Id_Article);
                _taTaules.FillByArticle(_dsArticles.Taules, Id_Article);
                _filaArticle = _dsArticles.Articles[0];
            }

        }


        /// <summary>
        /// Loads by reference and sets _loaded only when exactly one article matches. FilaArticle
        /// stays null either way.
        /// </summary>
        public void fillArticle(string referencia)
        {
            ClearDataSet();

            _taArticles.FillByReferencia(_dsArticles.Articles, referencia);
            // Nothing besides the Articles row is loaded here.
            _loaded = _dsArticles.Articles.Count == 1;
        }

        /// <summary>
        /// Searches articles with FillByCondicional and loads every related table for each match.
        /// It then loads table rows, columns and cells, and the matches' families unless that is
        /// turned off. _loaded is true when at least one article matches; FilaArticle is not set.
        /// </summary>
        public void fillArticle(long Id_Familia = 0, string Referencia = "", string Descripcio = "", short Id_TipusMaterial = 0, short Id_TipusCalcul = 0, int Id_Partida = 0, decimal Kg = 0, decimal RecarrecEnergetic = 0, decimal GruixVidre = 0, int NumFulles = 0, int Id_TipusIva = 0, long Id_UsuariEmpresa = 0, bool bAmbDetallFamilia = true)
        {
            ClearDataSet();

            // The filter values are passed straight to the adapter; what a zero or empty value
            // does there is up to its query.
            _taArticles.FillByCondicional(_dsArticles.Articles, Id_Familia, Referencia, Descripcio, Id_TipusMaterial, Id_TipusCalcul, Id_Partida, Kg, RecarrecEnergetic, GruixVidre, NumFulles, Id_TipusIva, Id_UsuariEmpresa);
            _loaded = _dsArticles.Articles.Rows.Count > 0;
            if (_loaded)
            {
                // Runs on the matched articles before their children are loaded.
                if (!_senseHerencia) FillDatasetAmbHerencia(_dsArticles);
                foreach (DSFamiliesArticles.ArticlesRow rowArticle in _dsArticles.Articles.Rows)
                {
                    _taArticlesProveidors.FillByArticle(_dsArticles.ArticlesProveidors, rowArticle.Id_Article);
                    _taArticlesProveidorsTarifes.FillByArticle(_dsArticles.ArticlesProveidorsTarifes, rowArticle.Id_Article);
                    _taArticleProveidorSerie.FillByArticle(_dsArticles.ArticleProveidorSerie, rowArticle.Id_Article);
                    _taArticlesIncrementsPreus.FillByArticle(_dsArticles.ArticlesIncrementsPreus, rowArticle.Id_Article);
                    _taArticlesFinals.FillByArticle(_dsArticles.ArticlesFinals, rowArticle.Id_Article);
                    _taArticlesTarifes.FillByArticle(_dsArticles.ArticlesTarifes, rowArticle.Id_Article);
                    _taArticlesTarifesFinal.FillByArticle(_dsArticles.ArticlesTarifesFinal, rowArticle.Id_Article);
                    _taTaules.FillByArticle(_dsArticles.Taules, rowArticle.Id_Article);
                }
                // Table details are loaded once, after every match's tables are in the dataset.
                LoadDetallTaules(ref _dsArticles);
                if (bAmbDetallFamilia) LoadFamiliaArticle(ref _dsArticles);
            }
        }

        /// <summary>
        /// Starts from the price tables matching the four keys, loads their details, then the
        /// article of each table. The supplier, tariff and final rows are filled with the
        /// Id_Article argument once per table found. _loaded is true when any table matches.
        /// </summary>
        public void fillArticle(long Id_Article, long Id_Proveidor, int Id_Color = 0, int Id_Serie = 0, bool bAmbDetallFamilia = true)
        {
            ClearDataSet();

            // With no matching table, nothing else is loaded and _loaded stays false.
            _taTaules.FillByCondicional(_dsArticles.Taules, Id_Article, Id_Proveidor, Id_Color, Id_Serie);
            _loaded = _dsArticles.Taules.Rows.Count > 0;
            if (_loaded)
            {
                LoadDetallTaules(ref _dsArticles);
                if (!_senseHerencia) FillDatasetAmbHerencia(_dsArticles);
                foreach (DSFamiliesArticles.TaulesRow rowTaules in _dsArticles.Taules.Rows)
                {
                    _taArticles.FillByArticle(_dsArticles.Articles, rowTaules.Id_Article);
                    _taArticlesProveidors.FillByArticle(_dsArticles.ArticlesProveidors, Id_Article);
                    _taArticlesProveidorsTarifes.FillByArticle(_dsArticles.ArticlesProveidorsTarifes, Id_Article);
                    _taArticleProveidorSerie.FillByArticle(_dsArticles.ArticleProveidorSerie, Id_Article);
                    _taArticlesIncrementsPreus.FillByArticle(_dsArticles.ArticlesIncrementsPreus, Id_Article);
                    _taArticlesFinals.FillByArticle(_dsArticles.ArticlesFinals, Id_Article);
                    _taArticlesTarifes.FillByArticle(_dsArticles.ArticlesTarifes, Id_Article);
                    _taArticlesTarifesFinal.FillByArticle(_dsArticles.ArticlesTarifesFinal, Id_Article);
                }
                if (bAmbDetallFamilia) LoadFamiliaArticle(ref _dsArticles);
            }
        }

        /// <summary>
        /// Starts from one supplier's links, then loads for each link its article and everything
        /// under it. Family rows are added afterwards when asked. _loaded is true when the supplier
        /// has at least one link.
        /// </summary>
        public void fillArticleByProveidor(long Id_Proveidor, bool bAmbDetallFamilia = true)
        {
            ClearDataSet();
            _taArticlesProveidors.FillByProveidor(_dsArticles.ArticlesProveidors, Id_Proveidor);
            _loaded = _dsArticles.ArticlesProveidors.Count > 0;
            if (_loaded)
            {
                foreach (DSFamiliesArticles.ArticlesProveidorsRow rowArticleProveidor in _dsArticles.ArticlesProveidors.Rows)
                {
                    _taArticles.FillByArticle(_dsArticles.Articles, rowArticleProveidor.Id_Article);
                    // Supplier tariffs and series are fetched by the link key, not by article.
                    _taArticlesProveidorsTarifes.FillByArticleProveidor(_dsArticles.ArticlesProveidorsTarifes, rowArticleProveidor.Id_ArticleProveidor);
                    _taArticleProveidorSerie.FillByArticleProveidor(_dsArticles.ArticleProveidorSerie, rowArticleProveidor.Id_ArticleProveidor);
                    _taArticlesIncrementsPreus.FillByArticle(_dsArticles.ArticlesIncrementsPreus, rowArticleProveidor.Id_Article);
                    _taArticlesFinals.FillByArticle(_dsArticles.ArticlesFinals, rowArticleProveidor.Id_Article);
                    _taArticlesTarifes.FillByArticle(_dsArticles.ArticlesTarifes, rowArticleProveidor.Id_Article);
                    // For every tariff in the table so far, earlier articles' tariffs included,
                    // the final tariffs are fetched.
                    if (_dsArticles.ArticlesTarifes.Rows.Count > 0)
                    {
                        foreach (DSFamiliesArticles.ArticlesTarifesRow rowArticleProveidorPreu in _dsArticles.ArticlesTarifes.Rows) _taArticlesTarifesFinal.FillByArticleTarifa(_dsArticles.ArticlesTarifesFinal, rowArticleProveidorPreu.Id_ArticleTarifa);
                    }
                    _taTaules.FillByArticle(_dsArticles.Taules, rowArticleProveidor.Id_Article);
                    // Runs once per link, each time on the whole dataset loaded so far.
                    if (!_senseHerencia) FillDatasetAmbHerencia(_dsArticles);
                }
                LoadDetallTaules(ref _dsArticles);
                if (bAmbDetallFamilia) LoadFamiliaArticle(ref _dsArticles);
            }
        }

        /// <summary>
        /// Searches series rows by the given flags, sizes and cost, then loads each match's
        /// supplier link, tariffs, increments and final articles. It then loads the articles behind
        /// the links with their tariffs and final tariffs, plus table details and families. _loaded
        /// is true when any series row matches.
        /// </summary>
        public void fillArticleProveidorSerie(bool Predeterminat = false
            , string Referencia = ""
            , float AmpleMinim = 0
            , float AmpleMaxim = 0
            , float AltMinim = 0
            , float AltMaxim = 0
            , float VidreMinim = 0
            , float VidreMaxim = 0
            , float DescompteAlt = 0
            , float DescompteAmple = 0
            , float PreuCost = 0
            , bool bAmbDetallFamilia = true)
        {
            ClearDataSet();
            // The float filters go straight to the adapter; their treatment of 0 is decided by its
            // query.
            _taArticleProveidorSerie.FillByCondicional(
                _dsArticles.ArticleProveidorSerie
                , Predeterminat
                , Referencia
                , AmpleMinim
                , AmpleMaxim
                , AltMinim
                , AltMaxim
                , VidreMinim
                , VidreMaxim
                , DescompteAlt
                , DescompteAmple
                , PreuCost);
            _loaded = _dsArticles.ArticleProveidorSerie.Rows.Count > 0;
            if (_loaded)
            {
                foreach (DSFamiliesArticles.ArticleProveidorSerieRow rowArticleSerie in _dsArticles.ArticleProveidorSerie.Rows)
                {
                    // Links are fetched by their own key, one per series row.
                    _taArticlesProveidors.FillByID(_dsArticles.ArticlesProveidors, rowArticleSerie.Id_ArticleProveidor);
                    _taArticlesProveidorsTarifes.FillByArticleProveidor(_dsArticles.ArticlesProveidorsTarifes, rowArticleSerie.Id_ArticleProveidor);
                    _taArticlesIncrementsPreus.FillByArticleProveidorSerie(_dsArticles.ArticlesIncrementsPreus, rowArticleSerie.Id_ArticleProveidorSerie);
                    _taArticlesFinals.FillByArticleProveidorSerie(_dsArticles.ArticlesFinals, rowArticleSerie.Id_ArticleProveidorSerie);
                    // The inner loop runs over every link loaded so far, so articles of earlier
                    // series are queried again on each pass.
                    if (_dsArticles.ArticlesProveidors.Rows.Count > 0)
                    {
                        foreach (DSFamiliesArticles.ArticlesProveidorsRow rowArticleProveidor in _dsArticles.ArticlesProveidors.Rows)
                        {
                            _taArticles.FillByArticle(_dsArticles.Articles, rowArticleProveidor.Id_Article);
                            _taArticlesTarifes.FillByArticle(_dsArticles.ArticlesTarifes, rowArticleProveidor.Id_Article);
                            _taArticlesTarifesFinal.FillByArticle(_dsArticles.ArticlesTarifesFinal, rowArticleProveidor.Id_Article);
                        }
                    }
                }
                // Table details, families and herencia are handled once, after all series rows.
                LoadDetallTaules(ref _dsArticles);
                if (bAmbDetallFamilia) LoadFamiliaArticle(ref _dsArticles);
                if (!_senseHerencia) FillDatasetAmbHerencia(_dsArticles);
            }
        }

        /// <summary>
        /// Loads what is needed to price one article for one supplier, colour group and optional
        /// series. For table-priced articles (Id_TipusCalcul 2) it finds the single matching table
        /// and the value cell for the given height and width. For other articles it loads the
        /// single matching tariff. In both cases the rows for a base colour group are added when
        /// one is set.
        /// </summary>
        public void fillPreu(long Id_Article, int Id_Tarifa, long Id_Proveidor, int? Id_Serie, int Id_GrupColors, decimal? Alt, decimal? Ample)
        {
            ClearDataSet();

            _taArticles.FillByArticleSenseImatge(_dsArticles.Articles, Id_Article);
            _loaded = _dsArticles.Articles.Count == 1;
            if (_loaded)
            {
                // Table pricing is chosen only when the stored calculation type equals
                // (int)TipoCalculo.Taula, which is 2.
                if (_dsArticles.Articles[0].Id_TipusCalcul == (int)Article.TipoCalculo.Taula)
                {
                    _taArticlesProveidors.FillByProveidor(_dsArticles.ArticlesProveidors, Id_Proveidor);
                    if (Id_Serie.HasValue) _taArticleProveidorSerie.FillByProveidorSerie(_dsArticles.ArticleProveidorSerie, Id_Proveidor, Id_Serie);

                    // Exactly one table must match; none or several leave _loaded false.
                    _taTaules.FillByParameters(_dsArticles.Taules, Id_Article, Id_GrupColors, Id_Proveidor, Id_Serie, Id_Tarifa);
                    if (_dsArticles.Taules.Rows.Count == 1)
                    {
                        // Without a base colour group, the row and column that fit Alt and Ample
                        // are looked up in this table.
                        if (_dsArticles.Taules[0].IsId_GrupColorBaseNull())
                        {
                            // On this path Alt and Ample must have values; casting a null decimal?
                            // throws InvalidOperationException, which this method does not catch.
                            _taTaulesFiles.FillByTaulaValor(_dsArticles.TaulesFiles, _dsArticles.Taules[0].Id_Taula, (decimal)Alt);
                            _taTaulesColumnes.FillByTaulaValor(_dsArticles.TaulesColumnes, _dsArticles.Taules[0].Id_Taula, (decimal)Ample);
                            // Exactly one row and one column must fit the size; otherwise no price
                            // cell is loaded and _loaded becomes false.
                            if (_dsArticles.TaulesFiles.Rows.Count == 1 && _dsArticles.TaulesColumnes.Rows.Count == 1)
                            {
                                _taTaulesValorsTarifes.FillByFilaColumna(_dsArticles.TaulesValorsTarifes, _dsArticles.TaulesFiles[0].Id_Fila, _dsArticles.TaulesColumnes[0].Id_Columna);
                            }
                            else _loaded = false;
                        }
                        else//cas en que agafi el color base per el grup de color tmb
                        {
                            // The first table is kept in dsColorBase before the second
                            // FillByParameters, so both survive in Taules whether or not that fill
                            // empties the table first.
                            DSFamiliesArticles dsColorBase = new DSFamiliesArticles();
                            dsColorBase.Merge(_dsArticles.Taules);
                            // Fetches the table of the base colour group, with the same article,
                            // supplier, series and tariff.
                            _taTaules.FillByParameters(_dsArticles.Taules, Id_Article, _dsArticles.Taules[0].Id_GrupColorBase, Id_Proveidor, Id_Serie, Id_Tarifa);
                            dsColorBase.Merge(_dsArticles.Taules);
                            _dsArticles.Taules.Clear();
                            // Taules then holds the first table and, after it, the one for the
                            // base group.
                            _dsArticles.Taules.Merge(dsColorBase.Taules);

                            // Example: table 30 names base group 2, and group 2's table is 31.
                            // Taules holds 30 and 31, and the row and column are looked up in 31.
                            // When the base group has no table, the first table is used.
                            if (_dsArticles.Taules.Rows.Count > 1)
                            {
                                _taTaulesFiles.FillByTaulaValor(_dsArticles.TaulesFiles, _dsArticles.Taules[1].Id_Taula, (decimal)Alt);
                                _taTaulesColumnes.FillByTaulaValor(_dsArticles.TaulesColumnes, _dsArticles.Taules[1].Id_Taula, (decimal)Ample);
                            }
                            else
                            {
                                _taTaulesFiles.FillByTaulaValor(_dsArticles.TaulesFiles, _dsArticles.Taules[0].Id_Taula, (decimal)Alt);
                                _taTaulesColumnes.FillByTaulaValor(_dsArticles.TaulesColumnes, _dsArticles.Taules[0].Id_Taula, (decimal)Ample);
                            }
                            // The value cell is loaded only when exactly one row and one column
                            // fit the size.
                            if (_dsArticles.TaulesFiles.Rows.Count == 1 && _dsArticles.TaulesColumnes.Rows.Count == 1)
                            {
                                _taTaulesValorsTarifes.FillByFilaColumna(_dsArticles.TaulesValorsTarifes, _dsArticles.TaulesFiles[0].Id_Fila, _dsArticles.TaulesColumnes[0].Id_Columna);
                            }
                        }
                    }
                    else _loaded = false;
                }
                else
                {
                    _taArticlesProveidors.FillByProveidor(_dsArticles.ArticlesProveidors, Id_Proveidor);
                    if (Id_Serie.HasValue) _taArticleProveidorSerie.FillByProveidorSerie(_dsArticles.ArticleProveidorSerie, Id_Proveidor, Id_Serie);

                    // Tariffs are searched with the series when one is given, and without it
                    // otherwise.
                    if (Id_Serie.HasValue) _taArticlesTarifes.FillByAllParameters(_dsArticles.ArticlesTarifes, Id_Article, Id_GrupColors, Id_Proveidor, Id_Serie);
                    else _taArticlesTarifes.FillByParameters(_dsArticles.ArticlesTarifes, Id_Article, Id_GrupColors, Id_Proveidor);
                    if (_dsArticles.ArticlesTarifes.Rows.Count == 1)
                    {
                        // When the single tariff names a base colour group, that group's tariff is
                        // fetched too.
                        if (!_dsArticles.ArticlesTarifes[0].IsId_GrupColorsBaseNull())
                        {
                            // The found tariff is kept in dsColorBase before the second fill, so
                            // both tariffs end up in ArticlesTarifes.
                            DSFamiliesArticles dsColorBase = new DSFamiliesArticles();
                            dsColorBase.Merge(_dsArticles.ArticlesTarifes);
                            if (Id_Serie.HasValue) _taArticlesTarifes.FillByAllParameters(_dsArticles.ArticlesTarifes, Id_Article, _dsArticles.ArticlesTarifes[0].Id_GrupColorsBase, Id_Proveidor, Id_Serie);
                            else _taArticlesTarifes.FillByParameters(_dsArticles.ArticlesTarifes, Id_Article, _dsArticles.ArticlesTarifes[0].Id_GrupColorsBase, Id_Proveidor);
                            dsColorBase.Merge(_dsArticles.ArticlesTarifes);
                            _dsArticles.ArticlesTarifes.Clear();
                            // After the merge the table holds the colour group's tariff and the
                            // base group's tariff.
                            _dsArticles.ArticlesTarifes.Merge(dsColorBase.ArticlesTarifes);

                            _loaded = _dsArticles.ArticlesTarifes.Count > 0;
                        }
                        else _loaded = _dsArticles.ArticlesTarifes.Count > 0;
                    }
                    else _loaded = false;
                }
                // Set whenever the article exists, even when no price was found and _loaded was
                // set to false.
                _filaArticle = _dsArticles.Articles[0];
            }
        }


        /// <summary>
        /// Loads one article and either all its price tables (for table pricing) or all its tariffs
        /// (otherwise). _loaded is true only when the article exists and at least one of those rows
        /// is found.
        /// </summary>
        public void fillPreus(long Id_Article)
        {
            ClearDataSet();

            _taArticles.FillByArticleSenseImatge(_dsArticles.Articles, Id_Article);
            _loaded = _dsArticles.Articles.Count == 1;
            if (_loaded)
            {
                // Table pricing is recognised by Id_TipusCalcul equal to 2,
                // (int)TipoCalculo.Taula.
                if (_dsArticles.Articles[0].Id_TipusCalcul == (int)Article.TipoCalculo.Taula)
                {
                    //Puxem les taules possibles
                    _taTaules.FillByArticle(_dsArticles.Taules, Id_Article);
                    if (_dsArticles.Taules.Rows.Count > 0) _loaded = true;
                    else _loaded = false;
                }
                else
                {
                    _taArticlesTarifes.FillByArticle(_dsArticles.ArticlesTarifes, Id_Article);
                    if (_dsArticles.ArticlesTarifes.Rows.Count > 0) _loaded = true;
                    else _loaded = false;
                }
                // Set whenever the article row exists, also when no prices were found.
                _filaArticle = _dsArticles.Articles[0];
            }
        }

        /// <summary>
        /// Loads the articles of one family without related tables; _loaded is true when any
        /// article is found.
        /// </summary>
        public void fillArticlesByFamilia(long Id_Familia)
        {
            ClearDataSet();
            _taArticles.FillByFamilia(_dsArticles.Articles, Id_Familia);
            // FilaArticle stays null even when a single article is found.
            _loaded = _dsArticles.Articles.Count >= 1;
        }

        /// <summary>
        /// Loads the articles of a material type with their supplier links, supplier tariffs,
        /// series, tariffs and tables. Registre and Monobloc load each other's data too, and so do
        /// Vidre and Panel. Price increments, final articles and table details are not loaded.
        /// </summary>
        public void fillArticlesByTipusMaterial(int tipusMaterial)
        {
            ClearDataSet();
            // Each pair of queries fills dsAux and is merged into the shared dataset, so rows from
            // both queries stay even if a Fill empties its target table first.
            DSFamiliesArticles dsAux = new DSFamiliesArticles();
            
            // Asking for Registre (4) or Monobloc (16) gives the same result, as do Vidre (5) and
            // Panel (17).
            switch (tipusMaterial)
            {
                case ((int)TipusMaterial.Registre):
                    //Registres = 4 | Mats=16
                    _taArticles.FillByTipusMaterial(dsAux.Articles,(int) TipusMaterial.Registre);
                    _dsArticles.Merge(dsAux.Articles);
                    _taArticles.FillByTipusMaterial(dsAux.Articles, (int)TipusMaterial.Monobloc);
                    _dsArticles.Merge(dsAux.Articles);

                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Registre);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);
                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Monobloc);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);

                    _taArticlesProveidorsTarifes.FillByTipusMaterial(dsAux.ArticlesProveidorsTarifes, (int)TipusMaterial.Registre);
                    _dsArticles.Merge(dsAux.ArticlesProveidorsTarifes);
                    _taArticlesProveidorsTarifes.FillByTipusMaterial(dsAux.ArticlesProveidorsTarifes, (int)TipusMaterial.Monobloc);
                    _dsArticles.Merge(dsAux.ArticlesProveidorsTarifes);

                    _taArticleProveidorSerie.FillByTipusMaterial(dsAux.ArticleProveidorSerie, (int)TipusMaterial.Registre);
                    _dsArticles.Merge(dsAux.ArticleProveidorSerie);
                    _taArticleProveidorSerie.FillByTipusMaterial(dsAux.ArticleProveidorSerie, (int)TipusMaterial.Monobloc);
                    _dsArticles.Merge(dsAux.ArticleProveidorSerie);

                    _taArticlesTarifes.FillByTipusMaterial(dsAux.ArticlesTarifes, (int)TipusMaterial.Registre);
                    _dsArticles.Merge(dsAux.ArticlesTarifes);
                    _taArticlesTarifes.FillByTipusMaterial(dsAux.ArticlesTarifes, (int)TipusMaterial.Monobloc);
                    _dsArticles.Merge(dsAux.ArticlesTarifes);

                    _taTaules.FillByTipusMaterial(dsAux.Taules, (int)TipusMaterial.Registre);
                    _dsArticles.Merge(dsAux.Taules);
                    _taTaules.FillByTipusMaterial(dsAux.Taules, (int)TipusMaterial.Monobloc);
                    _dsArticles.Merge(dsAux.Taules);
                    break;

                // Same queries and merges as the Registre case.
                case ((int)TipusMaterial.Monobloc):
                    //Registres = 4 | Mats=16
                    _taArticles.FillByTipusMaterial(dsAux.Articles, (int)TipusMaterial.Registre);
                    _dsArticles.Merge(dsAux.Articles);
                    _taArticles.FillByTipusMaterial(dsAux.Articles, (int)TipusMaterial.Monobloc);
                    _dsArticles.Merge(dsAux.Articles);

                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Registre);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);
                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Monobloc);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);

                    _taArticlesProveidorsTarifes.FillByTipusMaterial(dsAux.ArticlesProveidorsTarifes, (int)TipusMaterial.Registre);
                    _dsArticles.Merge(dsAux.ArticlesProveidorsTarifes);
                    _taArticlesProveidorsTarifes.FillByTipusMaterial(dsAux.ArticlesProveidorsTarifes, (int)TipusMaterial.Monobloc);
                    _dsArticles.Merge(dsAux.ArticlesProveidorsTarifes);

                    _taArticleProveidorSerie.FillByTipusMaterial(dsAux.ArticleProveidorSerie, (int)TipusMaterial.Registre);
                    _dsArticles.Merge(dsAux.ArticleProveidorSerie);
                    _taArticleProveidorSerie.FillByTipusMaterial(dsAux.ArticleProveidorSerie, (int)TipusMaterial.Monobloc);
                    _dsArticles.Merge(dsAux.ArticleProveidorSerie);

                    _taArticlesTarifes.FillByTipusMaterial(dsAux.ArticlesTarifes, (int)TipusMaterial.Registre);
                    _dsArticles.Merge(dsAux.ArticlesTarifes);
                    _taArticlesTarifes.FillByTipusMaterial(dsAux.ArticlesTarifes, (int)TipusMaterial.Monobloc);
                    _dsArticles.Merge(dsAux.ArticlesTarifes);

                    _taTaules.FillByTipusMaterial(dsAux.Taules, (int)TipusMaterial.Registre);
                    _dsArticles.Merge(dsAux.Taules);
                    _taTaules.FillByTipusMaterial(dsAux.Taules, (int)TipusMaterial.Monobloc);
                    _dsArticles.Merge(dsAux.Taules);
                    break;
                // Glass and panel articles are loaded together; the Panel case repeats these
                // queries.
                case ((int)TipusMaterial.Vidre):
                    _taArticles.FillByTipusMaterial(dsAux.Articles, (int)TipusMaterial.Vidre);
                    _dsArticles.Merge(dsAux.Articles);
                    _taArticles.FillByTipusMaterial(dsAux.Articles, (int)TipusMaterial.Panel);
                    _dsArticles.Merge(dsAux.Articles);

                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Vidre);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);
                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Panel);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);

                    _taArticlesProveidorsTarifes.FillByTipusMaterial(dsAux.ArticlesProveidorsTarifes, (int)TipusMaterial.Vidre);
                    _dsArticles.Merge(dsAux.ArticlesProveidorsTarifes);
                    _taArticlesProveidorsTarifes.FillByTipusMaterial(dsAux.ArticlesProveidorsTarifes, (int)TipusMaterial.Panel);
                    _dsArticles.Merge(dsAux.ArticlesProveidorsTarifes);

                    _taArticleProveidorSerie.FillByTipusMaterial(dsAux.ArticleProveidorSerie, (int)TipusMaterial.Vidre);
                    _dsArticles.Merge(dsAux.ArticleProveidorSerie);
                    _taArticleProveidorSerie.FillByTipusMaterial(dsAux.ArticleProveidorSerie, (int)TipusMaterial.Panel);
                    _dsArticles.Merge(dsAux.ArticleProveidorSerie);

                    _taArticlesTarifes.FillByTipusMaterial(dsAux.ArticlesTarifes, (int)TipusMaterial.Vidre);
                    _dsArticles.Merge(dsAux.ArticlesTarifes);
                    _taArticlesTarifes.FillByTipusMaterial(dsAux.ArticlesTarifes, (int)TipusMaterial.Panel);
                    _dsArticles.Merge(dsAux.ArticlesTarifes);

                    _taTaules.FillByTipusMaterial(dsAux.Taules, (int)TipusMaterial.Vidre);
                    _dsArticles.Merge(dsAux.Taules);
                    _taTaules.FillByTipusMaterial(dsAux.Taules, (int)TipusMaterial.Panel);
                    _dsArticles.Merge(dsAux.Taules);
                    break;
                    case ((int)TipusMaterial.Panel):
                    _taArticles.FillByTipusMaterial(dsAux.Articles, (int)TipusMaterial.Vidre);
                    _dsArticles.Merge(dsAux.Articles);
                    _taArticles.FillByTipusMaterial(dsAux.Articles, (int)TipusMaterial.Panel);
                    _dsArticles.Merge(dsAux.Articles);

                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Vidre);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);
                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Panel);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);

                    _taArticlesProveidorsTarifes.FillByTipusMaterial(dsAux.ArticlesProveidorsTarifes, (int)TipusMaterial.Vidre);
                    _dsArticles.Merge(dsAux.ArticlesProveidorsTarifes);
                    _taArticlesProveidorsTarifes.FillByTipusMaterial(dsAux.ArticlesProveidorsTarifes, (int)TipusMaterial.Panel);
                    _dsArticles.Merge(dsAux.ArticlesProveidorsTarifes);

                    _taArticleProveidorSerie.FillByTipusMaterial(dsAux.ArticleProveidorSerie, (int)TipusMaterial.Vidre);
                    _dsArticles.Merge(dsAux.ArticleProveidorSerie);
                    _taArticleProveidorSerie.FillByTipusMaterial(dsAux.ArticleProveidorSerie, (int)TipusMaterial.Panel);
                    _dsArticles.Merge(dsAux.ArticleProveidorSerie);

                    _taArticlesTarifes.FillByTipusMaterial(dsAux.ArticlesTarifes, (int)TipusMaterial.Vidre);
                    _dsArticles.Merge(dsAux.ArticlesTarifes);
                    _taArticlesTarifes.FillByTipusMaterial(dsAux.ArticlesTarifes, (int)TipusMaterial.Panel);
                    _dsArticles.Merge(dsAux.ArticlesTarifes);

                    _taTaules.FillByTipusMaterial(dsAux.Taules, (int)TipusMaterial.Vidre);
                    _dsArticles.Merge(dsAux.Taules);
                    _taTaules.FillByTipusMaterial(dsAux.Taules, (int)TipusMaterial.Panel);
                    _dsArticles.Merge(dsAux.Taules);
                    break;
                    
                // Any other type is filled straight into the shared dataset with the number cast
                // to short.
                default:
                    _taArticles.FillByTipusMaterial(_dsArticles.Articles, (short) tipusMaterial);
                    _taArticlesProveidors.FillByTipusMaterial(_dsArticles.ArticlesProveidors, (short)tipusMaterial);
                    _taArticlesProveidorsTarifes.FillByTipusMaterial(_dsArticles.ArticlesProveidorsTarifes, (short)tipusMaterial);
                    _taArticleProveidorSerie.FillByTipusMaterial(_dsArticles.ArticleProveidorSerie, (short)tipusMaterial);
                    _taArticlesTarifes.FillByTipusMaterial(_dsArticles.ArticlesTarifes, (short)tipusMaterial);

                    _taTaules.FillByTipusMaterial(_dsArticles.Taules, (short)tipusMaterial);
                    break;
            }
                        
            // Loaded when at least one article came back; FilaArticle is not set.
            _loaded = _dsArticles.Articles.Count >= 1;
            // dsAux is released only when the method ends normally; an exception from an adapter
            // skips this line.
            dsAux.Dispose();
        }

        /// <summary>
        /// Loads only Articles for a material type and one supplier, pairing Registre with Monobloc
        /// and Vidre with Panel as fillArticlesByTipusMaterial does.
        /// </summary>
        public void fillArticlesByTipusMaterialProveidor(int tipusMaterial, long idProveidor)
        {
            ClearDataSet();
            DSFamiliesArticles dsAux = new DSFamiliesArticles();

            // The paired cases merge through dsAux; the default case fills the shared dataset
            // directly.
            switch (tipusMaterial)
            {
                case ((int)TipusMaterial.Registre):
                    //Registres = 4 | Mats=16
                    _taArticles.FillByTipusMaterialProveidor(dsAux.Articles, (int)TipusMaterial.Registre, idProveidor);
                    _dsArticles.Merge(dsAux.Articles);
                    _taArticles.FillByTipusMaterialProveidor(dsAux.Articles, (int)TipusMaterial.Monobloc, idProveidor);
                    _dsArticles.Merge(dsAux.Articles);


                    break;

                case ((int)TipusMaterial.Monobloc):
                    //Registres = 4 | Mats=16
                    _taArticles.FillByTipusMaterialProveidor(dsAux.Articles, (int)TipusMaterial.Registre, idProveidor);
                    _dsArticles.Merge(dsAux.Articles);
                    _taArticles.FillByTipusMaterialProveidor(dsAux.Articles, (int)TipusMaterial.Monobloc, idProveidor);
                    _dsArticles.Merge(dsAux.Articles);
                    break;
                case ((int)TipusMaterial.Vidre):
                    _taArticles.FillByTipusMaterialProveidor(dsAux.Articles, (int)TipusMaterial.Vidre, idProveidor);
                    _dsArticles.Merge(dsAux.Articles);
                    _taArticles.FillByTipusMaterialProveidor(dsAux.Articles, (int)TipusMaterial.Panel, idProveidor);
                    _dsArticles.Merge(dsAux.Articles);
                    break;
                case ((int)TipusMaterial.Panel):
                    _taArticles.FillByTipusMaterialProveidor(dsAux.Articles, (int)TipusMaterial.Vidre, idProveidor);
                    _dsArticles.Merge(dsAux.Articles);
                    _taArticles.FillByTipusMaterialProveidor(dsAux.Articles, (int)TipusMaterial.Panel, idProveidor);
                    _dsArticles.Merge(dsAux.Articles);
                    break;

                // Other types are filtered on the single number given.
                default:
                    _taArticles.FillByTipusMaterialProveidor(_dsArticles.Articles, (short)tipusMaterial, idProveidor);
                    break;
            }

            _loaded = _dsArticles.Articles.Count >= 1;
            dsAux.Dispose();
        }

        /// <summary>
        /// Loads articles of a material type for one supplier and series. It then adds the supplier
        /// links of the same material type or types, which are not filtered by supplier or series.
        /// </summary>
        public void fillArticlesByTipusMaterialProveidorSerie(int tipusMaterial, long idProveidor, int idSerie)
        {
            ClearDataSet();
            DSFamiliesArticles dsAux = new DSFamiliesArticles();

            switch (tipusMaterial)
            {
                case ((int)TipusMaterial.Registre):
                    //Registres = 4 | Mats=16
                    _taArticles.FillByTipusMaterialProveidorSerie(dsAux.Articles, (int)TipusMaterial.Registre, idProveidor, idSerie);
                    _dsArticles.Merge(dsAux.Articles);
                    _taArticles.FillByTipusMaterialProveidorSerie(dsAux.Articles, (int)TipusMaterial.Monobloc, idProveidor, idSerie);
                    _dsArticles.Merge(dsAux.Articles);

                    // Links are loaded by material type only, through dsAux and Merge.
                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int) TipusMaterial.Registre);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);
                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int) TipusMaterial.Monobloc);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);

                    break;

                case ((int)TipusMaterial.Monobloc):
                    //Registres = 4 | Mats=16
                    _taArticles.FillByTipusMaterialProveidorSerie(dsAux.Articles, (int)TipusMaterial.Registre, idProveidor, idSerie);
                    _dsArticles.Merge(dsAux.Articles);
                    _taArticles.FillByTipusMaterialProveidorSerie(dsAux.Articles, (int)TipusMaterial.Monobloc, idProveidor, idSerie);
                    _dsArticles.Merge(dsAux.Articles);

                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Registre);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);
                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Monobloc);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);
                    break;
                case ((int)TipusMaterial.Vidre):
                    _taArticles.FillByTipusMaterialProveidorSerie(dsAux.Articles, (int)TipusMaterial.Vidre, idProveidor, idSerie);
                    _dsArticles.Merge(dsAux.Articles);
                    _taArticles.FillByTipusMaterialProveidorSerie(dsAux.Articles, (int)TipusMaterial.Panel, idProveidor, idSerie);
                    _dsArticles.Merge(dsAux.Articles);

                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Vidre);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);
                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Panel);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);
                    break;
                case ((int)TipusMaterial.Panel):
                    _taArticles.FillByTipusMaterialProveidorSerie(dsAux.Articles, (int)TipusMaterial.Vidre, idProveidor, idSerie);
                    _dsArticles.Merge(dsAux.Articles);
                    _taArticles.FillByTipusMaterialProveidorSerie(dsAux.Articles, (int)TipusMaterial.Panel, idProveidor, idSerie);
                    _dsArticles.Merge(dsAux.Articles);

                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Vidre);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);
                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Panel);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);
                    break;

                default:
                    _taArticles.FillByTipusMaterialProveidorSerie(_dsArticles.Articles, (short)tipusMaterial, idProveidor, idSerie);
                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (short)tipusMaterial);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);

                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (short)tipusMaterial);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);
                    break;
            }
            
            _loaded = _dsArticles.Articles.Count >= 1;
            dsAux.Dispose();
        }


        /// <summary>
        /// Loads articles of a material type through the adapter's NoProveidor query with the
        /// supplier key, then adds every supplier link of the same type or pair of types.
        /// </summary>
        public void fillArticlesByTipusMaterialNoProveidor(int tipusMaterial, long idProveidor)
        {
            ClearDataSet();
            DSFamiliesArticles dsAux = new DSFamiliesArticles();

            switch (tipusMaterial)
            {
                case ((int)TipusMaterial.Registre):
                    //Registres = 4 | Mats=16
                    _taArticles.FillByTipusMaterialNoProveidor(dsAux.Articles, (int)TipusMaterial.Registre, idProveidor);
                    _dsArticles.Merge(dsAux.Articles);
                    _taArticles.FillByTipusMaterialNoProveidor(dsAux.Articles, (int)TipusMaterial.Monobloc, idProveidor);
                    _dsArticles.Merge(dsAux.Articles);

                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Registre);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);
                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Monobloc);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);

                    break;

                case ((int)TipusMaterial.Monobloc):
                    //Registres = 4 | Mats=16
                    _taArticles.FillByTipusMaterialNoProveidor(dsAux.Articles, (int)TipusMaterial.Registre, idProveidor);
                    _dsArticles.Merge(dsAux.Articles);
                    _taArticles.FillByTipusMaterialNoProveidor(dsAux.Articles, (int)TipusMaterial.Monobloc, idProveidor);
                    _dsArticles.Merge(dsAux.Articles);

                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Registre);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);
                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Monobloc);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);
                    break;
                case ((int)TipusMaterial.Vidre):
                    _taArticles.FillByTipusMaterialNoProveidor(dsAux.Articles, (int)TipusMaterial.Vidre, idProveidor);
                    _dsArticles.Merge(dsAux.Articles);
                    _taArticles.FillByTipusMaterialNoProveidor(dsAux.Articles, (int)TipusMaterial.Panel, idProveidor);
                    _dsArticles.Merge(dsAux.Articles);

                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Vidre);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);
                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Panel);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);
                    break;
                case ((int)TipusMaterial.Panel):
                    _taArticles.FillByTipusMaterialNoProveidor(dsAux.Articles, (int)TipusMaterial.Vidre, idProveidor);
                    _dsArticles.Merge(dsAux.Articles);
                    _taArticles.FillByTipusMaterialNoProveidor(dsAux.Articles, (int)TipusMaterial.Panel, idProveidor);
                    _dsArticles.Merge(dsAux.Articles);

                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Vidre);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);
                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Panel);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);
                    break;

                default:
                    _taArticles.FillByTipusMaterialNoProveidor(_dsArticles.Articles, (short)tipusMaterial, idProveidor);
                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (short)tipusMaterial);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);

                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (short)tipusMaterial);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);
                    break;
            }

            _loaded = _dsArticles.Articles.Count >= 1;
            dsAux.Dispose();
        }


        /// <summary>
        /// Same as fillArticlesByTipusMaterialNoProveidor, with the series key also passed to the
        /// article query.
        /// </summary>
        public void fillArticlesByTipusMaterialNoProveidorNoSerie(int tipusMaterial, long idProveidor, int idSerie)
        {
            ClearDataSet();
            DSFamiliesArticles dsAux = new DSFamiliesArticles();

            switch (tipusMaterial)
            {
                case ((int)TipusMaterial.Registre):
                    //Registres = 4 | Mats=16
                    _taArticles.FillByTipusMaterialNoProveidorNoSerie(dsAux.Articles, (int)TipusMaterial.Registre, idProveidor, idSerie);
                    _dsArticles.Merge(dsAux.Articles);
                    _taArticles.FillByTipusMaterialNoProveidorNoSerie(dsAux.Articles, (int)TipusMaterial.Monobloc, idProveidor, idSerie);
                    _dsArticles.Merge(dsAux.Articles);

                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Registre);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);
                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Monobloc);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);

                    break;

                case ((int)TipusMaterial.Monobloc):
                    //Registres = 4 | Mats=16
                    _taArticles.FillByTipusMaterialNoProveidorNoSerie(dsAux.Articles, (int)TipusMaterial.Registre, idProveidor, idSerie);
                    _dsArticles.Merge(dsAux.Articles);
                    _taArticles.FillByTipusMaterialNoProveidorNoSerie(dsAux.Articles, (int)TipusMaterial.Monobloc, idProveidor, idSerie);
                    _dsArticles.Merge(dsAux.Articles);

                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Registre);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);
                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Monobloc);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);
                    break;
                case ((int)TipusMaterial.Vidre):
                    _taArticles.FillByTipusMaterialNoProveidorNoSerie(dsAux.Articles, (int)TipusMaterial.Vidre, idProveidor, idSerie);
                    _dsArticles.Merge(dsAux.Articles);
                    _taArticles.FillByTipusMaterialNoProveidorNoSerie(dsAux.Articles, (int)TipusMaterial.Panel, idProveidor, idSerie);
                    _dsArticles.Merge(dsAux.Articles);

                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Vidre);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);
                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Panel);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);
                    break;
                case ((int)TipusMaterial.Panel):
                    _taArticles.FillByTipusMaterialNoProveidorNoSerie(dsAux.Articles, (int)TipusMaterial.Vidre, idProveidor, idSerie);
                    _dsArticles.Merge(dsAux.Articles);
                    _taArticles.FillByTipusMaterialNoProveidorNoSerie(dsAux.Articles, (int)TipusMaterial.Panel, idProveidor, idSerie);
                    _dsArticles.Merge(dsAux.Articles);

                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Vidre);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);
                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (int)TipusMaterial.Panel);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);
                    break;

                default:
                    _taArticles.FillByTipusMaterialNoProveidorNoSerie(_dsArticles.Articles, (short)tipusMaterial, idProveidor, idSerie);
                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (short)tipusMaterial);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);

                    _taArticlesProveidors.FillByTipusMaterial(dsAux.ArticlesProveidors, (short)tipusMaterial);
                    _dsArticles.Merge(dsAux.ArticlesProveidors);
                    break;
            }

            _loaded = _dsArticles.Articles.Count >= 1;
            dsAux.Dispose();
        }

        /// <summary>
        /// Builds and returns a new dataset holding every row of every table, families included
        /// unless asked not to. The shared dataset, _loaded and FilaArticle are not touched, and
        /// the caller owns and disposes the result.
        /// </summary>
        public DSFamiliesArticles getAllArticles(bool bAmbDetallFamilia = true)
        {
            DSFamiliesArticles ds = new DSFamiliesArticles();
            // The dataset is new, so this Clear has nothing to remove.
            ds.Clear();

            if (bAmbDetallFamilia) _taFamilies.Fill(ds.Families);
            _taArticles.Fill(ds.Articles);
            _taArticlesProveidors.Fill(ds.ArticlesProveidors);
            _taArticlesProveidorsTarifes.Fill(ds.ArticlesProveidorsTarifes);
            _taArticleProveidorSerie.Fill(ds.ArticleProveidorSerie);
            _taArticlesIncrementsPreus.Fill(ds.ArticlesIncrementsPreus);
            _taArticlesFinals.Fill(ds.ArticlesFinals);
            _taArticlesTarifes.Fill(ds.ArticlesTarifes);
            _taArticlesTarifesFinal.Fill(ds.ArticlesTarifesFinal);
            _taTaules.Fill(ds.Taules);
            _taTaulesFiles.Fill(ds.TaulesFiles);
            _taTaulesColumnes.Fill(ds.TaulesColumnes);
            _taTaulesValorsTarifes.Fill(ds.TaulesValorsTarifes);
            // Herencia runs on the returned dataset only after all tables are loaded.
            if (!_senseHerencia) FillDatasetAmbHerencia(ds);
            return ds;
        }

        /// <summary>
        /// Returns a new dataset with one article and everything under it, table details and family
        /// included. An unknown key gives a dataset with empty tables; the shared state is left
        /// unchanged.
        /// </summary>
        public DSFamiliesArticles getArticle(long Id_Article, bool bAmbDetallFamilia = true)
        {
            DSFamiliesArticles ds = new DSFamiliesArticles();
            ds.Clear();

            _taArticles.FillByArticle(ds.Articles, Id_Article);
            // Only a single match loads the related tables; zero or several returned rows leave
            // them empty.
            if (ds.Articles.Count == 1)
            {
                _taArticlesProveidors.FillByArticle(ds.ArticlesProveidors, Id_Article);
                _taArticlesProveidorsTarifes.FillByArticle(ds.ArticlesProveidorsTarifes, Id_Article);
                _taArticleProveidorSerie.FillByArticle(ds.ArticleProveidorSerie, Id_Article);
                _taArticlesIncrementsPreus.FillByArticle(ds.ArticlesIncrementsPreus, Id_Article);
                _taArticlesFinals.FillByArticle(ds.ArticlesFinals, Id_Article);
                _taArticlesTarifes.FillByArticle(ds.ArticlesTarifes, Id_Article);
                _taArticlesTarifesFinal.FillByArticle(ds.ArticlesTarifesFinal, Id_Article);
                _taTaules.FillByArticle(ds.Taules, Id_Article);

                LoadDetallTaules(ref ds);
                if (bAmbDetallFamilia) LoadFamiliaArticle(ref ds);
                if (!_senseHerencia) FillDatasetAmbHerencia(ds);
            }
            return ds;
        }

        /// <summary>
        /// Same search as the conditional fillArticle, but the results go into a new dataset
        /// returned to the caller instead of the shared one.
        /// </summary>
        public DSFamiliesArticles getArticle(long Id_Familia = 0, string Referencia = "", string Descripcio = "", short Id_TipusMaterial = 0, short Id_TipusCalcul = 0, int Id_Partida = 0, decimal Kg = 0, decimal RecarrecEnergetic = 0, decimal GruixVidre = 0, int NumFulles = 0, int Id_TipusIva = 0, long Id_UsuariEmpresa = 0, bool bAmbDetallFamilia = true)
        {
            DSFamiliesArticles ds = new DSFamiliesArticles();
            ds.Clear();

            _taArticles.FillByCondicional(ds.Articles, Id_Familia, Referencia, Descripcio, Id_TipusMaterial, Id_TipusCalcul, Id_Partida, Kg, RecarrecEnergetic, GruixVidre, NumFulles, Id_TipusIva, Id_UsuariEmpresa);
            if (ds.Articles.Rows.Count > 0)
            {
                foreach (DSFamiliesArticles.ArticlesRow rowArticle in ds.Articles.Rows)
                {
                    _taArticlesProveidors.FillByArticle(ds.ArticlesProveidors, rowArticle.Id_Article);
                    _taArticlesProveidorsTarifes.FillByArticle(ds.ArticlesProveidorsTarifes, rowArticle.Id_Article);
                    _taArticleProveidorSerie.FillByArticle(ds.ArticleProveidorSerie, rowArticle.Id_Article);
                    _taArticlesIncrementsPreus.FillByArticle(ds.ArticlesIncrementsPreus, rowArticle.Id_Article);
                    _taArticlesFinals.FillByArticle(ds.ArticlesFinals, rowArticle.Id_Article);
                    _taArticlesTarifes.FillByArticle(ds.ArticlesTarifes, rowArticle.Id_Article);
                    _taArticlesTarifesFinal.FillByArticle(ds.ArticlesTarifesFinal, rowArticle.Id_Article);
                    _taTaules.FillByArticle(ds.Taules, rowArticle.Id_Article);
                }
                LoadDetallTaules(ref ds);
                if (bAmbDetallFamilia) LoadFamiliaArticle(ref ds);
                if (!_senseHerencia) FillDatasetAmbHerencia(ds);
            }
            return ds;
        }

        /// <summary>
        /// Returns a new dataset built like the table-based fillArticle: matching tables, their
        /// details, each table's article, and related rows filled by the Id_Article argument once
        /// per table. The parameter here is a colour group key, passed where that fillArticle
        /// passes Id_Color.
        /// </summary>
        public DSFamiliesArticles getArticle(long Id_Article, long Id_Proveidor, int Id_GrupColors = 0, int Id_Serie = 0, bool bAmbDetallFamilia = true)
        {
            DSFamiliesArticles ds = new DSFamiliesArticles();
            ds.Clear();

            // With no matching table the returned dataset has empty tables.
            _taTaules.FillByCondicional(ds.Taules, Id_Article, Id_Proveidor, Id_GrupColors, Id_Serie);
            if (ds.Taules.Rows.Count > 0)
            {
                LoadDetallTaules(ref ds);
                foreach (DSFamiliesArticles.TaulesRow rowTaules in ds.Taules.Rows)
                {
                    _taArticles.FillByArticle(ds.Articles, rowTaules.Id_Article);
                    _taArticlesProveidors.FillByArticle(ds.ArticlesProveidors, Id_Article);
                    _taArticlesProveidorsTarifes.FillByArticle(ds.ArticlesProveidorsTarifes, Id_Article);
                    _taArticleProveidorSerie.FillByArticle(ds.ArticleProveidorSerie, Id_Article);
                    _taArticlesIncrementsPreus.FillByArticle(ds.ArticlesIncrementsPreus, Id_Article);
                    _taArticlesFinals.FillByArticle(ds.ArticlesFinals, Id_Article);
                    _taArticlesTarifes.FillByArticle(ds.ArticlesTarifes, Id_Article);
                    _taArticlesTarifesFinal.FillByArticle(ds.ArticlesTarifesFinal, Id_Article);
                }
                if (bAmbDetallFamilia) LoadFamiliaArticle(ref ds);
                if (!_senseHerencia) FillDatasetAmbHerencia(ds);
            }
            return ds;
        }

        /// <summary>
        /// Returns a new dataset built like fillArticleByProveidor, starting from the supplier's
        /// links. Herencia runs once at the end instead of once per link.
        /// </summary>
        public DSFamiliesArticles getArticleByProveidor(long Id_Proveidor, bool bAmbDetallFamilia = true)
        {
            DSFamiliesArticles ds = new DSFamiliesArticles();
            ds.Clear();

            _taArticlesProveidors.FillByProveidor(ds.ArticlesProveidors, Id_Proveidor);
            if (ds.ArticlesProveidors.Count > 0)
            {
                foreach (DSFamiliesArticles.ArticlesProveidorsRow rowArticleProveidor in ds.ArticlesProveidors.Rows)
                {
                    _taArticles.FillByArticle(ds.Articles, rowArticleProveidor.Id_Article);
                    _taArticlesProveidorsTarifes.FillByArticleProveidor(ds.ArticlesProveidorsTarifes, rowArticleProveidor.Id_ArticleProveidor);
                    _taArticleProveidorSerie.FillByArticleProveidor(ds.ArticleProveidorSerie, rowArticleProveidor.Id_ArticleProveidor);
                    _taArticlesIncrementsPreus.FillByArticle(ds.ArticlesIncrementsPreus, rowArticleProveidor.Id_Article);
                    _taArticlesFinals.FillByArticle(ds.ArticlesFinals, rowArticleProveidor.Id_Article);
                    _taArticlesTarifes.FillByArticle(ds.ArticlesTarifes, rowArticleProveidor.Id_Article);
                    if (ds.ArticlesTarifes.Rows.Count > 0)
                    {
                        foreach (DSFamiliesArticles.ArticlesTarifesRow rowArticleProveidorPreu in ds.ArticlesTarifes.Rows) _taArticlesTarifesFinal.FillByArticleTarifa(ds.ArticlesTarifesFinal, rowArticleProveidorPreu.Id_ArticleTarifa);
                    }
                    _taTaules.FillByArticle(ds.Taules, rowArticleProveidor.Id_Article);
                }
                LoadDetallTaules(ref ds);
                if (bAmbDetallFamilia) LoadFamiliaArticle(ref ds);
                if (!_senseHerencia) FillDatasetAmbHerencia(ds);
            }
            return ds;
        }

        /// <summary>
        /// Returns a new dataset built like fillArticleProveidorSerie, from the series rows
        /// matching the filters, without touching the shared dataset.
        /// </summary>
        public DSFamiliesArticles getArticleProveidorSerie(bool Predeterminat = false
            , string Referencia = ""
            , float AmpleMinim = 0
            , float AmpleMaxim = 0
            , float AltMinim = 0
            , float AltMaxim = 0
            , float VidreMinim = 0
            , float VidreMaxim = 0
            , float DescompteAlt = 0
            , float DescompteAmple = 0
            , float PreuCost = 0
            , bool bAmbDetallFamilia = true)
        {
            DSFamiliesArticles ds = new DSFamiliesArticles();
            ds.Clear();

            _taArticleProveidorSerie.FillByCondicional(
                ds.ArticleProveidorSerie
                , Predeterminat
                , Referencia
                , AmpleMinim
                , AmpleMaxim
                , AltMinim
                , AltMaxim
                , VidreMinim
                , VidreMaxim
                , DescompteAlt
                , DescompteAmple
                , PreuCost);
            if (ds.ArticleProveidorSerie.Rows.Count > 0)
            {
                foreach (DSFamiliesArticles.ArticleProveidorSerieRow rowArticleSerie in ds.ArticleProveidorSerie.Rows)
                {
                    _taArticlesProveidors.FillByID(ds.ArticlesProveidors, rowArticleSerie.Id_ArticleProveidor);
                    _taArticlesProveidorsTarifes.FillByArticleProveidor(ds.ArticlesProveidorsTarifes, rowArticleSerie.Id_ArticleProveidor);
                    _taArticlesIncrementsPreus.FillByArticleProveidorSerie(ds.ArticlesIncrementsPreus, rowArticleSerie.Id_ArticleProveidorSerie);
                    _taArticlesFinals.FillByArticleProveidorSerie(ds.ArticlesFinals, rowArticleSerie.Id_ArticleProveidorSerie);
                    if (ds.ArticlesProveidors.Rows.Count > 0)
                    {
                        foreach (DSFamiliesArticles.ArticlesProveidorsRow rowArticleProveidor in ds.ArticlesProveidors.Rows)
                        {
                            _taArticles.FillByArticle(ds.Articles, rowArticleProveidor.Id_Article);
                            _taArticlesTarifes.FillByArticle(ds.ArticlesTarifes, rowArticleProveidor.Id_Article);
                            _taArticlesTarifesFinal.FillByArticle(ds.ArticlesTarifesFinal, rowArticleProveidor.Id_Article);
                        }
                    }
                }
                LoadDetallTaules(ref ds);
                if (bAmbDetallFamilia) LoadFamiliaArticle(ref ds);
                if (!_senseHerencia) FillDatasetAmbHerencia(ds);
            }
            return ds;
        } 
        #endregion

        #region herencia
        /// <summary>
        /// Turn herencia off before a fill or save to skip ClearHerencia and
        /// FillDatasetAmbHerencia; the setting stays for later calls on the same instance.
        /// </summary>
        public bool SenseHerencia
        {
            get { return _senseHerencia; }
            set { _senseHerencia = value; }
        }

        /// <summary>
        /// Returns the instance's own Hashtable, not a copy, so changes made by a caller are seen
        /// by every later reader.
        /// </summary>
        public Hashtable PropiedadesArticlesHeredables
        {
            get
            {
                if (_propiedadesArticlesHeredables.Count == 0)
                {                
                }
                return _propiedadesArticlesHeredables;
            }
        }

        /// <summary>
        /// Save calls this on the dataset it is about to write unless SenseHerencia is true.
        /// </summary>
        public void ClearHerencia(DSFamiliesArticles ds)
        { 
        }

        /// <summary>
        /// The fill and get methods call this after loading unless SenseHerencia is true.
        /// </summary>
        public void FillDatasetAmbHerencia(DSFamiliesArticles ds)
        { 
        }

        /// <summary>
        /// Loads one family into a temporary dataset and, when it exists, has a parent, and the
        /// list is not empty, repeats the walk for the parent with the same list and table. The
        /// walk ends at a family with no parent or one that is not found.
        /// </summary>
        public void getPropiedadesFamilias(long Id_Familia, List<string> propiedadesALlenar, ref Hashtable valores)
        {
            using (DSFamiliesArticles dsTarget = new DSFamiliesArticles())
            {
                _taFamilies.FillByFamilia(dsTarget.Families, Id_Familia);
                if (dsTarget.Families.Count == 1)
                {
                    DSFamiliesArticles.FamiliesRow rowFamilies = dsTarget.Families[0];

                    List<string> newList = new List<string>(propiedadesALlenar);
                    // The parent chain must end; the recursion stops only at a family without a
                    // parent or one that cannot be loaded.
                    if (propiedadesALlenar.Count > 0 && !rowFamilies.IsId_FamiliaPareNull()) this.getPropiedadesFamilias(rowFamilies.Id_FamiliaPare, propiedadesALlenar, ref valores);
                }
            }
        }

        /// <summary>
        /// Returns a family's value for the named column, or the first non-null value found walking
        /// up through its parents. It returns null when the family is not found or no family in the
        /// chain has a value. For example, if family 12 has no value and its parent 5 does, the
        /// value of 5 is returned.
        /// </summary>
        public object getPropiedadFamilia(long Id_Familia, string propiedad)
        {
            object objRetorno = null;
            using (DSFamiliesArticles dsTarget = new DSFamiliesArticles())
            {
                _taFamilies.FillByFamilia(dsTarget.Families, Id_Familia);
                if (dsTarget.Families.Count == 1)
                {
                    DSFamiliesArticles.FamiliesRow rowFamilies = dsTarget.Families[0];
                    // propiedad must be a column of Families; an unknown name makes IsNull throw
                    // ArgumentException. Each step opens and disposes its own dataset.
                    if (!rowFamilies.IsNull(propiedad))
                    {
                        objRetorno = rowFamilies[propiedad];
                    }
                    else if (!rowFamilies.IsId_FamiliaPareNull()) objRetorno = getPropiedadFamilia(rowFamilies.Id_FamiliaPare, propiedad);
                }
            }
            return objRetorno;
        }

        /// <summary>
        /// True when the value found through getPropiedadFamilia for that family equals valor, and
        /// false when none is found.
        /// </summary>
        public bool EsPropiedadInmediata(long Id_FamiliaPare, string propiedad, object valor)
        {
            object obj = getPropiedadFamilia(Id_FamiliaPare, propiedad);
            // Equals compares boxed values with their types, so a stored decimal 5 does not equal
            // an int 5 passed as valor.
            return obj != null && obj.Equals(valor);
        }
        #endregion

        #region Metodos Gestio Objecte
        /// <summary>
        /// Releases the dataset and adapters and tells the runtime no finalizer call is needed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            System.GC.SuppressFinalize(this);
        }

        /// <summary>
        /// With disposing true it releases the shared dataset and all fourteen adapters, once. With
        /// false it releases nothing but still marks the object disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // A second call finds disposed already set and does nothing.
            if (!this.disposed)
            {
                if (disposing)
                {
                    // Release the managed resources you added in
                    // this derived class here.
                    if (_dsArticles != null) _dsArticles.Dispose();
                    if (_taFamilies != null) _taFamilies.Dispose();
                    if (_taArticles != null) _taArticles.Dispose();
                    if (_taArticlesProveidors != null) _taArticlesProveidors.Dispose();
                    if (_taArticlesProveidorsTarifes != null) _taArticlesProveidorsTarifes.Dispose();
                    if (_taArticleProveidorSerie != null) _taArticleProveidorSerie.Dispose();
                    if (_taArticlesIncrementsPreus != null) _taArticlesIncrementsPreus.Dispose();
                    if (_taArticlesFinals != null) _taArticlesFinals.Dispose();
                    if (_taArticlesTarifes != null) _taArticlesTarifes.Dispose();
                    if (_taArticlesTarifesFinal != null) _taArticlesTarifesFinal.Dispose();
                    if (_taTaules != null) _taTaules.Dispose();
                    if (_taTaulesFiles != null) _taTaulesFiles.Dispose();
                    if (_taTaulesColumnes != null) _taTaulesColumnes.Dispose();
                    if (_taTaulesValorsTarifes != null) _taTaulesValorsTarifes.Dispose();
                }
            }
            // Set in both cases, so a later Dispose(true) will not release anything.
            disposed = true;
        }
        #endregion
    }

}
