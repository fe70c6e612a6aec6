/*
 * Adds the supplier tables to the entity data held by the Entitat base, sharing its _dsEntitats
 * and connection. The fills load one supplier by id, code or NIF, then its entity, its colour
 * groups, their colours and the group list. The create methods pair a new supplier row with a new
 * or existing entity. Save first lets SaveTipus write the suppliers, then deletes the colour
 * groups and colours of every deleted supplier and writes those two tables, groups before colours.
 */
using System;
using System.Data;
using System.Linq;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.BLL.Entitats;
using Sys.CoreGestor.DAL.Entitats.DSEntitatsTableAdapters;

namespace Sys.CoreGestor.BLL.Proveidors
{
    /// <summary>
    /// Supplier layer on top of Entitat: each supplier row points at one entity row, and owns its
    /// colour groups (ProveidorsGrupsColors) with the colours it gives in each of them.
    /// </summary>
    [System.ComponentModel.DataObject]
    public class Proveidor : Entitat, IEntitat, IDisposable
    {
        /// <summary>
        /// Each adapter covers one supplier table of _dsEntitats; initializeConnections and Dispose
        /// handle all five alongside the base's own.
        /// </summary>
        private ProveidorsTableAdapter _taProveidors = new ProveidorsTableAdapter();
        private ProveidorsVistaTableAdapter _taProveidorsVista = new ProveidorsVistaTableAdapter();
        private ProveidorsGrupsColorsTableAdapter _taProveidorsGrupsColors = new ProveidorsGrupsColorsTableAdapter();
        private RelacioGrupColorProveidorColorTableAdapter _taRelacioGrupColor = new RelacioGrupColorProveidorColorTableAdapter();
        private LlistaProveidorsGrupsColorsTableAdapter _taLlistaGrupsColors = new LlistaProveidorsGrupsColorsTableAdapter();
        private DSEntitats.ProveidorsRow _filaProveidor = null;

        #region Constructors

        public Proveidor()
            : base()
        { }

        public Proveidor(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        public override void initializeConnections(string pConnectionString)
        {
            if (Sys.CoreControls.CoreSettings.IsValidConnectionString(pConnectionString))
            {
                // The base's adapters get the string first; an invalid string leaves every
                // adapter, base and supplier, unchanged.
                base.initializeConnections(pConnectionString);
                _taProveidors.Connection.ConnectionString = pConnectionString;
                _taProveidorsVista.Connection.ConnectionString = pConnectionString;
                _taProveidorsGrupsColors.Connection.ConnectionString = pConnectionString;
                _taRelacioGrupColor.Connection.ConnectionString = pConnectionString;
                _taLlistaGrupsColors.Connection.ConnectionString = pConnectionString;
            }
        }

        /// <summary>
        /// Saves suppliers and entities, then the colour groups and their colours. A supplier still
        /// used by documents or articles is not deleted: its row is restored and the save gives false.
        /// A deleted supplier takes its colour groups with it.
        /// </summary>
        public override bool Save()
        {
            DSEntitats ds = _dsEntitats;
            // The ids of deleted suppliers are read now, from each row's Original version, before
            // SaveTipus writes the table; the cast needs Id_Proveidor stored as a long.
            long[] esborrats = ds.Proveidors.Where(p => p.RowState == DataRowState.Deleted).Select(p => (long)p["Id_Proveidor", DataRowVersion.Original]).ToArray();

            // SaveTipus gets the table, its id column, HasDependencies and the update to run; when
            // it gives false, the colour groups are not touched and nothing of them is written.
            if (!SaveTipus(ds, ds.Proveidors, "Id_Proveidor", HasDependencies, () => _taProveidors.Update(ds.Proveidors), "Proveidor.cs"))
                return false;

            // Deleting supplier 7 with groups 3 and 4, each giving two colours, marks four colour
            // rows and then the two group rows as deleted. Rows already deleted are skipped, and
            // ToArray snapshots each set before Delete changes it.
            foreach (DSEntitats.ProveidorsGrupsColorsRow grup in ds.ProveidorsGrupsColors.Where(g => g.RowState != DataRowState.Deleted && esborrats.Contains(g.Id_Proveidor)).ToArray())
            {
                // A group's colours are deleted before the group itself, reached through the
                // relation from the group to its colour rows.
                foreach (DSEntitats.RelacioGrupColorProveidorColorRow color in grup.GetRelacioGrupColorProveidorColorRows().Where(c => c.RowState != DataRowState.Deleted).ToArray())
                    color.Delete();
                grup.Delete();
            }

            try
            {
                // Groups are written before the colour relations that hang off them;
                // UpdateAndReassign is given the group id column.
                if (ds.ProveidorsGrupsColors.GetChanges() != null)
                    UpdateAndReassign(ds.ProveidorsGrupsColors, "Id_ProveidorsGrupsColors", () => _taProveidorsGrupsColors.Update(ds.ProveidorsGrupsColors));
                if (ds.RelacioGrupColorProveidorColor.GetChanges() != null) _taRelacioGrupColor.Update(ds.RelacioGrupColorProveidorColor);
                return true;
            }
            catch (Exception e)
            {
                // A failure here is logged and returns false, while the suppliers already written
                // by SaveTipus stay written.
                putError(e, "Proveidor.cs", "Save");
                return false;
            }
        }

        public override Boolean ClearDataSet()
        {
            // FilaProveidor is reset before the base clears the shared dataset.
            _filaProveidor = null;
            return base.ClearDataSet();
        }

        public bool CreateNewProveidorAndEntitat()
        {
            // The base creates the entity and sets _filaEntitat, and the supplier row then takes
            // that entity's id. If the base fails, no supplier row is added.
            bool res = base.CreateNewMainObject();
            if (res) _filaProveidor = NewProveidor(_filaEntitat.Id_Entitat);

            return res;
        }

        /// <summary>A new supplier on an existing entity; refused when the entity is already a supplier.</summary>
        public Boolean CreateFromEntitat(long Id_Entitat)
        {
            try
            {
                // Asks the database, not the dataset, whether the entity is already a supplier; if
                // it is, false is returned without logging anything.
                if (_taProveidors.GetDataByEntitat(Id_Entitat).Count > 0) return false;

                // The entity from getEntitat is merged into the shared dataset so that
                // FindById_Entitat can return its row as the current entity.
                _dsEntitats.Merge(getEntitat(Id_Entitat));
                _filaEntitat = _dsEntitats.Entitat.FindById_Entitat(Id_Entitat);
                _filaProveidor = NewProveidor(Id_Entitat);
                return true;
            }
            catch (Exception e)
            {
                putError(e, "Proveidor.cs", "CreateFromEntitat");
                return false;
            }
        }

        private DSEntitats.ProveidorsRow NewProveidor(long Id_Entitat)
        {
            DSEntitats.ProveidorsRow row = _dsEntitats.Proveidors.NewProveidorsRow();

            row.Id_Entitat = Id_Entitat;
            // New suppliers start dated now, with all three payment days at 0.
            row.DataAlta = DateTime.Now;
            row.DiaPago1 = 0;
            row.DiaPago2 = 0;
            row.DiaPago3 = 0;

            _dsEntitats.Proveidors.AddProveidorsRow(row);
            return row;
        }

        public DSEntitats.ProveidorsRow FilaProveidor
        {
            get { return _filaProveidor; }
        }

        #endregion

        #region Dependencies

        protected Boolean HasDependencies(Int64 idProveidor)
        {
            Object count = _taProveidors.getCountsOfChilds(idProveidor);
            return count != null && Int64.Parse(count.ToString()) > 0;
        }

        #endregion

        #region FillData

        public void fillAllProveidors()
        {
            // Fills the supplier view table only; FilaProveidor and the supplier rows are left as
            // they were.
            _taProveidorsVista.Fill(_dsEntitats.ProveidorsVista);
            _loaded = _dsEntitats.ProveidorsVista.Count > 0;
        }

        /// <summary>The suppliers' list, to pick a supplier by name.</summary>
        public void fillAllProveidorsNom()
        {
            fillAllProveidors();
        }

        public void fillProveidor(Int64 IdProveidor)
        {
            // Each single lookup clears the shared dataset first, so a lookup that fails leaves
            // FilaProveidor null.
            ClearDataSet();
            _taProveidors.FillByProveidor(_dsEntitats.Proveidors, IdProveidor);
            fillSelected(false);
        }

        public void fillProveidorSenseImatge(Int64 IdProveidor)
        {
            ClearDataSet();
            _taProveidors.FillByProveidor(_dsEntitats.Proveidors, IdProveidor);
            fillSelected(true);
        }

        public void fillProveidorByCodi(String codi)
        {
            ClearDataSet();
            _taProveidors.FillByCodi(_dsEntitats.Proveidors, codi);
            fillSelected(false);
        }

        public void fillProveidorByNIF(String nif)
        {
            ClearDataSet();
            _taProveidors.FillByNIF(_dsEntitats.Proveidors, nif);
            fillSelected(false);
        }

        /// <summary>On an exact single match: its entity, colour groups (and their list) and their colours.</summary>
        private void fillSelected(bool senseImatge)
        {
            _loaded = false;
            // A code or NIF matching two suppliers counts as not found, just like no match: Loaded
            // stays false and nothing else is filled.
            if (_dsEntitats.Proveidors.Count != 1) return;

            _filaProveidor = _dsEntitats.Proveidors[0];
            if (senseImatge) fillEntitatSenseImatge(_filaProveidor.Id_Entitat);
            else fillEntitat(_filaProveidor.Id_Entitat);

            // The groups, the colours and the group list are all filtered by the supplier's id.
            _taProveidorsGrupsColors.FillByProveidor(_dsEntitats.ProveidorsGrupsColors, _filaProveidor.Id_Proveidor);
            _taRelacioGrupColor.FillByProveidor(_dsEntitats.RelacioGrupColorProveidorColor, _filaProveidor.Id_Proveidor);
            _taLlistaGrupsColors.FillByProveidor(_dsEntitats.LlistaProveidorsGrupsColors, _filaProveidor.Id_Proveidor);
            _loaded = true;
        }

        /// <summary>A new DataSet with the supplier, its entity (without image), colour groups and their colours.</summary>
        public DSEntitats getProveidor(long Id_Proveidor)
        {
            // Works on a fresh DSEntitats, so the object's own dataset and FilaProveidor are
            // untouched.
            DSEntitats ds = new DSEntitats();

            _taProveidors.FillByProveidor(ds.Proveidors, Id_Proveidor);
            // The entity is loaded only on an exact single match; the colour groups and colours
            // are filled by id either way.
            if (ds.Proveidors.Count == 1)
                _taEntitat.FillByEntitatSenseImatge(ds.Entitat, ds.Proveidors[0].Id_Entitat);
            _taProveidorsGrupsColors.FillByProveidor(ds.ProveidorsGrupsColors, Id_Proveidor);
            _taRelacioGrupColor.FillByProveidor(ds.RelacioGrupColorProveidorColor, Id_Proveidor);

            return ds;
        }

        /// <summary>Reloads the list of the supplier's colour groups.</summary>
        public void RefreshLlistaGrupsColors(long Id_Proveidor)
        {
            _taLlistaGrupsColors.FillByProveidor(_dsEntitats.LlistaProveidorsGrupsColors, Id_Proveidor);
            _taRelacioGrupColor.FillByProveidor(_dsEntitats.RelacioGrupColorProveidorColor, Id_Proveidor);
        }

        /// <summary>The suppliers' colour-group rows that give the colour; Loaded when there is any.</summary>
        public void fillColor(int Id_Color)
        {
            // Clearing first leaves FilaProveidor null; only colour relation rows are loaded.
            ClearDataSet();
            _taRelacioGrupColor.FillByColor(_dsEntitats.RelacioGrupColorProveidorColor, Id_Color);
            _loaded = _dsEntitats.RelacioGrupColorProveidorColor.Count > 0;
        }

        /// <summary>The suppliers' rows of the colour group; Loaded when there is any.</summary>
        public void fillGrupColors(int Id_GrupColors)
        {
            ClearDataSet();
            _taProveidorsGrupsColors.FillByGrupColors(_dsEntitats.ProveidorsGrupsColors, Id_GrupColors);
            _loaded = _dsEntitats.ProveidorsGrupsColors.Count > 0;
        }

        #endregion

        #region IDisposable

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The supplier adapters are released before the base disposes its own resources.
                _taProveidors.Dispose();
                _taProveidorsVista.Dispose();
                _taProveidorsGrupsColors.Dispose();
                _taRelacioGrupColor.Dispose();
                _taLlistaGrupsColors.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
