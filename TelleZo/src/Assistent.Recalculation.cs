/*
 * Recomputes the prices of the product being assembled in the Assistent window and pushes them
 * into the current document line, the material lists and the on-screen summary.
 * CalculPreuLineaDocument gathers supplier, article, series, height and width, asks
 * _calculPreuAgent for a price under the resolved tariff, and writes cost fields for purchase
 * documents or sale fields for sale documents. RecalculateModel prices a single model item and
 * then calls RecalculateMaterials, which totals every material list by category into totalbase,
 * followed by ActualizarDescripcionDetallada, which rebuilds the description text and redraws the
 * model. CalculImportLineaMaterial recomputes one material line with its change handler detached.
 * The tariff id is always _Id_Tarifa when it is set, otherwise the default tariff's id when
 * gestorTarifasDefecte is loaded.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using TelleZo;
using Sys.CoreGestor.BLL.Colors;
using Sys.CoreGestor.BLL.Documents;
using Sys.CoreGestor.BLL.Series;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.DAL.Series;
using Sys.CoreGestor.DAL.Colors;
using TelleZo.Controls;
using TelleZo.Resources.idiomas;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.DAL.Tarifes;
using System.Windows.Input;
using Sys.CoreGestor.DAL.Documents;
using Keyboard = System.Windows.Input.Keyboard;

namespace TelleZo
{
    public partial class Assistent 
    {       
        /// <summary>
        /// Calcular preu segons els camps de l'objecte actual i les dades introduides manualment dins lon ample i alt
        /// </summary>
        private void CalculPreuLineaDocument()
        {
            // The line's own value wins over the search control. When both are empty, id_proveidor
            // stays null and the whole method does nothing.
            long? id_proveidor = !Functions.IsEmptyOrNull(_lineaDocument["Id_Proveidor"]) ?  (long)_lineaDocument["Id_Proveidor"] : (long?)searchingControlProveidor.SelectedItem;
            // The article id is stored in the _Id_Article field, which RecalculateModel later
            // reads to load the article.
            _Id_Article = !Functions.IsEmptyOrNull(_lineaDocument["Id_Article"]) ? (long)_lineaDocument["Id_Article"] : (long)searchingControlArticle.SelectedItem;
            int? id_Serie = null;
            if (!Functions.IsEmptyOrNull(_lineaDocument["Id_Serie"]))
            {
                id_Serie = (int)_lineaDocument["Id_Serie"];
            }
            else
            {
                if(!Functions.IsEmptyOrNull(searchingControlSerie.SelectedItem))
                    id_Serie = (int)searchingControlSerie.SelectedItem;
            }
            // Without a supplier nothing is priced and no message is shown.
            if (id_proveidor!=null)
            {
                decimal Alt, Amplada;
                // Both fields must parse as decimals. If either fails, the error notification in
                // the else branch is shown instead.
                bool AltIsNumeric = decimal.TryParse(TxtAlt.Value.ToString(), out Alt);
                bool AmpladaIsNumeric = decimal.TryParse(TxtAmple.Value.ToString(),out Amplada);
                if (AltIsNumeric && AmpladaIsNumeric)
                {
                    Alt = decimal.Parse(TxtAlt.Value.ToString());
                    Amplada = decimal.Parse(TxtAmple.Value.ToString());
                    // Values of 100000 or more are capped at 99999 and written back to the
                    // control, so a typed height of 120000 is both priced and displayed as 99999.
                    if (Alt >= 100000)
                    {
                        Alt = 99999;
                        TxtAlt.Value = Alt;
                    }

                    if (Amplada >= 100000)
                    {
                        Amplada = 99999;
                        TxtAmple.Value = Amplada;
                    }
                    // When the tariff comes from the default manager it is cached in _Id_Tarifa,
                    // so later calls reuse it. When neither source is available, idTarifa stays 0
                    // and no field is written.
                    int idTarifa = 0;
                    if (_Id_Tarifa.HasValue)
                        idTarifa = _Id_Tarifa.Value;
                    else if (gestorTarifasDefecte.Loaded)
                    {
                        idTarifa = gestorTarifasDefecte.FilaTarifa.Id_Tarifa;
                        _Id_Tarifa = idTarifa;
                    }
                    
                    if (idTarifa > 0)
                    {
                        PreuArticle preuArticle = _calculPreuAgent.getPreuArticle(_Id_Article, idTarifa, id_proveidor, _Id_Client,
                                                                                  id_Serie, _idGrupColors, Alt, Amplada);

                        // Purchase-side documents receive cost fields. Sale-side documents are
                        // handled in the next branch, and any other document type gets no update.
                        if (_CurrentTipoDocument.Equals(Document.TipusDocument.AlbaraEntrada) ||
                            _CurrentTipoDocument.Equals(Document.TipusDocument.FacturaCompra) ||
                            _CurrentTipoDocument.Equals(Document.TipusDocument.LiniaComanda))
                        {
                            if (TxtQuantitat.Value.HasValue)
                                _lineaDocument["Quantitat"] = Decimal.Parse(TxtQuantitat.Value.ToString());
                            _lineaDocument["Ample"] = Amplada;
                            _lineaDocument["Alt"] = Alt;
                            _lineaDocument["PreuCost"] = preuArticle.PreuCost;
                            _lineaDocument["IvaPercentatge"] = preuArticle.PercentatgeIva;
                            // PercentatgeIva is used as a fraction. For example, PreuCost 100 with
                            // 0.21 gives PreuCostIvaInclos 121 and ImportIva 21.
                            _lineaDocument["PreuCostIvaInclos"] = preuArticle.PreuCost*(1 + preuArticle.PercentatgeIva);
                            _lineaDocument["ImportIva"] = (preuArticle.PreuCost*(1 + preuArticle.PercentatgeIva)) - preuArticle.PreuCost;
                            _lineaDocument["Descompte"] = preuArticle.DtoArticleTarifa;

                        }
                        else if (_CurrentTipoDocument.Equals(Document.TipusDocument.AlbaraSortida) ||
                                _CurrentTipoDocument.Equals(Document.TipusDocument.TiquetTPV) ||
                                _CurrentTipoDocument.Equals(Document.TipusDocument.FacturaVenda) ||
                                _CurrentTipoDocument.Equals(Document.TipusDocument.Pressupost) || _CurrentTipoDocument.Equals(Document.TipusDocument.AlbaraVenda) ||
                                _CurrentTipoDocument.Equals(Document.TipusDocument.PartManteniment))
                        {
                            // Sale-side documents store the base sale price twice:
                            // ImportModelOriginal keeps the tariff price, and ImportModel holds
                            // the price currently applied.
                            if (TxtQuantitat.Value.HasValue)
                                _lineaDocument["Quantitat"] = Decimal.Parse(TxtQuantitat.Value.ToString());
                            _lineaDocument["Ample"] = Amplada;
                            _lineaDocument["Alt"] = Alt;
                            _lineaDocument["ImportModelOriginal"] = preuArticle.PreuVendaBase;
                            _lineaDocument["ImportModel"] = preuArticle.PreuVendaBase;

                            _lineaDocument["Descompte"] = preuArticle.DtoArticleTarifa;
                            // The discount is a fraction of the base, so 0.10 on a base of 200
                            // gives ImportDescompte 20.
                            _lineaDocument["ImportDescompte"] = preuArticle.DtoArticleTarifa * preuArticle.PreuVendaBase;

                            _lineaDocument["IvaPercentatge"] = preuArticle.PercentatgeIva;
                            // VAT is extracted from the VAT-inclusive price rather than added to
                            // the base. For example, 242 at 0.21 gives 242 − 242/1.21 = 42.
                            _lineaDocument["ImportIva"] = preuArticle.PreuVendaIvaInclos - preuArticle.PreuVendaIvaInclos/(1 + preuArticle.PercentatgeIva);
                            // Only the first model item is refreshed. Its quantity is forced to 1,
                            // and the grid is rebound so it shows the new values.
                            if (_modelsItems.Count > 0)
                            {
                                _modelsItems[0].Alt = Double.Parse(TxtAlt.Value.ToString());
                                _modelsItems[0].Ample = Double.Parse(TxtAmple.Value.ToString());
                                _modelsItems[0].Quantitat = 1;
                                _modelsItems[0].PreuVenda = preuArticle.PreuVendaBase;
                                _modelsItems[0].PreuBaseVenda = preuArticle.PreuVendaBase;

                                // The tariff discount and the line discount are applied one after
                                // the other. A base of 200 with a tariff discount of 0.10 gives
                                // 180, and a DtoLinea of 0.05 then gives 171.
                                _modelsItems[0].ImportLinea = preuArticle.PreuVendaBase*
                                                              (1m - preuArticle.DtoArticleTarifa);
                                _modelsItems[0].ImportLinea = _modelsItems[0].ImportLinea*
                                                              (1 - (decimal) _modelsItems[0].DtoLinea);
                                RadGridModel.Rebind();
                            }
                        }
                    }
                }
                else
                {
                    // The modal error dialog blocks until it is closed and is disposed straight
                    // afterwards. The line fields are left as they were.
                    Notificacio missatge = new Notificacio(Notificacio.TipusMissatge.Error,
                                                           idiomas.error_formato_alto_ancho,
                                                           idiomas.atencion + "!", Application.Current.MainWindow, "");
                    missatge.ShowDialog();
                    missatge.Dispose();
                }
            }
        }

        /// <summary>
        /// Recomputes one material line according to its TipoCalculo. Line_ValueChanged is detached
        /// while the properties are set and reattached afterwards, so these assignments do not run
        /// that handler. A TipoCalculo without a case leaves the line untouched.
        /// </summary>
        private void CalculImportLineaMaterial(MaterialItem sender)
        {
            switch (sender.TipoCalculo)
            {
                // Directe, Superficie and Metros compute the same way. For example, PreuVenda 50,
                // DtoLinea 0.1, IvaPercent 0.21 and quantity 2 give PreuBaseVenda 50,
                // PreuVendaIvaInclos 54.45 and ImportLinea 90.
                case Article.TipoCalculo.Directe:
                    sender.ValueChanged -= Line_ValueChanged;
                    sender.PreuBaseVenda = sender.PreuVenda;
                    sender.PreuVendaIvaInclos = sender.PreuBaseVenda * (1 - ((decimal)sender.DtoLinea)) * (1 + sender.IvaPercent);
                    sender.ImportLinea = ((decimal)sender.Quantitat) * (sender.PreuBaseVenda * (1 - ((decimal)sender.DtoLinea)));
                    sender.ValueChanged += Line_ValueChanged; 
                    break;

                case Article.TipoCalculo.Superficie:
                    sender.ValueChanged -= Line_ValueChanged;
                    sender.PreuBaseVenda = sender.PreuVenda;
                    sender.PreuVendaIvaInclos = sender.PreuBaseVenda * (1 - ((decimal)sender.DtoLinea)) * (1 + sender.IvaPercent);
                    sender.ImportLinea = ((decimal)sender.Quantitat) * (sender.PreuBaseVenda * (1 - ((decimal)sender.DtoLinea)));
                    sender.ValueChanged += Line_ValueChanged; 
                    break;

                case Article.TipoCalculo.Metros:
                    sender.ValueChanged -= Line_ValueChanged;
                    sender.PreuBaseVenda = sender.PreuVenda;
                    sender.PreuVendaIvaInclos = sender.PreuBaseVenda * (1 - ((decimal)sender.DtoLinea)) * (1 + sender.IvaPercent);
                    sender.ImportLinea = ((decimal)sender.Quantitat) * (sender.PreuBaseVenda * (1 - ((decimal)sender.DtoLinea)));
                    sender.ValueChanged += Line_ValueChanged; 
                    break;

                // For Taula, only ImportLinea is recomputed, as quantity × PreuVenda × (1 −
                // DtoLinea). PreuBaseVenda and PreuVendaIvaInclos keep their previous values.
                case Article.TipoCalculo.Taula:
                    decimal datoQuantitat = sender.Alt>0? ((decimal)sender.Alt): (decimal)sender.Ample;
                    sender.ValueChanged -= Line_ValueChanged;
                    sender.ImportLinea = ((decimal)sender.Quantitat) * sender.PreuVenda * (1 - ((decimal)sender.DtoLinea));
                    sender.ValueChanged += Line_ValueChanged;
                    break;
            }
        }

        /// <summary>
        /// preuArticle holds the resolved tariff id, chosen by the same rule as in
        /// CalculPreuLineaDocument, but here it is not cached in _Id_Tarifa.
        /// </summary>
        private void RecalculateModel()
        {
            int preuArticle = 0;
            if (_Id_Tarifa.HasValue)
                preuArticle = _Id_Tarifa.Value;
            else if (gestorTarifasDefecte.Loaded)
                preuArticle = gestorTarifasDefecte.FilaTarifa.Id_Tarifa;

            // InitItemsElements(true) runs before the tariff check. With no tariff, the method
            // stops after it, and neither the totals nor the description are refreshed.
            InitItemsElements(true);
            if (preuArticle > 0)
            {

         
            // The loop body runs exactly once and builds the single model item from the selected
            // supplier and article.
            for (int j = 0; j < 1; j++)
            {
                MaterialItem newItem = new MaterialItem();
                if (searchingControlProveidor.SelectedItem != null)
                {
                    newItem.Id_Proveidor = (long)searchingControlProveidor.SelectedItem;
                    newItem.NomProveidor = searchingControlProveidor.txtNoms.Text;
                }
                // The article is loaded without detail, mapped into newItem, and priced by
                // FillModelPreu under the tariff. The Article manager is disposed when the using
                // block ends.
                using (Article gestorArticles = new Article())
                {
                    gestorArticles.fillArticleSenseDetall(_Id_Article);
                    DSFamiliesArticles.ArticlesRow fila = gestorArticles.FilaArticle;
                    MappingArticleToMaterialItem(fila, ref newItem);
                    FillModelPreu(newItem, false, preuArticle);
                }
            }

            // The totals must be computed after the model item is priced, and the description is
            // rebuilt after the totals.
            RecalculateMaterials();
            ActualizarDescripcionDetallada();
            }
        }

        /// <summary>
        /// Sums ImportLinea per material category. The resulting amounts go to the summary labels,
        /// to the totalbase field and, for sale documents, to the document line's unit and line
        /// amounts.
        /// </summary>
        private void RecalculateMaterials()
        {
            decimal model = 0; decimal tapajuntas = 0; decimal cristal = 0; decimal persiana = 0; decimal mosquitera = 0;
            decimal acabat = 0; decimal montatge = 0; decimal vari = 0; decimal porte = 0;
            // Tventana is only reset here and is not set anywhere else in this method.
            Tventana = 0;

            decimal tapajuntasvendes = 0; decimal cristalvendes = 0; decimal persianavendes = 0;
            decimal mosquiteravendes = 0;
            decimal acabatvendes = 0; decimal montatgevendes = 0; decimal variavendes = 0; decimal porteVendes = 0;

            // totalbase is a field and is reset before every accumulation, so repeated calls never
            // double-count.
            totalbase = 0;
            //calculos ventana
            if (_modelsItems.Count > 0)
            {
                // The whole model list is classified by its first item's TipusMaterial. For
                // example, if that first item is Vidre, the list's sum goes to cristal and model
                // stays 0.
                switch (_modelsItems[0].TipusMaterial)
                {
                    case Article.TipusMaterial.Model:
                        model = _modelsItems.Sum(m => m.ImportLinea);
                        totalbase += model; break;
                    case Article.TipusMaterial.Tapajunts:
                        tapajuntas = _modelsItems.Sum(m => m.ImportLinea);
                        tapajuntasvendes = tapajuntas;
                        totalbase += tapajuntas;
                        break;
                    case Article.TipusMaterial.Vidre:
                    case Article.TipusMaterial.VidreSAI:
                        cristal = _modelsItems.Sum(m => m.ImportLinea);
                        cristalvendes = cristal;
                        totalbase += cristal; break;
                    case Article.TipusMaterial.Mosquitera:
                        mosquiteravendes = _modelsItems.Sum(m => m.ImportLinea);
                        mosquitera = mosquiteravendes; totalbase += mosquiteravendes;
                        break;
                    case Article.TipusMaterial.Persiana:
                    case Article.TipusMaterial.PersianaElectricaRadioControlada:
                        persiana = _modelsItems.Sum(m => m.ImportLinea);
                        persianavendes = persiana;
                        totalbase += persiana;
                        break;
                    case Article.TipusMaterial.Acabats:
                        acabatvendes = _modelsItems.Sum(m => m.ImportLinea);
                        acabat = acabatvendes;
                        totalbase += acabatvendes;
                        break;
                    case Article.TipusMaterial.Muntatge:
                        montatgevendes = _modelsItems.Sum(m => m.ImportLinea);
                        montatge = montatgevendes;
                        totalbase += montatgevendes;
                        break;
                    case Article.TipusMaterial.Transport:
                        porteVendes = _modelsItems.Sum(m => m.ImportLinea);
                        porte = porteVendes;
                        totalbase += porteVendes;
                        break;
                    case Article.TipusMaterial.Varis:
                        variavendes = _modelsItems.Sum(m => m.ImportLinea);
                        vari = variavendes;
                        totalbase += variavendes;
                        break;
                }
            }
            // Each category list adds to any amount the model switch already placed in that
            // category, and adds its own sum to totalbase. For example, a Tapajunts model worth 30
            // plus a tapajuntas list worth 20 shows tapajuntas as 50.
            if (_tapajuntasItems.Count > 0)
            {
                tapajuntas = tapajuntasvendes + _tapajuntasItems.Sum(m => m.ImportLinea);
                totalbase += _tapajuntasItems.Sum(m => m.ImportLinea);
            }
            if (_cristalesItems.Count > 0)
            {
                cristal = cristalvendes + _cristalesItems.Sum(m => m.ImportLinea);
                totalbase += _cristalesItems.Sum(m => m.ImportLinea);
            }
            if (_persianasItems.Count > 0)
            {
                persiana = persianavendes + _persianasItems.Sum(m => m.ImportLinea);
                totalbase += _persianasItems.Sum(m => m.ImportLinea);
            }
            if (_mosquiterasItems.Count > 0)
            {
                mosquitera = mosquiteravendes + _mosquiterasItems.Sum(m => m.ImportLinea);
                totalbase += _mosquiterasItems.Sum(m => m.ImportLinea);
            }
            if (_acabatsItems.Count > 0)
            {
                acabat = acabatvendes + _acabatsItems.Sum(m => m.ImportLinea);
                totalbase += _acabatsItems.Sum(m => m.ImportLinea);
            }
            if (_montatgesItems.Count > 0)
            {
                montatge = montatgevendes + _montatgesItems.Sum(m => m.ImportLinea);
                totalbase += _montatgesItems.Sum(m => m.ImportLinea);
            }
            if (_transporteItems.Count > 0)
            {
                porte = porteVendes + _transporteItems.Sum(m => m.ImportLinea);
                totalbase += _transporteItems.Sum(m => m.ImportLinea);
            }
            if (_varisItems.Count > 0)
            {
                vari = variavendes + _varisItems.Sum(m => m.ImportLinea);
                totalbase += _varisItems.Sum(m => m.ImportLinea);
            }
            // Purchase documents get no line amounts here. Sale documents get ImportUnitari =
            // totalbase and ImportLinia = totalbase × quantity, or 0 when no quantity is entered.
            if (_lineaDocument != null)
            {
                if (_CurrentTipoDocument.Equals(Document.TipusDocument.AlbaraEntrada) ||
                    _CurrentTipoDocument.Equals(Document.TipusDocument.FacturaCompra) ||
                    _CurrentTipoDocument.Equals(Document.TipusDocument.LiniaComanda))
                {
                   
                }
                else if (_CurrentTipoDocument.Equals(Document.TipusDocument.AlbaraSortida) ||
                        _CurrentTipoDocument.Equals(Document.TipusDocument.TiquetTPV) ||
                        _CurrentTipoDocument.Equals(Document.TipusDocument.FacturaVenda) ||
                        _CurrentTipoDocument.Equals(Document.TipusDocument.Pressupost) || _CurrentTipoDocument.Equals(Document.TipusDocument.AlbaraVenda) ||
                        _CurrentTipoDocument.Equals(Document.TipusDocument.PartManteniment))
                {
                    _lineaDocument["ImportUnitari"] = totalbase;
                    if (TxtQuantitat.Value.HasValue)
                        _lineaDocument["ImportLinia"] = totalbase*Decimal.Parse(TxtQuantitat.Value.ToString());
                    else
                        _lineaDocument["ImportLinia"] = 0;
                }
            }
            // The "c" format uses the current culture's currency symbol and decimals.
            TextAcabats.Text = acabat.ToString("c");
            TextCristal.Text = cristal.ToString("c");
            TextModel.Text = model.ToString("c");
            TextMosquitera.Text = mosquitera.ToString("c");
            TextMuntatge.Text = montatge.ToString("c");
            TextPersiana.Text = persiana.ToString("c");
            TextTapajunts.Text = tapajuntas.ToString("c");
            TextTransport.Text = porte.ToString("c");
            TextVaris.Text = vari.ToString("c");
            // The budget label combines the localized caption with the zero field formatted as
            // currency, not with totalbase.
            TextPressupost.Text = idiomas.total_presupuesto + " " + zero.ToString("c");
            TextSuma.Text = totalbase.ToString("c");

            // _changedPrice becomes true when totalbase differs from _originaPrice, compared as
            // doubles. The flag is left untouched while _IsLoading is set, so loading a line does
            // not mark it as changed.
            if (!_IsLoading)
                _changedPrice = !(_originaPrice == (double) totalbase);
        }

        /// <summary>
        /// Rebuilds LbDescripcioFinestra from the article, series and color descriptions plus the
        /// descriptions of the accessory materials, then redraws the model. The EsborrarDescripcio
        /// setting decides whether lines with no amount are kept.
        /// </summary>
        private void ActualizarDescripcionDetallada()
        {
            try
            {

                // With EsborrarDescripcio on, the description is only built when the model lines
                // sum to more than zero or the document is one of the four listed types. Otherwise
                // the text is cleared and PaintModel(true) is called.
                if (gestorEmpresa.FilaEmpresaConf.EsborrarDescripcio)
                {
                    // When no color name is entered, this block changes nothing, in both
                    // configurations.
                    if (searchingControlColor.txtNoms.Text != "")
                    {
                    if (_modelsItems.Sum(g => g.ImportLinea) > decimal.Zero || (_CurrentTipoDocument.Equals(Document.TipusDocument.PartManteniment) || _CurrentTipoDocument.Equals(Document.TipusDocument.TiquetTPV) || _CurrentTipoDocument.Equals(Document.TipusDocument.LiniaComanda) || _CurrentTipoDocument.Equals(Document.TipusDocument.AlbaraEntrada))) 
                    { 
                        // The article's budget description comes first. The series and color
                        // descriptions are each appended on a new line only when their manager is
                        // loaded and the value is not null.
                        LbDescripcioFinestra.Text = gestorArticles.FilaArticle.DescripcioPressupost;
                        if (gestorAuxSeries.Loaded && !gestorAuxSeries.FilaSerie.IsDescripcioPressupostNull())
                        {
                            LbDescripcioFinestra.Text += System.Environment.NewLine + gestorAuxSeries.FilaSerie.DescripcioPressupost;
                        }
                        if (gestorAuxColores.Loaded && !gestorAuxColores.FilaColor.IsDescripcioNull())
                        {
                            LbDescripcioFinestra.Text += System.Environment.NewLine + gestorAuxColores.FilaColor.Descripcio;
                        }
                        PaintModel(false);
                    }
                    else
                    {
                        LbDescripcioFinestra.Text = "";
                        PaintModel(true);
                    }
                    }
                }
                else
                {
                    if (searchingControlColor.txtNoms.Text != "")
                    {
                    // Without EsborrarDescripcio, the description is built whenever a color name
                    // is entered, regardless of any amounts.
                    LbDescripcioFinestra.Text = gestorArticles.FilaArticle.DescripcioPressupost;
                    if (gestorAuxSeries.Loaded && !gestorAuxSeries.FilaSerie.IsDescripcioPressupostNull())
                    {
                        LbDescripcioFinestra.Text += System.Environment.NewLine + gestorAuxSeries.FilaSerie.DescripcioPressupost;
                    }
                    if (gestorAuxColores.Loaded && !gestorAuxColores.FilaColor.IsDescripcioNull())
                    {
                        LbDescripcioFinestra.Text += System.Environment.NewLine + gestorAuxColores.FilaColor.Descripcio;
                    }
                    PaintModel(false);
                    }
                }
            }
            catch
            {
                // Any exception raised while building the text clears the description and paints
                // the model as in the empty case. The accessory loop below still runs.
                LbDescripcioFinestra.Text = "";
                PaintModel(true);
            }
            var tmpItems = new[] { _tapajuntasItems, _cristalesItems, _persianasItems, _mosquiterasItems, _acabatsItems, _montatgesItems, _transporteItems ,_varisItems}; //el model seleccionado no ha de sortir a la descripció (relació tipusmaterial - relaciotipusarticle), el color tampoc. Tampoc ha de sortir el que es null
            foreach (var item in tmpItems)
            {
                foreach (MaterialItem itm in item)
                {
                    // Descriptions already contained in the text are skipped, except for Vidre
                    // items, which are always appended. An item is only added when a color is
                    // selected and the item has its own Id_Color.
                    if (!LbDescripcioFinestra.Text.Contains(itm.Description) || itm.TipusMaterial == Article.TipusMaterial.Vidre)
                    {
                        if (this.searchingControlColor.SelectedItem != null && itm.Id_Color != null)
                        {
                            if (gestorEmpresa.FilaEmpresaConf.EsborrarDescripcio)
                            {
                                // With EsborrarDescripcio on, items with a zero or negative amount
                                // are left out.
                                if (itm.ImportLinea > decimal.Zero)
                                {
                                    LbDescripcioFinestra.Text += System.Environment.NewLine + itm.Description;
                                }
                            }
                            else
                            {
                                LbDescripcioFinestra.Text += System.Environment.NewLine + itm.Description;
                            }
                        }
                    }
                }
            }

            // The model is recreated and painted last whenever a color name is entered, which
            // overrides the PaintModel calls made earlier in this method.
            if (searchingControlColor.txtNoms.Text != "")
            {

                CreateModel();
                PaintModel(false);
            }
        }
    }
}
