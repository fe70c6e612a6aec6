/*
 * Loads, edits and saves article families held in one DSFamiliesArticles, whose table adapters all
 * take the connection string given to initializeConnections. Each fill method clears the data set
 * first, so only one view is held at a time: one family, all families or the list. A single-family
 * fill or CreateNewMainObject sets FilaFamilia. Save writes deleted, new and changed families with
 * their tariff and supplier rows, and passes the database key of each new family on to its detail
 * rows. getListFamiliesFills follows the parent links breadth first to collect a family and all
 * the families below it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Sys.CoreControls;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticlesTableAdapters;

namespace Sys.CoreGestor.BLL.Families
{
    /// <summary>
    /// Article families: a tree through Id_FamiliaPare, each family with its tariffs and suppliers.
    /// FilaFamilia is the current row after fillFamilia or CreateNewMainObject.
    /// </summary>
    [System.ComponentModel.DataObject]
    public class Familia : CoreObject, IDisposable
    {
        /// <summary>The columns a family takes from its parent when it has no value of its own.</summary>
        private static readonly string[] ColumnesHeretables = { "MinimAFacturar", "RecarrecEnergetic", "NumFulles", "Alt", "Ample", "Profunditat", "GruixVidre", "Id_TipusIva" };

        /// <summary>
        /// Shared by every fill, CreateNewMainObject and Save(); each fill starts by clearing it.
        /// </summary>
        private DSFamiliesArticles _dsFamilies = new DSFamiliesArticles();
        private FamiliesTableAdapter _taFamilies = new FamiliesTableAdapter();
        private FamiliesTarifasTableAdapter _taFamiliesTarifas = new FamiliesTarifasTableAdapter();
        private FamiliesProveidoresTableAdapter _taFamiliesProveidores = new FamiliesProveidoresTableAdapter();
        private FamiliesVistaTableAdapter _taFamiliesVista = new FamiliesVistaTableAdapter();
        private LlistaFamiliesTableAdapter _taLlistaFamilies = new LlistaFamiliesTableAdapter();
        /// <summary>
        /// Null until fillFamilia finds its family or CreateNewMainObject adds one, and null again
        /// after ClearDataSet.
        /// </summary>
        private DSFamiliesArticles.FamiliesRow _filaFamilia = null;
        private bool _senseHerencia = false;
        private bool _senseDetall = false;
        /// <summary>
        /// Set by Dispose(bool), so a second Dispose does not dispose the data set and adapters
        /// again.
        /// </summary>
        private bool disposed = false;

        public Familia()
            : base()
        { }

        public Familia(string Conn)
            : base(Conn)
        { }

        public override void initializeConnections(string pConnectionString)
        {
            // An invalid string is ignored, and every adapter keeps the connection it already had.
            if (CoreSettings.IsValidConnectionString(pConnectionString))
            {
                _taFamilies.Connection.ConnectionString = pConnectionString;
                _taFamiliesTarifas.Connection.ConnectionString = pConnectionString;
                _taFamiliesProveidores.Connection.ConnectionString = pConnectionString;
                _taFamiliesVista.Connection.ConnectionString = pConnectionString;
                _taLlistaFamilies.Connection.ConnectionString = pConnectionString;
            }
        }

        /// <summary>
        /// Hides the base class's DataSet member with the typed data set, so callers reach the
        /// tables without casts.
        /// </summary>
        public new DSFamiliesArticles DataSet { get { return _dsFamilies; } }

        /// <summary>
        /// Lets the base class work on the same data set as this class.
        /// </summary>
        protected override DataSet MainDataSet { get { return _dsFamilies; } }

        public DSFamiliesArticles.FamiliesRow FilaFamilia { get { return _filaFamilia; } }

        /// <summary>True: fillFamilia leaves empty columns empty instead of taking the ancestors' values.</summary>
        public bool SenseHerencia
        {
            get { return _senseHerencia; }
            set { _senseHerencia = value; }
        }

        /// <summary>True: fillFamilia and fillAllFamilies load the families only, not their tariffs and suppliers.</summary>
        public bool SenseDetall
        {
            get { return _senseDetall; }
            set { _senseDetall = value; }
        }

        /// <summary>The inheritable columns, each with the tables whose rows take it from the family.</summary>
        public IEnumerable<DictionaryEntry> PropiedadesFamiliasHeredables
        {
            get
            {
                // Hashtable enumeration order is not defined, so the entries may not come out in
                // ColumnesHeretables order.
                Hashtable propietats = new Hashtable();
                foreach (string columna in ColumnesHeretables)
                    propietats.Add(columna, _dsFamilies.Articles.Columns.Contains(columna) ? new List<string> { "Articles" } : new List<string>());
                // Each value is a List<string> that names Articles only when the data set's
                // Articles table has a column of that name; otherwise the list is empty.
                return propietats.Cast<DictionaryEntry>();
            }
        }

        public override bool Save()
        {
            return Save(_dsFamilies);
        }

        /// <summary>
        /// Writes families, tariffs and suppliers. A family that still has articles or child
        /// families is not deleted: its row is restored and the save returns false.
        /// </summary>
        public bool Save(DSFamiliesArticles ds)
        {
            bool res = false;
            try
            {
                // ToArray takes a snapshot, because RejectChanges below changes the state of the
                // row being visited.
                foreach (DSFamiliesArticles.FamiliesRow row in ds.Families.Where(f => f.RowState == DataRowState.Deleted).ToArray())
                {
                    // A deleted row keeps its key only in the Original version; reading the
                    // current version of a deleted row throws.
                    long idDel = (long)row["Id_Familia", DataRowVersion.Original];
                    object count = _taFamilies.getCountsOfChilds(idDel);
                    // A null count is taken as no children. Any positive count, for example 3
                    // articles, restores the row and ends the save with nothing written.
                    if (count != null && Convert.ToInt64(count) > 0)
                    {
                        row.RejectChanges();
                        return res;
                    }
                    // The family's tariffs and suppliers are marked deleted in the data set, so
                    // the detail updates below remove them from the database too.
                    foreach (DSFamiliesArticles.FamiliesTarifasRow tarifa in ds.FamiliesTarifas.Where(t => t.RowState != DataRowState.Deleted && t.Id_Familia == idDel).ToArray()) tarifa.Delete();
                    foreach (DSFamiliesArticles.FamiliesProveidoresRow prov in ds.FamiliesProveidores.Where(p => p.RowState != DataRowState.Deleted && p.Id_Familia == idDel).ToArray()) prov.Delete();
                }

                // New families first, so their tariffs and suppliers get the stored key.
                foreach (DSFamiliesArticles.FamiliesRow row in ds.Families.Where(f => f.RowState == DataRowState.Added).ToArray())
                {
                    // The key before the update, which is the temporary key the new family's
                    // detail rows still carry.
                    long idAnt = row.Id_Familia;
                    _taFamilies.Update(row);
                    // Example: a new family with key -1 that is stored as 42 moves its added
                    // tariffs and suppliers from -1 to 42.
                    foreach (DSFamiliesArticles.FamiliesTarifasRow tarifa in ds.FamiliesTarifas.Where(t => t.RowState == DataRowState.Added && t.Id_Familia == idAnt).ToArray()) tarifa.Id_Familia = row.Id_Familia;
                    foreach (DSFamiliesArticles.FamiliesProveidoresRow prov in ds.FamiliesProveidores.Where(p => p.RowState == DataRowState.Added && p.Id_Familia == idAnt).ToArray()) prov.Id_Familia = row.Id_Familia;
                }

                // Detail rows are written before the remaining family changes, so a deleted
                // family's tariffs and suppliers leave the database before the family row itself.
                if (ds.FamiliesTarifas.GetChanges() != null) _taFamiliesTarifas.Update(ds.FamiliesTarifas);
                if (ds.FamiliesProveidores.GetChanges() != null) _taFamiliesProveidores.Update(ds.FamiliesProveidores);
                // The new families are already Unchanged after their own updates, so this writes
                // only the modified and deleted families.
                if (ds.Families.GetChanges() != null) _taFamilies.Update(ds.Families);
                res = true;
            }
            catch (Exception e)
            {
                // Any failure is passed to putError, and the save returns false.
                putError(e, "Familia.cs", "Save");
            }
            return res;
        }

        public override bool ClearDataSet()
        {
            if (_dsFamilies == null) return false;
            // FilaFamilia is dropped along with the rows, so it never points at a removed row.
            _filaFamilia = null;
            _dsFamilies.Clear();
            return true;
        }

        /// <summary>Adds an unsaved family with an empty name and makes it FilaFamilia.</summary>
        public override bool CreateNewMainObject()
        {
            bool res = false;
            try
            {
                _dsFamilies.EnforceConstraints = false;
                DSFamiliesArticles.FamiliesRow row = _dsFamilies.Families.NewFamiliesRow();
                row.NomFamilia = string.Empty;
                _dsFamilies.Families.AddFamiliesRow(row);
                _filaFamilia = row;
                res = true;
            }
            catch (Exception e)
            {
                putError(e, "Familia.cs", "CreateNewMainObject");
            }
            return res;
        }

        /// <summary>
        /// Loads one family (Loaded when found) with its tariffs and suppliers unless SenseDetall.
        /// Unless SenseHerencia, its empty inheritable columns show the nearest ancestor's values;
        /// they are not changes to save.
        /// </summary>
        public void fillFamilia(long Id_Familia)
        {
            // Starts from an empty data set, so the family and its detail never mix with an
            // earlier load.
            ClearDataSet();
            _dsFamilies.EnforceConstraints = false;
            _taFamilies.FillByFamilia(_dsFamilies.Families, Id_Familia);
            // Loaded is true only when exactly one row comes back; otherwise FilaFamilia stays
            // null from the clear and nothing else is read.
            _loaded = _dsFamilies.Families.Count == 1;
            if (!_loaded) return;

            _filaFamilia = _dsFamilies.Families[0];
            if (!_senseDetall)
            {
                _taFamiliesTarifas.FillByFamilia(_dsFamilies.FamiliesTarifas, Id_Familia);
                _taFamiliesProveidores.FillByFamilia(_dsFamilies.FamiliesProveidores, Id_Familia);
            }
            // A family with no parent has nothing to inherit and keeps its row as it was read.
            if (!_senseHerencia && !_filaFamilia.IsId_FamiliaPareNull())
            {
                // Ancestors are read into a separate data set, so they never appear among the
                // loaded families.
                using (DSFamiliesArticles dsPares = new DSFamiliesArticles())
                {
                    long? idPare = _filaFamilia.Id_FamiliaPare;
                    // Moves up one parent per pass. A column already filled by a nearer ancestor
                    // is not overwritten by a farther one. Example: NumFulles empty on the family
                    // and on its parent and 2 on the grandparent gives 2.
                    while (idPare.HasValue)
                    {
                        _taFamilies.FillByFamilia(dsPares.Families, idPare.Value);
                        DSFamiliesArticles.FamiliesRow pare = dsPares.Families.FirstOrDefault(f => f.Id_Familia == idPare.Value);
                        // A parent id that finds no row ends the walk, keeping whatever has been
                        // inherited so far.
                        if (pare == null) break;
                        foreach (string columna in ColumnesHeretables)
                            if (_filaFamilia.IsNull(columna) && !pare.IsNull(columna)) _filaFamilia[columna] = pare[columna];
                        idPare = pare.IsId_FamiliaPareNull() ? null : pare.Id_FamiliaPare;
                    }
                }
                // Marks the copied values as unchanged, so Save does not write them into the
                // family.
                _filaFamilia.AcceptChanges();
            }
        }

        /// <summary>Every family (FamiliesVista), and unless SenseDetall their full rows too.</summary>
        public void fillAllFamilies()
        {
            // FamiliesVista is always loaded, and Loaded depends on it alone, not on the full
            // rows.
            ClearDataSet();
            _dsFamilies.EnforceConstraints = false;
            _taFamiliesVista.Fill(_dsFamilies.FamiliesVista);
            if (!_senseDetall) _taFamilies.Fill(_dsFamilies.Families);
            _loaded = _dsFamilies.FamiliesVista.Count > 0;
        }

        /// <summary>The families with their parent's name, for the list.</summary>
        public void fillLlistatFamilies()
        {
            // Only the list table is filled; FilaFamilia is null after this.
            ClearDataSet();
            _taLlistaFamilies.Fill(_dsFamilies.LlistaFamilies);
            _loaded = _dsFamilies.LlistaFamilies.Count > 0;
        }

        /// <summary>
        /// The family and all its descendants. Families without a parent hang from 0, so 0 gives
        /// every family.
        /// </summary>
        public static List<long> getListFamiliesFills(long Id_Familia)
        {
            // The starting id is part of the result, including 0 when it stands for the families
            // without a parent.
            List<long> fills = new List<long> { Id_Familia };
            // A private instance with no detail and no inheritance reads only FamiliesVista and is
            // disposed when done.
            using (Familia gestor = new Familia { SenseDetall = true, SenseHerencia = true })
            {
                gestor.fillAllFamilies();
                // fills grows while it is read, so this is a breadth-first walk: each appended id
                // is visited later for its own children. Example: 0 gives the roots [5, 7], then 5
                // adds its child 9, giving [0, 5, 7, 9].
                for (int i = 0; i < fills.Count; i++)
                {
                    long pare = fills[i];
                    // The Contains check keeps an id from being added twice.
                    fills.AddRange(gestor.DataSet.FamiliesVista
                        .Where(f => (pare == 0 ? f.IsId_FamiliaPareNull() : !f.IsId_FamiliaPareNull() && f.Id_FamiliaPare == pare) && !fills.Contains(f.Id_Familia))
                        .Select(f => f.Id_Familia).ToList());
                }
            }
            return fills;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Only the first explicit Dispose releases the data set and the adapters.
            if (!disposed && disposing)
            {
                _dsFamilies.Dispose();
                _taFamilies.Dispose();
                _taFamiliesTarifas.Dispose();
                _taFamiliesProveidores.Dispose();
                _taFamiliesVista.Dispose();
                _taLlistaFamilies.Dispose();
            }
            disposed = true;
        }
    }
}
