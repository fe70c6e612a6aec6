/*
 * Loads purchase invoices into its own DSDocuments through two adapters: the FacturesCompraVista
 * view for the full list and LlistaFactures for one supplier entity's invoices with their state.
 * Both adapters get the same connection string from initializeConnections, which is called during
 * construction. Each fill clears the whole DataSet first, so after a call only the table it filled
 * holds rows and Loaded reflects that table alone.
 */
using System;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Documents.DSDocumentsTableAdapters;

namespace Sys.CoreGestor.BLL.Documents.Compra
{
    /// <summary>The purchase invoices (list).</summary>
    [System.ComponentModel.DataObject]
    public class FacturaCompra : CoreObject, IDisposable
    {
        private DSDocuments _ds = new DSDocuments();
        private FacturesCompraVistaTableAdapter _taVista = new FacturesCompraVistaTableAdapter();
        private LlistaFacturesTableAdapter _taLlista = new LlistaFacturesTableAdapter();

        #region Constructors

        public FacturaCompra()
            : base()
        { }

        public FacturaCompra(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        /// <summary>
        /// Runs from the base constructor after the field initializers have created both adapters;
        /// with an invalid string neither is changed.
        /// </summary>
        public override void initializeConnections(string pConnectionString)
        {
            if (Sys.CoreControls.CoreSettings.IsValidConnectionString(pConnectionString))
            {
                _taVista.Connection.ConnectionString = pConnectionString;
                _taLlista.Connection.ConnectionString = pConnectionString;
            }
        }

        /// <summary>The purchase lists are read-only here: nothing to write.</summary>
        public override Boolean Save()
        {
            return true;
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
            // Both adapters are disposed along with the DataSet, and Loaded is reset.
            if (disposing)
            {
                if (_ds != null) _ds.Dispose();
                _taVista.Dispose();
                _taLlista.Dispose();
                _loaded = false;
            }
        }

        #endregion

        #region FillData

        public void fillFactures()
        {
            ClearDataSet();
            // Loaded is true when the view returns at least one invoice.
            _taVista.Fill(_ds.FacturesCompraVista);
            _loaded = _ds.FacturesCompraVista.Count > 0;
        }

        /// <summary>The invoices of the supplier's entity, with their state (LlistaFactures).</summary>
        public void fillFacturesProveidor(long Id_Entitat)
        {
            ClearDataSet();
            // Rows land in LlistaFactures, not FacturesCompraVista, so a caller must read that
            // table after this call.
            _taLlista.FillByEntitat(_ds.LlistaFactures, Id_Entitat);
            _loaded = _ds.LlistaFactures.Count > 0;
        }

        #endregion
    }
}
