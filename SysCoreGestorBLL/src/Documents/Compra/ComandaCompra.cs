/*
 * Loads every purchase order from the ComandesCompraVista view into its own DSDocuments for
 * display; Save writes nothing and no new order can be created. Construction passes the connection
 * string to initializeConnections, and fillComandes clears the DataSet, fills the view table and
 * sets Loaded.
 */
using System;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Documents.DSDocumentsTableAdapters;

namespace Sys.CoreGestor.BLL.Documents.Compra
{
    /// <summary>The purchase orders (list).</summary>
    [System.ComponentModel.DataObject]
    public class ComandaCompra : CoreObject, IDisposable
    {
        private DSDocuments _ds = new DSDocuments();
        private ComandesCompraVistaTableAdapter _taVista = new ComandesCompraVistaTableAdapter();

        #region Constructors

        public ComandaCompra()
            : base()
        { }

        public ComandaCompra(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        /// <summary>
        /// Runs from the base constructor, after field initializers have created _taVista; an
        /// invalid string leaves the adapter's own connection in place.
        /// </summary>
        public override void initializeConnections(string pConnectionString)
        {
            if (Sys.CoreControls.CoreSettings.IsValidConnectionString(pConnectionString))
            {
                _taVista.Connection.ConnectionString = pConnectionString;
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
            // False: this list has no main object to create.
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
                _taVista.Dispose();
                _loaded = false;
            }
        }

        #endregion

        #region FillData

        public void fillComandes()
        {
            // Clearing first means the view table holds only this fill's rows; Loaded becomes true
            // with one or more orders.
            ClearDataSet();
            _taVista.Fill(_ds.ComandesCompraVista);
            _loaded = _ds.ComandesCompraVista.Count > 0;
        }

        #endregion
    }
}
