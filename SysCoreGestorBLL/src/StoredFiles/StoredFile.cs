/*
 * Loads, adds, marks deleted and saves the file rows attached to one object, identified by its id
 * and an object kind stored as an integer. fillStoredFiles replaces whatever was held.
 * CreateNewMainObject with an object and kind adds a row that becomes FilaStoredFile, and
 * DeleteStoredFile marks a held row deleted. Save sends every pending change through one table
 * adapter.
 */
using System;
using System.Data;
using Sys.CoreGestor.DAL.StoredFiles;
using Sys.CoreGestor.DAL.StoredFiles.DSStoredFilesTableAdapters;

namespace Sys.CoreGestor.BLL.StoredFiles
{
    /// <summary>
    /// The files attached to one object (a sales document, client, supplier, sales rep, bank,
    /// project or article). FilaStoredFile is the file being added.
    /// </summary>
    [System.ComponentModel.DataObject]
    public class StoredFile : CoreObject, IDisposable
    {
        /// <summary>Kinds of object a file is attached to; the names the program uses for the same kind share a value.</summary>
        public enum eTipoObjeto
        {
            /// <summary>
            /// Aliases share a value, so turning a stored number back into a name may give any of
            /// its aliases; compare values, not names.
            /// </summary>
            PressupostVenda = 1, PRESSUPOSTVENDA = 1, PRESSUPOSTO_VENDA = 1, DocumentVenda = 1,
            Albaran_Venda = 2, ALBARANVENDA = 2, ALBARA_VENDA = 2,
            FacturaVenda = 3, FACTURAVENDA = 3, FACTURA_VENDA = 3,
            Cliente = 4, CLIENT = 4,
            Proveidor = 5, PROVEIDOR = 5,
            Comercial = 6, COMERCIAL = 6,
            Banco = 7, Banc = 7,
            Proyecto = 8,
            tobject_Article = 9
        }

        private DSStoredFiles _dsStoredFiles = new DSStoredFiles();
        private StoredFilesTableAdapter _taStoredFiles = new StoredFilesTableAdapter();
        private DSStoredFiles.StoredFilesRow _filaStoredFile = null;

        #region Constructors

        public StoredFile()
            : base()
        { }

        public StoredFile(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        public override void initializeConnections(string pConnectionString)
        {
            // An invalid string leaves the adapter's connection unchanged.
            if (Sys.CoreControls.CoreSettings.IsValidConnectionString(pConnectionString)) _taStoredFiles.Connection.ConnectionString = pConnectionString;
        }

        public override Boolean Save()
        {
            Boolean res = false;
            try
            {
                // Deleted rows leave the table once the update accepts them.
                if (_dsStoredFiles.StoredFiles.GetChanges() != null) _taStoredFiles.Update(_dsStoredFiles.StoredFiles);
                res = true;
            }
            catch (Exception e)
            {
                putError(e, "StoredFile.cs", "Save");
            }
            return res;
        }

        public override Boolean ClearDataSet()
        {
            _filaStoredFile = null;
            _dsStoredFiles.Clear();
            return true;
        }

        public override bool CreateNewMainObject()
        {
            // Always false; the overload taking Id_Objecte and tipus is the one that adds rows.
            return false;
        }

        /// <summary>A new file row of the object; the caller gives its name and content.</summary>
        public bool CreateNewMainObject(long Id_Objecte, eTipoObjeto tipus)
        {
            bool res = false;
            try
            {
                _filaStoredFile = _dsStoredFiles.StoredFiles.NewStoredFilesRow();
                _filaStoredFile.Id_Objecte = Id_Objecte;
                // The kind is stored as its integer, so every alias of one kind is stored alike.
                _filaStoredFile.TipusObjecte = (int)tipus;
                _dsStoredFiles.StoredFiles.AddStoredFilesRow(_filaStoredFile);
                res = true;
            }
            catch (Exception e)
            {
                putError(e, "StoredFile.cs", "CreateNewMainObject");
            }
            return res;
        }

        /// <summary>Marks the loaded file deleted; Save removes it. False when it is not loaded.</summary>
        public bool DeleteStoredFile(long Id_File)
        {
            // Only rows already held in the DataSet are searched, so a file that was never filled
            // gives false.
            DSStoredFiles.StoredFilesRow row = _dsStoredFiles.StoredFiles.FindById_File(Id_File);
            if (row == null) return false;
            row.Delete();
            return true;
        }

        public new DSStoredFiles DataSet
        {
            get { return _dsStoredFiles; }
        }

        protected override System.Data.DataSet MainDataSet
        {
            get { return _dsStoredFiles; }
        }

        public DSStoredFiles.StoredFilesRow FilaStoredFile
        {
            get { return _filaStoredFile; }
        }

        /// <summary>How many files the object has.</summary>
        public int Count
        {
            // Rows.Count includes added rows and rows marked deleted, so after DeleteStoredFile
            // the number drops only once Save has run.
            get { return _dsStoredFiles.StoredFiles.Count; }
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            System.GC.Collect();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_dsStoredFiles != null) _dsStoredFiles.Dispose();
                if (_taStoredFiles != null) _taStoredFiles.Dispose();
                _loaded = false;
            }
        }

        #endregion

        #region FillData

        public void fillStoredFiles(long Id_Objecte, eTipoObjeto tipus)
        {
            // ClearDataSet also resets FilaStoredFile, so a row created before this call is
            // dropped unsaved.
            ClearDataSet();
            _taStoredFiles.FillByObjecte(_dsStoredFiles.StoredFiles, Id_Objecte, (int)tipus);
            // An object with no files leaves Loaded false even though the fill succeeded.
            _loaded = _dsStoredFiles.StoredFiles.Count > 0;
        }

        #endregion
    }
}
