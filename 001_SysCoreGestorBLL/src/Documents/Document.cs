using System;
using Sys.CoreControls;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Documents.DSDocumentsTableAdapters;

namespace Sys.CoreGestor.BLL.Documents
{
    /// <summary>
    /// The documents (quotes, orders, delivery notes, invoices) of the company database, through their
    /// common header (DSDocuments.Documents).
    /// </summary>
    [System.ComponentModel.DataObject]
    public class Document : CoreObject, IDisposable
    {
        private DSDocuments _dsDocuments = new DSDocuments();
        private DocumentsTableAdapter _taDocuments = new DocumentsTableAdapter();
        private DSDocuments.DocumentsRow _filaDocument = null;

        #region Constructors

        public Document()
            : base()
        { }

        public Document(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        public override void initializeConnections(string pConnectionString)
        {
            if (CoreSettings.IsValidConnectionString(pConnectionString)) _taDocuments.Connection.ConnectionString = pConnectionString;
        }

        public override Boolean Save()
        {
            Boolean res = false;
            try
            {
                if (_dsDocuments.Documents.GetChanges() != null) _taDocuments.Update(_dsDocuments.Documents);
                res = true;
            }
            catch (Exception e)
            {
                putError(e, "Document.cs", "Save");
            }
            return res;
        }

        public override Boolean ClearDataSet()
        {
            _filaDocument = null;
            _dsDocuments.Clear();
            return true;
        }

        public override bool CreateNewMainObject()
        {
            return false;
        }

        public override System.Data.DataSet DataSet
        {
            get { return _dsDocuments; }
        }

        public DSDocuments.DocumentsRow FilaDocument
        {
            get { return _filaDocument; }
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
                if (_dsDocuments != null) _dsDocuments.Dispose();
                if (_taDocuments != null) _taDocuments.Dispose();
                _loaded = false;
            }
        }

        #endregion

        #region FillData

        /// <summary>The documents the user has locked for editing.</summary>
        public void fillDocumentsByUsuariBloqueig(long Id_UsuariEmpresa)
        {
            _dsDocuments.Documents.Clear();
            _taDocuments.FillByUsuariBloqueig(_dsDocuments.Documents, Id_UsuariEmpresa);
            _loaded = _dsDocuments.Documents.Count > 0;
        }

        #endregion
    }
}
