/*
 * Builds the column layout of nested detail grids in the articles editor, with one DataLoading
 * handler for each of three child grid kinds. Each handler runs only when the sending grid has a
 * ParentRow, which means it is a child grid inside a parent row, and rebuilds that grid's columns
 * from scratch. Every column binds through an indexer path such as [Nom], so row objects must
 * expose their fields by name. In the first handler, column visibility depends on the form fields
 * _idTipusMaterial and _idTipusCalcul, so these must already hold the current article's values
 * when a child grid loads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using System.Collections.Generic;

namespace TelleZo.Editors.Articles
{
    public partial class FrmArticles : Grid, IDisposable
    {
        #region Events

        /// <summary>
        /// Lays out the detail grid shown under a row of RadGridProveidors: two hidden identifier
        /// columns, a default flag, a series picker, size limits, discounts and a minimum billing
        /// amount. It also attaches the double-click handler for that child grid.
        /// </summary>
        private void RadGridProveidors_DataLoading(object sender, Telerik.Windows.Controls.GridView.GridViewDataLoadingEventArgs e)
        {
            // The sender is cast directly, so this handler must only be attached to Telerik grid
            // controls; any other sender throws InvalidCastException.
            GridViewDataControl gdvDatos = (GridViewDataControl)sender;
            // The top-level grid has no ParentRow, so it keeps its own layout and only the nested
            // child grids are rebuilt here.
            if (gdvDatos.ParentRow != null)
            {
                // DataLoading can fire again for the same child grid, for example when a row is
                // expanded again. Clearing first stops each load from adding a second copy of
                // every column.
                gdvDatos.Columns.Clear();
                gdvDatos.IsReadOnly = true;
                gdvDatos.ShowGroupPanel = false;
                // With auto-generation off, only the columns added below appear, rather than one
                // column for every field in the bound rows.
                gdvDatos.AutoGenerateColumns = false;
                // Filtering is turned off for the whole child grid, in addition to the
                // IsFilterable setting on each column.
                gdvDatos.IsFilteringAllowed = false;

                // Each column gets a TextBlock header instead of a plain string, so long
                // translated captions can wrap and stay centred in a narrow column.
                GridViewDataColumn colProveidor = new GridViewDataColumn();
                TextBlock colHeaderProveidor = new TextBlock();
                colHeaderProveidor.TextWrapping = TextWrapping.Wrap;
                colHeaderProveidor.TextAlignment = TextAlignment.Center;
                colHeaderProveidor.Text = TelleZo.Resources.idiomas.idiomas.id_articleproveeidor;
                colProveidor.Header = colHeaderProveidor;
                colProveidor.UniqueName = "Id_ArticleProveidor";
                colProveidor.Width = 30;
                // The "[...]" path binds through the row's string indexer, and OneWay means the
                // cell only displays the value and never writes it back to the row.
                colProveidor.DataMemberBinding = new System.Windows.Data.Binding("[Id_ArticleProveidorSerie]") { Mode = System.Windows.Data.BindingMode.OneWay };
                // A hidden column is still in the Columns collection, so it stays in the grid
                // without taking up screen width.
                colProveidor.IsVisible = false;
                colProveidor.IsFilterable = false;
                gdvDatos.Columns.Add(colProveidor);

                GridViewDataColumn colProveidorSerie = new GridViewDataColumn();
                TextBlock colHeaderProveidorSerie = new TextBlock();
                colHeaderProveidorSerie.TextWrapping = TextWrapping.Wrap;
                colHeaderProveidorSerie.TextAlignment = TextAlignment.Center;
                colHeaderProveidorSerie.Text = TelleZo.Resources.idiomas.idiomas.id_articleproveeidor;
                colProveidorSerie.Header = colHeaderProveidorSerie;
                colProveidorSerie.UniqueName = "Id_ArticleProveidor";
                colProveidorSerie.Width = 30;
                colProveidorSerie.DataMemberBinding = new System.Windows.Data.Binding("[Id_ArticleProveidor]") { Mode = System.Windows.Data.BindingMode.OneWay };
                colProveidorSerie.IsVisible = false;
                colProveidorSerie.IsFilterable = false;
                gdvDatos.Columns.Add(colProveidorSerie);

                // The default flag is shown as a checkbox bound one-way to the row's Predeterminat
                // field, and the grid is read-only, so it cannot be toggled here.
                GridViewCheckBoxColumn colPred = new GridViewCheckBoxColumn();
                TextBlock colHeaderPred = new TextBlock();
                colHeaderPred.TextWrapping = TextWrapping.Wrap;
                colHeaderPred.TextAlignment = TextAlignment.Center;
                colHeaderPred.Text = TelleZo.Resources.idiomas.idiomas.pred;
                colPred.Header = colHeaderPred;
                colPred.UniqueName = "Predeterminada";
                colPred.Width = 50;
                colPred.DataMemberBinding = new System.Windows.Data.Binding("[Predeterminat]") { Mode = System.Windows.Data.BindingMode.OneWay };
                colPred.IsFilterable = false;
                gdvDatos.Columns.Add(colPred);

                // The series column shows a name while the row stores a number. The row's Id_Serie
                // is matched against the Id_Serie of the series rows, and the Nom of the matching
                // row is displayed. For example, a row with Id_Serie 3 shows the Nom of the series
                // whose Id_Serie is 3.
                GridViewComboBoxColumn colSerie = new GridViewComboBoxColumn();
                TextBlock colHeaderSerie = new TextBlock();
                colHeaderSerie.TextWrapping = TextWrapping.Wrap;
                colHeaderSerie.TextAlignment = TextAlignment.Center;
                colHeaderSerie.Text = TelleZo.Resources.idiomas.idiomas.serie;
                colSerie.Header = colHeaderSerie;
                colSerie.UniqueName = "Id_Serie";
                colSerie.SetBinding(ComboBox.SelectedValueProperty, new System.Windows.Data.Binding("[Id_Serie]"));
                Sys.CoreGestor.BLL.Series.Serie todasSeries = new Sys.CoreGestor.BLL.Series.Serie();
                // fillAllSeries must run before DataSet.Series is read, because it is the step
                // that fills the table. The call runs on every load of a child grid, so each
                // expansion queries the series again.
                todasSeries.fillAllSeries();
                colSerie.ItemsSource = todasSeries.DataSet.Series;
                colSerie.DisplayMemberPath = "Nom";
                colSerie.SelectedValueMemberPath = "Id_Serie";
                colSerie.Width = 150;
                colSerie.TextWrapping = TextWrapping.Wrap;
                colSerie.HeaderTextAlignment = TextAlignment.Center;
                colSerie.IsFilterable = false;
                gdvDatos.Columns.Add(colSerie);
                // The Serie object is disposed only after its Series table has been assigned as
                // the column's ItemsSource and the column has been added.
                todasSeries.Dispose();

                // The four size-limit columns follow one pattern: right-aligned, 60 units wide,
                // and formatted with no decimals.
                GridViewDataColumn colAmpleMinim = new GridViewDataColumn();
                TextBlock colHeaderAmpleMinim = new TextBlock();
                colHeaderAmpleMinim.TextWrapping = TextWrapping.Wrap;
                colHeaderAmpleMinim.TextAlignment = TextAlignment.Center;
                colHeaderAmpleMinim.Text = TelleZo.Resources.idiomas.idiomas.ancho_minimo;
                colAmpleMinim.Header = colHeaderAmpleMinim;
                colAmpleMinim.UniqueName = "AmpleMinim";
                colAmpleMinim.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[AmpleMinim]"));
                colAmpleMinim.TextAlignment = TextAlignment.Right;
                colAmpleMinim.Width = 60;
                colAmpleMinim.IsFilterable = false;
                // "f0" is fixed-point with zero decimals, so a stored 1234.56 is displayed as
                // 1235.
                colAmpleMinim.DataFormatString = "f0";
                colAmpleMinim.IsVisible = true;
                gdvDatos.Columns.Add(colAmpleMinim);

                GridViewDataColumn colAmpleMaxim = new GridViewDataColumn();
                TextBlock colHeaderAmpleMaxim  = new TextBlock();
                colHeaderAmpleMaxim.TextWrapping = TextWrapping.Wrap;
                colHeaderAmpleMaxim.TextAlignment = TextAlignment.Center;
                colHeaderAmpleMaxim.Text = TelleZo.Resources.idiomas.idiomas.ancho_maximo;
                colAmpleMaxim.Header = colHeaderAmpleMaxim;
                colAmpleMaxim.UniqueName = "AmpleMaxim";
                colAmpleMaxim.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[AmpleMaxim]"));
                colAmpleMaxim.TextAlignment = TextAlignment.Right;
                colAmpleMaxim.Width = 60;
                colAmpleMaxim.IsFilterable = false;
                colAmpleMaxim.DataFormatString = "f0";
                // Width limits are always visible, whatever the material or calculation type.
                colAmpleMaxim.IsVisible = true;
                gdvDatos.Columns.Add(colAmpleMaxim);

                GridViewDataColumn colAltMinim = new GridViewDataColumn();
                TextBlock colHeaderAltMinim = new TextBlock();
                colHeaderAltMinim.TextWrapping = TextWrapping.Wrap;
                colHeaderAltMinim.TextAlignment = TextAlignment.Center;
                colHeaderAltMinim.Text = TelleZo.Resources.idiomas.idiomas.alto_minimo;
                colAltMinim.Header = colHeaderAltMinim;
                colAltMinim.UniqueName = "AltMinim";
                colAltMinim.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[AltMinim]"));
                colAltMinim.TextAlignment = TextAlignment.Right;
                colAltMinim.Width = 60;
                colAltMinim.IsFilterable = false;
                colAltMinim.DataFormatString = "f0";
                // Height limits are always visible as well; only the glass and discount columns
                // depend on the material type.
                colAltMinim.IsVisible = true;
                gdvDatos.Columns.Add(colAltMinim);

                GridViewDataColumn colAltMaxim = new GridViewDataColumn();
                TextBlock colHeaderAltMaxim = new TextBlock();
                colHeaderAltMaxim.TextWrapping = TextWrapping.Wrap;
                colHeaderAltMaxim.TextAlignment = TextAlignment.Center;
                colHeaderAltMaxim.Text = TelleZo.Resources.idiomas.idiomas.alto_maximo;
                colAltMaxim.Header = colHeaderAltMaxim;
                colAltMaxim.UniqueName = "AltMaxim";
                colAltMaxim.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[AltMaxim]"));
                colAltMaxim.TextAlignment = TextAlignment.Right;
                colAltMaxim.Width = 60;
                colAltMaxim.IsFilterable = false;
                colAltMaxim.DataFormatString = "f0";
                colAltMaxim.IsVisible = true;
                gdvDatos.Columns.Add(colAltMaxim);

                GridViewDataColumn colVidreMinim = new GridViewDataColumn();
                TextBlock colHeaderVidreMinim = new TextBlock();
                colHeaderVidreMinim.TextWrapping = TextWrapping.Wrap;
                colHeaderVidreMinim.TextAlignment = TextAlignment.Center;
                colHeaderVidreMinim.Text = TelleZo.Resources.idiomas.idiomas.cristal_minimo;
                colVidreMinim.Header = colHeaderVidreMinim;
                colVidreMinim.UniqueName = "VidreMinim";
                colVidreMinim.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[VidreMinim]"));
                colVidreMinim.TextAlignment = TextAlignment.Right;
                colVidreMinim.Width = 60;
                colVidreMinim.IsFilterable = false;
                colVidreMinim.DataFormatString = "f0";
                // The glass size limits are shown only when _idTipusMaterial is Model. For any other
                // material type, the columns exist but stay hidden.
                colVidreMinim.IsVisible = (_idTipusMaterial == (int)Sys.CoreGestor.BLL.Articles.Article.TipusMaterial.Model);
                gdvDatos.Columns.Add(colVidreMinim);

                GridViewDataColumn colVidreMaxim = new GridViewDataColumn();
                TextBlock colHeaderVidreMaxim = new TextBlock();
                colHeaderVidreMaxim.TextWrapping = TextWrapping.Wrap;
                colHeaderVidreMaxim.TextAlignment = TextAlignment.Center;
                colHeaderVidreMaxim.Text = TelleZo.Resources.idiomas.idiomas.cristal_maximo;
                colVidreMaxim.Header = colHeaderVidreMaxim;
                colVidreMaxim.UniqueName = "VidreMaxim";
                colVidreMaxim.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[VidreMaxim]"));
                colVidreMaxim.TextAlignment = TextAlignment.Right;
                colVidreMaxim.Width = 60;
                colVidreMaxim.IsFilterable = false;
                colVidreMaxim.DataFormatString = "f0";
                // This uses the same material-type test as the minimum glass column, so both glass
                // limits appear or disappear together.
                colVidreMaxim.IsVisible = (_idTipusMaterial == (int)Sys.CoreGestor.BLL.Articles.Article.TipusMaterial.Model);
                gdvDatos.Columns.Add(colVidreMaxim);

                // Width and height discounts use "f2", so a stored 12.5 is displayed with two
                // decimals as 12.50, using the current culture's decimal separator.
                GridViewDataColumn colDescompteAmple = new GridViewDataColumn();
                TextBlock colHeaderDescompteAmple = new TextBlock();
                colHeaderDescompteAmple.TextWrapping = TextWrapping.Wrap;
                colHeaderDescompteAmple.TextAlignment = TextAlignment.Center;
                colHeaderDescompteAmple.Text = TelleZo.Resources.idiomas.idiomas.descuento_ancho;
                colDescompteAmple.Header = colHeaderDescompteAmple;
                colDescompteAmple.UniqueName = "DescompteAmple";
                colDescompteAmple.Width = 80;
                colDescompteAmple.DataMemberBinding = new System.Windows.Data.Binding("[DescompteAmple]") { Mode = System.Windows.Data.BindingMode.OneWay };
                colDescompteAmple.DataFormatString = "f2";
                colDescompteAmple.IsFilterable = false;
                // The discounts follow the same Model-only rule as the glass limits, so these four
                // columns toggle together when _idTipusMaterial changes between loads.
                colDescompteAmple.IsVisible = (_idTipusMaterial == (int)Sys.CoreGestor.BLL.Articles.Article.TipusMaterial.Model);
                gdvDatos.Columns.Add(colDescompteAmple);

                GridViewDataColumn colDescompteAlt = new GridViewDataColumn();
                TextBlock colHeaderDescompteAlt = new TextBlock();
                colHeaderDescompteAlt.TextWrapping = TextWrapping.Wrap;
                colHeaderDescompteAlt.TextAlignment = TextAlignment.Center;
                colHeaderDescompteAlt.Text = TelleZo.Resources.idiomas.idiomas.descuento_alto;
                colDescompteAlt.Header = colHeaderDescompteAlt;
                colDescompteAlt.UniqueName = "DescompteAlt";
                colDescompteAlt.Width = 80;
                colDescompteAlt.DataMemberBinding = new System.Windows.Data.Binding("[DescompteAlt]") { Mode = System.Windows.Data.BindingMode.OneWay };
                colDescompteAlt.DataFormatString = "f2";
                colDescompteAlt.IsFilterable = false;
                colDescompteAlt.IsVisible = (_idTipusMaterial == (int)Sys.CoreGestor.BLL.Articles.Article.TipusMaterial.Model);
                gdvDatos.Columns.Add(colDescompteAlt);

                // Minimum billing is right-aligned and formatted with two decimals. Unlike the
                // size columns, its visibility depends on the calculation type rather than the
                // material type.
                GridViewDataColumn colMinimAFacturar = new GridViewDataColumn();
                TextBlock colHeaderMinimAFacturar = new TextBlock();
                colHeaderMinimAFacturar.TextWrapping = TextWrapping.Wrap;
                colHeaderMinimAFacturar.TextAlignment = TextAlignment.Center;
                colHeaderMinimAFacturar.Text = TelleZo.Resources.idiomas.idiomas.minimo_a_facturar;
                colMinimAFacturar.Header = colHeaderMinimAFacturar;
                colMinimAFacturar.UniqueName = "MinimAFacturar";
                colMinimAFacturar.Width = 80;
                colMinimAFacturar.TextAlignment = TextAlignment.Right;
                // One-way binding, like the other display-only columns of this read-only child
                // grid.
                colMinimAFacturar.DataMemberBinding = new System.Windows.Data.Binding("[MinimAFacturar]") { Mode = System.Windows.Data.BindingMode.OneWay };
                colMinimAFacturar.DataFormatString = "f2";
                colMinimAFacturar.IsFilterable = false;
                // The minimum billing column is shown only for calculation types Superficie and Metros. For
                // every other type it stays hidden.
                colMinimAFacturar.IsVisible = (_idTipusCalcul == (int)Sys.CoreGestor.BLL.Articles.Article.TipoCalculo.Metros || _idTipusCalcul == (int)Sys.CoreGestor.BLL.Articles.Article.TipoCalculo.Superficie);
                gdvDatos.Columns.Add(colMinimAFacturar);

                // Sets wrapping on the columns of whatever header cells are in the grid's visual
                // tree at this moment. If no header cells have been created yet, the list is empty
                // and the loop does nothing.
                IList<GridViewHeaderCell> list = gdvDatos.ChildrenOfType<GridViewHeaderCell>();
                for (int i = 0; i < list.Count; i++)
                {
                    list[i].Column.TextWrapping = TextWrapping.Wrap;                        
                }

                // Removing the handler before adding it keeps exactly one subscription when
                // DataLoading fires several times for the same grid. Removing a handler that was
                // never attached does nothing.
                gdvDatos.MouseDoubleClick -= RadGridSeries_MouseDoubleClick;
                gdvDatos.MouseDoubleClick += RadGridSeries_MouseDoubleClick;
            }
        }

        /// <summary>
        /// Lays out the detail grid under a row of RadGridPreus as three columns: hidden Id and
        /// Id_Color columns and a visible Nom column. It uses the same parent-row check and rebuild
        /// steps as the handler above.
        /// </summary>
        private void RadGridPreus_DataLoading(object sender, Telerik.Windows.Controls.GridView.GridViewDataLoadingEventArgs e)
        {
            GridViewDataControl gdvDatos = (GridViewDataControl)sender;
            // Only nested child grids are rebuilt; the top-level grid keeps the layout it already
            // has.
            if (gdvDatos.ParentRow != null)
            {

                // Clearing first keeps repeated loads of the same child grid from stacking
                // duplicate columns.
                gdvDatos.Columns.Clear();
                gdvDatos.IsReadOnly = true;
                gdvDatos.ShowGroupPanel = false;
                // Without this, the grid would add its own columns for every field of the rows
                // beside the three defined below.
                gdvDatos.AutoGenerateColumns = false;
                gdvDatos.IsFilteringAllowed = false;

                GridViewDataColumn colId = new GridViewDataColumn();
                TextBlock colHeaderId = new TextBlock();
                colHeaderId.TextWrapping = TextWrapping.Wrap;
                colHeaderId.TextAlignment = TextAlignment.Center;
                colHeaderId.Text = TelleZo.Resources.idiomas.idiomas.id;
                colId.Header = colHeaderId;
                colId.UniqueName = "Id";
                colId.Width = 30;
                // The identifier columns bind with SetBinding instead of DataMemberBinding, and
                // they are hidden, so only Nom is shown to the user.
                colId.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Id]"));
                colId.IsVisible = false;
                colId.IsFilterable = false;
                gdvDatos.Columns.Add(colId);

                GridViewDataColumn colIdColor = new GridViewDataColumn();
                TextBlock colHeaderIdColor = new TextBlock();
                colHeaderIdColor.TextWrapping = TextWrapping.Wrap;
                colHeaderIdColor.TextAlignment = TextAlignment.Center;
                colHeaderIdColor.Text = TelleZo.Resources.idiomas.idiomas.color;
                colIdColor.Header = colHeaderIdColor;
                colIdColor.UniqueName = "Id_Color";
                colIdColor.Width = 30;
                colIdColor.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Id_Color]"));
                colIdColor.IsVisible = false;
                colIdColor.IsFilterable = false;
                gdvDatos.Columns.Add(colIdColor);

                // Nom is the only visible column and takes most of the width at 200 units, against
                // 30 for each hidden column.
                GridViewDataColumn colNom = new GridViewDataColumn();
                TextBlock colHeaderNom = new TextBlock();
                colHeaderNom.TextWrapping = TextWrapping.Wrap;
                colHeaderNom.TextAlignment = TextAlignment.Center;
                colHeaderNom.Text = TelleZo.Resources.idiomas.idiomas.color;
                colNom.Header = colHeaderNom;
                colNom.UniqueName = "Nom";
                colNom.Width = 200;
                colNom.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Nom]"));
                colNom.IsVisible = true;
                // Nom is the one column here marked filterable; the grid-wide IsFilteringAllowed
                // is set to false above.
                colNom.IsFilterable = true;
                gdvDatos.Columns.Add(colNom);

                // The wrapping loop acts only on header cells that already exist in the visual
                // tree when this handler runs.
                IList<GridViewHeaderCell> list = gdvDatos.ChildrenOfType<GridViewHeaderCell>();
                for (int i = 0; i < list.Count; i++)
                    list[i].Column.TextWrapping = TextWrapping.Wrap;
            }
        }

        /// <summary>
        /// Lays out the detail grid under a row of RadGridTablas. It has the same three-column
        /// shape as the previous handler, but the hidden key column reads Id_Int instead of Id.
        /// </summary>
        private void RadGridTablas_DataLoading(object sender, Telerik.Windows.Controls.GridView.GridViewDataLoadingEventArgs e)
        {
            GridViewDataControl gdvDatos = (GridViewDataControl)sender;
            // A child grid is recognised by its ParentRow; the top-level grid has none and is left
            // untouched.
            if (gdvDatos.ParentRow != null)
            {
                // The columns are rebuilt on every load, so clearing first is what keeps a single
                // set of columns.
                gdvDatos.Columns.Clear();
                gdvDatos.IsReadOnly = true;
                gdvDatos.ShowGroupPanel = false;
                gdvDatos.AutoGenerateColumns = false;
                gdvDatos.IsFilteringAllowed = false;

                GridViewDataColumn colIdParam = new GridViewDataColumn();
                TextBlock colHeaderIdParam = new TextBlock();
                colHeaderIdParam.TextWrapping = TextWrapping.Wrap;
                colHeaderIdParam.TextAlignment = TextAlignment.Center;
                colHeaderIdParam.Text = TelleZo.Resources.idiomas.idiomas.id;
                colIdParam.Header = colHeaderIdParam;
                // The key column reads the row's Id_Int field through the indexer path and stays
                // hidden, like Id_Color below.
                colIdParam.UniqueName = "Id_Int";
                colIdParam.Width = 30;
                colIdParam.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Id_Int]"));
                colIdParam.IsVisible = false;
                colIdParam.IsFilterable = false;
                gdvDatos.Columns.Add(colIdParam);

                GridViewDataColumn colIdColor = new GridViewDataColumn();
                TextBlock colHeaderIdColor = new TextBlock();
                colHeaderIdColor.TextWrapping = TextWrapping.Wrap;
                colHeaderIdColor.TextAlignment = TextAlignment.Center;
                colHeaderIdColor.Text = TelleZo.Resources.idiomas.idiomas.color;
                colIdColor.Header = colHeaderIdColor;
                colIdColor.UniqueName = "Id_Color";
                colIdColor.Width = 30;
                colIdColor.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Id_Color]"));
                colIdColor.IsVisible = false;
                colIdColor.IsFilterable = false;
                gdvDatos.Columns.Add(colIdColor);

                GridViewDataColumn colNom = new GridViewDataColumn();
                TextBlock colHeaderNom = new TextBlock();
                colHeaderNom.TextWrapping = TextWrapping.Wrap;
                colHeaderNom.TextAlignment = TextAlignment.Center;
                colHeaderNom.Text = TelleZo.Resources.idiomas.idiomas.color;
                colNom.Header = colHeaderNom;
                colNom.UniqueName = "Nom";
                colNom.Width = 200;
                colNom.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Nom]"));
                colNom.IsVisible = true;
                // Unlike the Nom column of the previous handler, this one is not filterable, and
                // filtering is also off for the whole grid.
                colNom.IsFilterable = false;
                gdvDatos.Columns.Add(colNom);

                // Header wrapping is applied only to header cells already created, so an
                // unrealised header keeps its default wrapping.
                IList<GridViewHeaderCell> list = gdvDatos.ChildrenOfType<GridViewHeaderCell>();
                for (int i = 0; i < list.Count; i++)
                    list[i].Column.TextWrapping = TextWrapping.Wrap;
            }
        }
        #endregion
    }
}
