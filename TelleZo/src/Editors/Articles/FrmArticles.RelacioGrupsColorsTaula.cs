/*
 * Builds the color sub-table shown under each row of RadGridTablas. It fills the color and
 * provider controllers, takes their non-deleted rows plus the article manager's tables, and
 * inner-joins them into Color items. The result replaces the grid's child table definition. The
 * controllers are filled before their data sets are read and disposed only after the query is
 * built.
 */
using Sys.CoreGestor.DAL.Colors;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.FamiliesArticles;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Data;

namespace TelleZo.Editors.Articles
{
    /// <summary>
    /// Lógica de interacción para FrmArticles.xaml
    /// </summary>
    public partial class FrmArticles : System.Windows.Controls.Grid, IDisposable
    {
        #region Events
        //clau externa d'articles pels colors de la taula
        void CarregarRelacioGrupsColorsTaula()
        {
            var tableRelation = new Telerik.Windows.Data.TableRelation();
            // Parent and child rows are linked by matching Id_Taula against Id_Int, so each table
            // row shows only its own colors.
            tableRelation.FieldNames.Add(new Telerik.Windows.Data.FieldDescriptorNamePair("Id_Taula", "Id_Int"));


            // The fill call must run before DataSet.Colors is read, or the arrays below would hold
            // nothing loaded by it.
            var ctlColors = new Sys.CoreGestor.BLL.Colors.color();
            ctlColors.fillAllColor();
            var ctlProveidors = new Sys.CoreGestor.BLL.Proveidors.Proveidor();
            ctlProveidors.fillAllProveidors();

            //taules origen (colors)
            DSColors.ColorsRow[] colors = ctlColors.DataSet.Colors.Cast<DSColors.ColorsRow>()
                .Where(rowColors => rowColors.RowState != System.Data.DataRowState.Deleted)
                .ToArray();
            // Relation rows place a color in a provider's color group and carry the PerDefecte
            // flag used below.
            DSEntitats.RelacioGrupColorProveidorColorRow[] relacions = ctlProveidors.DataSet.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                .Where(rowRGCPC => rowRGCPC.RowState != System.Data.DataRowState.Deleted)
                .ToArray();
            DSEntitats.ProveidorsGrupsColorsRow[] grupsColors = ctlProveidors.DataSet.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>()
                .Where(rowPGC => rowPGC.RowState != System.Data.DataRowState.Deleted)
                .ToArray();
            DSEntitats.ProveidorsVistaRow[] proveidors = ctlProveidors.DataSet.ProveidorsVista.Cast<DSEntitats.ProveidorsVistaRow>()
                .Where(rowProveidors => rowProveidors.RowState != System.Data.DataRowState.Deleted)
                .ToArray();
            // Deleted rows are skipped here as in the other arrays, so pending deletions never
            // appear in the grid.
            DSFamiliesArticles.TaulesRow[] taules = _gestorArticles.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>()
                .Where(rowTarifa => rowTarifa.RowState != System.Data.DataRowState.Deleted)
                .ToArray();
            // Every join is an inner join, so a color without a relation, group, provider or
            // matching table is dropped. A color repeats once per match: one color in two groups
            // of the same provider, each with its own table, yields two items. Null Descripcio or
            // RGB become empty strings.
            IQueryable<Color> join =
                colors
                .Join(
                relacions,
                    rowColors => rowColors.Id_Color,
                    rgpc => rgpc.Id_Color,
                    (rowColors, rgpc) => new { rowColors, rgpc }
                )
                .Join(
                grupsColors,
                    result => result.rgpc.Id_ProveidorsGrupsColors,
                    pgc => pgc.Id_ProveidorsGrupsColors,
                    (a, pgc) => new { a, pgc }
                )
                .Join(
                proveidors,
                    result_ => result_.pgc.Id_Proveidor,
                    prov => prov.Id_Proveidor,
                    (a, prov) => new { a, prov }
                )
                .Join(
                taules,
                    x => new { Proveidor = x.prov.Id_Proveidor, Grup = x.a.pgc.Id_GrupColors },
                    tarifa => new { Proveidor = tarifa.Id_Proveidor, Grup = tarifa.Id_GrupColors },
                (x, tarifa) => new Color(
                    tarifa.Id_Taula,
                    x.a.a.rowColors.Id_Color,
                    x.a.a.rgpc.PerDefecte,
                    x.a.a.rowColors.Nom,
                    !x.a.a.rowColors.IsDescripcioNull() ? x.a.a.rowColors.Descripcio : "",
                    !x.a.a.rowColors.IsRGBNull() ? x.a.a.rowColors.RGB : ""
                ))
                .AsQueryable();
            // The query is lazy; it is enumerated over the arrays above when the grid reads it.
            var table = new GridViewTableDefinition { DataSource = join, Relation = tableRelation };
            // Clearing first stops repeated calls from stacking duplicate child tables.
            this.RadGridTablas.TableDefinition.ChildTableDefinitions.Clear();
            this.RadGridTablas.TableDefinition.ChildTableDefinitions.Add(table);
            // Disposal comes after the arrays are taken.
            ctlColors.Dispose();
            ctlProveidors.Dispose();
        }
        #endregion
    }
}
