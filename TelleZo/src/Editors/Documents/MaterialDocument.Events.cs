/*
 * Edits one material line of a document through this window's event handlers. Accept copies the
 * form into the row in _lineaDocument and commits it, and Cancel discards the edit. The
 * calculation-type combo sets which size fields are shown and fills their defaults. Leaving the
 * width or height field runs ComprovarMides, which caps the sizes, checks them against the
 * provider and series limits and then calls BuscarPreu for a tariff price. That price is kept in
 * preu, shown in TxtPreu and later used by Accept for VAT. The price and quantity handlers keep
 * ImportLinia current, rebuild the description from the article, series and colour, and redraw the
 * model.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Colors;
using Sys.CoreGestor.BLL.Series;
using Sys.CoreGestor.DAL.FamiliesArticles;
using System.Windows.Controls.Primitives;
using System.Windows.Shapes;
using Sys.CoreGestor.DAL.Tarifes;
using TelleZo.Controls;
using Ellipse = System.Windows.Shapes.Ellipse;
using Line = System.Windows.Shapes.Line;
using Path = System.IO.Path;
using Point = System.Windows.Point;
using Rectangle = System.Windows.Shapes.Rectangle;
using Sys.CoreGestor.BLL.Clients;

namespace TelleZo.Editors.Documents
{
    public partial class MaterialDocument : System.Windows.Window, IDisposable
    {
        /// <summary>
        /// Runs only when IsValidForm passes, and otherwise leaves the window open with nothing
        /// written. It copies every field onto the line row, commits it with EndEdit, sets the
        /// result flags and closes.
        /// </summary>
        private void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {
            if (IsValidForm())
            {
                if (_model != null)
                {
                    // The model gets the width and height only from fields that are visible, so a
                    // Metros line, whose height field is hidden, leaves the model's Y as it was.
                    if (TxtAmple.Visibility == Visibility.Visible)
                        _model.Dimensiones.X = double.Parse(TxtAmple.Value.ToString());
                    if (TxtAlt.Visibility == Visibility.Visible)
                        _model.Dimensiones.Y = double.Parse(TxtAlt.Value.ToString());
                }
                // VAT is written only when a tariff lookup has found a price. preu is a field that
                // keeps the last lookup result, so this can come from an earlier lookup in the
                // same session.
                if (preu != null)
                {
                    _lineaDocument["IvaPercentatge"] = preu.PercentatgeIva;
                    // The VAT amount comes from the unit price alone, without the quantity. A
                    // price of 100 and a PercentatgeIva of 0.21 store 21. An empty price counts as 0,
                    // as below.
                    _lineaDocument["ImportIva"] = Convert.ToDecimal(TxtPreu.Value) * preu.PercentatgeIva;
                }

                // An empty quantity is stored as 1.
                if (TxtQuantitat.Value != null)
                    _lineaDocument["Quantitat"] = decimal.Parse(TxtQuantitat.Value.ToString());
                else
                    _lineaDocument["Quantitat"] = 1;

                // The typed description is kept only when it is non-empty and esborrarDescripcio()
                // is false. In every other case an empty string is stored. The same check clears
                // Imatge further down.
                if (TxtDescripcio.Text != "" && !esborrarDescripcio())
                    _lineaDocument["Descripcio"] = TxtDescripcio.Text;
                else
                    _lineaDocument["Descripcio"] = "";
                

                // ImportModel, ImportUnitari, ImportCostOriginal and ImportUnitariOriginal all
                // take the same price from TxtPreu, or 0 when it is empty. The line is written
                // with no discount.
                if (TxtPreu.Value != null)
                {
                    _lineaDocument["ImportModel"] = decimal.Parse(TxtPreu.Value.ToString());
                }
                else
                {
                    _lineaDocument["ImportModel"] = 0;
                }
                if (TxtPreu.Value != null)
                    _lineaDocument["ImportUnitari"] = decimal.Parse(TxtPreu.Value.ToString());
                else
                    _lineaDocument["ImportUnitari"] = 0;
                _lineaDocument["Descompte"] = 0;
                _lineaDocument["ImportDescompte"] = 0;
                // The line total is price times quantity, for example 12.5 × 4 = 50. It is 0 when
                // either field is empty.
                if (TxtPreu.Value != null && TxtQuantitat.Value != null)
                    _lineaDocument["ImportLinia"] = decimal.Parse(TxtPreu.Value.ToString()) * decimal.Parse(TxtQuantitat.Value.ToString());
                else
                    _lineaDocument["ImportLinia"] = 0;

                if (TxtPreu.Value != null)
                    _lineaDocument["ImportCostOriginal"] = decimal.Parse(TxtPreu.Value.ToString());
                else
                    _lineaDocument["ImportCostOriginal"] = 0;

                if (TxtPreu.Value != null)
                    _lineaDocument["ImportUnitariOriginal"] = decimal.Parse(TxtPreu.Value.ToString());
                else
                    _lineaDocument["ImportUnitariOriginal"] = 0;

                // Imatge is left unchanged when there is no XmlModel. Otherwise it holds the
                // model's XML, or DBNull when esborrarDescripcio() is true, so a cleared
                // description also drops the stored drawing.
                if (XmlModel != null)
                {
                    _lineaDocument["Imatge"] = XmlModel.OuterXml;

                    if (esborrarDescripcio())
                        _lineaDocument["Imatge"] = System.DBNull.Value;
                }

                // Ample and Alt are stored whenever they have a value, even when their fields are
                // hidden, so a Metros line stores the Alt of 0 that the combo forces.
                if (TxtAmple.Value != null)
                    _lineaDocument["Ample"] = double.Parse(TxtAmple.Value.ToString());
                if (TxtAlt.Value != null)
                    _lineaDocument["Alt"] = double.Parse(TxtAlt.Value.ToString());

                _lineaDocument["Wizard"] = false;
                
                // The edit is committed before the price comparison below, and that comparison
                // reads its values back from the committed row.
                _lineaDocument.EndEdit();

                // _changedPrice compares the price and quantity just stored on the line with those
                // captured when the line was loaded, so the caller can tell whether totals need
                // recalculating.
                _changedPrice = originalPrice != Convert.ToDouble(_lineaDocument["ImportUnitari"]) || originalQuantity != Convert.ToDecimal(_lineaDocument["Quantitat"]);

                // Both result flags are set before Close, so they already hold their final values
                // while the window closes.
                _goodClosed = true;
                this.Close();
            }
        }

        /// <summary>
        /// Discards the pending edit of the line. This includes the ImportLinia, Ample and Alt
        /// values that the field handlers write while the form is open.
        /// </summary>
        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {
            _lineaDocument.CancelEdit();
            _goodClosed = false;
            // TxtPreu_LostFocus may already have set _changedPrice to true, so a cancel resets it
            // explicitly.
            _changedPrice = false;

            this.Close();
        }

        //TIPUS DE CALCUL
        private void CmbTipusCalcul_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // When nothing is selected, or the calculation type is not one of the four listed, the
            // form is left as it is. Each case fills an empty quantity with 1. Sizes defaulted to
            // 0 count as absent in BuscarPreu, so a Superficie line with width 0 gets no price
            // until a real width is entered.
            if (CmbTipusCalcul.SelectedItem != null)
            {
                switch (((TipoCalculoItem)CmbTipusCalcul.SelectedItem).Id_TipusCalcul)
                {
                    case (int)Article.TipoCalculo.Directe:
                        if (TxtQuantitat.Value == null)
                            TxtQuantitat.Value = 1;
                        LbCantidad.Visibility = Visibility.Visible;
                        TxtQuantitat.Visibility = Visibility.Visible;

                        // For calculation type Directe, width and height are shown only for material
                        // type Panel articles, and only once the article is loaded.
                        if (_gestorArticles.Loaded && _gestorArticles.FilaArticle.Id_TipusMaterial == (int)Article.TipusMaterial.Panel)
                        {
                            LbLargo.Visibility = Visibility.Visible;
                            TxtAmple.Visibility = Visibility.Visible;
                            LbAlto.Visibility = Visibility.Visible;
                            TxtAlt.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            LbLargo.Visibility = Visibility.Collapsed;
                            TxtAmple.Visibility = Visibility.Collapsed;
                            LbAlto.Visibility = Visibility.Collapsed;
                            TxtAlt.Visibility = Visibility.Collapsed;
                        }

                        LbPrecio.Visibility = Visibility.Visible;
                        TxtPreu.Visibility = Visibility.Visible;

                        break;
                    // The width is filled with 0 only when empty, so a width already typed
                    // survives a switch to Metros.
                    case (int)Article.TipoCalculo.Metros:
                        if (TxtQuantitat.Value == null)
                            TxtQuantitat.Value = 1;
                        // Metros works on length alone: the height is forced to 0, not only when
                        // empty, so the price lookup sees no height.
                        TxtAlt.Value = 0;
                        if (TxtAmple.Value == null)
                            TxtAmple.Value = 0;
                        LbCantidad.Visibility = Visibility.Visible;
                        TxtQuantitat.Visibility = Visibility.Visible;

                        LbLargo.Visibility = Visibility.Visible;
                        TxtAmple.Visibility = Visibility.Visible;
                        LbAlto.Visibility = Visibility.Collapsed;
                        TxtAlt.Visibility = Visibility.Collapsed;

                        LbPrecio.Visibility = Visibility.Visible;
                        TxtPreu.Visibility = Visibility.Visible;

                        break;
                    // Both sizes are shown. Empty sizes become 0, and values already entered are
                    // kept.
                    case (int)Article.TipoCalculo.Superficie:
                        if (TxtQuantitat.Value == null)
                            TxtQuantitat.Value = 1;
                        if (TxtAlt.Value == null)
                            TxtAlt.Value = 0;
                        if (TxtAmple.Value == null)
                            TxtAmple.Value = 0;
                        LbCantidad.Visibility = Visibility.Visible;
                        TxtQuantitat.Visibility = Visibility.Visible;

                        LbLargo.Visibility = Visibility.Visible;
                        TxtAmple.Visibility = Visibility.Visible;
                        LbAlto.Visibility = Visibility.Visible;
                        TxtAlt.Visibility = Visibility.Visible;

                        LbPrecio.Visibility = Visibility.Visible;
                        TxtPreu.Visibility = Visibility.Visible;

                        break;
                    // Taula and Superficie set up the form the same way. They differ only in how the
                    // tariff computes the price.
                    case (int)Article.TipoCalculo.Taula:
                        if (TxtQuantitat.Value == null)
                            TxtQuantitat.Value = 1;
                        if (TxtAlt.Value == null)
                            TxtAlt.Value = 0;
                        if (TxtAmple.Value == null)
                            TxtAmple.Value = 0;
                        LbCantidad.Visibility = Visibility.Visible;
                        TxtQuantitat.Visibility = Visibility.Visible;

                        LbLargo.Visibility = Visibility.Visible;
                        TxtAmple.Visibility = Visibility.Visible;
                        LbAlto.Visibility = Visibility.Visible;
                        TxtAlt.Visibility = Visibility.Visible;

                        LbPrecio.Visibility = Visibility.Visible;
                        TxtPreu.Visibility = Visibility.Visible;

                        break;
                }
            }

        }

        /// <summary>
        /// Pressing Enter moves on through width, then height (skipped when hidden), then quantity,
        /// then price. Moving the focus also triggers the LostFocus size check.
        /// </summary>
        private void TxtAmple_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (TxtAlt.Visibility == Visibility.Visible)
                {
                    TxtAlt.Focus();
                    TxtAlt.SelectionLength = 100;
                }
                else
                {
                    TxtQuantitat.Focus();
                    TxtQuantitat.SelectionLength = 100;
                }
            }
        }

        /// <summary>
        /// Leaving the width field checks the sizes and may look up a new price.
        /// </summary>
        private void TxtAmple_LostFocus(object sender, RoutedEventArgs e)
        {
            ComprovarMides();
        }

        /// <summary>
        /// The height field always passes the focus to the quantity, because the height is only
        /// reachable when visible.
        /// </summary>
        private void TxtAlt_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                TxtQuantitat.Focus();
                TxtQuantitat.SelectionLength = 100;
            }
        }

        /// <summary>
        /// Leaving the height field runs the same check as the width field.
        /// </summary>
        private void TxtAlt_LostFocus(object sender, RoutedEventArgs e)
        {
            ComprovarMides();
        }

        /// <summary>
        /// Refreshes the line total only when both price and quantity are set, then moves to the
        /// price field.
        /// </summary>
        private void TxtQuantitat_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (TxtPreu.Value != null && TxtQuantitat.Value != null)
                    _lineaDocument["ImportLinia"] = decimal.Parse(TxtPreu.Value.ToString()) * decimal.Parse(TxtQuantitat.Value.ToString());

                TxtPreu.Focus();
                TxtPreu.SelectionLength = 100;
            }
        }

        /// <summary>
        /// On Enter, refreshes the line total and rebuilds the description and the model drawing
        /// from the current article, series and colour. The whole rebuild needs a loaded article
        /// row.
        /// </summary>
        private void TxtPreu_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                if (TxtPreu.Value != null && TxtQuantitat.Value != null)
                    _lineaDocument["ImportLinia"] = decimal.Parse(TxtPreu.Value.ToString()) * decimal.Parse(TxtQuantitat.Value.ToString());

                // When esborrarDescripcio() is true, the else branch empties the description and
                // the drawing instead.
                if (!esborrarDescripcio())
                {
                    if (_gestorArticles.FilaArticle != null)
                    {
                        if (!_gestorArticles.FilaArticle.IsDescripcioPressupostNull())
                        {
                            // The article's budget description replaces the typed text. When it is
                            // null, the current text is kept and serves as the first line.
                            TxtDescripcio.Text = _gestorArticles.FilaArticle.DescripcioPressupost;
                        }

                        // The series and colour lines, and the model rebuild, all happen only when
                        // a series is set.
                        if (_id_Serie != null)
                        {
                            using (var gestor = new Serie())
                            {
                                gestor.fillSerie(_id_Serie.Value);
                                if (!gestor.FilaSerie.IsDescripcioPressupostNull())
                                {
                                    if (!TxtDescripcio.Text.Contains(gestor.FilaSerie.DescripcioPressupost))
                                    {
                                        // Splitting on the two characters of NewLine separately
                                        // leaves an empty entry between lines. For example,
                                        // "Door\r\nSeries X" splits into "Door", "" and "Series
                                        // X", so temp[0] is the first line and temp[2] is the
                                        // second.
                                        var temp = TxtDescripcio.Text.Split(Environment.NewLine.ToCharArray());
                                        if (temp != null && temp.Length > 0)
                                             TxtDescripcio.Text = temp[0];
                                        // The text is cut back to its first line. The series line
                                        // is appended only when a colour is chosen in the colour
                                        // selector.
                                        if (searchingControlColor.SelectedItem != null)
                                            TxtDescripcio.Text += Environment.NewLine + gestor.FilaSerie.DescripcioPressupost;

                                    }
                                }
                            }

                            // The colour line is added only when a colour is chosen, as in
                            // ActualitzarDescripcio.
                            if (_id_Color != null)
                            using (var gestor = new color())
                            {
                                gestor.fillColor(_id_Color.Value);
                                if (!gestor.FilaColor.IsDescripcioNull())
                                {
                                    if (!TxtDescripcio.Text.Contains(gestor.FilaColor.Descripcio))
                                    {
                                        var temp = TxtDescripcio.Text.Split(Environment.NewLine.ToCharArray());
                                        if (temp != null && temp.Length > 0)
                                            TxtDescripcio.Text = temp[0];
                                        // When the series selector has data, the second line (the
                                        // series line) is kept before the colour line is added.
                                        // The result is at most article, series and colour lines.
                                        if (searchingControlSerie.BrowseDataSet != null)
                                        {
                                            if (temp.Length > 2)
                                                TxtDescripcio.Text += Environment.NewLine + temp[2];
                                            TxtDescripcio.Text += Environment.NewLine + gestor.FilaColor.Descripcio;
                                        }
                                        else
                                        {
                                            TxtDescripcio.Text += Environment.NewLine + gestor.FilaColor.Descripcio;
                                        }
                                    }
                                }
                                else
                                {
                                    // When the colour has no description, the text is trimmed to
                                    // its first two logical lines, which drops any earlier colour
                                    // line.
                                    var temp = TxtDescripcio.Text.Split(Environment.NewLine.ToCharArray());
                                    if (temp != null && temp.Length > 0)
                                        TxtDescripcio.Text = temp[0];
                                    if (temp.Length > 2)
                                        TxtDescripcio.Text += Environment.NewLine + temp[2];
                                }
                            }

                            // The model document is loaded, built and painted in that order.
                            // Afterwards the model takes its name and description from the
                            // article.
                            LoadModelDocument(false);
                            CreateModel();
                            PaintModel(false);

                            if (_model != null)
                            {
                                _model.Name = _gestorArticles.FilaArticle.Referencia;
                                _model.Descripcion = _gestorArticles.FilaArticle.IsDescripcioPressupostNull() ? null : _gestorArticles.FilaArticle.DescripcioPressupost;
                            }
                        }
                    }
                }
                else
                {
                    // Empties both the text and the drawn model.
                    TxtDescripcio.Text = "";
                    Imatge.Children.Clear();
                }

            }
        }

        /// <summary>
        /// Works only when both price and quantity are set. It refreshes the line total and the
        /// change flag, then runs the same description and model rebuild as TxtPreu_KeyDown.
        /// </summary>
        private void TxtPreu_LostFocus(object sender, RoutedEventArgs e)
        {
            if (TxtPreu.Value != null && TxtQuantitat.Value != null)
            {
                _lineaDocument["ImportLinia"] = decimal.Parse(TxtPreu.Value.ToString()) * decimal.Parse(TxtQuantitat.Value.ToString());

                // The price is compared as a double and the quantity as a decimal. Either one
                // differing from the values captured at load marks the line as changed.
                _changedPrice = originalPrice != double.Parse(TxtPreu.Value.ToString()) || originalQuantity != decimal.Parse(TxtQuantitat.Value.ToString());

                if (!esborrarDescripcio())
                {

                    if (_gestorArticles.FilaArticle != null && !_gestorArticles.FilaArticle.IsDescripcioPressupostNull())
                    {
                        TxtDescripcio.Text = _gestorArticles.FilaArticle.DescripcioPressupost;
                    }
                    // Unlike the Enter handler, the series block here is not nested under the
                    // article-row check.
                    if (_id_Serie != null)
                    {
                        using (var gestor = new Serie())
                        {
                            gestor.fillSerie(_id_Serie.Value);
                            if (!gestor.FilaSerie.IsDescripcioPressupostNull())
                            {
                                if (!TxtDescripcio.Text.Contains(gestor.FilaSerie.DescripcioPressupost))
                                {
                                    var temp = TxtDescripcio.Text.Split(Environment.NewLine.ToCharArray());
                                    if (temp != null && temp.Length > 0)
                                        TxtDescripcio.Text = temp[0];
                                    if (searchingControlColor.SelectedItem != null)
                                        TxtDescripcio.Text += Environment.NewLine + gestor.FilaSerie.DescripcioPressupost;
                                }
                            }
                        }
                        if (_id_Color != null)
                        using (var gestor = new color())
                        {
                            gestor.fillColor(_id_Color.Value);
                            if (!gestor.FilaColor.IsDescripcioNull())
                            {
                                if (!TxtDescripcio.Text.Contains(gestor.FilaColor.Descripcio))
                                {
                                    var temp = TxtDescripcio.Text.Split(Environment.NewLine.ToCharArray());
                                    if (temp != null && temp.Length > 0)
                                        TxtDescripcio.Text = temp[0];
                                    if (searchingControlSerie.BrowseDataSet != null)
                                    {
                                        if (temp.Length > 2)
                                            TxtDescripcio.Text += Environment.NewLine + temp[2];
                                        TxtDescripcio.Text += Environment.NewLine + gestor.FilaColor.Descripcio;
                                    }
                                    else
                                    {
                                        TxtDescripcio.Text += Environment.NewLine + gestor.FilaColor.Descripcio;
                                    }
                                }
                            }
                            else
                            {
                                var temp = TxtDescripcio.Text.Split(Environment.NewLine.ToCharArray());
                                if (temp != null && temp.Length > 0)
                                    TxtDescripcio.Text = temp[0];
                                if (temp.Length > 2)
                                    TxtDescripcio.Text += Environment.NewLine + temp[2];
                            }
                        }

                        LoadModelDocument(false);
                        CreateModel();
                        PaintModel(false);

                        if (_model != null)
                        {
                            _model.Name = _gestorArticles.FilaArticle.Referencia;
                            _model.Descripcion = _gestorArticles.FilaArticle.IsDescripcioPressupostNull() ? null : _gestorArticles.FilaArticle.DescripcioPressupost;
                        }
                    }
                }
                else
                {
                    TxtDescripcio.Text = "";
                    Imatge.Children.Clear();
                }
            }

        }

        /// <summary>
        /// Looks up the tariff price for the current article and sizes, and shows it in TxtPreu.
        /// </summary>
        private void BuscarPreu()
        {
            decimal alt, ample;
            // Convert.ToString turns a null value into an empty string, which TryParse rejects. So
            // if either size field is empty or non-numeric, no lookup happens at all.
            if (Decimal.TryParse(Convert.ToString(TxtAlt.Value), out alt) && Decimal.TryParse(Convert.ToString(TxtAmple.Value), out ample))
            {
                // Sizes above 0 are passed on, and 0 or negative becomes null. For example, height
                // 0 and width 1200 give _alt null and _ample 1200, so only Directe and Metros
                // articles get a lookup.
                if (TxtAlt.Value != null)
                {
                    if (decimal.Parse(TxtAlt.Value.ToString()) > 0)
                        _alt = decimal.Parse(TxtAlt.Value.ToString());
                    else
                        _alt = null;
                }
                else
                    _alt = null;

                if (TxtAmple.Value != null)
                {
                    if (decimal.Parse(TxtAmple.Value.ToString()) > 0)
                        _ample = decimal.Parse(TxtAmple.Value.ToString());
                    else
                        _ample = null;
                }
                else
                    _ample = null;

                // The line's own tariff wins over the default tariff. With neither available,
                // tarifaId stays 0 and nothing is looked up.
                int tarifaId = 0;
                if (_id_Tarifa != null)
                    tarifaId = _id_Tarifa.Value;
                else if (_gestorTarifasDefecte.Loaded)
                    tarifaId = _gestorTarifasDefecte.FilaTarifa.Id_Tarifa;

                if (tarifaId > 0)
                {
                    // The branch follows the article's calculation type, not the combo selection.
                    // Directe always looks up. Metros needs a width, and Taula and Superficie need both
                    // sizes.
                    if (_gestorArticles.FilaArticle.Id_TipusCalcul == (int)Article.TipoCalculo.Directe)
                    {
                        preu = _calculPreuAgent.getPreuArticle(_id_Article, tarifaId, _id_Proveidor, _id_Client, _id_Serie, _id_GrupColors, _alt, _ample);

                    }
                    else if (_gestorArticles.FilaArticle.Id_TipusCalcul == (int)Article.TipoCalculo.Metros)
                    {
                        if (_ample != null)
                        {
                            preu = _calculPreuAgent.getPreuArticle(_id_Article, tarifaId, _id_Proveidor, _id_Client, _id_Serie, _id_GrupColors, _alt, _ample);
                        }
                    }
                    else if (_gestorArticles.FilaArticle.Id_TipusCalcul == (int)Article.TipoCalculo.Superficie)
                    {
                        if (_ample != null && _alt != null)
                        {
                            preu = _calculPreuAgent.getPreuArticle(_id_Article, tarifaId, _id_Proveidor, _id_Client, _id_Serie, _id_GrupColors, _alt, _ample);
                        }
                    }
                    else if (_gestorArticles.FilaArticle.Id_TipusCalcul == (int)Article.TipoCalculo.Taula)
                    {
                        if (_ample != null && _alt != null)
                        {
                            preu = _calculPreuAgent.getPreuArticle(_id_Article, tarifaId, _id_Proveidor, _id_Client, _id_Serie, _id_GrupColors, _alt, _ample);
                        }
                    }


                    // preu keeps its previous value when no branch ran. In that case the earlier
                    // price, if any, is written back into TxtPreu.
                    if (preu != null)
                        TxtPreu.Value = preu.PreuVendaBase;
                }
            }
        }

        /// <summary>
        /// Validates the entered sizes. On success it stores them on the line and looks up the
        /// price. On failure it shows warning icons and resets the price.
        /// </summary>
        private void ComprovarMides()
        {
            decimal alt, ample;
            // Both sizes must parse. Otherwise the else branch flags each one that fails.
            if (Decimal.TryParse(Convert.ToString(TxtAlt.Value), out alt) && Decimal.TryParse(Convert.ToString(TxtAmple.Value), out ample))
            {
                decimal newAlt = decimal.Parse(TxtAlt.Value.ToString());
                decimal newAmple = decimal.Parse(TxtAmple.Value.ToString());

                // Each size is capped just below 100000, and the field is updated to match. For
                // example, 123456 becomes 99999.
                if (newAlt >= 100000)
                {
                    newAlt = 99999;
                    TxtAlt.Value = newAlt;
                }
                if (newAmple >= 100000)
                {
                    newAmple = 99999;
                    TxtAmple.Value = newAmple;
                }

                // Sizes are written to the line unless both are negative.
                if (newAmple >= 0 || newAlt >= 0)
                {
                    _lineaDocument["Ample"] = decimal.Parse(TxtAmple.Value.ToString());
                    _lineaDocument["Alt"] = decimal.Parse(TxtAlt.Value.ToString());

                    bool amplePermes = false;
                    bool altPermes = false;

                    // With no article selected, no limits apply and no price is looked up. Only
                    // the warnings are hidden.
                    if (searchingControlArticle.SelectedItem != null)
                    {
                        // The limits apply only when both a provider and a series are selected and
                        // their text boxes are not empty.
                        if (searchingControlProveidor.SelectedItem != null && searchingControlProveidor.txtNoms.Text != "" && searchingControlSerie.SelectedItem != null && searchingControlSerie.txtNoms.Text != "")
                        {
                            // Finds the first non-deleted series row of the article whose provider
                            // row matches the selected provider and series. First requires such a
                            // row to exist in the loaded data, and throws when there is none.
                            var index = (from articleProveidorSerie in _gestorArticles.DataSet.ArticleProveidorSerie.Cast<DSFamiliesArticles.ArticleProveidorSerieRow>()
                                         join articleProveidor in _gestorArticles.DataSet.ArticlesProveidors.Cast<DSFamiliesArticles.ArticlesProveidorsRow>() on articleProveidorSerie.Id_ArticleProveidor equals articleProveidor.Id_ArticleProveidor
                                         where articleProveidorSerie.RowState != DataRowState.Deleted && articleProveidor.RowState != DataRowState.Deleted && articleProveidor.Id_Proveidor == (long)searchingControlProveidor.SelectedItem && articleProveidorSerie.Id_Serie == (int)searchingControlSerie.SelectedItem
                                         select new { serie = articleProveidorSerie, prov = articleProveidor })
                                         .Select(a => a.serie).First();

                            // A range is enforced only when both its limits are set and non-zero,
                            // and the bounds are inclusive. For example, with minimum 300 and
                            // maximum 2000, a width of 2500 fails and a width of 2000 passes.
                            if (!index.IsAmpleMinimNull() && index.AmpleMinim != 0 && !index.IsAmpleMaximNull() && index.AmpleMaxim != 0)
                                amplePermes = index.AmpleMaxim >= newAmple && index.AmpleMinim <= newAmple;
                            else
                                amplePermes = true;

                            if (!index.IsAltMaximNull() && index.AltMaxim != 0 && !index.IsAltMinimNull() && index.AltMinim != 0)
                                altPermes = index.AltMaxim >= newAlt && index.AltMinim <= newAlt;
                            else
                                altPermes = true;

                            // Only when both sizes are within their limits are the warnings
                            // cleared and the price looked up.
                            if (amplePermes && altPermes)
                            {
                                ImgExAmple.Visibility = Visibility.Collapsed;
                                ImgExAlt.Visibility = Visibility.Collapsed;

                                BuscarPreu();
                            }
                            else
                            {
                                // Each failing size shows its own warning icon, and the price is
                                // reset to the value held in zero.
                                if (!amplePermes)
                                    ImgExAmple.Visibility = Visibility.Visible;
                                else
                                    ImgExAmple.Visibility = Visibility.Collapsed;
                                if (!altPermes)
                                    ImgExAlt.Visibility = Visibility.Visible;
                                else
                                    ImgExAlt.Visibility = Visibility.Collapsed;

                                TxtPreu.Value = zero;

                            }
                        }
                        else
                        {
                            // With the series selector disabled, the limit check is skipped and
                            // the price is looked up directly. If the selector is enabled but
                            // incomplete, nothing happens.
                            if (!searchingControlSerie.IsEnabled)
                            {
                                ImgExAmple.Visibility = Visibility.Collapsed;
                                ImgExAlt.Visibility = Visibility.Collapsed;
                                BuscarPreu();
                            }

                        }
                    }
                    else
                    {
                        ImgExAmple.Visibility = Visibility.Collapsed;
                        ImgExAlt.Visibility = Visibility.Collapsed;
                    }
                }
            }
            else
            {
                // Shows the warning for each size that does not parse. It does not hide the
                // warning of a size that does parse.
                if (!Decimal.TryParse(Convert.ToString(TxtAmple.Value), out ample))
                    ImgExAmple.Visibility = Visibility.Visible;
                if (!Decimal.TryParse(Convert.ToString(TxtAlt.Value), out alt))
                    ImgExAlt.Visibility = Visibility.Visible;

                TxtPreu.Value = zero;
            }
            // Runs on every path, so a cleared description also empties the drawing after any size
            // change.
            if (esborrarDescripcio())
            {
                TxtDescripcio.Text = "";
                Imatge.Children.Clear();
            }
        }

        /// <summary>
        /// Passes to the Dispose(bool) overload, then stops the finalizer from running again.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
