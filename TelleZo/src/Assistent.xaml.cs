/*
 * Fills the wizard's material grids and drawing model from stored datasets, and writes a sales
 * quote from the client's data. LoadDocumentModelContent and LoadArticleComplexParts read content
 * or part rows, wrap each in a MaterialItem and sort it by Id_TipusMaterial into a per-type
 * collection bound to a Telerik grid. LoadArticleComplex finds or creates the complex-article row,
 * then binds it, loads its drawing, its properties and its parts, in that order. The three
 * LoadModel methods parse an XML Imatge field into the shared _model, then bind and paint it.
 * GeneratePressupostVenda copies client data into the header, applies discounts to the shared
 * totalbase, derives tax, withholding and total, then saves.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using TelleZo.Desing;
using Sys.CoreGestor;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.BLL.Documents;
using Sys.CoreGestor.BLL.Entitats;
using Sys.CoreGestor.BLL.Families;
using Sys.CoreGestor.BLL.TipusIva;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Entitats;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Microsoft.Win32;
using System.Xml;
using Sys.CoreGestor.XMLClasses;
using System.Windows.Resources;

using Sys.CoreGestor.DAL.FamiliesArticles;
using TipusIvaBLL = Sys.CoreGestor.BLL.TipusIva.TipusIva;
using TipusMaterial = Sys.CoreGestor.BLL.Articles.Article.TipusMaterial;


namespace TelleZo
{
    /// <summary>
    /// Lógica de interacción para Assistent.xaml
    /// </summary>
    public partial class Assistent
    {
        /// <summary>
        /// Builds grid items from the content rows of _dsDocument that belong to the current line.
        /// Items are appended to the existing collections, which are not cleared here, so a second
        /// call adds every row again.
        /// </summary>
        private void LoadDocumentModelContent()
        {
           // Busca en el dataset de las líneas las que pertenezcan al documento actual
            var rows = _dsDocument.Tables[_mapProperties.LiniesContentName].Select(_mapProperties.IdLiniesTableName + " = " + _Id_DocumentLinea);
            foreach (var row in rows)
            {

                // Reading fields of a deleted DataRow throws, so such rows are skipped before
                // mapping.
                if(row.RowState == DataRowState.Deleted)
                    continue;
                
                // The article manager is only used by the VidreSAI case, to read the article's
                // stored drawing.
                var gestorArticle = new Article();
                var item = new MaterialItem();
                // The mapping fills the item's fields from the content row before the item is
                // placed in a collection.
                MappingLineaContentToMaterialItem(row, ref item);
                // The material type is read as Int16 and matched against the TipusMaterial values
                // cast to Int16. A type not listed here falls to default and gets no item.
                switch (Convert.ToInt16(row["Id_TipusMaterial"]))
                {
                    case (Int16)TipusMaterial.Acabat:
                        // Only document lines wire ValueChanged and ForceChangePrice, so edits in
                        // the grid reach Line_ValueChanged and item_ForceChangePrice. Items from
                        // complex-article parts get no handlers.
                        item.ValueChanged += Line_ValueChanged;
                        item.ForceChangePrice += item_ForceChangePrice;
                        _acabatsItems.Add(item);
                        // The grid is bound inside the loop on each add. The loop's end binds it
                        // once more and calls Rebind.
                        RadGridAcabat.DataContext = _acabatsItems;
                        RadGridAcabat.ItemsSource = _acabatsItems;
                        break;
                    case (Int16)TipusMaterial.Mosquitera:
                        item.ValueChanged += Line_ValueChanged;
                        item.ForceChangePrice += item_ForceChangePrice;
                        _mosquiterasItems.Add(item);
                        RadGridMosquitera.DataContext = _mosquiterasItems;
                        RadGridMosquitera.ItemsSource = _mosquiterasItems;
                        break;
                    case (Int16)TipusMaterial.Muntatge:
                        item.ValueChanged += Line_ValueChanged;
                        item.ForceChangePrice += item_ForceChangePrice;
                        _montatgesItems.Add(item);
                        RadGridMuntatge.DataContext = _montatgesItems;
                        RadGridMuntatge.ItemsSource = _montatgesItems;
                        break;
                    case (Int16)TipusMaterial.Transport:
                        item.ValueChanged += Line_ValueChanged;
                        item.ForceChangePrice += item_ForceChangePrice;
                        _transporteItems.Add(item);
                        RadGridTransport.DataContext = _transporteItems;
                        RadGridTransport.ItemsSource = _transporteItems;
                        break;
                    case (Int16)TipusMaterial.Varis:
                        item.ValueChanged += Line_ValueChanged;
                        item.ForceChangePrice += item_ForceChangePrice;
                        _varisItems.Add(item);
                        RadGridAcabat.DataContext = _acabatsItems;
                        RadGridAcabat.ItemsSource = _acabatsItems;
                        break;
                    // Panels and glass share the glass collection. Adding one marks the drawing as
                    // having glass.
                    case (Int16)TipusMaterial.Panel:
                    case (Int16)TipusMaterial.Vidre:
                        item.ValueChanged += Line_ValueChanged;
                        item.ForceChangePrice += item_ForceChangePrice;
                        _cristalesItems.Add(item);
                        // _model is null when no drawing was parsed, so the flag is only set when
                        // a model exists.
                        if (_cristalesItems.Count > 0 && _model != null)_model.HasVidre = true;                        
                        RadGridVidre.DataContext = _cristalesItems;
                        RadGridVidre.ItemsSource = _cristalesItems;
                        break;
                    // Special glass also pulls the glass picture out of the article's own drawing,
                    // into _imagenPoligono, for later use.
                    case (Int16) TipusMaterial.VidreSAI:                        
                        item.ValueChanged += Line_ValueChanged;
                        item.ForceChangePrice += item_ForceChangePrice;                        
                        if (_model != null)_model.HasVidre = true;                        
                        if (Convert.ToInt16(row["Id_TipusMaterial"]) == (Int16) TipusMaterial.VidreSAI)
                        {
                            // Loads the article together with its Imatge XML, which holds a
                            // serialized Modelo.
                            gestorArticle.fillArticleSensePreuInfoAmbImatge(Convert.ToInt64(row["Id_Article"]), false);
                            if (gestorArticle.FilaArticle != null && !gestorArticle.FilaArticle.IsImatgeNull())
                            {
                                // A malformed XML, a failed deserialization or no interior glass
                                // polygon (a null poligono whose Imagen access throws) is
                                // swallowed. In that case _imagenPoligono keeps its earlier value.
                                try
                                {
                                    TelleZo.Desing.Modelo modelo = new Modelo();
                                    XmlDocument xmlModol = new XmlDocument();
                                    xmlModol.LoadXml(gestorArticle.FilaArticle.Imatge);
                                    modelo = (Modelo) XMLSerialization.DeSerializateClassFromXml(typeof (Modelo), xmlModol.DocumentElement);
                                    Poligono poligono = modelo.getByTipoAndPosicion(TipoPoligono.Vidrio,
                                        TipoPosition.Interior);
                                    // With several VidreSAI rows, the last one whose drawing reads
                                    // cleanly sets the picture.
                                    _imagenPoligono = poligono.Imagen;
                                }
                                catch
                                {
                                }
                            }
                        }
                        // The item is added even when the drawing could not be read.
                        _cristalesItems.Add(item);
                        if (_cristalesItems.Count > 0 && _model != null)_model.HasVidre = true;
                        RadGridVidre.DataContext = _cristalesItems;
                        RadGridVidre.ItemsSource = _cristalesItems;
                        break;
                    case (Int16) TipusMaterial.Tapajunts:
                        item.ValueChanged += Line_ValueChanged;
                        item.ForceChangePrice += item_ForceChangePrice;
                        _tapajuntasItems.Add(item);
                        RadGridTapajunts.DataContext = _tapajuntasItems;
                        RadGridTapajunts.ItemsSource = _tapajuntasItems;
                        break;
                    // All three blind types, including the radio-controlled electric one, go to
                    // the blind grid.
                    case (Int16) TipusMaterial.Persiana:
                    case (Int16) TipusMaterial.Monobloc:
                    case (Int16) TipusMaterial.PersianaElectricaRadioControlada:
                        item.ValueChanged += Line_ValueChanged;
                        item.ForceChangePrice += item_ForceChangePrice;
                        _persianasItems.Add(item);
                        RadGridPersiana.DataContext = _persianasItems;
                        RadGridPersiana.ItemsSource = _persianasItems;
                        break;
                    // Unrecognized types are dropped silently: no item, no handlers, no grid
                    // entry.
                    default:
                        ;
                        break;
                }
            }
            // Every grid is assigned and rebound after the loop, including grids whose type had no
            // rows. This way each shows its current collection, even an empty one.
            RadGridAcabat.ItemsSource = _acabatsItems;
            RadGridAcabat.Rebind();
            RadGridMosquitera.ItemsSource = _mosquiterasItems;
            RadGridMosquitera.Rebind();
            RadGridMuntatge.ItemsSource = _montatgesItems;
            RadGridMuntatge.Rebind();
            RadGridTransport.ItemsSource = _transporteItems;
            RadGridTransport.Rebind();
            RadGridVaris.ItemsSource = _varisItems;
            RadGridVaris.Rebind();
            RadGridVidre.ItemsSource = _cristalesItems;
            RadGridVidre.Rebind();
            RadGridTapajunts.ItemsSource = _tapajuntasItems;
            RadGridTapajunts.Rebind();
            RadGridPersiana.ItemsSource = _persianasItems;
            RadGridPersiana.Rebind();
            // Totals are recalculated once, after all items are in their collections.
            RecalculateMaterials();
        }
        /// <summary>
        /// Loads or creates the complex-article row for _id_ArticleComplex, then fills the
        /// selectors, drawing, properties and parts. It reuses a row only when exactly one
        /// non-deleted row matches. With zero or two matches, a new row is created instead.
        /// </summary>
        private void LoadArticleComplex()
        {
            int rowAC = _dsArticlesComplex.ArticlesComplex.Cast<DSArticlesComplex.ArticlesComplexRow>().Where(articlecomplex => articlecomplex.RowState != DataRowState.Deleted && articlecomplex.Id_ArticleComplex == _id_ArticleComplex).Count();
            if (rowAC == 1)
            {
                // Runs the same filter again to take the single matching row.
                _rowArticleComplex = _dsArticlesComplex.ArticlesComplex.Cast<DSArticlesComplex.ArticlesComplexRow>().Where(articlecomplex => articlecomplex.RowState != DataRowState.Deleted && articlecomplex.Id_ArticleComplex == _id_ArticleComplex).First();
                _id_ArticleComplex = _rowArticleComplex.Id_ArticleComplex;
                // The article manager is disposed when the block ends.
                using (var gestor1 = new Article())
                {
                    // With no article id, nothing is filled and Loaded decides whether a model
                    // item is shown.
                    if (!_rowArticleComplex.IsId_ArticleNull())
                        gestor1.fillArticleSensePreuInfo(_rowArticleComplex.Id_Article, false);
                    // The model grid gets one item, built from the complex row and the article
                    // row, only when the article loaded.
                    if (gestor1.Loaded)
                    {
                        var item = new MaterialItem();
                        MappingArticleComplexToMaterialItem(_rowArticleComplex, gestor1.FilaArticle, ref item);
                        _modelsItems.Add(item);
                        RadGridModel.DataContext = _modelsItems;
                        RadGridModel.ItemsSource = _modelsItems;
                        RecalculateMaterials();
                    }
                }
            }
            else
            {
                // A fresh row is added to the dataset, and its id becomes the current one so the
                // parts lookup below matches this new complex article.
                _rowArticleComplex = _dsArticlesComplex.ArticlesComplex.NewArticlesComplexRow();
                _id_ArticleComplex = _rowArticleComplex.Id_ArticleComplex;
                _dsArticlesComplex.ArticlesComplex.AddArticlesComplexRow(_rowArticleComplex);
            }
                
            // The order matters. LoadModelArticleComplex resets _model before parsing, and
            // LoadArticleComplexParts sets _model.HasVidre. If the parts were loaded first, that
            // flag would be lost on the new model.
            BindArticleComplex();
            LoadModelArticleComplex();
            LoadPropertiesArticleComplex();
            LoadArticleComplexParts();
            // Repaints only when an article is selected in the search control.
            if (searchingControlArticle.SelectedItem != null)
                PaintModel(false);
        }

        /// <summary>
        /// Builds grid items from the non-deleted parts of the current complex article, as
        /// LoadDocumentModelContent does for document lines. It wires no item events and does not
        /// recalculate totals.
        /// </summary>
        private void LoadArticleComplexParts()
        {
            var rows = _dsArticlesComplex.ArticlesComplexParts.Cast<DSArticlesComplex.ArticlesComplexPartsRow>().Where(artcomplexpart => artcomplexpart.RowState != DataRowState.Deleted && artcomplexpart.Id_ArticleComplex == _id_ArticleComplex).ToArray();
            foreach (var row in rows)
            {

                if (row.RowState == DataRowState.Deleted)
                    continue;
                
                var gestorArticle = new Article();
                var item = new MaterialItem();
                // The typed parts row is mapped, then routed by its typed Id_TipusMaterial.
                MappingArticleComplexPartToMaterialItem(row, ref item);
                switch (row.Id_TipusMaterial)
                {
                    case (Int16)TipusMaterial.Acabat:
                        _acabatsItems.Add(item);
                        RadGridAcabat.DataContext = _acabatsItems;
                        RadGridAcabat.ItemsSource = _acabatsItems;
                        break;
                    case (Int16)TipusMaterial.Mosquitera:
                        _mosquiterasItems.Add(item);
                        RadGridMuntatge.DataContext = _mosquiterasItems;
                        RadGridMuntatge.ItemsSource = _mosquiterasItems;
                        break;
                    case (Int16)TipusMaterial.Muntatge:
                        _montatgesItems.Add(item);
                        RadGridMuntatge.DataContext = _montatgesItems;
                        RadGridMuntatge.ItemsSource = _montatgesItems;
                        break;
                    case (Int16)TipusMaterial.Transport:
                        _transporteItems.Add(item);
                        RadGridTransport.DataContext = _transporteItems;
                        RadGridTransport.ItemsSource = _transporteItems;
                        break;
                    case (Int16)TipusMaterial.Varis:
                        _varisItems.Add(item);
                        RadGridAcabat.DataContext = _acabatsItems;
                        RadGridAcabat.ItemsSource = _acabatsItems;
                        break;
                    case (Int16)TipusMaterial.Panel:
                    case (Int16)TipusMaterial.Vidre:
                        // Glass and panels mark the model as having glass whenever a model exists.
                        if (_model != null) _model.HasVidre = true;
                        _cristalesItems.Add(item);
                        if (_cristalesItems.Count > 0 && _model != null)_model.HasVidre = true;                        
                        RadGridVidre.DataContext = _cristalesItems;
                        RadGridVidre.ItemsSource = _cristalesItems;
                        break;
                    // Special glass reads the article's drawing to take the interior glass
                    // picture. Any failure is swallowed and the item is still added.
                    case (Int16) TipusMaterial.VidreSAI:
                        if (_model != null)_model.HasVidre = true;
                        if (row.Id_TipusMaterial == (Int16)TipusMaterial.VidreSAI)
                        {
                            gestorArticle.fillArticleSensePreuInfoAmbImatge(row.Id_Article, false);
                            if (gestorArticle.FilaArticle != null && !gestorArticle.FilaArticle.IsImatgeNull())
                            {
                                try
                                {
                                    TelleZo.Desing.Modelo modelo = new Modelo();
                                    XmlDocument xmlModol = new XmlDocument();
                                    xmlModol.LoadXml(gestorArticle.FilaArticle.Imatge);
                                    modelo = (Modelo)XMLSerialization.DeSerializateClassFromXml(typeof(Modelo), xmlModol.DocumentElement);
                                    Poligono poligono = modelo.getByTipoAndPosicion(TipoPoligono.Vidrio, TipoPosition.Interior);
                                    _imagenPoligono = poligono.Imagen;
                                }
                                catch
                                {
                                }
                            }
                        }
                        _cristalesItems.Add(item);
                        if (_cristalesItems.Count > 0 && _model != null)_model.HasVidre = true;
                        RadGridVidre.DataContext = _cristalesItems;
                        RadGridVidre.ItemsSource = _cristalesItems;
                        break;
                    case (Int16)TipusMaterial.Tapajunts:
                        _tapajuntasItems.Add(item);
                        RadGridTapajunts.DataContext = _tapajuntasItems;
                        RadGridTapajunts.ItemsSource = _tapajuntasItems;
                        break;
                    case (Int16)TipusMaterial.Persiana:
                    case (Int16)TipusMaterial.Monobloc:
                    case (Int16)TipusMaterial.PersianaElectricaRadioControlada:
                        _persianasItems.Add(item);
                        RadGridPersiana.DataContext = _persianasItems;
                        RadGridPersiana.ItemsSource = _persianasItems;
                        break;
                    // Part types not listed are ignored.
                    default:
                        ;
                        break;
                }
            }
            // Each grid is bound and rebound after the loop so it shows its collection, empty or
            // not.
            RadGridAcabat.ItemsSource = _acabatsItems;
            RadGridAcabat.Rebind();
            RadGridMosquitera.ItemsSource = _mosquiterasItems;
            RadGridMosquitera.Rebind();
            RadGridMuntatge.ItemsSource = _montatgesItems;
            RadGridMuntatge.Rebind();
            RadGridTransport.ItemsSource = _transporteItems;
            RadGridTransport.Rebind();
            RadGridVaris.ItemsSource = _varisItems;
            RadGridVaris.Rebind();
            RadGridVidre.ItemsSource = _cristalesItems;
            RadGridVidre.Rebind();
            RadGridTapajunts.ItemsSource = _tapajuntasItems;
            RadGridTapajunts.Rebind();
            RadGridPersiana.ItemsSource = _persianasItems;
            RadGridPersiana.Rebind();
        }
        /// <summary>
        /// Rebuilds _model from the document line's Imatge XML. Any parse or deserialize failure
        /// leaves _model null, and then nothing is bound or painted.
        /// </summary>
        private void LoadModelDocument()
        {
            _model = null;
            // IsNull guards against a missing drawing. A null or empty _lineaDocument skips
            // parsing.
            if (_lineaDocument != null && !_lineaDocument.IsNull("Imatge"))
            {
                try
                {
                    XmlDocument xmlModol = new XmlDocument();
                    xmlModol.LoadXml(_lineaDocument["Imatge"].ToString());
                    _model = (Modelo) XMLSerialization.DeSerializateClassFromXml(typeof (Modelo), xmlModol.DocumentElement);
                }
                catch
                {
                }
            }
            // BindingModel needs a model, so it runs only after a successful parse.
            if(_model != null)
                BindingModel();
            /*Inicialitzar con estamos modificando la linea*/
            if (_model != null && searchingControlArticle.SelectedItem != null)
                    PaintModel(false);
        }


        /// <summary>
        /// Rebuilds _model from the article row's Imatge XML, with the same failure rule as
        /// LoadModelDocument.
        /// </summary>
        private void LoadModelArticle()
        {
            _model = null;
            if (_rowArticle != null && !_rowArticle.IsImatgeNull())
            {
                try
                {
                    XmlDocument xmlModol = new XmlDocument();
                    xmlModol.LoadXml(_rowArticle.Imatge);
                    _model = (Modelo)XMLSerialization.DeSerializateClassFromXml(typeof(Modelo), xmlModol.DocumentElement);
                }
                catch
                {
                }
            }

            // In article mode the model type and opening combos are enabled, whether or not a
            // drawing was parsed.
            if(_IsArticle)
            {
                cmbTipoModelo.IsEnabled = true;
                cmbTipoApertura.IsEnabled = true;
            }
                
                

            // When an article is selected and _IsArticle is set, both checks below pass and
            // PaintModel runs twice.
            if(_model != null)
                BindingModel();
            /*Inicialitzar con estamos modificando la linea*/
            if (_model != null && searchingControlArticle.SelectedItem != null)
                    PaintModel(false);

            if (_model != null && _IsArticle)
                PaintModel(false);
        }


        /// <summary>
        /// Rebuilds _model from the complex-article row's Imatge. A failure leaves _model null, so
        /// nothing is bound or painted.
        /// </summary>
        private void LoadModelArticleComplex()
        {
            _model = null;
            if (_rowArticleComplex != null && !_rowArticleComplex.IsImatgeNull())
            {
                try
                {
                    XmlDocument xmlModol = new XmlDocument();
                    xmlModol.LoadXml(_rowArticleComplex.Imatge.ToString());
                    _model = (Modelo)XMLSerialization.DeSerializateClassFromXml(typeof(Modelo), xmlModol.DocumentElement);
                }
                catch
                {
                }
            }
            if (_model != null)
                BindingModel();
            /*Inicialitzar con estamos modificando la linea*/
            if (_model != null && searchingControlArticle.SelectedItem != null)
                PaintModel(false);
        }

        /// <summary>
        /// Prepares the article selectors from the document line's article. With no article id,
        /// only the family selector is rebound.
        /// </summary>
        private void BindDocument()
        {
            if(_lineaDocument != null && !_lineaDocument.IsNull("Id_Article"))
            {
                // The cast unboxes, so the column must hold an Int64.
                _Id_Article = (Int64)_lineaDocument["Id_Article"];
                _docArticlesIntern.Clear();
                    // The shared gestorArticles is reloaded only when it holds a different
                    // article, or none.
                    if (gestorArticles.FilaArticle == null || gestorArticles.FilaArticle.Id_Article != _Id_Article)
                        gestorArticles.fillArticle(_Id_Article, false);
                    // _docArticlesIntern is cleared first, so after the merge it holds only this
                    // article's data.
                    _docArticlesIntern.Merge(gestorArticles.DataSet);
                    // The child families of the article's family are passed on to
                    // InitDataArticleModel.
                    List<long> familiesFills = Familia.getListFamiliesFills(gestorArticles.FilaArticle.Id_Familia);
                    using (var gestorArticlesPreus = new Article())
                    {
                        // The priced article list is filled only for a positive family id.
                        // Otherwise an empty manager is passed.
                        if(gestorArticles.FilaArticle.Id_Familia > 0)
                            gestorArticlesPreus.fillLlistatArticlesAmbPreu();
                        InitDataArticleModel(gestorArticles.FilaArticle.Id_Familia, familiesFills, gestorArticlesPreus, true);
                        // Size, quantity and location inputs are enabled once the article is
                        // known.
                        TxtAmple.IsEnabled = true;
                        TxtAlt.IsEnabled = true;
                        TxtQuantitat.IsEnabled = true;
                        TxtUbicacio.IsEnabled = true;
                    }
            }
            else
                selectorFamilia.ReBindingControl(false); 
        }

        /// <summary>
        /// Same preparation as BindDocument, but for the complex-article row's article. It leaves
        /// the input fields untouched.
        /// </summary>
        private void BindArticleComplex()
        {
            if (_rowArticleComplex != null && !_rowArticleComplex.IsId_ArticleNull())
            {
                _id_ArticleComplex = _rowArticleComplex.Id_ArticleComplex;
                _docArticlesIntern.Clear();
                    if (gestorArticles.FilaArticle == null || gestorArticles.FilaArticle.Id_Article != _rowArticleComplex.Id_Article)
                        gestorArticles.fillArticle(_rowArticleComplex.Id_Article, false);
                    _docArticlesIntern.Merge(gestorArticles.DataSet);
                    List<long> familiesFills = Familia.getListFamiliesFills(gestorArticles.FilaArticle.Id_Familia);
                    using (var gestorArticlesPreus = new Article())
                    {
                        if (gestorArticles.FilaArticle.Id_Familia > 0)
                            gestorArticlesPreus.fillLlistatArticlesAmbPreu();
                        InitDataArticleModel(gestorArticles.FilaArticle.Id_Familia, familiesFills, gestorArticlesPreus, true);
                    }
            }
            else
                selectorFamilia.ReBindingControl(false); 
        }
        /// <summary>
        /// Fills the quote header and line from the client and the wizard inputs, then saves. It
        /// returns false when GuardarLiniesContent fails, otherwise the result of
        /// _gestorBaseDocs.Save.
        /// </summary>
        private bool GeneratePressupostVenda(int Id_Numeracio, string NumeroDocument)
        {
            Client gestorC = new Client();

            gestorC.fillClientSenseImatge((long) _Id_Client);

            // Header row zero must already exist. The quote starts at version 1 with the given
            // numbering.
            _dsDocument.Documents[0].Id_Numeracio = Id_Numeracio;
            _dsDocument.Documents[0].NumeroDocument = NumeroDocument;
            _dsDocument.Documents[0].VersioDocument = 1;

            // A typed DataRow property throws when its column is null, so each optional client
            // field is read inside its own try.
            try
            {
                _dsDocument.Documents[0].Id_Idioma = gestorC.FilaClient.Id_Llenguatge;
            }
            catch
            {
                //No te cap idioma assignat
            }
            try
            {
                _dsDocument.Documents[0].TexteDocument = gestorC.FilaClient.TexteDocuments;
            }
            catch
            {
                //No te cap texte assignat
            }

            try
            {
                // The gross base is totalbase times quantity, taken before any discount. A base of
                // 100 and a quantity of 2 give 200.
                _dsDocument.Documents[0].ImportBase = totalbase * Convert.ToDecimal(TxtQuantitat.Value);
            }
            catch
            {
            }

            // Each discount is a fraction applied in turn, so they compound: 100 × (1 − 0.1) × (1
            // − 0.05) = 85.5. A null discount throws on read and lands in the catch, which leaves
            // totalbase unchanged. totalbase is the shared field, so it keeps the discounted value
            // after this method.
            try
            {                
                _dsDocument.Documents[0].Descompte1 = Convert.ToDecimal(gestorC.FilaClient.DescompteComercial1);
                if (!gestorC.FilaClient.IsDescompteComercial1Null())
                    totalbase *= (decimal.One - gestorC.FilaClient.DescompteComercial1);
            }
            catch
            {
                _dsDocument.Documents[0].Descompte1 = decimal.Zero;
            }


            try
            {
                _dsDocument.Documents[0].Descompte2 = Convert.ToDecimal(gestorC.FilaClient.DescompteComercial2);
                if (!gestorC.FilaClient.IsDescompteComercial2Null())
                    totalbase *= (decimal.One - gestorC.FilaClient.DescompteComercial2);
            }
            catch
            {
                _dsDocument.Documents[0].Descompte2 = decimal.Zero;
            }


            try
            {
                _dsDocument.Documents[0].Descompte3 = Convert.ToDecimal(gestorC.FilaClient.DescompteComercial3);
                if(!gestorC.FilaClient.IsDescompteComercial3Null())
                    totalbase *= (decimal.One - gestorC.FilaClient.DescompteComercial3);
            }
            catch
            {
                _dsDocument.Documents[0].Descompte3 = decimal.Zero;
            }

            try
            {
                // The prompt-payment discount is stored in DescompteA and applied last.
                _dsDocument.Documents[0].DescompteA = Convert.ToDecimal(gestorC.FilaClient.DescomptePP);
                if (!gestorC.FilaClient.IsDescomptePPNull())
                    totalbase *= (decimal.One - gestorC.FilaClient.DescomptePP);
            }
            catch
            {
                _dsDocument.Documents[0].DescompteA = decimal.Zero;
            }


            // Retencio is stored as given. It is applied further down, on the discounted base.
            try
            {
                _dsDocument.Documents[0].Retencio = Convert.ToDecimal(gestorC.FilaClient.Retencio);
            }
            catch
            {
                _dsDocument.Documents[0].Retencio = decimal.Zero;
            }

            DSEntitats.EntitatDireccioRow[] rows;


            // Tax is computed only when the client has a tax type. Otherwise ImportIVA is not
            // written here.
            if (!gestorC.FilaClient.IsId_TipusIvaNull())
            {
                TipusIvaBLL gestorIva = new TipusIvaBLL();
                gestorIva.fillTipusIva(gestorC.FilaClient.Id_TipusIva);

                try
                {
                    // IVA is taken from totalbase as it stands here, after the discounts, times
                    // the quantity (the base ImportBaseModificat holds). Percentatge is used as a
                    // fraction, so 0.21 on 85.5 × 2 gives 35.91.
                    _dsDocument.Documents[0].ImportIVA = totalbase * Convert.ToDecimal(TxtQuantitat.Value) * (gestorIva.FilaTipusIva.Percentatge);
                }
                catch
                {
                    _dsDocument.Documents[0].ImportIVA = decimal.Zero;
                }
            }

            //La variable totalBase ya esta modificada...
            
            try
            {
                // The discounted base times quantity: 85.5 × 2 = 171.
                _dsDocument.Documents[0].ImportBaseModificat = totalbase * Convert.ToDecimal(TxtQuantitat.Value);
            }
            catch
            {
            }

            try
            {
                // Withholding also uses the discounted base times the quantity, and Retencio is a
                // fraction like the discounts. A null Retencio lands in the catch and gives zero.
                _dsDocument.Documents[0].ImportRetencio = _dsDocument.Documents[0].ImportBaseModificat * gestorC.FilaClient.Retencio;
            }
            catch
            {
                _dsDocument.Documents[0].ImportRetencio = decimal.Zero;
            }

            try
            {
                // Total is base plus tax minus withholding. 171 + 35.91 − 171 × 0.15 gives 181.26.
                _dsDocument.Documents[0].Import = _dsDocument.Documents[0].ImportBaseModificat + _dsDocument.Documents[0].ImportIVA - _dsDocument.Documents[0].ImportRetencio;
            }
            catch
            {
                _dsDocument.Documents[0].Import = decimal.Zero;
            }
            try
            {
                _dsDocument.Documents[0].Id_Publicitat = gestorC.FilaClient.Id_Publicitat;
            }
            catch
            { }
            // The header takes the client's id and terms. A missing payment method falls back to
            // 1, and a missing tariff falls back to the default tariff.
            _headerDocument["Id_Client"] = (long) _Id_Client;
            try
            {
                _headerDocument["Id_FormaPagament"] = gestorC.FilaClient.Id_FormaPagament;
            }
            catch
            {
                _headerDocument["Id_FormaPagament"] = 1;
            }
            try
            {
                _headerDocument["Id_Tarifa"] = gestorC.FilaClient.Id_Tarifa;
            }
            catch
            {
                _headerDocument["Id_Tarifa"] = gestorTarifasDefecte.FilaTarifa.Id_Tarifa;
            }
            try
            {
                _headerDocument["Id_Comercial1"] = gestorC.FilaClient.Id_Comercial1;
            }
            catch
            { }

            try
            {
                _headerDocument["Id_Comercial2"] = gestorC.FilaClient.Id_Comercial2;
            }
            catch
            { }
            try
            {
                _headerDocument["Id_TipusIva"] = gestorC.FilaClient.Id_TipusIva;
            }
            catch
            {
            }
            // A new quote is marked neither closed nor urgent.
            try
            {
                _headerDocument["Tancat"] = false;
            }
            catch
            { }
            try
            {
                _headerDocument["Urgent"] = false;
            }
            catch
            { }

            rows = gestorC.FilaEntitat.GetEntitatDireccioRows();
            // Null when the entity has no non-deleted address marked PerDefecte.
            DSEntitats.EntitatDireccioRow row = (from t in rows where t.RowState != DataRowState.Deleted where t.PerDefecte select t).FirstOrDefault();

            // The line is position 1, with the location and the quantity typed in the wizard. The
            // quantity goes through its text form into a decimal.
            _lineaDocument["Posicio"] = 1;
            _lineaDocument["Ubicacio"] =  TxtUbicacio.Text;
            _lineaDocument["Quantitat"] = decimal.Parse(TxtQuantitat.Value.ToString());
            // The current drawing, when there is one, is stored as XML, which LoadModelDocument parses back when the
            // line is edited.
            if (XmlModel != null)
                _lineaDocument["Imatge"] = XmlModel.OuterXml;
            // Wizard marks the line as produced here. EndEdit commits the pending edits before
            // saving.
            _lineaDocument["Wizard"] = true;
            _lineaDocument.EndEdit();

            // Select() with no filter returns every current row of the content table, not only
            // this line's. Each row is marked deleted before the dataset reaches
            // GuardarLiniesContent.
            var row18 = _dsDocument.Tables[_mapProperties.LiniesContentName].Select();
            foreach (var row1 in row18)
            {
                row1.Delete();
            }

            // A failed content save stops here, and the document itself is not saved.
            if (GuardarLiniesContent(_dsDocument) == false)
                return false;

            return _gestorBaseDocs.Save(_dsDocument);
        }
    }
}
