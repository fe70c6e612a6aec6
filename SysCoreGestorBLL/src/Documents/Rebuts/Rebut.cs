/*
 * Reads and writes the receipts of one client bank account through the Rebuts table of its own
 * DSDocuments. fillRebutsByBancEntitat clears the DataSet and loads the receipts of the account.
 * Callers may change those rows and then call Save, which sends the pending changes of Rebuts
 * through the same adapter.
 */
using System;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Documents.DSDocumentsTableAdapters;

namespace Sys.CoreGestor.BLL.Documents.Rebuts
{
    /// <summary>The invoice receipts charged to a bank account of a client.</summary>
    [System.ComponentModel.DataObject]
    public class Rebut : CoreObject, IDisposable
    {
        private DSDocuments _ds = new DSDocuments();
        private RebutsTableAdapter _taRebuts = new RebutsTableAdapter();

        #region Constructors

        public Rebut()
            : base()
        { }

        public Rebut(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        /// <summary>
        /// Called by the base constructor once the field initializers have built _taRebuts; an
        /// invalid string leaves its connection unchanged.
        /// </summary>
        public override void initializeConnections(string pConnectionString)
        {
            if (Sys.CoreControls.CoreSettings.IsValidConnectionString(pConnectionString)) _taRebuts.Connection.ConnectionString = pConnectionString;
        }

        public override Boolean Save()
        {
            Boolean res = false;
            try
            {
                // Update runs only when Rebuts holds added, changed or deleted rows; with none,
                // Save still returns true.
                if (_ds.Rebuts.GetChanges() != null) _taRebuts.Update(_ds.Rebuts);
                res = true;
            }
            catch (Exception e)
            {
                // An exception from the update is written to the trace log, and Save returns false
                // instead of throwing.
                putError(e, "Rebut.cs", "Save");
            }
            return res;
        }

        public override Boolean ClearDataSet()
        {
            _ds.Clear();
            return true;
        }

        public override bool CreateNewMainObject()
        {
            return false;
        }

        public new DSDocuments DataSet
        {
            get { return _ds; }
        }

        protected override System.Data.DataSet MainDataSet
        {
            get { return _ds; }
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
                if (_ds != null) _ds.Dispose();
                if (_taRebuts != null) _taRebuts.Dispose();
                _loaded = false;
            }
        }

        #endregion

        #region FillData

        /// <summary>The receipts charged to the bank account; Loaded when there is any.</summary>
        public void fillRebutsByBancEntitat(long Id_BancEntitat)
        {
            // Clearing first drops the receipts of any earlier account, including changes not yet
            // saved, before the new ones are loaded.
            ClearDataSet();
            _taRebuts.FillByBancEntitat(_ds.Rebuts, Id_BancEntitat);
            _loaded = _ds.Rebuts.Count > 0;
        }

        #endregion
    }
}
