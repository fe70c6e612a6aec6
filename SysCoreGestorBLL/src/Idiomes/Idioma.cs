/*
 * Loads, creates and saves languages through one DSIdiomes and one table adapter, looking them up
 * by id or by code. The single-row fills and CreateNewMainObject set FilaIdioma. Save writes every
 * pending change unless a deleted language is still in use. getIdiomesList reads the stored
 * languages straight from the database into CultureInfo objects and leaves the held data set
 * alone. getIdiomesAplicacio builds a separate, unsaved data set of the program's own languages.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Sys.CoreGestor.DAL.Idiomes;
using Sys.CoreGestor.DAL.Idiomes.DSIdiomesTableAdapters;

namespace Sys.CoreGestor.BLL.Idiomes
{
    /// <summary>
    /// Languages of clients and documents. Holds one DSIdiomes; FilaIdioma is the current row after a single-row fill or a create.
    /// </summary>
    public class Idioma : CoreObject, IDisposable
    {
        /// <summary>
        /// Shared by the fills, CreateNewMainObject and Save().
        /// </summary>
        private DSIdiomes _dsIdiomes = new DSIdiomes();
        private IdiomesTableAdapter _taIdiomes = new IdiomesTableAdapter();
        /// <summary>
        /// Null until a single-row fill finds its language or CreateNewMainObject adds one, and
        /// null again after ClearDataSet.
        /// </summary>
        private DSIdiomes.IdiomesRow _filaIdioma = null;

        #region Constructors

        public Idioma()
            : base()
        { }

        public Idioma(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        public override void initializeConnections(string pConnectionString)
        {
            // An invalid string is ignored, and the adapter keeps its connection.
            if (Sys.CoreControls.CoreSettings.IsValidConnectionString(pConnectionString)) _taIdiomes.Connection.ConnectionString = pConnectionString;
        }

        public override Boolean Save()
        {
            return Save(_dsIdiomes);
        }

        /// <summary>
        /// A language that some document or client uses is not deleted: its row is restored and nothing is written.
        /// </summary>
        public Boolean Save(DSIdiomes ds)
        {
            Boolean res = false;

            try
            {
                // With no pending changes, the save succeeds and nothing is sent to the database.
                if (ds.Idiomes.GetChanges() != null)
                {
                    foreach (DSIdiomes.IdiomesRow row in ds.Idiomes)
                    {
                        if (row.RowState == System.Data.DataRowState.Deleted)
                        {
                            // A deleted row's key can only be read from its Original version.
                            Int32 id = Int32.Parse(row["Id_Idioma", System.Data.DataRowVersion.Original].ToString());
                            // The first language still in use restores its row and ends the save
                            // with false, before anything is written.
                            if (HaveDependencies(id))
                            {
                                row.RejectChanges();
                                return res;
                            }
                        }
                    }

                    if (ds.Idiomes.GetChanges() != null) _taIdiomes.Update(ds.Idiomes);
                }

                res = true;
            }
            catch (Exception e)
            {
                // A failure is passed to putError, and the save returns false.
                putError(e, "Idioma.cs", "Save");
            }

            return res;
        }

        public override Boolean ClearDataSet()
        {
            _filaIdioma = null;
            _dsIdiomes.Clear();
            return true;
        }

        public override bool CreateNewMainObject()
        {
            bool res = CreateNewMainObject(_dsIdiomes);
            // AddIdiomesRow appends, so the last row is the new language, and it becomes
            // FilaIdioma.
            if (res) _filaIdioma = _dsIdiomes.Idiomes[_dsIdiomes.Idiomes.Count - 1];

            return res;
        }

        public Boolean CreateNewMainObject(DSIdiomes ds)
        {
            Boolean fgRet = false;

            try
            {
                DSIdiomes.IdiomesRow row = ds.Idiomes.NewIdiomesRow();

                // Code and name start empty; the row reaches the database only through a later
                // Save.
                row.Codi = String.Empty;
                row.Nom = String.Empty;

                ds.Idiomes.AddIdiomesRow(row);

                fgRet = true;
            }
            catch (Exception e)
            {
                putError(e, "Idioma.cs", "CreateNewMainObject");
            }

            return fgRet;
        }

        public new DSIdiomes DataSet
        {
            get { return _dsIdiomes; }
        }

        protected override System.Data.DataSet MainDataSet
        {
            get { return _dsIdiomes; }
        }

        public DSIdiomes.IdiomesRow FilaIdioma
        {
            get { return _filaIdioma; }
        }

        #endregion

        #region SubObjectes

        protected Boolean HaveDependencies(Int32 id)
        {
            // A null count means no dependencies; any count above 0 blocks the delete.
            Object oCount = _taIdiomes.getCountsOfChilds(id);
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
                // Releases the data set and the adapter and marks the object as not loaded.
                if (_dsIdiomes != null) _dsIdiomes.Dispose();
                if (_taIdiomes != null) _taIdiomes.Dispose();

                _loaded = false;
            }
        }

        #endregion

        #region FillData

        public void fillAllIdiomes()
        {
            // Clears the table before reading; Loaded is set only when at least one language comes
            // back.
            _dsIdiomes.Idiomes.Clear();
            _taIdiomes.Fill(_dsIdiomes.Idiomes);

            if (_dsIdiomes.Idiomes.Count > 0)
            {
                _loaded = true;
            }
        }

        public void fillIdioma(Int32 id)
        {
            _dsIdiomes.Idiomes.Clear();
            _taIdiomes.FillByIdioma(_dsIdiomes.Idiomes, id);

            // Loaded and FilaIdioma are set only when exactly one row matches the id.
            if (_dsIdiomes.Idiomes.Count == 1)
            {
                _loaded = true;
                _filaIdioma = _dsIdiomes.Idiomes[0];
            }
        }

        public void fillIdiomaByCodi(String codi)
        {
            _dsIdiomes.Idiomes.Clear();
            // A code that matches several rows counts as not found, just like a code that matches
            // none.
            _taIdiomes.FillByCodi(_dsIdiomes.Idiomes, codi);

            if (_dsIdiomes.Idiomes.Count == 1)
            {
                _loaded = true;
                _filaIdioma = _dsIdiomes.Idiomes[0];
            }
        }

        /// <summary>The stored languages as cultures (DisplayName, IetfLanguageTag), for the translations screen.</summary>
        public List<CultureInfo> getIdiomesList()
        {
            // Reads into a new table, so the held data set and FilaIdioma are not changed.
            DSIdiomes.IdiomesDataTable idiomes = _taIdiomes.GetData();
            // CultureInfo.GetCultureInfo throws CultureNotFoundException for a code that names no
            // culture, so one bad code makes the whole call fail.
            return idiomes.Select(row => CultureInfo.GetCultureInfo(row.Codi)).ToList();
        }

        /// <summary>
        /// The languages the program's own texts can be shown in, as a DSIdiomes to browse (Codi is
        /// the culture name the user's IdiomaAplicacio keeps). Nothing is read or written.
        /// </summary>
        public DSIdiomes getIdiomesAplicacio()
        {
            DSIdiomes ds = new DSIdiomes();
            // The two culture names are fixed here and are not read from the database.
            foreach (String codi in new String[] { "es-ES", "ca-ES" })
            {
                DSIdiomes.IdiomesRow row = ds.Idiomes.NewIdiomesRow();
                row.Codi = codi;
                // NativeName gives each language's name in that language itself.
                row.Nom = CultureInfo.GetCultureInfo(codi).NativeName;
                ds.Idiomes.AddIdiomesRow(row);
            }
            // The rows are marked unchanged, so the returned data set holds no pending inserts.
            ds.AcceptChanges();
            return ds;
        }

        #endregion
    }
}
