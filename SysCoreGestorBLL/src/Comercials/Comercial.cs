/*
 * Adds sales reps to the inherited entity layer: each sales-rep row holds the key of an entity row
 * in the shared entity DataSet. A sales rep is created either together with a new entity or on an
 * existing entity that is not yet one, and is stamped with its start date. It is loaded by id or
 * NIF together with its entity, or listed through a view. Save hands SaveTipus the sales-rep
 * table, its key column, the dependency check and the adapter's update.
 */
using System;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.BLL.Entitats;
using Sys.CoreGestor.DAL.Entitats.DSEntitatsTableAdapters;

namespace Sys.CoreGestor.BLL.Comercials
{
    /// <summary>Sales-rep layer on top of Entitat: each sales-rep row points at one entity row.</summary>
    [System.ComponentModel.DataObject]
    public class Comercial : Entitat, IEntitat, IDisposable
    {
        private ComercialsTableAdapter _taComercials = new ComercialsTableAdapter();
        private ComercialsVistaTableAdapter _taComercialsVista = new ComercialsVistaTableAdapter();
        private DSEntitats.ComercialsRow _filaComercial = null;

        #region Constructors

        public Comercial()
            : base()
        { }

        public Comercial(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        public override void initializeConnections(string pConnectionString)
        {
            // The base adapters and both own adapters are switched together, and only for a valid
            // string, so no table reads from another database.
            if (Sys.CoreControls.CoreSettings.IsValidConnectionString(pConnectionString))
            {
                base.initializeConnections(pConnectionString);
                _taComercials.Connection.ConnectionString = pConnectionString;
                _taComercialsVista.Connection.ConnectionString = pConnectionString;
            }
        }

        /// <summary>
        /// Saves sales reps and entities. A sales rep still named by clients or documents is not
        /// deleted: its row is restored and the save gives false.
        /// </summary>
        public override bool Save()
        {
            // HasDependencies is the check on each sales rep before deletion. The lambda writes
            // the sales-rep table when SaveTipus calls it.
            return SaveTipus(_dsEntitats, _dsEntitats.Comercials, "Id_Comercial", HasDependencies, () => _taComercials.Update(_dsEntitats.Comercials), "Comercial.cs");
        }

        public override Boolean ClearDataSet()
        {
            // The sales-rep row is dropped first, then the base clears the DataSet and its own
            // state.
            _filaComercial = null;
            return base.ClearDataSet();
        }

        public bool CreateNewComercialAndEntitat()
        {
            bool res = base.CreateNewMainObject();
            // Runs only after the base created the entity, and uses the key of the entity row left
            // in _filaEntitat.
            if (res) _filaComercial = NewComercial(_filaEntitat.Id_Entitat);

            return res;
        }

        /// <summary>A new sales rep on an existing entity; refused when the entity is already one.</summary>
        public Boolean CreateFromEntitat(long Id_Entitat)
        {
            try
            {
                // Asks the database, so a sales rep added in memory but not saved does not block a
                // second one.
                if (_taComercials.GetDataByEntitat(Id_Entitat).Count > 0) return false;

                // Brings the stored entity into this DataSet so FindById_Entitat can make it the
                // current entity.
                _dsEntitats.Merge(getEntitat(Id_Entitat));
                _filaEntitat = _dsEntitats.Entitat.FindById_Entitat(Id_Entitat);
                _filaComercial = NewComercial(Id_Entitat);
                return true;
            }
            catch (Exception e)
            {
                putError(e, "Comercial.cs", "CreateFromEntitat");
                return false;
            }
        }

        private DSEntitats.ComercialsRow NewComercial(long Id_Entitat)
        {
            DSEntitats.ComercialsRow row = _dsEntitats.Comercials.NewComercialsRow();

            row.Id_Entitat = Id_Entitat;
            // The start date is the moment of creation, not of Save.
            row.DataAlta = DateTime.Now;

            _dsEntitats.Comercials.AddComercialsRow(row);
            return row;
        }

        public DSEntitats.ComercialsRow FilaComercial
        {
            get { return _filaComercial; }
        }

        #endregion

        #region Dependencies

        protected Boolean HasDependencies(Int64 idComercial)
        {
            // A null scalar means no dependencies. Parsing its text reads the count whatever
            // number type it comes as, so any count above 0 blocks the deletion.
            Object count = _taComercials.getCountsOfChilds(idComercial);
            return count != null && Int64.Parse(count.ToString()) > 0;
        }

        #endregion

        #region FillData

        public void fillAllComercials()
        {
            // Only the list view is filled; the current sales rep and entity stay as they were.
            _taComercialsVista.Fill(_dsEntitats.ComercialsVista);
            _loaded = _dsEntitats.ComercialsVista.Count > 0;
        }

        public void fillComercial(Int64 IdComercial)
        {
            ClearDataSet();
            _taComercials.FillByComercial(_dsEntitats.Comercials, IdComercial);
            fillSelected();
        }

        public void fillComercialByNIF(String nif)
        {
            ClearDataSet();
            _taComercials.FillByNIF(_dsEntitats.Comercials, nif);
            fillSelected();
        }

        /// <summary>On an exact single match: its entity.</summary>
        private void fillSelected()
        {
            _loaded = false;
            // Loaded only on exactly one match. Zero matches, or a NIF shared by several sales
            // reps, leaves it false with no entity filled.
            if (_dsEntitats.Comercials.Count != 1) return;

            _filaComercial = _dsEntitats.Comercials[0];
            fillEntitat(_filaComercial.Id_Entitat);
            _loaded = true;
        }

        #endregion

        #region IDisposable

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Own adapters are released before the base's Dispose runs.
                _taComercials.Dispose();
                _taComercialsVista.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
