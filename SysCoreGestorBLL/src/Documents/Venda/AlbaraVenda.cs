/*
 * Loads, creates and writes sales delivery notes as linked rows of a shared DSDocuments set: a
 * document row, a header, its lines and each line's contents. The current header is kept in
 * _filaAlbaran and its document row in the inherited _filaDocument. The fill methods clear the
 * set, read headers and let FillFromHeaders pull in what hangs below them, while the list methods
 * fill the summary view or the lines table alone. CreateNewAlbaranFromComanda reads an order into
 * a separate PressupostVenda, copies it in and saves. Save removes rows from the lowest table up
 * and inserts them from the document row down.
 */
using System;
using System.Data;
using System.Linq;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Documents.DSDocumentsTableAdapters;

namespace Sys.CoreGestor.BLL.Documents.Venda
{
    /// <summary>
    /// A sales delivery note: its document row, header (AlbaransVenda), lines and line contents.
    /// It is made from an order, each line keeping the order line it comes from
    /// (Id_ComandaVendaLinia).
    /// </summary>
    [System.ComponentModel.DataObject]
    public class AlbaraVenda : Document
    {
        /// <summary>
        /// ClearBeforeFill is off on these adapters so that repeated fills add rows instead of
        /// replacing them. FillFromHeaders relies on this to gather the rows of several headers
        /// into one table, and the callers that want a fresh table clear it first.
        /// </summary>
        private AlbaransVendaTableAdapter _taAlbarans = new AlbaransVendaTableAdapter { ClearBeforeFill = false };
        private AlbaransVendaLiniesTableAdapter _taLinies = new AlbaransVendaLiniesTableAdapter { ClearBeforeFill = false };
        private AlbaransVendaLiniesContentTableAdapter _taContent = new AlbaransVendaLiniesContentTableAdapter { ClearBeforeFill = false };
        /// <summary>
        /// The view adapter keeps the generated default, where ClearBeforeFill is on, so each of
        /// its fills replaces the rows of AlbaransVendaVista.
        /// </summary>
        private AlbaransVendaVistaTableAdapter _taVista = new AlbaransVendaVistaTableAdapter();
        /// <summary>
        /// Current header: null until CreateNewAlbaran or a fill finds a header, and set back to
        /// null by ClearDataSet.
        /// </summary>
        private DSDocuments.AlbaransVendaRow _filaAlbaran = null;

        #region Constructors

        public AlbaraVenda()
            : base()
        { }

        public AlbaraVenda(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        public override void initializeConnections(string pConnectionString)
        {
            // The base repoints its own adapters first. These four change only when the string
            // passes the check, and otherwise keep their previous connection.
            base.initializeConnections(pConnectionString);
            if (Sys.CoreControls.CoreSettings.IsValidConnectionString(pConnectionString))
            {
                _taAlbarans.Connection.ConnectionString = pConnectionString;
                _taLinies.Connection.ConnectionString = pConnectionString;
                _taContent.Connection.ConnectionString = pConnectionString;
                _taVista.Connection.ConnectionString = pConnectionString;
            }
        }

        /// <summary>
        /// Writes the delivery note. A deleted header takes its document row, lines and contents with it.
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
                foreach (DSDocuments.AlbaransVendaRow row in ds.AlbaransVenda.Select(null, null, Deleted))
                {
                    DeleteWhere(ds.Documents, "Id_Document", row["Id_Document", DataRowVersion.Original]);
                    // The RowState filter skips lines already deleted, whose fields can no longer
                    // be read, and ToArray takes a copy so that Delete does not disturb the walk.
                    foreach (DSDocuments.AlbaransVendaLiniesRow linia in ds.AlbaransVendaLinies.Where(l => l.RowState != DataRowState.Deleted && l.Id_AlbaranVenda == (long)row["Id_AlbaranVenda", DataRowVersion.Original]).ToArray())
                        linia.Delete();
                }
                // Runs after the header loop, so lines deleted there also lose their contents: a
                // removed header with two lines takes the content rows of both lines with it.
                foreach (DataRow linia in ds.AlbaransVendaLinies.Select(null, null, Deleted))
                    DeleteWhere(ds.AlbaransVendaLiniesContent, "Id_AlbaranVendaLinia", linia["Id_AlbaranVendaLinia", DataRowVersion.Original]);

                // Deletions go from the lowest table up, so no line, header or document row leaves
                // the database while rows below it still point at it.
                Write(_taContent, ds.AlbaransVendaLiniesContent, Deleted, "Id_AlbaranVendaLiniesContent");
                Write(_taLinies, ds.AlbaransVendaLinies, Deleted, "Id_AlbaranVendaLinia");
                Write(_taAlbarans, ds.AlbaransVenda, Deleted, "Id_AlbaranVenda");
                Write(_taDocuments, ds.Documents, Deleted, "Id_Document");

                // Inserts and updates go the other way. The document row comes first because the
                // header refers to it through Id_Document.
                Write(_taDocuments, ds.Documents, AddedOrChanged, "Id_Document", Child(ds.AlbaransVenda, "Id_Document"));
                Write(_taAlbarans, ds.AlbaransVenda, AddedOrChanged, "Id_AlbaranVenda", Child(ds.AlbaransVendaLinies, "Id_AlbaranVenda"));
                Write(_taLinies, ds.AlbaransVendaLinies, AddedOrChanged, "Id_AlbaranVendaLinia", Child(ds.AlbaransVendaLiniesContent, "Id_AlbaranVendaLinia"));
                Write(_taContent, ds.AlbaransVendaLiniesContent, AddedOrChanged, "Id_AlbaranVendaLiniesContent");
                res = true;
            }
            catch (Exception e)
            {
                // Any exception stops the writes at that step, goes to putError, and makes Save
                // return false.
                putError(e, "AlbaraVenda.cs", "Save");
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
            // Dropped before the base clears the tables, so FilaAlbaran never points at a row of
            // the cleared set.
            _filaAlbaran = null;
            return base.ClearDataSet();
        }

        /// <summary>A new delivery note of the numbering, locked by the user who creates it.</summary>
        public bool CreateNewAlbaran(long Id_UsuariEmpresa, int Id_Numeracio, string NumeroDocument)
        {
            bool res = false;
            try
            {
                // Clearing first leaves the rows added here as the only pending changes of the
                // set.
                ClearDataSet();
                _filaDocument = NewDocumentRow(_ds, TipusDocument.Albara_Venda, Id_UsuariEmpresa, Id_Numeracio, NumeroDocument);
                _filaAlbaran = _ds.AlbaransVenda.NewAlbaransVendaRow();
                // The header takes the new document row's key, which is how Save links the two
                // rows.
                _filaAlbaran.Id_Document = _filaDocument.Id_Document;
                _filaAlbaran.Tancat = false;
                _ds.AlbaransVenda.AddAlbaransVendaRow(_filaAlbaran);
                res = true;
            }
            catch (Exception e)
            {
                putError(e, "AlbaraVenda.cs", "CreateNewAlbaran");
            }
            return res;
        }

        /// <summary>
        /// A new delivery note of the numbering made from the order (an accepted quote): its
        /// client, terms, totals, lines and contents; then saved.
        /// </summary>
        public bool CreateNewAlbaranFromComanda(long Id_DocumentComanda, long Id_UsuariEmpresa, int Id_Numeracio, string NumeroDocument)
        {
            // The order is read into its own object and data set, which are disposed when the
            // using block ends.
            using (PressupostVenda comanda = new PressupostVenda())
            {
                comanda.fillPressupostByDocument(Id_DocumentComanda);
                // An order that is not found, or a note that cannot be created, stops here with
                // false and nothing saved.
                if (!comanda.Loaded || !CreateNewAlbaran(Id_UsuariEmpresa, Id_Numeracio, NumeroDocument)) return false;
                // The arguments go header, lines, contents. For lines and contents they give the
                // order's table and key column, then this note's table and the column in it that
                // takes the order row's key.
                CopyDocument(comanda, comanda.DataSet.PressupostosVenda, _filaAlbaran, "Id_AlbaranVenda",
                    comanda.DataSet.PressupostosVendaLinies, "Id_PressupostVendaLinia", _ds.AlbaransVendaLinies, "Id_ComandaVendaLinia",
                    comanda.DataSet.PressupostosVendaLiniesContent, "Id_PressupostosVendaLiniesContent", _ds.AlbaransVendaLiniesContent, "Id_ComandaVendaLiniesContent");
            }
            return Save();
        }

        public override DataRow newRowLineaContent(DSDocuments ds, long Id_Linia, long Id_Article)
        {
            // The row goes into the set passed in, which need not be _ds. The line key is stored
            // without checking that the line exists.
            DSDocuments.AlbaransVendaLiniesContentRow row = ds.AlbaransVendaLiniesContent.NewAlbaransVendaLiniesContentRow();
            row.Id_AlbaranVendaLinia = Id_Linia;
            row.Id_Article = Id_Article;
            ds.AlbaransVendaLiniesContent.AddAlbaransVendaLiniesContentRow(row);
            return row;
        }

        public DSDocuments.AlbaransVendaRow FilaAlbaran
        {
            get { return _filaAlbaran; }
        }

        #endregion

        #region IDisposable

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _taAlbarans.Dispose();
                _taLinies.Dispose();
                _taContent.Dispose();
                _taVista.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region FillData

        /// <summary>The delivery note with its document row, lines and contents.</summary>
        public void fillAlbaranByDocument(long Id_Document)
        {
            // ClearDataSet is needed because the adapters append; without it, rows from an earlier
            // load would stay beside this note.
            ClearDataSet();
            _taAlbarans.FillByDocument(_ds.AlbaransVenda, Id_Document);
            FillFromHeaders();
        }

        /// <summary>The delivery note that holds the line.</summary>
        public void fillDocumentByLinia(long Id_AlbaranVendaLinia)
        {
            ClearDataSet();
            // Reads the header of that line; FillFromHeaders then loads all of that header's
            // lines, not only this one.
            _taAlbarans.FillByLinia(_ds.AlbaransVenda, Id_AlbaranVendaLinia);
            FillFromHeaders();
        }

        /// <summary>The delivery notes with a line made from the order line.</summary>
        public void fillDocumentByLiniaPressupost(long Id_PressupostVendaLinia)
        {
            ClearDataSet();
            _taAlbarans.FillByLiniaPressupost(_ds.AlbaransVenda, Id_PressupostVendaLinia);
            FillFromHeaders();
        }

        public void fillAlbaransByLiniaPressupost(long Id_PressupostVendaLinia)
        {
            fillDocumentByLiniaPressupost(Id_PressupostVendaLinia);
        }

        public void fillAlbarans()
        {
            // Touches only the view table. The current note and the other tables stay as they
            // were, and _loaded then reports on the view alone.
            _ds.AlbaransVendaVista.Clear();
            _taVista.Fill(_ds.AlbaransVendaVista);
            _loaded = _ds.AlbaransVendaVista.Count > 0;
        }

        public void fillAlbaransClient(long Id_Client)
        {
            _taVista.FillByClient(_ds.AlbaransVendaVista, Id_Client);
            _loaded = _ds.AlbaransVendaVista.Count > 0;
        }

        public void fillAlbaransComercial(long Id_Comercial)
        {
            _taVista.FillByComercial(_ds.AlbaransVendaVista, Id_Comercial);
            _loaded = _ds.AlbaransVendaVista.Count > 0;
        }

        public void fillAlbaranByFormaPagament(int Id_FormaPagament)
        {
            _taVista.FillByFormaPagament(_ds.AlbaransVendaVista, Id_FormaPagament);
            _loaded = _ds.AlbaransVendaVista.Count > 0;
        }

        public void FillAlbaransByProjecte(long Id_Projecte)
        {
            _taVista.FillByProjecte(_ds.AlbaransVendaVista, Id_Projecte);
            _loaded = _ds.AlbaransVendaVista.Count > 0;
        }

        public void fillAlbaransLiniesBySerie(int Id_Serie)
        {
            // Cleared here because _taLinies appends. The contents table is left as it was.
            _ds.AlbaransVendaLinies.Clear();
            _taLinies.FillBySerie(_ds.AlbaransVendaLinies, Id_Serie);
            _loaded = _ds.AlbaransVendaLinies.Count > 0;
        }

        public void fillAlbaransLiniesByArticle(long Id_Article)
        {
            _ds.AlbaransVendaLinies.Clear();
            _taLinies.FillByArticle(_ds.AlbaransVendaLinies, Id_Article);
            _ds.AlbaransVendaLiniesContent.Clear();
            // Contents are read by article too, but _loaded looks only at the lines.
            _taContent.FillByArticle(_ds.AlbaransVendaLiniesContent, Id_Article);
            _loaded = _ds.AlbaransVendaLinies.Count > 0;
        }

        public void fillAlbaransLiniesByProveidor(long Id_Proveidor)
        {
            _ds.AlbaransVendaLinies.Clear();
            _taLinies.FillByProveidor(_ds.AlbaransVendaLinies, Id_Proveidor);
            _loaded = _ds.AlbaransVendaLinies.Count > 0;
        }

        public void fillAlbaransLiniesSenseImatge()
        {
            _ds.AlbaransVendaLinies.Clear();
            _taLinies.FillSenseImatge(_ds.AlbaransVendaLinies);
            _loaded = _ds.AlbaransVendaLinies.Count > 0;
        }

        /// <summary>
        /// Fills the document rows, lines and contents of the headers already read; the first header
        /// becomes the current delivery note.
        /// </summary>
        private void FillFromHeaders()
        {
            // Makes one read per header for each table. Since the adapters append, the rows of
            // every header end up side by side.
            foreach (DSDocuments.AlbaransVendaRow header in _ds.AlbaransVenda.ToArray())
            {
                _taDocuments.FillByDocument(_ds.Documents, header.Id_Document);
                _taLinies.FillByAlbaranVenda(_ds.AlbaransVendaLinies, header.Id_AlbaranVenda);
                _taContent.FillByAlbaranVenda(_ds.AlbaransVendaLiniesContent, header.Id_AlbaranVenda);
            }
            // With no header, _loaded is false and the current header stays null, as all three
            // callers run ClearDataSet first.
            _loaded = _ds.AlbaransVenda.Count > 0;
            if (_loaded)
            {
                _filaAlbaran = _ds.AlbaransVenda[0];
                // FindById_Document gives null when no document row with that key was read.
                _filaDocument = _ds.Documents.FindById_Document(_filaAlbaran.Id_Document);
            }
        }

        #endregion
    }
}
