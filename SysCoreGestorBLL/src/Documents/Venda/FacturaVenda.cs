/*
 * Loads, creates and writes sales invoices as linked rows of a shared DSDocuments set. The rows
 * are a document row, a header, lines with their contents, and receipts with their payments; the
 * receipts hang off the document row by Id_Document rather than off the header. The fill methods
 * clear the set, read headers and let FillFromHeaders pull in the rest. The list methods fill
 * summary views and, for a client or project, receipts and payments too. New invoices come from
 * CreateNewFactura, or are copied from an order or a delivery note held in a separate object and
 * then saved. AddRebutsToDocument splits the invoice total into receipt rows in memory, and Save
 * writes them after the invoice rows.
 */
using System;
using System.Data;
using System.Linq;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.BLL.FormesPagaments;
using Sys.CoreGestor.Common.Utility;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Documents.DSDocumentsTableAdapters;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.FormesPagaments;

namespace Sys.CoreGestor.BLL.Documents.Venda
{
    /// <summary>
    /// A sales invoice: its document row, header (FacturesVenda), lines and line contents, and its
    /// receipts (Rebuts) with their payments (RebutsPagaments). It is made from an order or from a
    /// delivery note, each line keeping the line it comes from.
    /// </summary>
    [System.ComponentModel.DataObject]
    public class FacturaVenda : Document
    {
        /// <summary>
        /// ClearBeforeFill is off on these adapters so that fills add rows. This lets
        /// FillFromHeaders collect several headers' lines, contents, receipts and payments in the
        /// same tables, and callers that need fresh tables clear them first.
        /// </summary>
        private FacturesVendaTableAdapter _taFactures = new FacturesVendaTableAdapter { ClearBeforeFill = false };
        private FacturesVendaLiniesTableAdapter _taLinies = new FacturesVendaLiniesTableAdapter { ClearBeforeFill = false };
        private FacturesVendaLiniesContentTableAdapter _taContent = new FacturesVendaLiniesContentTableAdapter { ClearBeforeFill = false };
        /// <summary>
        /// The view and list adapters keep the generated default, where ClearBeforeFill is on, so
        /// each of their fills replaces the target table's rows.
        /// </summary>
        private FacturesVendaVistaTableAdapter _taVista = new FacturesVendaVistaTableAdapter();
        private RebutsTableAdapter _taRebuts = new RebutsTableAdapter { ClearBeforeFill = false };
        private RebutsPagamentsTableAdapter _taPagaments = new RebutsPagamentsTableAdapter { ClearBeforeFill = false };
        private RebutsVistaTableAdapter _taRebutsVista = new RebutsVistaTableAdapter();
        private LlistaFacturesTableAdapter _taLlista = new LlistaFacturesTableAdapter();
        /// <summary>
        /// Current header: null until CreateNewFactura or a fill finds a header, and set back to
        /// null by ClearDataSet.
        /// </summary>
        private DSDocuments.FacturesVendaRow _filaFactura = null;

        #region Constructors

        public FacturaVenda()
            : base()
        { }

        public FacturaVenda(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        public override void initializeConnections(string pConnectionString)
        {
            // The base repoints its own adapters first. These eight change only when the string
            // passes the check.
            base.initializeConnections(pConnectionString);
            if (Sys.CoreControls.CoreSettings.IsValidConnectionString(pConnectionString))
            {
                _taFactures.Connection.ConnectionString = pConnectionString;
                _taLinies.Connection.ConnectionString = pConnectionString;
                _taContent.Connection.ConnectionString = pConnectionString;
                _taVista.Connection.ConnectionString = pConnectionString;
                _taRebuts.Connection.ConnectionString = pConnectionString;
                _taPagaments.Connection.ConnectionString = pConnectionString;
                _taRebutsVista.Connection.ConnectionString = pConnectionString;
                _taLlista.Connection.ConnectionString = pConnectionString;
            }
        }

        /// <summary>
        /// Writes the invoice. A deleted header takes its document row, lines, contents and receipts
        /// with it.
        /// Deletions go first (contents to header), then new and changed rows (document to
        /// contents), each new key handed to the rows below it.
        /// </summary>
        public override Boolean Save(DSDocuments ds)
        {
            Boolean res = false;
            try
            {
                // Deleted header rows can only be read through the Original version, so both keys
                // are taken from there.
                foreach (DSDocuments.FacturesVendaRow row in ds.FacturesVenda.Select(null, null, Deleted))
                {
                    DeleteWhere(ds.Documents, "Id_Document", row["Id_Document", DataRowVersion.Original]);
                    // Receipts go with the header by Id_Document, and the receipts loop below then
                    // removes their payments as well.
                    DeleteWhere(ds.Rebuts, "Id_Document", row["Id_Document", DataRowVersion.Original]);
                    // The RowState filter skips lines already deleted, whose fields can no longer
                    // be read, and ToArray copies the matches so that Delete does not disturb the
                    // walk.
                    foreach (DSDocuments.FacturesVendaLiniesRow linia in ds.FacturesVendaLinies.Where(l => l.RowState != DataRowState.Deleted && l.Id_FacturaVenda == (long)row["Id_FacturaVenda", DataRowVersion.Original]).ToArray())
                        linia.Delete();
                }
                // Both loops run after the header loop, so they see rows the user deleted as well
                // as the receipts and lines just deleted above.
                foreach (DataRow rebut in ds.Rebuts.Select(null, null, Deleted))
                    DeleteWhere(ds.RebutsPagaments, "Id_Rebut", rebut["Id_Rebut", DataRowVersion.Original]);
                foreach (DataRow linia in ds.FacturesVendaLinies.Select(null, null, Deleted))
                    DeleteWhere(ds.FacturesVendaLiniesContent, "Id_FacturaVendaLinia", linia["Id_FacturaVendaLinia", DataRowVersion.Original]);

                // Deletions go from payments to the document row, so no receipt, line, header or
                // document leaves the database while a row below still refers to it.
                Write(_taPagaments, ds.RebutsPagaments, Deleted, "Id_RebutPagament");
                Write(_taRebuts, ds.Rebuts, Deleted, "Id_Rebut");
                Write(_taContent, ds.FacturesVendaLiniesContent, Deleted, "Id_FacturaVendaLiniesContent");
                Write(_taLinies, ds.FacturesVendaLinies, Deleted, "Id_FacturaVendaLinia");
                Write(_taFactures, ds.FacturesVenda, Deleted, "Id_FacturaVenda");
                Write(_taDocuments, ds.Documents, Deleted, "Id_Document");

                // The document row is written first because both the header and the receipts refer
                // to it through Id_Document.
                Write(_taDocuments, ds.Documents, AddedOrChanged, "Id_Document", Child(ds.FacturesVenda, "Id_Document"), Child(ds.Rebuts, "Id_Document"));
                Write(_taFactures, ds.FacturesVenda, AddedOrChanged, "Id_FacturaVenda", Child(ds.FacturesVendaLinies, "Id_FacturaVenda"));
                Write(_taLinies, ds.FacturesVendaLinies, AddedOrChanged, "Id_FacturaVendaLinia", Child(ds.FacturesVendaLiniesContent, "Id_FacturaVendaLinia"));
                Write(_taContent, ds.FacturesVendaLiniesContent, AddedOrChanged, "Id_FacturaVendaLiniesContent");
                // Receipts come after the invoice rows, and payments come last because each one
                // refers to its receipt through Id_Rebut.
                Write(_taRebuts, ds.Rebuts, AddedOrChanged, "Id_Rebut", Child(ds.RebutsPagaments, "Id_Rebut"));
                Write(_taPagaments, ds.RebutsPagaments, AddedOrChanged, "Id_RebutPagament");
                res = true;
            }
            catch (Exception e)
            {
                // Any exception stops the writes at that step, goes to putError, and makes Save
                // return false.
                putError(e, "FacturaVenda.cs", "Save");
            }
            return res;
        }

        /// <summary>Writes only the document row, so the edit lock taken on opening is stored at once.</summary>
        public void InitSave()
        {
            // Calls the base Save, not the override above, and drops its result.
            base.Save(_ds);
        }

        public override Boolean ClearDataSet()
        {
            // Dropped before the base clears the tables, so FilaFactura never points at a row of
            // the cleared set.
            _filaFactura = null;
            return base.ClearDataSet();
        }

        /// <summary>A new invoice of the numbering, locked by the user who creates it.</summary>
        public bool CreateNewFactura(long Id_UsuariEmpresa, int Id_Numeracio, string NumeroDocument)
        {
            bool res = false;
            try
            {
                // Clearing first leaves the new document and header as the only pending rows.
                ClearDataSet();
                _filaDocument = NewDocumentRow(_ds, TipusDocument.Factura_Venda, Id_UsuariEmpresa, Id_Numeracio, NumeroDocument);
                _filaFactura = _ds.FacturesVenda.NewFacturesVendaRow();
                _filaFactura.Id_Document = _filaDocument.Id_Document;
                _filaFactura.Tancat = false;
                // A new invoice starts with EstatFactura at the Cap value of that enumeration.
                _filaFactura.EstatFactura = (int)Constant.EnumAccions.EstatFactura.Cap;
                _ds.FacturesVenda.AddFacturesVendaRow(_filaFactura);
                res = true;
            }
            catch (Exception e)
            {
                putError(e, "FacturaVenda.cs", "CreateNewFactura");
            }
            return res;
        }

        /// <summary>A new invoice of the numbering made from the order (an accepted quote); then saved.</summary>
        public bool CreateNewFacturaFromComanda(long Id_DocumentComanda, long Id_UsuariEmpresa, int Id_Numeracio, string NumeroDocument)
        {
            using (PressupostVenda comanda = new PressupostVenda())
            {
                comanda.fillPressupostByDocument(Id_DocumentComanda);
                // An order that is not found, or an invoice that cannot be created, stops here
                // with false and nothing saved.
                if (!comanda.Loaded || !CreateNewFactura(Id_UsuariEmpresa, Id_Numeracio, NumeroDocument)) return false;
                // The arguments go header, lines, contents. For lines and contents they give the
                // order's table and key column, then this invoice's table and the column in it
                // that takes the order row's key.
                CopyDocument(comanda, comanda.DataSet.PressupostosVenda, _filaFactura, "Id_FacturaVenda",
                    comanda.DataSet.PressupostosVendaLinies, "Id_PressupostVendaLinia", _ds.FacturesVendaLinies, "Id_PressupostosVendaLinia",
                    comanda.DataSet.PressupostosVendaLiniesContent, "Id_PressupostosVendaLiniesContent", _ds.FacturesVendaLiniesContent, "Id_PressupostosVendaLiniesContent");
            }
            return Save();
        }

        /// <summary>A new invoice of the numbering made from the delivery note; then saved.</summary>
        public bool CreateNewFacturaFromAlbaran(long Id_DocumentAlbaran, long Id_UsuariEmpresa, int Id_Numeracio, string NumeroDocument)
        {
            // The note is loaded with its lines and contents in its own object, which is disposed
            // once the copy is done.
            using (AlbaraVenda albara = new AlbaraVenda())
            {
                albara.fillAlbaranByDocument(Id_DocumentAlbaran);
                if (!albara.Loaded || !CreateNewFactura(Id_UsuariEmpresa, Id_Numeracio, NumeroDocument)) return false;
                // Same argument order as the copy from an order, with the delivery note's keys
                // stored in the Id_AlbaranVenda columns of the invoice lines and contents.
                CopyDocument(albara, albara.DataSet.AlbaransVenda, _filaFactura, "Id_FacturaVenda",
                    albara.DataSet.AlbaransVendaLinies, "Id_AlbaranVendaLinia", _ds.FacturesVendaLinies, "Id_AlbaranVendaLinia",
                    albara.DataSet.AlbaransVendaLiniesContent, "Id_AlbaranVendaLiniesContent", _ds.FacturesVendaLiniesContent, "Id_AlbaranVendaLiniesContent");
            }
            return Save();
        }

        /// <summary>
        /// Adds the receipts of the invoice from the terms of its payment method: one per term, due
        /// the term's days after the invoice date, for its share of the total (TantxCent, 1 = all) (the last takes
        /// what rounding leaves). A method without terms gives one receipt for the whole total,
        /// due on the invoice date. They are charged to the client's default bank account. They are
        /// written on the next Save.
        /// </summary>
        public void AddRebutsToDocument(long Id_Document, int Id_FormaPagament, long Id_Client)
        {
            // The invoice's document row must already be in _ds, from a fill or from
            // CreateNewFactura, because its Import, number and date drive every receipt below.
            DSDocuments.DocumentsRow document = _ds.Documents.FindById_Document(Id_Document);
            DSFormesPagaments.FormesPagamentsTerminisRow[] terminis;
            using (FormaPagament formaPagament = new FormaPagament())
            {
                formaPagament.fillFormaPagament(Id_FormaPagament);
                // Terms are sorted by Dies so that receipt 1 falls due first. The FormaPagament
                // object is disposed once the array is taken.
                terminis = formaPagament.DataSet.FormesPagamentsTerminis.OrderBy(t => t.Dies).ToArray();
            }
            DSEntitats.BancsEntitatsRow banc = null;
            using (Client client = new Client())
            {
                client.fillClientSenseImatge(Id_Client);
                // banc stays null when the client is not loaded or has no account marked
                // PerDefecte, and the receipts then get no Id_BancEntitat.
                if (client.Loaded) banc = client.FilaEntitat.GetBancsEntitatsRows().FirstOrDefault(b => b.PerDefecte);
            }
            // At least one receipt is made. With no terms num is 1, and since that single pass is
            // also the last, terminis is never indexed.
            int num = Math.Max(terminis.Length, 1);
            // pendent starts at the total rounded to cents and loses each receipt's amount, so the
            // last receipt gets exactly what is left.
            decimal pendent = decimal.Round(document.Import, 2);
            DateTime data = document.IsDataDocumentNull() ? DateTime.Today : document.DataDocument;
            for (int i = 0; i < num; i++)
            {
                DSDocuments.RebutsRow rebut = _ds.Rebuts.NewRebutsRow();
                rebut.Id_Document = Id_Document;
                // Codes are the document number followed by a 1-based counter: N/1, N/2 and so on.
                rebut.CodiRebut = document.NumeroDocument + "/" + (i + 1);
                rebut.DataGenerat = DateTime.Today;
                // With no terms, the single receipt is due on the invoice date, or on today when
                // DataDocument is null.
                rebut.DataVenciment = terminis.Length > 0 ? data.AddDays(terminis[i].Dies) : data;
                // Example: Import 100.00 with three terms of TantxCent 0.3333 gives 33.33 and
                // 33.33, then 100.00 − 66.66 = 33.34 for the third. The last term's own TantxCent
                // is never used. decimal.Round rounds halves to even, so 10.005 becomes 10.00.
                rebut.Import = i == num - 1 ? pendent : decimal.Round(document.Import * terminis[i].TantxCent, 2);
                pendent -= rebut.Import;
                rebut.EstatRebut = 0;
                if (banc != null) rebut.Id_BancEntitat = banc.Id_BancEntitat;
                _ds.Rebuts.AddRebutsRow(rebut);
            }
        }

        public override DataRow newRowLineaContent(DSDocuments ds, long Id_Linia, long Id_Article)
        {
            // The row goes into the set passed in, which need not be _ds. The line key is stored
            // without checking that the line exists.
            DSDocuments.FacturesVendaLiniesContentRow row = ds.FacturesVendaLiniesContent.NewFacturesVendaLiniesContentRow();
            row.Id_FacturaVendaLinia = Id_Linia;
            row.Id_Article = Id_Article;
            ds.FacturesVendaLiniesContent.AddFacturesVendaLiniesContentRow(row);
            return row;
        }

        public DSDocuments.FacturesVendaRow FilaFactura
        {
            get { return _filaFactura; }
        }

        #endregion

        #region IDisposable

        protected override void Dispose(bool disposing)
        {
            // Adapters are disposed only on an explicit Dispose, not from a finalizer. The base
            // runs in both cases.
            if (disposing)
            {
                _taFactures.Dispose();
                _taLinies.Dispose();
                _taContent.Dispose();
                _taVista.Dispose();
                _taRebuts.Dispose();
                _taPagaments.Dispose();
                _taRebutsVista.Dispose();
                _taLlista.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region FillData

        /// <summary>The invoice with its document row, lines and contents.</summary>
        public void fillFacturaByDocument(long Id_Document)
        {
            // ClearDataSet is needed because the adapters append; without it, rows from an earlier
            // load would stay beside this invoice.
            ClearDataSet();
            _taFactures.FillByDocument(_ds.FacturesVenda, Id_Document);
            FillFromHeaders();
        }

        /// <summary>The invoice with its lines, contents, receipts and payments.</summary>
        public void fillDocument(long Id_Document)
        {
            // Same as fillFacturaByDocument. The receipts and payments come from FillFromHeaders.
            fillFacturaByDocument(Id_Document);
        }

        /// <summary>The invoices with a line made from the order line.</summary>
        public void fillDocumentByLiniaPressupost(long Id_PressupostVendaLinia)
        {
            ClearDataSet();
            // Several invoices can match. All are loaded with their rows, and the first header
            // read becomes current.
            _taFactures.FillByLiniaPressupost(_ds.FacturesVenda, Id_PressupostVendaLinia);
            FillFromHeaders();
        }

        public void fillFacturaByLiniaPressupost(long Id_PressupostVendaLinia)
        {
            fillDocumentByLiniaPressupost(Id_PressupostVendaLinia);
        }

        /// <summary>The invoices with a line made from the delivery note line.</summary>
        public void fillDocumentByLiniaAlbara(long Id_AlbaranVendaLinia)
        {
            ClearDataSet();
            // Several invoices can match a delivery note line, and each is loaded in full.
            _taFactures.FillByLiniaAlbara(_ds.FacturesVenda, Id_AlbaranVendaLinia);
            FillFromHeaders();
        }

        public void fillFacturaByLiniaAlbara(long Id_AlbaranVendaLinia)
        {
            fillDocumentByLiniaAlbara(Id_AlbaranVendaLinia);
        }

        public void fillFactures()
        {
            // Touches only the view table, and _loaded then reports on that view alone.
            _ds.FacturesVendaVista.Clear();
            _taVista.Fill(_ds.FacturesVendaVista);
            _loaded = _ds.FacturesVendaVista.Count > 0;
        }

        public void fillFacturesClient(long Id_Client)
        {
            _taVista.FillByClient(_ds.FacturesVendaVista, Id_Client);
            // The views and the list replace their rows. _taPagaments appends, so payments read by
            // earlier calls stay in RebutsPagaments beside these.
            _taLlista.FillByClient(_ds.LlistaFactures, Id_Client);
            _taRebutsVista.FillByClient(_ds.RebutsVista, Id_Client);
            _taPagaments.FillByClient(_ds.RebutsPagaments, Id_Client);
            // _loaded follows the invoice view only, even when receipts or payments were found.
            _loaded = _ds.FacturesVendaVista.Count > 0;
        }

        public void fillFacturesComercial(long Id_Comercial)
        {
            _taVista.FillByComercial(_ds.FacturesVendaVista, Id_Comercial);
            _loaded = _ds.FacturesVendaVista.Count > 0;
        }

        public void fillFacturaByFormaPagament(int Id_FormaPagament)
        {
            _taVista.FillByFormaPagament(_ds.FacturesVendaVista, Id_FormaPagament);
            _loaded = _ds.FacturesVendaVista.Count > 0;
        }

        public void FillFacturesByProjecte(long Id_Projecte)
        {
            _taVista.FillByProjecte(_ds.FacturesVendaVista, Id_Projecte);
            // As with the client fill, receipts replace their rows while payments are added to
            // what is already there.
            _taRebutsVista.FillByProjecte(_ds.RebutsVista, Id_Projecte);
            _taPagaments.FillByProjecte(_ds.RebutsPagaments, Id_Projecte);
            _loaded = _ds.FacturesVendaVista.Count > 0;
        }

        public void fillFacturesLiniesBySerie(int Id_Serie)
        {
            _ds.FacturesVendaLinies.Clear();
            // Cleared here because _taLinies appends; contents are left as they were.
            _taLinies.FillBySerie(_ds.FacturesVendaLinies, Id_Serie);
            _loaded = _ds.FacturesVendaLinies.Count > 0;
        }

        public void fillFacturesLiniesByArticle(long Id_Article)
        {
            _ds.FacturesVendaLinies.Clear();
            _taLinies.FillByArticle(_ds.FacturesVendaLinies, Id_Article);
            _ds.FacturesVendaLiniesContent.Clear();
            // Contents are read by article too, but _loaded looks only at the lines.
            _taContent.FillByArticle(_ds.FacturesVendaLiniesContent, Id_Article);
            _loaded = _ds.FacturesVendaLinies.Count > 0;
        }

        public void fillFacturesLiniesByProveidor(long Id_Proveidor)
        {
            _ds.FacturesVendaLinies.Clear();
            _taLinies.FillByProveidor(_ds.FacturesVendaLinies, Id_Proveidor);
            _loaded = _ds.FacturesVendaLinies.Count > 0;
        }

        public void fillFacturesLiniesSenseImatge()
        {
            _ds.FacturesVendaLinies.Clear();
            _taLinies.FillSenseImatge(_ds.FacturesVendaLinies);
            _loaded = _ds.FacturesVendaLinies.Count > 0;
        }

        /// <summary>
        /// Fills the document rows, lines and contents of the headers already read; the first header
        /// becomes the current invoice.
        /// </summary>
        private void FillFromHeaders()
        {
            // Makes one read per header for each table. Receipts and payments are read by the
            // document key, not the header key, because they hang off the document row.
            foreach (DSDocuments.FacturesVendaRow header in _ds.FacturesVenda.ToArray())
            {
                _taDocuments.FillByDocument(_ds.Documents, header.Id_Document);
                _taLinies.FillByFacturaVenda(_ds.FacturesVendaLinies, header.Id_FacturaVenda);
                _taContent.FillByFacturaVenda(_ds.FacturesVendaLiniesContent, header.Id_FacturaVenda);
                _taRebuts.FillByDocument(_ds.Rebuts, header.Id_Document);
                _taPagaments.FillByDocument(_ds.RebutsPagaments, header.Id_Document);
            }
            // With no header, _loaded is false and the current header stays null, as all three
            // callers run ClearDataSet first.
            _loaded = _ds.FacturesVenda.Count > 0;
            if (_loaded)
            {
                _filaFactura = _ds.FacturesVenda[0];
                // FindById_Document gives null when no document row with that key was read.
                _filaDocument = _ds.Documents.FindById_Document(_filaFactura.Id_Document);
            }
        }

        #endregion
    }
}
