using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Xml;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Documents;
using Sys.CoreGestor.BLL.Documents.Venda;
using Sys.CoreGestor.BLL.Families;
using Sys.CoreGestor.BLL.Proveidors;
using Sys.CoreGestor.BLL.Security;
using Sys.CoreGestor.BLL.Series;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.DAL.Series;
using Sys.CoreGestor.XMLClasses;
using TelleZo.Controls;
using TelleZo.Desing;
using TelleZo.Editors.Documents;
using Telerik.Windows.Controls;

namespace TelleZo
{
    /// <summary>
    /// The wizard's document, line and article state, what the other pieces read and the callers
    /// get back (quote created, line accepted, drawing), and the handlers that close the window.
    /// </summary>
    public partial class Assistent
    {
        #region Kinds

        /// <summary>Kinds of model articles (Id_TipusMaterial of the model) that decide the tabs offered.</summary>
        enum TipusMaterials : short { finestra = 1, puerta, Ventana, Tapeta, bloc_de_cristal, armario, escalera, barandilla, cementerio, otro }

        /// <summary>
        /// How a model is priced (Id_TipusCalcul, the values of Article.TipoCalculo): by unit
        /// (Directe), by the size table (Taula), by surface, by length.
        /// </summary>
        enum TiposCalculo { Precio_por_Unidad = 1, Standar, Precio_por_Metro_Cuadrado, MetroLineal_por_cm }

        #endregion

        #region Document and article

        Document.TipusDocument _CurrentTipoDocument = Document.TipusDocument.Pressupostos;
        long _Id_DocumentHeader = 0;
        long _Id_DocumentLinea = 0;
        Document _gestorBaseDocs = null;
        Document.PropertiesDefinition _mapProperties = null;
        // The header row of the document type (PressupostosVenda, AlbaransVenda, ...) and the line
        // the wizard edits, both in _dsDocument.
        DataRow _headerDocument = null;
        DataRow _lineaDocument = null;
        double _originaPrice = 0;

        long _Id_Article = 0;
        DSFamiliesArticles.ArticlesRow _rowArticle = null;
        long _id_ArticleComplex = -1;
        DSArticlesComplex.ArticlesComplexRow _rowArticleComplex = null;
        int? _idGrupColors = null;

        XmlNode _xmlModel = null;
        string arguments = "";

        public RadPaneGroup RadPaneGroup;

        #endregion

        #region Properties

        /// <summary>The Id_Document of the quote the wizard created, 0 while none.</summary>
        public long NumPresupuestoCreado
        {
            get { return _NumPresupuestoCreado; }
        }

        public int Id_Numeracio
        {
            get { return _id_Numeracio; }
        }

        public string NumeroDocument
        {
            get { return _numeroDocument; }
        }

        public int? Id_Tarifa
        {
            get { return _Id_Tarifa; }
            set { _Id_Tarifa = value; }
        }

        /// <summary>True when the window was closed accepting the line, the drawing or the quote.</summary>
        public bool GoodClosed
        {
            get { return _goodClosed; }
        }

        public bool ChangedPrice
        {
            get { return _changedPrice; }
        }

        public Modelo Model
        {
            get { return _model; }
        }

        /// <summary>The model as XML, serialised on every read; the last one while there is no model.</summary>
        public XmlNode XmlModel
        {
            get
            {
                if (_model != null)
                    _xmlModel = XMLSerialization.SerializateClassToMemory(_model);
                return _xmlModel;
            }
        }

        #endregion

        #region Loading

        /// <summary>
        /// Finds the header and the line of the document in _dsDocument. A new quote gets its
        /// document, header and one line here, with no VAT, model price or discount yet (0, as
        /// FillModelPreu reads them); its numbering and client are given when it is created
        /// (GeneratePressupostVenda). A line being edited shows its supplier, series,
        /// colour, quantity, place and description (LoadProperties).
        /// </summary>
        private void LoadDocumentModel()
        {
            if (_isCreatingPresupost)
            {
                PressupostVenda gestorPressupost = (PressupostVenda)_gestorBaseDocs;
                gestorPressupost.CreateNewPressupost(UserSession.instance().CurrentUserGestor.FilaUsuari.Id_UsuariEmpresa, 0, string.Empty);
                _dsDocument = gestorPressupost.DataSet;
                _headerDocument = gestorPressupost.FilaPressupost;
                DSDocuments.PressupostosVendaLiniesRow linia = _dsDocument.PressupostosVendaLinies.NewPressupostosVendaLiniesRow();
                linia.Id_PressupostVenda = gestorPressupost.FilaPressupost.Id_PressupostVenda;
                linia.IvaPercentatge = 0;
                linia.ImportModel = 0;
                linia.Descompte = 0;
                _dsDocument.PressupostosVendaLinies.AddPressupostosVendaLiniesRow(linia);
                _lineaDocument = linia;
                _Id_DocumentLinea = linia.Id_PressupostVendaLinia;
            }
            else
            {
                _headerDocument = _dsDocument.Tables[_mapProperties.HeaderName].Rows.Find(_Id_DocumentHeader);
                _lineaDocument = _dsDocument.Tables[_mapProperties.LiniesName].Rows.Find(_Id_DocumentLinea);
            }
            BindDocument();
            LoadProperties();
            LoadModelDocument();
            LoadDocumentModelContent();
        }

        /// <summary>The article whose drawing is designed, from the DataSet the article editor passed.</summary>
        private void LoadArticleModel()
        {
            _rowArticle = _dsArticle.Articles.FirstOrDefault(art => art.RowState != DataRowState.Deleted && art.Id_Article == _Id_Article);
            LoadModelArticle();
        }

        void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // The short pause lets the busy indicator show; the loading itself touches the
            // controls and runs when the worker completes.
            Thread.Sleep(200);
        }

        void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (arguments == "SelectorFamilia" && selectorFamilia.SelectedId_Familia.HasValue)
            {
                // The articles of the chosen family and its child families become the models to
                // choose from.
                long family_id = selectorFamilia.SelectedId_Familia.Value;
                List<long> families_id = Familia.getListFamiliesFills(family_id);
                using (Article article = new Article())
                {
                    if (family_id > 0)
                        article.fillLlistatArticlesAmbPreu();
                    InitDataArticleModel(family_id, families_id, article, false);
                }
            }
            arguments = "";
            busyIndicator.IsBusy = false;
        }

        #endregion

        #region Supplier and series of the materials

        /// <summary>
        /// The supplier of a material line: the one chosen in searchingControlProveidor when the
        /// article is offered by it, else the article's only or default supplier. Written into
        /// the item; null when none applies.
        /// </summary>
        private long? BuscarProveidor(MaterialItem item)
        {
            long? id_proveidor = null;
            using (var article = new Article())
            {
                article.fillArticle(item.Id_Article, false);
                DSFamiliesArticles.ArticlesProveidorsRow[] rows = article.DataSet.ArticlesProveidors
                    .Where(ap => ap.RowState != DataRowState.Deleted && ap.Id_Article == item.Id_Article).ToArray();
                if (searchingControlProveidor.SelectedItem != null && rows.Any(ap => ap.Id_Proveidor == (long)searchingControlProveidor.SelectedItem))
                    id_proveidor = (long)searchingControlProveidor.SelectedItem;
                else if (rows.Length == 1)
                    id_proveidor = rows[0].Id_Proveidor;
                else if (rows.Count(ap => ap.PerDefecte) == 1)
                    id_proveidor = rows.First(ap => ap.PerDefecte).Id_Proveidor;
            }
            item.Id_Proveidor = id_proveidor;
            item.NomProveidor = "";
            if (id_proveidor != null)
            {
                using (Proveidor gestorProveidor = new Proveidor())
                {
                    gestorProveidor.fillProveidorSenseImatge(id_proveidor.Value);
                    if (gestorProveidor.Loaded)
                        item.NomProveidor = gestorProveidor.FilaEntitat.NomFiscal;
                }
            }
            return id_proveidor;
        }

        /// <summary>
        /// The series of a material line for its supplier: the one chosen in searchingControlSerie
        /// when the article has it with that supplier, else the only or the default one. Written
        /// into the item; null when none applies.
        /// </summary>
        private int? BuscarSerie(MaterialItem item)
        {
            int? id_serie = null;
            if (item.Id_Proveidor != null)
            {
                using (var article = new Article())
                {
                    article.fillArticle(item.Id_Article, false);
                    DSFamiliesArticles ds = article.DataSet;
                    DSFamiliesArticles.ArticleProveidorSerieRow[] rows = (from ap in ds.ArticlesProveidors
                                                                          join aps in ds.ArticleProveidorSerie on ap.Id_ArticleProveidor equals aps.Id_ArticleProveidor
                                                                          where ap.RowState != DataRowState.Deleted && aps.RowState != DataRowState.Deleted &&
                                                                                ap.Id_Article == item.Id_Article && ap.Id_Proveidor == item.Id_Proveidor
                                                                          select aps).ToArray();
                    if (searchingControlSerie.SelectedItem != null && rows.Any(aps => aps.Id_Serie == (int)searchingControlSerie.SelectedItem))
                        id_serie = (int)searchingControlSerie.SelectedItem;
                    else if (rows.Length == 1)
                        id_serie = rows[0].Id_Serie;
                    else if (rows.Count(aps => aps.Predeterminat) == 1)
                        id_serie = rows.First(aps => aps.Predeterminat).Id_Serie;
                }
            }
            item.Id_Serie = id_serie;
            item.NomSerie = "";
            if (id_serie != null)
            {
                using (Serie gestorSerie = new Serie())
                {
                    gestorSerie.fillSerie(id_serie.Value);
                    if (gestorSerie.Loaded)
                        item.NomSerie = gestorSerie.FilaSerie.Nom;
                }
            }
            return id_serie;
        }

        /// <summary>
        /// Asks for another supplier of the current line's article (searchingControlProveidorItem),
        /// as SeleccionarSerieMaterial does with the series; the new supplier reprices the line.
        /// </summary>
        private void SeleccionarProveidorMaterial(ref RadGridView rad)
        {
            MaterialItem itemMaterial = (MaterialItem)rad.CurrentItem;
            if (itemMaterial == null)
                return;
            gestorProveidors.fillAllProveidors();
            using (var article = new Article())
            {
                article.fillArticle(itemMaterial.Id_Article, false);
                DSEntitats.ProveidorsVistaRow[] proveidors = (from proveidor in gestorProveidors.DataSet.ProveidorsVista
                                                              join ap in article.DataSet.ArticlesProveidors on proveidor.Id_Proveidor equals ap.Id_Proveidor
                                                              where proveidor.RowState != DataRowState.Deleted && ap.RowState != DataRowState.Deleted
                                                              select proveidor).ToArray();
                DSEntitats dsProveidors = new DSEntitats();
                if (proveidors.Length > 0)
                    dsProveidors.Merge(proveidors);
                searchingControlProveidorItem.BrowseDataSet = dsProveidors;
                searchingControlProveidorItem.SelectedItem = itemMaterial.Id_Proveidor;
                searchingControlProveidorItem.ReBinding();
                if (searchingControlProveidorItem.ShowForSelect() && searchingControlProveidorItem.SelectedItem != null)
                {
                    itemMaterial.NomProveidor = searchingControlProveidorItem.SelectedDescripcion;
                    itemMaterial.Id_Proveidor = (long)searchingControlProveidorItem.SelectedItem;
                    rad.Rebind();
                }
            }
        }

        /// <summary>
        /// A new model supplier: the series offered are the article's series with that supplier;
        /// the colours follow the series (searchingControlSerie_ValueChanged), also for the
        /// series the line already has.
        /// </summary>
        private void searchingControlProveidor_ValueChanged(SearchingControl sender, EventArgs e)
        {
            if (Functions.IsEmptyOrNull(searchingControlProveidor.SelectedItem))
                return;
            long id_proveidor = (long)searchingControlProveidor.SelectedItem;
            _idProveidorAnt = id_proveidor;
            if (_IsArticleComplex)
            {
                if (_rowArticleComplex != null)
                    _rowArticleComplex.Id_Proveidor = id_proveidor;
            }
            else if (_lineaDocument != null)
                _lineaDocument["Id_Proveidor"] = id_proveidor;

            if (!gestorSeries.Loaded)
                gestorSeries.fillAllSeries();
            DSSeries.SeriesRow[] series = (from serie in gestorSeries.DataSet.Series
                                           join aps in gestorArticles.DataSet.ArticleProveidorSerie on serie.Id_Serie equals aps.Id_Serie
                                           join ap in gestorArticles.DataSet.ArticlesProveidors on aps.Id_ArticleProveidor equals ap.Id_ArticleProveidor
                                           where serie.RowState != DataRowState.Deleted && aps.RowState != DataRowState.Deleted && ap.RowState != DataRowState.Deleted &&
                                                 ap.Id_Proveidor == id_proveidor
                                           select serie).ToArray();
            using (DSSeries ds = new DSSeries())
            {
                if (series.Length > 0)
                    ds.Merge(series);
                searchingControlSerie.BrowseDataSet = ds;
                searchingControlSerie.RowBinding = _IsArticleComplex ? _rowArticleComplex : _lineaDocument;
                searchingControlSerie.ReBinding();
                searchingControlSerie.IsEnabled = series.Length > 0;
            }
            // ReBinding raises no ValueChanged: the colours of the line's series, when the supplier
            // offers it, are loaded as if it had been picked.
            if (!_IsArticleComplex && _lineaDocument != null && !Functions.IsEmptyOrNull(searchingControlSerie.SelectedItem)
                && series.Any(serie => serie.Id_Serie == (int)searchingControlSerie.SelectedItem))
                searchingControlSerie_ValueChanged(searchingControlSerie, null);
        }

        /// <summary>
        /// A colour picked for the model: its group among the supplier's colour groups (the first,
        /// as LoadProperties finds it for the line's colour) is the one the window is priced with
        /// (CalculPreuLineaDocument), and with a colour the wizard can be accepted.
        /// </summary>
        private void searchingControlColor_ValueChanged(SearchingControl sender, EventArgs e)
        {
            if (Functions.IsEmptyOrNull(searchingControlColor.SelectedItem))
                return;
            int id_color = (int)searchingControlColor.SelectedItem;
            DSEntitats.RelacioGrupColorProveidorColorRow[] rows = gestorProveidors.getProveidor(_idProveidorAnt).RelacioGrupColorProveidorColor
                .Where(rgcp => rgcp.RowState != DataRowState.Deleted && rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == _idProveidorAnt && rgcp.Id_Color == id_color).ToArray();
            _idGrupColors = rows.Length > 0 ? rows[0].ProveidorsGrupsColorsRow.Id_GrupColors : null;
            BtnContinuar.IsEnabled = true;
        }

        #endregion

        #region Glass

        private void searchingControlCristals_ValueChanged(SearchingControl sender, EventArgs e)
        {
            AfegirVidre(searchingControlCristals);
        }

        private void searchingControlCristals2_ValueChanged(SearchingControl sender, EventArgs e)
        {
            AfegirVidre(searchingControlCristals2);
        }

        /// <summary>
        /// The glass chosen in the glass tab becomes a line of the glass grid: its supplier, series
        /// and colour are found as for the other materials and it is priced for the window's size
        /// (FillVidrePreu); the model is repainted with glass (RadGridVidreItems_CollectionChanged).
        /// </summary>
        private void AfegirVidre(SearchingControl control)
        {
            if (Functions.IsEmptyOrNull(control.SelectedItem))
                return;
            int? Id_Tarifa = _Id_Tarifa;
            if (Id_Tarifa == null && gestorTarifasDefecte.Loaded)
                Id_Tarifa = gestorTarifasDefecte.FilaTarifa.Id_Tarifa;
            MaterialItem vidre = new MaterialItem();
            using (Article gestorArticulos = new Article())
            {
                gestorArticulos.fillArticleSenseDetall((long)control.SelectedItem);
                if (_IsArticleComplex)
                    MappingArticleComplexToMaterialItem(_rowArticleComplex, gestorArticulos.FilaArticle, ref vidre);
                else if (!MappingArticleToMaterialItem(gestorArticulos.FilaArticle, ref vidre))
                    return;
            }
            vidre.Quantitat = 1;
            if (BuscarProveidor(vidre) != null && BuscarSerie(vidre) != null)
                BuscarColor(vidre);
            if (!_IsArticle && (_IsArticleComplex || Id_Tarifa != null))
                FillVidrePreu(vidre, _IsArticleComplex, Id_Tarifa);
            _addingVidre = true;
            _cristalesItems.Add(vidre);
            RadGridVidre.ItemsSource = _cristalesItems;
            RadGridVidre.Rebind();
            RecalculateMaterials();
            ActualizarDescripcionDetallada();
            control.txtNoms.Text = string.Empty;
        }

        #endregion

        #region Material lists of the tabs

        /// <summary>
        /// The search list of a material tab: the articles of the material type with the supplier
        /// and series of the line (or of the complex article) when altres is false, the rest of the
        /// type when it is true. As InitAcabadosElements / InitAcabados2Elements do for finishes.
        /// </summary>
        private void InitMaterialElements(Article aux, int tipusMaterial, SearchingControl control, RadGridView grid, BindingList<MaterialItem> items, bool altres)
        {
            if (aux.DataSet.Articles.Rows.Count == 0)
                aux.fillArticlesByTipusMaterial(tipusMaterial);

            long? IdProveidor = null;
            int? IdSerie = null;
            if (!_IsArticleComplex)
            {
                if (_lineaDocument != null && !Functions.IsEmptyOrNull(_lineaDocument["Id_Proveidor"]))
                    IdProveidor = (long)_lineaDocument["Id_Proveidor"];
                if (_lineaDocument != null && !Functions.IsEmptyOrNull(_lineaDocument["Id_Serie"]))
                    IdSerie = (int)_lineaDocument["Id_Serie"];
            }
            else
            {
                if (_rowArticleComplex != null && !_rowArticleComplex.IsId_ProveidorNull())
                    IdProveidor = _rowArticleComplex.Id_Proveidor;
                if (_rowArticleComplex != null && !_rowArticleComplex.IsId_SerieNull())
                    IdSerie = _rowArticleComplex.Id_Serie;
            }

            List<long> idsProveidors = aux.DataSet.ArticlesProveidors.Where(art => art.RowState != DataRowState.Deleted && art.Id_Proveidor == IdProveidor).Select(art => art.Id_Article).ToList();
            List<long> idsSeries = (from art in aux.DataSet.ArticlesProveidors
                                    join arts in aux.DataSet.ArticleProveidorSerie on art.Id_ArticleProveidor equals arts.Id_ArticleProveidor
                                    where art.RowState != DataRowState.Deleted && arts.RowState != DataRowState.Deleted && arts.Id_Serie == IdSerie
                                    select art.Id_Article).ToList();

            DSFamiliesArticles.ArticlesRow[] rows = aux.DataSet.Articles.Where(art => art.RowState != DataRowState.Deleted && art.Id_TipusMaterial == tipusMaterial &&
                altres != ((IdProveidor == null || idsProveidors.Contains(art.Id_Article)) && (IdSerie == null || idsSeries.Contains(art.Id_Article)))).ToArray();

            DSFamiliesArticles dsArticle = new DSFamiliesArticles();
            if (rows.Length > 0)
                dsArticle.Merge(rows);
            control.BrowseDataSet = dsArticle;
            control.ReBinding();

            grid.DataContext = items;
            grid.ItemsSource = items;
            grid.Rebind();
        }

        private void InitTapajuntsElements()
        {
            InitMaterialElements(_auxTapajunts, (int)Article.TipusMaterial.Tapajunts, searchingControlTapajunts, RadGridTapajunts, _tapajuntasItems, false);
        }

        private void InitTapajunts2Elements()
        {
            InitMaterialElements(_auxTapajunts2, (int)Article.TipusMaterial.Tapajunts, searchingControlTapajunts2, RadGridTapajunts, _tapajuntasItems, true);
        }

        private void InitCristalesElements()
        {
            InitMaterialElements(_auxVidres, (int)Article.TipusMaterial.Vidre, searchingControlCristals, RadGridVidre, _cristalesItems, false);
        }

        private void InitCristales2Elements()
        {
            InitMaterialElements(_auxVidres2, (int)Article.TipusMaterial.Vidre, searchingControlCristals2, RadGridVidre, _cristalesItems, true);
        }

        private void InitPersianasElements1()
        {
            InitMaterialElements(_auxPersiana, (int)Article.TipusMaterial.Persiana, searchingControlPersianas, RadGridPersiana, _persianasItems, false);
        }

        private void InitMontagesElements()
        {
            InitMaterialElements(_auxMuntatges, (int)Article.TipusMaterial.Muntatge, searchingControlMuntatges, RadGridMuntatge, _montatgesItems, false);
        }

        private void InitMontages2Elements()
        {
            InitMaterialElements(_auxMuntatges2, (int)Article.TipusMaterial.Muntatge, searchingControlMuntatges2, RadGridMuntatge, _montatgesItems, true);
        }

        private void InitTransportesElements()
        {
            InitMaterialElements(_auxTransports, (int)Article.TipusMaterial.Transport, searchingControlTransports, RadGridTransport, _transporteItems, false);
        }

        private void InitVariosElements()
        {
            InitMaterialElements(_auxVaris, (int)Article.TipusMaterial.Varis, searchingControlVaris, RadGridVaris, _varisItems, false);
        }

        private void InitVariosElements2()
        {
            InitMaterialElements(_auxVaris2, (int)Article.TipusMaterial.Varis, searchingControlVaris2, RadGridVaris, _varisItems, true);
        }

        #endregion

        #region Cover strips and frames: all sides

        void chkT_All_Click(object sender, RoutedEventArgs e)
        {
            chkT_Superior.IsChecked = chkT_Inferior.IsChecked = chkT_Esquerre.IsChecked = chkT_Dret.IsChecked = chkT_All.IsChecked;
            if (sender != null)
                Chk_Click(sender, e);
        }

        void chkTExt_All_Click(object sender, RoutedEventArgs e)
        {
            chkT_SuperiorExt.IsChecked = chkT_InferiorExt.IsChecked = chkT_EsquerreExt.IsChecked = chkT_DretExt.IsChecked = chkTExt_All.IsChecked;
            Chk_Click(sender, e);
        }

        void chkMarcos_All_Click(object sender, RoutedEventArgs e)
        {
            chkMarco_Superior.IsChecked = chkMarco_Inferior.IsChecked = chkMarco_Esquerre.IsChecked = chkMarco_Dret.IsChecked = chkMarcos_All.IsChecked;
            Chk_Click(sender, e);
        }

        #endregion

        #region Commands

        /// <summary>
        /// Accepts: an article keeps its drawing (XmlModel), a complex article its parts and a
        /// document line its drawing, quantity, place and content lines, in the callers' DataSets.
        /// </summary>
        private void BtnContinuar_Click(object sender, RoutedEventArgs e)
        {
            if (_IsArticleComplex && _rowArticleComplex != null)
            {
                if (XmlModel != null)
                    _rowArticleComplex.Imatge = XmlModel.OuterXml;
                foreach (var part in _dsArticlesComplex.ArticlesComplexParts.Where(p => p.RowState != DataRowState.Deleted && p.Id_ArticleComplex == _rowArticleComplex.Id_ArticleComplex).ToArray())
                    part.Delete();
                GuardarLiniesComplexParts(_dsArticlesComplex);
            }
            else if (!_IsArticle && _lineaDocument != null)
            {
                _lineaDocument["Ubicacio"] = TxtUbicacio.Text;
                _lineaDocument["Quantitat"] = decimal.Parse(TxtQuantitat.Value.ToString());
                if (XmlModel != null)
                    _lineaDocument["Imatge"] = XmlModel.OuterXml;
                _lineaDocument["Wizard"] = true;
                _lineaDocument.EndEdit();
                foreach (DataRow row in _dsDocument.Tables[_mapProperties.LiniesContentName].Select(_mapProperties.IdLiniesTableName + " = " + _Id_DocumentLinea))
                    row.Delete();
                GuardarLiniesContent(_dsDocument);
            }
            _goodClosed = true;
            Close();
        }

        /// <summary>Creates the quote of the wizard and closes; the caller opens it in the editor.</summary>
        private void BtnPressupost_Click(object sender, RoutedEventArgs e)
        {
            Presupuesto_Clicked("DESAR");
        }

        private void BtnCancelar_Click(object sender, RoutedEventArgs e)
        {
            _goodClosed = false;
            Close();
        }

        /// <summary>
        /// The client (when the wizard was opened without one) and the numbering of the new quote
        /// are asked, then the quote is saved by GeneratePressupostVenda.
        /// </summary>
        private void Presupuesto_Clicked(string accio)
        {
            if (!_Id_Client.HasValue)
            {
                SeleccionarClient seleccioClient = new SeleccionarClient();
                seleccioClient.Owner = this;
                long id_client = seleccioClient.ShowForSelect();
                if (id_client <= 0)
                    return;
                _Id_Client = id_client;
            }

            SeleccioNumeracio seleccio = new SeleccioNumeracio((int)Document.TipusDocument.Pressupost);
            seleccio.Owner = this;
            seleccio.ShowDialog();
            if (seleccio.FormResult)
            {
                _id_Numeracio = seleccio.Id_Numeracio;
                _numeroDocument = seleccio.NumeroDocument;
                if (GeneratePressupostVenda(_id_Numeracio, _numeroDocument))
                {
                    _NumPresupuestoCreado = _dsDocument.Documents[0].Id_Document;
                    _goodClosed = true;
                    Close();
                }
            }
            seleccio.Dispose();
        }

        #endregion
    }
}
