/*
 * Lets the user pick a color for the material row currently selected in a grid, offering only the
 * colors that the row's supplier can provide for the article's rates. The method loads the
 * supplier's data, the article's prices and the full color catalogue. It then narrows the
 * catalogue through a chain of joins. The narrowed list goes into a fresh color dataset that feeds
 * a search dialog, and an accepted choice is written back to the row before the grid is rebound.
 */
#pragma warning disable 1591

using System.Data;
using System.Linq;

namespace TelleZo {
    
    
    /// <summary>
    /// Assistent
    /// </summary>
    public partial class Assistent : System.Windows.Window {
        /// <summary>
        /// The grid is passed by ref but never reassigned, so the caller's reference is unchanged;
        /// the method only reads its current item and asks it to rebind after a successful pick.
        /// </summary>
        private void SeleccionarColorMaterial(ref Telerik.Windows.Controls.RadGridView rad)
        {
            // The cast assumes the grid's rows are MaterialItem objects. When no row is current
            // the result is null and the method returns without doing anything.
            MaterialItem selectedItem = (MaterialItem)rad.CurrentItem;
            if (selectedItem != null)
            { 
                // With no supplier on the row there is nothing to filter colors by, so no dialog
                // is shown.
                if (selectedItem.Id_Proveidor!=null)
                {
                    // This dataset supplies both the color-to-group links and the supplier's color
                    // groups used in the joins below.
                    Sys.CoreGestor.DAL.Entitats.DSEntitats dsProveidor = gestorProveidors.getProveidor((int)selectedItem.Id_Proveidor);
                    using (Sys.CoreGestor.BLL.Articles.Article gestorArticle = new Sys.CoreGestor.BLL.Articles.Article())
                    {
                        // Loading the article's prices fills the Taules and ArticlesTarifes tables
                        // that the joins below read from the article manager's DataSet, so it must
                        // run before them.
                        gestorArticle.fillPreus(selectedItem.Id_Article);
                        Sys.CoreGestor.BLL.Colors.color gestorColores = new Sys.CoreGestor.BLL.Colors.color();
                        // All colors are loaded here, and the joins then reduce this full
                        // catalogue to the supplier's colors.
                        gestorColores.fillAllColor();
                        Sys.CoreGestor.DAL.Colors.DSColors.ColorsRow[] coloresMezclados;
                        // The calculation type decides which rate table links colors to the
                        // article. Por_Tablas reads Taules rows, and any other type reads
                        // ArticlesTarifes rows. Each case then splits on whether the row has a
                        // series.
                        if (selectedItem.TipoCalculo == Sys.CoreGestor.BLL.Articles.Article.TipoCalculo.Por_Tablas)
                        {
                            // Only rate rows that have a series are kept here; the final filter
                            // then requires that series to equal the row's series.
                            if (selectedItem.Id_Serie != null)
                            {
                                /*Buscamos colores de la serie seleccionada, si no hay buscaremos los que no tengan serie asociada*/
                                Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.TaulesRow[] tabs = gestorArticle.DataSet.Taules.Cast<Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.TaulesRow>()
                                    .Where(tarifa => tarifa.RowState != System.Data.DataRowState.Deleted && !tarifa.IsId_SerieNull()).ToArray();
                                /*Creamos un DataSet auxiliar para controlar la situación en el caso de que se seleccionen colores con el mismo id en distintas tarifas*/
                                coloresMezclados = gestorColores.DataSet.Colors.Cast<Sys.CoreGestor.DAL.Colors.DSColors.ColorsRow>()
                                    .Join(dsProveidor.RelacioGrupColorProveidorColor.Cast<Sys.CoreGestor.DAL.Entitats.DSEntitats.RelacioGrupColorProveidorColorRow>(),
                                    col => col.Id_Color,
                                    rgcp => rgcp.Id_Color,
                                    (col, rgcp) => new { col = col, rgcp = rgcp })
                                    .Join(dsProveidor.ProveidorsGrupsColors.Cast<Sys.CoreGestor.DAL.Entitats.DSEntitats.ProveidorsGrupsColorsRow>(),
                                        a => a.rgcp.Id_ProveidorsGrupsColors,
                                        pgc => pgc.Id_ProveidorsGrupsColors,
                                        (a, pgc) => new { a = a, pgc = pgc })
                                        .Join(tabs.Cast<Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.TaulesRow>(),
                                        a => a.pgc.Id_GrupColors,
                                        t => t.Id_GrupColors,
                                        (a, t) => new { a = a, t = t })
                                        .Where(a => a.a.a.col.RowState != System.Data.DataRowState.Deleted
                                            && a.a.a.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == selectedItem.Id_Proveidor
                                            && !a.t.IsId_SerieNull() && a.t.Id_Serie == selectedItem.Id_Serie).Select(a => a.a.a.col).ToArray();
                            }
                            else
                            {
                                /*no hi ha serie assignada a l'article. Només busquem colors d'aquell article al qual ja no els prengui en compte la serie*/
                                Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.TaulesRow[] tabs = gestorArticle.DataSet.Taules.Cast<Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.TaulesRow>()
                                    .Where(tarifa => tarifa.RowState != System.Data.DataRowState.Deleted && tarifa.IsId_SerieNull()).ToArray();
                                // The chain runs color → supplier color link (by Id_Color) →
                                // supplier color group (by Id_ProveidorsGrupsColors) → rate row
                                // (by Id_GrupColors). It then keeps colors whose group belongs to
                                // the row's supplier. Example: color 7 links to group entry 3,
                                // which belongs to supplier 12 and color group 5. A series-less
                                // rate row with Id_GrupColors 5 exists, so color 7 is offered when
                                // the row's supplier is 12. Because tabs were already limited to
                                // series-less rows, no series test is needed here.
                                coloresMezclados = gestorColores.DataSet.Colors.Cast<Sys.CoreGestor.DAL.Colors.DSColors.ColorsRow>()
                                    .Join(dsProveidor.RelacioGrupColorProveidorColor.Cast<Sys.CoreGestor.DAL.Entitats.DSEntitats.RelacioGrupColorProveidorColorRow>(),
                                    col => col.Id_Color,
                                    rgcp => rgcp.Id_Color,
                                    (col, rgcp) => new { col = col, rgcp = rgcp })
                                    .Join(dsProveidor.ProveidorsGrupsColors.Cast<Sys.CoreGestor.DAL.Entitats.DSEntitats.ProveidorsGrupsColorsRow>(),
                                        a => a.rgcp.Id_ProveidorsGrupsColors,
                                        pgc => pgc.Id_ProveidorsGrupsColors,
                                        (a, pgc) => new { a = a, pgc = pgc })
                                        .Join(tabs.Cast<Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.TaulesRow>(),
                                        a => a.pgc.Id_GrupColors,
                                        t => t.Id_GrupColors,
                                        (a, t) => new { a = a, t = t })
                                        .Where(a => a.a.a.col.RowState != System.Data.DataRowState.Deleted 
                                            && a.a.a.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == selectedItem.Id_Proveidor).Select(a => a.a.a.col).ToArray();
                            }
                        }
                        else
                        {
                            // This branch mirrors the Por_Tablas one, but takes rate rows from
                            // ArticlesTarifes. For example, with a row in series 2, an
                            // ArticlesTarifes entry for color group 5 in series 2 lets that
                            // group's colors through, while an entry in series 4 does not.
                            if (selectedItem.Id_Serie != null)
                            {
                                /*Buscamos colores de la serie seleccionada, si no hay buscaremos los que no tengan serie asociada*/
                                Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.ArticlesTarifesRow[] tabs = gestorArticle.DataSet.ArticlesTarifes.Cast<Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.ArticlesTarifesRow>()
                                    .Where(tarifa => tarifa.RowState != System.Data.DataRowState.Deleted && !tarifa.IsId_SerieNull()).ToArray();
                                /*Creamos un DataSet auxiliar para controlar la situación en el caso de que se seleccionen colores con el mismo id en distintas tarifas*/
                                coloresMezclados = gestorColores.DataSet.Colors.Cast<Sys.CoreGestor.DAL.Colors.DSColors.ColorsRow>()
                                    .Join(dsProveidor.RelacioGrupColorProveidorColor.Cast<Sys.CoreGestor.DAL.Entitats.DSEntitats.RelacioGrupColorProveidorColorRow>(),
                                    col => col.Id_Color,
                                    rgcp => rgcp.Id_Color,
                                    (col, rgcp) => new { col = col, rgcp = rgcp })
                                    .Join(dsProveidor.ProveidorsGrupsColors.Cast<Sys.CoreGestor.DAL.Entitats.DSEntitats.ProveidorsGrupsColorsRow>(),
                                        a => a.rgcp.Id_ProveidorsGrupsColors,
                                        pgc => pgc.Id_ProveidorsGrupsColors,
                                        (a, pgc) => new { a = a, pgc = pgc })
                                        .Join(tabs.Cast<Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.ArticlesTarifesRow>(),
                                        a => a.pgc.Id_GrupColors,
                                        at => at.Id_GrupColors,
                                        (a, at) => new { a = a, at = at })
                                        .Where(a => a.a.a.col.RowState != System.Data.DataRowState.Deleted
                                            && a.a.a.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == selectedItem.Id_Proveidor
                                            && !a.at.IsId_SerieNull() && a.at.Id_Serie == selectedItem.Id_Serie).Select(a => a.a.a.col).ToArray();
                            }
                            else
                            {
                                /*no hi ha serie assignada a l'article. Només busquem colors d'aquell article al qual ja no els prengui en compte la serie*/
                                Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.ArticlesTarifesRow[] tabs = gestorArticle.DataSet.ArticlesTarifes.Cast<Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.ArticlesTarifesRow>()
                                    .Where(tarifa => tarifa.RowState != System.Data.DataRowState.Deleted && tarifa.IsId_SerieNull()).ToArray();
                                // This is the same join chain as above, over series-less
                                // ArticlesTarifes rows. Each matching combination of link, group
                                // and rate row yields one entry, so the same color row can appear
                                // several times in the array.
                                coloresMezclados = gestorColores.DataSet.Colors.Cast<Sys.CoreGestor.DAL.Colors.DSColors.ColorsRow>()
                                    .Join(dsProveidor.RelacioGrupColorProveidorColor.Cast<Sys.CoreGestor.DAL.Entitats.DSEntitats.RelacioGrupColorProveidorColorRow>(),
                                    col => col.Id_Color,
                                    rgcp => rgcp.Id_Color,
                                    (col, rgcp) => new { col = col, rgcp = rgcp })
                                    .Join(dsProveidor.ProveidorsGrupsColors.Cast<Sys.CoreGestor.DAL.Entitats.DSEntitats.ProveidorsGrupsColorsRow>(),
                                        a => a.rgcp.Id_ProveidorsGrupsColors,
                                        pgc => pgc.Id_ProveidorsGrupsColors,
                                        (a, pgc) => new { a = a, pgc = pgc })
                                        .Join(tabs.Cast<Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles.ArticlesTarifesRow>(),
                                        a => a.pgc.Id_GrupColors,
                                        at => at.Id_GrupColors,
                                        (a, at) => new { a = a, at = at })
                                        .Where(a => a.a.a.col.RowState != System.Data.DataRowState.Deleted
                                            && a.a.a.rgcp.ProveidorsGrupsColorsRow.Id_Proveidor == selectedItem.Id_Proveidor).Select(a => a.a.a.col).ToArray();
                            }
                        }
                        
                        // A new, empty color dataset holds only the filtered rows, so the dialog
                        // browses this subset instead of the manager's full catalogue.
                        Sys.CoreGestor.DAL.Colors.DSColors mXcolores = new Sys.CoreGestor.DAL.Colors.DSColors() ;
                        // Merge copies the selected rows into the new dataset's Colors table. If
                        // nothing matched, the array is empty and the dialog opens with no colors
                        // to choose from.
                        mXcolores.Merge(coloresMezclados);
                        searchingControlColorsItem.BrowseDataSet = mXcolores;
                        // The row's current color is preselected so the dialog opens on it. The
                        // rebinding after it makes the control pick up the new dataset before it
                        // is shown.
                        searchingControlColorsItem.SelectedItem = selectedItem.Id_Color;
                        searchingControlColorsItem.ReBinding();
                        searchingControlColorsItem.IsEnabled = true;
                        // The row is changed only when the dialog reports a confirmed selection;
                        // cancelling leaves the material untouched.
                        if (searchingControlColorsItem.ShowForSelect())
                        {
                            // A confirmed dialog can still end with no selected item, and that
                            // case leaves the row unchanged as well.
                            if (searchingControlColorsItem.SelectedItem!= null)
                            {
                                /*actualizamos el color del material*/
                                selectedItem.NomColor = searchingControlColorsItem.SelectedDescripcion;
                                // The description is copied before the id, so the name and id
                                // shown in the grid both come from the same dialog selection.
                                selectedItem.Id_Color = (int)searchingControlColorsItem.SelectedItem;
                                // Rebinding the grid is what makes the new color name and id
                                // appear in the visible row.
                                rad.Rebind();
                            }
                        }
                        
                    }
                }
            }
        }
    }
}

#pragma warning restore 1591
