/*
 * Loads, creates and writes sales quotes as linked rows of a shared DSDocuments set: a document
 * row, a header, its lines and each line's contents. The current header is kept in
 * _filaPressupost. The fill methods clear the set, read headers and let FillFromHeaders load what
 * hangs below them, while the list methods fill the summary view or the lines table alone.
 * AlbaraVenda and FacturaVenda each create their own PressupostVenda and call
 * fillPressupostByDocument, then read Loaded and DataSet to copy an order. Save removes rows from
 * the lowest table up and inserts them from the document row down.
 */
using System;
using System.Data;
using System.Linq;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Documents.DSDocumentsTableAdapters;

namespace Sys.CoreGestor.BLL.Documents.Venda
{
    /// <summary>
    /// A sales quote: its document row, header (PressupostosVenda), lines and line contents. An
    /// accepted quote (DataAcceptacio, Tancat) is the order; undoing the acceptance makes it a
    /// quote again.
    /// </summary>
    [System.ComponentModel.DataObject]
    public class PressupostVenda : Document
    {
        /// <summary>
        /// ClearBeforeFill is off on these adapters so that fills add rows. FillFromHeaders relies
        /// on this to gather several headers' lines and contents into one table, and callers that
        /// need fresh tables clear them first.
        /// </summary>
        private PressupostosVendaTableAdapter _taPressupostos = new PressupostosVendaTableAdapter { ClearBeforeFill = false };
        private PressupostosVendaLiniesTableAdapter _taLinies = new PressupostosVendaLiniesTableAdapter { ClearBeforeFill = false };
        private PressupostosVendaLiniesContentTableAdapter _taContent = new PressupostosVendaLiniesContentTableAdapter { ClearBeforeFill = false };
        /// <summary>
        /// The view adapter keeps the generated default, where ClearBeforeFill is on, so each fill
        /// replaces the rows of PressupostosVendaVista.
        /// </summary>
        private PressupostosVendaVistaTableAdapter _taVista = new PressupostosVendaVistaTableAdapter();
        /// <summary>
        /// Current header: null until CreateNewPressupost or a fill finds a header, and set back to
        /// null by ClearDataSet.
        /// </summary>
        private DSDocuments.PressupostosVendaRow _filaPressupost = null;

        #region Constructors

        public PressupostVenda()
            : base()
        { }

        public PressupostVenda(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        public override void initializeConnections(string pConnectionString)
        {
            // The base repoints its own adapters first. These four change only when the string
            // passes the check.
            base.initializeConnections(pConnectionString);
            if (Sys.CoreControls.CoreSettings.IsValidConnectionString(pConnectionString))
            {
                _taPressupostos.Connection.ConnectionString = pConnectionString;
                _taLinies.Connection.ConnectionString = pConnectionString;
                _taContent.Connection.ConnectionString = pConnectionString;
                _taVista.Connection.ConnectionString = pConnectionString;
            }
        }

        /// <summary>
        /// Writes the quote. A deleted header takes its document row, lines and contents with it.
        /// Deletions go first (contents to header), then new and changed rows (document to
        /// contents), each new key handed to the rows below it.
        /// </summary>
        public override Boolean Save(DSDocuments ds)
        {
            Boolean res = false;
            try
            {
                // Deleted rows have no current values, so the header's keys are read from the
                // Original version.
                foreach (DSDocuments.PressupostosVendaRow row in ds.PressupostosVenda.Select(null, null, Deleted))
                {
                    DeleteWhere(ds.Documents, "Id_Document", row["Id_Document", DataRowVersion.Original]);
                    // The RowState filter skips lines already deleted, whose fields can no longer
                    // be read, and ToArray copies the matches so that Delete does not disturb the
                    // walk.
                    foreach (DSDocuments.PressupostosVendaLiniesRow linia in ds.PressupostosVendaLinies.Where(l => l.RowState != DataRowState.Deleted && l.Id_PressupostVenda == (long)row["Id_PressupostVenda", DataRowVersion.Original]).ToArray())
                        linia.Delete();
                }
                // Runs after the header loop, so lines deleted there lose their contents too.
                foreach (DataRow linia in ds.PressupostosVendaLinies.Select(null, null, Deleted))
                    DeleteWhere(ds.PressupostosVendaLiniesContent, "Id_PressupostVendaLinia", linia["Id_PressupostVendaLinia", DataRowVersion.Original]);

                // Deletions go from contents to the document row, so nothing leaves the database
                // while a row below still points at it.
                Write(_taContent, ds.PressupostosVendaLiniesContent, Deleted, "Id_PressupostosVendaLiniesContent");
                Write(_taLinies, ds.PressupostosVendaLinies, Deleted, "Id_PressupostVendaLinia");
                Write(_taPressupostos, ds.PressupostosVenda, Deleted, "Id_PressupostVenda");
                Write(_taDocuments, ds.Documents, Deleted, "Id_Document");

                // Inserts and updates go the other way. The document row comes first because the
                // header refers to it through Id_Document.
                Write(_taDocuments, ds.Documents, AddedOrChanged, "Id_Document", Child(ds.PressupostosVenda, "Id_Document"));
                Write(_taPressupostos, ds.PressupostosVenda, AddedOrChanged, "Id_PressupostVenda", Child(ds.PressupostosVendaLinies, "Id_PressupostVenda"));
                Write(_taLinies, ds.PressupostosVendaLinies, AddedOrChanged, "Id_PressupostVendaLinia", Child(ds.PressupostosVendaLiniesContent, "Id_PressupostVendaLinia"));
                Write(_taContent, ds.PressupostosVendaLiniesContent, AddedOrChanged, "Id_PressupostosVendaLiniesContent");
                res = true;
            }
            catch (Exception e)
            {
                // Any exception stops the writes at that step, goes to putError, and makes Save
                // return false.
                putError(e, "PressupostVenda.cs", "Save");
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
            // Dropped before the base clears the tables, so FilaPressupost never points at a row
            // of the cleared set.
            _filaPressupost = null;
            return base.ClearDataSet();
        }

        /// <summary>A new quote of the numbering, locked by the user who creates it.</summary>
        public bool CreateNewPressupost(long Id_UsuariEmpresa, int Id_Numeracio, string NumeroDocument)
        {
            bool res = false;
            try
            {
                // Clearing first leaves the new document and header as the only pending rows.
                ClearDataSet();
                _filaDocument = NewDocumentRow(_ds, TipusDocument.Pressupost_Venda, Id_UsuariEmpresa, Id_Numeracio, NumeroDocument);
                _filaPressupost = _ds.PressupostosVenda.NewPressupostosVendaRow();
                // The header takes the new document row's key, which is how Save links the two
                // rows.
                _filaPressupost.Id_Document = _filaDocument.Id_Document;
                _filaPressupost.Tancat = false;
                _ds.PressupostosVenda.AddPressupostosVendaRow(_filaPressupost);
                res = true;
            }
            catch (Exception e)
            {
                // Returns false, and any rows added before the exception stay in the set.
                putError(e, "PressupostVenda.cs", "CreateNewPressupost");
            }
            return res;
        }

        public override DataRow newRowLineaContent(DSDocuments ds, long Id_Linia, long Id_Article)
        {
            // The row goes into the set passed in, which need not be _ds. The line key is stored
            // without checking that the line exists.
            DSDocuments.PressupostosVendaLiniesContentRow row = ds.PressupostosVendaLiniesContent.NewPressupostosVendaLiniesContentRow();
            row.Id_PressupostVendaLinia = Id_Linia;
            row.Id_Article = Id_Article;
            ds.PressupostosVendaLiniesContent.AddPressupostosVendaLiniesContentRow(row);
            return row;
        }

        public DSDocuments.PressupostosVendaRow FilaPressupost
        {
            get { return _filaPressupost; }
        }

        #endregion

        #region IDisposable

        protected override void Dispose(bool disposing)
        {
            // Adapters are disposed only on an explicit Dispose, not from a finalizer. The base
            // runs in both cases.
            if (disposing)
            {
                _taPressupostos.Dispose();
                _taLinies.Dispose();
                _taContent.Dispose();
                _taVista.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region FillData

        /// <summary>The quote with its document row, lines and contents.</summary>
        public void fillPressupostByDocument(long Id_Document)
        {
            // ClearDataSet is needed because the adapters append. The copy methods in AlbaraVenda
            // and FacturaVenda test Loaded right after this call, so an unknown document makes
            // them return false.
            ClearDataSet();
            _taPressupostos.FillByDocument(_ds.PressupostosVenda, Id_Document);
            FillFromHeaders();
        }

        /// <summary>The quote that holds the line.</summary>
        public void fillDocumentByLinia(long Id_PressupostVendaLinia)
        {
            ClearDataSet();
            // Reads the header of that line; FillFromHeaders then loads all of that header's
            // lines, not only this one.
            _taPressupostos.FillByLinia(_ds.PressupostosVenda, Id_PressupostVendaLinia);
            FillFromHeaders();
        }

        public void fillPressupostos()
        {
            // Touches only the view table. The current quote and the other tables stay as they
            // were, and _loaded then reports on the view alone.
            _ds.PressupostosVendaVista.Clear();
            _taVista.Fill(_ds.PressupostosVendaVista);
            _loaded = _ds.PressupostosVendaVista.Count > 0;
        }

        public void fillPressupostosClient(long Id_Client)
        {
            _taVista.FillByClient(_ds.PressupostosVendaVista, Id_Client);
            _loaded = _ds.PressupostosVendaVista.Count > 0;
        }

        public void fillPressupostosComercial(long Id_Comercial)
        {
            _taVista.FillByComercial(_ds.PressupostosVendaVista, Id_Comercial);
            _loaded = _ds.PressupostosVendaVista.Count > 0;
        }

        public void fillPressupostByFormaPagament(int Id_FormaPagament)
        {
            _taVista.FillByFormaPagament(_ds.PressupostosVendaVista, Id_FormaPagament);
            _loaded = _ds.PressupostosVendaVista.Count > 0;
        }

        public void FillPressupostosByProjecte(long Id_Projecte)
        {
            _taVista.FillByProjecte(_ds.PressupostosVendaVista, Id_Projecte);
            _loaded = _ds.PressupostosVendaVista.Count > 0;
        }

        public void fillPressupostosLiniesBySerie(int Id_Serie)
        {
            _ds.PressupostosVendaLinies.Clear();
            // Cleared here because _taLinies appends; the contents table is left as it was.
            _taLinies.FillBySerie(_ds.PressupostosVendaLinies, Id_Serie);
            _loaded = _ds.PressupostosVendaLinies.Count > 0;
        }

        public void fillPressupostosLiniesByArticle(long Id_Article)
        {
            _ds.PressupostosVendaLinies.Clear();
            _taLinies.FillByArticle(_ds.PressupostosVendaLinies, Id_Article);
            _ds.PressupostosVendaLiniesContent.Clear();
            // Contents are read by article too, but _loaded looks only at the lines.
            _taContent.FillByArticle(_ds.PressupostosVendaLiniesContent, Id_Article);
            _loaded = _ds.PressupostosVendaLinies.Count > 0;
        }

        public void fillPressupostosLiniesByProveidor(long Id_Proveidor)
        {
            _ds.PressupostosVendaLinies.Clear();
            _taLinies.FillByProveidor(_ds.PressupostosVendaLinies, Id_Proveidor);
            _loaded = _ds.PressupostosVendaLinies.Count > 0;
        }

        public void fillPressupostosLiniesSenseImatge()
        {
            _ds.PressupostosVendaLinies.Clear();
            _taLinies.FillSenseImatge(_ds.PressupostosVendaLinies);
            _loaded = _ds.PressupostosVendaLinies.Count > 0;
        }

        /// <summary>
        /// Fills the document rows, lines and contents of the headers already read; the first header
        /// becomes the current quote.
        /// </summary>
        private void FillFromHeaders()
        {
            // Makes one read per header for each table. Since the adapters append, the rows of
            // every header end up side by side.
            foreach (DSDocuments.PressupostosVendaRow header in _ds.PressupostosVenda.ToArray())
            {
                _taDocuments.FillByDocument(_ds.Documents, header.Id_Document);
                _taLinies.FillByPressupostVenda(_ds.PressupostosVendaLinies, header.Id_PressupostVenda);
                _taContent.FillByPressupostVenda(_ds.PressupostosVendaLiniesContent, header.Id_PressupostVenda);
            }
            // With no header, _loaded is false and the current header stays null, as both callers
            // run ClearDataSet first.
            _loaded = _ds.PressupostosVenda.Count > 0;
            if (_loaded)
            {
                _filaPressupost = _ds.PressupostosVenda[0];
                // FindById_Document gives null when no document row with that key was read.
                _filaDocument = _ds.Documents.FindById_Document(_filaPressupost.Id_Document);
            }
        }

        #endregion
    }
}
