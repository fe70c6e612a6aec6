/*
 * Copies values between MaterialItem objects and the assistant's data rows: generic document-line
 * DataRows, catalogue article rows, complex-article rows and complex-article part rows. The
 * document-line mappings read _CurrentTipoDocument and pick one of two column sets. The first is
 * for FacturaAnticipada, Factura and EncarrecClientProveidor, the second for Albara,
 * AlbaranClientProveidor, Pressupost and PressupostAnticipat, and any other type leaves row and
 * item untouched. When a supplier, series or color id is present, the matching name is fetched
 * through gestorProveidors, gestorSeries or gestorColores and copied onto the item. The event
 * handlers at the end either rebuild and repaint the model or recompute every material line after
 * a quantity change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Data;
using Telerik.Windows.Controls;

using System.ComponentModel;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.XMLClasses;
using System.Drawing;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.Series;
using Sys.CoreGestor.BLL.Series;
using Sys.CoreGestor.BLL.Colors;
using Sys.CoreGestor.DAL.Colors;
using Sys.CoreGestor.DAL.FamiliesArticles;
using TelleZo.Desing;

namespace TelleZo
{
    /// <summary>
    /// Interaction logic for Assistent.xaml
    /// </summary>
    public partial class Assistent : Window
    {
        #region Métodos


        #region Mappings

        /// <summary>
        /// Writes an item into a document line, with the column set chosen by document type. The
        /// first branch stores only cost-based fields. The second stores the line import,
        /// calculation type, original cost and base sale price, which
        /// MappingLineaContentToMaterialItem later reads back. Columns that are not assigned keep
        /// whatever the row already held.
        /// </summary>
        private void MappingMaterialItemToLineaContent(MaterialItem item, ref DataRow linea)
        {
            if (this._CurrentTipoDocument.Equals(Sys.CoreGestor.BLL.Documents.Document.TipusDocument.FacturaAnticipada)
                || this._CurrentTipoDocument.Equals(Sys.CoreGestor.BLL.Documents.Document.TipusDocument.Factura)
                || this._CurrentTipoDocument.Equals(Sys.CoreGestor.BLL.Documents.Document.TipusDocument.EncarrecClientProveidor))
            {
                linea["Referencia"] = item.Referencia;
                linea["Descripcio"] = item.Description;
                linea["Ample"] = item.Ample;
                linea["Alt"] = item.Alt;
                linea["Quantitat"] = item.Quantitat;
                linea["PreuCost"] = item.PreuCost;
                linea["IvaPercentatge"] = item.IvaPercent;
                linea["ImportIva"] = item.ImporteLineaIva;
                // Gross cost is derived from cost and VAT, with IvaPercent used as a fraction:
                // PreuCost 100 and IvaPercent 0.21 give 100 * 1.21 = 121.
                linea["PreuCostIvaInclos"] = item.PreuCost * (1 + item.IvaPercent);
                linea["Descompte"] = item.DtoLinea;
                linea["Id_TipusMaterial"] = item.IntTipusMaterial;

            }
            else if (this._CurrentTipoDocument.Equals(Sys.CoreGestor.BLL.Documents.Document.TipusDocument.Albara)
                || this._CurrentTipoDocument.Equals(Sys.CoreGestor.BLL.Documents.Document.TipusDocument.AlbaranClientProveidor)
                || this._CurrentTipoDocument.Equals(Sys.CoreGestor.BLL.Documents.Document.TipusDocument.Pressupost)
                || this._CurrentTipoDocument.Equals(Sys.CoreGestor.BLL.Documents.Document.TipusDocument.PressupostAnticipat))
            {
                linea["Referencia"] = item.Referencia;
                linea["Descripcio"] = item.Description;
                linea["Ample"] = item.Ample;
                linea["Alt"] = item.Alt;
                // The enum is cast to short before being boxed into the row. Id_TipusMaterial is
                // written from the integer IntTipusMaterial rather than from the enum.
                linea["Id_TipusCalcul"] = (short)item.TipoCalculo;
                linea["Id_TipusMaterial"] = item.IntTipusMaterial;
                linea["Quantitat"] = item.Quantitat;
                linea["IvaPercentatge"] = item.IvaPercent;
                linea["ImportIva"] = item.ImporteLineaIva;
                linea["Import"] = item.ImportLinea;
                linea["Descompte"] = item.DtoLinea;
                // ImportCostOriginal and ImportOriginal keep the cost and the base sale price
                // apart from Import, which carries ImportLinea.
                linea["ImportCostOriginal"] = item.PreuCost;
                linea["ImportOriginal"] = item.PreuBaseVenda;

                // Each of the three optional ids is written only when it has a value, so a null id
                // leaves the column's previous content instead of setting DBNull.
                if (item.Id_Proveidor.HasValue)
                    linea["Id_Proveidor"] = item.Id_Proveidor.Value;
                if (item.Id_Serie.HasValue)
                     linea["Id_Serie"] = item.Id_Serie.Value;
                if (item.Id_Color.HasValue) 
                    linea["Id_Color"] = item.Id_Color.Value;

            }
        }

        /// <summary>
        /// Builds an item from a document line together with its catalogue article row. Reference,
        /// description and calculation type come from the article, while dimensions, VAT and
        /// discount come from the line. Each nullable column is tested with IsNull first, so a
        /// DBNull keeps the item's current value. Direct casts such as (Int64) or (double) unbox
        /// and throw InvalidCastException if the column holds another numeric type, whereas the
        /// Parse(ToString()) form accepts any numeric type.
        /// </summary>
        private void MappingLineaToMaterialItem(DataRow lineaDocContext, DSFamiliesArticles.ArticlesRow lineaArt, ref MaterialItem item)
        {
            if (this._CurrentTipoDocument.Equals(Sys.CoreGestor.BLL.Documents.Document.TipusDocument.FacturaAnticipada)
                || this._CurrentTipoDocument.Equals(Sys.CoreGestor.BLL.Documents.Document.TipusDocument.Factura)
                || this._CurrentTipoDocument.Equals(Sys.CoreGestor.BLL.Documents.Document.TipusDocument.EncarrecClientProveidor))
            {
                // Id_Article is read without a null check, so the line must carry an article id or
                // the cast throws.
                item.Id_Article = (Int64)lineaDocContext["Id_Article"];
                item.Referencia = lineaArt.Referencia;
                item.Description = lineaArt.Descripcio;
                if (!lineaDocContext.IsNull("Ample"))
                    item.Ample = (double)lineaDocContext["Ample"];
                if (!lineaDocContext.IsNull("Alt"))
                    item.Alt = (double)lineaDocContext["Alt"];
                // getCastTipoCalculo turns the article's integer Id_TipusCalcul into the enum used
                // by the item.
                item.TipoCalculo = Sys.CoreGestor.BLL.Articles.Article.getCastTipoCalculo(lineaArt.Id_TipusCalcul);
                if (!lineaDocContext.IsNull("Quantitat"))
                    item.Quantitat = 1;
                if (!lineaDocContext.IsNull("IvaPercentatge"))
                    item.IvaPercent = (decimal)lineaDocContext["IvaPercentatge"];
                if (!lineaDocContext.IsNull("ImportIva"))
                    item.ImporteLineaIva = (decimal)lineaDocContext["ImportIva"];
                // In this branch the stored cost also becomes line import, base sale price and
                // sale price, so all four start out equal.
                if (!lineaDocContext.IsNull("PreuCost"))
                {
                    item.PreuCost = (decimal)lineaDocContext["PreuCost"];
                    item.ImportLinea = item.PreuCost;
                    item.PreuBaseVenda = item.PreuCost;
                    item.PreuVenda = item.PreuCost;
                }
                if (!lineaDocContext.IsNull("Descompte"))
                    item.DtoLinea = Double.Parse(lineaDocContext["Descompte"].ToString());



            }
            else if (this._CurrentTipoDocument.Equals(Sys.CoreGestor.BLL.Documents.Document.TipusDocument.Albara)
                || this._CurrentTipoDocument.Equals(Sys.CoreGestor.BLL.Documents.Document.TipusDocument.AlbaranClientProveidor)
                || this._CurrentTipoDocument.Equals(Sys.CoreGestor.BLL.Documents.Document.TipusDocument.Pressupost)
                || this._CurrentTipoDocument.Equals(Sys.CoreGestor.BLL.Documents.Document.TipusDocument.PressupostAnticipat))
            {
                item.Id_Article = (Int64)lineaDocContext["Id_Article"];
                item.Referencia = lineaArt.Referencia;
                item.Description = lineaArt.Descripcio;
                if (!lineaDocContext.IsNull("Ample"))
                    item.Ample = Double.Parse(lineaDocContext["Ample"].ToString());
                if (!lineaDocContext.IsNull("Alt"))
                    item.Alt = Double.Parse(lineaDocContext["Alt"].ToString());
               item.TipoCalculo = Sys.CoreGestor.BLL.Articles.Article.getCastTipoCalculo(lineaArt.Id_TipusCalcul);
                if (!lineaDocContext.IsNull("Quantitat"))
                    item.Quantitat = 1;
                if (!lineaDocContext.IsNull("IvaPercentatge"))
                    item.IvaPercent = Decimal.Parse(lineaDocContext["IvaPercentatge"].ToString());
                if (!lineaDocContext.IsNull("ImportIva"))
                    item.ImporteLineaIva = Decimal.Parse(lineaDocContext["ImportIva"].ToString());
                if (!lineaDocContext.IsNull("Descompte"))
                    item.DtoLinea = Double.Parse(lineaDocContext["Descompte"].ToString());

                // ImportModel feeds cost, base sale price and sale price alike; when it is null,
                // all three keep their previous values.
                if (!lineaDocContext.IsNull("ImportModel"))
                    item.PreuCost = Decimal.Parse(lineaDocContext["ImportModel"].ToString());
                if (!lineaDocContext.IsNull("ImportModel"))
                    item.PreuBaseVenda = Decimal.Parse(lineaDocContext["ImportModel"].ToString());
                if (!lineaDocContext.IsNull("ImportModel"))
                    item.PreuVenda = Decimal.Parse(lineaDocContext["ImportModel"].ToString());
                // Line import is the base sale price minus the fractional discount, with the
                // double discount turned into a decimal through its string form. Example:
                // PreuBaseVenda 200 and DtoLinea 0.1 give 200 * 0.9 = 180. This runs even when
                // ImportModel or Descompte was null, using whatever values the item already had.
                item.ImportLinea = item.PreuBaseVenda * (1 - Decimal.Parse(item.DtoLinea.ToString()));
                // The raw integer types are taken from the article so that
                // MappingMaterialItemToLineaContent can write Id_TipusMaterial back to the line.
                item.IntTipoCalculo = lineaArt.Id_TipusCalcul;
                item.IntTipusMaterial = lineaArt.Id_TipusMaterial;

                // Id_Proveidor is always copied, but NomProveidor is set only when the lookup
                // returns exactly one supplier row; with zero or several rows the name stays as it
                // was.
                if (!lineaDocContext.IsNull("Id_Proveidor"))
                {
                    item.Id_Proveidor = (Int64)lineaDocContext["Id_Proveidor"];
                    DSEntitats Proveidor = gestorProveidors.getProveidor(item.Id_Proveidor.Value);
                    if (Proveidor.Proveidors.Count == 1)
                    {
                        // The commercial name is preferred, falling back to the fiscal name when
                        // NomComercial is null.
                        item.NomProveidor = !Proveidor.Proveidors[0].EntitatRow.IsNomComercialNull() ? Proveidor.Proveidors[0].EntitatRow.NomComercial : Proveidor.Proveidors[0].EntitatRow.NomFiscal;
                    }
                }
                // Series and color follow the same pattern: the id is copied and the name is
                // filled only from a single-row result.
                if (!lineaDocContext.IsNull("Id_Serie"))
                {
                    item.Id_Serie = (int)lineaDocContext["Id_Serie"];
                    DSSeries Series = gestorSeries.getSerie(item.Id_Serie.Value);
                    if (Series.Series.Count == 1)
                    {
                        item.NomSerie = Series.Series[0].Nom;
                    }
                }
                if (!lineaDocContext.IsNull("Id_Color"))
                {
                    item.Id_Color = (int)lineaDocContext["Id_Color"];
                    DSColors Color = gestorColores.getColor(item.Id_Color.Value);
                    if (Color.Colors.Count == 1)
                    {
                        item.NomColor = Color.Colors[0].Nom;
                    }
                }
            }
        }

        /// <summary>
        /// Restores an item from a document line written by MappingMaterialItemToLineaContent,
        /// without an article row. Reference, description, calculation type and material type
        /// therefore come from the line itself. Both the enum and the integer form of calculation
        /// and material type are set, so code reading either form sees the same value.
        /// </summary>
        private void MappingLineaContentToMaterialItem(DataRow lineaDocContext, ref MaterialItem item)
        {
            if (this._CurrentTipoDocument.Equals(Sys.CoreGestor.BLL.Documents.Document.TipusDocument.FacturaAnticipada)
                || this._CurrentTipoDocument.Equals(Sys.CoreGestor.BLL.Documents.Document.TipusDocument.Factura)
                || this._CurrentTipoDocument.Equals(Sys.CoreGestor.BLL.Documents.Document.TipusDocument.EncarrecClientProveidor))
            {
                item.Id_Article = (Int64)lineaDocContext["Id_Article"];
                if (!lineaDocContext.IsNull("Referencia"))
                    item.Referencia = (string)lineaDocContext["Referencia"];
                if (!lineaDocContext.IsNull("Descripcio"))
                    item.Description = (string)lineaDocContext["Descripcio"];
                if (!lineaDocContext.IsNull("Ample"))
                    item.Ample = Double.Parse(lineaDocContext["Ample"].ToString());
                if (!lineaDocContext.IsNull("Alt"))
                    item.Alt = Double.Parse(lineaDocContext["Alt"].ToString());
                // getCastTipoCalculo converts the stored integer to the enum, and the following
                // check keeps the raw integer as well.
                if (!lineaDocContext.IsNull("Id_TipusCalcul"))
                    item.TipoCalculo = Sys.CoreGestor.BLL.Articles.Article.getCastTipoCalculo((int)lineaDocContext["Id_TipusCalcul"]) ;
                if (!lineaDocContext.IsNull("Id_TipusCalcul"))
                    item.IntTipoCalculo = (int)lineaDocContext["Id_TipusCalcul"];
                // Convert.ToInt16 accepts whichever integer type the column boxes, unlike a direct
                // unboxing cast.
                if (!lineaDocContext.IsNull("Id_TipusMaterial"))
                    item.TipusMaterial = Sys.CoreGestor.BLL.Articles.Article.getCastTipusMaterial(Convert.ToInt16(lineaDocContext["Id_TipusMaterial"]));
                if (!lineaDocContext.IsNull("Id_TipusMaterial"))
                    item.IntTipusMaterial = Convert.ToInt16(lineaDocContext["Id_TipusMaterial"]);
                if (!lineaDocContext.IsNull("Quantitat"))
                    item.Quantitat = Double.Parse(lineaDocContext["Quantitat"].ToString());
                if (!lineaDocContext.IsNull("IvaPercentatge"))
                    item.IvaPercent = (decimal)lineaDocContext["IvaPercentatge"];
                if (!lineaDocContext.IsNull("ImportIva"))
                    item.ImporteLineaIva = (decimal)lineaDocContext["ImportIva"];
                if (!lineaDocContext.IsNull("Descompte"))
                    item.DtoLinea = Double.Parse(lineaDocContext["Descompte"].ToString());
                // As in the article-based mapping, the stored cost doubles as line import and base
                // sale price; PreuVenda is not set in this branch.
                if (!lineaDocContext.IsNull("PreuCost"))
                {
                    item.PreuCost = (decimal)lineaDocContext["PreuCost"];
                    item.ImportLinea = item.PreuCost;
                    item.PreuBaseVenda = item.PreuCost;

                }
            }
            else if (this._CurrentTipoDocument.Equals(Sys.CoreGestor.BLL.Documents.Document.TipusDocument.Albara)
                || this._CurrentTipoDocument.Equals(Sys.CoreGestor.BLL.Documents.Document.TipusDocument.AlbaranClientProveidor)
                || this._CurrentTipoDocument.Equals(Sys.CoreGestor.BLL.Documents.Document.TipusDocument.Pressupost)
                || this._CurrentTipoDocument.Equals(Sys.CoreGestor.BLL.Documents.Document.TipusDocument.PressupostAnticipat))
            {
                item.Id_Article = (Int64)lineaDocContext["Id_Article"];
                if (!lineaDocContext.IsNull("Referencia"))
                    item.Referencia = (string)lineaDocContext["Referencia"];
                if (!lineaDocContext.IsNull("Descripcio"))
                    item.Description = (string)lineaDocContext["Descripcio"];
                if (!lineaDocContext.IsNull("Id_TipusCalcul"))
                    item.IntTipoCalculo = (int)lineaDocContext["Id_TipusCalcul"];
                // A direct enum cast is used here, where the first branch goes through
                // getCastTipoCalculo.
                if (!lineaDocContext.IsNull("Id_TipusCalcul"))
                    item.TipoCalculo = (Sys.CoreGestor.BLL.Articles.Article.TipoCalculo)lineaDocContext["Id_TipusCalcul"];
                if (!lineaDocContext.IsNull("Id_TipusMaterial"))
                    item.IntTipusMaterial = Convert.ToInt16(lineaDocContext["Id_TipusMaterial"]);
                if (!lineaDocContext.IsNull("Id_TipusMaterial"))
                    item.TipusMaterial = (Sys.CoreGestor.BLL.Articles.Article.TipusMaterial)Convert.ToInt16(lineaDocContext["Id_TipusMaterial"]);
                if (!lineaDocContext.IsNull("Ample"))
                    item.Ample = Double.Parse(lineaDocContext["Ample"].ToString());
                if (!lineaDocContext.IsNull("Alt"))
                    item.Alt = Double.Parse(lineaDocContext["Alt"].ToString());
                if (!lineaDocContext.IsNull("Quantitat"))
                    item.Quantitat = Double.Parse(lineaDocContext["Quantitat"].ToString());
                if (!lineaDocContext.IsNull("IvaPercentatge"))
                    item.IvaPercent = Decimal.Parse(lineaDocContext["IvaPercentatge"].ToString());
                if (!lineaDocContext.IsNull("ImportIva"))
                    item.ImporteLineaIva = Decimal.Parse(lineaDocContext["ImportIva"].ToString());
                // Import restores the line import written from ImportLinea, so it is not
                // recomputed from price and discount here.
                if (!lineaDocContext.IsNull("Import"))
                    item.ImportLinea = Decimal.Parse(lineaDocContext["Import"].ToString());
                if (!lineaDocContext.IsNull("Descompte"))
                    item.DtoLinea = Double.Parse(lineaDocContext["Descompte"].ToString());
                // ImportOriginal, written from PreuBaseVenda, is read back into cost, base sale
                // price and sale price; ImportCostOriginal is not read.
                if (!lineaDocContext.IsNull("ImportOriginal"))
                {
                    item.PreuCost = Decimal.Parse(lineaDocContext["ImportOriginal"].ToString());
                    item.PreuBaseVenda = Decimal.Parse(lineaDocContext["ImportOriginal"].ToString());
                    item.PreuVenda = Decimal.Parse(lineaDocContext["ImportOriginal"].ToString());
                }

                if (!lineaDocContext.IsNull("Id_Proveidor"))
                {
                    item.Id_Proveidor =(Int64)lineaDocContext["Id_Proveidor"];
                    // The lookup result is wrapped in using, so the returned data set is disposed
                    // once the name has been copied.
                    using (DSEntitats Proveidor = gestorProveidors.getProveidor(item.Id_Proveidor.Value))
                    {
                        if (Proveidor.Proveidors.Count == 1)
                        {
                            item.NomProveidor = !Proveidor.Proveidors[0].EntitatRow.IsNomComercialNull() ? Proveidor.Proveidors[0].EntitatRow.NomComercial : Proveidor.Proveidors[0].EntitatRow.NomFiscal;
                        }
                    }
                }
                if (!lineaDocContext.IsNull("Id_Serie"))
                {
                    item.Id_Serie = (int)lineaDocContext["Id_Serie"];
                    using (DSSeries Series = gestorSeries.getSerie(item.Id_Serie.Value))
                    {
                        if (Series.Series.Count == 1)
                        {
                            item.NomSerie = Series.Series[0].Nom;
                        }
                    }
                }
                if (!lineaDocContext.IsNull("Id_Color"))
                {
                    item.Id_Color = (int)lineaDocContext["Id_Color"];
                     using ( DSColors Color = gestorColores.getColor(item.Id_Color.Value))
                    {
                        if (Color.Colors.Count == 1)
                        {
                            item.NomColor = Color.Colors[0].Nom;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills an item from a complex-article row and its catalogue article. Identity,
        /// calculation type and material type come from the article; dimensions and the optional
        /// supplier, series and color come from the complex row. Names are applied only when the
        /// lookup returns exactly one row, and Panel articles also receive their glass image.
        /// </summary>
        private void MappingArticleComplexToMaterialItem(DSArticlesComplex.ArticlesComplexRow lineaArticleComplex, DSFamiliesArticles.ArticlesRow lineaArt, ref MaterialItem item)
        {
            item.Id_Article = lineaArt.Id_Article;
            item.Referencia = lineaArt.Referencia;
            item.Description = lineaArt.Descripcio;
            if (!lineaArticleComplex.IsAmpleNull())
                item.Ample = (double)lineaArticleComplex.Ample;
            if (!lineaArticleComplex.IsAltNull())
                item.Alt = (double)lineaArticleComplex.Alt;
            item.TipoCalculo = Sys.CoreGestor.BLL.Articles.Article.getCastTipoCalculo(lineaArt.Id_TipusCalcul);

            item.IntTipoCalculo = lineaArt.Id_TipusCalcul;
            item.IntTipusMaterial = lineaArt.Id_TipusMaterial;

            if (!lineaArticleComplex.IsId_ProveidorNull())
            {
                item.Id_Proveidor = lineaArticleComplex.Id_Proveidor;
                DSEntitats Proveidor = gestorProveidors.getProveidor(item.Id_Proveidor.Value);
                if (Proveidor.Proveidors.Count == 1)
                {
                    item.NomProveidor = !Proveidor.Proveidors[0].EntitatRow.IsNomComercialNull() ? Proveidor.Proveidors[0].EntitatRow.NomComercial : Proveidor.Proveidors[0].EntitatRow.NomFiscal;
                }
            }
            if (!lineaArticleComplex.IsId_SerieNull())
            {
                item.Id_Serie = lineaArticleComplex.Id_Serie;
                DSSeries Series = gestorSeries.getSerie(item.Id_Serie.Value);
                if (Series.Series.Count == 1)
                    item.NomSerie = Series.Series[0].Nom;
            }
            if (!lineaArticleComplex.IsId_ColorNull())
            {
                item.Id_Color = lineaArticleComplex.Id_Color;
                DSColors Color = gestorColores.getColor(item.Id_Color.Value);
                if (Color.Colors.Count == 1)
                    item.NomColor = Color.Colors[0].Nom;
            }

            // Only articles of material type Panel carry a serialized model in Imatge. For those, the
            // interior glass polygon image is shown on the item and kept in _imagenPoligono.
            if (lineaArt.Id_TipusMaterial == (int)Sys.CoreGestor.BLL.Articles.Article.TipusMaterial.Panel)
            {
                // Any exception from loading the XML, deserializing it or finding the polygon is
                // swallowed. In that case item.Imagen and _imagenPoligono keep their previous
                // values.
                try
                {

                    if (!lineaArt.IsImatgeNull())
                    {
                        // The newly constructed Modelo is replaced by the deserialized instance
                        // three lines below.
                        Modelo modelo = new Modelo();
                        System.Xml.XmlDocument d = new System.Xml.XmlDocument();
                        d.LoadXml(lineaArt.Imatge);
                        modelo = (Modelo)XMLSerialization.DeSerializateClassFromXml(typeof(Modelo), d.DocumentElement);

                        // Picks the interior glass polygon from the model; both the item and
                        // _imagenPoligono receive its Imagen.
                        Poligono poligonFull = modelo.getByTipoAndPosicion(TipoPoligono.Vidrio, TipoPosition.Interior);
                        item.Imagen = poligonFull.Imagen;
                        _imagenPoligono = poligonFull.Imagen;
                    }
                }
                catch { ; }
            }
        }

        /// <summary>
        /// Fills an item from a saved complex-article part without consulting the article
        /// catalogue. Every field except Id_Article is guarded by its Is...Null check, so absent
        /// values keep the item's current ones. Calculation and material types are cast straight to
        /// the enums alongside the raw integers, and an enum cast accepts any integer value.
        /// </summary>
        private void MappingArticleComplexPartToMaterialItem(DSArticlesComplex.ArticlesComplexPartsRow lineaArticleComplexPart, ref MaterialItem item)
        {
            item.Id_Article = lineaArticleComplexPart.Id_Article;
            if (!lineaArticleComplexPart.IsReferenciaNull())
                item.Referencia = lineaArticleComplexPart.Referencia;
            if (!lineaArticleComplexPart.IsDescripcioNull())
                item.Description = lineaArticleComplexPart.Descripcio;
            if (!lineaArticleComplexPart.IsId_TipusCalculNull())
                item.IntTipoCalculo =  lineaArticleComplexPart.Id_TipusCalcul;
            if (!lineaArticleComplexPart.IsId_TipusCalculNull())
                item.TipoCalculo =(Sys.CoreGestor.BLL.Articles.Article.TipoCalculo)lineaArticleComplexPart.Id_TipusCalcul;
            if (!lineaArticleComplexPart.IsId_TipusMaterialNull())
                item.IntTipusMaterial = lineaArticleComplexPart.Id_TipusMaterial;
            if (!lineaArticleComplexPart.IsId_TipusMaterialNull())
                item.TipusMaterial =(Sys.CoreGestor.BLL.Articles.Article.TipusMaterial) lineaArticleComplexPart.Id_TipusMaterial;
            if (!lineaArticleComplexPart.IsAmpleNull())
                item.Ample = (double)lineaArticleComplexPart.Ample;
            if (!lineaArticleComplexPart.IsAltNull())
                item.Alt = (double)lineaArticleComplexPart.Alt;
            // Quantitat is an integer in the part row and widens to the item's quantity.
            if (!lineaArticleComplexPart.IsQuantitatNull())
                item.Quantitat = lineaArticleComplexPart.Quantitat;

            if (!lineaArticleComplexPart.IsId_ProveidorNull())
            {
                item.Id_Proveidor = lineaArticleComplexPart.Id_Proveidor;
                using (DSEntitats Proveidor = gestorProveidors.getProveidor(item.Id_Proveidor.Value))
                {
                    if (Proveidor.Proveidors.Count == 1)
                    {
                        item.NomProveidor = !Proveidor.Proveidors[0].EntitatRow.IsNomComercialNull() ? Proveidor.Proveidors[0].EntitatRow.NomComercial : Proveidor.Proveidors[0].EntitatRow.NomFiscal;
                    }
                }
            }
            if (!lineaArticleComplexPart.IsId_SerieNull())
            {
                item.Id_Serie = lineaArticleComplexPart.Id_Serie;
                using (DSSeries Series = gestorSeries.getSerie(item.Id_Serie.Value))
                {
                    if (Series.Series.Count == 1)
                        item.NomSerie = Series.Series[0].Nom;
                }
            }
            if (!lineaArticleComplexPart.IsId_ColorNull())
            {
                item.Id_Color = lineaArticleComplexPart.Id_Color;
                using (DSColors Color = gestorColores.getColor(item.Id_Color.Value))
                {
                    if (Color.Colors.Count == 1)
                        item.NomColor = Color.Colors[0].Nom;
                }
            }
        }

        /// <summary>
        /// Reverse of MappingArticleComplexPartToMaterialItem: every scalar field is written back
        /// into the part row. A null optional id leaves the corresponding column untouched.
        /// </summary>
        private void MappingMaterialItemToLineaArticleComplexPart(MaterialItem item, ref DSArticlesComplex.ArticlesComplexPartsRow lineaArticleComplexPart)
        {
            lineaArticleComplexPart.Id_Article = item.Id_Article;
            lineaArticleComplexPart.Referencia = item.Referencia;
            lineaArticleComplexPart.Descripcio = item.Description;
            lineaArticleComplexPart.Id_TipusCalcul = item.IntTipoCalculo;
            lineaArticleComplexPart.Id_TipusMaterial = item.IntTipusMaterial;
            // Dimensions go from double to decimal through the string form, so 1250.5 is stored as
            // 1250.5m.
            lineaArticleComplexPart.Ample = Decimal.Parse(item.Ample.ToString());
            lineaArticleComplexPart.Alt = Decimal.Parse(item.Alt.ToString());
            // The cast truncates toward zero, so a quantity of 2.7 is stored as 2.
            lineaArticleComplexPart.Quantitat = (int)item.Quantitat;

            if (item.Id_Proveidor.HasValue) lineaArticleComplexPart.Id_Proveidor = item.Id_Proveidor.Value;
            if (item.Id_Serie.HasValue) lineaArticleComplexPart.Id_Serie = item.Id_Serie.Value;
            if (item.Id_Color.HasValue) lineaArticleComplexPart.Id_Color = item.Id_Color.Value;
        }
        #endregion


        #region events

        /// <summary>
        /// Every key press rebuilds the model from the form and repaints it, with no _IsLoading
        /// guard.
        /// </summary>
        private void TxtBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            CreateModel();
            PaintModel(false);
        }
        

        private void Chk_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            CreateModel();
            PaintModel(false);
        }

        /// <summary>
        /// The _IsLoading check stops value changes made while the form is being filled from
        /// rebuilding the model.
        /// </summary>
        private void txtNumFulles_ValueChanged(object sender, Telerik.Windows.Controls.RadRangeBaseValueChangedEventArgs e)
        {
            if (_IsLoading == false)
            {
                CreateModel();
                PaintModel(false);
            }
        }

        /// <summary>
        /// A quantity change recomputes the line import of every item in the five material
        /// collections before RecalculateMaterials runs over the updated lines.
        /// </summary>
        private void TxtQuantitat_ValueChanged(object sender, RadRangeBaseValueChangedEventArgs e)
        {
            if (_IsLoading == false)
            {
                foreach (MaterialItem item in _modelsItems)
                {
                    CalculImportLineaMaterial(item);
                }

                foreach (MaterialItem item in _tapajuntasItems)
                {
                    CalculImportLineaMaterial(item);
                }

                foreach (MaterialItem item in _cristalesItems)
                {
                    CalculImportLineaMaterial(item);
                }
                foreach (MaterialItem item in _persianasItems)
                {
                    CalculImportLineaMaterial(item);
                }
                foreach (MaterialItem item in _mosquiterasItems)
                {
                    CalculImportLineaMaterial(item);
                }

                // This runs only after every line has been recomputed, so it works on the new
                // per-line values.
                RecalculateMaterials();

                // The model grid is rebound only when it has items, refreshing the amounts it
                // displays.
                if (_modelsItems.Count > 0) RadGridModel.Rebind();
            
            }

            
        }

        /// <summary>
        /// A selection change in this combo rebuilds and repaints the model, like the text box and
        /// check box handlers.
        /// </summary>
        private void cmbColorTapajuntaExt_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            CreateModel();
            PaintModel(false);
        }

        #endregion




        #endregion

    }
}
