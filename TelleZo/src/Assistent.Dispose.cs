/*
 * Sets the color of each item row shown in the assistant window's grids, releases the window's
 * data sets, managers and images in a guarded dispose, and reruns Line_ValueChanged when Return is
 * pressed in a text box. CambiarColorItems loops over item lists that Dispose later sets to null,
 * so it cannot run after Dispose without a null reference. Dispose releases every field in one
 * pass and then sets a flag, so later calls do nothing. The key handler passes the first model
 * item to Line_ValueChanged and ignores any exception.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.DAL.Tarifes;
using Sys.CoreGestor.BLL.Series;
using Telerik.Windows.Controls;
using Sys.CoreGestor.DAL.Colors;
using Sys.CoreGestor.DAL.Series;
using Sys.CoreGestor.BLL.Colors;
using TelleZo.Desing;

namespace TelleZo
{
    /// <summary>
    /// Lógica de interacción para Assistent.xaml
    /// </summary>
    public partial class Assistent : Window
    {
        /// <summary>
        /// Funcion para poner los colores de los itms. pintados encima de los grids.
        /// Ya no pintamos sobre los SvG del diseño ya que los Svg puede que tengan luces que cuando oscurecia
        /// el color tambien oscurecia la luz y no se veia reflejada y haciz feo.
        /// </summary>
        private void CambiarColorItems()
        {
            // Only five lists are recolored: models, acabats, varis, mosquiteras and persianas.
            // The tapajuntas, cristales, montatges and transporte lists are left as they are. Each
            // item first goes through BuscarProveidor and then BuscarSerie. BuscarColor then
            // returns the color id to apply.
            foreach (var item in _modelsItems)
            {
                int SeleccionaColor = -1;
                BuscarProveidor(item);
                BuscarSerie(item);
                SeleccionaColor = BuscarColor(item);
                // Only a positive id is loaded. A result of 0, a negative value or the starting -1
                // clears the row's color instead. For example, if BuscarColor returns 0, Id_Color
                // becomes null and NomColor becomes empty.
                if (SeleccionaColor > 0)
                {
                    using (color color = new color())
                    {
                        // fillColor loads the row for this id into FilaColor. Both the stored id
                        // and the display name are read from that row, not copied from
                        // SeleccionaColor.
                        color.fillColor(SeleccionaColor);
                        item.Id_Color = color.FilaColor.Id_Color;
                        item.NomColor = color.FilaColor.Nom;
                    }
                }
                else
                {
                    item.Id_Color = null;
                    item.NomColor = string.Empty;
                }
            }
            // The grid is rebound once after the whole list is updated, not once per item, so it
            // redraws a single time with every new color.
            RadGridModel.Rebind();

            // The finishes list goes through the same steps and then refreshes RadGridAcabat.
            foreach (var item in _acabatsItems)
            {
                int SeleccionaColor = -1;
                BuscarProveidor(item);
                BuscarSerie(item);
                SeleccionaColor = BuscarColor(item);
                if (SeleccionaColor > 0)
                {
                    using (color color = new color())
                    {
                        color.fillColor(SeleccionaColor);
                        item.Id_Color = color.FilaColor.Id_Color;
                        item.NomColor = color.FilaColor.Nom;
                    }
                }
                else
                {
                    item.Id_Color = null;
                    item.NomColor = string.Empty;
                }
            }
            RadGridAcabat.Rebind();

            // The miscellaneous items list goes through the same steps and then refreshes
            // RadGridVaris.
            foreach (var item in _varisItems)
            {
                int SeleccionaColor = -1;
                BuscarProveidor(item);
                BuscarSerie(item);
                SeleccionaColor = BuscarColor(item);
                if (SeleccionaColor > 0)
                {
                    using (color color = new color())
                    {
                        color.fillColor(SeleccionaColor);
                        item.Id_Color = color.FilaColor.Id_Color;
                        item.NomColor = color.FilaColor.Nom;
                    }
                }
                else
                {
                    item.Id_Color = null;
                    item.NomColor = string.Empty;
                }
            }
            RadGridVaris.Rebind();

            // The mosquiteras list goes through the same lookup and clear rules and then refreshes
            // RadGridMosquitera.
            foreach (var item in _mosquiterasItems)
            {
                int SeleccionaColor = -1;
                BuscarProveidor(item);
                BuscarSerie(item);
                SeleccionaColor = BuscarColor(item);
                if (SeleccionaColor > 0)
                {
                    color color = new color();
                    color.fillColor(SeleccionaColor);
                    item.Id_Color = color.FilaColor.Id_Color;
                    item.NomColor = color.FilaColor.Nom;
                }
                else
                {
                    item.Id_Color = null;
                    item.NomColor = string.Empty;
                }
            }
            RadGridMosquitera.Rebind();

            // The persianas list goes through the same lookup and clear rules and then refreshes
            // RadGridPersiana.
            foreach (var item in _persianasItems)
            {
                int SeleccionaColor = -1;
                BuscarProveidor(item);
                BuscarSerie(item);
                SeleccionaColor = BuscarColor(item);
                if (SeleccionaColor > 0)
                {
                    color color = new color();
                    color.fillColor(SeleccionaColor);
                    item.Id_Color = color.FilaColor.Id_Color;
                    item.NomColor = color.FilaColor.Nom;
                }
                else
                {
                    item.Id_Color = null;
                    item.NomColor = string.Empty;
                }
            }
            RadGridPersiana.Rebind();
        }

        #region Funciones Dispose
        /// <summary>
        /// Releases the managed members through Dispose(true), then forces a garbage collection so
        /// objects released here can be reclaimed during that collection.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.Collect();
        }

        /// <summary>
        /// Fields are released only when disposing is true. Each disposable field is checked for
        /// null first, because any of them may be unset. Plain references are set to null instead
        /// so the window no longer holds them.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!disposed) {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.

                if (disposing)
                {
                    if(_backgroundWorker != null)
                        _backgroundWorker.Dispose();

                    if (gestorGrupsColors != null)
                        gestorGrupsColors.Dispose();

                    if (dsGrupsColors != null)
                        dsGrupsColors.Dispose();

                    if (gestorColores != null)
                        gestorColores.Dispose();

                    if (dsColors != null)
                        dsColors.Dispose();

                    if (gestorProveidors != null)
                        gestorProveidors.Dispose();

                    if (gestorSeries != null)
                        gestorSeries.Dispose();

                    if (gestorTarifas != null)
                        gestorTarifas.Dispose();

                    if (gestorTarifasDefecte != null)
                        gestorTarifasDefecte.Dispose();

                    // RadPaneGroup is not disposed, only dropped from this field.
                    RadPaneGroup = null;

                    if (dsArticleInternProc != null)
                        dsArticleInternProc.Dispose();

                    if (_imagenModelo != null)
                        _imagenModelo.Dispose();

                    if (_imagenPoligono != null)
                        _imagenPoligono.Dispose();

                    if (gestorArticles != null)
                        gestorArticles.Dispose();

                    if (_calculPreuAgent != null)
                        _calculPreuAgent.Dispose();

                    if (_DSChachingProviedors != null)
                        _DSChachingProviedors.Dispose();
                    
                    if (_gestorBaseDocs != null)
                        _gestorBaseDocs.Dispose();

                    // _mapProperties is cleared without calling Dispose on it.
                    _mapProperties = null;

                    if (_dsDocument != null)
                        _dsDocument.Dispose();

                    if (_docArticlesIntern != null)
                        _docArticlesIntern.Dispose();

                    // Once the document objects and item lists are null, a later call to
                    // CambiarColorItems throws in its first foreach. TextBox_KeyUp swallows its
                    // own failure in that case.
                    _headerDocument = null;
                    _lineaDocument = null;
                    _itemAcabat = null;
                    _modelsItems = null;
                    _tapajuntasItems = null;
                    _cristalesItems = null;
                    _persianasItems = null;
                    _mosquiterasItems = null;
                    _acabatsItems = null;
                    _montatgesItems = null;
                    _transporteItems = null;
                    _varisItems = null;

                    // Each of the auxiliary data sets comes in a pair with a second copy, except
                    // _auxTransports, and each member of a pair is disposed separately.
                    if (_auxVaris != null)
                        _auxVaris.Dispose();

                    if (_auxVaris2 != null)
                        _auxVaris2.Dispose();

                    if (_auxPersiana != null)
                        _auxPersiana.Dispose();

                    if (_auxPersiana2 != null)
                        _auxPersiana2.Dispose();

                    if (_auxVidres != null)
                        _auxVidres.Dispose();

                    if (_auxVidres2 != null)
                        _auxVidres2.Dispose();

                    if (_auxTapajunts != null)
                        _auxTapajunts.Dispose();

                    if (_auxTapajunts2 != null)
                        _auxTapajunts2.Dispose();

                    if (_auxMosquiteres != null)
                        _auxMosquiteres.Dispose();

                    if (_auxMosquiteres2 != null)
                        _auxMosquiteres2.Dispose();

                    if (_auxAcabats != null)
                        _auxAcabats.Dispose();

                    if (_auxAcabats2 != null)
                        _auxAcabats2.Dispose();

                    if (_auxMuntatges != null)
                        _auxMuntatges.Dispose();

                    if (_auxMuntatges2 != null)
                        _auxMuntatges2.Dispose();

                    if (_auxTransports != null)
                        _auxTransports.Dispose();

                    if (_dsArticle != null)
                       _dsArticle.Dispose();

                    if (_Articles != null)
                        _Articles.Dispose();

                    // The two article rows are dropped before their data sets (_dsArticlesComplex,
                    // and _dsArticle above) are disposed. This mirrors the pattern of clearing
                    // references before releasing their owners.
                    _rowArticle = null;
                    _rowArticleComplex = null;

                    if (_dsArticlesComplex != null)
                        _dsArticlesComplex.Dispose();

                    if (_gestorArticleComplex != null)
                        _gestorArticleComplex.Dispose();
                    // The model and its XML form are released last as plain references.
                    _model = null;
                    _xmlModel = null;
                }
            }
            // The flag is set outside the disposing check. A call with false therefore also marks
            // the object as disposed, and any later Dispose(true) skips the releases.
            disposed = true;
        }
        #endregion
        #region Funciones Eventos
        /// <summary>
        /// Pressing Return reruns the value-changed handling for the first model item, passing null
        /// event args. Other keys are ignored.
        /// </summary>
        private void TextBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                try
                {
                    // Every exception is discarded, so the key press ends silently in each of
                    // these cases: _modelsItems has no element 0, it was nulled by Dispose, or
                    // Line_ValueChanged itself fails.
                    Line_ValueChanged(_modelsItems[0], null);
                }
                catch { }
            }
        }
        #endregion

    }
}
