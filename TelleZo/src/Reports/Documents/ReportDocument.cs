/*
 * Builds the print preview of a sales document or an invoice receipt as one WPF FlowDocument,
 * shown in a FlowDocumentPageViewer that this grid hosts. Each constructor takes its rows from the
 * business class it is handed and loads the company configuration into _empresa through
 * ReportDades.DadesEmpresa. It then appends blocks in page order (header, client, lines, totals,
 * notes, signatures, company texts) and calls Show last. Each Add method appends to the end of
 * _document, so the call order is the order on the page. When _empresa is null, the colours fall
 * back to defaults and the letterhead has no logo or name.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.BLL.Documents.Venda;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Entitats;
using Telerik.Windows.Controls;
using TelleZo.Resources.Reports;
using Sys.CoreGestor.BLL.Documents;

namespace TelleZo.Reports.Documents
{
    /// <summary>
    /// The print preview of a sales document (quote, order, delivery note, invoice) or of an invoice
    /// receipt: a WPF flow document shown in a page viewer, in the way of ReportExample. The
    /// document is read from the business class the editor already holds; the letterhead, colours
    /// and texts come from the company's document configuration (ConfiguracioEmpresa), what is
    /// shown from the options of SeleccioReport (ReportDades).
    /// </summary>
    public class ReportDocument : Grid, IDisposable
    {
        public RadPaneGroup _radPaneGroup;

        /// <summary>
        /// PositiveInfinity as ColumnWidth keeps the flow document in a single column across the
        /// page instead of splitting it into several columns; PagePadding is the page margin.
        /// </summary>
        private readonly FlowDocument _document = new FlowDocument { PagePadding = new Thickness(50), FontSize = 12, ColumnWidth = double.PositiveInfinity };
        /// <summary>
        /// Set once by each constructor before any Add method runs; it is null when no user is
        /// logged in or the company is not found, and every reader checks for that.
        /// </summary>
        private readonly ReportDades.Empresa _empresa;

        /// <summary>Labels of one kind of document.</summary>
        private class Etiquetes
        {
            /// <summary>
            /// Each field holds a resource string. The receipt constructor fills only NifClient,
            /// Telefon, Fax and Email, which are the fields AddClient reads; its other fields stay
            /// null.
            /// </summary>
            public string Titol, Referencia, Observacions, Ubicacio, Imatge, Descripcio, Mides, Unitats, ImportUnitari, TotalLinia;
            public string Base, Base2, Descompte, DescompteLinies, Impostos, Retencio, Total, FirmaClient, FirmaEmpresa, NifClient;
            public string Telefon, Fax, Email;
        }

        /// <summary>
        /// The labels of a kind of document from its resource class (ReportPresupuesto, ReportComanda,
        /// ReportAlbara, ReportFactura), which name them alike but for the title.
        /// </summary>
        private static Etiquetes EtiquetesDe(ResourceManager recursos, CultureInfo cultura, string titol)
        {
            // Reads every key in the resource class's own culture rather than the thread's
            // culture.
            Func<string, string> text = clau => recursos.GetString(clau, cultura);
            // All kinds share these keys, so only the title key differs (for example
            // "TitolAlbara").
            return new Etiquetes
            {
                Titol = text(titol), Referencia = text("TitolReferencia"), Observacions = text("TitolObservacions"),
                Ubicacio = text("MatrixUbicacio"), Imatge = text("MatrixImatge"), Descripcio = text("MatrixDescripcio"),
                Mides = text("MatrixMedidas"), Unitats = text("MatrixUnitats"), ImportUnitari = text("MatrixImportUnitari"),
                TotalLinia = text("MatrixTotalLinia"), Base = text("PeuBase"), Base2 = text("PeuBase2"),
                Descompte = text("PeuDescompte"), DescompteLinies = text("PeuDescompteLinies"), Impostos = text("PeuImpostos"),
                Retencio = text("PeuRetencio"), Total = text("PeuTotal"), FirmaClient = text("FirmaClient"),
                FirmaEmpresa = text("FirmaEmpresa"), NifClient = text("NifClient"),
                Telefon = text("TitolTelefon"), Fax = text("TitolFax"), Email = text("TitolEmail")
            };
        }

        #region Constructors

        /// <summary>
        /// A document of the type (1 quote, 2 order, 3 delivery note, 4 invoice) from its business
        /// class: with or without the pictures of the lines, the prices and totals (valorats, a choice
        /// of delivery notes only) and the client's data (ambDades).
        /// </summary>
        public ReportDocument(long Id_Document, int tipusDocument, bool esDocument, bool ambImatges, bool valorats,
            PressupostVenda gestorPressupost, AlbaraVenda gestorAlbara, FacturaVenda gestorFactura, bool ambDades)
        {
            DSDocuments.DocumentsRow document;
            DataRow capcalera;
            List<DataRow> linies;
            Etiquetes etiquetes;
            // Only the business class of the chosen kind is read, so the others may be passed as
            // null. Orders and the default case read the same PressupostVenda and differ only in
            // labels. Any other value, a quote included, lands in default.
            switch (tipusDocument)
            {
                case (int)Document.TipusDocument.Albara:
                    document = gestorAlbara.FilaDocument;
                    capcalera = gestorAlbara.FilaAlbaran;
                    linies = ReportDades.Linies(gestorAlbara.DataSet.AlbaransVendaLinies);
                    etiquetes = EtiquetesDe(ReportAlbara.ResourceManager, ReportAlbara.Culture, "TitolAlbara");
                    break;
                case (int)Document.TipusDocument.Factura:
                    document = gestorFactura.FilaDocument;
                    capcalera = gestorFactura.FilaFactura;
                    linies = ReportDades.Linies(gestorFactura.DataSet.FacturesVendaLinies);
                    etiquetes = EtiquetesDe(ReportFactura.ResourceManager, ReportFactura.Culture, "TitolFactura");
                    break;
                case (int)Document.TipusDocument.Comanda:
                    document = gestorPressupost.FilaDocument;
                    capcalera = gestorPressupost.FilaPressupost;
                    linies = ReportDades.Linies(gestorPressupost.DataSet.PressupostosVendaLinies);
                    etiquetes = EtiquetesDe(ReportComanda.ResourceManager, ReportComanda.Culture, "TitolComanda");
                    break;
                default:
                    document = gestorPressupost.FilaDocument;
                    capcalera = gestorPressupost.FilaPressupost;
                    linies = ReportDades.Linies(gestorPressupost.DataSet.PressupostosVendaLinies);
                    etiquetes = EtiquetesDe(ReportPresupuesto.ResourceManager, ReportPresupuesto.Culture, "TitolPressupost");
                    break;
            }

            // This must come before AddHeader, because the header reads the logo, name and colours
            // from _empresa.
            _empresa = ReportDades.DadesEmpresa(tipusDocument);
            // This is false only for a delivery note printed without valorats. It decides the
            // price columns, the totals block and the due dates of an invoice.
            bool ambPreus = ReportDades.AmbPreus(tipusDocument, valorats);
            // A null date leaves out the date paragraph. The reference becomes label, space and
            // value, or null when the column is empty, in which case AddHeader skips it.
            AddHeader(etiquetes.Titol, document.NumeroDocument, document.IsDataDocumentNull() ? null : document.DataDocument,
                capcalera.IsNull("Referencia") ? null : etiquetes.Referencia + " " + capcalera["Referencia"]);
            // With a null title the client box has no heading; the IBAN that AddClient returns is
            // not used here.
            if (ambDades) AddClient(null, capcalera, etiquetes);
            AddLines(linies, etiquetes, ambImatges, ambPreus);
            // Totals get the same filtered and ordered lines as the table, so the line discount
            // they add up matches the printed lines.
            if (ambPreus) AddTotals(document, linies, etiquetes);
            // Each non-deleted receipt of the invoice prints its due date and amount ("N2": group
            // separators, two decimals, current culture). Receipts are ordered by due date, and
            // undated ones come first because they sort as DateTime.MinValue.
            if (tipusDocument == (int)Document.TipusDocument.Factura && ambPreus)
                foreach (DSDocuments.RebutsRow rebut in gestorFactura.DataSet.Rebuts.Where(r => r.RowState != DataRowState.Deleted).OrderBy(r => r.IsDataVencimentNull() ? DateTime.MinValue : r.DataVenciment))
                    AddLine(ReportFactura.Venciment + (rebut.IsDataVencimentNull() ? "" : rebut.DataVenciment.ToShortDateString()) + "   " + rebut.Import.ToString("N2"));
            // The observations heading is printed, in bold, only when there is non-empty text
            // under it.
            if (!document.IsTexteDocumentNull() && document.TexteDocument.Length > 0)
            {
                AddLine(etiquetes.Observacions, true);
                AddLine(document.TexteDocument);
            }
            // Signatures are always added. The company text and LOPD come after them so they sit
            // at the very bottom.
            AddSignatures(etiquetes.FirmaClient, etiquetes.FirmaEmpresa);
            AddTextsEmpresa(_empresa == null ? null : _empresa.Text);
            // Show runs last, so the viewer receives the finished document.
            Show();
        }

        /// <summary>
        /// A receipt (or one payment of it) of the invoice: its code, the client it is received
        /// from, its dates and amount, in figures and in words, and the client's account.
        /// </summary>
        public ReportDocument(long Id_Document, long Id_Rebut, bool esDocument, bool ambImatges, FacturaVenda gestorFactura,
            decimal import, DateTime dataExpedicio, DateTime dataVenciment, bool ambDades)
        {
            // Kind 0 maps to no text column in DadesEmpresa, so Text is null. This constructor
            // also passes null to AddTextsEmpresa, so only the LOPD text can print.
            _empresa = ReportDades.DadesEmpresa(0);
            // FindById_Rebut gives null when the receipt is not in the invoice's dataset. In that
            // case, or when CodiRebut is empty, the header shows the invoice number instead.
            DSDocuments.RebutsRow rebut = gestorFactura.DataSet.Rebuts.FindById_Rebut(Id_Rebut);
            // No date is passed, so the header shows none; the receipt's dates go in the table
            // below. The reference line names the invoice and its number.
            AddHeader(ReportRebut.Rebut, rebut != null && !rebut.IsCodiRebutNull() ? rebut.CodiRebut : gestorFactura.FilaDocument.NumeroDocument, null,
                ReportFactura.TitolFactura + "  " + gestorFactura.FilaDocument.NumeroDocument);
            string iban = null;
            // The receipt box is headed by ReportRebut.Client. When ambDades is false, iban stays
            // null and the IBAN line is left out.
            if (ambDades)
                iban = AddClient(ReportRebut.Client, gestorFactura.FilaFactura, new Etiquetes
                {
                    NifClient = ReportFactura.NifClient, Telefon = ReportFactura.TitolTelefon, Fax = ReportFactura.TitolFax, Email = ReportFactura.TitolEmail
                });

            // Three columns: a bold heading row on the header-line colour (light grey by default),
            // then one row with the issue date, due date and amount.
            Table taula = NewTable(3);
            TableRowGroup grup = new TableRowGroup();
            taula.RowGroups.Add(grup);
            grup.Rows.Add(Row(Brush(_empresa == null ? null : _empresa.RGBHeaderLine, Colors.LightGray), true, ReportRebut.Expedicio, ReportRebut.Venciment, ReportRebut.Import));
            grup.Rows.Add(Row(null, false, dataExpedicio.ToShortDateString(), dataVenciment.ToShortDateString(), import.ToString("N2")));
            _document.Blocks.Add(taula);
            // For example, 1250.75 prints as the words for 1250, the euro sign, the "amb" text and
            // the words for 75 followed by the cents text; a whole amount stops after the euro
            // sign.
            AddLine(ReportRebut.Quantitat + ": " + ReportDades.ImportEnLletres(import));
            if (iban != null) AddLine(ReportRebut.IBAN + " " + iban);
            AddTextsEmpresa(null);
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

        private void AddLine(string text, bool negreta = false)
        {
            // Each text becomes its own paragraph, so consecutive AddLine calls print on separate
            // lines.
            _document.Blocks.Add(negreta ? new Paragraph(new Bold(new Run(text))) : new Paragraph(new Run(text)));
        }

        /// <summary>
        /// The letterhead on the header colour: the company's logo and name on the left; the title,
        /// number, date and reference of the document on the right; a rule of the header-line colour below.
        /// </summary>
        private void AddHeader(string titol, string numero, DateTime? data, string referencia)
        {
            // Two columns with no width set share the page equally. The table is filled with the
            // header colour (transparent by default) and has a 2-unit bottom rule in the
            // header-line colour.
            Table taula = NewTable(2);
            taula.Background = Brush(_empresa == null ? null : _empresa.RGBHeader, Colors.Transparent);
            taula.BorderBrush = Brush(_empresa == null ? null : _empresa.RGBHeaderLine, Colors.LightGray);
            taula.BorderThickness = new Thickness(0, 0, 0, 2);
            TableRowGroup grup = new TableRowGroup();
            taula.RowGroups.Add(grup);
            TableRow fila = new TableRow();
            grup.Rows.Add(fila);

            TableCell empresa = new TableCell { Padding = new Thickness(4) };
            if (_empresa != null)
            {
                // The logo is drawn only when bytes exist, 150 units wide and left aligned.
                if (_empresa.Logo != null && _empresa.Logo.Length > 0) empresa.Blocks.Add(new BlockUIContainer(Picture(_empresa.Logo, 150)) { TextAlignment = TextAlignment.Left });
                empresa.Blocks.Add(new Paragraph(new Bold(new Run(_empresa.Nom))));
            }
            fila.Cells.Add(empresa);

            TableCell dades = new TableCell { Padding = new Thickness(4), TextAlignment = TextAlignment.Right };
            dades.Blocks.Add(new Paragraph(new Bold(new Run(titol))) { FontSize = 18 });
            dades.Blocks.Add(new Paragraph(new Run(numero)));
            if (data.HasValue) dades.Blocks.Add(new Paragraph(new Run(data.Value.ToShortDateString())));
            if (referencia != null) dades.Blocks.Add(new Paragraph(new Run(referencia)));
            fila.Cells.Add(dades);
            _document.Blocks.Add(taula);
        }

        /// <summary>
        /// The client of the header: its fiscal name, address, telephone, fax, e-mail and NIF; gives
        /// the IBAN of its (default) bank account, or null.
        /// </summary>
        private string AddClient(string titol, DataRow capcalera, Etiquetes etiquetes)
        {
            // Without a header row or client id nothing is added and null is returned, so the
            // document prints no client box.
            if (capcalera == null || capcalera.IsNull("Id_Client")) return null;
            using (Client client = new Client())
            {
                // The unboxing cast needs the Id_Client column to hold a long value.
                client.fillClientSenseImatge((long)capcalera["Id_Client"]);
                // A client that fails to load adds no box and gives no IBAN.
                if (!client.Loaded || client.FilaEntitat == null) return null;
                Paragraph dades = new Paragraph { BorderBrush = Brushes.LightGray, BorderThickness = new Thickness(1), Padding = new Thickness(6), Margin = new Thickness(0, 12, 0, 12) };
                if (titol != null) AddText(dades, titol, true);
                if (!client.FilaEntitat.IsNull("NomFiscal")) AddText(dades, client.FilaEntitat.NomFiscal, true);
                // Sorting descending on the flag puts the default address first. A null PerDefecte
                // counts as false, and the stable sort keeps row order among equals. For example,
                // with [A not default, B default], B is used; with no default, the first row is
                // used.
                DSEntitats.EntitatDireccioRow direccio = client.FilaEntitat.GetEntitatDireccioRows()
                    .OrderByDescending(d => !d.IsNull("PerDefecte") && (bool)d["PerDefecte"]).FirstOrDefault();
                if (direccio != null)
                {
                    AddText(dades, Text(direccio, "Domicili"), false);
                    // Trim drops the stray space when the postcode or town is missing. AddText
                    // skips empty strings, so absent parts add no blank lines.
                    AddText(dades, (Text(direccio, "CP") + " " + Text(direccio, "Poblacio")).Trim(), false);
                    AddText(dades, Text(direccio, "Provincia"), false);
                    if (!direccio.IsNull("Telefono1")) AddText(dades, etiquetes.Telefon + " " + direccio["Telefono1"], false);
                    if (!direccio.IsNull("Fax")) AddText(dades, etiquetes.Fax + " " + direccio["Fax"], false);
                    if (!direccio.IsNull("Email")) AddText(dades, etiquetes.Email + " " + direccio["Email"], false);
                }
                // The NIF label is joined directly to the DNI value.
                if (!client.FilaEntitat.IsNull("DNI")) AddText(dades, etiquetes.NifClient + client.FilaEntitat.DNI, false);
                // The box is added before the bank lookup. The bank account is chosen with the
                // same default-first rule as the address.
                _document.Blocks.Add(dades);
                DSEntitats.BancsEntitatsRow banc = client.FilaEntitat.GetBancsEntitatsRows()
                    .OrderByDescending(b => !b.IsNull("PerDefecte") && (bool)b["PerDefecte"]).FirstOrDefault();
                return banc == null || banc.IsNull("IBAN") ? null : banc["IBAN"].ToString();
            }
        }

        /// <summary>
        /// One table row per line: place, picture, description, sizes, units and, with prices, the
        /// unit price, the discount when a line has one, and the amount of the line.
        /// </summary>
        private void AddLines(List<DataRow> linies, Etiquetes etiquetes, bool ambImatges, bool ambPreus)
        {
            // The discount column appears only with prices and only when at least one line has a
            // non-zero DescompteLinia.
            bool ambDescomptes = ambPreus && ReportDades.AmbDescomptes(linies);
            // The headings must be built in the same order as the cells added per row below, or
            // the columns shift. With images, prices and discounts there are 8 columns; with none
            // of them, 4.
            List<string> columnes = new List<string> { etiquetes.Ubicacio };
            if (ambImatges) columnes.Add(etiquetes.Imatge);
            columnes.AddRange(new[] { etiquetes.Descripcio, etiquetes.Mides, etiquetes.Unitats });
            if (ambPreus) columnes.Add(etiquetes.ImportUnitari);
            // This heading comes from the general idiomas resources, not from the per-kind labels.
            if (ambDescomptes) columnes.Add(TelleZo.Resources.idiomas.idiomas.dto);
            if (ambPreus) columnes.Add(etiquetes.TotalLinia);

            Table taula = NewTable(columnes.Count);
            // The description column is 3 star units wide and the others 1. It is found by
            // IndexOf, which picks the first heading equal to the description label.
            taula.Columns[columnes.IndexOf(etiquetes.Descripcio)].Width = new GridLength(3, GridUnitType.Star);
            TableRowGroup grup = new TableRowGroup();
            taula.RowGroups.Add(grup);
            // The heading row is bold on the header-line colour, with light grey as the fallback.
            grup.Rows.Add(Row(Brush(_empresa == null ? null : _empresa.RGBHeaderLine, Colors.LightGray), true, columnes.ToArray()));

            foreach (DataRow linia in linies)
            {
                TableRow fila = new TableRow();
                fila.Cells.Add(Cell(linia["Ubicacio"]));
                if (ambImatges) fila.Cells.Add(ImageCell(linia["ImagenSource"] as byte[]));
                fila.Cells.Add(Cell(linia["Descripcio"]));
                // Sizes print as "width x height" with up to two decimals, and only when both are
                // present. For example, 1.5 and 2 give "1.5 x 2", with the current culture's
                // decimal separator.
                fila.Cells.Add(Cell(linia.IsNull("Ample") || linia.IsNull("Alt") ? null : string.Format("{0:0.##} x {1:0.##}", linia["Ample"], linia["Alt"])));
                fila.Cells.Add(Cell(linia.IsNull("Quantitat") ? null : string.Format("{0:0.##}", linia["Quantitat"])));
                if (ambPreus) fila.Cells.Add(Cell(linia.IsNull("ImportUnitari") ? null : string.Format("{0:N2}", linia["ImportUnitari"]), TextAlignment.Right));
                // DescompteLinia is a fraction, so 0.1 prints as "10 %". A line with no discount
                // leaves its cell blank so the row still has every column.
                if (ambDescomptes) fila.Cells.Add(Cell(ReportDades.Valor(linia, "DescompteLinia") == 0 ? null : string.Format("{0:0.##} %", ReportDades.Valor(linia, "DescompteLinia") * 100), TextAlignment.Right));
                // The line amount is printed as stored in ImportLinia, not recomputed from price,
                // quantity and discount.
                if (ambPreus) fila.Cells.Add(Cell(linia.IsNull("ImportLinia") ? null : string.Format("{0:N2}", linia["ImportLinia"]), TextAlignment.Right));
                grup.Rows.Add(fila);
            }
            _document.Blocks.Add(taula);
        }

        /// <summary>
        /// The foot on the footer colour under a rule of the footer-line colour: the amount before
        /// any discount, the discount of the lines and of the document, the taxable base, VAT,
        /// retention and total.
        /// </summary>
        private void AddTotals(DSDocuments.DocumentsRow document, List<DataRow> linies, Etiquetes etiquetes)
        {
            // The first row adds the line discounts back onto ImportBase, the discount rows
            // follow, then the modified base. For example, ImportBase 900, line discounts 100 and
            // ImportBaseModificat 855 print Base 1000, line discount 100, discount 45, Base2 855,
            // then VAT and the total.
            decimal importBase = ReportDades.Valor(document, "ImportBase");
            decimal baseModificada = document.IsImportBaseModificatNull() ? importBase : document.ImportBaseModificat;
            decimal descompteLinies = ReportDades.DescompteLinies(linies);
            decimal retencio = ReportDades.Valor(document, "ImportRetencio");

            Table taula = NewTable(2);
            // The label column is 3 star units wide against 1 for the amount. The table has the
            // footer colour and a 2-unit top rule in the footer-line colour.
            taula.Columns[0].Width = new GridLength(3, GridUnitType.Star);
            taula.Background = Brush(_empresa == null ? null : _empresa.RGBFooter, Colors.Transparent);
            taula.BorderBrush = Brush(_empresa == null ? null : _empresa.RGBFooterLine, Colors.LightGray);
            taula.BorderThickness = new Thickness(0, 2, 0, 0);
            taula.Margin = new Thickness(0, 12, 0, 12);
            TableRowGroup grup = new TableRowGroup();
            taula.RowGroups.Add(grup);
            grup.Rows.Add(TotalRow(etiquetes.Base, importBase + descompteLinies, false));
            if (descompteLinies != 0) grup.Rows.Add(TotalRow(etiquetes.DescompteLinies, descompteLinies, false));
            // The document discount is printed as the difference between the two bases, and only
            // when they differ. A modified base above ImportBase prints as a negative discount.
            if (baseModificada != importBase) grup.Rows.Add(TotalRow(etiquetes.Descompte, importBase - baseModificada, false));
            grup.Rows.Add(TotalRow(etiquetes.Base2, baseModificada, false));
            grup.Rows.Add(TotalRow(etiquetes.Impostos, ReportDades.Valor(document, "ImportIVA"), false));
            if (retencio != 0) grup.Rows.Add(TotalRow(etiquetes.Retencio, retencio, false));
            // The total is read from the Import column, not summed from the rows above it.
            grup.Rows.Add(TotalRow(etiquetes.Total, ReportDades.Valor(document, "Import"), true));
            _document.Blocks.Add(taula);
        }

        /// <summary>Room for the client's and, where the kind has one, the company's signature.</summary>
        private void AddSignatures(string firmaClient, string firmaEmpresa)
        {
            // One plain row holds the two signature labels. The receipt constructor does not call
            // this method.
            Table taula = NewTable(2);
            taula.Margin = new Thickness(0, 24, 0, 48);
            TableRowGroup grup = new TableRowGroup();
            taula.RowGroups.Add(grup);
            grup.Rows.Add(Row(null, false, firmaClient, firmaEmpresa));
            _document.Blocks.Add(taula);
        }

        /// <summary>The company's text for this kind of document and its data-protection (LOPD) text, in small print.</summary>
        private void AddTextsEmpresa(string text)
        {
            // The company text prints in 10-point type and the LOPD text in 8-point grey; each is
            // skipped when empty.
            if (!string.IsNullOrEmpty(text)) _document.Blocks.Add(new Paragraph(new Run(text)) { FontSize = 10 });
            if (_empresa != null && !string.IsNullOrEmpty(_empresa.LOPD)) _document.Blocks.Add(new Paragraph(new Run(_empresa.LOPD)) { FontSize = 8, Foreground = Brushes.Gray });
        }

        private static Table NewTable(int columnes)
        {
            Table taula = new Table { CellSpacing = 0 };
            // Columns get no width, so they share the width equally unless the caller sets one, as
            // AddLines and AddTotals do.
            for (int i = 0; i < columnes; i++) taula.Columns.Add(new TableColumn());
            return taula;
        }

        private static TableRow Row(Brush fons, bool negreta, params string[] textos)
        {
            TableRow fila = new TableRow();
            // A null brush leaves the row background unset, so the table's own background shows
            // through.
            if (fons != null) fila.Background = fons;
            foreach (string text in textos)
            {
                TableCell cella = Cell(text);
                if (negreta) cella.FontWeight = FontWeights.Bold;
                fila.Cells.Add(cella);
            }
            return fila;
        }

        private static TableRow TotalRow(string etiqueta, decimal import, bool negreta)
        {
            // The label cell is right aligned next to the amount, so label and amount read
            // together at the right of the page.
            TableRow fila = Row(null, negreta, etiqueta);
            fila.Cells[0].TextAlignment = TextAlignment.Right;
            TableCell valor = Cell(import.ToString("N2"), TextAlignment.Right);
            if (negreta) valor.FontWeight = FontWeights.Bold;
            fila.Cells.Add(valor);
            return fila;
        }

        private static TableCell Cell(object value, TextAlignment alineacio = TextAlignment.Left)
        {
            // Both null and DBNull print as an empty cell, so callers can pass raw column values
            // without checking them.
            return new TableCell(new Paragraph(new Run(value == null || value == DBNull.Value ? string.Empty : value.ToString())))
            {
                // Every cell has a thin light-grey rule underneath, which draws the separators
                // between rows.
                Padding = new Thickness(3), BorderBrush = Brushes.LightGray, BorderThickness = new Thickness(0, 0, 0, 0.5), TextAlignment = alineacio
            };
        }

        private static TableCell ImageCell(byte[] imatge)
        {
            // A missing picture still yields a cell, so the row keeps the same column count as the
            // headings.
            if (imatge == null || imatge.Length == 0) return Cell(null);
            return new TableCell(new BlockUIContainer(Picture(imatge, 80))) { Padding = new Thickness(3) };
        }

        private static Image Picture(byte[] imatge, double amplada)
        {
            BitmapImage bitmap = new BitmapImage();
            bitmap.BeginInit();
            // OnLoad reads the whole stream during EndInit, so the bitmap does not depend on the
            // stream afterwards.
            bitmap.CacheOption = BitmapCacheOption.OnLoad;
            bitmap.StreamSource = new MemoryStream(imatge);
            bitmap.EndInit();
            // Only the width is fixed; the image keeps its aspect ratio for the height.
            return new Image { Source = bitmap, Width = amplada, HorizontalAlignment = HorizontalAlignment.Left };
        }

        private static void AddText(Paragraph paragraf, string text, bool negreta)
        {
            // Empty texts add nothing. A line break is inserted only between entries, so the first
            // entry has none before it.
            if (string.IsNullOrEmpty(text)) return;
            if (paragraf.Inlines.Count > 0) paragraf.Inlines.Add(new LineBreak());
            paragraf.Inlines.Add(negreta ? new Bold(new Run(text)) : new Run(text));
        }

        private static string Text(DataRow row, string column)
        {
            return row.IsNull(column) ? string.Empty : row[column].ToString();
        }

        /// <summary>A colour of the company's configuration ("#eaeaea", "#FFD3D3D3", a colour name), or the default.</summary>
        private static Brush Brush(string rgb, Color perDefecte)
        {
            Color color = perDefecte;
            if (!string.IsNullOrEmpty(rgb))
            {
                // ConvertFromString accepts forms such as "#eaeaea", "#FFD3D3D3" or a colour name.
                // A string that makes it throw FormatException keeps the default colour.
                try { color = (Color)ColorConverter.ConvertFromString(rgb); }
                catch (FormatException) { }
            }
            return new SolidColorBrush(color);
        }

        #endregion

        public void Dispose()
        {
            // Removes the viewer from the grid and empties the document's blocks.
            Children.Clear();
            _document.Blocks.Clear();
        }
    }
}
