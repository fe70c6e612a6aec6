using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Sys.CoreControls;
using Sys.CoreGestor.BLL.Security;
using Sys.CoreGestor.DAL.Empreses;
using TelleZo.Resources.Reports;
using Sys.CoreGestor.BLL.Documents;

namespace TelleZo.Reports.Documents
{
    /// <summary>
    /// What a printed document or receipt shows, apart from how ReportDocument draws it: the
    /// prices rule of the print options, the lines in their order, the line discounts, the
    /// company's document configuration and the amount in words of a receipt.
    /// </summary>
    public static class ReportDades
    {
        /// <summary>The company's letterhead and the texts and colours of its printed documents (ConfiguracioEmpresa).</summary>
        public class Empresa
        {
            public string Nom;
            public byte[] Logo;
            public string RGBHeader, RGBHeaderLine, RGBFooter, RGBFooterLine;
            /// <summary>The company's text for the kind of document (quote, order, delivery note, invoice).</summary>
            public string Text;
            public string LOPD;
        }

        /// <summary>
        /// Prices and totals are printed on quotes, orders and invoices; only a delivery note may
        /// be printed without them (the "valued" option of SeleccioReport, the only kind that offers it).
        /// </summary>
        public static bool AmbPreus(int tipusDocument, bool valorats)
        {
            return tipusDocument != (int)Document.TipusDocument.Albara || valorats;
        }

        /// <summary>The lines that are printed: those not deleted, in their position order.</summary>
        public static List<DataRow> Linies(DataTable linies)
        {
            return linies.Rows.Cast<DataRow>().Where(l => l.RowState != DataRowState.Deleted)
                .OrderBy(l => l.IsNull("Posicio") ? 0 : Convert.ToInt32(l["Posicio"])).ToList();
        }

        /// <summary>A discount column is printed when a line has a discount.</summary>
        public static bool AmbDescomptes(IEnumerable<DataRow> linies)
        {
            return linies.Any(l => Valor(l, "DescompteLinia") != 0);
        }

        /// <summary>What the line discounts (DescompteLinia, 0.1 = 10 %) take off the unit price times the quantity.</summary>
        public static decimal DescompteLinies(IEnumerable<DataRow> linies)
        {
            return linies.Sum(l => decimal.Round(Valor(l, "ImportUnitari") * Valor(l, "Quantitat") * Valor(l, "DescompteLinia"), 2));
        }

        /// <summary>A decimal column, 0 when empty.</summary>
        public static decimal Valor(DataRow row, string column)
        {
            return row.IsNull(column) ? 0 : Convert.ToDecimal(row[column]);
        }

        /// <summary>
        /// The session's company and its document configuration for the kind of document (1 quote,
        /// 2 order, 3 delivery note, 4 invoice; 0 a receipt, which has no text of its own); null when no
        /// user is logged in or the company is not found.
        /// </summary>
        public static Empresa DadesEmpresa(int tipusDocument)
        {
            if (UserSession.instance().CurrentUserGestor == null || !UserSession.instance().CurrentUserGestor.Loaded) return null;
            using (Sys.CoreGestor.BLL.Empreses.Empresa gestor = new Sys.CoreGestor.BLL.Empreses.Empresa(CoreSettings.instance().AdministrationConnectionString))
            {
                gestor.fillEmpresa(UserSession.instance().CurrentUserGestor.FilaUsuari.Id_Empresa);
                if (!gestor.Loaded) return null;
                DSEmpreses.EmpresesConfRow conf = gestor.FilaEmpresaConf;
                string columnaText = tipusDocument == (int)Document.TipusDocument.Pressupost ? "TextPressupost" : tipusDocument == (int)Document.TipusDocument.Comanda ? "TextComanda" : tipusDocument == (int)Document.TipusDocument.Albara ? "TextAlbara" : tipusDocument == (int)Document.TipusDocument.Factura ? "TextFactura" : null;
                return new Empresa
                {
                    Nom = gestor.FilaEmpresa.NomEmpresa,
                    Logo = conf.Logo,
                    RGBHeader = conf.IsRGBHeaderNull() ? null : conf.RGBHeader,
                    RGBHeaderLine = conf.IsRGBHeaderLineNull() ? null : conf.RGBHeaderLine,
                    RGBFooter = conf.IsRGBFooterNull() ? null : conf.RGBFooter,
                    RGBFooterLine = conf.IsRGBFooterLineNull() ? null : conf.RGBFooterLine,
                    Text = columnaText == null || conf.IsNull(columnaText) ? null : (string)conf[columnaText],
                    LOPD = conf.IsNull("LOPD") ? null : conf.LOPD
                };
            }
        }

        #region Import en lletres

        /// <summary>The amount in words: the euros, and "amb" the cents when there are any.</summary>
        public static string ImportEnLletres(decimal import)
        {
            long euros = (long)Math.Floor(Math.Abs(import));
            int centims = (int)Math.Round((Math.Abs(import) - euros) * 100);
            string text = Lletres(euros) + " €";
            if (centims > 0) text += " " + ReportRebut.Amb + " " + Lletres(centims) + " " + ReportRebut.Centims;
            return text;
        }

        private static string Lletres(long numero)
        {
            if (numero == 0) return ReportRebut.Zero;
            List<string> parts = new List<string>();
            long bilions = numero / 1000000000000, milions = numero / 1000000 % 1000000, milers = numero / 1000 % 1000, resta = numero % 1000;
            if (bilions > 0) parts.Add(bilions == 1 ? "un " + ReportRebut.Bilio : Lletres(bilions) + " " + ReportRebut.Bilions);
            if (milions > 0) parts.Add(milions == 1 ? "un " + ReportRebut.Milio : Lletres(milions) + " " + ReportRebut.Milions);
            if (milers > 0) parts.Add(milers == 1 ? ReportRebut.Mil : Centenes((int)milers) + " " + ReportRebut.Mil);
            if (resta > 0) parts.Add(Centenes((int)resta));
            return string.Join(" ", parts);
        }

        private static string Centenes(int numero)
        {
            string[] centenes = { "", ReportRebut.Cent, ReportRebut.Doscents, ReportRebut.Trescents, ReportRebut.Quatrecents, ReportRebut.Cinccents,
                ReportRebut.Siscents, ReportRebut.Setcents, ReportRebut.Vuitcents, ReportRebut.Noucents };
            string text = centenes[numero / 100];
            int desenes = numero % 100;
            if (desenes > 0) text = (text.Length > 0 ? text + " " : "") + Desenes(desenes);
            return text;
        }

        private static string Desenes(int numero)
        {
            string[] unitats = { ReportRebut.Zero, ReportRebut.U, ReportRebut.Dos, ReportRebut.Tres, ReportRebut.Quatre, ReportRebut.Cinc, ReportRebut.Sis,
                ReportRebut.Set, ReportRebut.Vuit, ReportRebut.Nou, ReportRebut.Deu, ReportRebut.Onze, ReportRebut.Dotze, ReportRebut.Tretze,
                ReportRebut.Catorze, ReportRebut.Quinze, ReportRebut.Setze, ReportRebut.Diset, ReportRebut.Divuit, ReportRebut.Dinou };
            string[] vints = { ReportRebut.Vint, ReportRebut.Vintiu, ReportRebut.Vintidos, ReportRebut.Vintitres, ReportRebut.Vintiquatre,
                ReportRebut.Vinticinc, ReportRebut.Vintisis, ReportRebut.Vintiset, ReportRebut.Vintivuit, ReportRebut.Vintinou };
            string[] desenes = { "", "", "", ReportRebut.Trenta, ReportRebut.Quaranta, ReportRebut.Cinquanta, ReportRebut.Seixanta,
                ReportRebut.Setanta, ReportRebut.Vuitanta, ReportRebut.Noranta };
            if (numero < 20) return unitats[numero];
            if (numero < 30) return vints[numero - 20];
            return numero % 10 == 0 ? desenes[numero / 10] : desenes[numero / 10] + "-" + unitats[numero % 10];
        }

        #endregion
    }
}
