/*
 * Business layer for colour records: it keeps its own DSColors and colour adapter, loads colours
 * by id, name, supplier or colour group, creates new rows and saves them. The fill methods clear
 * only the Colors table and set _loaded; _filaColor changes only when exactly one row matches. The
 * get methods return a fresh DSColors. Save refuses to write while any deleted colour still has
 * dependent records in the database.
 */
using System;
using System.Data;
using System.ComponentModel;
using Sys.CoreGestor.DAL.Colors;
using Sys.CoreGestor.DAL.Colors.DSColorsTableAdapters;

namespace Sys.CoreGestor.BLL.Colors
{
    [System.ComponentModel.DataObject]
    public class color : CoreObject, IDisposable
    {
        private DSColors _dsColors = new DSColors();
        private ColorsTableAdapter _taColors = new ColorsTableAdapter();
        private DSColors.ColorsRow _filaColor = null;

        private bool disposed = false;

        #region Constructors

        public color()
            : base()
        { }

        public color(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        /// <summary>
        /// Metode que inicialitza els objectes TableAdapter amb la ConnectionString que s'indica.
        /// </summary>
        /// <param name="pConnectionString">Cadena de coneccio</param>
        public override void initializeConnections(string pConnectionString)
        {
            // An invalid string is ignored without error and the adapter keeps its current
            // connection.
            if (Sys.CoreControls.CoreSettings.IsValidConnectionString(pConnectionString)) _taColors.Connection.ConnectionString = pConnectionString;
        }

        public override Boolean Save()
        {
            return Save(_dsColors);
        }

        /// <summary>
        /// On the first deleted row that has dependencies, that row's deletion is undone and the
        /// method returns false with nothing written. Exceptions go to putError, and the method
        /// then returns false.
        /// </summary>
        public Boolean Save(DSColors ds)
        {
            Boolean res = false;

            try
            {
                if (ds.Colors.GetChanges() != null)
                {
                    // --- Busca errors d'integritat referencial ---
                    foreach (DSColors.ColorsRow row in ds.Colors)
                    {
                        if (row.RowState == System.Data.DataRowState.Deleted)
                        {
                            // Deleted rows only expose their Original values, so the id is read
                            // from that version.
                            Int32 id_Color = Int32.Parse(row["Id_Color", System.Data.DataRowVersion.Original].ToString());
                            if (HaveDependencies(id_Color))
                            {
                                row.RejectChanges();
                                return res;
                            }
                        }
                    }

                    if (ds.Colors.GetChanges() != null) _taColors.Update(ds.Colors);
                }

                res = true;
            }
            catch (Exception e)
            {
                putError(e, "Color.cs", "Save");
            }

            return res;
        }

        /// <summary>
        /// Metode que neteja el DataSet perque no mostri dades innecessaries i que a mes permeti refrescar-les.
        /// A mes buida tots els camps presents en el DataSet de la BLL
        /// </summary>
        public override Boolean ClearDataSet()
        {
            // Returns false only when there is no DataSet.
            Boolean res = false;

            if (_dsColors == null)
                res = false;
            else
            {
                _filaColor = null;
                _dsColors.Clear();
                res = true;
            }

            return res;
        }

        /// <summary>
        /// Creates a colour with an empty name and makes it the current one.
        /// </summary>
        public override bool CreateNewMainObject()
        {
            bool res = CreateNewMainObject(_dsColors, String.Empty);
            // The new row is appended, so it is the last row of the table.
            if (res) _filaColor = _dsColors.Colors[_dsColors.Colors.Count - 1];

            return res;
        }

        public bool CreateNewMainObject(string nom)
        {
            Boolean res = CreateNewMainObject(_dsColors, nom);
            if (res) _filaColor = _dsColors.Colors[_dsColors.Colors.Count - 1];

            return res;
        }

        /// <summary>
        /// Exceptions are caught and sent to putError, and the method returns false; the row is
        /// only added to ds and is written on a later Save.
        /// </summary>
        public Boolean CreateNewMainObject(DSColors ds, string nom)
        {
            Boolean fgRet = false;

            try
            {
                DSColors.ColorsRow row = ds.Colors.NewColorsRow();

                row.Nom = nom;               
                
                ds.Colors.AddColorsRow(row);

                fgRet = true;
            }
            catch (Exception e)
            {
                putError(e, "Color.cs", "CreateNewMainObject");
            }

            return fgRet;
        }

        /// <summary>
        /// The new modifier hides the base DataSet property with this typed one, while MainDataSet
        /// hands the base the same object.
        /// </summary>
        public new DSColors DataSet
        {
            get
            {
                return _dsColors;
            }
        }

        protected override System.Data.DataSet MainDataSet
        {
            get { return _dsColors; }
        }

        public DSColors.ColorsRow FilaColor
        {
            get
            {
                return _filaColor;
            }
        }

        #endregion

        #region SubObjectes

        /// <summary>
        /// Same count rule as in Client: a null result means no dependencies, and otherwise the
        /// parsed count must be above 0.
        /// </summary>
        protected Boolean HaveDependencies(Int32 IdColor)
        {
            Object oColorCount = _taColors.getCountsOfChilds(IdColor);
            if (oColorCount == null)
                return false;
            else
                return Int32.Parse(oColorCount.ToString()) > 0;
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            // Dispose of the managed and unmanaged resources
            Dispose(true);

            System.GC.Collect();
        }

        // Our method for performing the actual cleanup
        protected virtual void Dispose(bool disposing)
        {
            // There is no disposed check here, so each call disposes again and sets _loaded to
            // false.
            if (disposing)
            {
                // Dispos Managed Resources
                if (_dsColors != null) _dsColors.Dispose();
                if (_taColors != null) _taColors.Dispose();

                _loaded = false;
            }
        }

        #endregion

        #region FillData

        /// <summary>
        /// Returns a new table from the adapter and leaves the instance DataSet unchanged.
        /// </summary>
        public DSColors.ColorsDataTable getAllColors()
        {
            return _taColors.GetData();
        }

        /// <summary>
        /// _loaded and _filaColor are set only on exactly one match; otherwise this method leaves
        /// them as they were.
        /// </summary>
        public void fillColor(Int32 IdColor)
        {
            _dsColors.Colors.Clear();
            _taColors.FillByColor(_dsColors.Colors, IdColor);

            if (_dsColors.Colors.Count == 1)
            {
                _loaded = true;
                _filaColor = _dsColors.Colors[0];
            }
        }

        /// <summary>
        /// Sets _loaded only when at least one colour came back; an empty result leaves it
        /// unchanged.
        /// </summary>
        public void fillAllColor()
        {
            _dsColors.Colors.Clear();
            _taColors.Fill(_dsColors.Colors);

            if (_dsColors.Colors.Count > 0)
            {
                _loaded = true;
            }
        }

        public void fillColor(String nomColor)
        {
            _dsColors.Colors.Clear();
            _taColors.FillByNom(_dsColors.Colors, nomColor);

            if (_dsColors.Colors.Count == 1)
            {
                _loaded = true;
                _filaColor = _dsColors.Colors[0];
            }
        }

        /// <summary>
        /// Unlike fillColor, this sets _loaded in both cases, so an empty result makes it false.
        /// </summary>
        public void fillColorByProveidor(Int64 idProveidor)
        {
            _dsColors.Colors.Clear();
            _taColors.FillByProveidor(_dsColors.Colors, idProveidor);

            _loaded = _dsColors.Colors.Count > 0;
        }

        public void fillColorByGrupColor(Int32 idGrupColor)
        {
            _dsColors.Colors.Clear();
            _taColors.FillByGrupColor(_dsColors.Colors, idGrupColor);

            _loaded = _dsColors.Colors.Count > 0;
        }

        /// <summary>
        /// Each get method fills a new DSColors, so the current row and _loaded are not affected.
        /// </summary>
        public DSColors getColor(Int32 IdColor)
        {
            DSColors dsColors = new DSColors();
            _taColors.FillByColor(dsColors.Colors, IdColor);

            return dsColors;
        }

        public DSColors getColor(String nomColor)
        {
            DSColors dsColors = new DSColors();
            _taColors.FillByNom(dsColors.Colors, nomColor);

            return dsColors;
        }

        public DSColors getColorByProveidor(Int64 idProveidor)
        {
            DSColors dsColors = new DSColors();
            _taColors.FillByProveidor(dsColors.Colors, idProveidor);

            return dsColors;
        }

        public DSColors getColorByGrupColor(Int32 idGrupColor)
        {
            DSColors dsColors = new DSColors();
            _taColors.FillByGrupColor(dsColors.Colors, idGrupColor);

            return dsColors;
        }

        #endregion
    }
}
