/*
 * Handles a change of series in the assistant window and rebuilds the colour choices and drawing
 * that depend on it, along two paths chosen by _IsArticleComplex. Both paths keep the last
 * accepted series in _idSeriaAnt and _nomSerieAnt, so that a change the user cancels can be put
 * back and the next change can be compared against it. For a valid series, the code loads the data
 * set of the supplier in _idProveidorAnt and the price data of the current article. It joins these
 * to find the colours that series and supplier allow, and binds that list to the colour search
 * control. The simple path can also preselect a default colour and paint the series or article
 * drawing. Both paths then reset prices on the first item of _modelsItems and rebind RadGridModel.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using TelleZo.Desing;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Series;
using Sys.CoreGestor.DAL.Colors;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.DAL.Series;
using Sys.CoreGestor.XMLClasses;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using TelleZo.Controls;
using System.Data.SqlTypes;
using Telerik.Windows.Data;
using System.Drawing.Imaging;
using System.Windows.Interop;
using System.Xml;
using System.Windows.Threading;
using System.Security.Cryptography.X509Certificates;

namespace TelleZo
{
    public partial class Assistent : Window
    {
        /// <summary>
        /// Runs whenever the series search control reports a new value, including a cleared one. It
        /// reads and writes shared window state: _lineaDocument or _rowArticleComplex,
        /// _modelsItems, _model and the colour control, so the order of the steps below matters.
        /// </summary>
        private void searchingControlSerie_ValueChanged(Controls.SearchingControl sender, EventArgs e)
        {
            //--------------------------------------------
            // No es article complex
            //--------------------------------------------
            if (!_IsArticleComplex)
            {
                // A series change discards the previous drawing, description and stored image
                // first, so nothing from the old series stays on screen or on the document line if
                // the code later returns early.
                Imatge.Children.Clear();
                LbDescripcioFinestra.Text = "";
                _lineaDocument["Imatge"] = null;

                // Colours depend on the series, so any chosen colour is cleared on the document
                // line and in the control. This is done only when a colour was selected.
                if (searchingControlColor.SelectedItem != null)
                {
                    _lineaDocument["Id_Color"] = DBNull.Value;
                    searchingControlColor.SelectedItem = null;
                }

                // An empty or null selection skips all lookups and goes to the branch that just
                // blanks the colour control.
                if (!Functions.IsEmptyOrNull(searchingControlSerie.SelectedItem))
                {
                    // The user is asked to confirm only when there is a previous series
                    // (_idSeriaAnt > 0), it differs from the new one, and getCountsOfMateriales
                    // reports materials. A first selection, or choosing the same series again,
                    // goes straight on.
                    if (_idSeriaAnt > 0 && _idSeriaAnt != (int)searchingControlSerie.SelectedItem)
                    {
                        if (this.getCountsOfMateriales() > 0)
                        {
                            // No is the default button. Yes does no work in this branch, so the
                            // code carries on with the new series.
                            if (System.Windows.MessageBox.Show("Al cambiar la serie se eliminarán los materiales seleccionados previamente.\n¿Desea continuar?", "Atención",
                            MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No) == MessageBoxResult.Yes)
                            {
                            }
                            else
                            {
                                // On No, the old id and name go back into the control and the
                                // document line, and the method returns before _idSeriaAnt
                                // changes. The next change is therefore still compared with the
                                // old series.
                                searchingControlSerie.SelectedItem = _idSeriaAnt;
                                searchingControlSerie.txtNoms.Text = _nomSerieAnt;
                                _lineaDocument["Id_Serie"] = _idSeriaAnt;
                                return;
                            }
                        }
                    }
                    // The new series is stored before the queries, because the Taula query and the
                    // ArticleProveidorSerie lookup below filter on _idSeriaAnt.
                    _idSeriaAnt = (int)searchingControlSerie.SelectedItem;
                    _nomSerieAnt = searchingControlSerie.txtNoms.Text;

                    // The auxiliary series data is filled for the new series. The colour helper is
                    // disposed because the colour was cleared above.
                    gestorAuxSeries.fillSerie(_idSeriaAnt);
                    gestorAuxColores.Dispose();

                    //Codigo nuevo
                    DSEntitats dt = new DSEntitats();
                    // The supplier data set supplies the RelacioGrupColorProveidorColor and
                    // ProveidorsGrupsColors tables used in every colour join below.
                    dt = gestorProveidors.getProveidor(_idProveidorAnt);
                    DSColors.ColorsRow[] rowsProv;
                    // rgcs holds the supplier's colour relations that are not deleted and are
                    // marked PerDefecte.
                    DSEntitats.RelacioGrupColorProveidorColorRow[] rgcs = dt.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>().Where(rgcp => rgcp.RowState != DataRowState.Deleted && rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == _idProveidorAnt && rgcp.PerDefecte).ToArray();

                    // With no default relation, rgcs falls back to all of the supplier's
                    // relations. None of these is PerDefecte, because the first query found none,
                    // so the PerDefecte check below then takes its else branch.
                    if (rgcs.Count() == 0)
                    {
                        rgcs = dt.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>().Where(rgcp => rgcp.RowState != DataRowState.Deleted && rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == _idProveidorAnt).ToArray();
                    }

                    // art loads price data for the current article: Taules for the Taula
                    // calculation type and ArticlesTarifes for the others. It is disposed near the
                    // end of this branch.
                    Article art = new Article();
                    art.fillPreus(gestorArticles.FilaArticle.Id_Article);
                    // Calculation type Taula prices by table per supplier, series and article, so
                    // colours come from Taules; any other type reads ArticlesTarifes, filtered by
                    // series or by rows without a series.
                    if (gestorArticles.FilaArticle.Id_TipusCalcul == (int)Article.TipoCalculo.Taula)
                    {
                        //Busquem quins colors hi ha que pertanyin a un grup de color d'aquest proveidor
                        var queryResultProv = from col in gestorColores.DataSet.Colors.Cast<DSColors.ColorsRow>()
                                              join rgcp in dt.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>() on col.Id_Color equals rgcp.Id_Color
                                              join pgc in dt.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>() on rgcp.Id_ProveidorsGrupsColors equals pgc.Id_ProveidorsGrupsColors
                                              join t in art.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>() on pgc.Id_GrupColors equals t.Id_GrupColors
                                              where (col.RowState != DataRowState.Deleted && t.Id_Proveidor == _idProveidorAnt
                                              && t.Id_Serie == _idSeriaAnt && t.Id_Article == gestorArticles.FilaArticle.Id_Article)
                                              select col;
                        // rowsProv holds every colour that belongs to one of the supplier's colour
                        // groups and has a price table row for this supplier, series and article.
                        // The join yields one entry per matching relation and table row, so a
                        // colour can appear more than once.
                        rowsProv = queryResultProv.ToArray();

                        //Busquem tots els colors disponibles per aquesta serie
                        if (searchingControlSerie.txtNoms.Text != string.Empty)
                        {

                            // A supplier default relation exists, so its colour and colour group
                            // become the line's colour and _idGrupColors, even before the colour
                            // is checked against rowsProv.
                            if (rgcs.FirstOrDefault(x => x.PerDefecte) != null)
                            {
                                _lineaDocument["Id_Color"] = rgcs.First(x => x.PerDefecte).Id_Color;
                                _idGrupColors = rgcs.First(x => x.PerDefecte).ProveidorsGrupsColorsRow.Id_GrupColors;

                                //comprobamos que el grupo al que pertanece, contiene ese color
                                if (rowsProv.FirstOrDefault(x => x.Id_Color == (int)_lineaDocument["Id_Color"]) != null)
                                {
                                    // The default colour is among the allowed colours, so it is
                                    // shown as selected, with its name taken from the matching
                                    // colour row.
                                    searchingControlColor.SelectedItem = _lineaDocument["Id_Color"];
                                    searchingControlColor.txtNoms.Text = rowsProv.First(x => x.Id_Color == (int)_lineaDocument["Id_Color"]).Nom;
                                }
                                else
                                {
                                    //si solo hay un color en el grupo pues sera ese el color por predeterminado
                                    //en caso contrario no preseleccionamos ninguno
                                    if (rowsProv.Count() == 1)
                                    {
                                        // The default colour is not allowed but exactly one colour
                                        // is, so that one replaces it. With zero or several
                                        // allowed colours, Id_Color keeps the default set above
                                        // and the control shows no selection.
                                        _lineaDocument["Id_Color"] = rowsProv[0].Id_Color;
                                        searchingControlColor.SelectedItem = _lineaDocument["Id_Color"];
                                        searchingControlColor.txtNoms.Text = rowsProv[0].Nom;
                                    }
                                }
                                // The auxiliary colour data is filled for whichever id Id_Color
                                // now holds, and the description is refreshed to include it.
                                gestorAuxColores.fillColor((int)_lineaDocument["Id_Color"]);
                                ActualizarDescripcionDetallada();
                            }
                            else
                            {
                                // No default relation: colour name, colour group and colour id are
                                // all emptied, leaving the choice to the user.
                                searchingControlColor.txtNoms.Text = string.Empty;
                                _idGrupColors = null;
                                _lineaDocument["Id_Color"] = DBNull.Value;
                            }
                        }
                        else
                        {
                            // The series has no name text, so the colour is emptied in the same
                            // way.
                            searchingControlColor.txtNoms.Text = string.Empty;
                            _idGrupColors = null;
                            _lineaDocument["Id_Color"] = DBNull.Value;
                        }
                    }
                    else
                    {
                        // For calculation types other than Taula, allowed colours come from
                        // ArticlesTarifes rows of this supplier whose series equals the selected
                        // one.
                        if (searchingControlSerie.SelectedItem != null)
                        {
                            //Busquem els colors dins de la taula d'articles preus per serie
                            var queryResultProv = from col in gestorColores.DataSet.Colors.Cast<DSColors.ColorsRow>()
                                                  join rgcp in dt.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>() on col.Id_Color equals rgcp.Id_Color
                                                  join pgc in dt.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>() on rgcp.Id_ProveidorsGrupsColors equals pgc.Id_ProveidorsGrupsColors
                                                  join at in art.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>() on pgc.Id_GrupColors equals at.Id_GrupColors
                                                  where col.RowState != DataRowState.Deleted && at.Id_Proveidor == _idProveidorAnt
                                                  && !at.IsId_SerieNull() && at.Id_Serie == (int)searchingControlSerie.SelectedItem
                                                  select col;
                            rowsProv = queryResultProv.ToArray();
                        }
                        else
                        {
                            // This query takes tariff rows that have no series, so every colour
                            // group priced for the supplier without a series is offered.
                            var queryResultProv = from col in gestorColores.DataSet.Colors.Cast<DSColors.ColorsRow>()
                                                  join rgcp in dt.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>() on col.Id_Color equals rgcp.Id_Color
                                                  join pgc in dt.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>() on rgcp.Id_ProveidorsGrupsColors equals pgc.Id_ProveidorsGrupsColors
                                                  join at in art.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>() on pgc.Id_GrupColors equals at.Id_GrupColors
                                                  where col.RowState != DataRowState.Deleted && at.Id_Proveidor == _idProveidorAnt
                                                  && at.IsId_SerieNull()
                                                  select col;
                            rowsProv = queryResultProv.ToArray();
                        }
                        // This path never preselects a colour; the id, group and name are always
                        // emptied.
                        searchingControlColor.txtNoms.Text = string.Empty;
                        _idGrupColors = null;
                        _lineaDocument["Id_Color"] = DBNull.Value;
                    }

                    // rowSerie is the article's ArticleProveidorSerie row for this supplier and
                    // series, looked up after the colour control is bound.
                    Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.ArticleProveidorSerieRow rowSerie;
                    using (DSColors ds = new DSColors())
                    {
                        // A new DSColors gets the allowed colour rows and becomes the browse
                        // source of the colour control. It is disposed when the using block ends.
                        ds.Merge(rowsProv);

                        searchingControlColor.RowBinding = _lineaDocument;
                        searchingControlColor.BrowseDataSet = ds;
                        searchingControlColor.ReBinding();
                        // The colour control is disabled when no colour is allowed, so no colour
                        // can be picked for this series.
                        searchingControlColor.IsEnabled = rowsProv.Length == 0 ? false : true;
                    }
                    // The displayed model price is reset to the currency format of the field zero
                    // until a colour and price are set again.
                    TextModel.Text = zero.ToString("c");

                    // Only rows that are not deleted on both sides count. First throws when no row
                    // matches, so the chosen series must be linked to the article for
                    // _idProveidorAnt.
                    rowSerie = (from serie in gestorArticles.DataSet.ArticleProveidorSerie.Cast<DSFamiliesArticles.ArticleProveidorSerieRow>()
                                join proveedor in gestorArticles.DataSet.ArticlesProveidors.Cast<DSFamiliesArticles.ArticlesProveidorsRow>() on serie.Id_ArticleProveidor equals proveedor.Id_ArticleProveidor
                                where serie.RowState != DataRowState.Deleted && proveedor.RowState != DataRowState.Deleted
                                && proveedor.Id_Proveidor == _idProveidorAnt && serie.Id_Serie == _idSeriaAnt
                                select serie).First();

                    // A drawing stored on the series row takes precedence. Without one, the
                    // article's own drawing is used in the else branch below.
                    if (!rowSerie.IsImatgeNull())
                    {
                        //Si esque es cierto se selecciona el color
                        if (searchingControlColor.SelectedItem != null)
                        {
                            // Drawing happens only when a colour is selected. The series drawing
                            // XML is stored on the document line and deserialized into _model.
                            _lineaDocument["Imatge"] = rowSerie.Imatge;
                            XmlDocument xmlDoc = new XmlDocument();
                            xmlDoc.LoadXml(rowSerie.Imatge);
                            _model = (TelleZo.Desing.Modelo)XMLSerialization.DeSerializateClassFromXml(typeof(TelleZo.Desing.Modelo), xmlDoc.DocumentElement);

                            // A series model with non-zero image dimensions is kept. When the
                            // article has its own drawing, the series model takes that model's X,
                            // Y and Z dimensions, so the size comes from the article.
                            if (_model != null &&
                                _model.DimensionesImagen.X != 0 && _model.DimensionesImagen.Y != 0)
                            {
                                if (!gestorArticles.FilaArticle.IsImatgeNull())
                                {
                                    xmlDoc = new XmlDocument();
                                    xmlDoc.LoadXml(gestorArticles.FilaArticle.Imatge);
                                    TelleZo.Desing.Modelo modeloArticulo = new TelleZo.Desing.Modelo();
                                    modeloArticulo = (TelleZo.Desing.Modelo)XMLSerialization.DeSerializateClassFromXml(typeof(TelleZo.Desing.Modelo), xmlDoc.DocumentElement);
                                    if (modeloArticulo != null)
                                    {
                                        _model.Dimensiones.X = modeloArticulo.Dimensiones.X;
                                        _model.Dimensiones.Y = modeloArticulo.Dimensiones.Y;
                                        _model.Dimensiones.Z = modeloArticulo.Dimensiones.Z;
                                    }
                                }

                                BindingModel();
                            }
                            else
                            {
                                // Otherwise the article's drawing replaces the series drawing on
                                // the document line and in _model. If the article has no drawing,
                                // _model keeps what the series XML gave.
                                if (!gestorArticles.FilaArticle.IsImatgeNull())
                                {
                                    _lineaDocument["Imatge"] = gestorArticles.FilaArticle.Imatge;
                                    xmlDoc = new XmlDocument();
                                    xmlDoc.LoadXml(gestorArticles.FilaArticle.Imatge);
                                    _model = (TelleZo.Desing.Modelo)XMLSerialization.DeSerializateClassFromXml(typeof(TelleZo.Desing.Modelo), xmlDoc.DocumentElement);
                                }
                                if (_model != null)
                                    BindingModel();
                            }

                            // The larger side of the model is fitted to the Imatge canvas with one
                            // scale for both axes. For example, with a model of 300 by 600 and a
                            // canvas 200 high, masY = 600 / 200 = 3 and masX = 3. With a model of
                            // 800 by 400 and a canvas 400 wide, masX = 2 and masY = 2.
                            double masX = 1, masY = 1;
                            double dimensionesArticuloX = _model.Dimensiones.X;
                            double dimensionesArticuloY = _model.Dimensiones.Y;
                            // Models that contain an image polygon are scaled by their image
                            // dimensions instead of their overall dimensions.
                            if (_model.ContainsTipo(TipoPoligono.Imagen))
                            {
                                dimensionesArticuloX = _model.DimensionesImagen.X;
                                dimensionesArticuloY = _model.DimensionesImagen.Y;
                            }
                            if (dimensionesArticuloY > dimensionesArticuloX)
                            {
                                masY = dimensionesArticuloY / Imatge.Height;
                                masX = masY;
                            }
                            else
                            {
                                masX = dimensionesArticuloX / Imatge.Width;
                                masY = masX;
                            }
                            _model.ScalaX = masX;
                            _model.ScalaY = masY;
                            // ModelPainting receives the canvas by reference together with the
                            // scaled model, and PaintModel draws it.
                            ModelPainting mp = new ModelPainting(ref Imatge, _model);
                            //Cargamos el modelo para la visión por defecto.
                            mp.PaintModel();
                        }
                    }
                    else
                    {
                        // No series drawing: when a colour is selected, the article's drawing is
                        // stored on the line and bound.
                        if (searchingControlColor.SelectedItem != null)
                        {
                            if (!gestorArticles.FilaArticle.IsImatgeNull())
                            {
                                _lineaDocument["Imatge"] = gestorArticles.FilaArticle.Imatge;
                                XmlDocument xmlDoc = new XmlDocument();
                                xmlDoc.LoadXml(gestorArticles.FilaArticle.Imatge);
                                _model = (TelleZo.Desing.Modelo)XMLSerialization.DeSerializateClassFromXml(typeof(TelleZo.Desing.Modelo), xmlDoc.DocumentElement);
                            }
                            if (_model != null)
                                BindingModel();
                        }
                    }
                    // Both temporary data sets are released once the colour list has been merged
                    // into its own DSColors.
                    art.Dispose();
                    dt.Dispose();
                }
                else
                {
                    // A cleared series just blanks the colour control. _idSeriaAnt keeps the last
                    // valid series, so the next choice is compared with it.
                    searchingControlColor.SelectedItem = null;
                    searchingControlColor.txtNoms.Text = string.Empty;
                }

                // Only the first model item is updated. Size comes from the height and width
                // inputs, and every price and amount is zeroed so that no figure from the previous
                // series remains.
                if (_modelsItems.Count > 0)
                {
                    // The size values are parsed from their string form; an empty input keeps the
                    // previous size.
                    if (TxtAlt.Value != null) _modelsItems[0].Alt = double.Parse(TxtAlt.Value.ToString());
                    if (TxtAmple.Value != null) _modelsItems[0].Ample = double.Parse(TxtAmple.Value.ToString());
                    //El preu baix s'iguala a zero
                    _modelsItems[0].PreuBaseVenda = 0.00M;
                    //El preu alt s'iguala a zero
                    _modelsItems[0].PreuVenda = 0.00M;

                    //Posem l'import a 0
                    _modelsItems[0].ImportLinea = 0.00M;

                    //Posem l'import a 0
                    _modelsItems[0].ImporteLineaIva = 0.00M;

                    // The as int? cast gives null when no series is selected, so the item then
                    // carries no series.
                    _modelsItems[0].Id_Serie = searchingControlSerie.SelectedItem as int?;
                    _modelsItems[0].NomSerie = searchingControlSerie.txtNoms.Text;
                }

                // Continue is enabled only when a colour ended up selected, as happens with an
                // allowed default or a single allowed colour in the Taula path. Nothing here
                // disables it.
                if (searchingControlColor.SelectedItem != null)
                {
                    BtnContinuar.IsEnabled = true;
                    ActualizarDescripcionDetallada();
                }

                // The grid is rebound so it shows the first item's new series and zeroed prices.
                RadGridModel.Rebind();
            }
            //--------------------------------------------
            // Es article complex
            //--------------------------------------------
            else
            {
                // The complex article path differs from the simple one: a series change rebuilds
                // the items and model, and the colour is never left selected in the control.
                if (!Functions.IsEmptyOrNull(searchingControlSerie.SelectedItem))
                {
                    // The same condition as the simple path decides whether a change from an
                    // earlier series needs attention.
                    if (_idSeriaAnt > 0 && _idSeriaAnt != (int)searchingControlSerie.SelectedItem)
                    {
                        if (this.getCountsOfMateriales() > 0)
                        {
                            if (System.Windows.MessageBox.Show("Al cambiar la serie se eliminarán los materiales seleccionados previamente.\n¿Desea continuar?", "Atención",
                            MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No) == MessageBoxResult.Yes)
                            {

                                // On Yes, the items are reinitialised and the model is recreated
                                // and repainted before the new series is stored.
                                InitItemsElements(false);
                                CreateModel();
                                PaintModel(false);
                            }
                            else
                            {
                                // On No, the previous series goes back into the control and into
                                // _rowArticleComplex instead of the document line, and the method
                                // returns unchanged.
                                searchingControlSerie.SelectedItem = _idSeriaAnt;
                                searchingControlSerie.txtNoms.Text = _nomSerieAnt;
                                _rowArticleComplex.Id_Serie = _idSeriaAnt;
                                return;
                            }
                        }
                        else
                        {
                            // Without selected materials, the items and model are rebuilt at once,
                            // without asking.
                            InitItemsElements(false);
                            CreateModel();
                            PaintModel(false);
                        }
                    }
                    // The new series becomes the reference for the next change, as in the simple
                    // path.
                    _idSeriaAnt = (int)searchingControlSerie.SelectedItem;
                    _nomSerieAnt = searchingControlSerie.txtNoms.Text;

                    gestorAuxSeries.fillSerie(_idSeriaAnt);
                    // Here the description is refreshed right after the series data loads, before
                    // any colour is set.
                    ActualizarDescripcionDetallada();

                    //Codigo nuevo
                    DSEntitats dt = new DSEntitats();
                    // The supplier data set supplies the colour relations and groups for the joins
                    // that follow.
                    dt = gestorProveidors.getProveidor(_idProveidorAnt);
                    DSColors.ColorsRow[] rowsProv;
                    // This path has no fallback when the supplier has no default colour relation;
                    // rgcs is used only for calculation type Taula.
                    DSEntitats.RelacioGrupColorProveidorColorRow[] rgcs = dt.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>().Where(rgcp => rgcp.RowState != DataRowState.Deleted && rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == _idProveidorAnt && rgcp.PerDefecte).ToArray();

                    // The article's price tables decide, by calculation type, which colours are
                    // offered.
                    Article art = new Article();
                    art.fillPreus(gestorArticles.FilaArticle.Id_Article);
                    if (gestorArticles.FilaArticle.Id_TipusCalcul == (int)Article.TipoCalculo.Taula)
                    {
                        //Busquem tots els colors disponibles per aquesta serie
                        var queryResultProv2 = from col in gestorColores.DataSet.Colors.Cast<DSColors.ColorsRow>()
                                              join rgcp in dt.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>() on col.Id_Color equals rgcp.Id_Color
                                              join pgc in dt.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>() on rgcp.Id_ProveidorsGrupsColors equals pgc.Id_ProveidorsGrupsColors
                                              join t in art.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>() on pgc.Id_GrupColors equals t.Id_GrupColors
                                              where col.RowState != DataRowState.Deleted && t.Id_Proveidor == _idProveidorAnt
                                              && t.Id_Serie == _idSeriaAnt && t.Id_Article == gestorArticles.FilaArticle.Id_Article
                                              select col;
                        // rowsProv holds the colours of the supplier's groups that have a price
                        // table row for this supplier, series and article.
                        rowsProv = queryResultProv2.ToArray();

                        if (searchingControlSerie.txtNoms.Text != string.Empty && rgcs.Length > 0)
                        {
                            // When the supplier has no default colour relation the colour is left empty.
                            // Unlike the simple path, the default is not checked against the
                            // allowed colours.
                            _lineaDocument["Id_Color"] = rgcs.First().Id_Color;
                            _idGrupColors = rgcs.First().ProveidorsGrupsColorsRow.Id_GrupColors;
                        }
                        else
                        {
                            // A blank series name or no default relation empties the colour, its
                            // group and its name.
                            searchingControlColor.txtNoms.Text = string.Empty;
                            _idGrupColors = null;
                            _lineaDocument["Id_Color"] = DBNull.Value;
                        }
                    }
                    else
                    {
                        // For other calculation types, colours come from ArticlesTarifes rows with
                        // this supplier and the selected series.
                        if (searchingControlSerie.SelectedItem != null)
                        {
                            //Busquem els colors dins de la taula d'articles preus per serie
                            var queryResultProv2 = from col in gestorColores.DataSet.Colors.Cast<DSColors.ColorsRow>()
                                                   join rgcp in dt.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>() on col.Id_Color equals rgcp.Id_Color
                                                   join pgc in dt.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>() on rgcp.Id_ProveidorsGrupsColors equals pgc.Id_ProveidorsGrupsColors
                                                   join at in art.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>() on pgc.Id_GrupColors equals at.Id_GrupColors
                                                   where col.RowState != DataRowState.Deleted && at.Id_Proveidor == _idProveidorAnt
                                                   && !at.IsId_SerieNull() && at.Id_Serie == (int)searchingControlSerie.SelectedItem
                                                   select col;

                            rowsProv = queryResultProv2.ToArray();
                        }
                        else
                        {
                            // This query takes tariff rows without a series for the supplier.
                            var queryResultProv2 = from col in gestorColores.DataSet.Colors.Cast<DSColors.ColorsRow>()
                                                   join rgcp in dt.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>() on col.Id_Color equals rgcp.Id_Color
                                                   join pgc in dt.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>() on rgcp.Id_ProveidorsGrupsColors equals pgc.Id_ProveidorsGrupsColors
                                                   join at in art.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>() on pgc.Id_GrupColors equals at.Id_GrupColors
                                                   where col.RowState != DataRowState.Deleted && at.Id_Proveidor == _idProveidorAnt
                                                   && at.IsId_SerieNull()
                                                   select col;

                            rowsProv = queryResultProv2.ToArray();
                        }
                        // As in the simple path, this calculation type never preselects a colour.
                        searchingControlColor.txtNoms.Text = string.Empty;
                        _idGrupColors = null;
                        _lineaDocument["Id_Color"] = DBNull.Value;
                    }

                    // This DSColors is not disposed here; it stays as the colour control's browse
                    // source.
                    DSColors ds = new DSColors();

                    ds.Merge(rowsProv);

                    searchingControlColor.RowBinding = _lineaDocument;
                    searchingControlColor.BrowseDataSet = ds;
                    searchingControlColor.ReBinding();
                    // The control is disabled when no colour is allowed for this series.
                    searchingControlColor.IsEnabled = rowsProv.Length == 0 ? false : true;
                    // After rebinding, the control's selection and text are cleared, so no colour
                    // shows as selected whatever Id_Color holds.
                    searchingControlColor.SelectedItem = null;
                    searchingControlColor.txtNoms.Text = string.Empty;

                    //El preu baix s'iguala a zero
                    if (_modelsItems.Count > 0) _modelsItems[0].PreuBaseVenda = 0.00M;
                    //El preu alt s'iguala a zero
                    if (_modelsItems.Count > 0) _modelsItems[0].PreuVenda = 0.00M;
                }
                else
                {
                    // A cleared series blanks the colour control, and _idSeriaAnt keeps the last
                    // valid series.
                    searchingControlColor.SelectedItem = null;
                    searchingControlColor.txtNoms.Text = string.Empty;
                }
                // The series id and name are copied to the first item whether or not a series is
                // selected. The id is null when the selection was cleared.
                if (_modelsItems.Count > 0) _modelsItems[0].Id_Serie = searchingControlSerie.SelectedItem as int?;
                if (_modelsItems.Count > 0) _modelsItems[0].NomSerie = searchingControlSerie.txtNoms.Text;
                RadGridModel.Rebind();//Actualizamos la cesta de compra
            }
        }

    }
}
