/*
 * Handles a new colour choice in the material document window. It clears the description and
 * image, then reads the provider, series and colour from the search controls into fields. It finds
 * the provider's colour group that is linked to that colour and that the current article's pricing
 * rows also use. Only after the provider, series, colour and colour group are stored does it show
 * the quantity input and call BuscarPreu. It then moves focus to the first visible measurement box
 * and rebuilds the description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Data;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.DAL.Entitats;
using TelleZo.Controls;

namespace TelleZo.Editors.Documents
{
    /// <summary>
    /// Lógica de interacción para MaterialDocument.xaml
    /// </summary>
    public partial class MaterialDocument : Window
    {
        /// <summary>
        /// Raised by the colour search control. The provider control must already hold a boxed
        /// Int64 and the colour control a boxed Int32, or the unboxing casts below throw
        /// InvalidCastException.
        /// </summary>
        private void searchingControlColor_ValueChanged(SearchingControl sender, EventArgs e)
        {
            // The old description and image belong to the previous colour, so both are cleared
            // before anything is recalculated.
            TxtDescripcio.Text = "";
            Imatge.Children.Clear();
            _id_Proveidor = (Int64)searchingControlProveidor.SelectedItem;
            // The series is read only when its control is enabled and has a value. Otherwise
            // _id_Serie keeps the value it held before this handler ran, and that value decides
            // which branch below runs.
            if (searchingControlSerie.IsEnabled && !Functions.IsEmptyOrNull(searchingControlSerie.SelectedItem))
                _id_Serie = (int)searchingControlSerie.SelectedItem;
            _id_Color = (Int32)searchingControlColor.SelectedItem;
            var proveidor = new DSEntitats();
            // The provider's DSEntitats supplies both the colour-to-group relations and the
            // provider's colour groups used in the joins.
            proveidor = _gestorProveidors.getProveidor(_id_Proveidor.Value);
            // The group is reset first, so an earlier colour's group never survives when no
            // relation matches.
            _id_GrupColors = null;
            // Calculation type Taula takes colour groups from the article's price tables (Taules); any
            // other type takes them from the article tariffs (ArticlesTarifes). Each branch then
            // matches either the selected series or only rows without a series.
            if (_gestorArticles.FilaArticle.Id_TipusCalcul == (int)Sys.CoreGestor.BLL.Articles.Article.TipoCalculo.Taula)
            {
                // Each relation row is joined to its provider colour group and then to each
                // pricing row of the same Id_GrupColors. Only rows that are not deleted, belong to
                // this provider and have this colour are kept. Example: provider 12, colour 5 and
                // series 3 keep a relation whose group 7 has a Taules row with Id_Serie 3. A group
                // 7 row with a null series is not kept.
                if (_id_Serie.HasValue)
                {
                    //Obtenim GrupColor
                    var relacions = proveidor.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>().Join(
                        proveidor.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(),
                        rgcp => rgcp.Id_ProveidorsGrupsColors,
                        pgc => pgc.Id_ProveidorsGrupsColors,
                        (rgcp, pgc) => new {rgcp, pgc}).Join(
                        _gestorArticles.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>(),
                        a => a.pgc.Id_GrupColors,
                        t => t.Id_GrupColors,
                        (a, t) => new {a, t}).Where(
                        a =>

                            a.a.rgcp.RowState != DataRowState.Deleted &&
                            a.a.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == _id_Proveidor.Value &&
                            a.a.rgcp.Id_Color == _id_Color.Value && !a.t.IsId_SerieNull() &&
                            a.t.Id_Serie == _id_Serie.GetValueOrDefault() && _id_Serie.HasValue).Select(
                        a => a.a.rgcp).ToArray();

                    // With no matching relation the colour group stays empty.
                    if (relacions.Length > 0)
                    {
                        // If several relations match, First takes the earliest in relation-table
                        // order. The same relation can also appear more than once when several
                        // pricing rows share its group.
                        _id_GrupColors = relacions.First().ProveidorsGrupsColorsRow.Id_GrupColors;
                    }
                }
                else
                {
                    //Obtenim GrupColor
                    var relacions = proveidor.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>().Join(
                        proveidor.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(),
                        rgcp => rgcp.Id_ProveidorsGrupsColors,
                        pgc => pgc.Id_ProveidorsGrupsColors,
                        (rgcp, pgc) => new { rgcp, pgc }).Join(
                        _gestorArticles.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>(),
                        a => a.pgc.Id_GrupColors,
                        t => t.Id_GrupColors,
                        (a, t) => new { a, t }).Where(
                        a =>

                            a.a.rgcp.RowState != DataRowState.Deleted &&
                            a.a.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == _id_Proveidor.Value &&
                            a.a.rgcp.Id_Color == _id_Color.Value && a.t.IsId_SerieNull()).Select(
                        a => a.a.rgcp).ToArray();

                    // With no matching relation the colour group stays empty.
                    if (relacions.Length > 0)
                    {
                        _id_GrupColors = relacions.First().ProveidorsGrupsColorsRow.Id_GrupColors;
                    }
                }
            }
            else
            {
                // These are the same two series rules as in the Taula branch, but matched against
                // ArticlesTarifes rows instead of Taules.
                if (_id_Serie.HasValue)
                {
                    //Obtenim GrupColor
                    var relacions = proveidor.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>().Join(
                        proveidor.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(),
                        rgcp => rgcp.Id_ProveidorsGrupsColors,
                        pgc => pgc.Id_ProveidorsGrupsColors,
                        (rgcp, pgc) => new { rgcp, pgc }).Join(
                        _gestorArticles.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>(),
                        a => a.pgc.Id_GrupColors,
                        t => t.Id_GrupColors,
                        (a, t) => new { a, t }).Where(
                        a =>

                            a.a.rgcp.RowState != DataRowState.Deleted &&
                            a.a.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == _id_Proveidor.Value &&
                            a.a.rgcp.Id_Color == _id_Color.Value && !a.t.IsId_SerieNull() &&
                            a.t.Id_Serie == _id_Serie.GetValueOrDefault() && _id_Serie.HasValue).Select(
                        a => a.a.rgcp).ToArray();

                    // With no matching relation the colour group stays empty.
                    if (relacions.Length > 0)
                    {
                        _id_GrupColors = relacions.First().ProveidorsGrupsColorsRow.Id_GrupColors;
                    }
                }
                else
                {
                    //Obtenim GrupColor
                    var relacions = proveidor.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>().Join(
                        proveidor.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>(),
                        rgcp => rgcp.Id_ProveidorsGrupsColors,
                        pgc => pgc.Id_ProveidorsGrupsColors,
                        (rgcp, pgc) => new { rgcp, pgc }).Join(
                        _gestorArticles.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>(),
                        a => a.pgc.Id_GrupColors,
                        t => t.Id_GrupColors,
                        (a, t) => new { a, t }).Where(
                        a =>

                            a.a.rgcp.RowState != DataRowState.Deleted &&
                            a.a.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == _id_Proveidor.Value &&
                            a.a.rgcp.Id_Color == _id_Color.Value && a.t.IsId_SerieNull()).Select(
                        a => a.a.rgcp).ToArray();

                    // With no matching relation the colour group stays empty.
                    if (relacions.Length > 0)
                    {
                        _id_GrupColors = relacions.First().ProveidorsGrupsColorsRow.Id_GrupColors;
                    }
                }
            }
            // The quantity label and box become visible on every colour change, whether or not a
            // colour group was found.
            LbCantidad.Visibility = Visibility.Visible;
            TxtQuantitat.Visibility = Visibility.Visible;
            // Called after the four ids are stored, so the price lookup runs with the new
            // provider, series, colour and group.
            BuscarPreu();
            // Focus goes to the width box if it is shown, else the height box, else quantity. This
            // lets the user type the next needed value straight away.
            if (TxtAmple.Visibility == Visibility.Visible)
            {
                TxtAmple.Focus();
                // A selection length of 100 is meant to select the whole current text, so typing
                // replaces the old value.
                TxtAmple.SelectionLength = 100;
            }
            else if (TxtAlt.Visibility == Visibility.Visible)
            {
                TxtAlt.Focus();
                TxtAlt.SelectionLength = 100;
            }
            else
            {
                TxtQuantitat.Focus();
                TxtQuantitat.SelectionLength = 100;
            }
            // The description is rebuilt last, after the price lookup and the focus change.
            ActualitzarDescripcio();
        }
    }
}
