/*
 * Holds the per-tab button handlers of the Assistent window, one region per tab. Each tab has a
 * delete button that empties that tab's own combos, text boxes, checkboxes and reference label.
 * Most tabs also have colour, series and supplier buttons. Each of these takes the object from the
 * tab's main combo via Buscar.ObjectCombo and opens a Llistes picker with it. When the picker
 * returns a non-null choice, the handler passes it to CoordinacioPassarelles with
 * Buscar.PassarellaPedido(), "codi" and a key built from a prefix and a tab suffix, such as "Col"
 * + "Tap" or "Pro" + "Vid". Several delete handlers also reset chkPreuTancament, a checkbox shared
 * across tabs.
 */
using Core;
using Core.AccesADades;
using CoreControls.Base;
using CoreGestor;
using CoreGestor.Informes;
using TelleZo.Funcions.Grid;
using TelleZo.Cataleg.Busqueda;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace TelleZo
{
    /// <summary>
    /// Interaction logic for Assistent.xaml
    /// </summary>
    public partial class Assistent : Window {

        #region PESTANYA TAPAJUNTS

        /// <summary>
        /// Empties the tapajunt tab, starting with the main combo and then its type and price
        /// fields. It also unticks chkPreuTancament, so clearing this tab affects that shared flag
        /// for every tab. It blanks the reference label by assigning an empty string.
        /// </summary>
        private void btnDeleteTapajunt_Click(object sender, RoutedEventArgs e)
        {
            cbTapajunt.Clear();

            cbTapajuntTipus.Clear();
            txtPrecioTapajunts.Clear();
            txtPreciPerGruix.Clear();
            txtReferenciaTapajunt.Clear();
            chkPreuTancament.IsChecked = false;
            chkTapajuntFabricant.IsChecked = false;
            chkTapajuntNoEditable.IsChecked = false;
            txtUltimPreuObtingutTapajunts.Clear();
            lblNomReferenciaTapajunts.Content = "";
        }

        /// <summary>
        /// A null result from Llistes.Colorer means no colour was picked, and then nothing is
        /// passed on. Otherwise the colour goes out under the key "ColTap".
        /// </summary>
        private void btnColorTapajunts_Click(object sender, RoutedEventArgs e)
        {
            CoreGestor.Catalegs.Colors.Colors.GosColClass color = Llistes.Colorer(Buscar.ObjectCombo(cbTapajunt));
            if (color != null) {
                CoordinacioPassarelles(this, Buscar.PassarellaPedido(), "ColTap", "codi", color);
            }
        }

        /// <summary>
        /// Of all the series handlers here, this is the only one that recomputes a price after the
        /// selection is passed on.
        /// </summary>
        private void btnSerieTapajunts_Click(object sender, RoutedEventArgs e)
        {
            Series.SeriesClass serie = Llistes.Serier(Buscar.ObjectCombo(cbTapajunt));
            if (serie != null) {
                CoordinacioPassarelles(this, Buscar.PassarellaPedido(), "SerTap", "codi", serie);
                // Runs only when a series was chosen, after CoordinacioPassarelles, and with the
                // same "SerTap" key used for that call.
                CalcularPrecioSegunGruixDeLaSeriSeleccionada("SerTap");
            }
        }

        /// <summary>
        /// The supplier picked from Llistes.Proveidors for the tapajunt combo is passed on under
        /// "ProTap". No table is loaded first, unlike the supplier handlers of the later tabs.
        /// </summary>
        private void btnProveidorTapajunts_Click(object sender, RoutedEventArgs e)
        {
            CoreGestor.ProductesACompra.Proveidor.ProveidorClass serie = Llistes.Proveidors(Buscar.ObjectCombo(cbTapajunt));
            if (serie != null) {
                CoordinacioPassarelles(this, Buscar.PassarellaPedido(), "ProTap", "codi", serie);
            }
        }
        #endregion

        #region PESTANYA CRISTALS
        /// <summary>
        /// Empties the glass tab. It has no type combo or per-thickness price to clear. It does
        /// reset the shared chkPreuTancament, like the tapajunt tab.
        /// </summary>
        private void btnDeleteCristal_Click(object sender, RoutedEventArgs e)
        {
            cbVidre.Clear();

            txtPrecioVidre.Clear();
            txtReferenciaVidre.Clear();


            chkPreuTancament.IsChecked = false;
            chkVidreFabricant.IsChecked = false;
            chkVidreNoEditable.IsChecked = false;
            txtUltimPreuObtingutVidre.Clear();
            lblNomReferenciaVidre.Content = "";
        }
        /// <summary>
        /// Uses the glass-specific colour picker, Llistes.ColorerVidre, rather than
        /// Llistes.Colorer, and passes the result under "ColVid".
        /// </summary>
        private void btnColorVidre_Click(object sender, RoutedEventArgs e)
        {
            CoreGestor.Catalegs.Colors.Colors.GosColClass color = Llistes.ColorerVidre(Buscar.ObjectCombo(cbVidre));
            if (color != null) {
                CoordinacioPassarelles(this, Buscar.PassarellaPedido(), "ColVid", "codi", color);
            }

        }

        /// <summary>
        /// Unlike the tapajunt series handler, choosing a glass series triggers no price
        /// recalculation; the selection is only passed on under "SerVid".
        /// </summary>
        private void btnSerieVidre_Click(object sender, RoutedEventArgs e)
        {
            Series.SeriesClass serie = Llistes.SerierVidre(Buscar.ObjectCombo(cbVidre));
            if (serie != null) {
                CoordinacioPassarelles(this, Buscar.PassarellaPedido(), "SerVid", "codi", serie);
            }
        }

        /// <summary>
        /// The picked supplier is passed on under "ProVid"; a null result from the picker skips the
        /// call.
        /// </summary>
        private void btnProveidorVidre_Click(object sender, RoutedEventArgs e)
        {
            CoreGestor.ProductesACompra.Proveidor.ProveidorClass serie = Llistes.Proveidors(Buscar.ObjectCombo(cbVidre));
            if (serie != null) {

                CoordinacioPassarelles(this, Buscar.PassarellaPedido(), "ProVid", "codi", serie);

            }

        }

        #endregion

        #region PESTANYA PERSIANES

        /// <summary>
        /// Clears every blind field, including the dimension copies held in the TelleZo boxes and
        /// both the editable and non-editable supplements. It leaves chkPreuTancament as it is,
        /// unlike the other tabs.
        /// </summary>
        private void btnDeletePersiana_Click(object sender, RoutedEventArgs e)
        {
            cbPersiana.Clear();

            cbPersianaTancament.Clear();
            // The blind reset refreshes four grids in total: this one, interleaved with the combo
            // resets, and calcLamaGrid, guiesGrid and fixacionsGrid further down.
            varisGrid.Refrescar();
            cbPersianaTipus.Clear();
            cbPersianaLama.Clear();

            cbPersianaGuia.Clear();
            cbPersianaEixa.Clear();
            txtAmpladaLama.Clear();
            txtPrecioPersiana.Clear();
            txtPrecioAmpladaLamaPersiana.Clear();
            txtPrecioAccionamentPersiana.Clear();
            chkPersianaFabricant.IsChecked = false;

            chkPersianaNoEditable.IsChecked = false;
            chkPolissaPersiana.IsChecked = false;
            cbPersianaTipusPolissa.Clear();
            cbPeuPersiana.Clear();
            cbFormaPersiana.Clear();
            cbAnclatgePersiana.Clear();
            cbKitFixacioPersiana.Clear();
            txtAmplePersiana.Clear();
            // Each dimension has two boxes, the typed value and the copy ending in DesdeTelleZo.
            // Both are emptied so the two stay in step.
            txtAmplePersianaDesdeTelleZo.Clear();
            txtAlturaPersiana.Clear();
            txtAlturaPersianaDesdeTelleZo.Clear();
            cbColorGuiesPersiana.Clear();
            txtObservaciones.Clear();
            txtReferenciaPersiana.Clear();
            txtUltimPreuObtingutPersiana.Clear();
            lblNomReferenciaPersiana.Content = "";
            calcLamaGrid.Refrescar();
            guiesGrid.Refrescar();
            fixacionsGrid.Refrescar();
            txtSuplementAlturaPersiana.Clear();
            txtSuplementAmplePersiana.Clear();
            txtSuplementAlturaPersianaEditable.Clear();
            txtSuplementAmplePersianaEditable.Clear();
            // edicioFormules is a field of the class rather than a control. It is set to false
            // only after every control and grid of the tab has been reset.
            edicioFormules = false;
        }

        #endregion

        #region PESTANYA MOSQUITERA

        /// <summary>
        /// Empties the mosquito-net tab, including the roller combo, the recollection combo and the
        /// width box, and resets the shared chkPreuTancament.
        /// </summary>
        private void btnDeleteMosquitera_Click(object sender, RoutedEventArgs e)
        {
            cbMosquitera.Clear();

            cbColorMosquitera.Clear();
            cbEnrotllable.Clear();
            txtPrecioMosquitera.Clear();
            txtAncoVeneciana.Clear();
            TxtUltimPreuObtingutMosquitera.Clear();
            txtReferenciaMosquitera.Clear();
            cbRecollida.Clear();
            chkPreuTancament.IsChecked = false;
            chkMosquiteraFabricant.IsChecked = false;
            chkMosquiteraNoEditable.IsChecked = false;
            lblNomReferenciaMosquitera.Content = "";
        }

        /// <summary>
        /// Uses the mosquito-net variant Llistes.ColorerMo; the chosen colour is passed on under
        /// "ColMo".
        /// </summary>
        private void btnColorMosquitera_Click(object sender, RoutedEventArgs e)
        {
            CoreGestor.Catalegs.Colors.Colors.GosColClass color = Llistes.ColorerMo(Buscar.ObjectCombo(cbMosquitera));
            if (color != null) {
                CoordinacioPassarelles(this, Buscar.PassarellaPedido(), "ColMo", "codi", color);
            }

        }

        private void btnSerieMosquitera_Click(object sender, RoutedEventArgs e)
        {
            // Here the Series table is loaded before the picker opens, even if nothing is then
            // chosen. The acabat and muntatge handlers load it only after a pick.
            Core.MySql.CarregarTabla("Series");
            Series.SeriesClass serie = Llistes.SerierMo(Buscar.ObjectCombo(cbMosquitera));
            if (serie != null) {
                CoordinacioPassarelles(this, Buscar.PassarellaPedido(), "SerMo", "codi", serie);
            }
        }

        private void btnProveidorMosquitera_Click(object sender, RoutedEventArgs e)
        {
            CoreGestor.ProductesACompra.Proveidor.ProveidorClass serie = Llistes.Proveidors(Buscar.ObjectCombo(cbMosquitera));
            if (serie != null) {
                // The Proveidors table is loaded only once a supplier has been picked, and before
                // the coordination call that uses it.
                Core.MySql.CarregarTabla("Proveidors");
                CoordinacioPassarelles(this, Buscar.PassarellaPedido(), "ProMo", "codi", serie);

            }

        }
        #endregion

        #region PESTANYA ACABATS

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// Empties the finish tab's gloss, finish, colour and type combos plus its reference and
        /// price, and resets the shared chkPreuTancament.
        /// </summary>
        private void btnDeleteAcabat_Click(object sender, RoutedEventArgs e)
        {
            cbAcabat.Clear();

            cbPersianaBrillo.Clear();
            cbPersianaAcabat.Clear();
            cbPersianaColor.Clear();
            txtAcabatReferencia.Clear();
            txtAcabatPrecio.Clear();
            cbAcabatTipus.Clear();
            chkPreuTancament.IsChecked = false;

            chkAcabatFabricant.IsChecked = false;

            chkAcabatNoEditable.IsChecked = false;
            txtUltimPreuObtingutAcabat.Clear();
            lblNomReferenciaAcabat.Content = "";
        }


        private void TextBox_KeyUp(object sender, KeyEventArgs e)
        {

        }
        /// <summary>
        /// Uses Llistes.ColorerAcabats for the finish combo and passes the result under
        /// "ColAcabat".
        /// </summary>
        private void btnColorAcabats_Click(object sender, RoutedEventArgs e)
        {
            CoreGestor.Catalegs.Colors.Colors.GosColClass color = Llistes.ColorerAcabats(Buscar.ObjectCombo(cbAcabat));
            if (color != null) {
                CoordinacioPassarelles(this, Buscar.PassarellaPedido(), "ColAcabat", "codi", color);

            }
        }

        /// <summary>
        /// Uses the same Llistes.Serier picker as the tapajunt tab, but loads the Series table
        /// after the pick and recomputes no price.
        /// </summary>
        private void btnSerieAcabat_Click(object sender, RoutedEventArgs e)
        {
            Series.SeriesClass serie = Llistes.Serier(Buscar.ObjectCombo(cbAcabat));
            if (serie != null) {
                Core.MySql.CarregarTabla("Series");
                CoordinacioPassarelles(this, Buscar.PassarellaPedido(), "SerAcabat", "codi", serie);

            }
        }


        /// <summary>
        /// Loads Proveidors after a non-null pick, then passes the supplier on under "ProAcabat".
        /// </summary>
        private void btnProveidorAcabat_Click(object sender, RoutedEventArgs e)
        {
            CoreGestor.ProductesACompra.Proveidor.ProveidorClass serie = Llistes.Proveidors(Buscar.ObjectCombo(cbAcabat));
            if (serie != null) {
                Core.MySql.CarregarTabla("Proveidors");

                CoordinacioPassarelles(this, Buscar.PassarellaPedido(), "ProAcabat", "codi", serie);

            }

        }
        #endregion

        #region PESTANYA MUNTATGE

        /// <summary>
        /// Empties the assembly tab's blind-related combos and prices. It also clears
        /// Formules.Persianes.Muntatge, which is reached through Formules rather than held by a
        /// control on this tab.
        /// </summary>
        private void btnDeleteMuntatge_Click(object sender, RoutedEventArgs e)
        {
            cbMuntatge.Clear();

            cbPersianaBomes.Clear();
            cbPersianaEscopidora.Clear();
            cbPersianaContraply.Clear();
            cbPersianaPolissonEntregat.Clear();
            cbPersianaArmariFrontis.Clear();
            cbPersianaRegistrableArmari.Clear();
            cbPersianaCasquilloTancament.Clear();
            chkPreuTancament.IsChecked = false;

            chkMuntatgeFabricant.IsChecked = false;

            chkMuntatgeNoEditable.IsChecked = false;
            Formules.Persianes.Muntatge.Clear();
            txtMuntatgePrecio.Clear();
            cbMuntatgeTipus.Clear();

            txtUltimPreuObtingutMuntatge.Clear();
            lblNomReferenciaMuntatge.Content = "";
        }

        private void btnColorMuntatge_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Assembly series use their own SeriesClass type from CoreGestor.Catalegs.Los.Muntatge and
        /// their own picker, Llistes.SerierMuntatge. The Series table is loaded only after a pick.
        /// </summary>
        private void btnSerieMuntatge_Click(object sender, RoutedEventArgs e)
        {
            CoreGestor.Catalegs.Los.Muntatge.SeriesClass serie = Llistes.SerierMuntatge(Buscar.ObjectCombo(cbMuntatge));
            if (serie != null) {
                Core.MySql.CarregarTabla("Series");
                CoordinacioPassarelles(this, Buscar.PassarellaPedido(), "SerMuntatge", "codi", serie);

            }
        }

        /// <summary>
        /// Same pattern as the other supplier handlers: pick, load Proveidors only if something was
        /// chosen, then pass it on under "ProMuntatge".
        /// </summary>
        private void btnProveidorMuntatge_Click(object sender, RoutedEventArgs e)
        {
            CoreGestor.ProductesACompra.Proveidor.ProveidorClass serie = Llistes.Proveidors(Buscar.ObjectCombo(cbMuntatge));
            if (serie != null) {
                Core.MySql.CarregarTabla("Proveidors");

                CoordinacioPassarelles(this, Buscar.PassarellaPedido(), "ProMuntatge", "codi", serie);

            }

        }

        #endregion

        #region PESTANYA VARIS
        /// <summary>
        /// The transport reset, unlike most tabs, leaves chkPreuTancament untouched. Besides its
        /// controls it clears ObtenirTransport.
        /// </summary>
        private void btnDeleteTransport_Click(object sender, RoutedEventArgs e)
        {
            cbTransport.Clear();

            cbTransportReferencia.Clear();
            cbTransportTipus.Clear();
            txtTransportPrecio.Clear();
            chkTransportFabricant.IsChecked = false;

            chkTransportNoEditable.IsChecked = false;
            cbTransportMedicion.Clear();
            ObtenirTransport.Clear();
            txtUltimPreuObtingutTransport.Clear();
            lblNomReferenciaTransport.Content = "";
        }
        /// <summary>
        /// The miscellaneous reset also leaves chkPreuTancament as it is; it clears the unit and
        /// type combos, price, reference and description.
        /// </summary>
        private void btnDeleteVaris_Click(object sender, RoutedEventArgs e)
        {
            cbVaris.Clear();

            cbVarisUnidad.Clear();
            cbVarisTipus.Clear();
            txtVarisPrecio.Clear();
            chkVarisFabricant.IsChecked = false;
            chkVarisNoEditable.IsChecked = false;
            txtUltimPreuObtingutVaris.Clear();
            txtVarisReferencia.Clear();

            txtVarisDescripcio.Clear();
            lblNomReferenciaVaris.Content = "";
        }

        private void btnColorVaris_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnSerieVaris_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnProveidorVaris_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnColorTransport_Click(object sender, RoutedEventArgs e)
        {

        }

        private void btnSerieTransport_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Transport is the only tab in this region with a working picker. Its supplier is passed
        /// on under "ProTransport" after Proveidors is loaded.
        /// </summary>
        private void btnProveidorTransport_Click(object sender, RoutedEventArgs e)
        {
            CoreGestor.ProductesACompra.Proveidor.ProveidorClass serie = Llistes.Proveidors(Buscar.ObjectCombo(cbTransport));
            if (serie != null) {
                Core.MySql.CarregarTabla("Proveidors");

                CoordinacioPassarelles(this, Buscar.PassarellaPedido(), "ProTransport", "codi", serie);

            }

        }

        #endregion

        #region PESTANYA GENERAL
        /// <summary>
        /// The general tab's delete clears FormulariManual as a whole instead of resetting
        /// individual controls.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            FormulariManual.Clear();
        }
        #endregion

    }
}
