/*
 * Handles the measurement side of the assistant window: the sheet checkbox, the width and height
 * inputs, the description box, and the repricing of the detail material lists. When width or
 * height loses focus, both values are parsed, capped, and written into either the document line
 * row or the complex article row. They are then checked against the min/max limits of the selected
 * supplier and series, and warning images are shown or hidden. A passing document line is
 * repriced; a failing one has the first model item's prices zeroed. The detail lists, the model
 * and the detailed description are then refreshed. RefreshingPreusInDetails picks a tariff and
 * refills prices for every material list with it.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.DAL.FamiliesArticles;
using System.Xml.Serialization;
using Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticlesTableAdapters;
using Sys.CoreGestor.DAL.FamiliesArticles.DSArticlesComplexTableAdapters;

namespace TelleZo
{
    /// <summary>
    /// Lógica de interacción para Assistent.xaml
    /// </summary>
    public partial class Assistent : Window
    {
        /// <summary>
        /// Checking the box sets the sheet count to 1 and enables the four edge-width inputs.
        /// Unchecking sets it to 0 and disables them. Either way the model is rebuilt and
        /// repainted.
        /// </summary>
        private void chkHojas_Click(object sender, RoutedEventArgs e)
        {
            // IsChecked is nullable, so an indeterminate (null) state falls into the else branch
            // and is treated as unchecked.
            if (chkHojasEnable.IsChecked.HasValue && chkHojasEnable.IsChecked.Value)
            {
                txtNumFulles.Value = 1;
                txtHojaAnchoSuperior.IsEnabled = 
                                txtHojaAnchoIzquierdo.IsEnabled = 
                                txtHojaAnchoInferior.IsEnabled=
                                txtHojaAnchoDret.IsEnabled = true;
            }
            else
            {
                txtNumFulles.Value = 0;
                txtHojaAnchoSuperior.IsEnabled = 
                    txtHojaAnchoIzquierdo.IsEnabled = 
                    txtHojaAnchoInferior.IsEnabled = 
                    txtHojaAnchoDret.IsEnabled = false;
            }
            // CreateModel is followed by PaintModel(false), the same pair used after every
            // measurement change in this file.
            CreateModel();
            PaintModel(false);
        }

        #region Medidas
        /// <summary>
        /// Enter in the height box moves focus to the quantity box. The focus loss then fires
        /// TxtAlt_LostFocus, which runs the shared width/height validation.
        /// </summary>
        private void TxtAlt_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Return)
                TxtQuantitat.Focus();
        }

        /// <summary>
        /// Height has no handler of its own because width and height are always validated and
        /// stored together.
        /// </summary>
        private void TxtAlt_LostFocus(object sender, RoutedEventArgs e)
        {
            this.TxtAmple_LostFocus(sender, e);
        }

        /// <summary>
        /// Enter in the width box moves to height when height is enabled. Otherwise it goes
        /// straight to quantity.
        /// </summary>
        private void TxtAmple_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                if (this.TxtAlt.IsEnabled)
                {
                    this.TxtAlt.Focus();
                    // A selection length of 100 selects the existing height text as focus arrives,
                    // so the next value typed replaces it.
                    this.TxtAlt.SelectionLength = 100;
                }
                else
                {
                    this.TxtQuantitat.Focus();
                }
            }
        }

        /// <summary>
        /// Three exclusive paths. A plain document line is validated, stored and priced. An article
        /// is only redrawn. A complex article is validated and stored without pricing. If none
        /// applies, nothing happens.
        /// </summary>
        private void TxtAmple_LostFocus(object sender, RoutedEventArgs e)
        {
            decimal AlFinal ;
            decimal ElFinal;
            
            if (!_IsArticle && _lineaDocument != null)
            {
                // ElFinal keeps the uncapped width, while LocalElFinal and LocalAlFinal below are
                // capped. The change test mixes both.
                if (decimal.TryParse(this.TxtAmple.Value.ToString(), out ElFinal) && decimal.TryParse(this.TxtAlt.Value.ToString(), out AlFinal))
                {
                    //1. No permetre Ample o Alt superior a 99999.
                    decimal LocalAlFinal = decimal.Parse(this.TxtAlt.Value.ToString());
                    decimal LocalElFinal = decimal.Parse(this.TxtAmple.Value.ToString());
                    // Values are capped at 99999 and the cap is written back to the control. For
                    // example, an entry of 123456 becomes 99999 in both the box and the local
                    // value.
                    if (LocalElFinal >= 100000)
                    {
                        LocalElFinal = 99999;
                        this.TxtAmple.Value = LocalElFinal;
                    }
                    if (LocalAlFinal >= 100000)
                    {
                        LocalAlFinal = 99999;
                        this.TxtAlt.Value = LocalAlFinal;
                    }
                    
                    
                    // The row is updated when a column is still null or differs from the capped
                    // input, provided the width is not negative. Example: stored 1000 x 800 and
                    // input 1000 x 900 makes the fourth clause true. An unchanged 1000 x 800 goes
                    // to the else branch instead.
                    if ((_lineaDocument.IsNull("Ample") && ElFinal >= 0) ||
                        (_lineaDocument.IsNull("Alt") && LocalAlFinal >= 0) ||
                        (!_lineaDocument.IsNull("Ample") && ElFinal >= 0 && decimal.Parse(_lineaDocument["Ample"].ToString()) != LocalElFinal) ||
                        (!_lineaDocument.IsNull("Alt") && ElFinal >= 0 && decimal.Parse(_lineaDocument["Alt"].ToString()) != LocalAlFinal))
                    {
                        // After capping, the controls hold the same values as the Local variables,
                        // so re-parsing them stores the capped numbers.
                        _lineaDocument["Ample"] = decimal.Parse(this.TxtAmple.Value.ToString());
                        _lineaDocument["Alt"] = decimal.Parse(this.TxtAlt.Value.ToString());

                        bool resultAmple = false;
                        bool resultAlt = false;

                        // Series limits are checked only when both a supplier and a series are
                        // selected and their name boxes are non-empty.
                        if (searchingControlProveidor.SelectedItem != null && searchingControlProveidor.txtNoms.Text != "" &&
                            searchingControlSerie.SelectedItem != null && searchingControlSerie.txtNoms.Text != "")
                        {
                            // First throws if no non-deleted supplier row for this supplier links
                            // to the selected series.
                            var serie = (from ser in this.gestorArticles.DataSet.ArticleProveidorSerie.Cast<DSFamiliesArticles.ArticleProveidorSerieRow>()
                                         join prov in this.gestorArticles.DataSet.ArticlesProveidors.Cast<DSFamiliesArticles.ArticlesProveidorsRow>()
                                         on ser.Id_ArticleProveidor equals prov.Id_ArticleProveidor
                                         where ser.RowState != DataRowState.Deleted && prov.RowState != DataRowState.Deleted && prov.Id_Proveidor == (long)searchingControlProveidor.SelectedItem &&
                                             ser.Id_Serie == (int)searchingControlSerie.SelectedItem
                                         select ser).First<DSFamiliesArticles.ArticleProveidorSerieRow>();

                            // If either limit is null, resultAmple stays false and the width
                            // warning appears. A 0/0 pair means no limit. With min 500 and max
                            // 2000, a width of 1200 passes and 2500 fails.
                            if(!serie.IsAmpleMinimNull() && !serie.IsAmpleMaximNull())
                            {
                                if (serie.AmpleMinim > 0 || serie.AmpleMaxim >0)
                                    resultAmple = serie.AmpleMaxim >= LocalElFinal && serie.AmpleMinim <= LocalElFinal;
                                else
                                    resultAmple = true;
                            }
                            if (!serie.IsAltMinimNull() && !serie.IsAltMaximNull())
                            {
                                if (serie.AltMaxim > 0 || serie.AltMinim > 0)
                                    resultAlt = serie.AltMaxim >= LocalAlFinal && serie.AltMinim <= LocalAlFinal;
                                else
                                    resultAlt = true;
                            }

                            // Both flags are already computed, so the non-short-circuit & gives
                            // the same result as &&.
                            if (resultAmple & resultAlt)
                            {
                                this.ImgExAmple.Visibility = System.Windows.Visibility.Hidden;
                                this.ImgExAlt.Visibility = System.Windows.Visibility.Hidden;
                                // Only a pair that passes both checks is repriced; a failing pair
                                // has its price cleared below.
                                this.CalculPreuLineaDocument();
                            }
                            else
                            {
                                if (!resultAmple)
                                    this.ImgExAmple.Visibility = System.Windows.Visibility.Visible;
                                else
                                    this.ImgExAmple.Visibility = System.Windows.Visibility.Hidden;
                                if (!resultAlt)
                                    this.ImgExAlt.Visibility = System.Windows.Visibility.Visible;
                                else
                                    this.ImgExAlt.Visibility = System.Windows.Visibility.Hidden;
                                // Shows zero formatted as currency for the current culture. It
                                // also clears the four price fields of the first model item, which
                                // must exist, and rebinds the grid so the cleared values show.
                                this.TextModel.Text = zero.ToString("c");
                                this._modelsItems[0].PreuBaseVenda = 0;
                                this._modelsItems[0].PreuVenda = 0;
                                this._modelsItems[0].DtoLinea = 0;
                                this._modelsItems[0].ImportLinea= 0;
                                this.RadGridModel.Rebind();
                            }
                            // Runs after both the passing and the failing outcome, so detail
                            // prices, materials, drawing and description follow the new
                            // measurements either way.
                            RefreshingPreusInDetails();
                            RecalculateMaterials();
                            CreateModel();
                            PaintModel(false);
                            ActualizarDescripcionDetallada();
                        }
                        else
                        {
                            // With no series chosen, the line is still accepted if the supplier
                            // has a non-deleted tariff without a series. If it has none, nothing
                            // is recalculated and the warning images keep their previous state.
                            if (searchingControlProveidor.SelectedItem != null)
                            {
                                var serie = this.gestorArticles.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>().Where(
                                    tarifa => tarifa.RowState != DataRowState.Deleted &&
                                    tarifa.Id_Proveidor == (long)searchingControlProveidor.SelectedItem &&
                                     tarifa.IsId_SerieNull()
                                     ).AsQueryable();

                                // Count() enumerates the whole filtered tariff sequence. Any match
                                // clears both warnings and runs the full recalculation.
                                if (serie.Count() > 0)
                                {
                                    resultAmple = true;
                                    resultAlt = true;
                                    this.ImgExAmple.Visibility = System.Windows.Visibility.Hidden;
                                    this.ImgExAlt.Visibility = System.Windows.Visibility.Hidden;
                                    this.CalculPreuLineaDocument();
                                    RefreshingPreusInDetails();
                                    RecalculateMaterials();
                                    CreateModel();
                                    PaintModel(false);
                                    ActualizarDescripcionDetallada();
                                }
                            }
                        }
                    }
                    else
                    {
                        // The measurements match the stored row or the width is negative. Negative
                        // values are flagged and the price cleared, but warnings already visible
                        // are not hidden here.
                        if (ElFinal < 0)
                            this.ImgExAmple.Visibility = System.Windows.Visibility.Visible;
                        if (LocalAlFinal < 0)
                            this.ImgExAlt.Visibility = System.Windows.Visibility.Visible;
                        if (ElFinal < 0 || LocalAlFinal< 0)
                        {
                            this.TextModel.Text = zero.ToString("c");
                            this._modelsItems[0].PreuBaseVenda = 0;
                            this._modelsItems[0].PreuVenda = 0;
                            this._modelsItems[0].DtoLinea = 0;
                            this._modelsItems[0].ImportLinea= 0;

                            ActualizarDescripcionDetallada();

                            this.RadGridModel.Rebind();
                        }
                    }
                }
                else
                {
                    // At least one value did not parse. Each unparseable box is reset to 0 with
                    // its warning shown, and the other box's warning is hidden. The price is
                    // zeroed in every case.
                    if (!decimal.TryParse(this.TxtAmple.Value.ToString(), out ElFinal))
                    {
                        this.TxtAmple.Value = 0 ;
                        this.ImgExAmple.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                        this.ImgExAmple.Visibility = System.Windows.Visibility.Hidden;

                    if (!decimal.TryParse(this.TxtAlt.Value.ToString(), out AlFinal))
                    {
                        this.TxtAlt.Value = 0;
                        this.ImgExAlt.Visibility = System.Windows.Visibility.Visible;
                    }
                    else
                        this.ImgExAlt.Visibility = System.Windows.Visibility.Hidden;

                    this.TextModel.Text = zero.ToString("c");
                    this._modelsItems[0].PreuBaseVenda = 0;
                    this._modelsItems[0].PreuVenda = 0;
                    this._modelsItems[0].DtoLinea = 0;
                    this._modelsItems[0].ImportLinea= 0;

                    this.RadGridModel.Rebind();

                    ActualizarDescripcionDetallada();
                }
            }
            else if (_IsArticle)
            {
                // For an article, the measurements are not validated or stored here; only the
                // drawing is refreshed.
                CreateModel();
                PaintModel(false);
            }
            else if (this._IsArticleComplex)
            {
                // Unlike the document line path, values are not capped and no price is calculated
                // here.
                if (decimal.TryParse(this.TxtAmple.Value.ToString(), out ElFinal) && decimal.TryParse(this.TxtAlt.Value.ToString(), out AlFinal))
                {
                    decimal LocalAlFinal = decimal.Parse(this.TxtAlt.Value.ToString());
                    decimal LocalElFinal = decimal.Parse(this.TxtAmple.Value.ToString());

                    // Only positive widths count as a change, and a positive height with a null
                    // Alt also qualifies. Example: stored Ample null and input 0 x 0 leaves the
                    // row untouched. Input 0 x 700 with a null Alt writes both values.
                    if ((_rowArticleComplex.IsAmpleNull() && LocalElFinal > 0) || (_rowArticleComplex.IsAltNull() && LocalAlFinal > 0) ||
                        (!_rowArticleComplex.IsAmpleNull() && LocalElFinal > 0 && _rowArticleComplex.Ample != LocalElFinal) || 
                        (!_rowArticleComplex.IsAltNull() && LocalElFinal > 0 && _rowArticleComplex.Alt != LocalAlFinal))
                    {
                        _rowArticleComplex.Ample = decimal.Parse(this.TxtAmple.Value.ToString());
                        _rowArticleComplex.Alt = decimal.Parse(this.TxtAlt.Value.ToString());

                        bool resultAmple = false;
                        bool resultAlt = false;

                        if (searchingControlProveidor.SelectedItem != null && searchingControlProveidor.txtNoms.Text != "" &&
                            searchingControlSerie.SelectedItem != null && searchingControlSerie.txtNoms.Text != "")
                        {
                            var serie = (from ser in this.gestorArticles.DataSet.ArticleProveidorSerie.Cast<DSFamiliesArticles.ArticleProveidorSerieRow>()
                                         join prov in this.gestorArticles.DataSet.ArticlesProveidors.Cast<DSFamiliesArticles.ArticlesProveidorsRow>()
                                         on ser.Id_ArticleProveidor equals prov.Id_ArticleProveidor
                                         where ser.RowState != DataRowState.Deleted && prov.RowState != DataRowState.Deleted && prov.Id_Proveidor == (long)searchingControlProveidor.SelectedItem &&
                                             ser.Id_Serie == (int)searchingControlSerie.SelectedItem
                                         select ser).First<DSFamiliesArticles.ArticleProveidorSerieRow>();

                            // Limits are enforced only for material type Model. Other material types
                            // always clear both warnings. As on the document-line path, a null
                            // limit pair is flagged and a pair of zeros means "no limit".
                            if (this.gestorArticles.FilaArticle.Id_TipusMaterial == (int)Article.TipusMaterial.Model)
                            {
                                // Same rules as the document line path, folded into one
                                // expression. With min 0 and max 0, any width passes. With min 600
                                // and max 1800, a width of 2000 fails.
                                resultAmple = !serie.IsAmpleMinimNull() && !serie.IsAmpleMaximNull() &&
                                    ((serie.AmpleMinim <= 0 && serie.AmpleMaxim <= 0) || (serie.AmpleMaxim >= LocalElFinal && serie.AmpleMinim <= LocalElFinal));
                                resultAlt = !serie.IsAltMinimNull() && !serie.IsAltMaximNull() &&
                                    ((serie.AltMinim <= 0 && serie.AltMaxim <= 0) || (serie.AltMaxim >= LocalAlFinal && serie.AltMinim <= LocalAlFinal));

                                if (resultAmple && resultAlt)
                                {
                                    this.ImgExAmple.Visibility = System.Windows.Visibility.Hidden;
                                    this.ImgExAlt.Visibility = System.Windows.Visibility.Hidden;
                                }
                                else
                                {
                                    if (!resultAmple)
                                        this.ImgExAmple.Visibility = System.Windows.Visibility.Visible;
                                    else
                                        this.ImgExAmple.Visibility = System.Windows.Visibility.Hidden;
                                    if (!resultAlt)
                                        this.ImgExAlt.Visibility = System.Windows.Visibility.Visible;
                                    else
                                        this.ImgExAlt.Visibility = System.Windows.Visibility.Hidden;
                                }
                            }
                            else
                            {
                                this.ImgExAmple.Visibility = System.Windows.Visibility.Hidden;
                                this.ImgExAlt.Visibility = System.Windows.Visibility.Hidden;
                            }

                            // The model is redrawn only when a supplier and series are both
                            // selected; the other branch just adjusts warnings.
                            CreateModel();
                            PaintModel(false);
                        }
                        else
                        {
                            // With no series selected, warnings are cleared only when the series
                            // control is disabled. Otherwise they keep whatever state they had.
                            if (!this.searchingControlSerie.IsEnabled)
                            {
                                this.ImgExAmple.Visibility = System.Windows.Visibility.Hidden;
                                this.ImgExAlt.Visibility = System.Windows.Visibility.Hidden;
                            }
                        }
                    }
                }
                else
                {
                    // Only the failing box is reset to 0 and flagged. A value that did parse keeps
                    // its current warning visibility.
                    if (!decimal.TryParse(this.TxtAmple.Value.ToString(), out ElFinal))
                    {
                        this.ImgExAmple.Visibility = System.Windows.Visibility.Visible;
                        this.TxtAmple.Value = 0;
                    }
                    if (!decimal.TryParse(this.TxtAlt.Value.ToString(), out AlFinal))
                    {
                        this.ImgExAlt.Visibility = System.Windows.Visibility.Visible;
                        this.TxtAlt.Value = 0;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// The text is copied to whichever of the two rows exists, possibly both. Writes are
        /// skipped while _IsLoading is set, so filling the box during loading does not write back
        /// into the rows.
        /// </summary>
        private void LbDescripcioFinestra_TextChanged(object sender, TextChangedEventArgs e)
        {
            if(_lineaDocument != null && !this._IsLoading)
                _lineaDocument["Descripcio"] = LbDescripcioFinestra.Text;
            if (this._rowArticleComplex != null && !this._IsLoading)
                _rowArticleComplex.Descripcio = LbDescripcioFinestra.Text;
        }

        /// <summary>
        /// An explicit _Id_Tarifa wins, then the loaded default tariff. Without either the id stays
        /// 0 and no list is repriced. An explicit value of 0 or less also skips repricing, with no
        /// fallback to the default.
        /// </summary>
        private void RefreshingPreusInDetails()
        {
            int Id_Tarifa = 0;
            if (this._Id_Tarifa.HasValue)
                Id_Tarifa = this._Id_Tarifa.Value;
            else if (this.gestorTarifasDefecte.Loaded)
                Id_Tarifa = this.gestorTarifasDefecte.FilaTarifa.Id_Tarifa;
            if (Id_Tarifa > 0)
            {
                // Every list is priced with the same tariff id and false as the second argument.
                foreach (MaterialItem item in this._tapajuntasItems)
                {
                    this.FillTapajuntPreu(item, false, Id_Tarifa);
                }
                foreach (MaterialItem item in this._cristalesItems)
                {
                    this.FillVidrePreu(item, false, Id_Tarifa);
                }
                foreach (MaterialItem item in this._persianasItems)
                {
                    this.FillPersianaPreu(item, false, Id_Tarifa);
                }
                foreach (MaterialItem item in this._mosquiterasItems)
                {
                    this.FillMosquiteraPreu(item, false, Id_Tarifa);
                }
                foreach (MaterialItem item in this._acabatsItems)
                {
                    this.FillAcabatsPreu(item, false, Id_Tarifa);
                }
                // Mounting items are the only ones given the current width and height before
                // pricing. double.Parse throws if either box holds a non-numeric value.
                foreach (MaterialItem item in _montatgesItems)
                {
                    item.Alt = double.Parse(this.TxtAlt.Value.ToString());
                    item.Ample = double.Parse(this.TxtAmple.Value.ToString());
                    this.FillMuntatgePreu(item, false, Id_Tarifa);
                }
                foreach (MaterialItem item in _transporteItems)
                {
                    this.FillTransportPreu(item, false, Id_Tarifa);
                }
                foreach (MaterialItem item in _varisItems)
                {
                    this.FillVarisPreu(item, false, Id_Tarifa);
                }
            }
        }
    }
}
