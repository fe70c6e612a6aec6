/*
 * Loads purchase delivery notes from the AlbaransCompraVista view into its own DSDocuments, either
 * all of them or those of one supplier entity, and never writes them back. The constructor chain
 * passes the connection string to initializeConnections. Each fill method then clears the DataSet,
 * fills the view table and sets Loaded from its row count.
 */
using System;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Documents.DSDocumentsTableAdapters;

namespace Sys.CoreGestor.BLL.Documents.Compra
{
    /// <summary>The purchase delivery notes (list).</summary>
    [System.ComponentModel.DataObject]
    public class AlbaraCompra : CoreObject, IDisposable
    {
        private DSDocuments _ds = new DSDocuments();
        private AlbaransCompraVistaTableAdapter _taVista = new AlbaransCompraVistaTableAdapter();

        #region Constructors

        public AlbaraCompra()
            : base()
        { }

        public AlbaraCompra(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        /// <summary>
        /// Called from the base constructor; field initializers have already created _taVista by
        /// then, so its connection can be set here. An invalid string leaves the adapter on the
        /// connection it was created with.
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
            // Clears every table of the DataSet but leaves Loaded as the last fill set it.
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
                _taVista.Dispose();
                // Loaded goes back to false so a disposed list reads as not loaded.
                _loaded = false;
            }
        }

        #endregion

        #region FillData

        public void fillAlbarans()
        {
            ClearDataSet();
            _taVista.Fill(_ds.AlbaransCompraVista);
            _loaded = _ds.AlbaransCompraVista.Count > 0;
        }

        /// <summary>The delivery notes of the supplier's entity.</summary>
        public void fillAlbaransProveidor(long Id_Entitat)
        {
            ClearDataSet();
            // Loaded is true when at least one delivery note of the entity came back, and false
            // for an entity with none.
            _taVista.FillByEntitat(_ds.AlbaransCompraVista, Id_Entitat);
            _loaded = _ds.AlbaransCompraVista.Count > 0;
        }

        #endregion
    }
}
