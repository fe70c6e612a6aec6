/*
 * Adds a joint cover picked in either of two search controls to the shared list _tapajuntasItems,
 * which backs RadGridTapajunts. Each handler branches on _IsArticleComplex. The plain path checks
 * the provider and tariff, loads the article, maps it to a MaterialItem, resolves provider, series
 * and color in turn, and then prices the item or hooks its change events. The complex path maps
 * from _rowArticleComplex and prices without a tariff. Both paths then read the article's Imatge
 * XML into the width fields and the shutter box, force chkT_All, rebuild and repaint the model,
 * rebind the grid and refresh the detailed description.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TelleZo.Controls;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Colors;
using Telerik.Windows.Controls;
using System.Xml;
using static Sys.CoreGestor.DAL.FamiliesArticles.DSArticlesComplex;
using Sys.CoreGestor.DAL.FamiliesArticles.DSArticlesComplexTableAdapters;
using static Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticles;
using Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticlesTableAdapters;

namespace TelleZo
{
	public partial class Assistent
	{
		#region events

		/// <summary>
		/// Runs when the first search control's value changes; nothing happens unless SelectedItem
		/// holds a value, and the branch taken depends on whether the assistant is editing a
		/// complex article.
		/// </summary>
		private void searchingControlTapajunts_ValueChanged(SearchingControl sender, System.EventArgs e)
		{
			if (_IsArticleComplex == false)
			{
				if (!Functions.IsEmptyOrNull(searchingControlTapajunts.SelectedItem))
				{
					// idProveidor is seeded from the provider control here, but once the mapping
					// succeeds it is overwritten by BuscarProveidor, so the control's value only
					// serves as a gate.
					long?       idProveidor = null;
					int?       idVarianteSerie = null;
					
					// With no provider picked, the handler stops only when _IsArticle is false;
					// when _IsArticle is true it carries on with a null provider.
					if (!Functions.IsEmptyOrNull(searchingControlProveidor.SelectedItem))
						idProveidor = (long)searchingControlProveidor.SelectedItem;
					else
					{
						if (_IsArticle == false)
						{
							MessageBox.Show("Se debe de elegir el proveedor antes de adicionar el articulo");
							return;
						}
					}

					//parte que fija la tarifa
					int Id_Tarifa_Article = 0;
					//si tiene el valor al abrirse => lo asigno
					if (_Id_Tarifa != null)
						Id_Tarifa_Article = (int)_Id_Tarifa;
					else if (gestorTarifasDefecte.Loaded)
						Id_Tarifa_Article = gestorTarifasDefecte.FilaTarifa.Id_Tarifa;
					
					// Id_Tarifa_Article stays 0 when _Id_Tarifa is null and the default tariff
					// manager is not loaded; in that case no item is added and a message is shown
					// instead.
					if (Id_Tarifa_Article > 0)
					{
						MaterialItem	  tapajuntaItem = new MaterialItem();
						long	Article_Id = (long)searchingControlTapajunts.SelectedItem;
						
						// The Article is disposed when the using block ends, so rowArticle is only
						// used inside it.
						using (Article art = new Article())
						{
							// Loads the article row for the selected id; FilaArticle is read only
							// after this call.
							art.fillArticleSenseDetall(Article_Id);

							ArticlesRow rowArticle = art.FilaArticle;

							// If the mapping returns false, the item is not added and the user is
							// warned with the article's Referencia.
							if (MappingArticleToMaterialItem(rowArticle, ref tapajuntaItem))
							{
								// Starting at -1 sends the item to the no-color branch when the
								// provider or series lookup yields null. A null from BuscarColor
								// has the same effect, because null > 0 is false for int?.
								int? idColor = -1;

							    //busca el proveidor referit
							    idProveidor = BuscarProveidor(tapajuntaItem);

							    //si es troba el proveidor es busca la serie
								if (idProveidor != null) 
								    //busca la serie referida
                                    idVarianteSerie = BuscarSerie(tapajuntaItem);

							    //si es troba la serie es busca el color
							    if (idVarianteSerie != null) 
								    //busca el color referit
                                    idColor = BuscarColor(tapajuntaItem);

                                //final busqueda
                                if (idColor > 0)
                                {
                                    //retorna el color encertat
                                    color ColorTapajunta = new color();
                                    
                                    // Id_Color and NomColor are taken from the row that fillColor
                                    // loads, not copied from idColor directly.
                                    ColorTapajunta.fillColor((int)idColor);
                                    tapajuntaItem.Id_Color = ColorTapajunta.FilaColor.Id_Color;
                                    tapajuntaItem.NomColor = ColorTapajunta.FilaColor.Nom;
                                }
                                else
                                {
                                    // Clearing both fields keeps the grid from showing a color
                                    // name for an item that has no color id.
                                    tapajuntaItem.Id_Color = null;
                                    tapajuntaItem.NomColor = string.Empty;
                                }

								// Pricing needs both a non-article context and a resolved color.
								// Otherwise the item reprices later through the two event
								// subscriptions.
								if (_IsArticle == false && tapajuntaItem.Id_Color != null)
									FillTapajuntPreu(tapajuntaItem, _IsArticleComplex, Id_Tarifa_Article);
								else
								{//actualizar los precios siempre que cambie el estado del check o se vaya poniendo valores en las longitudes.
									tapajuntaItem.ValueChanged += Line_ValueChanged;
									tapajuntaItem.ForceChangePrice += item_ForceChangePrice;
								}
								// The item is added even when no color was found; in that case it
								// gets no model geometry.
								_tapajuntasItems.Add(tapajuntaItem);

								// ItemsSource is reassigned to the same list on every add; the
								// Rebind further down refreshes the rows.
								RadGridTapajunts.ItemsSource = _tapajuntasItems;

								// The count test always holds right after the Add, so only the
								// color decides whether the geometry and model steps run.
								if (_tapajuntasItems.Count > 0 && tapajuntaItem.Id_Color != null)
								{
									//procesamos el interior del XML guardado
									bool IsPersiana = false;
									// When the article has no Imatge, IsPersiana stays false and
									// the shutter box is unchecked below.
									if (!rowArticle.IsImatgeNull())
									{
										XmlDocument xmlDoc = new XmlDocument();
										// With XmlResolver set to null, LoadXml does not fetch
										// external DTDs or entities referenced by the stored XML.
										xmlDoc.XmlResolver = null;
										xmlDoc.LoadXml(rowArticle.Imatge);
										// The first Poligonos element is read for Tapajunta
										// polygons and the second, if present, for Persiana
										// polygons.
										XmlNodeList xlPoligonos = xmlDoc.GetElementsByTagName("Poligonos");
										if (xlPoligonos.Count > 0)
										{
											XmlNodeList xlPoligon = ((XmlElement)xlPoligonos[0]).GetElementsByTagName("Poligon");
											foreach (XmlElement poligon in xlPoligon)
											{
												// Each Poligon is expected to hold TipoPoligono,
												// TipoPosicion, Alto and Ancho children; [0] takes
												// the first match of each.
												XmlNodeList xlTipo_Poligon = poligon.GetElementsByTagName("TipoPoligono");
												XmlNodeList xlTipo_Posicion = poligon.GetElementsByTagName("TipoPosicion");
												XmlNodeList xlAlto = poligon.GetElementsByTagName("Alto");
												XmlNodeList xlAncho = poligon.GetElementsByTagName("Ancho");
												// Top and bottom covers take their width from Alto
												// and side covers from Ancho. For example, a
												// Tapajunta polygon with TipoPosicion Izquierda and
												// Ancho 40 puts "40" into txtAnchoIzquierdo.
												if (xlTipo_Poligon[0].InnerText == "Tapajunta")
												{
													if (xlTipo_Posicion[0].InnerText == "Superior")
														txtAnchoSuperior.Value = xlAlto[0].InnerText;
													if (xlTipo_Posicion[0].InnerText == "Inferior")
														txtAnchoInferior.Value = xlAlto[0].InnerText;
													if (xlTipo_Posicion[0].InnerText == "Izquierda")
														txtAnchoIzquierdo.Value = xlAncho[0].InnerText;
													if (xlTipo_Posicion[0].InnerText == "Derecha")
														txtAnchoDret.Value = xlAncho[0].InnerText;
												}
											}
											// The XmlNodeList indexer returns null past the end,
											// so with a single Poligonos element the shutter pass
											// is skipped.
											if (((XmlElement)xlPoligonos[1]) != null)
											{
												xlPoligon = ((XmlElement)xlPoligonos[1]).GetElementsByTagName("Poligon");
												foreach (XmlElement poligon in xlPoligon)
												{
													XmlNodeList xlTipo_Poligon = poligon.GetElementsByTagName("TipoPoligono");
													XmlNodeList xlTipo_Posicion = poligon.GetElementsByTagName("TipoPosicion");
														XmlNodeList xlAlto = poligon.GetElementsByTagName("Alto");
														XmlNodeList xlAncho = poligon.GetElementsByTagName("Ancho");
													// Only Persiana polygons count in the second group;
													// the Alto of the last one found ends up in
													// txtPersianaAncho.
													if (xlTipo_Poligon[0].InnerText == "Persiana")
													{
														IsPersiana = true;
														// In this path the shutter checkbox is also enabled
														// before it is checked.
														chkPersianaCajon.IsEnabled = true;
														chkPersianaCajon.IsChecked = true;
														txtPersianaAncho.Value = xlAlto[0].InnerText;
													}
												}
											}
										}
									}
									// This resets the shutter checkbox when no Persiana polygon
									// was found, so a value left from an earlier item does not
									// remain.
									if (IsPersiana == false)
										chkPersianaCajon.IsChecked = false;
									//SI SE MARCA EL CHECKBOX HACEMOS EL Click COMO SI LO CAMBIARAMOS POR EL USUARIO PARA GENERAR EL NOMBRE.
									chkT_All.IsChecked = true;

									// The click handler is invoked directly with null sender and
									// args so that the name is generated as if the user had
									// clicked; it runs after the widths are set.
									chkT_All_Click(null, null);

									// The model is built from the updated fields before it is
									// painted.
									CreateModel();
									PaintModel(false);
								}
								else
									chkPersianaCajon.IsChecked = false;

								// These refresh steps run for every successfully mapped item, with
								// or without a color.
								RadGridTapajunts.Rebind();
								RecalculateMaterials(); //recalculem material que interviene
								ActualizarDescripcionDetallada();
							}
							else
							{
                                // Only the mapping failure reaches this warning; the article row
                                // is still loaded, so Referencia can be shown.
                                MessageBox.Show("El material " + rowArticle.Referencia + " no se ha podido añadir. Revise los datos del mismo", "Atenci\u00f3n", MessageBoxButton.OK, MessageBoxImage.Warning);
							}
						}
					}
					else
                        MessageBox.Show("Si no hay tarifas definidas debe de o pasar una o crear una por defecto");
					
					// The search text is cleared after the attempt, including the no-tariff case,
					// but not after the early return for a missing provider.
					searchingControlTapajunts.txtNoms.Text = string.Empty;
				}
			}
			else
			{
				// This is the complex-article path: no tariff and no color lookup; the item is
				// priced directly.
				if (!Functions.IsEmptyOrNull(searchingControlTapajunts.SelectedItem))
				{
					long?		idProveidor = null;
					//tapajunt com article_complex  que te sa linia dins les solucions auxiliars ojo!!!!

					if (!Functions.IsEmptyOrNull(searchingControlProveidor.SelectedItem))
						idProveidor = (long)searchingControlProveidor.SelectedItem;
					else
					{
						// Here a provider is required regardless of _IsArticle.
						MessageBox.Show("Se debe de elegir el proveedor antes de adicionar el articulo");
						return;
					}

					//no iria amb tarifes => per que el tapajunt es tapajunt complex
					//si s'haguet de definir una tarifa una vegada guardat => aixi no funcionaria
					MaterialItem	  tapajuntaItemComplex = new MaterialItem();
					long		Article_Id = (long)searchingControlTapajunts.SelectedItem;

					using (Article art = new Article())
					{
						art.fillArticleSenseDetall(Article_Id);

						ArticlesRow rowArticle = art.FilaArticle;

						// The item is built from both _rowArticleComplex and the selected article
						// row. Unlike the plain path, the mapping's result is not checked.
						MappingArticleComplexToMaterialItem(_rowArticleComplex, rowArticle, ref tapajuntaItemComplex);

						// A null tariff id is passed, so pricing here does not depend on
						// _Id_Tarifa or the default tariff.
						FillTapajuntPreu(tapajuntaItemComplex, _IsArticleComplex, null);

						_tapajuntasItems.Add(tapajuntaItemComplex);

						RadGridTapajunts.ItemsSource = _tapajuntasItems;

						// The count is always at least 1 after the Add, so this branch parses the
						// XML and rebuilds the model whatever the item's color.
						if (_tapajuntasItems.Count > 0)
						{
							//procesamos el interior del XML guardado
							bool IsPersiana = false;
							if (!rowArticle.IsImatgeNull())
							{
								XmlDocument xmlDoc = new XmlDocument();
								xmlDoc.XmlResolver = null;
								// This parses the same Imatge layout as the plain path: cover
								// widths from the first Poligonos group and shutter width from the
								// second.
								xmlDoc.LoadXml(rowArticle.Imatge);
								XmlNodeList xlPoligonos = xmlDoc.GetElementsByTagName("Poligonos");
								if (xlPoligonos.Count > 0)
								{
									XmlNodeList xlPoligon = ((XmlElement)xlPoligonos[0]).GetElementsByTagName("Poligon");
									foreach (XmlElement poligon in xlPoligon)
									{
										XmlNodeList xlTipo_Poligon = poligon.GetElementsByTagName("TipoPoligono");
										XmlNodeList xlTipo_Posicion = poligon.GetElementsByTagName("TipoPosicion");
										XmlNodeList xlAlto = poligon.GetElementsByTagName("Alto");
										XmlNodeList xlAncho = poligon.GetElementsByTagName("Ancho");
										if (xlTipo_Poligon[0].InnerText == "Tapajunta")
										{
											if (xlTipo_Posicion[0].InnerText == "Superior")
												txtAnchoSuperior.Value = xlAlto[0].InnerText;
											if (xlTipo_Posicion[0].InnerText == "Inferior")
												txtAnchoInferior.Value = xlAlto[0].InnerText;
											if (xlTipo_Posicion[0].InnerText == "Izquierda")
												txtAnchoIzquierdo.Value = xlAncho[0].InnerText;
											if (xlTipo_Posicion[0].InnerText == "Derecha")
												txtAnchoDret.Value = xlAncho[0].InnerText;
										}
									}
									// A missing second Poligonos yields null here, which skips the
									// shutter pass.
									if (((XmlElement)xlPoligonos[1]) != null)
									{
										xlPoligon = ((XmlElement)xlPoligonos[1]).GetElementsByTagName("Poligon");
										foreach (XmlElement poligon in xlPoligon)
										{
											XmlNodeList xlTipo_Poligon = poligon.GetElementsByTagName("TipoPoligono");
											XmlNodeList xlTipo_Posicion = poligon.GetElementsByTagName("TipoPosicion");
											XmlNodeList xlAlto = poligon.GetElementsByTagName("Alto");
											XmlNodeList xlAncho = poligon.GetElementsByTagName("Ancho");
											if (xlTipo_Poligon[0].InnerText == "Persiana")
											{
												IsPersiana = true;
												// This path checks the shutter box without enabling
												// it.
												chkPersianaCajon.IsChecked = true;
												txtPersianaAncho.Value = xlAlto[0].InnerText;
											}
										}
									}
								}
							}
							if (IsPersiana == false)
								chkPersianaCajon.IsChecked = false;
							//SI SE MARCA EL CHECKBOX HACEMOS EL Click COMO SI LO CAMBIARAMOS POR EL USUARIO PARA GENERAR EL NOMBRE.
							chkT_All.IsChecked = true;
							// As in the plain path, the click is simulated so the name is
							// regenerated after the widths are set.
							chkT_All_Click(null, null);

							CreateModel();
							PaintModel(false);
						}
					}
					// This path refreshes the grid and the description but does not call
					// RecalculateMaterials.
					RadGridTapajunts.Rebind();
					ActualizarDescripcionDetallada();

					searchingControlTapajunts.txtNoms.Text = string.Empty;
				}
			}
		}

		/// <summary>
		/// Runs when the second search control's value changes. It mirrors the first handler but
		/// checks SelectedItem before branching and reads the id from searchingControlTapajunts2.
		/// </summary>
		private void searchingControlTapajunts2_ValueChanged(SearchingControl sender, System.EventArgs e)
		{
			if (!Functions.IsEmptyOrNull(searchingControlTapajunts2.SelectedItem))
			{
				if (_IsArticleComplex == false)
				{
					long?       idProveidor = null;
					int?       idVarianteSerie = null;
					
					if (!Functions.IsEmptyOrNull(searchingControlProveidor.SelectedItem))
						idProveidor = (long)searchingControlProveidor.SelectedItem;
					else
					{
						// As in the first handler, a missing provider only stops the add when
						// _IsArticle is false.
						if (_IsArticle == false)
						{
							MessageBox.Show("Se debe de elegir el proveedor antes de adicionar el articulo");
							return;
						}
					}

					//parte que fija la tarifa
					int Id_Tarifa_Article = 0;
					//si tiene el valor al abrirse => lo asigno
					if (_Id_Tarifa != null)
						Id_Tarifa_Article = (int)_Id_Tarifa;
					else if (gestorTarifasDefecte.Loaded)
						Id_Tarifa_Article = gestorTarifasDefecte.FilaTarifa.Id_Tarifa;
					
					// A zero tariff id means neither _Id_Tarifa nor a loaded default tariff was
					// available, so nothing is added.
					if (Id_Tarifa_Article > 0)
					{
						MaterialItem	  tapajuntaItem = new MaterialItem();
						long	Article_Id = (long)searchingControlTapajunts2.SelectedItem;
						
						using (Article art = new Article())
						{
							art.fillArticleSenseDetall(Article_Id);

							ArticlesRow rowArticle = art.FilaArticle;

							if (MappingArticleToMaterialItem(rowArticle, ref tapajuntaItem))
							{
								// -1 makes a failed provider or series lookup fall through to the
								// no-color branch, just like a null color.
								int? idColor = -1;

							    //busca el proveidor referit
							    idProveidor = BuscarProveidor(tapajuntaItem);

							    //si es troba el proveidor es busca la serie
								if (idProveidor != null) 
								    //busca la serie referida
                                    idVarianteSerie = BuscarSerie(tapajuntaItem);

							    //si es troba la serie es busca el color
							    if (idVarianteSerie != null) 
								    //busca el color referit
                                    idColor = BuscarColor(tapajuntaItem);

                                //final busqueda
                                if (idColor > 0)
                                {
                                    //retorna el color encertat
                                    color ColorTapajunta = new color();
                                    
                                    // The color id and name shown on the item come from the row
                                    // loaded by fillColor.
                                    ColorTapajunta.fillColor((int)idColor);
                                    tapajuntaItem.Id_Color = ColorTapajunta.FilaColor.Id_Color;
                                    tapajuntaItem.NomColor = ColorTapajunta.FilaColor.Nom;
                                }
                                else
                                {
                                    tapajuntaItem.Id_Color = null;
                                    tapajuntaItem.NomColor = string.Empty;
                                }

								// Without a color or in article mode, the item is left unpriced
								// and no change handlers are attached in this handler.
								if (_IsArticle == false && tapajuntaItem.Id_Color != null)
									FillTapajuntPreu(tapajuntaItem, _IsArticleComplex, Id_Tarifa_Article);

								_tapajuntasItems.Add(tapajuntaItem);

								RadGridTapajunts.ItemsSource = _tapajuntasItems;

								// The count test holds after the Add, so only a resolved color
								// triggers the XML and model steps.
								if (_tapajuntasItems.Count > 0 && tapajuntaItem.Id_Color != null)
								{
									//procesamos el interior del XML guardado
									bool IsPersiana = false;
									if (!rowArticle.IsImatgeNull())
									{
										XmlDocument xmlDoc = new XmlDocument();
										xmlDoc.XmlResolver = null;
										// Parses the stored Imatge with external resolution turned
										// off, as in the first handler.
										xmlDoc.LoadXml(rowArticle.Imatge);
										XmlNodeList xlPoligonos = xmlDoc.GetElementsByTagName("Poligonos");
										if (xlPoligonos.Count > 0)
										{
											XmlNodeList xlPoligon = ((XmlElement)xlPoligonos[0]).GetElementsByTagName("Poligon");
											foreach (XmlElement poligon in xlPoligon)
											{
												XmlNodeList xlTipo_Poligon = poligon.GetElementsByTagName("TipoPoligono");
												XmlNodeList xlTipo_Posicion = poligon.GetElementsByTagName("TipoPosicion");
												XmlNodeList xlAlto = poligon.GetElementsByTagName("Alto");
												XmlNodeList xlAncho = poligon.GetElementsByTagName("Ancho");
												// Top and bottom covers use Alto and side covers use
												// Ancho.
												if (xlTipo_Poligon[0].InnerText == "Tapajunta")
												{
													if (xlTipo_Posicion[0].InnerText == "Superior")
														txtAnchoSuperior.Value = xlAlto[0].InnerText;
													if (xlTipo_Posicion[0].InnerText == "Inferior")
														txtAnchoInferior.Value = xlAlto[0].InnerText;
													if (xlTipo_Posicion[0].InnerText == "Izquierda")
														txtAnchoIzquierdo.Value = xlAncho[0].InnerText;
													if (xlTipo_Posicion[0].InnerText == "Derecha")
														txtAnchoDret.Value = xlAncho[0].InnerText;
												}
											}
											// The null result past the end of the list skips the
											// shutter pass when there is only one Poligonos
											// element.
											if (((XmlElement)xlPoligonos[1]) != null)
											{
												xlPoligon = ((XmlElement)xlPoligonos[1]).GetElementsByTagName("Poligon");
												foreach (XmlElement poligon in xlPoligon)
												{
													XmlNodeList xlTipo_Poligon = poligon.GetElementsByTagName("TipoPoligono");
													XmlNodeList xlTipo_Posicion = poligon.GetElementsByTagName("TipoPosicion");
													XmlNodeList xlAlto = poligon.GetElementsByTagName("Alto");
													XmlNodeList xlAncho = poligon.GetElementsByTagName("Ancho");
													// A Persiana polygon checks the shutter box and
													// copies its Alto into txtPersianaAncho.
													if (xlTipo_Poligon[0].InnerText == "Persiana")
													{
														IsPersiana = true;
														chkPersianaCajon.IsChecked = true;
														txtPersianaAncho.Value = xlAlto[0].InnerText;
													}
												}
											}
										}
									}
									if (IsPersiana == false)
										chkPersianaCajon.IsChecked = false;
									//SI SE MARCA EL CHECKBOX HACEMOS EL Click COMO SI LO CAMBIARAMOS POR EL USUARIO PARA GENERAR EL NOMBRE.
									chkT_All.IsChecked = true;

									// The simulated click regenerates the name after the cover
									// widths are in place.
									chkT_All_Click(null, null);

									CreateModel();
									PaintModel(false);
								}
								else
									chkPersianaCajon.IsChecked = false;

								// The grid, the materials and the description are refreshed after
								// each mapped item.
								RadGridTapajunts.Rebind();
								RecalculateMaterials(); //recalculem material que interviene
								ActualizarDescripcionDetallada();
							}
							else
							{
                                MessageBox.Show("El material " + rowArticle.Referencia + " no se ha podido añadir. Revise los datos del mismo", "Atenci\u00f3n", MessageBoxButton.OK, MessageBoxImage.Warning);
							}
						}
					}
					else
                        MessageBox.Show("Si no hay tarifas definidas debe de o pasar una o crear una por defecto");
					
					// Clears the first search control's text box after the attempt.
					searchingControlTapajunts.txtNoms.Text = string.Empty;
				}
				else
				{
					long?		idProveidor = null;
					//tapajunt com article_complex  que te sa linia dins les solucions auxiliars ojo!!!!

					if (!Functions.IsEmptyOrNull(searchingControlProveidor.SelectedItem))
						idProveidor = (long)searchingControlProveidor.SelectedItem;
					else
					{
						// In this handler the complex path also lets _IsArticle bypass the
						// provider check.
						if (_IsArticle == false)
						{
                            MessageBox.Show("Se debe de elegir el proveedor antes de adicionar el articulo");
							return;
						}
					}

					//no iria amb tarifes => per que el tapajunt es tapajunt complex
					//si s'haguet de definir una tarifa una vegada guardat => aixi no funcionaria
					MaterialItem	  tapajuntaItemComplex = new MaterialItem();
					long		Article_Id = (long)searchingControlTapajunts2.SelectedItem;

					using (Article art = new Article())
					{
						art.fillArticleSenseDetall(Article_Id);

						ArticlesRow rowArticle = art.FilaArticle;

						// The item is built from the complex row and the selected article; the
						// mapping result is not checked.
						MappingArticleComplexToMaterialItem(_rowArticleComplex, rowArticle, ref tapajuntaItemComplex);

						// Priced with a null tariff id, as in the first handler's complex path.
						FillTapajuntPreu(tapajuntaItemComplex, _IsArticleComplex, null);

						_tapajuntasItems.Add(tapajuntaItemComplex);

						RadGridTapajunts.ItemsSource = _tapajuntasItems;

						// Always true after the Add, so the XML step and the model rebuild run for
						// every complex item.
						if (_tapajuntasItems.Count > 0)
						{
							//procesamos el interior del XML guardado
							bool IsPersiana = false;
							if (!rowArticle.IsImatgeNull())
							{
								XmlDocument xmlDoc = new XmlDocument();
								xmlDoc.XmlResolver = null;
								xmlDoc.LoadXml(rowArticle.Imatge);
								XmlNodeList xlPoligonos = xmlDoc.GetElementsByTagName("Poligonos");
								if (xlPoligonos.Count > 0)
								{
									XmlNodeList xlPoligon = ((XmlElement)xlPoligonos[0]).GetElementsByTagName("Poligon");
									foreach (XmlElement poligon in xlPoligon)
									{
										XmlNodeList xlTipo_Poligon = poligon.GetElementsByTagName("TipoPoligono");
										XmlNodeList xlTipo_Posicion = poligon.GetElementsByTagName("TipoPosicion");
										XmlNodeList xlAlto = poligon.GetElementsByTagName("Alto");
										XmlNodeList xlAncho = poligon.GetElementsByTagName("Ancho");
										if (xlTipo_Poligon[0].InnerText == "Tapajunta")
										{
											if (xlTipo_Posicion[0].InnerText == "Superior")
												txtAnchoSuperior.Value = xlAlto[0].InnerText;
											if (xlTipo_Posicion[0].InnerText == "Inferior")
												txtAnchoInferior.Value = xlAlto[0].InnerText;
											if (xlTipo_Posicion[0].InnerText == "Izquierda")
												txtAnchoIzquierdo.Value = xlAncho[0].InnerText;
											if (xlTipo_Posicion[0].InnerText == "Derecha")
												txtAnchoDret.Value = xlAncho[0].InnerText;
										}
									}
									// If there is no second Poligonos element, the shutter fields
									// are left as they are and the box is unchecked below.
									if (((XmlElement)xlPoligonos[1]) != null)
									{
										xlPoligon = ((XmlElement)xlPoligonos[1]).GetElementsByTagName("Poligon");
										foreach (XmlElement poligon in xlPoligon)
										{
											XmlNodeList xlTipo_Poligon = poligon.GetElementsByTagName("TipoPoligono");
											XmlNodeList xlTipo_Posicion = poligon.GetElementsByTagName("TipoPosicion");
											XmlNodeList xlAlto = poligon.GetElementsByTagName("Alto");
											XmlNodeList xlAncho = poligon.GetElementsByTagName("Ancho");
											if (xlTipo_Poligon[0].InnerText == "Persiana")
											{
												IsPersiana = true;
												chkPersianaCajon.IsChecked = true;
												txtPersianaAncho.Value = xlAlto[0].InnerText;
											}
										}
									}
								}
							}
							if (IsPersiana == false)
								chkPersianaCajon.IsChecked = false;
							//SI SE MARCA EL CHECKBOX HACEMOS EL Click COMO SI LO CAMBIARAMOS POR EL USUARIO PARA GENERAR EL NOMBRE.
							chkT_All.IsChecked = true;
							// The name is regenerated through the click handler after chkT_All has
							// been checked.
							chkT_All_Click(null, null);

							CreateModel();
							PaintModel(false);
						}
					}
					// As in the other complex path, RecalculateMaterials is not called after the
					// rebind.
					RadGridTapajunts.Rebind();
					ActualizarDescripcionDetallada();

					searchingControlTapajunts.txtNoms.Text = string.Empty;
				}
			}
		}

		#endregion
	}
}
