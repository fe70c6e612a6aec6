/*
 * Rebuilds the multi-line description text from the selected article, series and colour, and
 * leaves it untouched when esborrarDescripcio returns true. The article's budget description
 * becomes the first line. The series and colour descriptions are appended as further lines, and a
 * set colour also reloads, rebuilds and repaints the model.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Telerik.Windows.Controls;
using Sys.CoreGestor.BLL.Articles;
using TelleZo.Desing;

namespace TelleZo.Editors.Documents
{
	/// <summary>
	/// Lógica de interacción para MaterialDocument.xaml
	/// </summary>
	public partial class MaterialDocument : Window
	{
		#region Metodos
		
		#region Metodos Genericos
		private void ActualitzarDescripcio()
		{
			if (!esborrarDescripcio())
			{

				if (!_gestorArticles.FilaArticle.IsDescripcioPressupostNull())
				{
					TxtDescripcio.Text = _gestorArticles.FilaArticle.DescripcioPressupost;
				}
				if (_id_Serie != null)
				{
					using (Sys.CoreGestor.BLL.Series.Serie serie = new Sys.CoreGestor.BLL.Series.Serie())
					{
						serie.fillSerie((int)_id_Serie);
						if (!serie.FilaSerie.IsDescripcioPressupostNull())
						{
							if (!TxtDescripcio.Text.Contains(serie.FilaSerie.DescripcioPressupost))
							{
								// Splitting on the separate characters of "\r\n" leaves an empty
								// entry between lines, so "A\r\nB" becomes ["A", "", "B"]; index 0
								// is the first line and index 2 the second.
								string[] descripcio = TxtDescripcio.Text.Split(Environment.NewLine.ToCharArray());
								if (descripcio.Length > 0)
									TxtDescripcio.Text = descripcio[0];
								// The series line is appended only while the colour search control
								// has a selected item.
								if (searchingControlColor.SelectedItem != null)
									TxtDescripcio.Text += Environment.NewLine + serie.FilaSerie.DescripcioPressupost;
							}
						}
					}
				}
				if (_id_Color != null)
				{
					using (Sys.CoreGestor.BLL.Colors.color color = new Sys.CoreGestor.BLL.Colors.color())
					{
						color.fillColor((int)_id_Color);
						if (!color.FilaColor.IsDescripcioNull())
						{
							if (!TxtDescripcio.Text.Contains(color.FilaColor.Descripcio))
							{
								string[] descripcio = TxtDescripcio.Text.Split(Environment.NewLine.ToCharArray());
								if (descripcio.Length > 0)
									TxtDescripcio.Text = descripcio[0];
                                if (searchingControlSerie.BrowseDataSet != null)
                                {
                                    // Keeps the existing second line before adding the colour
                                    // line, so a series line set above is not lost.
                                    if (descripcio.Length > 2)
                                        TxtDescripcio.Text += Environment.NewLine + descripcio[2];
                                    TxtDescripcio.Text += Environment.NewLine + color.FilaColor.Descripcio;
                                }
                                else
                                    TxtDescripcio.Text += Environment.NewLine + color.FilaColor.Descripcio;
							}
						}
					}
					// The model is reloaded, rebuilt and repainted only in the branch where a
					// colour id is set.
					LoadModelDocument(true);
					CreateModel();
					PaintModel(false);
				}
				else
				{
					// With no colour id, only the first two lines are kept and the drawn image is
					// cleared.
					string[] descripcio = TxtDescripcio.Text.Split(Environment.NewLine.ToCharArray());
					if (descripcio.Length > 0)
						TxtDescripcio.Text = descripcio[0];
					if (descripcio.Length > 2)
						TxtDescripcio.Text += Environment.NewLine + descripcio[2];
					Imatge.Children.Clear();
				}
				// Copies the article reference and, when present, its budget description onto the
				// current model.
				if (_model != null)
				{
					_model.Name = _gestorArticles.FilaArticle.Referencia;
					if (!_gestorArticles.FilaArticle.IsDescripcioPressupostNull())
						_model.Descripcion = _gestorArticles.FilaArticle.DescripcioPressupost; 
				}
			}
		}

		private bool esborrarDescripcio()
		{
			// True only if the setting is on, the price is zero (or empty) and a family is selected.
			return (gestorEmpresa.FilaEmpresaConf.EsborrarDescripcio && Convert.ToDouble(this.TxtPreu.Value) == 0 && this.selectorFamilia.SelectedId_Familia.HasValue);
		}
		#endregion Metodos Genericos
		#endregion Metodos
	}
}
