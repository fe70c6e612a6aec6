/*
 * Handles a new choice in the article search box of the Assistent window. It copies the chosen
 * article into the line being edited and resets the supplier, series and colour pickers. It loads
 * the article's drawing model and picks a default series and supplier, then cascades into the
 * supplier handler. For a plain document line the data goes into the untyped _lineaDocument row;
 * for a complex article it goes into the typed _rowArticleComplex row and is priced at the end.
 * Both paths fill _docArticlesIntern from gestorArticles and bracket the combo-box updates with
 * _IsLoading.
 */
#region

using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TelleZo.Controls;
using TelleZo.Desing;
using TelleZo.Properties;
using Microsoft.Win32;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticlesTableAdapters;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using MaterialItem = TelleZo.MaterialItem;
using Sys.CoreGestor.XMLClasses;
using System.Windows.Media.Animation;
using System.Drawing.Imaging;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Xml;
using System.Windows.Xps.Packaging;
using System.Windows.Xps;
using System.IO;
using System.Windows.Forms;
using Application = System.Windows.Application;
using Binding = System.Windows.Data.Binding;
using Clipboard = System.Windows.Clipboard;
using MessageBoxOptions = System.Windows.MessageBoxOptions;
using Path = System.IO.Path;
using UserControl = System.Windows.Controls.UserControl;


#endregion

namespace TelleZo
{
    /// <summary>
    /// Lógica de interacción para Assistent.xaml
    /// </summary>
    public partial class Assistent : Window
    {
        #region changeArticle

        /// <summary>
        /// Runs when the article searching control changes value. Work is done only when a
        /// non-empty article is selected and _IsLoading is false. Otherwise only the tabs and
        /// property panels are rebuilt, from whatever article gestorArticles last loaded.
        /// </summary>
        private void searchingControlArticle_ValueChanged(SearchingControl sender, EventArgs e)
        {
            // Plain document lines are written through the _lineaDocument column indexer. Complex
            // articles use the typed _rowArticleComplex row in the else branch further down.
            if (!_IsArticleComplex)
            {
                // Load the article
                if (!Functions.IsEmptyOrNull(searchingControlArticle.SelectedItem) && !_IsLoading)
                {
                    // Returns the property tabs to the first page. It also enables the size,
                    // quantity, location and image controls, which stay disabled until an article
                    // is chosen.
                    propiedades.SelectedIndex = 0;
                    TxtAmple.IsEnabled = true;
                    TxtAlt.IsEnabled = true;
                    TxtQuantitat.IsEnabled = true;
                    TxtUbicacio.IsEnabled = true;
                    btnDropDownPropDetails.IsEnabled = true;
                    btnLoadImage.IsEnabled = true;
                    btnDeleteImage.IsEnabled = true;
                    if (BtnPressupost.Visibility == Visibility.Visible) BtnPressupost.IsEnabled = true;
                    // Both cached images are cleared before the article is loaded, so that a
                    // drawing from the previous article is not reused.
                    _imagenModelo = null;
                    _imagenPoligono = null;
                    // The selected item is unboxed straight to long. The control's SelectedItem
                    // must therefore hold a boxed long article id here.
                    _Id_Article = (long)searchingControlArticle.SelectedItem;
                    // Loads the article row, its related tables and its image into gestorArticles.
                    // Every later read of FilaArticle and gestorArticles.DataSet in this method
                    // depends on this call.
                    gestorArticles.fillArticleSensePreuInfoAmbImatge(_Id_Article, false);
                    _lineaDocument["Id_Article"] = _Id_Article;
                    _lineaDocument["ReferenciaArticle"] = gestorArticles.FilaArticle.Referencia;
                    LbNomFinestra.Text = gestorArticles.FilaArticle.Referencia;

                    // The budget description is copied only when the article has one and a colour
                    // is already selected. If no colour is selected, the line keeps its previous
                    // description.
                    if (!gestorArticles.FilaArticle.IsDescripcioPressupostNull())
                        if (searchingControlColor.SelectedItem != null)
                        {
                            _lineaDocument["Descripcio"] = gestorArticles.FilaArticle.DescripcioPressupost;
                            LbDescripcioFinestra.Text = gestorArticles.FilaArticle.DescripcioPressupost;
                        }

                    // Clear followed by Merge replaces the working copy of the article tables.
                    // Without Clear, rows from earlier articles would stay in _docArticlesIntern
                    // and join into the supplier list below.
                    _docArticlesIntern.Clear();
                    _docArticlesIntern.Merge(gestorArticles.DataSet);
                    // The full supplier list is loaded only once; later calls reuse the loaded
                    // DataSet.
                    if (!gestorProveidors.Loaded) gestorProveidors.fillAllProveidors();
                    DSEntitats.ProveidorsVistaRow[] gpx;


                    // With calculation type Taula, suppliers are taken from the Taules rows. With any
                    // other type they come from ArticlesTarifes. Only suppliers with a price entry
                    // for this article are offered. A supplier with several tariff rows appears
                    // once per row in gpx.
                    if (gestorArticles.FilaArticle.Id_TipusCalcul == (int)Sys.CoreGestor.BLL.Articles.Article.TipoCalculo.Taula)
                    {
                        gpx = (from proveidor in gestorProveidors.DataSet.ProveidorsVista.Cast<DSEntitats.ProveidorsVistaRow>()
                               join tarifa in _docArticlesIntern.Taules on proveidor.Id_Proveidor equals tarifa.Id_Proveidor
                               where proveidor.RowState != DataRowState.Deleted && tarifa.RowState != DataRowState.Deleted && tarifa.Id_Article == _Id_Article
                               select new
                               {
                                   proveidor,
                                   tarifa
                               }
                            ).Select(a => a.proveidor).ToArray();
                    }
                    else
                    {
                        gpx = (from proveidor in gestorProveidors.DataSet.ProveidorsVista.Cast<DSEntitats.ProveidorsVistaRow>()
                               join tarifa in _docArticlesIntern.ArticlesTarifes on proveidor.Id_Proveidor equals tarifa.Id_Proveidor
                               where proveidor.RowState != DataRowState.Deleted && tarifa.RowState != DataRowState.Deleted && tarifa.Id_Article == _Id_Article
                               select new
                               {
                                   proveidor,
                                   tarifa
                               }
                        ).Select(a => a.proveidor).ToArray();
                    }

                    // The supplier is reset before a new one is chosen. If no default series or
                    // supplier is found below, the line is left with no supplier, and the series
                    // and colour are cleared as well.
                    _lineaDocument["Id_Proveidor"] = DBNull.Value;
                    // Holds only the suppliers that have a price for this article. It serves as
                    // the browse list of the supplier picker, and the supplier-name lookups below
                    // search it.
                    var gpy = new DSEntitats();
                    if (gpx != null) gpy.Merge(gpx);
                    searchingControlProveidor.BrowseDataSet = gpy;
                    searchingControlProveidor.IsEnabled = true;
                    // Clearing the selection and the text before ReBinding stops the picker from
                    // showing the supplier of the previous article.
                    searchingControlProveidor.SelectedItem = null;
                    searchingControlProveidor.txtNoms.Text = "";
                    searchingControlProveidor.ReBinding();

                    // Series and colour pickers are disabled until a supplier is chosen, since
                    // their choices depend on it.
                    _lineaDocument["Id_Serie"] = DBNull.Value;
                    searchingControlSerie.txtNoms.Text = "";
                    searchingControlSerie.IsEnabled = false;

                    _lineaDocument["Id_Color"] = DBNull.Value;
                    searchingControlColor.txtNoms.Text = "";
                    searchingControlColor.IsEnabled = false;

                    ImgExAlt.Visibility = Visibility.Hidden;
                    ImgExAmple.Visibility = Visibility.Hidden;

                    // Takes the article's default series rows. The query runs again at each Count
                    // and First call, but always against the same data, so First always returns
                    // the same row.
                    var rwSerie = gestorArticles.DataSet.ArticleProveidorSerie.Where(x => x.RowState != DataRowState.Deleted && x.Predeterminat);
                    if (rwSerie.Count() > 0)
                    {
                        // The default series can carry its own drawing as Modelo XML. If it does,
                        // that XML becomes the line's image and is deserialized into _model.
                        if (gestorArticles.Loaded && !rwSerie.First().IsImatgeNull())
                        {
                            _lineaDocument["Imatge"] = rwSerie.First().Imatge;
                            var xdoc = new XmlDocument();
                            xdoc.LoadXml(rwSerie.First().Imatge);
                            _model = (Modelo)XMLSerialization.DeSerializateClassFromXml(typeof(Modelo), xdoc.DocumentElement);

                            // A series model with a zero width or height is treated as unusable,
                            // and the article's own drawing replaces it in the else branch.
                            if (_model != null && _model.Dimensiones.X != 0 && _model.Dimensiones.Y != 0)
                            {
                                // A valid series model keeps its shape but takes its X, Y and Z
                                // sizes from the article's own model. For example, a series
                                // drawing 1000 by 2000 with an article drawing 800 by 1200 is
                                // bound as 800 by 1200.
                                if (!gestorArticles.FilaArticle.IsImatgeNull())
                                {
                                    xdoc = new XmlDocument();
                                    xdoc.LoadXml(gestorArticles.FilaArticle.Imatge);
                                    Modelo xx = new Modelo();
                                    xx = (Modelo)XMLSerialization.DeSerializateClassFromXml(typeof(Modelo), xdoc.DocumentElement);
                                    if (xx != null)
                                    {
                                        _model.Dimensiones.X = xx.Dimensiones.X;
                                        _model.Dimensiones.Y = xx.Dimensiones.Y;
                                        _model.Dimensiones.Z = xx.Dimensiones.Z;
                                    }
                                }
                                BindingModel();
                            }
                            else
                            {
                                // Used when the series XML gives no model or a model with a zero
                                // dimension: the article's own image and model are loaded instead.
                                if (gestorArticles.Loaded && !gestorArticles.FilaArticle.IsImatgeNull())
                                {
                                    _lineaDocument["Imatge"] = gestorArticles.FilaArticle.Imatge;
                                    xdoc = new XmlDocument();
                                    xdoc.LoadXml(gestorArticles.FilaArticle.Imatge);
                                    _model = (Modelo)XMLSerialization.DeSerializateClassFromXml(typeof(Modelo), xdoc.DocumentElement);
                                    if (_model != null)
                                    {
                                        _model.Dimensiones.X = _model.Dimensiones.X;
                                        _model.Dimensiones.Y = _model.Dimensiones.Y;
                                        _model.Dimensiones.Z = _model.Dimensiones.Z;
                                        BindingModel();
                                    }
                                }
                            }


                            // The model is painted directly here only when an image object was set
                            // up after the reset above. Otherwise the else branch calls
                            // LoadModelDocument.
                            if (_imagenModelo != null)
                            {
                                // The scale factors start at 1 and both are then overwritten
                                // below.
                                double scalaX = 1;
                                double scalaY = 1;
                                var dimX = _model.Dimensiones.X;
                                var dimY = _model.Dimensiones.Y;
                                // Models with a picture polygon, or with an interior glass polygon
                                // that holds a picture, are scaled by the picture's size instead
                                // of the frame size.
                                if (_model.ContainsTipo(TipoPoligono.Imagen))
                                {
                                    dimX = _model.DimensionesImagen.X;
                                    dimY = _model.DimensionesImagen.Y;
                                }
                                if (_model.ContainsTipo(TipoPoligono.Vidrio))
                                {
                                    var p = _model.getByTipoAndPosicion(TipoPoligono.Vidrio, TipoPosition.Interior);
                                    if (p.Imagen != null)
                                    {
                                        dimX = _model.DimensionesImagen.X;
                                        dimY = _model.DimensionesImagen.Y;
                                    }
                                }
                                // The longer side sets one scale for both axes, which keeps the
                                // aspect ratio. For example, with 2000 by 1000 and Imatge.Width of
                                // 400, scalaX = scalaY = 2000 / 400 = 5.
                                if (dimY > dimX)
                                {
                                    scalaY = dimY / Imatge.Height;
                                    scalaX = scalaY;
                                }
                                else
                                {
                                    scalaX = dimX / Imatge.Width;
                                    scalaY = scalaX;
                                }
                                _model.ScalaX = scalaX;
                                _model.ScalaY = scalaY;

                                // Paints the scaled model onto the Imatge control, which is passed
                                // by ref.
                                var mp = new ModelPainting(ref Imatge, _model);
                                mp.PaintModel();
                                // The model is labelled with the article reference and, when
                                // present, its budget description.
                                if (_model != null)
                                {
                                    _model.Name = gestorArticles.FilaArticle.Referencia;
                                    if (!gestorArticles.FilaArticle.IsDescripcioPressupostNull())
                                        _model.Descripcion = gestorArticles.FilaArticle.DescripcioPressupost;
                                }
                            }
                            else if (gestorArticles.Loaded && !gestorArticles.FilaArticle.IsImatgeNull())
                            {
                                _lineaDocument["Imatge"] = gestorArticles.FilaArticle.Imatge;
                                LoadModelDocument();
                                if (_model != null)
                                {
                                    _model.Name = gestorArticles.FilaArticle.Referencia;
                                    if (!gestorArticles.FilaArticle.IsDescripcioPressupostNull())
                                        _model.Descripcion = gestorArticles.FilaArticle.DescripcioPressupost;
                                }
                            }

                        }
                        else if (gestorArticles.Loaded && !gestorArticles.FilaArticle.IsImatgeNull())
                        {
                            _lineaDocument["Imatge"] = gestorArticles.FilaArticle.Imatge;
                            LoadModelDocument();
                            if (_model != null)
                            {
                                _model.Name = gestorArticles.FilaArticle.Referencia;
                                if (!gestorArticles.FilaArticle.IsDescripcioPressupostNull())
                                    _model.Descripcion = gestorArticles.FilaArticle.DescripcioPressupost;
                            }
                        }

                        // The default series is written to the line. Its id and name are kept as
                        // the "previous" values that the other pickers' handlers compare against.
                        _lineaDocument["Id_Serie"] = rwSerie.First().Id_Serie;
                        _idSeriaAnt = rwSerie.First().Id_Serie;
                        // Finds the article-supplier row that the default series belongs to, so
                        // the supplier follows from the series.
                        var p0 = gestorArticles.DataSet.ArticlesProveidors.Where(x => x.RowState != DataRowState.Deleted && x.Id_ArticleProveidor == rwSerie.First().Id_ArticleProveidor);
                        if (p0.Count() > 0)
                        {
                            _lineaDocument["Id_Proveidor"] = p0.First().Id_Proveidor;
                            _idProveidorAnt = p0.First().Id_Proveidor;
                            // Looks up the supplier's fiscal name in the priced-supplier set. If
                            // there is no match, First throws and the empty catch leaves
                            // _nomProveidorAnt at its previous value.
                            try
                            {
                                _nomProveidorAnt = gpy.Proveidors.First(p => p.RowState != DataRowState.Deleted && p.Id_Proveidor == _idProveidorAnt).EntitatRow.NomFiscal;
                            }
                            catch
                            {
                            }
                            // The picker is rebound to the line so it shows the supplier just
                            // written. The supplier handler is then called directly to run its
                            // cascade, such as enabling the series and colour pickers.
                            searchingControlProveidor.RowBinding = _lineaDocument;
                            searchingControlProveidor.ReBinding();
                            searchingControlProveidor_ValueChanged(searchingControlProveidor, null);

                        }
                        // The series details are loaded after the supplier cascade. Colour details
                        // are loaded only if a colour is already selected.
                        gestorAuxSeries.fillSerie(rwSerie.First().Id_Serie);
                        if (searchingControlColor.SelectedItem != null) gestorAuxColores.fillColor((int)searchingControlColor.SelectedItem);

                        // The series name is stored and the detailed description is rebuilt from
                        // the current selections.
                        _nomSerieAnt = gestorAuxSeries.FilaSerie.Nom;
                        ActualizarDescripcionDetallada();
                    }
                    else
                    {
                        // With no default series, the article drawing is loaded only when a colour
                        // is selected. A model left over from earlier still gets the new name and
                        // description.
                        if (gestorArticles.Loaded && !gestorArticles.FilaArticle.IsImatgeNull())
                        {
                            if (searchingControlColor.SelectedItem != null)
                            {
                                _lineaDocument["Imatge"] = gestorArticles.FilaArticle.Imatge;
                                LoadModelDocument();
                            }
                            if (_model != null)
                            {
                                _model.Name = gestorArticles.FilaArticle.Referencia;
                                if (!gestorArticles.FilaArticle.IsDescripcioPressupostNull())
                                    _model.Descripcion = gestorArticles.FilaArticle.DescripcioPressupost;
                            }
                        }
                        // Supplier choice without a default series: first the supplier marked
                        // PerDefecte, otherwise the only supplier when exactly one exists.
                        if (gestorArticles.DataSet.ArticlesProveidors.Where(x => x.RowState != DataRowState.Deleted && x.PerDefecte).Count() > 0)
                        {
                            _lineaDocument["Id_Proveidor"] = gestorArticles.DataSet.ArticlesProveidors.Where(x => x.RowState != DataRowState.Deleted && x.PerDefecte).First().Id_Proveidor;
                            _idProveidorAnt = gestorArticles.DataSet.ArticlesProveidors.Where(x => x.RowState != DataRowState.Deleted && x.PerDefecte).First().Id_Proveidor;
                            try
                            {
                                _nomProveidorAnt = gpy.Proveidors.First(p => p.RowState != DataRowState.Deleted && p.Id_Proveidor == _idProveidorAnt).EntitatRow.NomFiscal;
                            }
                            catch
                            {
                            }
                            searchingControlProveidor.RowBinding = _lineaDocument;
                            searchingControlProveidor.ReBinding();
                            searchingControlProveidor_ValueChanged(searchingControlProveidor, null);
                        }
                        else
                        {
                            // With no PerDefecte row, the supplier is set only if the article has
                            // exactly one non-deleted supplier row. With zero or several,
                            // Id_Proveidor stays DBNull for the user to choose.
                            var rw = gestorArticles.DataSet.ArticlesProveidors.Where(x => x.RowState != DataRowState.Deleted);
                            if (rw.Count() == 1)
                            {
                                _lineaDocument["Id_Proveidor"] = rw.First().Id_Proveidor;
                                _idProveidorAnt = rw.First().Id_Proveidor;
                                try
                                {
                                    _nomProveidorAnt = gpy.Proveidors.First(p => p.RowState != DataRowState.Deleted && p.Id_Proveidor == _idProveidorAnt).EntitatRow.NomFiscal;
                                }
                                catch
                                {
                                }
                                searchingControlProveidor.RowBinding = _lineaDocument;
                                searchingControlProveidor.ReBinding();
                                searchingControlProveidor_ValueChanged(searchingControlProveidor, null);
                            }
                        }

                    }


                    // Sheet count is locked once an article drives the model.
                    txtNumFulles.IsEnabled = false;
                    // While _IsLoading is true, this handler skips its load block. The combo boxes
                    // are therefore set under the flag, and the flag is cleared straight after.
                    _IsLoading = true;
                    if (_model != null) cmbTipoModelo.SelectedValue = (int)_model.TipoModelo;

                    // The opening-type list depends on the model type. It is rebuilt from the
                    // model-type combo's value, which the line above has just set, before the
                    // model's opening type is selected.
                    if (_model != null) cmbTipoApertura.ItemsSource = ModeloSupport.getListTipoAperturaItem(int.Parse(cmbTipoModelo.SelectedValue.ToString()));
                    if (_model != null) cmbTipoApertura.SelectedValue = (int)_model.TipoApertura;
                    _IsLoading = false;

                    // The model is built and painted here only when a colour is already chosen.
                    if (searchingControlColor.SelectedItem != null)
                    {
                        CreateModel();
                        PaintModel(false);
                    }
                    // Width and height boxes show the model's dimensions. RecalculateModel then
                    // runs with those values, whether or not a model exists.
                    if (_model != null) TxtAmple.Value = _model.Dimensiones.X;
                    if (_model != null) TxtAlt.Value = _model.Dimensiones.Y;
                    RecalculateModel();

                }
                else
                {
                    // An empty selection or a call during loading only unlocks the sheet count,
                    // and only for a plain article.
                    if (_IsArticle)
                        txtNumFulles.IsEnabled = true;
                }
                // Tabs and property panels follow the material type and calculation type of the
                // article currently in gestorArticles.
                InitTabs(gestorArticles.FilaArticle.Id_TipusMaterial);
                InitPropietats(gestorArticles.FilaArticle.Id_TipusCalcul);

            }
            else
            {
                // Complex-article path. It follows the same steps as above but writes into
                // _rowArticleComplex.
                if (!Functions.IsEmptyOrNull(searchingControlArticle.SelectedItem) && !_IsLoading)
                {
                    _imagenModelo = null;
                    _imagenPoligono = null;
                    _Id_Article = (long)searchingControlArticle.SelectedItem;
                    gestorArticles.fillArticleSensePreuInfoAmbImatge(_Id_Article, false);
                    // The id and reference are stored in typed columns. The description is copied
                    // whenever the article has one, with no colour check.
                    _rowArticleComplex.Id_Article = _Id_Article;
                    _rowArticleComplex.ReferenciaArticle = gestorArticles.FilaArticle.Referencia;
                    LbNomFinestra.Text = gestorArticles.FilaArticle.Referencia;

                    if (!gestorArticles.FilaArticle.IsDescripcioPressupostNull())
                    {
                        _rowArticleComplex.Descripcio = gestorArticles.FilaArticle.DescripcioPressupost;
                        LbDescripcioFinestra.Text = gestorArticles.FilaArticle.DescripcioPressupost;
                    }
                    // Here the drawing is loaded through LoadModelArticleComplex, and before the
                    // article tables are copied into _docArticlesIntern.
                    if (gestorArticles.Loaded && !gestorArticles.FilaArticle.IsImatgeNull())
                    {
                        _rowArticleComplex.Imatge = gestorArticles.FilaArticle.Imatge;
                        LoadModelArticleComplex();
                        if (_model != null)
                        {
                            _model.Name = gestorArticles.FilaArticle.Referencia;
                            if (!gestorArticles.FilaArticle.IsDescripcioPressupostNull())
                                _model.Descripcion = gestorArticles.FilaArticle.DescripcioPressupost;
                        }
                    }
                    _docArticlesIntern.Clear();
                    _docArticlesIntern.Merge(gestorArticles.DataSet);
                    if (!gestorProveidors.Loaded) gestorProveidors.fillAllProveidors();
                    // For complex articles, the offered suppliers come from the article's supplier
                    // links, not from tariff or Taules rows.
                    DSEntitats.ProveidorsVistaRow[] gpx = (from proveidor in gestorProveidors.DataSet.ProveidorsVista.Cast<DSEntitats.ProveidorsVistaRow>()
                                                           join articleproveidors in _docArticlesIntern.ArticlesProveidors on proveidor.Id_Proveidor equals articleproveidors.Id_Proveidor
                                                           where proveidor.RowState != DataRowState.Deleted && articleproveidors.RowState != DataRowState.Deleted && articleproveidors.Id_Article == _Id_Article
                                                           select new
                                                           {
                                                               proveidor,
                                                               articleproveidors
                                                           }
                        ).Select(a => a.proveidor).ToArray();

                    // The supplier, series and colour columns are set to null, and the series and
                    // colour pickers disabled, until new values are chosen below.
                    _rowArticleComplex.SetId_ProveidorNull();

                    var gpy = new DSEntitats();
                    gpy.Merge(gpx);
                    searchingControlProveidor.BrowseDataSet = gpy;
                    searchingControlProveidor.IsEnabled = true;
                    searchingControlProveidor.ReBinding();
                    _rowArticleComplex.SetId_SerieNull();
                    searchingControlSerie.IsEnabled = false;
                    _rowArticleComplex.SetId_ColorNull();
                    searchingControlColor.IsEnabled = false;

                    // The default series is written before the supplier and its description is
                    // rebuilt right away. The supplier then follows from the series'
                    // article-supplier link.
                    var rwSerie = gestorArticles.DataSet.ArticleProveidorSerie.Where(x => x.RowState != DataRowState.Deleted && x.Predeterminat);
                    if (rwSerie.Count() > 0)
                    {
                        _rowArticleComplex.Id_Serie = rwSerie.First().Id_Serie;
                        _idSeriaAnt = rwSerie.First().Id_Serie;

                        gestorAuxSeries.fillSerie(rwSerie.First().Id_Serie);
                        _nomSerieAnt = gestorAuxSeries.FilaSerie.Nom;
                        ActualizarDescripcionDetallada();

                        var p0 = gestorArticles.DataSet.ArticlesProveidors.Where(x => x.RowState != DataRowState.Deleted && x.Id_ArticleProveidor == rwSerie.First().Id_ArticleProveidor);
                        if (p0.Count() > 0)
                        {
                            _rowArticleComplex.Id_Proveidor = p0.First().Id_Proveidor;
                            _idProveidorAnt = p0.First().Id_Proveidor;

                            try
                            {
                                _nomProveidorAnt = gpy.Proveidors.First(p => p.RowState != DataRowState.Deleted && p.Id_Proveidor == _idProveidorAnt).EntitatRow.NomFiscal;
                            }
                            catch
                            {
                            }
                            searchingControlProveidor.RowBinding = _rowArticleComplex;
                            searchingControlProveidor.ReBinding();
                            searchingControlProveidor_ValueChanged(searchingControlProveidor, null);
                        }
                    }
                    else
                    {
                        // Without a default series only the PerDefecte supplier is used. There is
                        // no fallback to the single supplier here.
                        var rwArticlesProveidors = gestorArticles.DataSet.ArticlesProveidors.Where(x => x.RowState != DataRowState.Deleted && x.PerDefecte);
                        if (rwArticlesProveidors.Count() > 0)
                        {
                            _rowArticleComplex.Id_Proveidor = rwArticlesProveidors.First().Id_Proveidor;
                            _idProveidorAnt = rwArticlesProveidors.First().Id_Proveidor;

                            try
                            {
                                _nomProveidorAnt = gpy.Proveidors.First(p => p.RowState != DataRowState.Deleted && p.Id_Proveidor == _idProveidorAnt).EntitatRow.NomFiscal;
                            }
                            catch
                            {
                            }
                            searchingControlProveidor.RowBinding = _rowArticleComplex;
                            searchingControlProveidor.ReBinding();
                            searchingControlProveidor_ValueChanged(searchingControlProveidor, null);
                        }

                    }


                    // Same guarded combo-box update as in the plain path.
                    txtNumFulles.IsEnabled = false;
                    _IsLoading = true;
                    if (_model != null) cmbTipoModelo.SelectedValue = (int)_model.TipoModelo;
                    if (_model != null) cmbTipoApertura.ItemsSource = ModeloSupport.getListTipoAperturaItem(int.Parse(cmbTipoModelo.SelectedValue.ToString()));
                    if (_model != null) cmbTipoApertura.SelectedValue = (int)_model.TipoApertura;
                    _IsLoading = false;

                    // The model is always rebuilt and repainted for complex articles, whatever the
                    // colour.
                    CreateModel();
                    PaintModel(false);
                    if (_model != null) TxtAmple.Value = _model.Dimensiones.X;
                    if (_model != null) TxtAlt.Value = _model.Dimensiones.Y;
                    // Maps the complex row and the article row into a MaterialItem, then prices
                    // the model from it with the complex flag set.
                    var material = new MaterialItem();
                    MappingArticleComplexToMaterialItem(_rowArticleComplex, gestorArticles.FilaArticle, ref material);
                    FillModelPreu(material, _IsArticleComplex, null);
                }
                // Runs whether or not the selection was loaded, so the panels match the article
                // last held by gestorArticles.
                InitTabs(gestorArticles.FilaArticle.Id_TipusMaterial);
                InitPropietats(gestorArticles.FilaArticle.Id_TipusCalcul);
            }

        }


        #endregion


    }
}
