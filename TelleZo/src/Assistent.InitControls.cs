/*
 * Prepares the Assistent window's controls and the working state behind them. It assigns the
 * window as Owner of its searching controls and enables or disables property tabs according to the
 * material type. It also fills the width and height fields according to the calculation type and
 * loads colours into dsColors, which the tapajuntas colour combo then binds to. Each tab's
 * measurement fields get fixed default values. One BindingList<MaterialItem> per category is
 * shared by InitItemsElements, which creates the lists, getCountsOfMateriales, which sums them,
 * and InitGrids, which binds them, so InitGrids must run after InitItemsElements for the grids to
 * show the current lists.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.ComponentModel;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Colors;
using Sys.CoreGestor.DAL.Colors;
using TelleZo.Desing;
using TelleZo.Resources.idiomas;
using TelleZo.Properties;
using Telerik.Windows.Controls;
using static Sys.CoreGestor.BLL.Documents.Document;
using static Sys.CoreGestor.DAL.FamiliesArticles.DSArticlesComplex;

namespace TelleZo
{
    /// <summary>
    /// Lógica de interacción para Assistent.xaml
    /// </summary>
    public partial class Assistent : Window
    {
        /// <summary>
        /// Only sets the SenseHerencia flag on gestorArticles; nothing else in this method touches
        /// the article manager.
        /// </summary>
        void InitArticles()
        {
            this.gestorArticles.SenseHerencia = true;
        }

        /// <summary>
        /// Sets this window as Owner of every searching control, including the second copies ("2")
        /// and the "Item" variants, which InitItemsElements does not reset.
        /// </summary>
        void InitSearchingControls()
        {
            this.searchingControlAcabats.Owner = this;
            this.searchingControlAcabats2.Owner = this;

            this.searchingControlArticle.Owner = this;
            
            this.searchingControlColor.Owner = this;
            this.searchingControlColorsItem.Owner = this;
            
            this.searchingControlCristals.Owner = this;
            this.searchingControlCristals2.Owner = this;

            this.searchingControlModel.Owner = this;
            this.searchingControlMosquiteras.Owner = this;

            this.searchingControlMuntatges.Owner = this;
            this.searchingControlMuntatges2.Owner = this;

            this.searchingControlPersianas.Owner = this;
            this.searchingControlPersianas2.Owner = this;

            this.searchingControlProveidor.Owner = this;
            this.searchingControlProveidorItem.Owner = this;

            this.searchingControlSerie.Owner = this;
            this.searchingControlSeriesItem.Owner = this;

            this.searchingControlTapajunts.Owner = this;
            this.searchingControlTapajunts2.Owner = this;

            this.searchingControlTransports.Owner = this;

            this.searchingControlVaris.Owner = this;
            this.searchingControlVaris2.Owner = this;
        }

        /// <summary>
        /// Maps a material type to which property tabs are usable; each case assigns IsEnabled on
        /// each Prop_ tab it names, so the result does not depend on earlier calls except where a
        /// case skips a control.
        /// </summary>
        void InitTabs(short TipusMaterial)
        {
            switch (TipusMaterial)
            {
                // The finestra case is the only one that enables every tab, and it also enables
                // the tapajuntas search control and grid inside the tab.
                case ((short)TipusMaterials.finestra):
                    this.Prop_model.IsEnabled = true;
                    this.Prop_tapajunts.IsEnabled = true;
                    this.searchingControlTapajunts.IsEnabled = true;
                    this.RadGridTapajunts.IsEnabled = true;
                    this.Prop_Vidre.IsEnabled = true;
                    this.Prop_Persiana.IsEnabled = true;
                    this.Prop_Mosquitera.IsEnabled = true;
                    this.Prop_Acabats.IsEnabled = true;
                    this.Prop_Muntatge.IsEnabled = true;
                    this.Prop_Transport.IsEnabled = true;
                    this.Prop_Varis.IsEnabled = true;
                    break;
                // For puerta the tapajuntas tab stays enabled but its search control and grid are
                // disabled, so that tab can be opened but no tapajuntas can be searched or edited
                // there.
                case ((short)TipusMaterials.puerta):
                    this.Prop_model.IsEnabled = true;
                    this.Prop_tapajunts.IsEnabled = true;
                    this.searchingControlTapajunts.IsEnabled = false;
                    this.RadGridTapajunts.IsEnabled = false;
                    this.Prop_Vidre.IsEnabled = false;
                    this.Prop_Persiana.IsEnabled = true;
                    this.Prop_Mosquitera.IsEnabled = false;
                    this.Prop_Acabats.IsEnabled = true;
                    this.Prop_Muntatge.IsEnabled = true;
                    this.Prop_Transport.IsEnabled = true;
                    this.Prop_Varis.IsEnabled = true;
                    break;
                // From here on, the cases assign only the Prop_ tabs, so searchingControlTapajunts
                // and RadGridTapajunts keep whatever state the last finestra or puerta call left
                // them in.
                case ((short)TipusMaterials.Ventana):
                    this.Prop_model.IsEnabled = true;
                    this.Prop_tapajunts.IsEnabled = false;
                    this.Prop_Vidre.IsEnabled = true;
                    this.Prop_Persiana.IsEnabled = false;
                    this.Prop_Mosquitera.IsEnabled = false;
                    this.Prop_Acabats.IsEnabled = true;
                    this.Prop_Muntatge.IsEnabled = true;
                    this.Prop_Transport.IsEnabled = true;
                    this.Prop_Varis.IsEnabled = true;
                    break;
                case ((short)TipusMaterials.Tapeta):
                    this.Prop_model.IsEnabled = true;
                    this.Prop_tapajunts.IsEnabled = false;
                    this.Prop_Vidre.IsEnabled = false;
                    this.Prop_Persiana.IsEnabled = false;
                    this.Prop_Mosquitera.IsEnabled = false;
                    this.Prop_Acabats.IsEnabled = true;
                    this.Prop_Muntatge.IsEnabled = true;
                    this.Prop_Transport.IsEnabled = true;
                    this.Prop_Varis.IsEnabled = true;
                    break;
                case ((short)TipusMaterials.bloc_de_cristal):
                    this.Prop_model.IsEnabled = true;
                    this.Prop_tapajunts.IsEnabled = false;
                    this.Prop_Vidre.IsEnabled = false;
                    this.Prop_Persiana.IsEnabled = true;
                    this.Prop_Mosquitera.IsEnabled = false;
                    this.Prop_Acabats.IsEnabled = true;
                    this.Prop_Muntatge.IsEnabled = true;
                    this.Prop_Transport.IsEnabled = true;
                    this.Prop_Varis.IsEnabled = true;
                    break;
                case ((short)TipusMaterials.armario):
                    this.Prop_model.IsEnabled = true;
                    this.Prop_tapajunts.IsEnabled = false;
                    this.Prop_Vidre.IsEnabled = false;
                    this.Prop_Persiana.IsEnabled = false;
                    this.Prop_Mosquitera.IsEnabled = false;
                    this.Prop_Acabats.IsEnabled = true;
                    this.Prop_Muntatge.IsEnabled = true;
                    this.Prop_Transport.IsEnabled = true;
                    this.Prop_Varis.IsEnabled = true;
                    break;
                case ((short)TipusMaterials.escalera):
                    this.Prop_model.IsEnabled = true;
                    this.Prop_tapajunts.IsEnabled = false;
                    this.Prop_Vidre.IsEnabled = false;
                    this.Prop_Persiana.IsEnabled = false;
                    this.Prop_Mosquitera.IsEnabled = false;
                    this.Prop_Acabats.IsEnabled = true;
                    this.Prop_Muntatge.IsEnabled = true;
                    this.Prop_Transport.IsEnabled = true;
                    this.Prop_Varis.IsEnabled = true;
                    break;
                // barandilla also disables the acabats and muntatge tabs, leaving only model,
                // transport and varis enabled.
                case ((short)TipusMaterials.barandilla):
                    this.Prop_model.IsEnabled = true;
                    this.Prop_tapajunts.IsEnabled = false;
                    this.Prop_Vidre.IsEnabled = false;
                    this.Prop_Persiana.IsEnabled = false;
                    this.Prop_Mosquitera.IsEnabled = false;
                    this.Prop_Acabats.IsEnabled = false;
                    this.Prop_Muntatge.IsEnabled = false;
                    this.Prop_Transport.IsEnabled = true;
                    this.Prop_Varis.IsEnabled = true;
                    break;
                // cementerio leaves only the model and varis tabs enabled.
                case ((short)TipusMaterials.cementerio):
                    this.Prop_model.IsEnabled = true;
                    this.Prop_tapajunts.IsEnabled = false;
                    this.Prop_Vidre.IsEnabled = false;
                    this.Prop_Persiana.IsEnabled = false;
                    this.Prop_Mosquitera.IsEnabled = false;
                    this.Prop_Acabats.IsEnabled = false;
                    this.Prop_Muntatge.IsEnabled = false;
                    this.Prop_Transport.IsEnabled = false;
                    this.Prop_Varis.IsEnabled = true;
                    break;
                case ((short)TipusMaterials.otro):
                    this.Prop_model.IsEnabled = true;
                    this.Prop_tapajunts.IsEnabled = false;
                    this.Prop_Vidre.IsEnabled = false;
                    this.Prop_Persiana.IsEnabled = false;
                    this.Prop_Mosquitera.IsEnabled = false;
                    this.Prop_Acabats.IsEnabled = true;
                    this.Prop_Muntatge.IsEnabled = true;
                    this.Prop_Transport.IsEnabled = true;
                    this.Prop_Varis.IsEnabled = true;
                    break;
                // Any unlisted type enables only the model tab and disables all the others.
                default:
                    this.Prop_model.IsEnabled = true;
                    this.Prop_tapajunts.IsEnabled = false;
                    this.Prop_Vidre.IsEnabled = false;
                    this.Prop_Persiana.IsEnabled = false;
                    this.Prop_Mosquitera.IsEnabled = false;
                    this.Prop_Acabats.IsEnabled = false;
                    this.Prop_Muntatge.IsEnabled = false;
                    this.Prop_Transport.IsEnabled = false;
                    this.Prop_Varis.IsEnabled = false;
                    break;
            }
        }

        /// <summary>
        /// Fills TxtAmple and TxtAlt for the given calculation type, and sets whether each can be
        /// edited. Values come from _model.Dimensiones (X to width, Y to height), or from
        /// _rowArticleComplex when _IsArticleComplex is set, so that row must be loaded whenever
        /// the flag is true.
        /// </summary>
        void InitPropietats(int TipusCalcul)
        {
            switch (TipusCalcul)
            {
                case ((int)TiposCalculo.Standar):
                    // With no model, both fields are zeroed but their IsEnabled is left unchanged;
                    // they are enabled only when a model exists.
                    if (this._model == null)
                    {
                        this.TxtAlt.Value = 0;
                        this.TxtAmple.Value = 0;
                    }
                    else
                    {
                        if (!_IsArticleComplex)
                        {
                            this.TxtAmple.Value = this._model.Dimensiones.X;
                            this.TxtAlt.Value = this._model.Dimensiones.Y;
                        }
                        else
                        {
                            this.TxtAmple.Value = _rowArticleComplex.Ample;
                            this.TxtAlt.Value = _rowArticleComplex.Alt;
                        }
                        this.TxtAlt.IsEnabled = true;
                        this.TxtAmple.IsEnabled = true;
                    }
                    break;
                // Linear-metre pricing depends only on width. With no model the width defaults to
                // 1000 and the height to 0. In every case the height field is disabled and the
                // width field enabled.
                case ((int)TiposCalculo.MetroLineal_por_cm):
                    if (this._model == null)
                    {
                        this.TxtAlt.Value = 0;
                        this.TxtAmple.Value = 1000;
                    }
                    else
                    {
                        if (!_IsArticleComplex)
                        {
                            this.TxtAmple.Value = this._model.Dimensiones.X;
                            this.TxtAlt.Value = this._model.Dimensiones.Y;
                        }
                        else
                        {
                            this.TxtAmple.Value = _rowArticleComplex.Ample;
                            this.TxtAlt.Value = _rowArticleComplex.Alt;
                        }
                    }
                    // These two assignments sit outside the if/else, so they apply whether or not
                    // a model is loaded, unlike the Standar case.
                    this.TxtAlt.IsEnabled = false;
                    this.TxtAmple.IsEnabled = true;
                    break;
                // The square-metre and per-unit cases load values the same way as Standar, but
                // enable both fields even when no model is loaded.
                case ((int)TiposCalculo.Precio_por_Metro_Cuadrado):
                    if (this._model == null)
                    {
                        this.TxtAlt.Value = 0;
                        this.TxtAmple.Value = 0;
                    }
                    else
                    {
                        if (!_IsArticleComplex)
                        {
                            this.TxtAmple.Value = this._model.Dimensiones.X;
                            this.TxtAlt.Value = this._model.Dimensiones.Y;
                        }
                        else
                        {
                            this.TxtAmple.Value = _rowArticleComplex.Ample;
                            this.TxtAlt.Value = _rowArticleComplex.Alt;
                        }
                    }
                    this.TxtAlt.IsEnabled = true;
                    this.TxtAmple.IsEnabled = true;
                    break;
                case ((int)TiposCalculo.Precio_por_Unidad):
                    if (this._model == null)
                    {
                        this.TxtAlt.Value = 0;
                        this.TxtAmple.Value = 0;
                    }
                    else
                    {
                        if (!_IsArticleComplex)
                        {
                            this.TxtAmple.Value = this._model.Dimensiones.X;
                            this.TxtAlt.Value = this._model.Dimensiones.Y;
                        }
                        else
                        {
                            this.TxtAmple.Value = _rowArticleComplex.Ample;
                            this.TxtAlt.Value = _rowArticleComplex.Alt;
                        }
                    }
                    this.TxtAlt.IsEnabled = true;
                    this.TxtAmple.IsEnabled = true;
                    break;
                // Unknown calculation types leave both fields' values and enabled state untouched.
                default:
                    break;
            }
        }

        /// <summary>
        /// Clears the window name and description labels, then has gestorColores load all colours
        /// and merges its DataSet into dsColors, which the tapajuntas colour combo is bound to.
        /// </summary>
        void InitColors()
        {
            LbNomFinestra.Text = "";
            LbDescripcioFinestra.Text = "";
            gestorColores.fillAllColor();
            // Merge adds gestorColores' rows to the existing dsColors instead of replacing the
            // dataset, so the combo bound to dsColors.Colors keeps the same table object.
            dsColors.Merge(gestorColores.DataSet);
        }

        /// <summary>
        /// inicia el options segons el presupuesto
        /// </summary>
        void InitTextBlocks()
        {
            // Chooses the LbPresupuesto caption from the current document type: both albaran types
            // share one text, both comanda types share another, and abono invoice and sale
            // settlement share "factura".
            switch (this._CurrentTipoDocument)
            {
                case TipusDocument.Albaran_de_abono:
                case TipusDocument.Albarà_de_venda:
                    LbPresupuesto.Text = idiomas.albaran;
                    break;
                case TipusDocument.Comanda_de_compra:
                case TipusDocument.Comanda_de_venta:
                    LbPresupuesto.Text = idiomas.pedido;
                    break;
                case TipusDocument.Factura_d_abonament:
                case TipusDocument.Liquidacio_de_Venda:
                    LbPresupuesto.Text = idiomas.factura;
                    break;
                case TipusDocument.Pressupost_de_venda:
                    LbPresupuesto.Text = idiomas.presupuesto;
                    break;
                // Other document types hide the document, number and client labels. No case sets
                // them visible again, so they stay hidden for the rest of the window's life once
                // hidden.
                default:
                    this.LbPresupuesto.Visibility = Visibility.Hidden;
                    this.LbNumero.Visibility = Visibility.Hidden;
                    this.LbClient.Visibility = Visibility.Hidden;
                    break;
            }
            // The colours are loaded on every call whatever the document type, so callers that
            // need dsColors filled rely on this call.
            InitColors();
        }



        /// <summary>
        /// Resets the persiana tab: box unchecked, persiana width 300 and junquillo width 10.
        /// </summary>
        void InitPersianaTab()
        {
            chkPersianaCajon.IsChecked = false;
            txtPersianaAncho.Value = 300;
            txtAnchoJunquillo.Value = 10;
        }

        /// <summary>
        /// Binds the exterior tapajuntas colour combo to the colour table and sets all eight
        /// tapajuntas widths (four sides, inner and exterior) to 40.
        /// </summary>
        void InitTapajuntasTab()
        {
            cmbColorTapajuntaExt.DataContext = dsColors;
            cmbColorTapajuntaExt.ItemsSource = dsColors.Colors;
            // The selected value is the colour's Id_Color column while the Nom column is shown, so
            // code that reads SelectedValue gets the id, not the name.
            cmbColorTapajuntaExt.SelectedValuePath = dsColors.Colors.Id_ColorColumn.ColumnName;
            cmbColorTapajuntaExt.DisplayMemberPath = dsColors.Colors.NomColumn.ColumnName;

            txtAnchoDret.Value = 40;
            txtAnchoDretExt.Value = 40;
            txtAnchoInferior.Value = 40;
            txtAnchoInferiorExt.Value = 40;
            txtAnchoIzquierdo.Value = 40;
            txtAnchoIzquierdoExt.Value = 40;
            txtAnchoSuperior.Value = 40;
            txtAnchoSuperiorExt.Value = 40;

        }

        /// <summary>
        /// Sets all four frame side widths to 30.
        /// </summary>
        void InitMarcosTab()
        {
            txtMarcoAnchoDret.Value = 30;
            txtMarcoAnchoInferior.Value = 30;
            txtMarcoAnchoIzquierdo.Value = 30;
            txtMarcoAnchoSuperior.Value = 30;
        }

        /// <summary>
        /// Sets all four leaf side widths to 40, then fills the model-type combo and, from its
        /// first entry, the opening-type combo.
        /// </summary>
        void InitHojasTab()
        {
            txtHojaAnchoDret.Value = 40;
            txtHojaAnchoInferior.Value = 40;
            txtHojaAnchoIzquierdo.Value = 40;
            txtHojaAnchoSuperior.Value = 40;
            cmbTipoModelo.ItemsSource = ModeloSupport.getListTipoModeloItem();
            // The index must be set before SelectedValue is read below. If the model-type list is
            // empty, SelectedValue stays null and the ToString call throws.
            cmbTipoModelo.SelectedIndex = 0;
            // The opening types depend on the chosen model type. The selected value's string form
            // must parse as an int, or int.Parse throws FormatException. This list is built only
            // here, for the first model type.
            cmbTipoApertura.ItemsSource =
                ModeloSupport.getListTipoAperturaItem(int.Parse(cmbTipoModelo.SelectedValue.ToString()));
            cmbTipoApertura.SelectedIndex = 0;
        }


        /// <summary>
        /// Returns the total number of material lines across the eight accessory lists;
        /// _modelsItems is not counted. For example, 2 tapajuntas and 1 cristal with the rest empty
        /// give 3. Every list must be non-null, which InitItemsElements ensures.
        /// </summary>
        int getCountsOfMateriales()
        {
            return _tapajuntasItems.Count + _cristalesItems.Count + _persianasItems.Count + _mosquiterasItems.Count +
               _acabatsItems.Count + _montatgesItems.Count + _transporteItems.Count + _varisItems.Count;
        }


        /// <summary>
        /// Replaces each category list with a new empty BindingList, keeping the existing model
        /// list when initmodels is false. Grids still bound to the old lists show them until
        /// InitGrids rebinds.
        /// </summary>
        void InitItemsElements(bool initmodels)
        {
            if(initmodels) _modelsItems = new BindingList<MaterialItem>();
            _tapajuntasItems = new BindingList<MaterialItem>();
            _cristalesItems = new BindingList<MaterialItem>();
            _persianasItems = new BindingList<MaterialItem>();
            _mosquiterasItems = new BindingList<MaterialItem>();
            _acabatsItems = new BindingList<MaterialItem>();
            _montatgesItems = new BindingList<MaterialItem>();
            _transporteItems = new BindingList<MaterialItem>();
            _varisItems = new BindingList<MaterialItem>();

            // Clears the selection and typed text of each main search control. Any exception is
            // swallowed, and the resets after the failing line are skipped, so the later search
            // controls may keep their old text.
            try
            {
                searchingControlModel.SelectedItem = null;
                searchingControlModel.txtNoms.Text = "";
                searchingControlTapajunts.SelectedItem = null;
                searchingControlTapajunts.txtNoms.Text = "";
                searchingControlCristals.SelectedItem = null;
                searchingControlCristals.txtNoms.Text = "";
                searchingControlPersianas.SelectedItem = null;
                searchingControlPersianas.txtNoms.Text = "";
                searchingControlMosquiteras.SelectedItem = null;
                searchingControlMosquiteras.txtNoms.Text = "";
                searchingControlAcabats.SelectedItem = null;
                searchingControlAcabats.txtNoms.Text = "";
                searchingControlMuntatges.SelectedItem = null;
                searchingControlMuntatges.txtNoms.Text = "";
                searchingControlTransports.SelectedItem = null;
                searchingControlTransports.txtNoms.Text = "";
                searchingControlVaris.SelectedItem = null;
                searchingControlVaris.txtNoms.Text = "";
            }
            catch (Exception)
            {
            }
        }

        
        /// <summary>
        /// Rebinds each grid to the list object currently held in its field, so it must follow
        /// InitItemsElements; otherwise the grids keep showing the replaced lists.
        /// </summary>
        void InitGrids()
        {
            // ItemsSource is detached before Items.Clear so the grid's own item collection is
            // emptied before the new list is bound and Rebind refreshes the view; every grid below
            // follows the same four steps.
            RadGridModel.ItemsSource = null;
            RadGridModel.Items.Clear();
            RadGridModel.ItemsSource = _modelsItems;
            RadGridModel.Rebind();
            
            RadGridAcabat.ItemsSource = null;
            RadGridAcabat.Items.Clear();
            RadGridAcabat.ItemsSource = _acabatsItems;
            RadGridAcabat.Rebind();

            RadGridMosquitera.ItemsSource = null;
            RadGridMosquitera.Items.Clear();
            RadGridMosquitera.ItemsSource = _mosquiterasItems;
            RadGridMosquitera.Rebind();

            RadGridMuntatge.ItemsSource = null;
            RadGridMuntatge.Items.Clear();
            RadGridMuntatge.ItemsSource = _montatgesItems;
            RadGridMuntatge.Rebind();

            RadGridPersiana.ItemsSource = null;
            RadGridPersiana.Items.Clear();
            RadGridPersiana.ItemsSource = _persianasItems;
            RadGridPersiana.Rebind();

            RadGridTapajunts.ItemsSource = null;
            RadGridTapajunts.Items.Clear();
            RadGridTapajunts.ItemsSource = _tapajuntasItems;
            RadGridTapajunts.Rebind();

            RadGridTransport.ItemsSource = null;
            RadGridTransport.Items.Clear();
            RadGridTransport.ItemsSource = _transporteItems;
            RadGridTransport.Rebind();

            RadGridVaris.ItemsSource = null;
            RadGridVaris.Items.Clear();
            RadGridVaris.ItemsSource = _varisItems;
            RadGridVaris.Rebind();

            RadGridVidre.ItemsSource = null;
            RadGridVidre.Items.Clear();
            RadGridVidre.ItemsSource = _cristalesItems;
            RadGridVidre.Rebind();
        }
    }
}
