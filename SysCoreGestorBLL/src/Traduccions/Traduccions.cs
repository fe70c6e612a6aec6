/*
 * Manages translated texts stored in a Traduccions table, where each row is keyed by element id,
 * language, table name and field name, alongside the source rows from the Articles, Series, Colors
 * and company configuration tables. Each fill or get method takes a table name and maps it to a
 * fixed field: "DescripcioPressupost" for Articles and Series, "Descripcio" for Colors, and the
 * caller's field for Empresa. It then loads rows through the matching table adapter. The fill
 * methods load into the shared _dsTraduccions and update the Fila* cursor rows and _loaded, while
 * the get methods return a fresh DataSet and leave that state alone. New rows are added in memory
 * by CreateNewMainObject and written back by Save.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.ComponentModel;
using System.Linq;
using System.Resources;

using Sys.CoreControls;
using Sys.CoreGestor.BLL.Security;
using Sys.CoreGestor.DAL.Traduccions;
using DSTraduccionsTableAdapters = Sys.CoreGestor.DAL.Traduccions.DSTraduccionsTableAdapters;
using Sys.CoreGestor.Resources;

namespace Sys.CoreGestor.BLL.Traduccions
{
    /// <summary>
    /// Marks the class as a data component for data source designers such as ObjectDataSource.
    /// </summary>
    [System.ComponentModel.DataObjectAttribute()]
    public class Traduccions : CoreObject, IDisposable
    {
        /// <summary>
        /// The shared DataSet that every fill method loads into and that the parameterless Save
        /// writes back. It is also exposed through the DataSet property.
        /// </summary>
        protected DSTraduccions _dsTraduccions = new DSTraduccions();
        protected DSTraduccionsTableAdapters.TraduccionsTableAdapter _taTraduccions = new DSTraduccionsTableAdapters.TraduccionsTableAdapter();
        protected DSTraduccionsTableAdapters.ArticlesTableAdapter _taArticles = new DSTraduccionsTableAdapters.ArticlesTableAdapter();
        protected DSTraduccionsTableAdapters.SeriesTableAdapter _taSeries = new DSTraduccionsTableAdapters.SeriesTableAdapter();
        protected DSTraduccionsTableAdapters.ColorsTableAdapter _taColors = new DSTraduccionsTableAdapters.ColorsTableAdapter();
        protected DSTraduccionsTableAdapters.EmpresesConfTableAdapter _taEmpresa = new DSTraduccionsTableAdapters.EmpresesConfTableAdapter();
        /// <summary>
        /// The cursor rows are set by fillByParameters only when exactly one row matches, and
        /// ClearDataSet resets them to null.
        /// </summary>
        protected DSTraduccions.TraduccionsRow _filaTraduccio = null;
        protected DSTraduccions.ArticlesRow _filaArticle = null;
        protected DSTraduccions.SeriesRow _filaSerie = null;
        protected DSTraduccions.ColorsRow _filaColor = null;
        protected DSTraduccions.EmpresesConfRow _filaEmpresa = null;
        /// <summary>
        /// Guards Dispose(bool) so the DataSet and adapters are released only once.
        /// </summary>
        private bool disposed = false;
        
        //Constructor 
        public Traduccions() { }
        public Traduccions(string Conn) : base(Conn) { }
        
        //Inicialitzar connexions TableAdapters
        public override void initializeConnections(string pConnectionString)
        {            
            // An invalid string leaves every adapter on its existing connection.
            if (CoreSettings.IsValidConnectionString(pConnectionString))
            {
                _taTraduccions.Connection.ConnectionString = pConnectionString;
                _taArticles.Connection.ConnectionString = pConnectionString;
                _taSeries.Connection.ConnectionString = pConnectionString;
                _taColors.Connection.ConnectionString = pConnectionString;
                // The company adapter takes the administration connection string from
                // CoreSettings, not the parameter, so company rows come from a different
                // connection than translations.
                _taEmpresa.Connection.ConnectionString = CoreSettings.instance().AdministrationConnectionString;
            }
        }

        //Crear nou element de traducció
        public override bool CreateNewMainObject()
        {
            // The parameterless override adds no row and reports failure; translations are created
            // through the overload that takes the keys.
            return false;
        }

        public bool CreateNewMainObject(long id_Element, string idioma, string taula, string camp, string traduccio)
        {
            bool loadOK = false;
            try
            {
                // Constraint checking is turned off before the row is added so the DataSet does
                // not validate it against the rows currently loaded. It is left off afterwards.
                _dsTraduccions.EnforceConstraints = false;

                DSTraduccions.TraduccionsRow objFila = _dsTraduccions.Traduccions.NewTraduccionsRow();
                // A fresh Guid is the key, so calling this twice with the same element, language,
                // table and field adds two rows; nothing checks for an existing translation.
                objFila.Id_Traduccio = System.Guid.NewGuid();
                objFila.Id_Element = id_Element;
                objFila.Idioma = idioma;
                objFila.Taula = taula;
                objFila.Camp = camp;
                objFila.Traduccio = traduccio;
                // The row exists only in memory, in the Added state, until Save pushes it through
                // the translations adapter.
                _dsTraduccions.Traduccions.AddTraduccionsRow(objFila);

                loadOK = true;
            }
            catch (Exception ex)
            {
                // Exceptions are recorded through putError instead of propagating, and the method
                // returns false.
                this.putError(ex, "Traduccions.cs", "CreateNewMainObject");
            }
            return loadOK;
        }

        //Cercar traduccio donada per paràmetres
        public bool SearchTraduccio(long id_Element, string idioma, string taula, string camp, string traduccio)
        {
            bool loadOK = false;
            // The lookup fills a local DataSet, so the shared _dsTraduccions and its cursors other
            // than _filaTraduccio are not touched.
            DSTraduccions ds = new DSTraduccions();

            try
            {
                _taTraduccions.FillByParameters(ds.Traduccions, id_Element, idioma, taula, camp);

                // Only a single match counts. With zero or several matches the method returns
                // false and _filaTraduccio keeps whatever it held before.
                if (ds.Traduccions.Count == 1)
                {
                    loadOK = true;
                    // The new text is set on the row but not written to the database. Because the
                    // row belongs to the local DataSet, the parameterless Save does not include
                    // it.
                    ds.Traduccions[0].Traduccio = traduccio;
                    _filaTraduccio = ds.Traduccions[0];
                }

            }
            catch (Exception ex)
            {
                this.putError(ex, "Traduccions.cs", "SearchTraduccio");
            }
            ds.Dispose();
            return loadOK;
        }

        public override bool Save()
        {
            // Writes back only the shared DataSet filled or extended by this instance's other
            // methods.
            return Save(_dsTraduccions);
        }

        public bool Save(DSTraduccions ds)
        {
            bool saveOK = false;
            try
            {
                // GetChanges returns null when no row is added, modified or deleted, so the
                // database call is skipped and the method still reports success.
                if (ds.Traduccions.GetChanges() != null)
                    _taTraduccions.Update(ds.Traduccions);

                saveOK = true;

            }
            catch (Exception ex)
            {
                this.putError(ex, "Traduccions.cs", "Save");
            }
            return saveOK;
        }

        public override bool ClearDataSet()
        {
            // Returns false only when the shared DataSet is null; otherwise the cursors and all
            // table rows are cleared.
            if (_dsTraduccions == null)
                return false;
            else
            {
                _filaTraduccio = null;
                _filaArticle = null;
                _filaColor = null;
                _filaSerie = null;
                _filaEmpresa = null;
                // Clear removes the rows from every table but keeps the schema, so the same
                // DataSet can be filled again.
                _dsTraduccions.Clear();
                return true;
            }
        }
        
        public override DataSet DataSet
        {
            get { return _dsTraduccions; }
        }
        
        public DSTraduccions.TraduccionsRow FilaTraduccio
        {
            get { return _filaTraduccio; }
        }
                
        public DSTraduccions.ArticlesRow FilaArticle
        {
            get { return _filaArticle; }
        }
       
        public DSTraduccions.SeriesRow FilaSerie
        {
            get { return _filaSerie; }
        }

        public DSTraduccions.ColorsRow FilaColor
        {
            get { return _filaColor; }
        }

        public DSTraduccions.EmpresesConfRow FilaEmpresa
        {
            get { return _filaEmpresa; }
        }
        
        public void fillByParameters(long id, string idioma, string taula, string camp)
        {
            // Clears the cursors and sets _loaded to false, so a failed or partial load never
            // leaves stale state marked as loaded.
            ClearDataSet();
            _loaded = false;

            // Table names are compared exactly and case-sensitively. Any other value loads nothing
            // and leaves _loaded false.
            if (taula == "Articles")
            {
                _taArticles.FillByArticle(_dsTraduccions.Articles, id);
                if (_dsTraduccions.Articles.Count == 1)
                    _filaArticle = _dsTraduccions.Articles[0];
                // The camp argument is ignored for Articles, Series and Colors because each of
                // these tables has one fixed translated field.
                _taTraduccions.FillByParameters(_dsTraduccions.Traduccions, id, idioma, "Articles", "DescripcioPressupost");
            }
            else if (taula == "Series")
            {
                // Constraint checking is switched off before Series rows are loaded and is not
                // switched back on in this class.
                _dsTraduccions.EnforceConstraints = false;
                // The long id is narrowed to int, so ids outside the int range wrap in an
                // unchecked context; for example, 4294967297 becomes 1.
                _taSeries.FillBySerie(_dsTraduccions.Series, (int)id);
                if (_dsTraduccions.Series.Count == 1)
                    _filaSerie = _dsTraduccions.Series[0];
                _taTraduccions.FillByParameters(_dsTraduccions.Traduccions, id, idioma, "Series", "DescripcioPressupost");
            }
            else if (taula == "Colors")
            {
                _taColors.FillByColor(_dsTraduccions.Colors, (int)id);
                if (_dsTraduccions.Colors.Count == 1)
                    _filaColor = _dsTraduccions.Colors[0];
                _taTraduccions.FillByParameters(_dsTraduccions.Traduccions, id, idioma, "Colors", "Descripcio");
            }
            else if (taula == "Empresa")
            {
                // For Empresa the company row is chosen from the current user session's company,
                // not from id. The id still keys the translation lookup below.
                _taEmpresa.FillByEmpresa(_dsTraduccions.EmpresesConf, UserSession.instance().CurrentUserGestor.FilaEmpresaConf.Id_Empresa);
                if (_dsTraduccions.EmpresesConf.Count == 1)
                    _filaEmpresa = _dsTraduccions.EmpresesConf[0];
                _taTraduccions.FillByParameters(_dsTraduccions.Traduccions, id, idioma, "Empresa", camp);
            }

            // Loaded only when exactly one translation matches. With none or several,
            // _filaTraduccio stays null from ClearDataSet.
            if (_dsTraduccions.Traduccions.Count == 1)
            {
                _loaded = true;
                _filaTraduccio = _dsTraduccions.Traduccions[0];
            }
        }
        
        public DSTraduccions getByParameters(long id, string idioma, string taula, string camp)
        {
            // Returns a new DataSet, so _dsTraduccions, the cursors and _loaded are untouched. An
            // unknown table name yields an empty DataSet.
            DSTraduccions objResultDS = new DSTraduccions();

            if (taula == "Articles")
                _taTraduccions.FillByParameters(objResultDS.Traduccions, id, idioma, "Articles", "DescripcioPressupost");
            else if (taula == "Series")
                _taTraduccions.FillByParameters(objResultDS.Traduccions, id, idioma, "Series", "DescripcioPressupost");
            else if (taula == "Colors")
                _taTraduccions.FillByParameters(objResultDS.Traduccions, id, idioma, "Colors", "Descripcio");
            else if (taula == "Empresa")
                _taTraduccions.FillByParameters(objResultDS.Traduccions, id, idioma, "Empresa", camp);

            return objResultDS;
        }

        /// <summary>
        /// Loads every translation of one language for a table and field, together with all source
        /// rows of that table, so the caller has both sides to pair up.
        /// </summary>
        public void fillByIdiomaTaulaCamp(string idioma, string taula, string camp)
        {
            // The cached Fila* rows are reset together with the DataSet.
            ClearDataSet();

            if (taula == "Articles")
            {
                _taTraduccions.FillByIdiomaTaulaCamp(_dsTraduccions.Traduccions, idioma, "Articles", "DescripcioPressupost");
                _taArticles.FillArticles(_dsTraduccions.Articles);
            }
            else if (taula == "Series")
            {
                _taTraduccions.FillByIdiomaTaulaCamp(_dsTraduccions.Traduccions, idioma, "Series", "DescripcioPressupost");
                _dsTraduccions.EnforceConstraints = false;
                _taSeries.FillSeries(_dsTraduccions.Series);
            }
            else if (taula == "Colors")
            {
                _taTraduccions.FillByIdiomaTaulaCamp(_dsTraduccions.Traduccions, idioma, "Colors", "Descripcio");
                _taColors.FillColors(_dsTraduccions.Colors);
            }
            else if (taula == "Empresa")
            {
                _taTraduccions.FillByIdiomaTaulaCamp(_dsTraduccions.Traduccions, idioma, "Empresa", camp);
                _taEmpresa.FillByEmpresa(_dsTraduccions.EmpresesConf, UserSession.instance().CurrentUserGestor.FilaEmpresaConf.Id_Empresa);
            }
            
            // Loaded means at least one translation was found. Unlike fillByParameters, no
            // single-row cursor is set, because many rows are expected.
            this._loaded = _dsTraduccions.Traduccions.Count > 0;
            _filaTraduccio = null;
        }
        
        public DSTraduccions getByIdiomaTaulaCamp(string idioma, string taula, string camp)
        {
            DSTraduccions objResultDS = new DSTraduccions();

            if (taula == "Articles")
                _taTraduccions.FillByIdiomaTaulaCamp(objResultDS.Traduccions, idioma, "Articles", "DescripcioPressupost");
            else if (taula == "Series")
                _taTraduccions.FillByIdiomaTaulaCamp(objResultDS.Traduccions, idioma, "Series", "DescripcioPressupost");
            else if (taula == "Colors")
                _taTraduccions.FillByIdiomaTaulaCamp(objResultDS.Traduccions, idioma, "Colors", "Descripcio");
            else if (taula == "Empresa")
                _taTraduccions.FillByIdiomaTaulaCamp(objResultDS.Traduccions, idioma, "Empresa", camp);

            return objResultDS;
        }

        public void fillByTaulaCamp(long id, string taula, string camp)
        {
            // Uses Clear directly instead of ClearDataSet, so FilaArticle, FilaSerie, FilaColor
            // and FilaEmpresa keep their previous rows; only _filaTraduccio is reset below.
            _dsTraduccions.Clear();

            // Loads one element's translations in every language for the mapped field; no source
            // rows are loaded.
            if (taula == "Articles")
                _taTraduccions.FillByIdTaulaCamp(_dsTraduccions.Traduccions, id, "Articles", "DescripcioPressupost");
            else if (taula == "Series")
                _taTraduccions.FillByIdTaulaCamp(_dsTraduccions.Traduccions, id, "Series", "DescripcioPressupost");
            else if (taula == "Colors")
                _taTraduccions.FillByIdTaulaCamp(_dsTraduccions.Traduccions, id, "Colors", "Descripcio");
            else if (taula == "Empresa")
                _taTraduccions.FillByIdTaulaCamp(_dsTraduccions.Traduccions, id, "Empresa", camp);

            // Same rule as fillByIdiomaTaulaCamp: any match counts as loaded.
            this._loaded = _dsTraduccions.Traduccions.Count > 0;
            _filaTraduccio = null;
        }

        /// <summary>
        /// The overload without a language returns one element's translations in all languages, in
        /// a new DataSet that leaves the shared state alone.
        /// </summary>
        public DSTraduccions getByParameters(long id, string taula, string camp)
        {
            DSTraduccions objResultDS = new DSTraduccions();

            if (taula == "Articles")
                _taTraduccions.FillByIdTaulaCamp(objResultDS.Traduccions, id, "Articles", "DescripcioPressupost");
            else if (taula == "Series")
                _taTraduccions.FillByIdTaulaCamp(objResultDS.Traduccions, id, "Series", "DescripcioPressupost");
            else if (taula == "Colors")
                _taTraduccions.FillByIdTaulaCamp(objResultDS.Traduccions, id, "Colors", "Descripcio");
            else if (taula == "Empresa")
                _taTraduccions.FillByIdTaulaCamp(objResultDS.Traduccions, id, "Empresa", camp);

            return objResultDS;
        }

        #region Listas
        /// <summary>
        /// Returns the translatable tables as localized resource labels, in a fixed order:
        /// articles, series, colours, company texts.
        /// </summary>
        public static BindingList<string> getListTaules()
        {
            BindingList<string> blListStates = new BindingList<string>();

            blListStates.Add(Idiomas.Traducciones_Articulos);
            blListStates.Add(Idiomas.Traducciones_Series);
            blListStates.Add(Idiomas.Traducciones_Colores);
            blListStates.Add(Idiomas.Traducciones_TextosEmpresa);

            return blListStates;
        }

        public static BindingList<string> getListCamps(string taula)
        {
            BindingList<string> blListEstConta = new BindingList<string>();

            // The comparison is against the localized labels from getListTaules. The fill and get
            // methods instead expect raw table names such as "Articles", so a label must be mapped
            // before it is passed to them.
            if (taula == Idiomas.Traducciones_Articulos)
                blListEstConta.Add(Idiomas.Traducciones_DescripcionPresupuesto);
            else if (taula == Idiomas.Traducciones_Series)
                blListEstConta.Add(Idiomas.Traducciones_DescripcionPresupuesto);
            else if (taula == Idiomas.Traducciones_Colores)
                blListEstConta.Add(Idiomas.Traducciones_Descripcion);
            else if (taula == Idiomas.Traducciones_TextosEmpresa)
            {
                // The company texts offer five fields, while each of the other tables offers one.
                // An unknown label returns an empty list.
                blListEstConta.Add(Idiomas.Traducciones_TextoDocumentos);
                blListEstConta.Add(Idiomas.Traducciones_TextoPresupuesto);
                blListEstConta.Add(Idiomas.Traducciones_TextoPedido);
                blListEstConta.Add(Idiomas.Traducciones_TextoAlbaran);
                blListEstConta.Add(Idiomas.Traducciones_TextoFactura);
            }
            return blListEstConta;
        }
        
        public static List<CultureInfo> getListIdiomes()
        {
            List<CultureInfo> entityList = new List<CultureInfo>();

            // SpecificCultures excludes neutral and invariant cultures. Sorting by DisplayName
            // makes the order depend on the current UI language.
            entityList = (from ci in CultureInfo.GetCultures(CultureTypes.SpecificCultures)
                          select ci).Cast<CultureInfo>().OrderBy(objCultureInfo => objCultureInfo.DisplayName).ToList();
            return entityList;
        }
        #endregion Listas

        //forcem l'alliberament d'objectes no administrats.
        #region Miembros de IDisposable

        public void Dispose()
        {
            // After the managed resources are released, a full garbage collection is forced.
            Dispose(true);
            System.GC.Collect();
        }

        // alliberem totes les variables.
        protected virtual void Dispose(bool disposing)
        {
            // A repeated call does nothing once the instance is marked disposed.
            if (!this.disposed)
            {
                // With disposing false, no DataSet or adapter is released; only the flag is set.
                if (disposing)
                {
                    if (_dsTraduccions != null)
                        _dsTraduccions.Dispose(); 
                    if (_taTraduccions != null)
                        _taTraduccions.Dispose();
                    if (_taArticles != null)
                        _taArticles.Dispose();
                    if (_taSeries != null)
                        _taSeries.Dispose();
                    if (_taColors != null)
                        _taColors.Dispose();
                    if (_taEmpresa != null)
                        _taEmpresa.Dispose();
                }
            }
            // The flag is set on every call, so later calls skip the release block.
            this.disposed = true;
        }

        #endregion

    }
}
