using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.Entitats.DSEntitatsTableAdapters;

namespace Sys.CoreGestor.BLL.Entitats
{
    /// <summary>What every kind of entity (client, supplier, sales rep, bank) offers its editor.</summary>
    public interface IEntitat
    {
        DSEntitats.EntitatRow FilaEntitat { get; }
        void fillEntitat(long Id_Entitat);
        void AddNewEntitatDireccio(long Id_Entitat);
        bool Save();
    }

    /// <summary>
    /// Base of clients, suppliers, sales reps and banks: one DSEntitats with the entity (fiscal data,
    /// image), its addresses and its bank accounts. FilaEntitat is the current entity after a single
    /// fill or a create.
    /// </summary>
    [System.ComponentModel.DataObject]
    public class Entitat : CoreObject, IDisposable
    {
        protected DSEntitats _dsEntitats = new DSEntitats();
        protected EntitatTableAdapter _taEntitat = new EntitatTableAdapter();
        protected EntitatDireccioTableAdapter _taEntitatDireccio = new EntitatDireccioTableAdapter();
        protected BancsEntitatsTableAdapter _taBancsEntitat = new BancsEntitatsTableAdapter();
        protected DSEntitats.EntitatRow _filaEntitat = null;

        private bool disposed = false;

        #region Constructors

        public Entitat()
            : base()
        { }

        public Entitat(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        /// <summary>
        /// Metode que inicialitza els objectes TableAdapter amb la ConnectionString que s'indica.
        /// </summary>
        public override void initializeConnections(string pConnectionString)
        {
            if (Sys.CoreControls.CoreSettings.IsValidConnectionString(pConnectionString))
            {
                _taEntitat.Connection.ConnectionString = pConnectionString;
                _taEntitatDireccio.Connection.ConnectionString = pConnectionString;
                _taBancsEntitat.Connection.ConnectionString = pConnectionString;
            }
        }

        /// <summary>Saves the entities, their addresses and their bank accounts.</summary>
        public override bool Save()
        {
            return SaveEntitat(_dsEntitats);
        }

        public override Boolean ClearDataSet()
        {
            if (_dsEntitats == null) return false;

            _filaEntitat = null;
            _dsEntitats.Clear();
            return true;
        }

        /// <summary>A new entity, which becomes FilaEntitat.</summary>
        public override bool CreateNewMainObject()
        {
            bool res = CreateNewMainObject(_dsEntitats);
            if (res) _filaEntitat = _dsEntitats.Entitat[_dsEntitats.Entitat.Count - 1];

            return res;
        }

        public bool CreateNewMainObject(DSEntitats ds)
        {
            Boolean fgRet = false;

            try
            {
                DSEntitats.EntitatRow row = ds.Entitat.NewEntitatRow();
                row.NomFiscal = String.Empty;
                row.DataAlta = DateTime.Now;
                ds.Entitat.AddEntitatRow(row);

                fgRet = true;
            }
            catch (Exception e)
            {
                putError(e, "Entitat.cs", "CreateNewMainObject");
            }

            return fgRet;
        }

        /// <summary>Adds an address to the entity; the entity's first address is its default (fiscal) one.</summary>
        public void AddNewEntitatDireccio(long Id_Entitat)
        {
            DSEntitats.EntitatDireccioRow row = _dsEntitats.EntitatDireccio.NewEntitatDireccioRow();
            row.Id_Entitat = Id_Entitat;
            row.PerDefecte = !_dsEntitats.EntitatDireccio.Any(d => d.RowState != DataRowState.Deleted && d.Id_Entitat == Id_Entitat);
            row.TipoAdress = 1;
            _dsEntitats.EntitatDireccio.AddEntitatDireccioRow(row);
        }

        public DSEntitats.EntitatRow FilaEntitat
        {
            get { return _filaEntitat; }
        }

        public new DSEntitats DataSet
        {
            get { return _dsEntitats; }
        }

        protected override System.Data.DataSet MainDataSet
        {
            get { return _dsEntitats; }
        }

        /// <summary>
        /// The entities whose fiscal or trade name is like the text: names that hold it, or that are
        /// at most a third of its length of edits (Levenshtein distance) away from it; the closest
        /// first. An empty text gives every entity.
        /// </summary>
        public List<DSEntitats.EntitatRow> getEntitatsSimilar(string text)
        {
            DSEntitats ds = new DSEntitats();
            _taEntitat.FillSenseImatge(ds.Entitat);

            string cerca = (text ?? String.Empty).Trim().ToUpperInvariant();
            int maxim = Math.Max(1, cerca.Length / 3);

            return ds.Entitat
                .Select(row => new { row, distancia = Math.Min(Distancia(cerca, row.IsNull("NomFiscal") ? "" : row.NomFiscal), Distancia(cerca, row.IsNomComercialNull() ? "" : row.NomComercial)) })
                .Where(e => e.distancia <= maxim)
                .OrderBy(e => e.distancia).ThenBy(e => e.row.IsNull("NomFiscal") ? "" : e.row.NomFiscal)
                .Select(e => e.row)
                .ToList();
        }

        /// <summary>0 when the name holds the text, else the Levenshtein distance between both.</summary>
        private static int Distancia(string cerca, string nom)
        {
            nom = nom.Trim().ToUpperInvariant();
            if (nom.Contains(cerca)) return 0;

            int[] anterior = Enumerable.Range(0, nom.Length + 1).ToArray();
            for (int i = 1; i <= cerca.Length; i++)
            {
                int[] actual = new int[nom.Length + 1];
                actual[0] = i;
                for (int j = 1; j <= nom.Length; j++)
                {
                    int cost = cerca[i - 1] == nom[j - 1] ? 0 : 1;
                    actual[j] = Math.Min(Math.Min(actual[j - 1] + 1, anterior[j] + 1), anterior[j - 1] + cost);
                }
                anterior = actual;
            }
            return anterior[nom.Length];
        }

        #endregion

        #region Save

        /// <summary>
        /// Writes the entities first, gives the keys the database numbered to the rows that point to
        /// new entities, then writes the addresses and bank accounts.
        /// </summary>
        protected bool SaveEntitat(DSEntitats ds)
        {
            Boolean res = false;

            try
            {
                if (ds.Entitat.GetChanges() != null) UpdateAndReassign(ds.Entitat, "Id_Entitat", () => _taEntitat.Update(ds.Entitat));
                if (ds.EntitatDireccio.GetChanges() != null) _taEntitatDireccio.Update(ds.EntitatDireccio);
                if (ds.BancsEntitats.GetChanges() != null) _taBancsEntitat.Update(ds.BancsEntitats);

                res = true;
            }
            catch (Exception e)
            {
                putError(e, "Entitat.cs", "Save");
            }

            return res;
        }

        /// <summary>
        /// Saves the rows of one kind of entity (suppliers, sales reps, banks) with their entities. A
        /// deleted row still in use (hasDependencies) is restored and stops the save with false; the
        /// others take their entity, addresses and bank accounts with them, unless the entity is
        /// also of another kind (a client that is also a supplier keeps its entity).
        /// </summary>
        protected bool SaveTipus(DSEntitats ds, DataTable taula, string columnaId, Func<long, bool> hasDependencies, Action update, string file)
        {
            try
            {
                foreach (DataRow row in taula.Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Deleted).ToArray())
                {
                    if (hasDependencies(Convert.ToInt64(row[columnaId, DataRowVersion.Original])))
                    {
                        row.RejectChanges();
                        return false;
                    }

                    long idEntitat = Convert.ToInt64(row["Id_Entitat", DataRowVersion.Original]);
                    if (Convert.ToInt64(_taEntitat.getCountsOfTipus(idEntitat)) > 1) continue;
                    foreach (DataRow fila in ds.Entitat.Cast<DataRow>().Concat(ds.EntitatDireccio).Concat(ds.BancsEntitats)
                        .Where(r => r.RowState != DataRowState.Deleted && (long)r["Id_Entitat"] == idEntitat).ToArray())
                        fila.Delete();
                }

                if (!SaveEntitat(ds)) return false;
                if (taula.GetChanges() != null) UpdateAndReassign(taula, columnaId, update);
                return true;
            }
            catch (Exception e)
            {
                putError(e, file, "Save");
                return false;
            }
        }

        /// <summary>
        /// Runs the update of the table and gives the keys the database gave its new rows to the rows
        /// of the other tables of the DataSet that still hold the temporary key in that column.
        /// </summary>
        protected static void UpdateAndReassign(DataTable taula, string columna, Action update)
        {
            var nous = taula.Rows.Cast<DataRow>().Where(r => r.RowState == DataRowState.Added).Select(r => new { Fila = r, Temporal = r[columna] }).ToList();

            update();

            foreach (var nou in nous)
            {
                if (nou.Fila.RowState == DataRowState.Detached || nou.Fila[columna].Equals(nou.Temporal)) continue;
                foreach (DataTable altra in taula.DataSet.Tables)
                {
                    if (altra == taula || !altra.Columns.Contains(columna) || altra.PrimaryKey.Contains(altra.Columns[columna])) continue;
                    foreach (DataRow fila in altra.Rows)
                        if (fila.RowState != DataRowState.Deleted && fila[columna].Equals(nou.Temporal)) fila[columna] = nou.Fila[columna];
                }
            }
        }

        #endregion

        #region FillData

        public void fillAllEntitats()
        {
            _taEntitat.Fill(_dsEntitats.Entitat);
            _loaded = _dsEntitats.Entitat.Count > 0;
        }

        /// <summary>The entity with its addresses and bank accounts; Loaded when it is found.</summary>
        public void fillEntitat(long Id_Entitat)
        {
            _taEntitat.FillByEntitat(_dsEntitats.Entitat, Id_Entitat);
            fillDireccionsIBancs(Id_Entitat);
        }

        /// <summary>As fillEntitat, without the image.</summary>
        public void fillEntitatSenseImatge(long Id_Entitat)
        {
            _taEntitat.FillByEntitatSenseImatge(_dsEntitats.Entitat, Id_Entitat);
            fillDireccionsIBancs(Id_Entitat);
        }

        private void fillDireccionsIBancs(long Id_Entitat)
        {
            _taEntitatDireccio.FillByEntitat(_dsEntitats.EntitatDireccio, Id_Entitat);
            _taBancsEntitat.FillByEntitat(_dsEntitats.BancsEntitats, Id_Entitat);

            _loaded = _dsEntitats.Entitat.Count == 1;
            _filaEntitat = _loaded ? _dsEntitats.Entitat[0] : null;
        }

        /// <summary>The bank accounts held at the bank; Loaded when there is any.</summary>
        public void fillEntitatBanc(int Id_Banc)
        {
            _taBancsEntitat.FillByBanc(_dsEntitats.BancsEntitats, Id_Banc);
            _loaded = _dsEntitats.BancsEntitats.Count > 0;
        }

        /// <summary>A new DataSet with the entity, its addresses and its bank accounts.</summary>
        public DSEntitats getEntitat(long Id_Entitat)
        {
            DSEntitats ds = new DSEntitats();

            _taEntitat.FillByEntitat(ds.Entitat, Id_Entitat);
            _taEntitatDireccio.FillByEntitat(ds.EntitatDireccio, Id_Entitat);
            _taBancsEntitat.FillByEntitat(ds.BancsEntitats, Id_Entitat);

            return ds;
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed && disposing)
            {
                if (_dsEntitats != null) _dsEntitats.Dispose();
                if (_taEntitat != null) _taEntitat.Dispose();
                if (_taEntitatDireccio != null) _taEntitatDireccio.Dispose();
                if (_taBancsEntitat != null) _taBancsEntitat.Dispose();
            }

            disposed = true;
        }

        #endregion
    }
}
