/*
 * Keeps the line-detail panel of the sales document editor in step with the grid selection, and
 * re-prices document lines. The three selection handlers cast RadGridLinies.SelectedItem to a
 * PressupostosVendaLinies, AlbaransVendaLinies or FacturesVendaLinies row. Each handler copies
 * that row's description and amounts into the text fields, stores its id in _idLinia and redraws
 * its stored model on the Imatge canvas, or resets the panel when nothing is selected. The two
 * recalculation methods first ask for confirmation. They then rebuild each line's price from
 * CalculPreuArticle, add its component rows into the unit price, and refresh the grid and the
 * document totals.
 */
using System;
using System.Linq;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using Microsoft.VisualBasic;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Sys.CoreGestor.DAL.Documents;
using Microsoft.VisualBasic .Devices;
using System.Xml;
using XMLClasses = Sys.CoreGestor.XMLClasses;
using System.Linq.Expressions;
using Sys.CoreGestor.BLL.Articles;
using TelleZo.Desing;
using idiomas = TelleZo.Resources.idiomas;

namespace TelleZo .Editors .Documents 
{
	public partial class Documents: Grid
	{
		#region Linies Comanda/Pressupost

		/// <summary>
		/// Shows the selected PressupostosVendaLinies row in the detail panel and paints its model,
		/// or clears the panel when the selection is empty.
		/// </summary>
		private void SelectionChangedComanda ()
		{
			// The grid must be showing PressupostosVendaLinies rows when this runs; the hard cast
			// would throw for any other row type, and it sits outside the try below.
			DSDocuments.PressupostosVendaLiniesRow linia = (DSDocuments.PressupostosVendaLiniesRow)RadGridLinies.SelectedItem;
			
			if (linia != null)
				{
				_idLinia = linia.Id_PressupostVendaLinia;
				
				// Each field is only written when its column is not null, so a null column leaves
				// the text from the previously selected line in place.
				if (!linia.IsDescripcioNull ())
					this.TxtDescripcion.Text = linia.Descripcio;
				if (!linia.IsImportUnitariNull ())
					this.LbPrecioUt.Text = idiomas.idiomas.precio_unitario + ": " + (linia.ImportUnitari).ToString ("c");
				if (!linia.IsQuantitatNull ())
					this.LbCantidad.Text = idiomas.idiomas.cantidad + ": " + linia.Quantitat.ToString ("f0");
				// The total appears only when both quantity and unit price are set, and the value
				// shown is the stored ImportLinia rather than a product computed here.
				if (!linia.IsQuantitatNull () && !linia.IsImportUnitariNull ())
					this.LbTotal.Text = idiomas.idiomas.total_concepto + ": " + (linia.ImportLinia).ToString ("c");


				//Pintar imatge
				try
				{
					Modelo modeloPintar= new Modelo ();
          XmlDocument doc = new XmlDocument();					
					// Imatge holds the model as XML text, which is parsed and deserialized into a
					// Modelo. A value that cannot be read or parsed throws into the empty catch
					// below, and an exception before PaintModel leaves the canvas as it was, while
					// the text fields keep their new values.
					doc.LoadXml (linia.Imatge.ToString());
					modeloPintar = (Modelo)XMLClasses.XMLSerialization.DeSerializateClassFromXml (typeof (Modelo), doc.DocumentElement );

					double scalaX = 1;
					double scalaY = 1;

					// The extent to fit starts as the model's Dimensiones; when the model contains
					// an Imagen polygon, DimensionesImagen is used instead.
					double x = modeloPintar.Dimensiones.X ;
					double y = modeloPintar.Dimensiones.Y ;
					//comprovar si conte el objeto de imagen, per a tindre les seues dimensions
					if (modeloPintar.ContainsTipo(TipoPoligono.Imagen))
					{
						x = modeloPintar.DimensionesImagen.X ;
						y = modeloPintar.DimensionesImagen.Y ;
					}	

						
					// One factor for both axes keeps the aspect ratio: the larger extent is
					// divided by the matching canvas size. Example: x 2000 and y 1000 on a
					// 200-wide canvas gives 2000 / 200 = 10 for both ScalaX and ScalaY; when x
					// equals y, the width branch is taken.
					if (y > x)
						{
						scalaY = y / Imatge.Height;
						scalaX = scalaY;
						}
					else
						{
						scalaX = x / Imatge.Width;
						scalaY = scalaX;
						}

					modeloPintar.ScalaX = scalaX;
					modeloPintar.ScalaY = scalaY;

					// Imatge is passed by reference together with the scaled model, and PaintModel
					// draws onto it.
					ModelPainting pintar = new ModelPainting (ref Imatge, modeloPintar) ;

					pintar.PaintModel();
				}
				catch {}
				}
			else
				{
				// With no selection, the description is emptied, the amounts show zero in the same
				// currency and integer formats, and the canvas loses all its children.
				TxtDescripcion.Text = "";
				LbPrecioUt.Text = idiomas.idiomas.precio_unitario + ": "  + (0).ToString ("c");
				LbCantidad.Text = idiomas.idiomas.cantidad + ": "  + (0).ToString ("f0");
				LbTotal.Text = idiomas.idiomas.total_concepto + ": "  + (0).ToString ("c");
				Imatge.Children.Clear() ;
				}
		}

		#endregion

		#region Linies albara

		/// <summary>
		/// Same flow as SelectionChangedComanda, for AlbaransVendaLinies rows, storing
		/// Id_AlbaranVendaLinia in _idLinia.
		/// </summary>
		private void SelectionChangedAlbara ()
		{
			// Requires the grid to be bound to AlbaransVendaLinies rows; any other row type makes
			// this cast throw outside the try.
			DSDocuments.AlbaransVendaLiniesRow linia = (DSDocuments.AlbaransVendaLiniesRow)this.RadGridLinies.SelectedItem;
			
			if (linia != null)
				{
				_idLinia = linia.Id_AlbaranVendaLinia;
				
				if (!linia.IsDescripcioNull ())
					this.TxtDescripcion.Text = linia.Descripcio;
				if (!linia.IsImportUnitariNull ())
					this.LbPrecioUt.Text = idiomas.idiomas.precio_unitario + ": " + (linia.ImportUnitari).ToString ("c");
				if (!linia.IsQuantitatNull ())
					this.LbCantidad.Text = idiomas.idiomas.cantidad + ": " + linia.Quantitat.ToString ("f0");
				if (!linia.IsQuantitatNull () && !linia.IsImportUnitariNull ())
					this.LbTotal.Text = idiomas.idiomas.total_concepto + ": " + (linia.ImportLinia).ToString ("c");
				
				//Pintar imatge
				try
				{
					Modelo modeloPintar= new Modelo ();
          XmlDocument doc = new XmlDocument();

					doc.LoadXml (linia.Imatge.ToString());

					modeloPintar = (Modelo)XMLClasses.XMLSerialization.DeSerializateClassFromXml (typeof (Modelo), doc.DocumentElement );

					double scalaX = 1;
					double scalaY = 1;

					double x = modeloPintar.Dimensiones.X ;
					double y = modeloPintar.Dimensiones.Y ;
					//comprovar si conte el objeto de imagen, per a tindre les seues dimensions
					if (modeloPintar.ContainsTipo(TipoPoligono.Imagen))
					{
						x = modeloPintar.DimensionesImagen.X ;
						y = modeloPintar.DimensionesImagen.Y ;
					}	
						
					// Same uniform scaling as in the PressupostosVendaLinies handler: the larger
					// extent over the matching canvas size.
					if (y > x)
						{
						scalaY = y / Imatge.Height;
						scalaX = scalaY;
						}
					else
						{
						scalaX = x / Imatge.Width ;
						scalaY=scalaX;
						}

					modeloPintar.ScalaX = scalaX;
					modeloPintar.ScalaY = scalaY;

					ModelPainting pintar = new ModelPainting (ref Imatge, modeloPintar) ;

					pintar.PaintModel();
				}
				catch {}
				}
			else
				{
				TxtDescripcion.Text = "";
				LbPrecioUt.Text = idiomas.idiomas.precio_unitario + ": "  + (0).ToString ("c");
				LbCantidad.Text = idiomas.idiomas.cantidad + ": "  + (0).ToString ("f0");
				LbTotal.Text = idiomas.idiomas.total_concepto + ": "  + (0).ToString ("c");
				Imatge.Children.Clear() ;
				}
		}

		#endregion

		#region Linies factura

		/// <summary>
		/// Same flow as SelectionChangedComanda, for FacturesVendaLinies rows, storing
		/// Id_FacturaVendaLinia in _idLinia.
		/// </summary>
		private void SelectionChangedFactura()
		{
			// Requires the grid to be bound to FacturesVendaLinies rows; any other row type makes
			// this cast throw outside the try.
			DSDocuments.FacturesVendaLiniesRow linia = (DSDocuments.FacturesVendaLiniesRow)this.RadGridLinies.SelectedItem;
			
			if (linia != null)
				{
				_idLinia = linia.Id_FacturaVendaLinia;
								
				if (!linia.IsDescripcioNull ())
					this.TxtDescripcion.Text = linia.Descripcio;
				
				if (!linia.IsImportUnitariNull ())
					this.LbPrecioUt.Text = idiomas.idiomas.precio_unitario + ": " + (linia.ImportUnitari).ToString ("c");
				
				if (!linia.IsQuantitatNull ())
					this.LbCantidad.Text = idiomas.idiomas.cantidad + ": " + linia.Quantitat.ToString ("f0");
				
				if (!linia.IsQuantitatNull () && !linia.IsImportUnitariNull ())
					this.LbTotal.Text = idiomas.idiomas.total_concepto + ": " +( linia.ImportLinia).ToString ("c");


				//Pintar imatge
				try
				{
					Modelo modeloPintar= new Modelo ();
          XmlDocument doc = new XmlDocument();

					doc.LoadXml (linia.Imatge.ToString());

					modeloPintar = (Modelo)XMLClasses.XMLSerialization.DeSerializateClassFromXml (typeof (Modelo), doc.DocumentElement );

					double scalaX = 1;
					double scalaY = 1;

					double x = modeloPintar.Dimensiones.X ;
					double y = modeloPintar.Dimensiones.Y ;
					//comprovar si conte el objeto de imagen, per a tindre les seues dimensions
					if (modeloPintar.ContainsTipo(TipoPoligono.Imagen))
					{
						x = modeloPintar.DimensionesImagen.X ;
						y = modeloPintar.DimensionesImagen.Y ;
					}	
						
					if (y > x)
						{
						scalaY = y / Imatge.Height;
						scalaX = scalaY;
						}
					else
						{
						scalaX = x / Imatge.Width;
						scalaY=scalaX;
						}

					modeloPintar.ScalaX = scalaX;
					modeloPintar.ScalaY = scalaY;

					ModelPainting pintar = new ModelPainting (ref Imatge, modeloPintar) ;

					pintar.PaintModel();
				}
				catch {}	
				}
			else
				{
				TxtDescripcion.Text = "";
				LbPrecioUt.Text = idiomas.idiomas.precio_unitario + ": " + (0).ToString ("c");
				LbCantidad.Text = idiomas.idiomas.cantidad + ": "  + (0).ToString("f0");
				LbTotal.Text = idiomas.idiomas.total_concepto + ": " + (0).ToString ("c");
				Imatge.Children.Clear() ;
				}
		}

		#endregion
		
		#region Recalcular

		#region Pressupost

		/// <summary>
		/// Re-prices every non-deleted PressupostosVendaLinies row that has an article, after a
		/// Yes/No confirmation. The tarifa flag only picks the wording of the question; the
		/// calculation is the same either way.
		/// </summary>
		private void RecalcularPressupost(Boolean tarifa)
		{
			MessageBoxResult resultado = MessageBoxResult.None;
			
			// Nothing is asked or changed when the line table holds no rows.
			if (_gestorPressupost.DataSet.PressupostosVendaLinies.Count()>0)
				{	
				// Chr(13) followed by Chr(10) puts the second sentence of the prompt on its own
				// line.
				if (tarifa)
					resultado = MessageBox.Show(idiomas.idiomas.mb_esta_seguro_que_quiere_cambiar_la_tarifa_del_documento + Strings.Chr(13) + Strings.Chr(10) + idiomas.idiomas.mb_el_proceso_cambiara_automaticamente_los_precios_de_los_materiales_y_modelos, idiomas.idiomas.mb_cambiar_tarifa, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
				else
					resultado = MessageBox.Show(idiomas.idiomas.mb_esta_seguro_que_quiere_recalcular_el_documento+ Strings.Chr(13) + Strings.Chr(10) + idiomas.idiomas.mb_el_proceso_cambiara_automaticamente_los_precios_de_los_materiales_y_modelos, idiomas.idiomas.mb_recalcular_documento, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
				
				if (resultado == MessageBoxResult.Yes)
					{
					// ModificarEstat runs once, before any row is touched, and only after the user
					// answers Yes.
					ModificarEstat();

				  // The non-deleted rows are copied into an array first, so writing to them inside
				  // the loop does not disturb the enumeration. Deleted rows, whose values cannot
				  // be read, are left out.
				  DSDocuments.PressupostosVendaLiniesRow[] linias = _gestorPressupost.DataSet.PressupostosVendaLinies .Cast<DSDocuments.PressupostosVendaLiniesRow>().Where (rowLinia => rowLinia.RowState != DataRowState .Deleted).ToArray () ;
				  foreach (var Linia in linias)
						{
						// A new price calculator is created and disposed for each line.
						using (CalculPreuArticle calculPreu = new CalculPreuArticle())
						{
							// Lines without an article keep their amounts, and their components
							// are not re-priced either.
							if (!Linia.IsId_ArticleNull())
							{
								int? idGrupTarifa=null;
								long? idProveidorComprovacio=null;
								int? idserieComprovacio=null;
								// Supplier, serie and colour group are taken from the line only
								// when it has a supplier; without one, all three stay null even if
								// serie or colour are set. The colour group comes from
								// BuscarGrupColor.
								if (!Linia .IsId_ProveidorNull ())
									{
									if (!Linia.IsId_ProveidorNull()) idProveidorComprovacio = Linia.Id_Proveidor;
									if (!Linia.IsId_SerieNull()) idserieComprovacio = Linia.Id_Serie;
									if (!Linia.IsId_ColorNull()) idGrupTarifa = BuscarGrupColor(Linia.Id_Article, idProveidorComprovacio, idserieComprovacio, Linia.Id_Color);
									}

								//obtindre el valor de tarifa
								int idTarifa = 0;
								// Uses the tariff picked in searchingControlTarifa, or else the
								// default tariff loaded through fillByTarifaPerDefecte; this
								// lookup is repeated for every line.
								if (this.searchingControlTarifa.SelectedItem != null)
									idTarifa = (int)this.searchingControlTarifa.SelectedItem;
								else
								{
									using (Sys.CoreGestor.BLL.Tarifes.Tarifa gestorTarifa = new Sys.CoreGestor.BLL.Tarifes.Tarifa())
									{
									gestorTarifa.fillByTarifaPerDefecte (false);
										idTarifa = gestorTarifa.FilaTarifa.Id_Tarifa;
									}
								}

								//obtindre el valor del client
								long? idClient = null;
								// The client is optional and passed as null when none is selected.
								if (this.searchingControlClients.SelectedItem!=null)
									idClient = (long)this.searchingControlClients.SelectedItem;

								// The article price depends on tariff, supplier, client, serie,
								// colour group, and the line's Alt and Ample.
								PreuArticle preu = calculPreu.getPreuArticle(Linia.Id_Article, idTarifa, idProveidorComprovacio, idClient, idserieComprovacio, idGrupTarifa, Linia.Alt, Linia.Ample);
								Linia.ImportCostOriginal  = preu.PreuCost;
								Linia.IvaPercentatge = preu.PercentatgeIva;
								// The line's VAT amount is based on the sale price, as for the
								// components below.
								Linia.ImportIva = preu.PreuVendaBase * preu.PercentatgeIva;
								// The tariff discount is kept as a rate, and its amount is that
								// rate times the base price; for example, 0.05 on 100 gives 5.
								Linia.Descompte = preu.DtoArticleTarifa;
								Linia.ImportDescompte = preu.DtoArticleTarifa* preu.PreuVendaBase;
								// ImportUnitari is set to the base price here and overwritten
								// after the component loop, while ImportUnitariOriginal,
								// ImportModel and ImportModelOriginal keep only the base price.
								Linia.ImportUnitari = preu.PreuVendaBase;
								Linia.ImportUnitariOriginal = preu.PreuVendaBase;
								                              
								Linia.ImportModel= preu.PreuVendaBase;
      					Linia.ImportModelOriginal = preu.PreuVendaBase;

								//agregem tambe els components de caixa i portes
								decimal preuUnitariCalculatREs = preu.PreuVendaBase ;
								
								
								// Component rows belong to this line through
								// Id_PressupostVendaLinia, and deleted ones are skipped.
								DSDocuments.PressupostosVendaLiniesContentRow[] components = _gestorPressupost.DataSet.PressupostosVendaLiniesContent.Cast<DSDocuments.PressupostosVendaLiniesContentRow>().Where(liniaContent => liniaContent.RowState != DataRowState.Deleted && liniaContent.Id_PressupostVendaLinia == Linia.Id_PressupostVendaLinia).ToArray ();
								foreach (var component in components)
									{

									// Each component sets supplier, serie and colour group on its
									// own, resetting each to null when its column is null, so no
									// value carries over from the line or from the previous
									// component.
									if (!component.IsId_ProveidorNull())
										idProveidorComprovacio = component.Id_Proveidor;
									else
										idProveidorComprovacio = null;

									if (!component.IsId_SerieNull())
										idserieComprovacio = component.Id_Serie;
									else
										idserieComprovacio = null;

									if (!component.IsId_ColorNull())
											idGrupTarifa = BuscarGrupColor(component.Id_Article, idProveidorComprovacio, idserieComprovacio, component.Id_Color);
									else
											idGrupTarifa = null;
																		
									preu = calculPreu.getPreuArticle(component.Id_Article, idTarifa, idProveidorComprovacio, idClient,idserieComprovacio,idGrupTarifa,component .Alt,component .Ample );
									component.ImportCostOriginal =preu.PreuCost;
									component.IvaPercentatge = preu.PercentatgeIva;

									component.ImportOriginal = preu.PreuVendaBase ;
									// A component adds quantity times its base price to the line,
									// while its ImportIva is taken on the unit base price.
									component.Import = component.Quantitat * preu.PreuVendaBase;
									component.ImportIva =  preu.PreuVendaBase* preu.PercentatgeIva ;

									preuUnitariCalculatREs += component.Import ;
									
									}

								// Worked example: base 100 plus components of 2 × 30 and 1 × 15
								// gives ImportUnitari 175; with Quantitat 3 and DescompteLinia
								// 0.1, ImportLinia is 175 × 3 × 0.9 = 472.5.
								Linia.ImportUnitari = preuUnitariCalculatREs;
								Linia.ImportLinia = preuUnitariCalculatREs * Linia.Quantitat  * (1m - Linia.DescompteLinia);
							}
						}
						}
					// The grid and totals are refreshed once, after every line has been re-priced.
					RefreshLiniesPressupost();
					RefreshTotalPressupost(true);
					}
				}
		}

		#endregion

		#region Albara

		/// <summary>
		/// Same confirmation and re-pricing as RecalcularPressupost, applied to AlbaransVendaLinies
		/// rows and their AlbaransVendaLiniesContent components, followed by RefreshLiniesAlbara
		/// and RefreshTotalAlbara.
		/// </summary>
		private void RecalcularAlbara (Boolean tarifa)
		{
			MessageBoxResult resultado = MessageBoxResult.None;
			
			if (_gestorAlbara .DataSet.AlbaransVendaLinies.Count()>0)
				{	
				if (tarifa)
					resultado = MessageBox.Show(idiomas.idiomas.mb_esta_seguro_que_quiere_cambiar_la_tarifa_del_documento +  Strings.Chr(13) + Strings.Chr(10) + idiomas.idiomas.mb_el_proceso_cambiara_automaticamente_los_precios_de_los_materiales_y_modelos, idiomas.idiomas.mb_cambiar_tarifa, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
				else
					resultado = MessageBox.Show(idiomas.idiomas.mb_esta_seguro_que_quiere_recalcular_el_documento + Strings.Chr(13) + Strings.Chr(10) + idiomas.idiomas.mb_el_proceso_cambiara_automaticamente_los_precios_de_los_materiales_y_modelos, idiomas.idiomas.mb_recalcular_documento, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
				
				if (resultado == MessageBoxResult.Yes)
					{
					ModificarEstat();

					DSDocuments.AlbaransVendaLiniesRow[] linias = _gestorAlbara.DataSet.AlbaransVendaLinies.Cast<DSDocuments.AlbaransVendaLiniesRow>().Where(rowLinia => rowLinia.RowState != DataRowState.Deleted).ToArray();

					foreach (var Linia in linias)
						{
						// A new calculator is created for every non-deleted line, including lines
						// that have no article.
						CalculPreuArticle calculPreu = new CalculPreuArticle();
						
						if (!Linia.IsId_ArticleNull())
							{
							int? idGrupTarifa=null;
							long? idProveidorComprovacio = null;
							int? idserieComprovacio = null;

							// As in the PressupostosVendaLinies version, supplier, serie and
							// colour group come from the line only when it has a supplier.
							if (!Linia .IsId_ProveidorNull ())
									{
									if (!Linia.IsId_ProveidorNull()) idProveidorComprovacio = Linia.Id_Proveidor;
									if (!Linia .IsId_SerieNull ()) idserieComprovacio = Linia.Id_Serie;
									if (!Linia .IsId_ColorNull ()) idGrupTarifa = BuscarGrupColor(Linia.Id_Article, idProveidorComprovacio, idserieComprovacio, Linia.Id_Color);
									}
							

							//obtindre el valor de tarifa
							int idTarifa = 0;
							if (this.searchingControlTarifa.SelectedItem != null)
								idTarifa = (int)this.searchingControlTarifa .SelectedItem;
							else
							{
								using (Sys.CoreGestor.BLL.Tarifes.Tarifa gestorTarifa = new Sys.CoreGestor.BLL.Tarifes.Tarifa())
								{
							gestorTarifa.fillByTarifaPerDefecte(false);
								idTarifa = gestorTarifa.FilaTarifa.Id_Tarifa;
								}
							}

							//obtindre el valor del client
							long? idClient = null;
							if (this.searchingControlClients.SelectedItem != null)
								idClient = (long)this.searchingControlClients.SelectedItem;
							
							PreuArticle preu = calculPreu.getPreuArticle(Linia.Id_Article, idTarifa, idProveidorComprovacio, idClient,idserieComprovacio ,idGrupTarifa, Linia.Alt, Linia.Ample);
							Linia.ImportCostOriginal = preu.PreuCost;
							Linia.IvaPercentatge = preu.PercentatgeIva;
							Linia.ImportIva = preu.PreuVendaBase * preu.PercentatgeIva;
							Linia.Descompte = preu.DtoArticleTarifa;
							Linia.ImportDescompte = preu.DtoArticleTarifa*preu.PreuVendaBase;
							Linia.ImportUnitari = preu.PreuVendaBase;
							Linia.ImportUnitariOriginal = preu.PreuVendaBase;

							Linia.ImportModel = preu.PreuVendaBase;
      				Linia.ImportModelOriginal = preu.PreuVendaBase;

							//agregem tambe els components de caixa i portes
								decimal preuUnitariCalculatREs = preu.PreuVendaBase;

								// Components are matched to the line through Id_AlbaranVendaLinia,
								// and deleted rows are skipped.
								DSDocuments.AlbaransVendaLiniesContentRow[] components = _gestorAlbara.DataSet.AlbaransVendaLiniesContent.Cast<DSDocuments.AlbaransVendaLiniesContentRow>().Where(liniaContent => liniaContent.RowState != DataRowState.Deleted && liniaContent.Id_AlbaranVendaLinia == Linia.Id_AlbaranVendaLinia).ToArray();
								foreach (var component in components)
									{

									if (!component.IsId_ProveidorNull())
										idProveidorComprovacio = component.Id_Proveidor;
									else
										idProveidorComprovacio = null;

									if (!component.IsId_SerieNull())
										idserieComprovacio = component.Id_Serie;
									else
										idserieComprovacio = null;

									if (!component.IsId_ColorNull())
											idGrupTarifa = BuscarGrupColor(component.Id_Article, idProveidorComprovacio, idserieComprovacio, component.Id_Color);
									else
											idGrupTarifa = null;
																		
									preu = calculPreu.getPreuArticle(component.Id_Article, idTarifa, idProveidorComprovacio, idClient,idserieComprovacio,idGrupTarifa,component .Alt,component .Ample );
									component.ImportCostOriginal  =preu.PreuCost;
									component.IvaPercentatge = preu.PercentatgeIva;
									component.ImportOriginal = preu.PreuVendaBase ;

									component.Import = component.Quantitat * preu.PreuVendaBase;
									component.ImportIva = preu.PreuVendaBase*preu.PercentatgeIva ;

									preuUnitariCalculatREs += component .Import ;
									
									}

								Linia.ImportUnitari = preuUnitariCalculatREs;

								// The line total is the summed unit price times Quantitat, reduced
								// by the DescompteLinia rate.
								Linia.ImportLinia = preuUnitariCalculatREs * Linia.Quantitat * (1m - Linia.DescompteLinia);
							
							}
						}

					RefreshLiniesAlbara();
					RefreshTotalAlbara(true);
					}
				}
		}

		#endregion

		#endregion


		
	}
}
