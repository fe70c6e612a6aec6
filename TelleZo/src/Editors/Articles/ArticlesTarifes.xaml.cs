/*
 * Edits one article tariff row in a modal window: the supplier, series, colour group and optional
 * base colour group it applies to, plus cost price, discount and increments. The constructor opens
 * an edit on the row and, in modify mode, snapshots the audit rows. The Loaded handler then fills
 * the supplier list and, in modify mode, the series and the full colour list. Choosing a supplier
 * reloads series and colours, choosing a series reloads colours, and choosing a colour loads
 * base-colour candidates, with the _loaded and _modifing flags deciding when these reloads may
 * run. Accept validates and commits the row edit, Cancel reverts it and rolls back audit rows
 * added meanwhile, and callers read FormResult afterwards; Apply raises the cost price and writes
 * an audit entry.
 */
#region ***** USING *****

#region Generics

using System;
using System.Collections.Generic;
using System.Linq;
#endregion

#region DAL

using Sys.CoreGestor.DAL;
using Sys.CoreGestor.DAL.Auditoria.DSAuditoriaTableAdapters;
using Sys.CoreGestor.DAL.Colors.DSGrupColorsTableAdapters;
using Sys.CoreGestor.DAL.Entitats.DSEntitatsTableAdapters;
using Sys.CoreGestor.DAL.Tarifes.DSTarifesTableAdapters;
using Sys.CoreGestor.DAL.TipusIva.DSTipusIvaTableAdapters;
using Sys.CoreGestor.DAL.Series.DSSeriesTableAdapters;
using Sys.CoreGestor.DAL.FamiliesArticles.DSFamiliesArticlesTableAdapters;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Sys.CoreGestor.DAL.Colors;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.Series;

using tableAuditoria = Sys.CoreGestor.DAL.Auditoria;
using tableEntitats = Sys.CoreGestor.DAL.Entitats;
using tableTarifes = Sys.CoreGestor.DAL.Tarifes;
using tableGrupColors = Sys.CoreGestor.DAL.Colors;
using tableIva = Sys.CoreGestor.DAL.TipusIva;
using tableSeries = Sys.CoreGestor.DAL.Series;
using TelleZo.Controls;
using System.Windows.Media;

#endregion

#region BLL

using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Colors;
using Sys.CoreGestor.BLL.Series;

#endregion

#region Framework Telerik

using Telerik.Windows.Controls;
using Telerik.Windows.Data;

#endregion

#region Framework WPF

using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using TelleZo.Validators;

#endregion


using TelleZo.Resources.idiomas;

using System.Data;

#endregion



namespace TelleZo.Editors.Articles
{
    /// <summary>
    /// Lógica de interacción para ArticlesTarifes.xaml
    /// </summary>
    /// 
    public partial class ArticlesTarifes : Window
    {
        #region Variables Globales

        /// <summary>
        /// Set once from the constructor. In modify mode the supplier box is locked, series and
        /// colour boxes stay disabled, and the cascading reloads may run before the Loaded handler
        /// has finished.
        /// </summary>
        private bool _modifing = false; //Guarda si estamos en modo modificar o no
        /// <summary>
        /// True only in modify mode when the row was not already in the Modified state on opening;
        /// only then does Cancel roll back the audit rows this window added. If the row was already
        /// Modified, Cancel leaves the audit rows untouched.
        /// </summary>
        private bool _canRejectChanges = false;
        /// <summary>
        /// Snapshot taken only in modify mode, covering every row of every table in the audit data
        /// set; Cancel compares against it to find the rows added while the window was open. It
        /// stays null in new mode, where Cancel never reads it.
        /// </summary>
        private HashSet<DataRow> _auditRowsBefore = null; //Filas de auditoría existentes al abrir el form

        /// <summary>
        /// Set to true only by a successful Accept and to false by Cancel; closing the window any
        /// other way leaves it false.
        /// </summary>
        private bool _formResult = false; //Guarda si hemos pulsado el botón Aceptar o Cancelar

        /// <summary>
        /// Owned by this window and disposed in Dispose, like the other managers created in these
        /// fields; it supplies the supplier list and the supplier colour links.
        /// </summary>
        private Sys.CoreGestor.BLL.Proveidors.Proveidor _gestorProveidors = new Sys.CoreGestor.BLL.Proveidors.Proveidor(); //Clase gestora
        private Sys.CoreGestor.BLL.Tarifes.Tarifa _gestorTarifes = new Sys.CoreGestor.BLL.Tarifes.Tarifa(); //Clase gestora
        private Sys.CoreGestor.BLL.GrupColors.GrupColors _gestorGrupColors = new Sys.CoreGestor.BLL.GrupColors.GrupColors(); //Clase gestora
        private Sys.CoreGestor.BLL.TipusIva.TipusIva _gestorTipusIva = new Sys.CoreGestor.BLL.TipusIva.TipusIva();
        private Sys.CoreGestor.BLL.Series.Serie _gestorSeries = new Sys.CoreGestor.BLL.Series.Serie(); //Clase gestora

        /// <summary>
        /// The tariff row being edited. It is put into edit mode in the constructor so that Accept
        /// can commit it with EndEdit and Cancel can revert it with CancelEdit; the amount boxes
        /// bind to it and the searching controls receive it as RowBinding.
        /// </summary>
        private DSFamiliesArticles.ArticlesTarifesRow _editingRow = null; //Guarda la fila que estaremos editando

        /// <summary>
        /// Updated from the row's Dto when the discount box loses focus, once loading is done or in
        /// modify mode; a null Dto keeps the previous value.
        /// </summary>
        private decimal _descompte;  //Guarda el descuento de la fila que estabamos editando anterior a guardar

        /// <summary>
        /// Supplied by the caller, yet disposed together with this window's own managers in
        /// Dispose, so the caller cannot rely on it after disposing the window.
        /// </summary>
        private Sys.CoreGestor.BLL.Articles.Article _gestorArticles;
        /// <summary>
        /// Supplied by the caller; Apply writes audit entries into it, and the constructor and
        /// Cancel scan its data set. Dispose does not release it.
        /// </summary>
        private Sys.CoreGestor.BLL.Auditoria.Auditoria _gestorAuditoria;

        /// <summary>
        /// Turns true only at the end of the Loaded handler; until then, in new mode, supplier and
        /// series changes trigger no reloads.
        /// </summary>
        private bool _loaded = false; //variable que sabe cuando ya se ha cargado todo

        #endregion

        #region Propiedades

        /// <summary>
        /// Read by the caller after the window closes to know whether the row edit was committed.
        /// </summary>
        public bool FormResult
        {
            get { return _formResult; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Modif chooses between modify mode, where supplier, series and colours are fixed, and new
        /// mode, where they are picked in cascade.
        /// </summary>
        public ArticlesTarifes(Sys.CoreGestor.BLL.Articles.Article GestorArticles, DSFamiliesArticles.ArticlesTarifesRow row, bool Modif, Sys.CoreGestor.BLL.Auditoria.Auditoria GestorAuditoria)
        {
            //Inicializamos form
            InitializeComponent();

            _gestorArticles = GestorArticles;
            _gestorAuditoria = GestorAuditoria;

            _editingRow = row;
            // BeginEdit holds the typed values as a proposed version until EndEdit or CancelEdit,
            // which is what lets Cancel restore the row exactly as it was on opening.
            _editingRow.BeginEdit();
            _modifing = Modif;

            #region prova herencia BPO

            // The fixed increment field is only shown when the article's calculation type is Superficie;
            // for every other type it is collapsed and never filled in by the user.
            if (_gestorArticles.FilaArticle.Id_TipusCalcul != (int)Article.TipoCalculo.Superficie)
            {
                LbIncrementFixe.Visibility = Visibility.Collapsed;
            
                TxtIncrementFixe.Visibility = Visibility.Collapsed;
            }

            #endregion

            //si es modificación no se puede canviar el proveidor
            if (_modifing)
            {
                // Read before anything in this window changes the row: a row already Modified
                // before opening is not eligible for audit rollback on Cancel.
                _canRejectChanges = row.RowState != DataRowState.Modified;
                // Collects all rows of all audit tables into a set compared by reference, so
                // Cancel can tell which audit rows were added afterwards.
                _auditRowsBefore = new HashSet<DataRow>(_gestorAuditoria.DataSet.Tables.Cast<DataTable>().SelectMany(t => t.Rows.Cast<DataRow>()));
                searchingControlProveidor.IsEnabled = false;
            }

            searchingControlSerie.IsEnabled = false; //No muestra series hasta que no se elige proveidor
            searchingControlColor.IsEnabled = false; //No muestra colores hasta que no se elige proveidor

            //Iniciamos controlSearching
            InicialitzarSearching();

            //Iniciamos la información en los campos
            //Definimos dataContext del tarifa                        
            InicialitzarDataContext();

            // Data loading is deferred to the Loaded handler, which sets _loaded only when it has
            // finished.
            this.Loaded += new RoutedEventHandler(ArticlesTarifes_Loaded);


        }

        #endregion

        #region Métodos Privados

        /// <summary>
        /// Inicialitza l'objecte
        /// </summary>
        private void InicialitzarSearching()
        {
            // Each searching control gets this window as owner before any list is bound; some load
            // methods set Owner again just before binding.
            searchingControlColor.Owner = this;
            searchingControlColorBase.Owner = this;
            searchingControlProveidor.Owner = this;
            searchingControlSerie.Owner = this;
        }

        private void ArticlesTarifes_Loaded(object sender, RoutedEventArgs e)
        {
            // Suppliers are always loaded first, since series and colour loading both read the
            // selected supplier and do nothing while none is selected.
            CarregarProveidors();
            //Si estamos en modificar cargamos sinó no mostramos ni uno
            if (_modifing)
                CarregarSeries();

            //Si estamos en modificar cargamos todos los colores
            if (_modifing)
                CarregarTotsColors();

            // Set only after the initial loads, so in new mode value changes raised while these
            // loads run trigger no extra reload.
            _loaded = true;
        }

        /// <summary>
        /// Inicialitza l'objecte amb la informació que ha de carregar.
        /// </summary>
        private void InicialitzarDataContext()
        {
            // The amount boxes and the net check box all bind to the edited row, so typed values
            // go straight into its proposed version.
            TxtDescompte.DataContext = _editingRow;
            TxtPreuCost.DataContext = _editingRow;
            TxtIncrementBase.DataContext = _editingRow;
            TxtIncrementFixe.DataContext = _editingRow;
            ChkNet.DataContext = _editingRow;
        }

        /// <summary>
        /// Checks in a fixed order and stops at the first failure after showing its message: tariff
        /// id and supplier, then series, then colour, then cost price, then discount. Returns true
        /// only when every check passes.
        /// </summary>
        private bool IsValidForm()
        {
            bool _isValid = true;

            _isValid = MimezoValidatorNotNull.IsValid(_editingRow.Id_Tarifa);

            _isValid = _isValid && MimezoValidatorNotNull.IsValid(searchingControlProveidor.SelectedItem);
            if (!_isValid)
            {
                MessageBox.Show(idiomas.mb_ArticlesTarifes_1, idiomas.mb_error, MessageBoxButton.OK, MessageBoxImage.Error);
                return _isValid;
            }

            // A series is required only when the supplier's series list offered any; the browse
            // data is merged into a typed series set to count its rows. For example, with two
            // series offered and none picked the form is rejected, while the empty set bound when
            // the article has no series for that supplier lets the check pass.
            using (DSSeries table = new DSSeries())
            {
                table.Merge(searchingControlSerie.BrowseDataSet);
                if (table.Series.Rows.Count > 0 && searchingControlSerie.SelectedItem == null)
                {
                    MessageBox.Show(idiomas.mb_ArticlesTarifes_2, idiomas.error, MessageBoxButton.OK, MessageBoxImage.Error);
                    return false;
                }
            }

            // _isValid is already true at this point, so the result depends only on a colour being
            // selected.
            _isValid = _isValid && MimezoValidatorNotNull.IsValid(searchingControlColor.SelectedItem);
            if (!_isValid)
            {
                MessageBox.Show(idiomas.mb_ArticlesTarifes_3, idiomas.mb_error, MessageBoxButton.OK, MessageBoxImage.Error);
                return _isValid;
            }

            // Cost price and discount must be valid decimals or empty (a new row leaves them
            // empty, so they are read through the indexer).
            _isValid = _isValid && MimezoValidatorDecimalValidator.IsValid(_editingRow["PrecioCost"], true);
            if (!_isValid)
            {
                MessageBox.Show(idiomas.mb_ArticlesTarifes_4, idiomas.mb_error, MessageBoxButton.OK, MessageBoxImage.Error);
                return _isValid;
            }

            // The discount is the last check; its result is returned whether or not a message was
            // shown.
            _isValid = _isValid && MimezoValidatorDecimalValidator.IsValid(_editingRow["Dto"], true);
            if (!_isValid)
                MessageBox.Show(idiomas.mb_ArticlesTarifes_5, idiomas.mb_error, MessageBoxButton.OK, MessageBoxImage.Error);

            return _isValid;
        }

        #endregion



        #region Eventos

        #region Form Events

        //Evento para mover por pantalla el form (Eliminar barra de estado)
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove lets the window be moved by dragging anywhere on it while the left button
            // is held.
            DragMove();
        }

        #endregion

        #region Events Buttons Form

        /// <summary>
        /// Raises the cost price by the fraction in the increment box and records the change. For
        /// example, cost 20 and increment 0.15 give 20 × (1 + 0.15) = 23, reported as an increment
        /// of 15 %.
        /// </summary>
        private void BtAplicar_Click(object sender, RoutedEventArgs e)
        {
            decimal preuFinal;

            preuFinal = 0;
            preuFinal = Convert.ToDecimal(TxtPreuCost.Value);
            preuFinal = preuFinal * (1 + Convert.ToDecimal(TxtIncrement.Value));

            // Base colour and series are optional in the row, so they reach the audit only when
            // their columns hold a value; reading the typed properties on a null column would
            // throw.
            int? csColorPare = null;
            int? csSerie = null;
            if (Functions.IsEmptyOrNull(_editingRow["Id_GrupColorsBase"]) == false)
                csColorPare = _editingRow.Id_GrupColorsBase;

            if (Functions.IsEmptyOrNull(_editingRow["Id_Serie"]) == false)
                csSerie = _editingRow.Id_Serie;

            // The audit entry stores the old price, taken from the box before it is overwritten,
            // and the new price as text, together with the article, tariff, supplier, colour, base
            // colour and series they belong to.
            _gestorAuditoria.CreateNewMainObject("Increment ArticleTarifa", "Increment " + (Convert.ToDecimal(TxtIncrement.Value) * 100).ToString() + " %", "ArticleTarifa", "PreuVenda", _editingRow.Id_Article, _editingRow.Id_ArticleTarifa, null, _editingRow.Id_GrupColors, csColorPare, _editingRow.Id_Proveidor, csSerie, _editingRow.Id_Tarifa, TxtPreuCost.Value.ToString(), preuFinal.ToString(), "");

            TxtPreuCost.Value = preuFinal;
            // The row is written as well as the box, keeping both on the new price.
            _editingRow.PrecioCost = preuFinal;

            // The notification is shown modally and disposed once it closes.
            Controls.Notificacio missatgeTerminat = new Controls.Notificacio(Notificacio.TipusMissatge.Informacio, "Incremento " + (Convert.ToDecimal(TxtIncrement.Value) * 100).ToString() + " % realizado correctamente.", "Cambio precio", this, "");
            missatgeTerminat.ShowDialog();
            missatgeTerminat.Dispose();

            // Resetting the increment to 0 means a further click leaves the price unchanged unless
            // a new increment is typed.
            TxtIncrement.Value = 0;
        }

        /// <summary>
        /// Boton para Aceptar los cambios.
        /// </summary>
        private void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {
            // On invalid input the window stays open with the row still in edit mode, so the user
            // can correct it.
            if (IsValidForm())
            {
                // Commits the proposed values to the row; FormResult becomes true only on this
                // path.
                _editingRow.EndEdit();
                _formResult = true;
                this.Close();
            }
        }

        /// <summary>
        /// Boton para Cancelar los cambios.
        /// </summary>
        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {
            //Descartar los cambios
            _editingRow.CancelEdit();

            // Audit rollback happens only in modify mode for a row that was not already Modified
            // on opening.
            if (_modifing && _canRejectChanges)
            {
                // ToArray fixes the list of new audit rows before any is rejected, because
                // rejecting an Added row removes it from its table and would break the
                // enumeration. Rows present in the opening snapshot are skipped.
                foreach (DataRow auditRow in _gestorAuditoria.DataSet.Tables.Cast<DataTable>().SelectMany(t => t.Rows.Cast<DataRow>()).Where(r => !_auditRowsBefore.Contains(r)).ToArray())
                    auditRow.RejectChanges();
            }

            _formResult = false;

            this.Close();

        }

        /// <summary>
        /// The stored discount changes only after loading or in modify mode, and a null Dto keeps
        /// the previous value.
        /// </summary>
        private void TxtDescompte_LostFocus(object sender, RoutedEventArgs e)
        {
            if (_loaded || _modifing)
            {
                if (!_editingRow.IsDtoNull())
                    _descompte = _editingRow.Dto;
            }
        }

        #endregion

        #region Eventos de los Controles de Busqueda

        /// <summary>
        /// In new mode nothing is reloaded until Loaded has finished; after that, each supplier
        /// change rebuilds the series list and then the colour list, in that order, because the
        /// colour filter reads the selected series.
        /// </summary>
        private void searchingControlProveidor_ValueChanged(Controls.SearchingControl sender, EventArgs e)
        {
            //Para que no ejecute los cargar (ya que los ejecuta en el Loaded) pero si se ejecute el resto de codigo (que ahora no hay) cuando el _loaded == false; pero _modifing == true
            //pongo esta condición.
            if (_loaded || _modifing)
                CarregarSeries();

            if (_loaded || _modifing)
                CarregarColors();
        }

        /// <summary>
        /// A different series changes which colours are still free, so the colour list is rebuilt
        /// under the same gating as a supplier change.
        /// </summary>
        private void searchingControlSerie_ValueChanged(Controls.SearchingControl sender, EventArgs e)
        {
            if (_loaded || _modifing)
                CarregarColors();
        }

        private void searchingControlColorBase_ValueChanged(Controls.SearchingControl sender, EventArgs e)
        {
            // A selected base colour id above 0 switches to pricing over the base colour: only the
            // base increment is editable and it starts at 0. Otherwise the base increment is
            // disabled and reset, and cost and discount become editable again.
            if (searchingControlColorBase.SelectedItem != null && (int)searchingControlColorBase.SelectedItem > 0)
            {
                #region Si eliges el color base pone las cajas en azul y deja añadir

                TxtIncrementBase.IsEnabled = true;
                TxtIncrementBase.Value = 0;

                TxtPreuCost.IsEnabled = false;
                TxtDescompte.IsEnabled = false;
                TxtIncrement.IsEnabled = false;
                BtAplicar.IsEnabled = false;

                #endregion

            }

            else
            {
                #region Si eliges después al color base también lo pones en blanco

                // Clearing the base colour re-enables cost and discount; the increment box and
                // Apply keep whatever state they had.
                TxtIncrementBase.IsEnabled = false;
                TxtIncrementBase.Value = 0;

                TxtPreuCost.IsEnabled = true;
                TxtDescompte.IsEnabled = true;

                #endregion
            }
        }

        /// <summary>
        /// Offers as base colours the groups with a supplier colour link that are already the
        /// colour of a non-deleted tariff of the selected supplier having no base colour itself.
        /// For example, if the supplier's tariffs use colours A and B and only the B tariff has a
        /// base colour, A is offered and B is not. The selected supplier is unboxed as long, so
        /// this expects a supplier to be chosen, as it is once the colour box has been enabled.
        /// </summary>
        private void searchingControlColor_ValueChanged(Controls.SearchingControl sender, EventArgs e)
        {
            //Cargar como colores base los del proveedor que ya tienen tarifa sin color base
            DSGrupColors.GrupColorsRow[] rowsColors = (from grupcolor in _gestorGrupColors.DataSet.GrupColors.Cast<DSGrupColors.GrupColorsRow>()
                                                       join proveidorgrup in _gestorProveidors.DataSet.ProveidorsGrupsColors on grupcolor.Id_GrupColors equals proveidorgrup.Id_GrupColors
                                                       where grupcolor.RowState != DataRowState.Deleted
                                                       && proveidorgrup.RowState != DataRowState.Deleted
                                                       && _gestorArticles.DataSet.ArticlesTarifes.Where(arttarifa => arttarifa.RowState != DataRowState.Deleted
                                                                                                                  && arttarifa.IsId_GrupColorsBaseNull()
                                                                                                                  && arttarifa.Id_Proveidor == (long)searchingControlProveidor.SelectedItem)
                                                                                             .Select(arttarifa => arttarifa.Id_GrupColors).Contains(grupcolor.Id_GrupColors)
                                                       select grupcolor).ToArray();

            // The row binding is set even when no candidate exists; the base-colour box is enabled
            // only when at least one is found and is otherwise left as it was.
            searchingControlColorBase.RowBinding = _editingRow;
            if (rowsColors.Length != 0)
            {
                using (Sys.CoreGestor.DAL.Colors.DSGrupColors merging = new Sys.CoreGestor.DAL.Colors.DSGrupColors())
                {
                    // Merging the chosen rows into a fresh typed colour set gives the control a
                    // data set holding only the candidates.
                    merging.Merge(rowsColors);

                    searchingControlColorBase.Owner = this;
                    searchingControlColorBase.BrowseDataSet = merging;
                    searchingControlColorBase.ReBinding();
                    searchingControlColorBase.IsEnabled = true;
                }
            }
        }

        #endregion

        #endregion

        #region Metodos de Carga

        /// <summary>
        /// Serveix per a carregar el control de busqued de Proveidor
        /// </summary>
        private void CarregarProveidors()
        {
            // All suppliers are loaded first and then narrowed to those linked to this article.
            _gestorProveidors.fillAllProveidors();

            // This test counts non-deleted article-supplier links of any article in the data set;
            // the filter below keeps only links to the edited row's article.
            if (_gestorArticles.DataSet.ArticlesProveidors.Count(t => t.RowState != DataRowState.Deleted) > 0)
            {               
                DSEntitats.ProveidorsVistaRow[] provVistaNotDeleted = _gestorProveidors.DataSet.ProveidorsVista.Cast<DSEntitats.ProveidorsVistaRow>().Where(proveidor => proveidor.RowState != DataRowState.Deleted).ToArray<DSEntitats.ProveidorsVistaRow>();
                DSFamiliesArticles.ArticlesProveidorsRow[] articlesProveidorsNotDeleted = _gestorArticles.DataSet.ArticlesProveidors.Where(articleproveidors => articleproveidors.RowState != DataRowState.Deleted && articleproveidors.Id_Article == _editingRow.Id_Article).ToArray<DSFamiliesArticles.ArticlesProveidorsRow>();
                // Keeps supplier view rows whose id matches a non-deleted link of this article.
                // For example, with suppliers 1, 2 and 3 loaded and the article linked to 2 and 3,
                // only 2 and 3 are offered.
                DSEntitats.ProveidorsVistaRow[] proveidors = (from proveidor in provVistaNotDeleted
                                                              join articleproveidors in articlesProveidorsNotDeleted on proveidor.Id_Proveidor equals articleproveidors.Id_Proveidor
                                                              where proveidor.RowState != DataRowState.Deleted
                                                              && articleproveidors.RowState != DataRowState.Deleted
                                                              && articleproveidors.Id_Article == _editingRow.Id_Article
                                                              select proveidor).ToArray();


                searchingControlProveidor.Owner = this;
                searchingControlProveidor.RowBinding = _editingRow;
                using (Sys.CoreGestor.DAL.Entitats.DSEntitats merging = new Sys.CoreGestor.DAL.Entitats.DSEntitats())
                {
                    merging.Merge(proveidors);
                    searchingControlProveidor.BrowseDataSet = merging;
                    searchingControlProveidor.ReBinding();
                }
            }
            else
            {
                searchingControlProveidor.IsEnabled = false; //Si el artículo no tiene proveedores no deja elegir ninguno.
            }
        }

        /// <summary>
        /// Does nothing while no supplier is selected. Otherwise it reloads the supplier and all
        /// series and offers only the series linked to article-supplier records of the edited row's
        /// supplier.
        /// </summary>
        private void CarregarSeries()
        {
            if (searchingControlProveidor.SelectedItem != null)
            {
                _gestorProveidors.fillProveidorSenseImatge((long)searchingControlProveidor.SelectedItem);
                _gestorSeries.fillAllSeries();

                // Counts non-deleted series links whose article-supplier parent belongs to the
                // selected supplier; with none, the else branch binds an empty list and puts a
                // message in the box.
                if (_gestorArticles.DataSet.ArticleProveidorSerie.Count(t => t.RowState != DataRowState.Deleted && t.ArticlesProveidorsRow.Id_Proveidor == (long)searchingControlProveidor.SelectedItem) > 0)
                {
                    DSFamiliesArticles.ArticleProveidorSerieRow[] rowsArtProvSerie = _gestorArticles.DataSet.ArticleProveidorSerie.Where(art => art.RowState != DataRowState.Deleted).ToArray<DSFamiliesArticles.ArticleProveidorSerieRow>();
                    DSFamiliesArticles.ArticlesProveidorsRow[] rowsArtProv = _gestorArticles.DataSet.ArticlesProveidors.Where(artprov => artprov.RowState != DataRowState.Deleted).ToArray<DSFamiliesArticles.ArticlesProveidorsRow>();

                    // A series is kept when its id appears among the series links joined to
                    // article-supplier rows whose supplier equals the row's Id_Proveidor.
                    DSSeries.SeriesRow[] rows = (from rowSerie in _gestorSeries.DataSet.Series
                                                 where rowSerie.RowState != DataRowState.Deleted
                                                 && (from a in rowsArtProvSerie
                                                     join artprov in rowsArtProv
                                                     on a.Id_ArticleProveidor equals artprov.Id_ArticleProveidor
                                                     where a.RowState != DataRowState.Deleted
                                                     && artprov.Id_Proveidor == _editingRow.Id_Proveidor
                                                     select a.Id_Serie).Contains(rowSerie.Id_Serie)
                                                 select rowSerie).ToArray();

                    searchingControlSerie.Owner = this;
                    searchingControlSerie.RowBinding = _editingRow;
                    using (Sys.CoreGestor.DAL.Series.DSSeries merging = new Sys.CoreGestor.DAL.Series.DSSeries())
                    {
                        merging.Merge(rows);
                        searchingControlSerie.BrowseDataSet = merging;
                        searchingControlSerie.ReBinding();
                        //si estamos editando dejamos que puedan cambiar la serie sino ponemos la caja
                        //de serie deshabilitada
                        searchingControlSerie.IsEnabled = !_modifing;
                    }

                }
                else
                {
                    searchingControlSerie.IsEnabled = false; //Si el artículo no tiene series para el proveedor no deja elegir ninguna.
                    // The empty series set makes IsValidForm skip the series requirement for this
                    // supplier.
                    searchingControlSerie.BrowseDataSet = new Sys.CoreGestor.DAL.Series.DSSeries();
                    searchingControlSerie.txtNoms.Text = TelleZo.Resources.idiomas.idiomas.mb_ArticlesTarifes_6;
                }
            }
        }

        /// <summary>
        /// Does nothing while no supplier is selected. Otherwise it offers the supplier's colour
        /// groups that no existing tariff of the same supplier already uses for the selected
        /// series, or without series when none is selected, and warns instead of binding when
        /// nothing is left.
        /// </summary>
        private void CarregarColors()
        {
            if (searchingControlProveidor.SelectedItem != null)
            {
                _gestorProveidors.fillProveidorSenseImatge((long)searchingControlProveidor.SelectedItem);
                _gestorGrupColors.fillAllGrupColors();

                // With no colour links for the supplier, the colour box is disabled and a warning
                // shown.
                if (_gestorProveidors.DataSet.ProveidorsGrupsColors.Count(t => t.RowState != DataRowState.Deleted) > 0)
                {                  
                    // Separates a supplier that already has tariffs in the article data set from
                    // one that has none; only the first case needs the series-aware filter.
                    if (_gestorArticles.DataSet.ArticlesTarifes.Count(t => t.RowState != DataRowState.Deleted && t.Id_Proveidor == _editingRow.Id_Proveidor) > 0)
                    {                        
                        DSFamiliesArticles.ArticlesTarifesRow[] notDeleted = _gestorArticles.DataSet.ArticlesTarifes.Where(taula => taula.RowState != DataRowState.Deleted && taula.Id_Proveidor == _editingRow.Id_Proveidor && !taula.IsId_GrupColorsNull()).ToArray<DSFamiliesArticles.ArticlesTarifesRow>();
                        DSGrupColors.GrupColorsRow[] colorsNotDeleted = _gestorGrupColors.DataSet.GrupColors.Where(rowColor => rowColor.RowState != DataRowState.Deleted).ToArray<DSGrupColors.GrupColorsRow>();
                        DSEntitats.ProveidorsGrupsColorsRow[] colorProvNotDeleted = _gestorProveidors.DataSet.ProveidorsGrupsColors.Where(provcolor => provcolor.RowState != DataRowState.Deleted).ToArray<DSEntitats.ProveidorsGrupsColorsRow>();

                        DSGrupColors.GrupColorsRow[] rowsColors = (from rowColor in colorsNotDeleted
                                                                   join provcolor in colorProvNotDeleted on rowColor.Id_GrupColors equals provcolor.Id_GrupColors
                                                                   where rowColor.RowState != DataRowState.Deleted
                                                                   && provcolor.RowState != DataRowState.Deleted
                                                                   select rowColor).ToArray();
                        
                        // Tariffs exist for the supplier but none has a colour group: a warning is
                        // shown and the colour list is not rebound.
                        if(notDeleted.Length != 0)
                        {
                            // Example: supplier colours A, B and C, and an existing tariff for
                            // series 5 with colour A. With series 5 selected, B and C are offered;
                            // with no series selected, all three are offered unless a tariff
                            // without series already uses one of them. Both branches replace the
                            // list built just above.
                            if (searchingControlSerie.SelectedItem != null)
                                rowsColors = (from rowColor in colorsNotDeleted
                                              join provcolor in colorProvNotDeleted on rowColor.Id_GrupColors equals provcolor.Id_GrupColors
                                              where rowColor.RowState != DataRowState.Deleted
                                              && provcolor.RowState != DataRowState.Deleted
                                              && !(from taula in _gestorArticles.DataSet.ArticlesTarifes
                                                   where taula.RowState != DataRowState.Deleted
                                                   && taula.Id_Proveidor == provcolor.Id_Proveidor
                                                   && !taula.IsId_GrupColorsNull()
                                                   && !taula.IsId_SerieNull()
                                                   && taula.Id_Serie == (int)searchingControlSerie.SelectedItem
                                                   select taula.Id_GrupColors).Contains(rowColor.Id_GrupColors)
                                              select rowColor).ToArray();
                            else
                                rowsColors = (from rowColor in colorsNotDeleted
                                              join provcolor in colorProvNotDeleted on rowColor.Id_GrupColors equals provcolor.Id_GrupColors
                                              where rowColor.RowState != DataRowState.Deleted
                                              && provcolor.RowState != DataRowState.Deleted
                                              && !(from taula in _gestorArticles.DataSet.ArticlesTarifes
                                                   where taula.RowState != DataRowState.Deleted
                                                   && taula.Id_Proveidor == provcolor.Id_Proveidor
                                                   && !taula.IsId_GrupColorsNull()
                                                   && taula.IsId_SerieNull()
                                                   select taula.Id_GrupColors).Contains(rowColor.Id_GrupColors)
                                              select rowColor).ToArray();
                            
                            // If every colour is already taken for this series choice, a warning
                            // is shown and the previously bound list stays in place.
                            if (rowsColors.Length != 0)
                            {
                                searchingControlColor.Owner = this;
                                searchingControlColor.RowBinding = _editingRow;
                                using (DataSet merging = new DataSet())
                                {
                                    merging.Merge(rowsColors);
                                    searchingControlColor.BrowseDataSet = merging;
                                    searchingControlColor.ReBinding();
                                    // In modify mode the colour is fixed, so the box stays
                                    // disabled even though its list is rebuilt.
                                    searchingControlColor.IsEnabled = !_modifing;
                                }
                            }
                            else
                                MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_ArticlesTarifes_7, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                        else
                            MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_ArticlesTarifes_8, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    }
                    else
                    {
                        DSGrupColors.GrupColorsRow[] colorsNotDeleted = _gestorGrupColors.DataSet.GrupColors.Where(rowColor => rowColor.RowState != DataRowState.Deleted).ToArray<DSGrupColors.GrupColorsRow>();
                        DSEntitats.ProveidorsGrupsColorsRow[] colorProvNotDeleted = _gestorProveidors.DataSet.ProveidorsGrupsColors.Where(provcolor => provcolor.RowState != DataRowState.Deleted).ToArray<DSEntitats.ProveidorsGrupsColorsRow>();

                        // No tariff of this supplier exists yet, so only colour groups already
                        // used by a tariff of the colour link's supplier are excluded; the box is
                        // enabled in either mode, even if the list is empty.
                        DSGrupColors.GrupColorsRow[] rowsColors = (from rowColor in colorsNotDeleted
                                                                   join provcolor in colorProvNotDeleted on rowColor.Id_GrupColors equals provcolor.Id_GrupColors
                                                                   where rowColor.RowState != DataRowState.Deleted
                                                                   && provcolor.RowState != DataRowState.Deleted
                                                                   && !(from taula in _gestorArticles.DataSet.ArticlesTarifes
                                                                        where taula.RowState != DataRowState.Deleted
                                                                        && taula.Id_Proveidor == provcolor.Id_Proveidor
                                                                        && !taula.IsId_GrupColorsNull()
                                                                        select taula.Id_GrupColors).Contains(rowColor.Id_GrupColors)
                                                                   select rowColor).ToArray();

                        searchingControlColor.RowBinding = _editingRow;
                        using (DataSet merging = new DataSet())
                        {
                            merging.Merge(rowsColors);
                            searchingControlColor.BrowseDataSet = merging;
                            searchingControlColor.ReBinding();
                            searchingControlColor.IsEnabled = true;
                        }
                    }
                }
                else
                {
                    searchingControlColor.IsEnabled = false; //Si el proveedor no tiene colores no deja elegir ninguno.
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_ArticlesTarifes_9, TelleZo.Resources.idiomas.idiomas.mb_atencion, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                }
            }
        }

        /// <summary>
        /// Called only from the Loaded handler in modify mode: both colour boxes receive the full
        /// colour group list, disabled, so the saved colour and base colour can be shown. The
        /// amount boxes are then enabled according to whether the row has a base colour.
        /// </summary>
        private void CarregarTotsColors()
        {
            using (Sys.CoreGestor.BLL.GrupColors.GrupColors gestorColors = new Sys.CoreGestor.BLL.GrupColors.GrupColors())
            {
                gestorColors.fillAllGrupColors();

                //Búsqueda de color de seleccionable en el proveedor
                searchingControlColor.RowBinding = _editingRow;
                searchingControlColor.BrowseDataSet = gestorColors.DataSet;
                searchingControlColor.ReBinding();
                searchingControlColor.IsEnabled = !_modifing; //Si estamos en modificar no cambiar el color

                searchingControlColorBase.RowBinding = _editingRow;
                searchingControlColorBase.BrowseDataSet = gestorColors.DataSet;
                searchingControlColorBase.ReBinding();
                searchingControlColorBase.IsEnabled = !_modifing; //Si estamos en modificar no cambiar el color
            }

            //Si el registro de la tarifa no tiene el colorBase null repercutimos los cambios.
            //si tiene el color base null no, solo hacemos cambios si es un color nuevo
            //no seleccionable.
            if (_editingRow.IsId_GrupColorsBaseNull())
            {
                // Without a base colour the tariff is priced directly: cost, discount and
                // increment are editable, and the base increment is not.
                TxtPreuCost.IsEnabled = true;
                TxtDescompte.IsEnabled = true;
                TxtIncrement.IsEnabled = true;
                TxtIncrementBase.IsEnabled = false;
            }
            else
            {
                // With a base colour only the base increment is editable and Apply is disabled,
                // matching what happens when a base colour is picked in the base-colour box.
                TxtPreuCost.IsEnabled = false;
                TxtDescompte.IsEnabled = false;
                TxtIncrement.IsEnabled = false;
                TxtIncrementBase.IsEnabled = true;
                BtAplicar.IsEnabled = false;
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Guards against releasing the managers twice when Dispose is called more than once.
        /// </summary>
        bool disposed = false;

        public void Dispose()
        {
            Dispose(true); //'true' diu que d'això s'encarrega el codi i no el garbage collector.

            GC.Collect(); //Llançem manualment el garbage collector
        }

        /// <summary>
        /// With disposing true, disposes each manager that is not null, including the caller's
        /// article manager, drops the edited row reference and detaches the event handlers; the
        /// audit manager is not disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (_gestorProveidors != null)
                        _gestorProveidors.Dispose();

                    if (_gestorTarifes != null)
                        _gestorTarifes.Dispose();

                    if (_gestorGrupColors != null)
                        _gestorGrupColors.Dispose();

                    if (_gestorTipusIva != null)
                        _gestorTipusIva.Dispose();

                    if (_gestorSeries != null)
                        _gestorSeries.Dispose();

                    if (_gestorArticles != null)
                        _gestorArticles.Dispose();

                    if (_editingRow != null)
                        _editingRow = null;

                    //Desregistramos els events
                    this.Loaded -= new RoutedEventHandler(ArticlesTarifes_Loaded);
                    // Handlers are removed with new delegate instances, which works because
                    // delegate removal matches by target and method.
                    searchingControlProveidor.ValueChanged -= new Controls.SearchingControl.ValueChangedEventHandler(searchingControlProveidor_ValueChanged);
                    searchingControlSerie.ValueChanged -= new Controls.SearchingControl.ValueChangedEventHandler(searchingControlSerie_ValueChanged);
                    searchingControlColor.ValueChanged -= new Controls.SearchingControl.ValueChangedEventHandler(searchingControlColor_ValueChanged);
                    searchingControlColorBase.ValueChanged -= new Controls.SearchingControl.ValueChangedEventHandler(searchingControlColorBase_ValueChanged);
                    BtAcceptar.Click -= new RoutedEventHandler(BtAcceptar_Click);
                    BtAplicar.Click -= new RoutedEventHandler(BtAplicar_Click);
                    BtCancelar.Click -= new RoutedEventHandler(BtCancelar_Click);
                    this.MouseLeftButtonDown -= new MouseButtonEventHandler(Window_MouseLeftButtonDown);

                }
            }
            // Once set, every later call skips the release block.
            disposed = true;
        }

        #endregion
    }
}
