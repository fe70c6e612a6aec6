/*
 * Adds banks to the inherited entity layer: each bank row holds the key of an entity row in the
 * shared entity DataSet. A bank is created either with a new entity or on an existing entity that
 * is not yet a bank. It is loaded by id or NIF together with its entity, or listed through a view.
 * Save hands SaveTipus the bank table, its key column, the dependency check and the adapter's
 * update.
 */
using System;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.BLL.Entitats;
using Sys.CoreGestor.DAL.Entitats.DSEntitatsTableAdapters;

namespace Sys.CoreGestor.BLL.Bancs
{
    /// <summary>Bank layer on top of Entitat: each bank row points at one entity row.</summary>
    [System.ComponentModel.DataObject]
    public class Banc : Entitat, IEntitat, IDisposable
    {
        private BancsTableAdapter _taBancs = new BancsTableAdapter();
        private BancsVistaTableAdapter _taBancsVista = new BancsVistaTableAdapter();
        private DSEntitats.BancsRow _filaBanc = null;

        #region Constructors

        public Banc()
            : base()
        { }

        public Banc(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        public override void initializeConnections(string pConnectionString)
        {
            // Inherited and own adapters change only together, and only for a valid string.
            if (Sys.CoreControls.CoreSettings.IsValidConnectionString(pConnectionString))
            {
                base.initializeConnections(pConnectionString);
                _taBancs.Connection.ConnectionString = pConnectionString;
                _taBancsVista.Connection.ConnectionString = pConnectionString;
            }
        }

        /// <summary>
        /// Saves banks and entities. A bank still holding accounts of entities is not deleted: its
        /// row is restored and the save gives false.
        /// </summary>
        public override bool Save()
        {
            // HasDependencies is the check made on a bank before it is deleted. The lambda writes
            // the bank table when SaveTipus calls it.
            return SaveTipus(_dsEntitats, _dsEntitats.Bancs, "Id_Banc", HasDependencies, () => _taBancs.Update(_dsEntitats.Bancs), "Banc.cs");
        }

        public override Boolean ClearDataSet()
        {
            // Clears the bank row first, then lets the base clear the DataSet and its own state.
            _filaBanc = null;
            return base.ClearDataSet();
        }

        public bool CreateNewBancAndEntitat()
        {
            bool res = base.CreateNewMainObject();
            // The bank is created only when the entity was. It takes the key of the entity row
            // that the base left in _filaEntitat.
            if (res) _filaBanc = NewBanc(_filaEntitat.Id_Entitat);

            return res;
        }

        /// <summary>A new bank on an existing entity; refused when the entity is already one.</summary>
        public Boolean CreateFromEntitat(long Id_Entitat)
        {
            try
            {
                // The check asks the database, so a bank added in memory but not yet saved is not
                // seen.
                if (_taBancs.GetDataByEntitat(Id_Entitat).Count > 0) return false;

                // Copies the entity into this DataSet so that FindById_Entitat can return it as
                // the current entity.
                _dsEntitats.Merge(getEntitat(Id_Entitat));
                _filaEntitat = _dsEntitats.Entitat.FindById_Entitat(Id_Entitat);
                _filaBanc = NewBanc(Id_Entitat);
                return true;
            }
            catch (Exception e)
            {
                putError(e, "Banc.cs", "CreateFromEntitat");
                return false;
            }
        }

        private DSEntitats.BancsRow NewBanc(long Id_Entitat)
        {
            DSEntitats.BancsRow row = _dsEntitats.Bancs.NewBancsRow();

            row.Id_Entitat = Id_Entitat;
            row.Codi = String.Empty;

            _dsEntitats.Bancs.AddBancsRow(row);
            return row;
        }

        public DSEntitats.BancsRow FilaBanc
        {
            get { return _filaBanc; }
        }

        #endregion

        #region Dependencies

        protected Boolean HasDependencies(Int64 idBanc)
        {
            // A null scalar gives false. Parsing its text reads the count whatever number type
            // comes back; for example, 3 gives true.
            Object count = _taBancs.getCountsOfChilds((int)idBanc);
            return count != null && Int64.Parse(count.ToString()) > 0;
        }

        #endregion

        #region FillData

        public void fillAllBancs()
        {
            // Fills only the list view; the current bank and entity are left as they were.
            _taBancsVista.Fill(_dsEntitats.BancsVista);
            _loaded = _dsEntitats.BancsVista.Count > 0;
        }

        public void fillBanc(Int32 IdBanc)
        {
            ClearDataSet();
            _taBancs.FillByBanc(_dsEntitats.Bancs, IdBanc);
            fillSelected();
        }

        public void fillBancByNIF(String nif)
        {
            ClearDataSet();
            _taBancs.FillByNIF(_dsEntitats.Bancs, nif);
            fillSelected();
        }

        /// <summary>On an exact single match: its entity.</summary>
        private void fillSelected()
        {
            _loaded = false;
            // No match, or more than one bank for a NIF, leaves Loaded false and no entity filled.
            if (_dsEntitats.Bancs.Count != 1) return;

            _filaBanc = _dsEntitats.Bancs[0];
            fillEntitat(_filaBanc.Id_Entitat);
            _loaded = true;
        }

        #endregion

        #region IDisposable

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Own adapters first, then the base's Dispose.
                _taBancs.Dispose();
                _taBancsVista.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
