/*
 * Reacts when the user picks an article for a material document line, copying the article's
 * reference, description, calculation type and image into the line row _lineaDocument and
 * redrawing the preview canvas Imatge. It then rebuilds the supplier picker from the suppliers
 * that have rate rows for the article and clears series and color. A supplier is then chosen by
 * one of several rules: the single candidate, the default series' supplier, or the supplier marked
 * PerDefecte. Each chosen supplier is passed through searchingControlProveidor_ValueChanged, and
 * BuscarPreu runs last. With no article selected, the calculation type is set from the height and
 * width cells instead.
 */
using System;
using System.Linq;
using System.Windows;
using System.Xml;
using Sys.CoreGestor.DAL.FamiliesArticles;
using System.Windows.Forms;
using Sys.CoreGestor.XMLClasses;
using TelleZo.Desing;
using Sys.CoreGestor.DAL.Entitats;
using TelleZo.Editors.Documents;

namespace TelleZo.Editors.Documents {
    public partial class MaterialDocument : Window, IDisposable {
        /// <summary>
        /// The handler changes form state (_id_Article, _id_Serie, _id_Proveidor, _model and the
        /// cells of _lineaDocument) that later steps in this method build on, so the order of steps
        /// below matters.
        /// </summary>
        private void searchingControlArticle_ValueChanged(Controls.SearchingControl sender, EventArgs e) {
            // While _IsLoading is true nothing happens at all, so the line and the other controls
            // stay as they are when the article changes in that state.
            if (!_IsLoading) {
                if (!Functions.IsEmptyOrNull(searchingControlArticle.SelectedItem)) {
                    // The canvas is emptied first and is only redrawn on the branches below that
                    // load or paint a model.
                    Imatge.Children.Clear();
                    _id_Article = (long)searchingControlArticle.SelectedItem;
                    // A new article drops the previous series, supplier and color ids; the
                    // non-Model branch may set _id_Serie and _id_Proveidor again from the
                    // article's defaults.
                    _id_Serie = null;
                    _id_Proveidor = null;
                    _id_Color = null;
                    // Everything below reads _gestorArticles.FilaArticle and the tables of
                    // _gestorArticles.DataSet, so this call must come before them.
                    _gestorArticles.fillArticle(_id_Article, false);
                    _lineaDocument["Id_Article"] = _id_Article;
                    _lineaDocument["ReferenciaArticle"] = _gestorArticles.FilaArticle.Referencia;
                    // The description cell is overwritten only when DescripcioPressupost is not
                    // null; otherwise the line keeps the text it had.
                    if (!_gestorArticles.FilaArticle.IsDescripcioPressupostNull()) {
                        _lineaDocument["Descripcio"] = _gestorArticles.FilaArticle.DescripcioPressupost;
                    }
                    if (_gestorArticles.FilaArticle!= null && !_gestorArticles.FilaArticle.IsImatgeNull()) {
                        try {
                            XmlDocument xd = new XmlDocument();
                            // The Imatge column holds a model as XML, which is parsed and
                            // deserialized into a Modelo. Any exception is swallowed, so on
                            // unreadable XML _model keeps whatever it held before, which may be
                            // the previous article's model.
                            xd.LoadXml(_gestorArticles.FilaArticle.Imatge);
                            _model = (Modelo)XMLSerialization.DeSerializateClassFromXml(typeof(Modelo), xd.DocumentElement);
                        } catch { }
                        // The image is written to the line and drawn only when a color is already
                        // chosen; without one, _model is still set but nothing is painted here.
                        if (searchingControlColor.SelectedItem != null) {
                            _lineaDocument["Imatge"] = _gestorArticles.FilaArticle.Imatge;
                            LoadModelDocument(false);
                        };
                        if (_model != null) {
                            // The model takes the article's reference and description whether or
                            // not it was drawn.
                            _model.Name = _gestorArticles.FilaArticle.Referencia;
                            _model.Descripcion = _gestorArticles.FilaArticle.IsDescripcioPressupostNull() ? null : _gestorArticles.FilaArticle.DescripcioPressupost;
                        }
                    }
                    // When XmlModel has content it replaces the Imatge cell, including a value
                    // written just above.
                    if (XmlModel != null && XmlModel.OuterXml.Length > 0) {
                        _lineaDocument["Imatge"] = XmlModel.OuterXml;
                    }
                    if (!_gestorArticles.FilaArticle.IsDescripcioPressupostNull()) {
                        if (searchingControlColor.SelectedItem != null) {
                            TxtDescripcio.Text = _gestorArticles.FilaArticle.DescripcioPressupost;
                        }
                    }
                    // The calculation type comes from the article and the combo is locked, so it
                    // can't be changed while an article is selected.
                    CmbTipusCalcul.SelectedValue = _gestorArticles.FilaArticle.Id_TipusCalcul;
                    CmbTipusCalcul.IsEnabled = false;
                    // Suppliers are filled only when the manager is not yet loaded; otherwise the
                    // already loaded ProveidorsVista table is reused.
                    if (!_gestorProveidors.Loaded) {
                        _gestorProveidors.fillAllProveidors();
                    }

                    DSEntitats.ProveidorsVistaRow[] array = null;
                    // Calculation type Taula takes its suppliers from Taules; every other type uses
                    // ArticlesTarifes. In both cases only suppliers with a non-deleted rate row
                    // for this article are kept, and a supplier with several rate rows appears
                    // once per row.
                    if (_gestorArticles.FilaArticle.Id_TipusCalcul==(int)Sys.CoreGestor.BLL.Articles.Article.TipoCalculo.Taula) {
                        array = _gestorProveidors.DataSet.ProveidorsVista.Cast<DSEntitats.ProveidorsVistaRow>()
                           .Join(_gestorArticles.DataSet.Taules,
                            proveidor => proveidor.Id_Proveidor,
                            tarifa => tarifa.Id_Proveidor,
                            (proveidor, tarifa) => new { proveidor, tarifa })
                           .Where(a => a.proveidor.RowState != System.Data.DataRowState.Deleted && a.tarifa.RowState !=  System.Data.DataRowState.Deleted && a.tarifa.Id_Article == _id_Article)
                           .Select(a => a.proveidor).ToArray();
                    } else {
                        array = _gestorProveidors.DataSet.ProveidorsVista.Cast<DSEntitats.ProveidorsVistaRow>()
                           .Join(_gestorArticles.DataSet.ArticlesTarifes,
                            proveidor => proveidor.Id_Proveidor,
                            tarifa => tarifa.Id_Proveidor,
                            (proveidor, tarifa) => new { proveidor, tarifa })
                           .Where(a => a.proveidor.RowState != System.Data.DataRowState.Deleted && a.tarifa.RowState != System.Data.DataRowState.Deleted && a.tarifa.Id_Article == _id_Article)
                           .Select(a => a.proveidor).ToArray();
                    }

                    // The supplier cell is reset before the picker is bound to _lineaDocument, so
                    // the picker starts empty even if the previous article had a supplier.
                    _lineaDocument["Id_Proveidor"] = DBNull.Value;
                    searchingControlProveidor.Owner = this;
                    searchingControlProveidor.RowBinding = _lineaDocument;
                    // The picker browses a fresh DSEntitats holding just the matched supplier
                    // rows, so only suppliers with rates for this article are offered.
                    using (DSEntitats ds = new DSEntitats()) {
                        ds.Merge(array);
                        searchingControlProveidor.BrowseDataSet = ds;
                        searchingControlProveidor.ReBinding();
                        searchingControlProveidor.IsEnabled = true;
                        searchingControlProveidor.SelectedItem = null;
                    };
                    // Series and color from the previous article are cleared and their pickers
                    // disabled; this method does not enable them again itself.
                    _lineaDocument["Id_Serie"] = DBNull.Value;
                    searchingControlSerie.txtNoms.Text = "";
                    searchingControlSerie.IsEnabled = false;
                    _lineaDocument["Id_Color"] = DBNull.Value;
                    searchingControlColor.txtNoms.Text = "";
                    searchingControlColor.IsEnabled = false;
                    // A single candidate is selected automatically and passed to the supplier
                    // handler with this handler's sender and e. The join yields one entry per rate
                    // row, so one supplier with two rate rows gives a count of 2 and is not
                    // selected automatically.
                    if (array.Count() == 1) {
                        _lineaDocument["Id_Proveidor"] = array.First().Id_Proveidor;
                        searchingControlProveidor.SelectedItem = array.First().Id_Proveidor;
                        searchingControlProveidor.SelectedDescripcion = array.First().NomFiscal;
                        searchingControlProveidor_ValueChanged(sender, e);
                    };

                    // For material type Model the default series (Predeterminat) takes priority. Its
                    // image is used as the model and the article's image only supplies the
                    // dimensions.
                    if (_gestorArticles.FilaArticle.Id_TipusMaterial == (int)Sys.CoreGestor.BLL.Articles.Article.TipusMaterial.Model) {
                        // The default series is looked up over the whole ArticleProveidorSerie
                        // table, filtered only by deletion state and Predeterminat; when several
                        // rows match, the first one wins.
                        var rwSerie = _gestorArticles.DataSet.ArticleProveidorSerie.Where(x => x.RowState != System.Data.DataRowState.Deleted && x.Predeterminat == true);
                        if (rwSerie.Count() > 0) {
                            // The series image is used only when _gestorArticles.Loaded is set and
                            // the series row has an image; otherwise the article image is loaded
                            // further down.
                            if (_gestorArticles.Loaded && !rwSerie.First().IsImatgeNull()) {
                                _lineaDocument["Imatge"] = rwSerie.First().Imatge;
                                XmlDocument xd = new XmlDocument();
                                xd.LoadXml(rwSerie.First().Imatge);
                                _model = (Modelo)XMLSerialization.DeSerializateClassFromXml(typeof(Modelo), xd.DocumentElement);
                                // The series model is kept only if its X and Y are non-zero; the
                                // article's model, if any, then supplies X, Y and Z. Example: a
                                // 1000×2000 series model and an 800×1200 article model give the
                                // series shape sized 800×1200. With a zero X or Y, the article's
                                // own image replaces the series image.
                                if (_model != null && _model.Dimensiones.X != 0 && _model.Dimensiones.Y != 0) {
                                    if (!_gestorArticles.FilaArticle.IsImatgeNull()) {
                                        xd = new XmlDocument();
                                        xd.LoadXml(_gestorArticles.FilaArticle.Imatge);
                                        Modelo model = new Modelo();
                                        model = (Modelo)XMLSerialization.DeSerializateClassFromXml(typeof(Modelo), xd.DocumentElement);

                                        if (model != null) {
                                            _model.Dimensiones.X = model.Dimensiones.X;
                                            _model.Dimensiones.Y = model.Dimensiones.Y;
                                            _model.Dimensiones.Z = model.Dimensiones.Z;
                                        }
                                    }

                                    BindingModel();
                                } else {
                                    if (_gestorArticles.Loaded && !_gestorArticles.FilaArticle.IsImatgeNull()) {
                                        _lineaDocument["Imatge"] = _gestorArticles.FilaArticle.Imatge;
                                        xd = new XmlDocument();
                                        xd.LoadXml(_gestorArticles.FilaArticle.Imatge);
                                        _model = (Modelo)XMLSerialization.DeSerializateClassFromXml(typeof(Modelo), xd.DocumentElement);
                                        if (_model != null) {
                                            _model.Dimensiones.X = _model.Dimensiones.X;
                                            _model.Dimensiones.Y = _model.Dimensiones.Y;
                                            _model.Dimensiones.Z = _model.Dimensiones.Z;
                                            BindingModel();
                                        }
                                    }
                                }
                                // When _imagenModelo is set, the model is painted here at a scale
                                // fitted to the canvas; otherwise LoadModelDocument draws the
                                // article image in the else branch.
                                if (_imagenModelo != null) {
                                    double scaleY = 1;
                                    double scaleX = 1;
                                    double dX = _model.Dimensiones.X;
                                    double dY = _model.Dimensiones.Y;
                                    // The image dimensions replace the overall dimensions when the
                                    // model has an Imagen polygon, or an interior Vidrio polygon
                                    // that carries an image.
                                    if (_model.ContainsTipo(TipoPoligono.Imagen)) {
                                        dX = _model.DimensionesImagen.X;
                                        dY = _model.DimensionesImagen.Y;
                                    }
                                    if (_model.ContainsTipo(TipoPoligono.Vidrio)) {
                                        Poligono poligono = _model.getByTipoAndPosicion(TipoPoligono.Vidrio, TipoPosition.Interior);
                                        if (poligono.Imagen != null) {
                                            dX = _model.DimensionesImagen.X;
                                            dY = _model.DimensionesImagen.Y;
                                        }
                                    }

                                    // The longer side sets one factor, in model units per canvas
                                    // unit, shared by both axes so proportions are kept. Example:
                                    // dX = 2000, dY = 1000 and Imatge.Width = 400 give 2000 / 400
                                    // = 5; dY = 1500, dX = 1000 and Imatge.Height = 300 also give
                                    // 5.
                                    if (dY > dX) {
                                        scaleX = dY / Imatge.Height;
                                        scaleY = scaleX;

                                    } else {
                                        scaleY = dX / Imatge.Width;
                                        scaleX = scaleY;
                                    }
                                    // Both variables hold the same factor, so ScalaX and ScalaY
                                    // receive equal values.
                                    _model.ScalaX = scaleY;
                                    _model.ScalaY = scaleX;
                                    // ModelPainting draws _model onto the Imatge canvas that was
                                    // cleared at the start.
                                    ModelPainting modelPainting = new ModelPainting(ref Imatge, _model);
                                    modelPainting.PaintModel();
                                    if (_model != null) {
                                        _model.Name = _gestorArticles.FilaArticle.Referencia;
                                        _model.Descripcion = _gestorArticles.FilaArticle.IsDescripcioPressupostNull() ? null : _gestorArticles.FilaArticle.DescripcioPressupost;
                                    }
                                }else {
                                    if (_gestorArticles.Loaded && !_gestorArticles.FilaArticle.IsImatgeNull()) {
                                        _lineaDocument["Imatge"] = _gestorArticles.FilaArticle.Imatge;
                                        LoadModelDocument(false);
                                        if (_model != null) {
                                            _model.Name = _gestorArticles.FilaArticle.Referencia;
                                            _model.Descripcion = _gestorArticles.FilaArticle.IsDescripcioPressupostNull() ? null : _gestorArticles.FilaArticle.DescripcioPressupost;
                                        }
                                    }
                                }
                            } else {
                                if (_gestorArticles.Loaded && !_gestorArticles.FilaArticle.IsImatgeNull()) {
                                    _lineaDocument["Imatge"] = _gestorArticles.FilaArticle.Imatge;
                                    LoadModelDocument(false);
                                    if (_model != null) {
                                        _model.Name = _gestorArticles.FilaArticle.Referencia;
                                        _model.Descripcion = _gestorArticles.FilaArticle.IsDescripcioPressupostNull() ? null : _gestorArticles.FilaArticle.DescripcioPressupost;
                                    }
                                }
                            }
                            // The line takes the default series' id whichever image was used. When
                            // an ArticlesProveidors row matches that series' Id_ArticleProveidor,
                            // its supplier replaces any one chosen automatically above, and the
                            // picker is rebound before the supplier handler runs with a null e.
                            _lineaDocument["Id_Serie"] = rwSerie.First().Id_Serie;
                            var rwProveidors = _gestorArticles.DataSet.ArticlesProveidors.Where(x => x.RowState != System.Data.DataRowState.Deleted && x.Id_ArticleProveidor == rwSerie.First().Id_ArticleProveidor);
                            if (rwProveidors.Count() > 0) {
                                _lineaDocument["Id_Proveidor"] = rwProveidors.First().Id_Proveidor;
                                searchingControlProveidor.RowBinding = _lineaDocument;
                                searchingControlProveidor.ReBinding();
                                searchingControlProveidor_ValueChanged(searchingControlProveidor, null);
                            }
                        } else {
                            // Without a default series, the article image is loaded only if a
                            // color is already selected, and the supplier marked PerDefecte, if
                            // there is one, is used instead.
                            if (_gestorArticles.Loaded && !_gestorArticles.FilaArticle.IsImatgeNull()) {
                                if (searchingControlColor.SelectedItem != null) {
                                    _lineaDocument["Imatge"] = _gestorArticles.FilaArticle.Imatge;
                                    LoadModelDocument(false);
                                }
                                if (_model != null) {
                                    _model.Name = _gestorArticles.FilaArticle.Referencia;
                                    _model.Descripcion = _gestorArticles.FilaArticle.IsDescripcioPressupostNull() ? null : _gestorArticles.FilaArticle.DescripcioPressupost;
                                }
                            }


                            var rw = _gestorArticles.DataSet.ArticlesProveidors.Where(x => x.RowState != System.Data.DataRowState.Deleted && x.PerDefecte == true);
                            if (rw.Count() > 0) {
                                _lineaDocument["Id_Proveidor"] = rw.First().Id_Proveidor;
                                searchingControlProveidor.RowBinding = _lineaDocument;
                                searchingControlProveidor.ReBinding();
                                searchingControlProveidor_ValueChanged(searchingControlProveidor, null);
                            }
                        }
                        // For Model articles the canvas is emptied again when no color is
                        // selected, which discards any drawing made above from the series image.
                        if (searchingControlColor.SelectedItem == null) {
                            Imatge.Children.Clear();
                        }
                    } else {
                        // Non-Model articles get a default only when the supplier cell is still
                        // DBNull after the single-candidate step. The default series' supplier is
                        // preferred over the PerDefecte supplier, and here _id_Serie and
                        // _id_Proveidor are updated together with the cells, unlike in the Model
                        // branch.
                        if (_lineaDocument["Id_Proveidor"] == DBNull.Value) {
                            var rwSerie = _gestorArticles.DataSet.ArticleProveidorSerie.Where(x => x.RowState != System.Data.DataRowState.Deleted && x.Predeterminat == true);
                            if (rwSerie.Count() > 0) {
                                _lineaDocument["Id_Serie"] = rwSerie.First().Id_Serie;
                                _id_Serie = rwSerie.First().Id_Serie;
                                var rwProveidors = _gestorArticles.DataSet.ArticlesProveidors.Where(x => x.RowState != System.Data.DataRowState.Deleted && x.Id_ArticleProveidor == rwSerie.First().Id_ArticleProveidor);
                                if (rwProveidors.Count() > 0) {
                                    _lineaDocument["Id_Proveidor"] = rwProveidors.First().Id_Proveidor;
                                    _id_Proveidor = rwProveidors.First().Id_Proveidor;
                                    searchingControlProveidor.RowBinding = _lineaDocument;
                                    searchingControlProveidor.ReBinding();
                                    searchingControlProveidor_ValueChanged(searchingControlProveidor, null);
                                }
                            } else {
                                var rw = _gestorArticles.DataSet.ArticlesProveidors.Where(x => x.RowState != System.Data.DataRowState.Deleted && x.PerDefecte == true);
                                if (rw.Count() > 0) {
                                    _lineaDocument["Id_Proveidor"] = rw.First().Id_Proveidor;
                                    _id_Proveidor = rw.First().Id_Proveidor;
                                    searchingControlProveidor.RowBinding = _lineaDocument;
                                    searchingControlProveidor.ReBinding();
                                    searchingControlProveidor_ValueChanged(searchingControlProveidor, null);
                                }
                            }
                        }
                    }
                    // BuscarPreu runs after the supplier, series and color cells have been set or
                    // cleared, on every path where an article is selected.
                    BuscarPreu();
                } else {
                    // With no article, the type follows the measures: height and width give Superficie,
                    // width only gives Metros, and neither gives Directe. Height without width leaves the
                    // type unchanged. The casts expect both cells to hold decimals, never DBNull.
                    if ((decimal)_lineaDocument["Alt"] != 0 && (decimal)_lineaDocument["Ample"] != 0) {
                        CmbTipusCalcul.SelectedValue = (int)Sys.CoreGestor.BLL.Articles.Article.TipoCalculo.Superficie;
                    }
                    // Example: Alt = 0 and Ample = 1200 match only this test, so Metros is chosen;
                    // Alt = 900 and Ample = 2000 match only the first test, giving Superficie.
                    if ((decimal)_lineaDocument["Alt"] == 0 && (decimal)_lineaDocument["Ample"] != 0) {
                        CmbTipusCalcul.SelectedValue = (int)Sys.CoreGestor.BLL.Articles.Article.TipoCalculo.Metros;
                    }
                    if ((decimal)_lineaDocument["Alt"] == 0 && (decimal)_lineaDocument["Ample"] == 0) {
                        CmbTipusCalcul.SelectedValue = (int)Sys.CoreGestor.BLL.Articles.Article.TipoCalculo.Directe;
                    }
                }
            }
        }
    }
}
