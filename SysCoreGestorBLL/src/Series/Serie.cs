using System;
using System.Data;
using System.ComponentModel;

using Sys.CoreGestor.DAL.Series.DSSeriesTableAdapters;
using Sys.CoreGestor.DAL.Series;

using Sys.CoreControls;

namespace Sys.CoreGestor.BLL.Series
{
    /// <summary>
    /// Sys.CoreGestor.BLL.Series.Serie.Serie
    /// 
    /// Business Logic de la Serie
    /// </summary>
    [DataObjectAttribute(true)]
    public class Serie : CoreObject, IDisposable
    {
        #region Atributos privados de la Clase

        //DataSet de Tabels
        private DSSeries _dsSeries = new DSSeries();

        //DataAdapters
        private SeriesTableAdapter _taSeries = new SeriesTableAdapter();


        //ultima Serie
        private DSSeries.SeriesRow _filaSerie = null;

        private bool disposed = false;
        #endregion

        #region Constructors
        public Serie()
        {            
        }
        public Serie(string Conn)
            : base(Conn)
        {
        }
        #endregion
        #region Funciones Publicas de la Clase

        
        /// <summary>
        /// <remarks>
        /// initializeConnections
        /// 
        /// Inicializa las conexiones en base a la cadena de conexión
        /// </remarks>
        /// <params>
        /// string pConnectionString            //Cadena de conexión Lectura
        /// </params>
        /// </summary>
        public override void initializeConnections(String pConnectionString)
        {            
            if (CoreSettings.IsValidConnectionString(pConnectionString))
            {
                _taSeries.Connection.ConnectionString = pConnectionString;
            }
        }

        /// <summary>
        /// <remarks>
        /// Save
        /// 
        /// Salva los cambios del DataSet
        /// </remarks>
        /// </summary>
        public override bool Save()
        {
            return Save(_dsSeries);
        }

        /// <summary>
        /// <remarks>
        /// Save
        /// 
        /// Salva los cambios del DataSet
        /// </remarks>
        /// <params>
        /// DSSeries ds                    DataSet con los cambios
        /// </params>
        /// </summary>
        public bool Save(DSSeries ds)
        {
            bool ret = false;

            try
            {
                if (ds.Series.GetChanges() != null)
                {
                    //Solo si los cambios son "Deletes" hacemos el travaja previo                    
                    foreach (DSSeries.SeriesRow fila in ds.Series)
                    {
                        if (fila.RowState == DataRowState.Deleted)
                        {
                            //Preguntamos si tiene dependencias, en este caso no puede ser borrada, alertamos y le restauramos el estado de la fila 
                           int Id_Serie = int.Parse(fila["Id_Serie", DataRowVersion.Original].ToString());
                           if (HaveDependencies(Id_Serie))
                           {
                               fila.RejectChanges();
                           }
                        }
                    }

                    //si despues de todo quedan cambios las salvamos
                    if (ds.Series.GetChanges() != null)
                    {
                        _taSeries.Update(ds.Series);
                    }                    
                }
                ret = true;
            }
            catch(Exception ex)
            {
                putError(ex, "Serie.cs", "Save");
            }
            return ret;
        }

        /// <summary>
        /// <remarks>
        /// ClearDataSet
        /// 
        /// Re-Inicializa el DataSet
        /// </remarks>
        /// </summary>
        public override bool ClearDataSet()
        {            
            if (_dsSeries == null)
            {
                return false;
            }
            else
            {
                _filaSerie = null;
                _dsSeries.Clear();
                return true;
            }
        }

        /// <summary>
        /// <remarks>
        /// CreateNewMainObject
        /// 
        /// Inicializa la Serie Principal en el dataset de trabajo
        /// </remarks>
        /// </summary>
        public override bool CreateNewMainObject()
        {
            return CreateNewMainObject(string.Empty);
        }

        /// <summary>
        /// <remarks>
        /// CreateNewMainObject
        /// 
        /// Inicializa la Serie con Nombre en el dataset de trabajo
        /// </remarks>
        /// </summary>
        public bool CreateNewMainObject(string nom)
        {
            bool ret = CreateNewMainObject(_dsSeries, nom);
            if (ret)
            {
                _filaSerie = _dsSeries.Series[_dsSeries.Series.Count - 1];
            }
            return ret;
        }

        /// <summary>
        /// <remarks>
        /// CreateNewMainObject
        /// 
        /// Inicializa una Serie en un dataset que se pasa en la llamada
        /// </remarks>
        /// <params>
        /// DSSeries ds                    DataSet de la Series
        /// </params>
        /// </summary>
        public bool CreateNewMainObject(DSSeries ds, string nom)
        {
            bool ret = false;
            try
            {
                DSSeries.SeriesRow newrow = ds.Series.NewSeriesRow();
                newrow.Nom = nom;
                ds.Series.AddSeriesRow(newrow);
                ret = true;
            }
            catch(Exception ex)
            {
                putError(ex, "Serie.cs", "CreateNewMainObject");
            }
            return ret;
        }

        /// <summary>
        /// <remarks>
        /// DataSet
        /// 
        /// Retorna el Dataset de la Serie cargada
        /// </remarks>
        /// </summary>
        public new DSSeries DataSet
        {
            get
            {
                return _dsSeries;
            }
        }

        protected override DataSet MainDataSet
        {
            get { return _dsSeries; }
        }
        /// <summary>
        /// <remarks>
        /// FilaSerie
        /// 
        /// Retorna la fila de la Serie cargada
        /// </remarks>
        /// </summary>
        public DSSeries.SeriesRow FilaSerie
        {
            get
            {
                return _filaSerie;
            }
        }

        #endregion
        #region Funciones Privadas de la Clase


        /// <summary>
        /// <remarks>
        /// HaveDependencies
        /// 
        /// Comprueba si ls Serie tiene dependencias no se puede cambiar ni borrar
        /// </remarks>
        /// <params>
        /// int IdSerie                      //Id de la Serie por comprobación Dependencia
        /// </params>
        /// </summary>
        protected bool HaveDependencies(int IdSerie)
        {
            bool ret = false;
            object count = _taSeries.getCountsOfChilds(IdSerie);
            if (count != null)
            {
                ret = int.Parse(count.ToString()) > 0;
            }
            return ret;
        }

        #endregion

        #region Disposers
        public void Dispose()
        {
            Dispose(true);
            GC.Collect();
        }
        
        protected virtual void Dispose(bool disposing)
        {
            if ((!this.disposed))
            {
                if (disposing)
                {
                    if ((_dsSeries != null))
                    {
                        _dsSeries.Dispose();
                    }
                    if ((_taSeries != null))
                    {
                        _taSeries.Dispose();
                    }
                }
            }
            this.disposed = true;
        }
        #endregion
        #region "Metodos consulta Series"



        /// <summary>
        /// <remarks>
        /// getAllSeries
        /// 
        /// Retorna el dataTable de Series
        /// </remarks>
        /// </summary>
        public DSSeries.SeriesDataTable getAllSeries()
        {
            return _taSeries.GetData();
        }

        /// <summary>
        /// <remarks>
        /// fillAllSeries
        /// 
        /// Carga los datos de todas las series en el DataSet
        /// </remarks>
        /// </summary>
        public void fillAllSeries()
        {
            _dsSeries.Series.Clear();
            _taSeries.Fill(_dsSeries.Series);
            _loaded = _dsSeries.Series.Count > 0;
        }

        /// <summary>
        /// <remarks>
        /// fillSerie
        /// 
        /// Carga los datos de la serie en el DataSet
        /// </remarks>
        /// <params>
        /// int IdSerie                                    //Id de la Serie de la carga
        /// </params>
        /// </summary>
        public void fillSerie(int IdSerie)
        {
            _dsSeries.Series.Clear();
            _taSeries.FillBySerie(_dsSeries.Series, IdSerie);
            _loaded = _dsSeries.Series.Count == 1;
            if (_loaded)
            {
                _filaSerie = _dsSeries.Series[0];
            }
        }

        /// <summary>
        /// <remarks>
        /// fillSerie
        /// 
        /// Carga los datos de la serie en el DataSet mediante el nombre de la serie
        /// </remarks>
        /// <params>
        /// string nomSerie                            //nombre de la Serie a buscar
        /// </params>
        /// </summary>
        public void fillSerie(string nomSerie)
        {
            _dsSeries.Series.Clear();
            _taSeries.FillByNom(_dsSeries.Series, nomSerie);
            _loaded = _dsSeries.Series.Count == 1;
            if (_loaded)
            {
                _filaSerie = _dsSeries.Series[0];
            }
        }

        /// <summary>
        /// <remarks>
        /// getSerie
        /// 
        /// Retorna un dataset de la serie seleccionada, el dataset no afecta al dataset de trabajo. 
        /// </remarks>
        /// <params>
        /// int IdSerie                                    //Id de la Serie de la carga
        /// </params>
        /// </summary>
        public DSSeries getSerie(int IdSerie)
        {
            DSSeries dsTemp = new DSSeries();            
            _taSeries.FillBySerie(dsTemp.Series, IdSerie);            
            return dsTemp;
        }

        /// <summary>
        /// <remarks>
        /// getSerie
        /// 
        /// Retorna un dataset de la serie seleccionada, el dataset no afecta al dataset de trabajo, se efectua la consulta mediante el nombre de la serie.
        /// </remarks>
        /// <params>
        /// string nomSerie                            //nombre de la Serie a buscar
        /// </params>
        /// </summary>
         public DSSeries getSerie(string nomSerie)
        {
            DSSeries dsTemp = new DSSeries();
            _taSeries.FillByNom(dsTemp.Series, nomSerie);            
            return dsTemp;
        }
	 #endregion
    }
}
