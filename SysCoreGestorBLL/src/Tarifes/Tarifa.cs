/*
 * Keeps the price tariffs in an in-memory typed dataset that a table adapter fills from the
 * database and writes back to it. A caller sets the connection with initializeConnections. It then
 * loads rows with a fill method or adds one with CreateNewMainObject, edits them, and calls Save.
 * The single-row fills and CreateNewMainObject set FilaTarifa, and every fill sets the inherited
 * _loaded flag, which fillByTarifaPerDefecte then reads. Save checks each deletion against child
 * tariffs before anything is written, and Dispose releases the dataset and the adapter.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Sys.CoreGestor.DAL.Tarifes;
using Sys.CoreGestor.DAL.Tarifes.DSTarifesTableAdapters;

namespace Sys.CoreGestor.BLL.Tarifes
{
    /// <summary>
    /// Business class of the price tariffs (sale or cost, parent tariff, default tariff, calculation type).
    /// FilaTarifa is the current row after a single-row fill or a create.
    /// </summary>
    [System.ComponentModel.DataObject]
    public class Tarifa : CoreObject, IDisposable
    {
        /// <summary>How a sale price is calculated from the price of the parent tariff.</summary>
        public enum TipoCalculPreu { IncrementSobreCost = 1, MargeSobreVenda = 2 };

        /// <summary>
        /// Every fill clears and reloads this one dataset, so rows from an earlier fill or create
        /// are dropped by the next fill.
        /// </summary>
        private DSTarifes _dsTarifes = new DSTarifes();
        private TarifesTableAdapter _taTarifes = new TarifesTableAdapter();
        /// <summary>
        /// Null until a single-row fill finds its row or CreateNewMainObject runs; ClearDataSet
        /// sets it back to null.
        /// </summary>
        private DSTarifes.TarifesRow _filaTarifa = null;

        /// <summary>
        /// Set by the first Dispose(bool), so a second call does not dispose the dataset and
        /// adapter again.
        /// </summary>
        private bool disposed = false;

        #region Constructors

        public Tarifa()
            : base()
        { }

        public Tarifa(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        public override void initializeConnections(string pConnectionString)
        {
            // An invalid connection string is ignored: the adapter keeps its previous connection
            // and no error is reported.
            if (Sys.CoreControls.CoreSettings.IsValidConnectionString(pConnectionString)) _taTarifes.Connection.ConnectionString = pConnectionString;
        }

        public override Boolean Save()
        {
            return Save(_dsTarifes);
        }

        /// <summary>
        /// A tariff that is the parent of another one is not deleted: its row is restored and nothing is saved.
        /// </summary>
        public Boolean Save(DSTarifes ds)
        {
            Boolean res = false;

            try
            {
                // GetChanges returns null when no row was added, modified or deleted, so an
                // unchanged table counts as success without touching the database.
                if (ds.Tarifes.GetChanges() != null)
                {
                    foreach (DSTarifes.TarifesRow row in ds.Tarifes)
                    {
                        if (row.RowState == DataRowState.Deleted)
                        {
                            // A deleted row has no current version, so the id is read from its
                            // original values; reading the current one would throw.
                            Int32 id_Tarifa = Int32.Parse(row["Id_Tarifa", DataRowVersion.Original].ToString());
                            if (HaveDependencies(id_Tarifa))
                            {
                                // RejectChanges turns the deleted row back into an unchanged one,
                                // and the early return leaves every other pending change unsaved
                                // while the caller gets false. For example, deleting tariffs 5 and
                                // 9 when 5 has a child restores 5 and writes neither.
                                row.RejectChanges();
                                return res;
                            }
                        }
                    }

                    // One Update call sends all the table's inserts, updates and deletes through
                    // the adapter's commands.
                    if (ds.Tarifes.GetChanges() != null) _taTarifes.Update(ds.Tarifes);
                }

                res = true;
            }
            catch (Exception e)
            {
                // Any failure, such as a parse or database error, is passed to putError with the
                // file and method names, and Save returns false.
                putError(e, "Tarifa.cs", "Save");
            }

            return res;
        }

        public override Boolean ClearDataSet()
        {
            if (_dsTarifes == null) return false;

            _filaTarifa = null;
            // Clear removes rows without marking them deleted, so a later Save writes nothing for
            // them.
            _dsTarifes.Clear();
            return true;
        }

        /// <summary>A new sale tariff, neither default nor with VAT, without increments.</summary>
        public override bool CreateNewMainObject()
        {
            Boolean fgRet = false;

            try
            {
                DSTarifes.TarifesRow row = _dsTarifes.Tarifes.NewTarifesRow();
                row.Nom = String.Empty;
                row.Cost = false;
                row.TarifaPerDefecte = false;
                row.IvaInclos = false;
                row.IncrementCost = 0;
                row.IncrementVenta = 0;
                // The row exists only in memory until Save, and columns not set above keep the
                // dataset's column defaults.
                _dsTarifes.Tarifes.AddTarifesRow(row);
                _filaTarifa = row;
                fgRet = true;
            }
            catch (Exception e)
            {
                putError(e, "Tarifa.cs", "CreateNewMainObject");
            }

            return fgRet;
        }

        /// <summary>
        /// Hides the base DataSet with the typed dataset, so callers reach Tarifes and its typed
        /// rows without casts.
        /// </summary>
        public new DSTarifes DataSet
        {
            get { return _dsTarifes; }
        }

        /// <summary>
        /// Gives the base class the same dataset as an untyped DataSet.
        /// </summary>
        protected override System.Data.DataSet MainDataSet
        {
            get { return _dsTarifes; }
        }

        public DSTarifes.TarifesRow FilaTarifa
        {
            get { return _filaTarifa; }
        }

        /// <summary>The calculation types, for a combo (Texto shown, ValueInt stored in Id_TipoCalculPreu).</summary>
        public List<TipoCalculPreuItem> getListTipoCalculPreu()
        {
            // The numbers are the enum values, 1 and 2, so a combo stores the same ids that
            // TipoCalculPreu defines.
            List<TipoCalculPreuItem> list = new List<TipoCalculPreuItem>();
            list.Add(new TipoCalculPreuItem((int)TipoCalculPreu.IncrementSobreCost, "Incremento sobre coste"));
            list.Add(new TipoCalculPreuItem((int)TipoCalculPreu.MargeSobreVenda, "Margen sobre venta"));
            return list;
        }

        #endregion

        #region SubObjectes

        protected Boolean HaveDependencies(Int32 IdTarifa)
        {
            // getCountsOfChilds returns a scalar. A null result counts as no children, and any
            // other value is parsed as an integer, so a count of 3 makes the tariff a parent and
            // blocks its delete.
            Object count = _taTarifes.getCountsOfChilds(IdTarifa);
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
            // Runs a full garbage collection after the dataset and the adapter are released.
            System.GC.Collect();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposed && disposing)
            {
                if (_dsTarifes != null) _dsTarifes.Dispose();
                if (_taTarifes != null) _taTarifes.Dispose();
                // Once its dataset is gone, the object reads as not loaded.
                _loaded = false;
            }
            disposed = true;
        }

        #endregion

        #region FillData

        public void fillAllTarifes()
        {
            // Clearing first means the table holds only this query's rows.
            _dsTarifes.Tarifes.Clear();
            _taTarifes.Fill(_dsTarifes.Tarifes);
            // An empty tariff table leaves the object not loaded.
            _loaded = _dsTarifes.Tarifes.Count > 0;
        }

        public void fillTarifa(Int32 IdTarifa)
        {
            _dsTarifes.Tarifes.Clear();
            _taTarifes.FillByTarifa(_dsTarifes.Tarifes, IdTarifa);
            // Only exactly one row counts as loaded; when none is found, _loaded is false and
            // FilaTarifa keeps its previous value.
            _loaded = _dsTarifes.Tarifes.Count == 1;
            if (_loaded) _filaTarifa = _dsTarifes.Tarifes[0];
        }

        /// <summary>The default tariff of the kind (cost or sale) as FilaTarifa.</summary>
        public void fillByTarifaPerDefecte(Boolean cost)
        {
            fillAllTarifaPerDefecte(cost);
            // When several tariffs of the kind are marked as default, the first row the query
            // returns becomes FilaTarifa.
            if (_loaded) _filaTarifa = _dsTarifes.Tarifes[0];
        }

        /// <summary>Every tariff of the kind (cost or sale) marked as default.</summary>
        public void fillAllTarifaPerDefecte(Boolean cost)
        {
            _dsTarifes.Tarifes.Clear();
            // The cost flag selects cost tariffs when true and sale tariffs when false.
            _taTarifes.FillByTarifaPerDefecte(_dsTarifes.Tarifes, cost);
            _loaded = _dsTarifes.Tarifes.Count > 0;
        }

        #endregion
    }

    /// <summary>One calculation type of a tariff, as the combos show it.</summary>
    public class TipoCalculPreuItem
    {
        public TipoCalculPreuItem(int valueInt, string texto)
        {
            ValueInt = valueInt;
            Texto = texto;
        }

        public int ValueInt { get; set; }

        public string Texto { get; set; }
    }
}
