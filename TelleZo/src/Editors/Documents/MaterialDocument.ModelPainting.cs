/*
 * Loads a window or image model from the "Imatge" XML of the current document row, fills TxtAmple
 * and TxtAlt from it, and draws it on the Imatge canvas through ModelPainting. LoadModelDocument
 * deserializes the XML into _model and may call BindingModel. BindingModel picks where the
 * dimensions and _imagenModelo come from based on the model type, then calls PaintModel.
 * PaintModel sets one scale for both axes and either draws the model, clears it, or shows a "no
 * image" message. Picking a family resets the article list, the dependent selectors and the row's
 * amounts, and the image buttons replace or remove the model's picture.
 */
#region "Imports"

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using TelleZo.Controls;
using TelleZo.Desing;
using TelleZo.Resources.idiomas;
using Microsoft.Win32;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Colors;
using Sys.CoreGestor.BLL.Families;
using Sys.CoreGestor.BLL.Series;
using Sys.CoreGestor.DAL;
using Sys.CoreGestor.DAL.Colors;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.XMLClasses;

#endregion

namespace TelleZo.Editors.Documents
{
    public partial class MaterialDocument : Window, IDisposable
    {
        #region "Disposing"

        /// <summary>
        /// When disposing is true, releases the gestors and datasets, drops the model references
        /// and detaches the handlers listed below. Once those handlers are detached, the controls
        /// no longer call back into this window.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
                if (disposing)
                {
                    _gestorGrupsColors.Dispose();
                    _dsGrupsColors.Dispose();
                    _gestorColores.Dispose();
                    _dsColors.Dispose();
                    _gestorProveidors.Dispose();
                    _gestorTarifas.Dispose();
                    _gestorTarifasDefecte.Dispose();
                    _gestorSeries.Dispose();
                    _gestorArticles.Dispose();
                    _calculPreuAgent.Dispose();
                    _gestorBaseDocs.Dispose();

                    _model = null;
                    _xmlModel = null;
                    MouseLeftButtonDown -= Window_MouseLeftButtonDown;
                    Loaded -= MaterialDocument_Loaded;
                    searchingControlArticle.ValueChanged -= searchingControlArticle_ValueChanged;
                    searchingControlColor.ValueChanged -= searchingControlColor_ValueChanged;
                    searchingControlProveidor.ValueChanged -= searchingControlProveidor_ValueChanged;
                    searchingControlSerie.ValueChanged -= searchingControlSerie_ValueChanged;
                    CmbTipusCalcul.SelectionChanged -= CmbTipusCalcul_SelectionChanged;
                    TxtAmple.KeyDown -= TxtAmple_KeyDown;
                    TxtAmple.LostFocus -= TxtAmple_LostFocus;
                    TxtAlt.KeyDown -= TxtAlt_KeyDown;
                    TxtAlt.LostFocus -= TxtAlt_LostFocus;
                    TxtQuantitat.KeyDown -= TxtQuantitat_KeyDown;
                    TxtPreu.KeyDown -= TxtPreu_KeyDown;
                    BtAcceptar.Click -= BtAcceptar_Click;
                    BtCancelar.Click -= BtCancelar_Click;
                }

            // Set even when disposing is false, so every later call skips the whole block.
            disposed = true;
        }

        #endregion

        #region "Painting"

        /// <summary>
        /// Rebuilds _model from scratch on each call, so a row with no "Imatge" value leaves _model
        /// null. If the XML fails to parse or deserialize, the exception is swallowed and _model
        /// also stays null. When bindModel is true, BindingModel paints the model itself, and the
        /// check below paints it again if an article is selected.
        /// </summary>
        private void LoadModelDocument(bool bindModel)
        {
            _model = null;
            if ((_lineaDocument != null) && (!_lineaDocument.IsNull("Imatge")))
                try
                {
                    var xml = new System.Xml.XmlDocument();
                    xml.LoadXml(_lineaDocument["Imatge"].ToString());
                    _model = (Modelo) XMLSerialization.DeSerializateClassFromXml(typeof (Modelo), xml.DocumentElement);
                }
                catch
                {
                }

            // When bindModel is false, the text boxes keep their current values and only the
            // drawing is refreshed.
            if (bindModel) BindingModel();
            if (_model != null)
                if (searchingControlArticle.SelectedItem != null)
                    PaintModel();
        }

        /// <summary>
        /// Copies the model's dimensions, or the row's stored Ample/Alt, into the text boxes. Then
        /// it picks the model's picture according to TipoModelo and always ends by repainting. It
        /// does nothing when _model is null.
        /// </summary>
        private void BindingModel()
        {
            if (_model != null)
            {
                var tipusApertura = (int) _model.TipoApertura;
                // A stored Ample that is non-empty and non-zero takes priority over the model, and
                // it is written only when it differs from the box. For example, a row Ample of
                // 1200 with the box already at 1200 causes no write, while a row Ample of 0 sets
                // the box to Dimensiones.X.
                if ((_lineaDocument != null) && (!Functions.IsEmptyOrNull(_lineaDocument["Ample"])) &&
                    (Convert.ToDecimal(_lineaDocument["Ample"]) != 0))
                {
                    if (!(Convert.ToDouble(TxtAmple.Value) == Convert.ToDouble(_lineaDocument["Ample"])))
                        TxtAmple.Value = _lineaDocument["Ample"];
                }
                else
                {
                    TxtAmple.Value = _model.Dimensiones.X;
                }

                // Same rule as for Ample, applied to Alt and Dimensiones.Y.
                if ((_lineaDocument != null) && (!Functions.IsEmptyOrNull(_lineaDocument["Alt"])) &&
                    (Convert.ToDecimal(_lineaDocument["Alt"]) != 0))
                {
                    if (!(Convert.ToDouble(TxtAlt.Value) == Convert.ToDouble(_lineaDocument["Alt"])))
                        TxtAlt.Value = _lineaDocument["Alt"];
                }
                else
                {
                    TxtAlt.Value = _model.Dimensiones.Y;
                }

                // Corredera, Ventana and Mallorquina models that have no Imagen polygon are
                // treated as drawn from polygons rather than from a picture.
                var _isNullImatge = false;
                if ((_model.TipoModelo.Equals(TipoModelo.Corredera) ||
                     _model.TipoModelo.Equals(TipoModelo.Ventana)) ||
                    _model.TipoModelo.Equals(TipoModelo.Mallorquina))
                    if (!_model.ContainsTipo(TipoPoligono.Imagen))
                        _isNullImatge = true;

                if (_isNullImatge)
                {
                    // Any top shutter depth is subtracted from the height, which overrides the row
                    // values set above. For example, Dimensiones.Y 1500 with a Persiana depth of
                    // 200 gives TxtAlt 1300.
                    double profunditatPersiana = 0;
                    if (_model.ContainsTipo(TipoPoligono.Persiana))
                        profunditatPersiana =
                            _model.getByTipoAndPosicion(TipoPoligono.Persiana, TipoPosition.Superior).Profundidad;

                    // _IsLoading is raised only around these two writes.
                    // selectorFamilia_ValueChanged checks the same flag before clearing
                    // selections.
                    _IsLoading = true;
                    TxtAmple.Value = _model.Dimensiones.X;
                    TxtAlt.Value = _model.Dimensiones.Y - profunditatPersiana;
                    _IsLoading = false;

                    if (_model.ContainsTipo(TipoPoligono.Tapajunta))
                    {
                        Poligono poligonoT1 = _model.getByTipoAndPosicion(TipoPoligono.Tapajunta, TipoPosition.Superior);
                        Poligono poligonoT2 = _model.getByTipoAndPosicion(TipoPoligono.Tapajunta, TipoPosition.Inferior);
                        Poligono poligonoT3 = _model.getByTipoAndPosicion(TipoPoligono.Tapajunta, TipoPosition.Derecha);
                        Poligono poligonoT4 = _model.getByTipoAndPosicion(TipoPoligono.Tapajunta, TipoPosition.Izquierda);
                    }

                    if (_model.ContainsTipo(TipoPoligono.TapajuntaExt))
                    {
                        Poligono poligonoTE1 = _model.getByTipoAndPosicion(TipoPoligono.TapajuntaExt, TipoPosition.Superior);
                        Poligono poligonoTE2 = _model.getByTipoAndPosicion(TipoPoligono.TapajuntaExt, TipoPosition.Inferior);
                        Poligono poligonoTE3 = _model.getByTipoAndPosicion(TipoPoligono.TapajuntaExt, TipoPosition.Derecha);
                        Poligono poligonoTE4 = _model.getByTipoAndPosicion(TipoPoligono.TapajuntaExt, TipoPosition.Izquierda);
                    }

                    if (_model.ContainsTipo(TipoPoligono.Marco))
                    {
                        Poligono poligonoM1 = _model.getByTipoAndPosicion(TipoPoligono.Marco, TipoPosition.Superior);
                        Poligono poligonoM2 = _model.getByTipoAndPosicion(TipoPoligono.Marco, TipoPosition.Inferior);
                        Poligono poligonoM3 = _model.getByTipoAndPosicion(TipoPoligono.Marco, TipoPosition.Derecha);
                        Poligono poligonoM4 = _model.getByTipoAndPosicion(TipoPoligono.Marco, TipoPosition.Izquierda);
                    }

                    if (_model.ContainsTipo(TipoPoligono.Persiana))
                    {
                        Poligono poligonoPS = _model.getByTipoAndPosicion(TipoPoligono.Persiana, TipoPosition.Superior);
                    }

                    if ((_model.NumeroHojas > 0) && _model.ContainsTipo(TipoPoligono.Hoja))
                    {
                        Poligono poligonoH1 = _model.getByTipoAndPosicion(TipoPoligono.Hoja, TipoPosition.Superior);
                        Poligono poligonoH2 = _model.getByTipoAndPosicion(TipoPoligono.Hoja, TipoPosition.Inferior);
                        Poligono poligonoH3 = _model.getByTipoAndPosicion(TipoPoligono.Hoja, TipoPosition.Izquierda);
                        Poligono poligonoH4 = _model.getByTipoAndPosicion(TipoPoligono.Hoja, TipoPosition.Derecha);
                    }

                    // Polygon-drawn frame models are marked as having no glass.
                    _model.HasVidre = false;
                }
                else if (_model.TipoModelo.Equals(TipoModelo.Vidre))
                {
                    // For glass models, the boxes first take the model's dimensions. If the
                    // interior glass polygon carries a picture, that picture becomes _imagenModelo
                    // and its pixel size fills in for any zero dimension. For example, X = 0 with
                    // a 640-pixel-wide picture gives TxtAmple 640.
                    if (_model.ContainsTipo(TipoPoligono.Vidrio))
                    {
                        Poligono poligonoVI = _model.getByTipoAndPosicion(TipoPoligono.Vidrio, TipoPosition.Interior);


                        TxtAmple.Value = _model.Dimensiones.X;
                        TxtAlt.Value = _model.Dimensiones.Y;
                        if (poligonoVI.Imagen != null)
                        {
                            _imagenModelo = poligonoVI.Imagen;
                            if (_model.Dimensiones.X != 0)
                                TxtAmple.Value = _model.Dimensiones.X;
                            else
                                TxtAmple.Value = _imagenModelo.Width;

                            if (_model.Dimensiones.Y != 0)
                                TxtAlt.Value = _model.Dimensiones.Y;
                            else
                                TxtAlt.Value = _imagenModelo.Height;
                        }
                    }
                }
                else if ((_model.TipoModelo.Equals(TipoModelo.Persiana) && (!_model.ContainsTipo(TipoPoligono.Imagen))))
                {
                    // Shutter models without an Imagen polygon follow the same pattern as glass,
                    // using the interior RejillaPersiana polygon's picture.
                    if (_model.ContainsTipo(TipoPoligono.RejillaPersiana))
                    {
                        Poligono poligonoRP = _model.getByTipoAndPosicion(TipoPoligono.RejillaPersiana,
                            TipoPosition.Interior);

                        TxtAmple.Value = _model.Dimensiones.X;
                        TxtAlt.Value = _model.Dimensiones.Y;
                        if (poligonoRP.Imagen != null)
                        {
                            _imagenModelo = poligonoRP.Imagen;
                            if (_model.Dimensiones.X != 0)
                                TxtAmple.Value = _model.Dimensiones.X;
                            else
                                TxtAmple.Value = _imagenModelo.Width;

                            if (_model.Dimensiones.Y != 0)
                                TxtAlt.Value = _model.Dimensiones.Y;
                            else
                                TxtAlt.Value = _imagenModelo.Height;
                        }
                    }
                }
                else if (_model.TipoModelo.Equals(TipoModelo.Mosquitera) || _model.TipoModelo.Equals(TipoModelo.Imagen))
                {
                    // For Mosquitera and Imagen models, only non-zero model dimensions are
                    // written. A zero leaves the value set earlier from the row.
                    if (_model.ContainsTipo(TipoPoligono.Imagen))
                    {
                        Poligono poligonoI = _model.getByTipoAndPosicion(TipoPoligono.Imagen, TipoPosition.Interior);
                        if (poligonoI.Imagen != null)
                        {
                            _imagenModelo = poligonoI.Imagen;
                            if (_model.Dimensiones.X != 0)
                                TxtAmple.Value = _model.Dimensiones.X;
                            if (_model.Dimensiones.Y != 0)
                                TxtAlt.Value = _model.Dimensiones.Y;
                        }
                    }
                }
                else if (_model.ContainsTipo(TipoPoligono.Imagen))
                {
                    // Any other model type that has an Imagen polygon only picks up its picture,
                    // and the boxes keep their values.
                    var poligonoI = _model.getByTipoAndPosicion(TipoPoligono.Imagen, TipoPosition.Interior);
                    if (poligonoI.Imagen != null)
                        _imagenModelo = poligonoI.Imagen;
                }

                // Repaints after every binding path so the canvas matches the values just set.
                PaintModel();
            }
        }

        /// <summary>
        /// Draws _model on the Imatge canvas at a uniform scale. Passing amagarImatge as true
        /// clears the drawing instead of painting it.
        /// </summary>
        private void PaintModel(bool amagarImatge = false)
        {
            // A null model, or one flagged ImatgeNull, falls through to the text message at the
            // end.
            if ((_model != null) && (!_model.ImatgeNull))
            {
                double escalaX = 1;
                double escalaY = 1;

                // The extents default to the model's dimensions and switch to DimensionesImagen in
                // three cases: the model has an Imagen polygon, an article's interior glass has a
                // picture, or a document line has _imagenModelo set.
                double profunditat = _model.Dimensiones.X;
                double altura = _model.Dimensiones.Y;

                if (_model.ContainsTipo(TipoPoligono.Imagen))
                {
                    profunditat = _model.DimensionesImagen.X;
                    altura = _model.DimensionesImagen.Y;
                }

                if (_IsArticle)
                    if (_model.ContainsTipo(TipoPoligono.Vidrio))
                    {
                        var poligonoVI = _model.getByTipoAndPosicion(TipoPoligono.Vidrio, TipoPosition.Interior);
                        if (poligonoVI.Imagen != null)
                        {
                            profunditat = _model.DimensionesImagen.X;
                            altura = _model.DimensionesImagen.Y;
                        }
                    }
                if (!_IsArticle)
                    if (_imagenModelo != null)
                    {
                        profunditat = _model.DimensionesImagen.X;
                        altura = _model.DimensionesImagen.Y;
                    }

                // The larger extent decides the scale, and both axes share it so the drawing is
                // not distorted. For example, height 2000 and width 1000 on a 400-high canvas give
                // a scale of 5. Width 3000 and height 1000 on a 600-wide canvas also give 5.
                if (altura > profunditat)
                {
                    escalaY = altura / Imatge.Height;
                    escalaX = escalaY;
                }
                else
                {
                    escalaX = profunditat / Imatge.Width;
                    escalaY = escalaX;
                }

                // The scale is stored on the model, which is handed to ModelPainting below.
                _model.ScalaX = escalaX;
                _model.ScalaY = escalaY;

                // esborrarDescripcio runs on every paint. Whichever branch it selects, drawing
                // needs both extents to be non-zero.
                var _pintarModel = true;
                if (!esborrarDescripcio())
                    try
                    {
                        _pintarModel = (altura != 0) && (profunditat != 0);
                    }
                    catch (Exception)
                    {
                        _pintarModel = false;
                    }
                else
                    _pintarModel = (altura != 0) && (profunditat != 0);

                // The hide request wins over valid extents.
                if (amagarImatge)
                    _pintarModel = false;
                if (_pintarModel)
                {
                    // ModelPainting gets the canvas by reference. PaintModel draws the model,
                    // while ClearModel in the other branch empties the canvas.
                    var PPModel = new ModelPainting(ref Imatge, _model);
                    PPModel.PaintModel();
                }
                else
                {
                    var PPModel = new ModelPainting(ref Imatge, _model);
                    PPModel.ClearModel();
                }
            }
            else
            {
                // The 150-wide message is centred horizontally at (Imatge.Width - 150) / 2. For
                // example, a 400-wide canvas gives a left offset of 125.
                var _TxtMesages = new TextBlock();
                _TxtMesages.Width = 150;
                _TxtMesages.HorizontalAlignment = HorizontalAlignment.Center;
                _TxtMesages.Text = idiomas.no_hay_imagen_disponible;
                _TxtMesages.Foreground = Brushes.White;
                _TxtMesages.FontSize = 12;
                _TxtMesages.FontWeight = FontWeights.Bold;
                Canvas.SetLeft(_TxtMesages, Imatge.Width/2 - _TxtMesages.Width/2);
                // Clearing first makes the message the canvas's only child.
                Imatge.Children.Clear();
                Imatge.Children.Add(_TxtMesages);
            }
        }

        #endregion
        #region "Events"

        /// <summary>
        /// Reacts to a new family by discarding the model and description and reloading the
        /// articles for that family's children. It disables the dependent selectors and resets the
        /// row's measures and amounts.
        /// </summary>
        private void selectorFamilia_ValueChanged(FamiliesTree sender, EventArgs e)
        {
            var idFamilia = selectorFamilia.SelectedId_Familia.Value;
            _model = null;
            TxtDescripcio.Text = "";

            var childs = Familia.getListFamiliesFills(idFamilia);
            using (var auxArticles = new Article())
            {
                // The price list is loaded only for a positive id. Otherwise auxArticles stays
                // empty, and InitDataArticleModel skips its filtering.
                if (idFamilia > 0)
                    auxArticles.fillLlistatArticlesAmbPreu();

                ImgExAlt.Visibility = Visibility.Hidden;
                ImgExAmple.Visibility = Visibility.Hidden;

                Imatge.Children.Clear();
                InitDataArticleModel(idFamilia, childs, auxArticles, false);

                // The dependent selectors are disabled every time. Their stored ids and texts are
                // cleared only outside loading, so a row being loaded keeps its Id_Proveidor,
                // Id_Serie and Id_Color.
                searchingControlProveidor.IsEnabled = false;
                searchingControlSerie.IsEnabled = false;
                searchingControlColor.IsEnabled = false;

                if (!_IsLoading && (searchingControlProveidor.SelectedItem != null))
                {
                    _lineaDocument["Id_Proveidor"] = DBNull.Value;
                    searchingControlProveidor.SelectedItem = null;
                    searchingControlProveidor.txtNoms.Text = "";
                    searchingControlProveidor.IsEnabled = false;
                }

                if (!_IsLoading && (searchingControlSerie.SelectedItem != null))
                {
                    _lineaDocument["Id_Serie"] = DBNull.Value;
                    searchingControlSerie.SelectedItem = null;
                    searchingControlSerie.txtNoms.Text = "";
                    searchingControlSerie.IsEnabled = false;
                }

                if (!_IsLoading && (searchingControlColor.SelectedItem != null))
                {
                    _lineaDocument["Id_Color"] = DBNull.Value;
                    searchingControlColor.SelectedItem = null;
                    searchingControlColor.txtNoms.Text = "";
                    searchingControlColor.IsEnabled = false;
                }

                // Quantity goes back to 1, and every measure, discount, tax and model amount goes
                // back to 0.
                TxtQuantitat.Value = 1;
                _lineaDocument["Quantitat"] = 1;
                _lineaDocument["Ample"] = 0;
                _lineaDocument["Alt"] = 0;
                _lineaDocument["ImportModelOriginal"] = 0;
                _lineaDocument["ImportModel"] = 0;
                _lineaDocument["Descompte"] = 0;
                _lineaDocument["ImportDescompte"] = 0;
                _lineaDocument["IvaPercentatge"] = 0;
                _lineaDocument["ImportIva"] = 0;
                // The stored image survives while loading so LoadModelDocument can still read it.
                if (!_IsLoading)
                    _lineaDocument["Imatge"] = null;

                // The boxes are zeroed after the row so the visible values match the reset
                // amounts.
                _imagenModelo = null;
                TxtAmple.Value = 0;
                TxtAlt.Value = 0;
            }
        }

        /// <summary>
        /// Narrows the loaded articles to those whose Id_Familia is in childs, then binds the
        /// article search to the document line. For a non-positive IdFamilia it only rebinds the
        /// family selector.
        /// </summary>
        private void InitDataArticleModel(long IdFamilia, List<long> childs, Article auxArticles, bool showFamily)
        {
            if (IdFamilia > 0)
            {
                if (auxArticles.DataSet.Articles.Count > 0)
                {
                    var TotDataTree =
                        (from row in auxArticles.DataSet.Articles.Cast<DSFamiliesArticles.ArticlesRow>()
                            where ((row.RowState != DataRowState.Deleted) &&
                                   ((IdFamilia == 0) || childs.Contains(row.Id_Familia)))
                            select row).ToArray();


                    // The rows are copied only when at least one matches, because CopyToDataTable
                    // throws on an empty sequence. With no match, the dataset is simply emptied.
                    if (TotDataTree.Length > 0)
                    {
                        var auxDt = (from row in auxArticles.DataSet.Articles.Cast<DSFamiliesArticles.ArticlesRow>()
                            where ((row.RowState != DataRowState.Deleted) &&
                                   ((IdFamilia == 0) || childs.Contains(row.Id_Familia)))
                            select row).CopyToDataTable();
                        // The dataset is cleared before the merge so that only the filtered rows
                        // remain as the search's browse source.
                        auxArticles.DataSet.Clear();
                        auxArticles.DataSet.Articles.Merge(auxDt);
                    }
                    else
                    {
                        auxArticles.DataSet.Clear();
                    }

                    // Article search is bound and enabled only for a document line. In article
                    // mode, or without a line, it stays disabled.
                    if ((_lineaDocument != null) && (!_IsArticle))
                    {
                        selectorFamilia.IdBindingName = "Id_Familia";
                        selectorFamilia.RowBinding = _gestorArticles.FilaArticle;
                        searchingControlArticle.BrowseDataSet = auxArticles.DataSet;
                        searchingControlArticle.RowBinding = _lineaDocument;

                        searchingControlArticle.ReBinding();
                        searchingControlArticle.IsEnabled = true;
                    }
                    else
                    {
                        searchingControlArticle.IsEnabled = false;
                    }
                }
                else
                {
                    // When no articles were loaded at all, the family, article, supplier, series
                    // and colour selectors are disabled, along with the measure, location and
                    // quantity inputs.
                    selectorFamilia.IsEnabled = false;
                    searchingControlArticle.IsEnabled = false;
                    searchingControlProveidor.IsEnabled = false;
                    searchingControlSerie.IsEnabled = false;
                    searchingControlColor.IsEnabled = false;
                    TxtAmple.IsEnabled = false;
                    TxtAlt.IsEnabled = false;
                    TxtUbicacio.IsEnabled = false;
                    TxtQuantitat.IsEnabled = false;
                }
            }

            // Runs on every path, including a non-positive IdFamilia, so the tree reflects the
            // showFamily choice.
            selectorFamilia.ReBindingControl(showFamily);
        }

        /// <summary>
        /// Lets the user pick a jpg or png, which is resized through CreateResizedImage with 500
        /// and 500 and re-encoded into _imagenModelo. It then creates the model, records the
        /// picture's size and repaints.
        /// </summary>
        private void btnLoadImage_Click(object sender, RoutedEventArgs e)
        {
            var openDialog = new OpenFileDialog();
            openDialog.Multiselect = false;
            openDialog.DefaultExt = ".jpg";
            openDialog.Filter = "Arxivos de imagen (*.jpg;*.png)|*.jpg;*.png";

            var showFile = openDialog.ShowDialog();
            // ShowDialog returns a nullable bool, and only a true result continues. Cancelling
            // leaves the model and canvas unchanged.
            if ((showFile != null) && showFile.GetValueOrDefault())
            {
                ImageSource ImgLogo = ImageFunctions.CreateResizedImage(openDialog.FileName, 500, 500);
                _imagenModelo = System.Drawing.Image.FromStream(ImageFunctions.GetEncodedImage(ImgLogo, openDialog.FileName));
                CreateModel();
                if (_imagenModelo != null)
                    _model.ImatgeNull = false;
                // PaintModel reads DimensionesImagen for the scale, so the resized size rather
                // than the file's size drives the drawing.
                _model.DimensionesImagen.X = ImgLogo.Width;
                _model.DimensionesImagen.Y = ImgLogo.Height;
                PaintModel();
            }
        }

        /// <summary>
        /// Removes the picture from _imagenModelo and from the model's glass or Imagen polygon,
        /// marks the model ImatgeNull, and shows the same message PaintModel uses when there is no
        /// image.
        /// </summary>
        private void btnDeleteImage_Click(object sender, RoutedEventArgs e)
        {
            _imagenModelo = null;
            if (_model != null)
                _model.ImatgeNull = true;

            if ((_model != null) && _model.TipoModelo.Equals(TipoModelo.Vidre))
            {
                var poligonoVI = _model.getByTipoAndPosicion(TipoPoligono.Vidrio, TipoPosition.Interior);
                // Clearing the polygon's picture stops BindingModel from picking it up again on
                // the next bind.
                poligonoVI.Imagen = null;
            }

            if ((_model != null) && _model.ContainsTipo(TipoPoligono.Imagen))
            {
                var poligonoI = _model.getByTipoAndPosicion(TipoPoligono.Imagen, TipoPosition.Interior);
                poligonoI.Imagen = null;
            }

            // The canvas is cleared again just before the message is added, so the message ends up
            // as its only child.
            Imatge.Children.Clear();
            var _TxtMesages = new TextBlock();
            _TxtMesages.Width = 150;
            _TxtMesages.HorizontalAlignment = HorizontalAlignment.Center;
            _TxtMesages.Text = idiomas.no_hay_imagen_disponible;
            _TxtMesages.Foreground = Brushes.White;
            _TxtMesages.FontSize = 12;
            _TxtMesages.FontWeight = FontWeights.Bold;
            Canvas.SetLeft(_TxtMesages, Imatge.Width/2 - _TxtMesages.Width/2);
            Imatge.Children.Clear();
            Imatge.Children.Add(_TxtMesages);
        }

        #endregion
    }
}
