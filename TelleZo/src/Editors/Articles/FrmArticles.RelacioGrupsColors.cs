/*
 * Loads colors, supplier group-color links, suppliers and the article tariffs into memory, and
 * inner-joins them into one Color item per tariff and color. These items become the only child
 * table of RadGridPreus, tied to each parent row through the tariff id. The tariffs come from
 * _gestorArticles, which must already be filled before this runs.
 */
using System;
using System.Windows.Controls;
using System.Linq;
using System.Windows;
using System.Runtime.CompilerServices;
using Telerik.Windows.Controls;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.BLL.Proveidors;
using Sys.CoreGestor.DAL.Colors;
using Sys.CoreGestor.BLL.Colors;
using Telerik.Windows.Data;

namespace TelleZo.Editors.Articles
{
    /// <summary>
    /// Lógica de interacción para FrmArticles.xaml
    /// </summary>
    public partial class FrmArticles : Grid, IDisposable
    {
        private void CarregarRelacioGrupsColors()
        {
            //Aquí carreguem els colors disponibles amb les tarifes ja relacionades.
            TableRelation tableRelation = new TableRelation();
            // Telerik takes the parent field first and the child field second, so each parent's
            // Id_ArticleTarifa is matched to the child's Id.
            tableRelation.FieldNames.Add(new FieldDescriptorNamePair("Id_ArticleTarifa", "Id"));

            //Cridem gestors per tenir la informació en memòria
            color bGestor = new color();
            bGestor.fillAllColor();
            Proveidor bGestorProveidors = new Proveidor();
            bGestorProveidors.fillAllProveidors();
            // Deleted rows are skipped because reading their columns throws
            // DeletedRowInaccessibleException.
            var colors = bGestor.DataSet.Colors.Cast<DSColors.ColorsRow>().Where(rowColors => rowColors.RowState != System.Data.DataRowState.Deleted).ToArray(); //Color
            var proveidorsGrupsColors = bGestorProveidors.DataSet.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>().Where(rowRGCPC => rowRGCPC.RowState != System.Data.DataRowState.Deleted).ToArray();
            var proveidorGrupColor = bGestorProveidors.DataSet.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>().Where(rowPGC => rowPGC.RowState != System.Data.DataRowState.Deleted).ToArray();
            var proveidors = bGestorProveidors.DataSet.ProveidorsVista.Cast<DSEntitats.ProveidorsVistaRow>().Where(rowProveidors => rowProveidors.RowState != System.Data.DataRowState.Deleted).ToArray();
            var tarifes = _gestorArticles.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>().Where(rowTarifa => rowTarifa.RowState != System.Data.DataRowState.Deleted).ToArray();

            //Relació de totes les taules
            var consulta = from c in colors
                           join
                             rgpc in proveidorsGrupsColors on c.Id_Color equals rgpc.Id_Color  //Color amb relació taula RGPC
                           join
                             pgc in proveidorGrupColor on rgpc.Id_ProveidorsGrupsColors equals pgc.Id_ProveidorsGrupsColors
                           join
                             prov in proveidors on pgc.Id_Proveidor equals prov.Id_Proveidor
                           join
                             tarifa in tarifes on new { Id_Proveidor = prov.Id_Proveidor, Id_GrupColors = pgc.Id_GrupColors } equals new { Id_Proveidor = tarifa.Id_Proveidor, Id_GrupColors = tarifa.Id_GrupColors }
                           select new Color(
                               tarifa.Id_ArticleTarifa,
                               c.Id_Color,
                               rgpc.PerDefecte,
                               c.Nom,
                               !c.IsDescripcioNull() ? c.Descripcio : "",
                               !c.IsRGBNull() ? c.RGB : "");

            // The joins are deferred and run only when the grid enumerates this, over the arrays
            // captured above.
            IQueryable<Color> fusio = consulta.AsQueryable();

            var tableDefinition = new GridViewTableDefinition();
            tableDefinition.DataSource = fusio;
            tableDefinition.Relation = tableRelation;

            // Clearing first makes a repeated call replace the child table instead of adding
            // another.
            this.RadGridPreus.TableDefinition.ChildTableDefinitions.Clear();
            this.RadGridPreus.TableDefinition.ChildTableDefinitions.Add(tableDefinition);

            bGestor.Dispose();
            bGestorProveidors.Dispose();
        }
    }
}
