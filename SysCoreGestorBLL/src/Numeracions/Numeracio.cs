/*
 * Loads, creates and saves numbering series through one table adapter, keeping the rows in a
 * DSNumeracions that callers reach through DataSet and FilaNumeracio. A fill or a create picks the
 * current row. Save writes every pending change of the table in one Update, but first checks each
 * deleted row against the database and stops, restoring that row, when anything still uses it. The
 * static getListTipusNumeracio builds the kinds of series for combos, each as a TipusNumeracioItem
 * carrying the enum value as a short.
 */
using System;
using System.ComponentModel;
using Sys.CoreGestor.DAL.Numeracions;
using Sys.CoreGestor.DAL.Numeracions.DSNumeracionsTableAdapters;

namespace Sys.CoreGestor.BLL.Numeracions
{
    /// <summary>
    /// Numbering series. Holds one DSNumeracions; FilaNumeracio is the current series after a
    /// single-row fill or a create. A new document or card takes Lletres + Numeros + Numeracio; then
    /// the caller moves the counter Numeracio on by one, keeping its width, and saves it.
    /// </summary>
    public class Numeracio : CoreObject, IDisposable
    {
        /// <summary>
        /// What a series numbers; the value is stored in TipusDocument. A document's series has the
        /// value of its Document.TipusDocument (an expense invoice is a purchase invoice, a repair
        /// form a maintenance part); client and supplier cards have 8 and 9.
        /// </summary>
        public enum TipusNumeracio : short
        {
            Pressupost = 1,
            Comanda = 2,
            Albara = 3,
            Factura = 4,
            Client = 8,
            Proveidor = 9,
            Fact_Gastos = 15,
            Formularios_Reparacion = 19
        }

        /// <summary>
        /// The single dataset that Save(), CreateNewMainObject(), ClearDataSet() and the fills all
        /// work on; DataSet and MainDataSet hand out this same instance.
        /// </summary>
        private DSNumeracions _dsNumeracions = new DSNumeracions();
        private NumeracionsTableAdapter _taNumeracions = new NumeracionsTableAdapter();
        /// <summary>
        /// Points at a row of _dsNumeracions.Numeracions; ClearDataSet resets it to null along with
        /// the rows.
        /// </summary>
        private DSNumeracions.NumeracionsRow _filaNumeracio = null;

        #region Constructors

        public Numeracio()
            : base()
        { }

        public Numeracio(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        public override void initializeConnections(string pConnectionString)
        {
            // An invalid connection string is ignored, so the adapter keeps whatever connection it
            // had.
            if (Sys.CoreControls.CoreSettings.IsValidConnectionString(pConnectionString)) _taNumeracions.Connection.ConnectionString = pConnectionString;
        }

        public override Boolean Save()
        {
            return Save(_dsNumeracions);
        }

        /// <summary>
        /// A series that numbered some document is not deleted: its row is restored and nothing is
        /// written.
        /// </summary>
        public Boolean Save(DSNumeracions ds)
        {
            Boolean res = false;

            try
            {
                // With no pending change the check and the Update are both skipped, and the save
                // still reports true.
                if (ds.Numeracions.GetChanges() != null)
                {
                    foreach (DSNumeracions.NumeracionsRow row in ds.Numeracions)
                    {
                        if (row.RowState == System.Data.DataRowState.Deleted)
                        {
                            // A deleted row's current values can no longer be read, so the id
                            // comes from the Original version; parsing its text accepts whatever
                            // numeric type the column holds.
                            Int32 id_Numeracio = Int32.Parse(row["Id_Numeracio", System.Data.DataRowVersion.Original].ToString());
                            if (HaveDependencies(id_Numeracio))
                            {
                                // RejectChanges brings the row back to Unchanged, and false is
                                // returned before Update, so no other pending insert, edit or
                                // delete of this table is written either.
                                row.RejectChanges();
                                return res;
                            }
                        }
                    }

                    if (ds.Numeracions.GetChanges() != null) _taNumeracions.Update(ds.Numeracions);
                }

                res = true;
            }
            catch (Exception e)
            {
                // Any exception, from the parse, the count query or the Update, goes to putError
                // and the save returns false.
                putError(e, "Numeracio.cs", "Save");
            }

            return res;
        }

        public override Boolean ClearDataSet()
        {
            _filaNumeracio = null;
            _dsNumeracions.Clear();
            return true;
        }

        public override bool CreateNewMainObject()
        {
            bool res = CreateNewMainObject(_dsNumeracions);
            // AddNumeracionsRow appends, so the new row is the last one: with two series already
            // loaded it is found at index 2.
            if (res) _filaNumeracio = _dsNumeracions.Numeracions[_dsNumeracions.Numeracions.Count - 1];

            return res;
        }

        public Boolean CreateNewMainObject(DSNumeracions ds)
        {
            Boolean fgRet = false;

            try
            {
                DSNumeracions.NumeracionsRow row = ds.Numeracions.NewNumeracionsRow();

                // The new series starts with an empty name rather than an unset one.
                row.Nom = String.Empty;

                ds.Numeracions.AddNumeracionsRow(row);

                fgRet = true;
            }
            catch (Exception e)
            {
                putError(e, "Numeracio.cs", "CreateNewMainObject");
            }

            return fgRet;
        }

        /// <summary>
        /// Hides the base DataSet with the typed dataset; code holding a base-typed reference gets
        /// the base property instead.
        /// </summary>
        public new DSNumeracions DataSet
        {
            get { return _dsNumeracions; }
        }

        protected override System.Data.DataSet MainDataSet
        {
            get { return _dsNumeracions; }
        }

        public DSNumeracions.NumeracionsRow FilaNumeracio
        {
            get { return _filaNumeracio; }
        }

        /// <summary>The kinds of series, for the editor's and the list's combo (Id_TipusNumeracio, Nom).</summary>
        public static BindingList<TipusNumeracioItem> getListTipusNumeracio()
        {
            // Each call returns a new list, and the items keep this order.
            BindingList<TipusNumeracioItem> lstTipus = new BindingList<TipusNumeracioItem>();
            lstTipus.Add(new TipusNumeracioItem(TipusNumeracio.Pressupost, "Pressupost"));
            lstTipus.Add(new TipusNumeracioItem(TipusNumeracio.Comanda, "Comanda"));
            lstTipus.Add(new TipusNumeracioItem(TipusNumeracio.Albara, "Albarà"));
            lstTipus.Add(new TipusNumeracioItem(TipusNumeracio.Factura, "Factura"));
            lstTipus.Add(new TipusNumeracioItem(TipusNumeracio.Client, "Fitxa de client"));
            lstTipus.Add(new TipusNumeracioItem(TipusNumeracio.Proveidor, "Fitxa de proveïdor"));
            lstTipus.Add(new TipusNumeracioItem(TipusNumeracio.Fact_Gastos, "Factura de despeses"));
            lstTipus.Add(new TipusNumeracioItem(TipusNumeracio.Formularios_Reparacion, "Ordre de reparació"));
            return lstTipus;
        }

        #endregion

        #region SubObjectes

        protected Boolean HaveDependencies(Int32 IdNumeracio)
        {
            // The count arrives as an object; null counts as no dependencies, and any count above
            // zero, such as 3, makes Save refuse the delete.
            Object oCount = _taNumeracions.getCountsOfChilds(IdNumeracio);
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
            if (disposing)
            {
                // Releases the dataset and the adapter, then marks the object as not loaded.
                if (_dsNumeracions != null) _dsNumeracions.Dispose();
                if (_taNumeracions != null) _taNumeracions.Dispose();

                _loaded = false;
            }
        }

        #endregion

        #region FillData

        public void fillAllNumeracions()
        {
            // Clearing first makes the table hold only this query's rows; an empty result leaves
            // _loaded as it was.
            _dsNumeracions.Numeracions.Clear();
            _taNumeracions.Fill(_dsNumeracions.Numeracions);

            if (_dsNumeracions.Numeracions.Count > 0)
            {
                _loaded = true;
            }
        }

        public void fillNumeracio(Int32 IdNumeracio)
        {
            _dsNumeracions.Numeracions.Clear();
            // Only an exact single match sets _loaded and FilaNumeracio; zero rows leave both as
            // they were.
            _taNumeracions.FillByNumeracio(_dsNumeracions.Numeracions, IdNumeracio);

            if (_dsNumeracions.Numeracions.Count == 1)
            {
                _loaded = true;
                _filaNumeracio = _dsNumeracions.Numeracions[0];
            }
        }

        #endregion
    }

    /// <summary>One kind of numbering series, as the combos list it.</summary>
    public class TipusNumeracioItem
    {
        public TipusNumeracioItem(Numeracio.TipusNumeracio tipus, string nom)
        {
            // The enum's short value becomes the id the combos bind to, so Client gives 8.
            Id_TipusNumeracio = (short)tipus;
            Nom = nom;
        }

        public short Id_TipusNumeracio { get; private set; }

        public string Nom { get; private set; }
    }
}
