/*
 * Loads, creates and saves payment methods and their instalments in one DSFormesPagaments, whose
 * two table adapters take the connection string given to initializeConnections. fillFormaPagament
 * and CreateNewMainObject set FilaFormaPagament, while fillAllFormesPagaments loads the methods
 * without their instalments. Save refuses to delete a method that is still in use and deletes the
 * instalments of each method it removes. Before writing the instalments of a new method, it gives
 * them the database key of that method.
 */
using System;
using System.Linq;
using Sys.CoreGestor.DAL.FormesPagaments;
using Sys.CoreGestor.DAL.FormesPagaments.DSFormesPagamentsTableAdapters;

namespace Sys.CoreGestor.BLL.FormesPagaments
{
    /// <summary>
    /// Payment methods with their instalments. Holds one DSFormesPagaments; FilaFormaPagament is
    /// the current method after a single-row fill or a create, and FormesPagamentsTerminis holds
    /// its instalments.
    /// </summary>
    public class FormaPagament : CoreObject, IDisposable
    {
        /// <summary>
        /// Shared by the fills, CreateNewMainObject and Save(); the fills clear both tables before
        /// loading.
        /// </summary>
        private DSFormesPagaments _dsFormesPagaments = new DSFormesPagaments();
        private FormesPagamentsTableAdapter _taFormesPagaments = new FormesPagamentsTableAdapter();
        private FormesPagamentsTerminisTableAdapter _taFormesPagamentsTerminis = new FormesPagamentsTerminisTableAdapter();
        /// <summary>
        /// Null until fillFormaPagament finds its method or CreateNewMainObject adds one, and null
        /// again after ClearDataSet.
        /// </summary>
        private DSFormesPagaments.FormesPagamentsRow _filaFormaPagament = null;

        #region Constructors

        public FormaPagament()
            : base()
        { }

        public FormaPagament(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        public override void initializeConnections(string pConnectionString)
        {
            // An invalid string is ignored, and both adapters keep their connection.
            if (Sys.CoreControls.CoreSettings.IsValidConnectionString(pConnectionString))
            {
                _taFormesPagaments.Connection.ConnectionString = pConnectionString;
                _taFormesPagamentsTerminis.Connection.ConnectionString = pConnectionString;
            }
        }

        public override Boolean Save()
        {
            return Save(_dsFormesPagaments);
        }

        /// <summary>
        /// A method that some client, supplier or sales document uses is not deleted: its row is restored and
        /// nothing is written. A deleted method takes its instalments with it; the instalments of a
        /// new method are written under the key the database gives it.
        /// </summary>
        public Boolean Save(DSFormesPagaments ds)
        {
            Boolean res = false;

            try
            {
                foreach (DSFormesPagaments.FormesPagamentsRow row in ds.FormesPagaments)
                {
                    if (row.RowState == System.Data.DataRowState.Deleted)
                    {
                        // A deleted row's key can only be read from its Original version.
                        Int32 id = Int32.Parse(row["Id_FormaPagament", System.Data.DataRowVersion.Original].ToString());
                        // The first method still in use restores its row and ends the save with
                        // nothing written, even when other rows are valid deletions.
                        if (HaveDependencies(id))
                        {
                            row.RejectChanges();
                            return res;
                        }
                        // ToArray collects the matching instalments before they are deleted, so
                        // the query does not change while it is read.
                        foreach (DSFormesPagaments.FormesPagamentsTerminisRow termini in ds.FormesPagamentsTerminis.Where(t => t.RowState != System.Data.DataRowState.Deleted && t.Id_FormaPagament == id).ToArray())
                            termini.Delete();
                    }
                }

                // Instalments added to a new method still carry its temporary (negative) key.
                var nous = ds.FormesPagaments.Where(fp => fp.RowState == System.Data.DataRowState.Added)
                    .Select(fp => new { fila = fp, terminis = ds.FormesPagamentsTerminis.Where(t => t.RowState == System.Data.DataRowState.Added && t.Id_FormaPagament == fp.Id_FormaPagament).ToArray() })
                    .ToArray();

                // Methods are written first, so each new one gets its database key; deleted
                // methods are sent here too. The pairs in nous were built before this update,
                // while the new rows still held their old keys.
                if (ds.FormesPagaments.GetChanges() != null) _taFormesPagaments.Update(ds.FormesPagaments);

                // Example: a method added with key -1 and stored as 12 moves its two added
                // instalments from -1 to 12.
                foreach (var nou in nous)
                    foreach (DSFormesPagaments.FormesPagamentsTerminisRow termini in nou.terminis)
                        termini.Id_FormaPagament = nou.fila.Id_FormaPagament;

                // Writes the new, changed and deleted instalments, including those deleted with
                // their method above.
                if (ds.FormesPagamentsTerminis.GetChanges() != null) _taFormesPagamentsTerminis.Update(ds.FormesPagamentsTerminis);

                res = true;
            }
            catch (Exception e)
            {
                // A failure is passed to putError, and the save returns false.
                putError(e, "FormaPagament.cs", "Save");
            }

            return res;
        }

        public override Boolean ClearDataSet()
        {
            _filaFormaPagament = null;
            _dsFormesPagaments.Clear();
            return true;
        }

        public override bool CreateNewMainObject()
        {
            bool res = CreateNewMainObject(_dsFormesPagaments);
            // AddFormesPagamentsRow appends, so the last row is the new method, and it becomes
            // FilaFormaPagament.
            if (res) _filaFormaPagament = _dsFormesPagaments.FormesPagaments[_dsFormesPagaments.FormesPagaments.Count - 1];

            return res;
        }

        public Boolean CreateNewMainObject(DSFormesPagaments ds)
        {
            Boolean fgRet = false;

            try
            {
                DSFormesPagaments.FormesPagamentsRow row = ds.FormesPagaments.NewFormesPagamentsRow();

                // A new method starts with no discounts, no interest and no late-payment charge,
                // with one receipt, and as a sales method rather than a purchase method.
                row.DteFormaPagament = 0;
                row.DteAviatPagament = 0;
                row.Interessos = 0;
                row.ImpuestoMorocidad = 0;
                row.NumRebuts = 1;
                row.EsCompra = false;

                ds.FormesPagaments.AddFormesPagamentsRow(row);

                fgRet = true;
            }
            catch (Exception e)
            {
                putError(e, "FormaPagament.cs", "CreateNewMainObject");
            }

            return fgRet;
        }

        public new DSFormesPagaments DataSet
        {
            get { return _dsFormesPagaments; }
        }

        protected override System.Data.DataSet MainDataSet
        {
            get { return _dsFormesPagaments; }
        }

        public DSFormesPagaments.FormesPagamentsRow FilaFormaPagament
        {
            get { return _filaFormaPagament; }
        }

        #endregion

        #region SubObjectes

        protected Boolean HaveDependencies(Int32 id)
        {
            // A null count means no dependencies; any count above 0 blocks the delete.
            Object oCount = _taFormesPagaments.getCountsOfChilds(id);
            if (oCount == null)
                return false;
            else
                return Int32.Parse(oCount.ToString()) > 0;
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Releases the data set and both adapters and marks the object as not loaded.
            if (disposing)
            {
                if (_dsFormesPagaments != null) _dsFormesPagaments.Dispose();
                if (_taFormesPagaments != null) _taFormesPagaments.Dispose();
                if (_taFormesPagamentsTerminis != null) _taFormesPagamentsTerminis.Dispose();

                _loaded = false;
            }
        }

        #endregion

        #region FillData

        public void fillAllFormesPagaments()
        {
            // Instalments are cleared before their methods, children before parents. After that
            // only the methods are read, so no instalments are loaded here.
            _dsFormesPagaments.FormesPagamentsTerminis.Clear();
            _dsFormesPagaments.FormesPagaments.Clear();
            _taFormesPagaments.Fill(_dsFormesPagaments.FormesPagaments);

            // Loaded is set only when at least one method exists; an empty result leaves it as it
            // was.
            if (_dsFormesPagaments.FormesPagaments.Count > 0)
            {
                _loaded = true;
            }
        }

        /// <summary>Loads the method and its instalments.</summary>
        public void fillFormaPagament(Int32 id)
        {
            _dsFormesPagaments.FormesPagamentsTerminis.Clear();
            _dsFormesPagaments.FormesPagaments.Clear();
            _taFormesPagaments.FillByFormaPagament(_dsFormesPagaments.FormesPagaments, id);

            // Instalments are read, and FilaFormaPagament set, only when exactly one method
            // matches the id.
            if (_dsFormesPagaments.FormesPagaments.Count == 1)
            {
                _taFormesPagamentsTerminis.FillByFormaPagament(_dsFormesPagaments.FormesPagamentsTerminis, id);
                _loaded = true;
                _filaFormaPagament = _dsFormesPagaments.FormesPagaments[0];
            }
        }

        #endregion
    }
}
