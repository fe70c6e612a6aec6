/*
 * Edits one supplier-series row in place, in a WPF dialog, and keeps a drawable image model for
 * it. The constructor opens an edit on the row, binds the input controls to it, loads every series
 * into the selector and paints any model stored as XML in the row's Imatge column. The photo
 * buttons rebuild or drop that model and write its XML back into the row. Accept validates, fills
 * empty numbers with zero and commits the edit, while Cancel rolls it back only in the cases the
 * constructor allowed. The caller reads FormResult after the window closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Microsoft.Win32;
using Telerik.Windows.Controls;
using TelleZo.Desing;
using Sys.CoreGestor.BLL.Series;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.XMLClasses;
using System.Xml;
using TelleZo.Resources.idiomas;
using TelleZo.Validators;

namespace TelleZo.Editors.Articles
{
    /// <summary>
    /// Editor para las series de un proveedor
    /// </summary>
    public partial class ArticlesProveidorsSeries : Window
    {
        #region campos

        /// <summary>
        /// Becomes true only after a valid Accept, so a window closed any other way reports false.
        /// </summary>
        private bool _formResult = false;
        private bool _modifing = false;
        /// <summary>
        /// Set once in the constructor, and only when editing an existing row; Cancel reads it to
        /// decide whether CancelEdit may run.
        /// </summary>
        private bool _canRejectChanges = false;
        
        private Serie _gestorSeries = new Serie();
        private DSFamiliesArticles.ArticleProveidorSerieRow _editingRow = null;
        private System.Drawing.Image _imagenModelo = null;
        /// <summary>
        /// Series width and height from the caller, used as the model's outer dimensions when a
        /// photo is chosen.
        /// </summary>
        private decimal _ample = 0, _alt = 0;

        /// <summary>
        /// Current drawable model; null after the photo is removed, which makes XmlModel return
        /// null.
        /// </summary>
        private Modelo _model = new Modelo();
        private XmlNode _xmlModel;

        #endregion

        #region propiedades

        /// <summary>
        /// Getter de la propiedad de resultado del dialogo
        /// </summary>
        public bool FormResult
        {
            get
            {
                return _formResult;
            }
        }

        /// <summary>
        /// The setter replaces the model without repainting; PaintModel or the constructor's
        /// drawing must run for the canvas to change.
        /// </summary>
        public TelleZo.Desing.Modelo Model
        {
            get { return _model; }
            set { _model = value; }
        }

        /// <summary>
        /// Serializes the model on every read and keeps the result in _xmlModel, so each call
        /// reflects the model's current state rather than a cached copy.
        /// </summary>
        public XmlNode XmlModel
        {
            get
            {
                if (_model != null)
                { _xmlModel = XMLSerialization.SerializateClassToMemory(_model); }
                else
                { _xmlModel = null; }

                return _xmlModel;
            }
        }
        #endregion

        #region constructors

        /// <summary>
        /// visible controls the glass and discount fields, and TipusCalcul selects whether the
        /// minimum-to-invoice field appears and which unit its label names.
        /// </summary>
        public ArticlesProveidorsSeries(DSFamiliesArticles.ArticleProveidorSerieRow editingRow, bool modifing, bool visible,Article.TipoCalculo TipusCalcul, decimal Ample, decimal Alt)
        {
            InitializeComponent();

            // BeginEdit runs before any binding, so every change the controls make stays inside
            // this edit until EndEdit or CancelEdit.
            this._editingRow = editingRow;

            //inicialitzem la fila en edició
            editingRow.BeginEdit();

            this._modifing = modifing;
            this._ample = Ample;
            this._alt = Alt;

            if (_modifing)
            {
                // An existing row counts as rollback-safe unless it was already Modified, because
                // CancelEdit only undoes this dialog's edit and the earlier modifications must
                // survive Cancel.
                _canRejectChanges = (editingRow.RowState != System.Data.DataRowState.Modified);

                //controls
                searchingControlSerie.IsEnabled = false;
            }

            // Hiding the glass and discount controls does not clear their values; IsValidForm
            // still writes zero into them when they are empty.
            if (!visible)
            {
                LbVidreMax.Visibility = Visibility.Hidden;
                TxtVidreMax.Visibility = Visibility.Hidden;
                LbVidreMin.Visibility = Visibility.Hidden;
                TxtVidreMin.Visibility = Visibility.Hidden;

                LbDescompteAlt.Visibility = Visibility.Hidden;
                TxtDescompteAlt.Visibility = Visibility.Hidden;
                LbDescompteAmple.Visibility = Visibility.Hidden;
                TxtDescompteAmple.Visibility = Visibility.Hidden;
            }

            //Tipus de calcul diferent de m2 i mm, com a article compost, no s'ha d'inicialitzar
            if (TipusCalcul == Article.TipoCalculo.m2)
            {
                LbMinimAFacturar.Content = idiomas.minimo_a_facturar_en_m2;
                LbMinimAFacturar.Visibility = Visibility.Visible;
                TxtMinimAFacturar.Visibility = Visibility.Visible;
            }

            if (TipusCalcul == Article.TipoCalculo.mm)
            {
                LbMinimAFacturar.Content = idiomas.minimo_a_facturar_en_mm;
                LbMinimAFacturar.Visibility = Visibility.Visible;
                TxtMinimAFacturar.Visibility = Visibility.Visible;
            }

            // InitGestorsAndControls sets the selector's Owner again, so the selector is owned by
            // this window whichever of the two calls a later change keeps.
            InicialitzarSearching();

            InitGestorsAndControls();
        }

        #endregion

        #region metodos

        /// <summary>
        /// Inicialitza el control de series
        /// </summary>
        private void InicialitzarSearching()
        {
            searchingControlSerie.Owner = this;
        }

        /// <summary>
        /// Inicializa los demás objetos y controles que dependen de la conexión a la base de datos
        /// </summary>
        private void InitGestorsAndControls()
        {
            //la fila en edicion es el contexto de todos en componentes del form
            TxtAltoMax.DataContext = (Object)this._editingRow;
            TxtAltoMin.DataContext = (Object)this._editingRow;
            TxtAnchoMax.DataContext = (Object)this._editingRow;
            TxtAnchoMin.DataContext = (Object)this._editingRow;
            TxtDescompteAlt.DataContext = (Object)this._editingRow;
            TxtDescompteAmple.DataContext = (Object)this._editingRow;
            TxtVidreMax.DataContext = (Object)this._editingRow;
            TxtVidreMin.DataContext = (Object)this._editingRow;
            ChkDefault.DataContext = (Object)this._editingRow;
            TxtMinimAFacturar.DataContext = (Object)this._editingRow;

            //cargamos todas las series para tener disponibilidad total de series
            //del proveedor, y también para crear las nuevas
            this._gestorSeries.fillAllSeries();


            //propiedades para el control de seleccion de series
            this.searchingControlSerie.Owner = this;
            // RowBinding and BrowseDataSet must both be set before ReBinding, which takes them up;
            // fillAllSeries has to have run first so the data set holds the series.
            this.searchingControlSerie.RowBinding = _editingRow;
            this.searchingControlSerie.BrowseDataSet = this._gestorSeries.DataSet;
            this.searchingControlSerie.ReBinding();

            //imagen
            if (!_editingRow.IsImatgeNull())
            {
                // The Imatge column holds a serialized Modelo; this document is parsed, and the
                // object deserialized, so the saved drawing can be repainted.
                XmlDocument xdoc = new XmlDocument();
                xdoc.LoadXml(_editingRow.Imatge);
                Modelo mo = (Modelo)XMLSerialization.DeSerializateClassFromXml(typeof(Modelo), xdoc.DocumentElement);
                // The loaded model becomes the dialog's model, so XmlModel returns the stored image.
                _model = mo;

                // Both axes share one scale so the drawing keeps its proportions.
                double SCALAR_POSX = 1;
                double SCALAR_POSY = 1;

                // Dimensions del Rectangle (de la serie)
                double xAvui = mo.Dimensiones.X;
                double yAvui = mo.Dimensiones.Y;
                if (mo.ContainsTipo(TipoPoligono.Imagen))
                {
                    // Dimensions de la Image
                    xAvui = mo.DimensionesImagen.X;
                    yAvui = mo.DimensionesImagen.Y;
                }

                // The larger side is divided by the matching canvas side; e.g. a 400 wide by 800
                // tall image on a 200-high canvas gives 800 / 200 = 4 on both axes.
                if (yAvui > xAvui)
                    SCALAR_POSY = SCALAR_POSX = (yAvui / ImatgeSerie.Height);
                else
                    SCALAR_POSY = SCALAR_POSX = (xAvui / ImatgeSerie.Width);

                mo.ScalaX = SCALAR_POSX;
                mo.ScalaY = SCALAR_POSY;

                // ModelPainting draws into the ImatgeSerie canvas using the scales just set on the
                // model.
                TelleZo.Desing.ModelPainting mp = new ModelPainting(ref ImatgeSerie, mo);
                mp.PaintModel();
            }
            else
                SenseImatge();

        }

        /// <summary>
        /// comprueba la validez de toda la fila en edicion
        /// </summary>
        /// <returns></returns>
        private bool IsValidForm()
        {
            // Empty numeric controls are set to zero both in the row and in the control, even when
            // validation then fails, so the row never keeps a null in these columns.
            bool retval = true;

            //Evitar nulls en decimales, que a la base de dades posem 0
            if (TxtAnchoMin.Value == null)
            {
                _editingRow.AmpleMinim = 0;
                TxtAnchoMin.Value = 0;
            }
            if (TxtAnchoMax.Value == null)
            {
                _editingRow.AmpleMaxim = 0;
                TxtAnchoMax.Value = 0;
            }
            if (TxtAltoMin.Value == null)
            {
                _editingRow.AltMinim = 0;
                TxtAltoMin.Value = 0;
            }
            if (TxtAltoMax.Value == null)
            {
                _editingRow.AltMaxim = 0;
                TxtAltoMax.Value = 0;
            }
            if (TxtVidreMin.Value == null)
            {
                _editingRow.VidreMinim = 0;
                TxtVidreMin.Value = 0;
            }
            if (TxtVidreMax.Value == null)
            {
                _editingRow.VidreMaxim = 0;
                TxtVidreMax.Value = 0;
            }
            // This field is checked by its text, not a Value, so an empty string is what counts as
            // missing here.
            if (TxtMinimAFacturar.Text.Length == 0)
            {
                _editingRow.MinimAFacturar = 0;
                TxtMinimAFacturar.Text = "0";
            } 

            // A series must be chosen and every measure must pass the decimal validator; the &&
            // chain stops at the first failure.
            retval = !this._editingRow.IsId_SerieNull()
                        && MimezoValidatorDecimalValidator.IsValid(this._editingRow.AmpleMinim, true)
                        && MimezoValidatorDecimalValidator.IsValid(this._editingRow.AmpleMaxim, true)
                        && MimezoValidatorDecimalValidator.IsValid(this._editingRow.AltMinim, true)
                        && MimezoValidatorDecimalValidator.IsValid(this._editingRow.AltMaxim, true)
                        && MimezoValidatorDecimalValidator.IsValid(this._editingRow.VidreMinim, true)
                        && MimezoValidatorDecimalValidator.IsValid(this._editingRow.VidreMaxim, true)
                        && MimezoValidatorDecimalValidator.IsValid(this._editingRow.MinimAFacturar, true);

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
                // EndEdit commits only after validation; on failure the edit stays open and the
                // window stays up so the user can correct it.
                _editingRow.EndEdit();

                this._formResult = true;
                this.Close();
            }
            else
                MessageBox.Show(this, idiomas.mb_ArticlesProveidorsSeries_1);
        }

        /// <summary>
        /// When the row is new, or was already Modified, the edit is neither cancelled nor ended
        /// here, and the row keeps whatever the bindings wrote.
        /// </summary>
        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {
            //cancelamos solo si estamos modificando y la fila no esta en estado modificado
            if (_modifing && _canRejectChanges)
                _editingRow.CancelEdit();

            this._formResult = false;
            this.Close();
        }

        private void BtFoto_Click(object sender, RoutedEventArgs e)
        {
            // Only one .jpg or .png file can be chosen; if the dialog is dismissed nothing changes
            // and the row's Imatge is left alone.
            Microsoft.Win32.OpenFileDialog openFileDialog1 = new Microsoft.Win32.OpenFileDialog();

            openFileDialog1.Multiselect = false;
            openFileDialog1.DefaultExt = ".jpg";
            openFileDialog1.Filter = "Arxivos de imagen (*.jpg;*.png)|*.jpg;*.png";

            Nullable<bool> result = openFileDialog1.ShowDialog();

            if (result == true)
            {
                // The chosen file is resized with 500 by 500 passed as bounds, then re-encoded and
                // loaded as a System.Drawing image for the model's image polygon.
                ImageSource ims = ImageFunctions.CreateResizedImage(openFileDialog1.FileName, 500, 500);
                //pillem la nova imatge

                _imagenModelo = System.Drawing.Image.FromStream(ImageFunctions.GetEncodedImage(ims, openFileDialog1.FileName));
                // CreateModel replaces _model, so it must run before the dimensions below are set,
                // or they would be lost.
                CreateModel();

                // Overwrites the outer size CreateModel derived, always using the caller's series
                // size, even when that is zero.
                _model.Dimensiones.X = Convert.ToDouble(_ample);
                _model.Dimensiones.Y = Convert.ToDouble(_alt);

                // Replaces the image size CreateModel took from the System.Drawing image with the
                // resized WPF image's width and height, which PaintModel then uses for scaling.
                // After painting, the model's XML is stored into the row's Imatge column.
                _model.DimensionesImagen.X = ims.Width;
                _model.DimensionesImagen.Y = ims.Height;

                PaintModel();
            }

            //assignar la nova imatge
            if (result == true && XmlModel != null)
                _editingRow.Imatge = XmlModel.OuterXml;
        }

        private void BtEliminarFoto_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the model and the row's Imatge together keeps the row from keeping an image
            // the dialog no longer shows.
            _imagenModelo = null;
            _model = null;
            ImatgeSerie.Children.Clear();

            _editingRow.Imatge = null;

            SenseImatge();
        }


        /// <summary>
        /// Builds a new model holding one image polygon. Outer dimensions come from the series
        /// size, and any zero side falls back to the image's own size; e.g. width 0 with a
        /// 480-pixel image gives width 480.
        /// </summary>
        private void CreateModel()
        {
            _model = new TelleZo.Desing.Modelo();
            double width = Convert.ToDouble(_ample);
            double height = Convert.ToDouble(_alt);
            if (width == 0 )
            {
                if (_imagenModelo != null)
                    width = Convert.ToDouble(_imagenModelo.Width);
            }
            if (height == 0)
            {
                if (_imagenModelo != null)
                    height = Convert.ToDouble(_imagenModelo.Height);
            }
            _model.Dimensiones = new TelleZo.Desing.Size_3D(width, height, 0);

            // Image dimensions are recorded only when an image is loaded.
            if (_imagenModelo != null)
            {                            
                double SCALAR_POS = _imagenModelo.Height > _imagenModelo.Width ? (_imagenModelo.Height / ImatgeSerie.Height) : (_imagenModelo.Width / ImatgeSerie.Width);
                _model.DimensionesImagen = new TelleZo.Desing.Size_3D(_imagenModelo.Width, _imagenModelo.Height, 0);
            }

            // The polygon collection is registered on the model before the polygon is added, so
            // the later Add also lands in the model.
            TelleZo.Desing.RegisterPoligons RegistroPoligonosImagen = new TelleZo.Desing.RegisterPoligons(TelleZo.Desing.TipoPoligono.Imagen, new TelleZo.Desing.CollectionPoligonos());
            TelleZo.Desing.CollectionPoligonos ListaPoligonosImagen = RegistroPoligonosImagen.Poligonos;
            _model.RegisterPoligons.Add(RegistroPoligonosImagen);

            TelleZo.Desing.Poligono poc = new TelleZo.Desing.Poligono();
            poc.TipoPoligono = TelleZo.Desing.TipoPoligono.Imagen;
            poc.TipoPosicion = TelleZo.Desing.TipoPosition.Interior;
            poc.Imagen = _imagenModelo;
            poc.Transparency = false;
            // The collection is new and empty, so this first polygon is named img_0.
            poc.Name = ("img_" + ListaPoligonosImagen.Count.ToString());
            ListaPoligonosImagen.Add(poc);
        }

        /// <summary>
        /// Repaints the canvas from _model with the same uniform scaling the constructor uses, or
        /// shows the no-image text when there is no model.
        /// </summary>
        private void PaintModel()
        {
            if (_model != null)
            {
                // Valores de las dimensiones del serie a pintar (objeto Model y Article a pintar)
                double SCALAR_POSX = 1;
                double SCALAR_POSY = 1;

                // Dimensions del Rectangle (de la serie)
                double xAvui = _model.Dimensiones.X;
                double yAvui = _model.Dimensiones.Y;
                if (_model.ContainsTipo(TipoPoligono.Imagen))
                {
                    // Dimensions de la Image
                    xAvui = _model.DimensionesImagen.X;
                    yAvui = _model.DimensionesImagen.Y;
                }

                if (yAvui > xAvui)
                    SCALAR_POSY = SCALAR_POSX = (yAvui / ImatgeSerie.Height);
                else
                    SCALAR_POSX = SCALAR_POSY = (xAvui / ImatgeSerie.Width);

                // When either chosen dimension is zero the canvas is cleared instead of painted;
                // the scale is still stored, as zero divided by the canvas size.
                _model.ScalaX = SCALAR_POSX;
                _model.ScalaY = SCALAR_POSY;


                //pintamos sólo si tiene imagen
                if (yAvui != 0 && xAvui != 0)
                {
                    TelleZo.Desing.ModelPainting mp = new ModelPainting(ref ImatgeSerie, _model);
                    mp.PaintModel();
                }
                else
                {
                    TelleZo.Desing.ModelPainting mp1 = new ModelPainting(ref ImatgeSerie, _model);
                    mp1.ClearModel();
                }
            }
            else
            {
                // Same placeholder as SenseImatge, shown when the model is null.
                TextBlock tb = new TextBlock();
                tb.Width = 150;
                tb.HorizontalAlignment = HorizontalAlignment.Center;

                tb.Text = idiomas.no_hay_imagen_disponible;
                tb.Foreground = Brushes.White;
                tb.FontSize = 12;
                tb.FontWeight = FontWeights.Bold;

                Canvas.SetLeft(tb, ((ImatgeSerie.Width / 2) - (tb.Width /2 )));

                ImatgeSerie.Children.Clear();
                ImatgeSerie.Children.Add(tb);
            }
        }


        /// <summary>
        /// Replaces the canvas content with a centred no-image message.
        /// </summary>
        private void SenseImatge()
        {
            TextBlock tb = new TextBlock();
            tb.Width = 150;
            tb.HorizontalAlignment = HorizontalAlignment.Center;

            tb.Text = idiomas.no_hay_imagen_disponible;
            tb.Foreground = Brushes.White;
            tb.FontSize = 12;
            tb.FontWeight = FontWeights.Bold;

            // Centres the 150-wide text block; e.g. a 300-wide canvas gives a left of 150 - 75 =
            // 75.
            Canvas.SetLeft(tb, ((ImatgeSerie.Width / 2) - (tb.Width /2 )));

            ImatgeSerie.Children.Clear();
            ImatgeSerie.Children.Add(tb);
        }

        #endregion

        #region Implementación de IDisposable

        /// <summary>
        /// Guards Dispose(bool) so the gestor is disposed at most once.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Disposes the managed resources, then forces a garbage collection.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.Collect();
        }

        /// <summary>
        /// Disposes the series gestor, drops the row, image and model references, and detaches the
        /// window's click and drag handlers.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (this._gestorSeries != null)
                        this._gestorSeries.Dispose();

                    if (this._editingRow != null)
                        this._editingRow = null;

                    if (this._imagenModelo != null)
                        this._imagenModelo = null;

                    if (this._model != null)
                        this._model = null;

                    if (this._xmlModel != null)
                        this._xmlModel = null;

                    this.BtAcceptar.Click -= new RoutedEventHandler(BtAcceptar_Click);
                    this.BtCancelar.Click -= new RoutedEventHandler(BtCancelar_Click);
                    this.BtFoto.Click -= new RoutedEventHandler(BtFoto_Click);
                    this.BtEliminarFoto.Click -= new RoutedEventHandler(BtEliminarFoto_Click);

                    this.MouseLeftButtonDown -= new MouseButtonEventHandler(Window_MouseLeftButtonDown);
                }
            }
            // Set outside the check, so later calls find the object already disposed and do
            // nothing.
            disposed = true;
        }

        #endregion
    }
}
