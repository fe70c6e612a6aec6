/*
 * Finishes the article editor's background work and loads an article into the form. The worker's
 * completion handler reads the shared _arguments string to pick a branch. After saving, it reports
 * the result and may close the editor. Other branches build the read-only price grid for the
 * loaded table and tariff, open the design assistant and paint its scaled model, open the tariff
 * or stored-document editors, or refresh the grids after deletions. InicialitzarArticles creates
 * or fills the article in _gestorArticles before CarregarArticle binds the combos, draws the
 * stored model and hooks the grid loading handlers, so that order must hold. Every grid and
 * control reads the same _gestorArticles dataset and article row.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TelleZo.Controls;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.DAL;
using Sys.CoreGestor.BLL;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.BLL.Partidas;
using Sys.CoreGestor.DAL.Partidas;
using Telerik.Windows.Data;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls;
using Sys.CoreGestor.BLL.Families;
using TelleZo.Desing;
using DataTable = System.Data.DataTable;
using System.Xml;
using Sys.CoreGestor.XMLClasses;
using System.Data;
using System.ComponentModel;
using System.Linq;
using System.Windows.Threading;

namespace TelleZo.Editors.Articles
{
    public partial class FrmArticles : Grid, IDisposable
    {
        /// <summary>
        /// Runs once the worker is done. The branch comes from _arguments, which is set before the
        /// worker starts, and no branch matches when the string is anything else. Whatever branch
        /// runs, busyIndicator is cleared at the end.
        /// </summary>
        void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_arguments == "Saving")
            {
                if (_saved)
                {
                    // The reference box is disabled after a successful save, just as it is when an
                    // existing article is opened, so a stored article's reference cannot be
                    // edited.
                    Notificacio not = new Notificacio(Notificacio.TipusMissatge.Informacio, TelleZo.Resources.idiomas.idiomas.mb_FrmArticles_7, TelleZo.Resources.idiomas.idiomas.mb_guardar_articulo, Application.Current.MainWindow, "");
                    not.ShowDialog();
                    not.Dispose();
                    this.TxtReferencia.IsEnabled = false;
                }
                else
                {
                    // On a failed save this handler only explains the missing family. Any other
                    // failure shows no message here.
                    if (!selectorFamilia.SelectedId_Familia.HasValue)
                        MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_FrmArticles_8, TelleZo.Resources.idiomas.idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
                // A save started on leaving closes the editor once it has succeeded, as Exit does.
                if (_sortir && _saved)
                {
                    // The pane is closed by the document name it was opened under. For example,
                    // article 57 is "Article57", while a new article (number -1) is just
                    // "Article".
                    if (_numeroArticle > 0) Functions.TancarDocument(RadPaneGroup, "Article" + (_numeroArticle).ToString(), "Articles");
                    else Functions.TancarDocument(RadPaneGroup, "Article", "Articles");
                    this.Dispose();
                }
                // This is reset whether or not the save worked. After a failed save-on-exit the
                // editor stays open, and a later plain save will not close it.
                _sortir = false;
            }
            else if (_arguments == "Loading Table")
            {
                // The price table is built only when at least one non-deleted table row exists.
                // Otherwise the grid keeps whatever it showed before.
                if (_gestorArticles.DataSet.Taules.Where(t => t.RowState != DataRowState.Deleted).Count() > 0)
                {
                    RadGridTablaPrecios.Columns.Clear();
                    GridViewDataColumn columnLastElement = new GridViewDataColumn();
                    Style myBlackSetter = new Style();
                    myBlackSetter.Setters.Clear();
                    myBlackSetter.Setters.Add(new Setter(Control.BackgroundProperty, System.Windows.Media.Brushes.Black));
                    myBlackSetter.Setters.Add(new Setter(Control.ForegroundProperty, System.Windows.Media.Brushes.White));
                    columnLastElement.CellStyle = myBlackSetter;
                    RadGridTablaPrecios.Columns.Add(columnLastElement);

                    int countTable = 1;
                    System.Data.DataTable dtValues = new DataTable();
                    DataRow Row = null;
                    DSFamiliesArticles.TaulesValorsTarifesRow[] rowValueTarifaArray = null;
                    dtValues.Columns.Add("Col0");   //En aquesta columna hi posaré els labels de les files per a que quedin centrats


                    string colUniqueName;
                    int i = 1;
                    //PER CADA COLUMN CREO UN DATAGRIDCOLUMN AMB EL NOM DE LA COLUMNA
                    DSFamiliesArticles.TaulesColumnesRow[] queryColumns = _gestorArticles.DataSet.TaulesColumnes.Cast<DSFamiliesArticles.TaulesColumnesRow>().Where(fila => (fila.RowState != DataRowState.Deleted) && fila.Id_Taula == _loadedId_Taula).OrderBy(x => x.Columna).ToArray();
                    foreach (DSFamiliesArticles.TaulesColumnesRow RowColumns in queryColumns)
                    {
                        GridViewMaskedTextBoxColumn column = new GridViewMaskedTextBoxColumn();
                        // Grid unique names must equal the DataTable column names for the cells to
                        // bind. For example, three columns give Col1, Col2 and Col3.
                        colUniqueName = "Col" + i.ToString();
                        column.UniqueName = colUniqueName;
                        column.Header = RowColumns.Valor.ToString();
                        column.HeaderTextAlignment = System.Windows.TextAlignment.Right;
                        column.TextAlignment = System.Windows.TextAlignment.Right;
                        column.MaskType = Telerik.Windows.Controls.MaskType.Numeric;
                        column.DataFormatString = "{0:c}";
                        RadGridTablaPrecios.Columns.Add(column);
                        // The column is typed as Decimal so prices stay numeric and the grid's
                        // {0:c} format shows them as currency.
                        dtValues.Columns.Add(new DataColumn(colUniqueName, System.Type.GetType("System.Decimal")));
                        i++;
                        column = null;
                    }

                    //PER CADA FILA MIRO EL REGISTRE DE VALORESTAULES QUE PERTANYI AL VALOR COLUMNA I VALORFILA CORRESPONENTS I AFEGEIXO VALORPRECIO CORRESPONENT A LA FILA ACTUAL
                    DSFamiliesArticles.TaulesFilesRow[] queryFiles = _gestorArticles.DataSet.TaulesFiles.Cast<DSFamiliesArticles.TaulesFilesRow>().Where(fila => (fila.RowState != DataRowState.Deleted) && fila.Id_Taula == _loadedId_Taula).OrderBy(x => x.Fila).ToArray();
                    foreach (DSFamiliesArticles.TaulesFilesRow RowFiles in queryFiles)
                    {
                        Row = dtValues.NewRow();
                        Row[0] = RowFiles.Valor.ToString();
                        foreach (DSFamiliesArticles.TaulesColumnesRow RowColumns in queryColumns)
                        {
                            // Finds the price records for this row, column and loaded tariff,
                            // ordered by Id_TaulaValorTarifa. When several match, the last one
                            // (the highest id) is shown. A cell with no match stays DBNull and
                            // appears empty.
                            rowValueTarifaArray = _gestorArticles.DataSet.TaulesValorsTarifes.Cast<DSFamiliesArticles.TaulesValorsTarifesRow>().Where(row => (row.RowState != DataRowState.Deleted) && row.Id_Fila == RowFiles.Id_Fila && row.Id_Columna == RowColumns.Id_Columna && row.Id_Tarifa == _loadedId_Tarifa).OrderBy(x => x.Id_TaulaValorTarifa).ToArray();
                            if (rowValueTarifaArray.Length > 0)
                                Row[countTable] = rowValueTarifaArray[rowValueTarifaArray.Length - 1].PreuProveidor;
                            countTable++;
                        }
                        countTable = 1;
                        dtValues.Rows.Add(Row);
                    }

                    RadGridTablaPrecios.IsFilteringAllowed = false;
                    RadGridTablaPrecios.AutoGenerateColumns = false;
                    // AutoGenerateColumns is off, so only the columns built above are shown. The
                    // view of dtValues is what the cells bind to.
                    RadGridTablaPrecios.DataContext = dtValues;
                    RadGridTablaPrecios.ItemsSource = dtValues.DefaultView;
                    RadGridTablaPrecios.Columns[0].UniqueName = "Col0";
                    RadGridTablaPrecios.Columns[0].Header = "";
                    RadGridTablaPrecios.CanUserDeleteRows = false;
                    RadGridTablaPrecios.CanUserInsertRows = false;
                    RadGridTablaPrecios.CanUserReorderColumns = false;
                    RadGridTablaPrecios.CanUserResizeColumns = false;
                    RadGridTablaPrecios.CanUserSortColumns = false;
                    // Sorting, resizing, reordering, inserting, deleting and editing are all
                    // switched off, so the grid only displays the table.
                    RadGridTablaPrecios.IsReadOnly = true;
                    dtValues.Dispose();
                    Row = null;
                    columnLastElement = null;
                }
            }
            else if (_arguments == "LoadingAssistent")
            {
                this.Dispatcher.BeginInvoke(new Action(() =>
                {
                    // The assistant gets the article's dataset and id. Its quote labels and quote
                    // button are hidden because it is opened from an article.
                    _asist = new Assistent(_gestorArticles.DataSet, this._gestorArticles.FilaArticle.Id_Article);
                    _asist.LbPresupuesto.Visibility = Visibility.Hidden;
                    _asist.LbNumero.Visibility = Visibility.Hidden;
                    _asist.LbClient.Visibility = Visibility.Hidden;
                    _asist.BtnPressupost.Visibility = Visibility.Hidden;

                    Application.Current.MainWindow.IsEnabled = false;

                    _asist.Owner = Application.Current.MainWindow;
                    _asist.ShowInTaskbar = false;
                    _asist.ShowDialog();
                    // The assistant's results are applied only when it reports GoodClosed.
                    // Otherwise the article and the drawing stay as they were.
                    if (_asist.GoodClosed)
                    {
                        _asist.CanvasIntern.Children.Clear();

                        if (_asist.XmlModel != null)
                            _gestorArticles.FilaArticle.Imatge = _asist.XmlModel.OuterXml;
                        if (_asist.Model != null)
                        {
                            _model = _asist.Model;
                            double scaleX = 1;
                            double scaleY = 1;
                            // The overall Dimensiones are used by default. DimensionesImagen is
                            // used instead when the model has an image polygon, or an interior
                            // glass that carries an image.
                            double modelX = _model.Dimensiones.X;
                            double modelY = _model.Dimensiones.Y;
                            if (_model.ContainsTipo(TipoPoligono.Imagen))
                            {
                                modelX = _model.DimensionesImagen.X;
                                modelY = _model.DimensionesImagen.Y;
                            }
                            if (_model.ContainsTipo(TipoPoligono.Vidrio))
                            {
                                Poligono vidrioEnt = _model.getByTipoAndPosicion(TipoPoligono.Vidrio, TipoPosition.Interior);
                                if (vidrioEnt.Imagen != null)
                                {
                                    modelX = _model.DimensionesImagen.X;
                                    modelY = _model.DimensionesImagen.Y;
                                }
                            }

                            // The larger extent sets one shared scale, in model units per canvas
                            // unit, so the model fits that canvas side and keeps its proportions.
                            // For example, 2000x1000 on a canvas 400 wide gives 5 for both axes.
                            if (modelY > modelX)
                            {
                                scaleY = modelY / this.CanvasDibuix.Height;
                                scaleX = scaleY;
                            }
                            else
                            {
                                scaleX = modelX / this.CanvasDibuix.Width;
                                scaleY = scaleX;
                            }

                            _model.ScalaX = scaleX;
                            _model.ScalaY = scaleY;
                            // The canvas is passed to the painter by reference, and PaintModel
                            // draws the scaled model onto it.
                            ModelPainting mPainting = new ModelPainting(ref CanvasDibuix, _model);
                            mPainting.PaintModel();
                        }
                        else
                        {
                            //Si no hi ha imatge del model es llança aquest missatge
                            TextBlock txtNoDisponible = new TextBlock();
                            txtNoDisponible.Width = 150;
                            txtNoDisponible.HorizontalAlignment = HorizontalAlignment.Center;
                            txtNoDisponible.Text = TelleZo.Resources.idiomas.idiomas.no_hay_imagen_disponible;
                            txtNoDisponible.Foreground = System.Windows.Media.Brushes.Black;
                            txtNoDisponible.FontSize = 12;
                            txtNoDisponible.FontWeight = FontWeights.Bold;
                            // The message is centred by its 150 width. On a canvas 400 wide, for
                            // example, its left edge is at 200 - 75 = 125.
                            Canvas.SetLeft(txtNoDisponible, (this.CanvasDibuix.Width / 2 - (txtNoDisponible.Width / 2)));
                            this.CanvasDibuix.Children.Clear();
                            this.CanvasDibuix.Children.Add(txtNoDisponible);
                        }
                    }
                    _asist.Dispose();

                    Application.Current.MainWindow.IsEnabled = true;
                }), DispatcherPriority.Normal);
            }
            else if (_arguments == "Loading ArticlesTarifes" || _arguments == "Editing ArticlesTarifes")
            {
                // The price-per-tariff editor is modal, so it opens once the busy indicator is gone.
                busyIndicator.IsBusy = false;
                // The argument is true when tariffs are first loaded and false when an existing
                // one is edited.
                EditarArticleTarifa(_arguments == "Loading ArticlesTarifes");
            }
            else if (_arguments == "Deleting ArticlesTarifes")
            {
                // After tariffs are deleted, the columns are rebuilt and both the tariff and
                // provider grids are refreshed from the dataset.
                InicialitzarColumnes();
                RefreshArticlesTarifes(false);
                RefreshArticlesProveidors(false);
            }
            else if (_arguments == "Deleting Taules")
            {
                InicialitzarColumnes();
                RefreshArticlesProveidors(false);
                RefreshTaules(false);
                // After tables are deleted, the price grid is emptied completely: data, binding
                // and columns.
                RadGridTablaPrecios.DataContext = null;
                RadGridTablaPrecios.ItemsSource = null;
                RadGridTablaPrecios.Columns.Clear();
            }
            else if (_arguments == "LoadingDocuments")
            {
                // The article's stored documents, as the other editors open them; the count is read again after.
                busyIndicator.IsBusy = false;
                // Opens the stored-files editor for this article's id, modally, with the main
                // window disabled until it closes.
                TelleZo.Editors.StoredFiles.StoredFiles frm = new TelleZo.Editors.StoredFiles.StoredFiles(_gestorArticles.FilaArticle.Id_Article, Sys.CoreGestor.BLL.StoredFiles.StoredFile.eTipoObjeto.tobject_Article);
                Application.Current.MainWindow.IsEnabled = false;
                frm.Owner = Application.Current.MainWindow;
                frm.ShowDialog();
                Application.Current.MainWindow.IsEnabled = true;
                using (Sys.CoreGestor.BLL.StoredFiles.StoredFile fitxers = new Sys.CoreGestor.BLL.StoredFiles.StoredFile())
                {
                    fitxers.fillStoredFiles(_gestorArticles.FilaArticle.Id_Article, Sys.CoreGestor.BLL.StoredFiles.StoredFile.eTipoObjeto.tobject_Article);
                    // The document count is read again after the editor closes, since files may
                    // have been added or removed. Three files show "(3)" and none shows an empty
                    // label.
                    BtNumDocument.Text = fitxers.Count > 0 ? "(" + fitxers.Count.ToString() + ")" : "";
                }
            }
            // This runs after every branch, including when _arguments matches none of them.
            busyIndicator.IsBusy = false;
        }

        #region MtdSearching

        private void InicialitzarSearching()
        {
        }

        #endregion
        #region MtdArticles

        ///<summary>
        /// Loads the Article with the given Id,
        /// or creates a new one when the Id is -1
        ///</summary>
        ///<param name="Id">Identificador de l'article </param>
        private void InicialitzarArticles(Int64 Id)
        {
            // All grids and the pager are sized to the primary screen width minus 80, whatever the
            // window's size.
            RadGridProveidors.Width = SystemParameters.PrimaryScreenWidth - 80;
            RadGridPreus.Width = SystemParameters.PrimaryScreenWidth - 80;
            RadGridTablas.Width = SystemParameters.PrimaryScreenWidth - 80;
            RadGridTablaPrecios.Width = SystemParameters.PrimaryScreenWidth - 80;
            radDataPager1.Width = SystemParameters.PrimaryScreenWidth - 80;
            // An Id of -1 means a new article. The same number is used later to name the pane when
            // closing.
            this._numeroArticle = Id;
            if (Id == -1)
            {
                // For a new article, _loaded is simply the result of creating the main object. No
                // message is shown at this point.
                _loaded =_gestorArticles.CreateNewMainObject();
            }
            else
            {
                TxtReferencia.IsEnabled = false;

                _gestorArticles.fillArticle(Id, true);
                // The reference is kept as loaded, before any edits.
                _referencia = this._gestorArticles.FilaArticle.Referencia;
                // If the article cannot be loaded, a message is shown and _loaded stays false, so
                // the form is not populated.
                if (!_gestorArticles.Loaded)
                {
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_FrmArticles_9);
                    _loaded = false;
                }
                else
                {
                    _loaded = true; 

                }
            }

            if (_loaded)
            {
                CarregarArticle();

                InicialitzarDataContextArticle();
                // For an existing article, RejectChanges runs after binding, so values written
                // into the dataset while the controls were set up do not count as edits. A new
                // article skips it, because RejectChanges would remove its added row.
                if (Id != -1)
                this._gestorArticles.DataSet.RejectChanges();
            }
            else
            {
                // When loading fails, the unload and collection-change handlers are unhooked so
                // they never run against an article that was not loaded.
                this.Unloaded -= Articles_Unloaded;
                RadGridPreus.Items.CollectionChanged -= ItemsPreus_CollectionChanged;
                RadGridTablaPrecios.Items.CollectionChanged -= ItemsTaules_CollectionChanged;
                MessageBox.Show("Error");
            }
        }

        /// <summary>
        /// Carrega les dades dels combos inicials i
        /// també de les relacions N a N
        /// </summary>
        private void CarregarArticle()
        {
            // The partidas are loaded through a short-lived manager, and the combo shows
            // NomPartida while storing Id_Partida.
            using (Partida rel = new Partida())
            {
                rel.fillAllPartidas();
                CmbPartida.ItemsSource = rel.DataSet.Partidas;
                CmbPartida.DisplayMemberPath = "NomPartida";
                CmbPartida.SelectedValuePath = "Id_Partida";
            }
            using (Sys.CoreGestor.BLL.TipusIva.TipusIva gestorIva = new Sys.CoreGestor.BLL.TipusIva.TipusIva())
            {
                gestorIva.fillAllTipusIva();
                // The VAT selector binds to the article row and browses the VAT types loaded just
                // above. ReBinding applies both settings.
                searchingControlTipusIva.RowBinding = this._gestorArticles.FilaArticle;
                searchingControlTipusIva.BrowseDataSet = gestorIva.DataSet;
                searchingControlTipusIva.ReBinding();
            }
                CmbTipusCalcul.DisplayMemberPath = "Nom";
                CmbTipusCalcul.SelectedValuePath = "Id_TipusCalcul";
                
            CmbTipusMaterial.ItemsSource = Sys.CoreGestor.BLL.Articles.Article.getListTipusMaterial();
            CmbTipusMaterial.DisplayMemberPath = "Nom";
            CmbTipusMaterial.SelectedValuePath = "Id_TipusMaterial";

            // The family selector is bound to the same article row. The save handler reads its
            // SelectedId_Familia to explain a failed save.
            selectorFamilia.RowBinding = this._gestorArticles.FilaArticle;
            selectorFamilia.ReBindingControl(true);

            // A non-null Imatge holds a serialized Modelo. It is parsed and drawn with the same
            // extent and scale rules as the assistant branch.
            if (!this._gestorArticles.FilaArticle.IsImatgeNull())
            {
                XmlDocument xmlModel = new XmlDocument();
                xmlModel.LoadXml(this._gestorArticles.FilaArticle.Imatge.ToString());
                Modelo _model = (Modelo)XMLSerialization.DeSerializateClassFromXml(typeof(Modelo), xmlModel.DocumentElement);
                double scaleX = 1;
                double scaleY = 1;
                double modelX = _model.Dimensiones.X;
                double modelY = _model.Dimensiones.Y;
                if (_model.ContainsTipo(TipoPoligono.Imagen))
                {
                    modelX = _model.DimensionesImagen.X;
                    modelY = _model.DimensionesImagen.Y;
                }
                if (_model.ContainsTipo(TipoPoligono.Vidrio))
                {
                    Poligono vidrioEnt = _model.getByTipoAndPosicion(TipoPoligono.Vidrio, TipoPosition.Interior);
                    if (vidrioEnt.Imagen != null)
                    {
                        modelX = _model.DimensionesImagen.X;
                        modelY = _model.DimensionesImagen.Y;
                    }
                }
                if (modelY > modelX)
                {
                    scaleY = modelY / this.CanvasDibuix.Height;
                    scaleX = scaleY;
                }
                else
                {
                    scaleX = modelX / this.CanvasDibuix.Width;
                    scaleY = scaleX;
                }
                _model.ScalaX = scaleX;
                _model.ScalaY = scaleY;
                ModelPainting mPainting = new ModelPainting(ref CanvasDibuix, _model);
                mPainting.PaintModel();
                _model = null;
            }
            else
            {
                //Si no hi ha imatge del model es llança aquest missatge
                TextBlock txtNoDisponible = new TextBlock();
                txtNoDisponible.Width = 150;
                txtNoDisponible.HorizontalAlignment = HorizontalAlignment.Center;
                txtNoDisponible.Text = TelleZo.Resources.idiomas.idiomas.no_hay_imagen_disponible;
                txtNoDisponible.Foreground = System.Windows.Media.Brushes.Black;
                txtNoDisponible.FontSize = 12;
                txtNoDisponible.FontWeight = FontWeights.Bold;
                Canvas.SetLeft(txtNoDisponible, (this.CanvasDibuix.Width / 2 - (txtNoDisponible.Width / 2)));
                this.CanvasDibuix.Children.Clear();
                this.CanvasDibuix.Children.Add(txtNoDisponible);
            }
            // The supplier series child table is set up before the supplier grid's loading handler
            // is attached.
            CarregarProveidorSeries();

            RadGridProveidors.DataLoading += RadGridProveidors_DataLoading;

            VerificarTipusMaterial();

            // Price grids are wired only for stored articles (Id_Article > 0). Type Taula uses
            // tables, and any other type uses tariffs. Once prices exist, the material and
            // calculation type combos are locked.
            if (this._gestorArticles.FilaArticle.Id_Article > 0)
            {
                if(this._idTipusCalcul == (int)Article.TipoCalculo.Taula)
                {
                    if(_gestorArticles.DataSet.Taules.Count > 0)
                    {
                        this.CmbTipusMaterial.IsEnabled = false;
                        this.CmbTipusCalcul.IsEnabled = false;
                    }
                    CarregarRelacioGrupsColorsTaula();
                    RadGridTablas.DataLoading += RadGridTablas_DataLoading;
                }
                else
                {
                    if (_gestorArticles.DataSet.ArticlesTarifes.Count > 0)
                    {
                        this.CmbTipusMaterial.IsEnabled = false;
                        this.CmbTipusCalcul.IsEnabled = false;
                    }
                    CarregarRelacioGrupsColors();
                    RadGridPreus.DataLoading += RadGridPreus_DataLoading;
                }
            }
        }
        #endregion

        #region Proveidors.

        /// <summary>
        /// Adds a child table under each supplier row listing its series. The two are related
        /// through Id_ArticleProveidor, and deleted series rows are left out.
        /// </summary>
        private void CarregarProveidorSeries()
        {
            // carrega els question final series que apareixen en el article ids que sortiran desplegats a proveidors

            //Creem nova taula relacio
            TableRelation relation = new TableRelation();
            // The same field name is used on both sides, so a series row is nested under the
            // supplier row with an equal Id_ArticleProveidor.
            relation.FieldNames.Add(new FieldDescriptorNamePair("Id_ArticleProveidor", "Id_ArticleProveidor"));
            //Creem el indexador amb els camps del datarow
            IQueryable<DSFamiliesArticles.ArticleProveidorSerieRow> rowsArticleProveidorSerie =
                _gestorArticles.DataSet.ArticleProveidorSerie.Cast<DSFamiliesArticles.ArticleProveidorSerieRow>().Where(
                    rowArtProv => (rowArtProv.RowState != DataRowState.Deleted)).AsQueryable();
            //Creo nova taula definition i li indico les dades relacio
            GridViewTableDefinition newChildTableArticleProveidorSerie = new GridViewTableDefinition
            { DataSource = rowsArticleProveidorSerie, Relation = relation };

            //Eliminem els childs
            this.RadGridProveidors.TableDefinition.ChildTableDefinitions.Clear();
            //Afegim el datasource
            this.RadGridProveidors.TableDefinition.ChildTableDefinitions.Add(newChildTableArticleProveidorSerie);
        }

        #endregion
    }
}
