/*
 * Keeps the budget chapters of a DSPartidas in step with the database through one table adapter.
 * The fills and CreateNewMainObject set the current row that FilaPartidas exposes. Save writes all
 * pending changes in one Update after checking that no deleted chapter is still referenced; the
 * first one that is gets restored, and the save stops with false.
 */
using System;
using System.Data;
using Sys.CoreGestor.DAL.Partidas;
using Sys.CoreGestor.DAL.Partidas.DSPartidasTableAdapters;

namespace Sys.CoreGestor.BLL.Partidas
{
    /// <summary>
    /// Business class of the budget chapters. FilaPartidas is the current row after a single-row fill
    /// or a create.
    /// </summary>
    [System.ComponentModel.DataObject]
    public class Partida : CoreObject, IDisposable
    {
        private DSPartidas _dsPartidas = new DSPartidas();
        private PartidasTableAdapter _taPartidas = new PartidasTableAdapter();
        private DSPartidas.PartidasRow _filaPartidas = null;

        /// <summary>
        /// Set by the first Dispose(bool) call, so later calls leave the already released dataset
        /// and adapter alone.
        /// </summary>
        private bool disposed = false;

        #region Constructors

        public Partida()
            : base()
        { }

        public Partida(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        public override void initializeConnections(string pConnectionString)
        {
            // An invalid connection string is ignored, and the adapter keeps its connection.
            if (Sys.CoreControls.CoreSettings.IsValidConnectionString(pConnectionString)) _taPartidas.Connection.ConnectionString = pConnectionString;
        }

        public override Boolean Save()
        {
            return Save(_dsPartidas);
        }

        /// <summary>
        /// A chapter that some article is in is not deleted: its row is restored and nothing is saved.
        /// </summary>
        public Boolean Save(DSPartidas ds)
        {
            Boolean res = false;

            try
            {
                if (ds.Partidas.GetChanges() != null)
                {
                    foreach (DSPartidas.PartidasRow row in ds.Partidas)
                    {
                        if (row.RowState == DataRowState.Deleted)
                        {
                            // Deleted rows only expose their Original values, so the id is read
                            // from that version.
                            Int32 id_Partida = Int32.Parse(row["Id_Partida", DataRowVersion.Original].ToString());
                            if (HaveDependencies(id_Partida))
                            {
                                // Restoring the row and returning before Update means none of the
                                // table's other pending changes is written in this call.
                                row.RejectChanges();
                                return res;
                            }
                        }
                    }

                    if (ds.Partidas.GetChanges() != null) _taPartidas.Update(ds.Partidas);
                }

                res = true;
            }
            catch (Exception e)
            {
                putError(e, "Partida.cs", "Save");
            }

            return res;
        }

        public override Boolean ClearDataSet()
        {
            // Gives false only when there is no dataset to clear.
            if (_dsPartidas == null) return false;

            _filaPartidas = null;
            _dsPartidas.Clear();
            return true;
        }

        public override bool CreateNewMainObject()
        {
            Boolean fgRet = false;

            try
            {
                DSPartidas.PartidasRow row = _dsPartidas.Partidas.NewPartidasRow();
                row.NomPartida = String.Empty;
                _dsPartidas.Partidas.AddPartidasRow(row);
                // The new row becomes FilaPartidas straight away, without being looked up by
                // position.
                _filaPartidas = row;
                fgRet = true;
            }
            catch (Exception e)
            {
                putError(e, "Partida.cs", "CreateNewMainObject");
            }

            return fgRet;
        }

        public new DSPartidas DataSet
        {
            get { return _dsPartidas; }
        }

        protected override System.Data.DataSet MainDataSet
        {
            get { return _dsPartidas; }
        }

        public DSPartidas.PartidasRow FilaPartidas
        {
            get { return _filaPartidas; }
        }

        #endregion

        #region SubObjectes

        protected Boolean HaveDependencies(Int32 IdPartida)
        {
            // A null scalar means no dependencies; a count such as 2 makes Save refuse the delete.
            Object count = _taPartidas.getCountsOfChilds(IdPartida);
            if (count == null)
                return false;
            else
                return Int32.Parse(count.ToString()) > 0;
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            // GC.Collect runs after every public Dispose call, even a repeated one.
            System.GC.Collect();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed && disposing)
            {
                if (_dsPartidas != null) _dsPartidas.Dispose();
                if (_taPartidas != null) _taPartidas.Dispose();
                _loaded = false;
            }
            disposed = true;
        }

        #endregion

        #region FillData

        public void fillAllPartidas()
        {
            _dsPartidas.Partidas.Clear();
            _taPartidas.Fill(_dsPartidas.Partidas);
            // Clearing first makes the table hold only this query's rows; Loaded is true for any
            // non-empty result.
            _loaded = _dsPartidas.Partidas.Count > 0;
        }

        public void fillPartida(Int32 IdPartida)
        {
            _dsPartidas.Partidas.Clear();
            _taPartidas.FillByPartida(_dsPartidas.Partidas, IdPartida);
            // Loaded only on an exact single match, which then becomes FilaPartidas; with no match
            // Loaded becomes false and FilaPartidas keeps its previous value.
            _loaded = _dsPartidas.Partidas.Count == 1;
            if (_loaded) _filaPartidas = _dsPartidas.Partidas[0];
        }

        #endregion
    }
}
