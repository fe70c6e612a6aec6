using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Telerik.Windows.Controls;
using Sys.CoreGestor.BLL.Series;
using Sys.CoreGestor.BLL.GrupColors;
using Sys.CoreGestor.DAL.FamiliesArticles;
using TelleZo.Resources.idiomas;
using TelleZo.Validators;

namespace TelleZo.Editors.Articles
{
    /// <summary>
    /// Editor para los colores de las series
    /// </summary>
    public partial class ArticlesProveidorsSeriesColors : Window
    {
        #region campos

        private bool _formResult = false;
        private bool _modifing = false;
        private bool _canRejectChanges = false;

        private GrupColors _gestorGrupColors = new GrupColors();
        private DSFamiliesArticles.ArticlesFinalsRow _editingRow = null;

        #endregion

        #region propiedades

        /// <summary>
        /// Getter de la propiedad de resultado del dialogo
        /// </summary>
        public bool FormResult
        {
            get
            {
                return this._formResult;
            }
        }


        #endregion

        #region constructors

        /// <summary>
        /// The colour row is edited in place through bindings with no BeginEdit, so cancel undoes
        /// it with RejectChanges.
        /// </summary>
        public ArticlesProveidorsSeriesColors(DSFamiliesArticles.ArticlesFinalsRow _editingRow, bool modifing)
        {
            InitializeComponent();

            //guardamos la fila en edición
            this._editingRow = _editingRow;

            this._modifing = modifing;

            if (_modifing)
            {
                // A row already Modified or Added before opening keeps its earlier changes, because
                // rollback here would discard them as well.
                _canRejectChanges = (this._editingRow.RowState == System.Data.DataRowState.Unchanged);

                //controles
                searchingControlColor.IsEnabled = false;
            }

            InicialitzarSearching();

            //inicializamos los demás objetos y controles que dependen de la conexión
            InitGestorsAndControls();
        }

        #endregion

        #region metodos

        /// <summary>
        /// Inicialitza el searching del color
        /// </summary>
        private void InicialitzarSearching()
        {
            searchingControlColor.Owner = this;
        }

        /// <summary>
        /// Inicializa los demás objetos y controles que dependen de la conexión a la base de datos
        /// </summary>
        private void InitGestorsAndControls()
        {
 
            //la fila en edicion es el contexto de todos en componentes del form
            TxtReferencia.DataContext = (Object)this._editingRow;
            TxtPrecioCoste.DataContext = (Object)this._editingRow;
            ChkDefault.DataContext = (Object)this._editingRow;

            //cargamos todos los grupos de colores
            //para tener disponibilidad total de colores
            this._gestorGrupColors.fillAllGrupColors();

            //propiedades para el control de seleccion de colores
            this.searchingControlColor.Owner = this;
            this.searchingControlColor.RowBinding = this._editingRow;
            this.searchingControlColor.BrowseDataSet = this._gestorGrupColors.DataSet;
            this.searchingControlColor.ReBinding();

        }

        /// <summary>
        /// comprueba la validez de toda la fila en edicion
        /// </summary>
        /// <returns></returns>
        private bool IsValidForm()
        {
            bool retval = true;

            // Only the colour group is required; reference and cost price are not checked.
            retval = (MimezoValidatorNotNull.IsValid(this._editingRow.Id_GrupColors));

            return retval;
        }

        #endregion

        #region events

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {
            if (this.IsValidForm())
            {                 
                this._formResult = true;
                this.Close();
            }
            else
            {
                MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_ArticlesProveidorsSeriesColors_1, TelleZo.Resources.idiomas.idiomas.mb_error_de_validacion, MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {
            //cancelamos solo si estamos modificando y la fila no esta modificada
            if (_modifing && _canRejectChanges)
                this._editingRow.RejectChanges();

            this._formResult = false;
            this.Close();     
        }

        #endregion

        #region Implementación de IDisposable

        private bool disposed = false;

        public void Dispose()
        {
            Dispose(true);
            GC.Collect();
        }

        /// <summary>
        /// Releases the colour group manager and unhooks the handlers; repeat calls do nothing
        /// because of the disposed flag.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (this._gestorGrupColors != null)
                        this._gestorGrupColors.Dispose();

                    if (this._editingRow != null)
                        this._editingRow = null;

                    this.BtAcceptar.Click -= new RoutedEventHandler(BtAcceptar_Click);
                    this.BtCancelar.Click -= new RoutedEventHandler(BtCancelar_Click);
                    this.MouseLeftButtonDown -= new MouseButtonEventHandler(Window_MouseLeftButtonDown);
                }
            }
            disposed = true;
        }

        #endregion

    }
}
