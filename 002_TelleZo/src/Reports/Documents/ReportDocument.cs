using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Imaging;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.BLL.Documents.Venda;
using Sys.CoreGestor.BLL.Empreses;
using Sys.CoreGestor.BLL.Security;
using Sys.CoreGestor.DAL.Documents;
using Telerik.Windows.Controls;
using TelleZo.Resources.Reports;

namespace TelleZo.Reports.Documents
{
    /// <summary>
    /// The print preview of a sales document (quote, order, delivery note, invoice) or of an invoice
    /// receipt: a WPF flow document shown in a page viewer, in the way of ReportExample. The
    /// document is read from the business class the editor already holds.
    /// </summary>
    public class ReportDocument : Grid, IDisposable
    {
        public RadPaneGroup _radPaneGroup;

        private readonly FlowDocument _document = new FlowDocument();

        /// <summary>Labels of one kind of document.</summary>
        private class Etiquetes
        {
            public string Titol, Referencia, Observacions, Ubicacio, Imatge, Descripcio, Mides, Unitats, ImportUnitari, TotalLinia;
            public string Base, Base2, Descompte, Impostos, Retencio, Total, FirmaClient, NifClient;
        }

        #region Constructors

        /// <summary>
        /// A document of the type (1 quote, 2 order, 3 delivery note, 4 invoice) from its business
        /// class: with or without the pictures of the lines, the prices and totals (valorats) and
        /// the company and client data.
        /// </summary>
        public ReportDocument(long Id_Document, int tipusDocument, bool esDocument, bool ambImatges, bool valorats,
            PressupostVenda gestorPressupost, AlbaraVenda gestorAlbara, FacturaVenda gestorFactura, bool ambDades)
        {
            DSDocuments.DocumentsRow document;
            DataRow capcalera;
            IEnumerable<DataRow> linies;
            Etiquetes etiquetes;
            switch (tipusDocument)
            {
                case 3:
                    document = gestorAlbara.FilaDocument;
                    capcalera = gestorAlbara.FilaAlbaran;
                    linies = gestorAlbara.DataSet.AlbaransVendaLinies.Where(l => l.RowState != DataRowState.Deleted).OrderBy(l => l.IsPosicioNull() ? 0 : l.Posicio).Cast<DataRow>();
                    etiquetes = new Etiquetes
                    {
                        Titol = ReportAlbara.TitolAlbara, Referencia = ReportAlbara.TitolReferencia, Observacions = ReportAlbara.TitolObservacions,
                        Ubicacio = ReportAlbara.MatrixUbicacio, Imatge = ReportAlbara.MatrixImatge, Descripcio = ReportAlbara.MatrixDescripcio,
                        Mides = ReportAlbara.MatrixMedidas, Unitats = ReportAlbara.MatrixUnitats, ImportUnitari = ReportAlbara.MatrixImportUnitari,
                        TotalLinia = ReportAlbara.MatrixTotalLinia, Base = ReportAlbara.PeuBase, Base2 = ReportAlbara.PeuBase2,
                        Descompte = ReportAlbara.PeuDescompte, Impostos = ReportAlbara.PeuImpostos, Retencio = ReportAlbara.PeuRetencio,
                        Total = ReportAlbara.PeuTotal, FirmaClient = ReportAlbara.FirmaClient, NifClient = ReportAlbara.NifClient
                    };
                    break;
                case 4:
                    document = gestorFactura.FilaDocument;
                    capcalera = gestorFactura.FilaFactura;
                    linies = gestorFactura.DataSet.FacturesVendaLinies.Where(l => l.RowState != DataRowState.Deleted).OrderBy(l => l.IsPosicioNull() ? 0 : l.Posicio).Cast<DataRow>();
                    etiquetes = new Etiquetes
                    {
                        Titol = ReportFactura.TitolFactura, Referencia = ReportFactura.TitolReferencia, Observacions = ReportFactura.TitolObservacions,
                        Ubicacio = ReportFactura.MatrixUbicacio, Imatge = ReportFactura.MatrixImatge, Descripcio = ReportFactura.MatrixDescripcio,
                        Mides = ReportFactura.MatrixMedidas, Unitats = ReportFactura.MatrixUnitats, ImportUnitari = ReportFactura.MatrixImportUnitari,
                        TotalLinia = ReportFactura.MatrixTotalLinia, Base = ReportFactura.PeuBase, Base2 = ReportFactura.PeuBase2,
                        Descompte = ReportFactura.PeuDescompte, Impostos = ReportFactura.PeuImpostos, Retencio = ReportFactura.PeuRetencio,
                        Total = ReportFactura.PeuTotal, FirmaClient = ReportFactura.FirmaClient, NifClient = ReportFactura.NifClient
                    };
                    break;
                case 2:
                    document = gestorPressupost.FilaDocument;
                    capcalera = gestorPressupost.FilaPressupost;
                    linies = gestorPressupost.DataSet.PressupostosVendaLinies.Where(l => l.RowState != DataRowState.Deleted).OrderBy(l => l.IsPosicioNull() ? 0 : l.Posicio).Cast<DataRow>();
                    etiquetes = new Etiquetes
                    {
                        Titol = ReportComanda.TitolComanda, Referencia = ReportComanda.TitolReferencia, Observacions = ReportComanda.TitolObservacions,
                        Ubicacio = ReportComanda.MatrixUbicacio, Imatge = ReportComanda.MatrixImatge, Descripcio = ReportComanda.MatrixDescripcio,
                        Mides = ReportComanda.MatrixMedidas, Unitats = ReportComanda.MatrixUnitats, ImportUnitari = ReportComanda.MatrixImportUnitari,
                        TotalLinia = ReportComanda.MatrixTotalLinia, Base = ReportComanda.PeuBase, Base2 = ReportComanda.PeuBase2,
                        Descompte = ReportComanda.PeuDescompte, Impostos = ReportComanda.PeuImpostos, Retencio = ReportComanda.PeuRetencio,
                        Total = ReportComanda.PeuTotal, FirmaClient = ReportComanda.FirmaClient, NifClient = ReportComanda.NifClient
                    };
                    break;
                default:
                    document = gestorPressupost.FilaDocument;
                    capcalera = gestorPressupost.FilaPressupost;
                    linies = gestorPressupost.DataSet.PressupostosVendaLinies.Where(l => l.RowState != DataRowState.Deleted).OrderBy(l => l.IsPosicioNull() ? 0 : l.Posicio).Cast<DataRow>();
                    etiquetes = new Etiquetes
                    {
                        Titol = ReportPresupuesto.TitolPressupost, Referencia = ReportPresupuesto.TitolReferencia, Observacions = ReportPresupuesto.TitolObservacions,
                        Ubicacio = ReportPresupuesto.MatrixUbicacio, Imatge = ReportPresupuesto.MatrixImatge, Descripcio = ReportPresupuesto.MatrixDescripcio,
                        Mides = ReportPresupuesto.MatrixMedidas, Unitats = ReportPresupuesto.MatrixUnitats, ImportUnitari = ReportPresupuesto.MatrixImportUnitari,
                        TotalLinia = ReportPresupuesto.MatrixTotalLinia, Base = ReportPresupuesto.PeuBase, Base2 = ReportPresupuesto.PeuBase2,
                        Descompte = ReportPresupuesto.PeuDescompte, Impostos = ReportPresupuesto.PeuImpostos, Retencio = ReportPresupuesto.PeuRetencio,
                        Total = ReportPresupuesto.PeuTotal, FirmaClient = ReportPresupuesto.FirmaClient, NifClient = ReportPresupuesto.NifClient
                    };
                    break;
            }

            AddHeader(etiquetes.Titol, document.NumeroDocument, document.IsDataDocumentNull() ? (DateTime?)null : document.DataDocument, ambDades);
            if (ambDades) AddClient(capcalera, etiquetes.NifClient);
            if (!capcalera.IsNull("Referencia")) AddLine(etiquetes.Referencia + ": " + capcalera["Referencia"]);
            AddLines(linies, etiquetes, ambImatges, valorats);
            if (valorats) AddTotals(document, etiquetes);
            if (tipusDocument == 4 && valorats)
                foreach (DSDocuments.RebutsRow rebut in gestorFactura.DataSet.Rebuts.Where(r => r.RowState != DataRowState.Deleted))
                    AddLine(ReportFactura.Venciment + " " + (rebut.IsDataVencimentNull() ? "" : rebut.DataVenciment.ToShortDateString()) + "  " + rebut.Import.ToString("N2"));
            if (!document.IsTexteDocumentNull()) AddLine(etiquetes.Observacions + ": " + document.TexteDocument);
            AddLine(etiquetes.FirmaClient);
            Show();
        }

        /// <summary>
        /// A receipt (or one payment of it) of the invoice: its code, dates and amount, in figures
        /// and in words.
        /// </summary>
        public ReportDocument(long Id_Document, long Id_Rebut, bool esDocument, bool ambImatges, FacturaVenda gestorFactura,
            decimal import, DateTime dataExpedicio, DateTime dataVenciment, bool ambDades)
        {
            DSDocuments.RebutsRow rebut = gestorFactura.DataSet.Rebuts.FindById_Rebut(Id_Rebut);
            AddHeader(ReportRebut.Rebut, rebut != null && !rebut.IsCodiRebutNull() ? rebut.CodiRebut : gestorFactura.FilaDocument.NumeroDocument, null, ambDades);
            if (ambDades)
            {
                AddLine(ReportRebut.Client);
                AddClient(gestorFactura.FilaFactura, ReportFactura.NifClient);
            }
            AddLine(ReportRebut.Expedicio + ": " + dataExpedicio.ToShortDateString());
            AddLine(ReportRebut.Venciment + ": " + dataVenciment.ToShortDateString());
            AddLine(ReportRebut.Import + ": " + import.ToString("N2"));
            AddLine(ReportRebut.Quantitat + ": " + ImportEnLletres(import));
            Show();
        }

        #endregion

        #region Document

        private void Show()
        {
            FlowDocumentPageViewer viewer = new FlowDocumentPageViewer();
            viewer.Document = _document;
            Children.Add(viewer);
        }

        private void AddLine(string text)
        {
            _document.Blocks.Add(new Paragraph(new Run(text)));
        }

        /// <summary>Title, number and date, and the company of the session when its data are printed.</summary>
        private void AddHeader(string titol, string numero, DateTime? data, bool ambDades)
        {
            Paragraph capcalera = new Paragraph(new Bold(new Run(titol + " " + numero))) { FontSize = 18 };
            if (data.HasValue) capcalera.Inlines.Add(new Run("   " + data.Value.ToShortDateString()));
            _document.Blocks.Add(capcalera);
            if (ambDades && UserSession.instance().CurrentUserGestor != null && UserSession.instance().CurrentUserGestor.Loaded)
            {
                using (Empresa empresa = new Empresa())
                {
                    empresa.fillEmpresa(UserSession.instance().CurrentUserGestor.FilaUsuari.Id_Empresa);
                    if (empresa.Loaded) AddLine(empresa.FilaEmpresa.NomEmpresa);
                }
            }
        }

        /// <summary>The client of the header: its fiscal name and NIF.</summary>
        private void AddClient(DataRow capcalera, string etiquetaNif)
        {
            if (capcalera == null || capcalera.IsNull("Id_Client")) return;
            using (Client client = new Client())
            {
                client.fillClientSenseImatge((long)capcalera["Id_Client"]);
                if (!client.Loaded) return;
                if (!client.FilaEntitat.IsNull("NomFiscal")) AddLine(client.FilaEntitat.NomFiscal);
                if (!client.FilaEntitat.IsDNINull()) AddLine(etiquetaNif + " " + client.FilaEntitat.DNI);
            }
        }

        /// <summary>One table row per line: place, picture, description, sizes, units and, when valued, prices.</summary>
        private void AddLines(IEnumerable<DataRow> linies, Etiquetes etiquetes, bool ambImatges, bool valorats)
        {
            List<string> columnes = new List<string> { etiquetes.Ubicacio };
            if (ambImatges) columnes.Add(etiquetes.Imatge);
            columnes.AddRange(new[] { etiquetes.Descripcio, etiquetes.Mides, etiquetes.Unitats });
            if (valorats) columnes.AddRange(new[] { etiquetes.ImportUnitari, etiquetes.TotalLinia });

            Table taula = new Table { CellSpacing = 0 };
            foreach (string columna in columnes) taula.Columns.Add(new TableColumn());
            TableRowGroup grup = new TableRowGroup();
            taula.RowGroups.Add(grup);
            TableRow titols = new TableRow();
            foreach (string columna in columnes) titols.Cells.Add(new TableCell(new Paragraph(new Bold(new Run(columna)))));
            grup.Rows.Add(titols);

            foreach (DataRow linia in linies)
            {
                TableRow fila = new TableRow();
                fila.Cells.Add(Cell(linia["Ubicacio"]));
                if (ambImatges) fila.Cells.Add(ImageCell(linia["ImagenSource"] as byte[]));
                fila.Cells.Add(Cell(linia["Descripcio"]));
                fila.Cells.Add(Cell(linia.IsNull("Ample") || linia.IsNull("Alt") ? null : string.Format("{0:0.##} x {1:0.##}", linia["Ample"], linia["Alt"])));
                fila.Cells.Add(Cell(linia.IsNull("Quantitat") ? null : string.Format("{0:0.##}", linia["Quantitat"])));
                if (valorats)
                {
                    fila.Cells.Add(Cell(linia.IsNull("ImportUnitari") ? null : string.Format("{0:N2}", linia["ImportUnitari"])));
                    fila.Cells.Add(Cell(linia.IsNull("ImportLinia") ? null : string.Format("{0:N2}", linia["ImportLinia"])));
                }
                grup.Rows.Add(fila);
            }
            _document.Blocks.Add(taula);
        }

        private void AddTotals(DSDocuments.DocumentsRow document, Etiquetes etiquetes)
        {
            AddLine(etiquetes.Base + ": " + document.ImportBase.ToString("N2"));
            if (!document.IsImportBaseModificatNull() && document.ImportBaseModificat != document.ImportBase)
            {
                AddLine(etiquetes.Descompte + ": " + (document.ImportBase - document.ImportBaseModificat).ToString("N2"));
                AddLine(etiquetes.Base2 + ": " + document.ImportBaseModificat.ToString("N2"));
            }
            AddLine(etiquetes.Impostos + ": " + document.ImportIVA.ToString("N2"));
            if (document.ImportRetencio != 0) AddLine(etiquetes.Retencio + ": " + document.ImportRetencio.ToString("N2"));
            _document.Blocks.Add(new Paragraph(new Bold(new Run(etiquetes.Total + ": " + document.Import.ToString("N2")))));
        }

        private static TableCell Cell(object value)
        {
            return new TableCell(new Paragraph(new Run(value == null || value == DBNull.Value ? string.Empty : value.ToString())));
        }

        private static TableCell ImageCell(byte[] imatge)
        {
            if (imatge == null || imatge.Length == 0) return Cell(null);
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.StreamSource = new MemoryStream(imatge);
            bitmap.EndInit();
            return new TableCell(new BlockUIContainer(new Image { Source = bitmap, Width = 80 }));
        }

        #endregion

        #region Import en lletres

        /// <summary>The amount in words: the euros, and "amb" the cents when there are any.</summary>
        private static string ImportEnLletres(decimal import)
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

        public void Dispose()
        {
            Children.Clear();
            _document.Blocks.Clear();
        }
    }
}
