/*
 * Handles the Loaded event for a material line. When an article is already selected, it loads that
 * article and narrows the supplier, series and colour pickers to what the article allows. With no
 * article, it shows the width and height fields instead. The supplier list comes from the
 * article's supplier rows. The series and colour lists then depend on the supplier the supplier
 * control holds after it rebinds. Each filtered list is merged into a new typed DataSet that
 * becomes a control's browse source, and in both cases the starting price and quantity are stored
 * before the model document loads.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using TelleZo.Editors.Documents;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.DAL.Series;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.Colors;
using Function = TelleZo.Functions;

namespace TelleZo.Editors.Documents
{
    /// <summary>
    /// Lógica de interacción para MaterialDocument.xaml
    /// </summary>
    public partial class MaterialDocument
    {


        /// <summary>
        /// Order matters here: the supplier control must rebind before its SelectedItem is read for
        /// the series and colour lists, and the colour query branches on FilaArticle, which is
        /// filled from _id_Article first.
        /// </summary>
        private void MaterialDocument_Loaded(object sender, RoutedEventArgs e)
		{
			

			if (!Function.IsEmptyOrNull(searchingControlArticle.SelectedItem))
			{
				// The article key is unboxed as long, while the series and colour keys below are
				// unboxed as int, so each control's key type must match its cast or an
				// InvalidCastException is thrown.
				_id_Article = (long) searchingControlArticle.SelectedItem;
				// Everything below reads FilaArticle and the tables of _gestorArticles.DataSet, so
				// this call has to come first.
				_gestorArticles.fillArticle(_id_Article, false);

			    // The type is shown from the article and locked; the colour query below branches
			    // on this same FilaArticle value.
			    CmbTipusCalcul.SelectedValue = _gestorArticles.FilaArticle.Id_TipusCalcul;
			    CmbTipusCalcul.IsEnabled = false;

				selectorFamilia.IdBindingName = "Id_Familia"; // Nom de la columna de la taula possible que contingui valor
				selectorFamilia.RowBinding = _gestorArticles.FilaArticle; // Fila a actualitzar amb el valor
				selectorFamilia.ReBindingControl(true);


                //Proveidors
			    _gestorProveidors.fillAllProveidors();
			    // Gets the suppliers linked to this article by an inner join of all supplier view
			    // rows with ArticlesProveidors on Id_Proveidor, kept where Id_Article equals
			    // _id_Article. A supplier with two link rows for the article gives two entries in
			    // the array.
			    DSEntitats.ProveidorsVistaRow[] proveidors = _gestorProveidors.DataSet.ProveidorsVista
                    .Cast<DSEntitats.ProveidorsVistaRow>().Where(proveidor => proveidor.RowState != DataRowState.Deleted)
			        .Join(_gestorArticles.DataSet.ArticlesProveidors.Where(articleproveidors => articleproveidors.RowState != DataRowState.Deleted), proveidor => proveidor.Id_Proveidor, articleproveidors => articleproveidors.Id_Proveidor, (proveidor, articleproveidors) => new { proveidor, articleproveidors })
			        .Where(a => a.proveidor.RowState != DataRowState.Deleted && a.articleproveidors.RowState != DataRowState.Deleted && a.articleproveidors.Id_Article == _id_Article)
			        .Select(a => a.proveidor).ToArray();
				

				searchingControlProveidor.Owner = this;
				// The control binds to _lineaDocument, so its selection is the line's supplier;
				// the colour lookups later read _lineaDocument["Id_Proveidor"] directly.
				searchingControlProveidor.RowBinding = _lineaDocument;
			    // The selected rows are merged into a new DSEntitats that becomes the browse
			    // source, and the using block disposes that DataSet once ReBinding and enabling
			    // are done.
			    using (DSEntitats dsProveidors = new DSEntitats())
			    {
			        dsProveidors.Merge(proveidors);
			        searchingControlProveidor.BrowseDataSet = dsProveidors;
			        searchingControlProveidor.ReBinding();
			        searchingControlProveidor.IsEnabled = true;
			    }

				//Combo series del proveidor
				if (!Function.IsEmptyOrNull(searchingControlProveidor.SelectedItem))
				{				
					// This supplier id is the value that both the series filter and the colour
					// filter below compare against.
					_id_Proveidor = (long) searchingControlProveidor.SelectedItem;
					DSFamiliesArticles dsarticlesProveidor = new DSFamiliesArticles();

				    _gestorSeries.fillAllSeries();
				    // Gets the series for this supplier by joining Series to ArticleProveidorSerie
				    // on Id_Serie, then to ArticlesProveidors on Id_ArticleProveidor, kept where
				    // Id_Proveidor equals _id_Proveidor.
				    DSSeries.SeriesRow[] seriesProv = _gestorSeries.DataSet.Series
				        .Cast<DSSeries.SeriesRow>().Where(serie => serie.RowState != DataRowState.Deleted).Join(_gestorArticles.DataSet.ArticleProveidorSerie.Where(articleproveidorserie => articleproveidorserie.RowState != DataRowState.Deleted),
				            serie => serie.Id_Serie,
				            articleproveidorserie => articleproveidorserie.Id_Serie,
				            (serie, articleproveidorserie) => new {serie, articleproveidorserie})
				        .Join(
				            _gestorArticles.DataSet.ArticlesProveidors.Where(articleproveidors => articleproveidors.RowState != DataRowState.Deleted),
				            a => a.articleproveidorserie.Id_ArticleProveidor,
				            articleproveidors => articleproveidors.Id_ArticleProveidor,
				            (a, articleproveidors) => new {lj = a, articleproveidors}).Where(a =>
				                a.lj.serie.RowState != DataRowState.Deleted
				                && a.lj.articleproveidorserie.RowState != DataRowState.Deleted
				                && a.articleproveidors.RowState != DataRowState.Deleted
				                && a.articleproveidors.Id_Proveidor == _id_Proveidor).Select(a => a.lj.serie)
				        .ToArray();
				    using (DSEntitats dsSeriesProv = new DSEntitats())
				    {
				        dsSeriesProv.Merge(seriesProv);
				        searchingControlSerie.Owner = this;
				        searchingControlSerie.RowBinding = _lineaDocument;
				        searchingControlSerie.BrowseDataSet = dsSeriesProv;
				        // With no matching series the control is not rebound and stays disabled;
				        // for example, zero rows leaves ReBinding uncalled and IsEnabled false.
				        if (seriesProv.Count() > 0) searchingControlSerie.ReBinding();
				        searchingControlSerie.IsEnabled = seriesProv.Count() > 0;
				    }
					

					//Combo colors
					_gestorColores.fillColorByProveidor((long)_lineaDocument["Id_Proveidor"]);
					searchingControlColor.BrowseDataSet = _dsColors;

					//igual que el searchcontrol de sotaper
					DSEntitats dsEntitats = new DSEntitats();
					// The supplier's DataSet supplies the RelacioGrupColorProveidorColor and
					// ProveidorsGrupsColors tables that link colours to colour groups in the joins
					// below.
					dsEntitats = _gestorProveidors.getProveidor((long)_lineaDocument["Id_Proveidor"]);

				    // This stays null until one branch fills it; the checks below treat null and
				    // an empty array alike.
				    DSColors.ColorsRow[] coloresProveedor = null;
                    // The calculation type chooses which article table gives the colour groups.
                    // Type Taula (by quantity) uses Taules. Every other type uses ArticlesTarifes.
                    // Both joins go colour, relation row, supplier colour group, article row, and
                    // keep only rows of the selected supplier.
                    if (_gestorArticles.FilaArticle.Id_TipusCalcul == (int)Sys.CoreGestor.BLL.Articles.Article.TipoCalculo.Taula) //By Quantity
                        coloresProveedor = _gestorColores.DataSet.Colors.Cast<DSColors.ColorsRow>().Where(col => col.RowState != DataRowState.Deleted)
							.Join(dsEntitats.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>().Where(rgcp => rgcp.RowState != DataRowState.Deleted), col => col.Id_Color, rgcp => rgcp.Id_Color, (col, rgcp) => new {col, rgcp})
							.Join(dsEntitats.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>().Where(pgc => pgc.RowState != DataRowState.Deleted), a => a.rgcp.Id_ProveidorsGrupsColors, pgc => pgc.Id_ProveidorsGrupsColors, (a, pgc) => new { lt = a, pgc })
							.Join(_gestorArticles.DataSet.Taules.Cast<DSFamiliesArticles.TaulesRow>().Where(at => at.RowState != DataRowState.Deleted), a => a.pgc.Id_GrupColors, at => at.Id_GrupColors, (a, at) => new { lw = a, at })
							.Where(a4 => a4.lw.lt.col.RowState != DataRowState.Deleted
							      	&& a4.at.Id_Proveidor == _id_Proveidor)
							.Select(a => a.lw.lt.col).ToArray();
					else
						coloresProveedor = _gestorColores.DataSet.Colors.Cast<DSColors.ColorsRow>().Where(col => col.RowState != DataRowState.Deleted)
						   .Join(dsEntitats.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>().Where(rgcp => rgcp.RowState != DataRowState.Deleted), col => col.Id_Color, rgcp => rgcp.Id_Color, (col, rgcp) => new {col, rgcp})
						   .Join(dsEntitats.ProveidorsGrupsColors.Cast<DSEntitats.ProveidorsGrupsColorsRow>().Where(pgc => pgc.RowState != DataRowState.Deleted), a => a.rgcp.Id_ProveidorsGrupsColors, pgc => pgc.Id_ProveidorsGrupsColors, (a, pgc) => new { lt = a, pgc })
						   .Join(_gestorArticles.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>().Where(at => at.RowState != DataRowState.Deleted), a => a.pgc.Id_GrupColors, at => at.Id_GrupColors, (a, at) => new { lw = a, at })
						   .Where(a4 => a4.lw.lt.col.RowState != DataRowState.Deleted
						        && a4.at.Id_Proveidor == _id_Proveidor)
						   .Select(a => a.lw.lt.col).ToArray();
                    // Both joins are already materialised with ToArray, so this DataSet is not
                    // read after this point.
                    dsEntitats.Dispose();

				    using (DSColors dscoloresProv = new DSColors())
				    {
				        // Rows are merged only for a non-empty array; otherwise the control gets
				        // an empty DSColors and is disabled below.
				        if (coloresProveedor != null && coloresProveedor.Length > 0) dscoloresProv.Merge(coloresProveedor);
				        
				        searchingControlColor.Owner = this;
				        searchingControlColor.RowBinding = _lineaDocument;
				        searchingControlColor.BrowseDataSet = dscoloresProv;
				        searchingControlColor.ReBinding();
				        searchingControlColor.IsEnabled = coloresProveedor != null && coloresProveedor.Length > 0;
				    }
					

					// When no series is selected, _id_Serie keeps whatever value it held before.
					if (!Function.IsEmptyOrNull(searchingControlSerie.SelectedItem))
						_id_Serie = (int) searchingControlSerie.SelectedItem;

					//Set ID Colors and ID GrupColors
					if (!Function.IsEmptyOrNull(searchingControlColor.SelectedItem))
					{
						// The group lookup that follows scans the supplier's colour groups for one
						// whose non-deleted relation rows contain this colour id.
						_id_Color = (int) searchingControlColor.SelectedItem;
						//Funciona que ningu proveidor tingui el mateix color a varis grups de colors. Nomes una vegada a tot el sistema.
						DSEntitats.ProveidorsGrupsColorsRow[] ProveidorGrupCol = _gestorProveidors
                            .getProveidor((long)_id_Proveidor)
                            .ProveidorsGrupsColors
					        .Cast<DSEntitats.ProveidorsGrupsColorsRow>()
						    .Where(ProvGrupCol => ProvGrupCol.RowState != DataRowState.Deleted
						         && ProvGrupCol.Id_Proveidor == (long)_id_Proveidor
						         && ProvGrupCol.GetRelacioGrupColorProveidorColorRows().Where(rgpc => rgpc.RowState != DataRowState.Deleted && rgpc.Id_Color == (int)_id_Color).Count() > 0).ToArray();

                        // The first matching group gives _id_GrupColors; a colour the supplier has
                        // in no group leaves it null.
                        if (ProveidorGrupCol.Count() > 0)
							_id_GrupColors = ProveidorGrupCol.First().Id_GrupColors;
						else
						    _id_GrupColors = null;
					}

				}
				
				// An empty price becomes 0, as for a line without an article.
				if (TxtPreu.Value == null) TxtPreu.Value = 0;
			}
			else
			{
                // With no article, the calculation type is locked as well, and the width and
                // height inputs and their labels are made visible.
                CmbTipusCalcul.IsEnabled = false;
			    if (TxtPreu.Value == null) TxtPreu.Value = 0;

				LbAlto.Visibility = Visibility.Visible;
				LbLargo.Visibility = Visibility.Visible;
				TxtAmple.Visibility = Visibility.Visible;
				TxtAlt.Visibility = Visibility.Visible;
				// Passes false here, whereas the article branch passes true after setting the
				// family row binding.
				selectorFamilia.ReBindingControl(false);
			}

			// The starting price and quantity, with or without an article, are kept so later
			// changes can be compared against them.
			originalPrice = double.Parse(TxtPreu.Value.ToString());
			// Both originals are parsed from the controls' string forms under the current culture;
			// the price is defaulted to 0 in both branches before this point.
			originalQuantity = decimal.Parse(TxtQuantitat.Value.ToString());

			// Runs after the original price and quantity have been stored, in both branches.
			LoadModelDocument(true);

			// When esborrarDescripcio returns true, the description box is emptied as the last
			// step, after the model document has loaded.
			if (esborrarDescripcio()) TxtDescripcio.Text ="";
		}
    }
}
