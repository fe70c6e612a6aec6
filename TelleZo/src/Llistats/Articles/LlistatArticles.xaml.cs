/*
 * A WPF user control that lists articles in a Telerik grid, filters them by a free-text search and
 * a supplier combo, and opens editor panes to add or edit an article or deletes it. All work goes
 * through one BackgroundWorker, and the string in _arguments picks the mode. DoWork handles the
 * data work off the UI thread: loading the list, or checking and deleting an article.
 * RunWorkerCompleted runs on the UI thread and rebinds the grid or opens the editor pane. The full
 * list stays in _gestorArticles. Each filter copies the matching rows into a fresh
 * DSFamiliesArticles and binds the grid to that copy, never to the full list. Dispose releases the
 * gestor and worker and unhooks handlers, and the exit button calls it before the document closes.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Threading;
using TelleZo.Controls;
using TelleZo.Editors.Articles;
using TelleZo.Llistats;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.Documents.Venda;
using Sys.CoreGestor.BLL.Proveidors;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.FamiliesArticles;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Docking;

namespace TelleZo.Llistats.Articles
{
    public partial class LlistatArticles : UserControl
    {
        #region Variables

        /// <summary>
        /// Holds the full article list and the article-supplier links filled by
        /// fillLlistatArticles. Search, the supplier filter and the refresh after loading all read
        /// from this instance.
        /// </summary>
        private Article _gestorArticles = new Article();
        /// <summary>
        /// Shared by every action. BackgroundWorker throws if RunWorkerAsync is called while it is
        /// busy, so each starter checks IsBusy first; a click made while work is running is
        /// dropped.
        /// </summary>
        private BackgroundWorker _backgroundWorker = new BackgroundWorker();
        /// <summary>
        /// Row picked for editing; RunWorkerCompleted reads its Id_Article and Referencia to find
        /// or build the editor pane.
        /// </summary>
        private DSFamiliesArticles.LlistaArticlesRow _rowArticle= null;
        /// <summary>
        /// Row picked for deletion; DoWork reads its Id_Article on the worker thread.
        /// </summary>
        private DSFamiliesArticles.LlistaArticlesRow _rowArticles = null;
        /// <summary>
        /// Result of the last delete's Save. RunWorkerCompleted refreshes the grid after a delete
        /// only when this is true.
        /// </summary>
        private bool _saved;
        /// <summary>
        /// Mode of the current background run: "Loading", "Deleting", "Adding" or "Editing". It is
        /// set on the UI thread before RunWorkerAsync, and both worker handlers compare against
        /// these exact strings.
        /// </summary>
        private string _arguments;
        /// <summary>
        /// Pane group that receives editor panes and in which documents are searched for and
        /// closed. It must be set before Add, Edit, Delete or Exit is used.
        /// </summary>
        public RadPaneGroup RadPaneGroup;
        /// <summary>
        /// Last editor form opened from this list; Dispose disposes it.
        /// </summary>
        private FrmArticles Articles = null;

        #endregion

        #region Constructor

        public LlistatArticles()
        {
            InitializeComponent();

            // Builds the grid columns up front, because HasColumnsMatches and Dispose both read
            // RadGridArticles.Columns.
            InicialitzarArticles();

            _gestorArticles.SenseHerencia = true;

            RadGridArticles.IsReadOnly = true;
            
            _backgroundWorker.DoWork += _backgroundWorker_DoWork;
            _backgroundWorker.RunWorkerCompleted += _backgroundWorker_RunWorkerCompleted;

            // Keeps Edit and Delete enabled only while the grid shows at least one row.
            RadGridArticles.Items.CollectionChanged += Items_CollectionChanged;

            this.Loaded += LlistatArticles_Loaded;
            // Fills the supplier combo. Its SelectedValue is an Id_Proveidor, which both supplier
            // filters cast to long.
            using (Proveidor proveidor = new Proveidor())
            {
                proveidor.fillAllProveidorsNom();
                CmbProveedor.ItemsSource = proveidor.DataSet.ProveidorsVista.OrderBy(g => g.NomFiscal);
                CmbProveedor.DisplayMemberPath = "NomFiscal";
                CmbProveedor.SelectedValuePath = "Id_Proveidor";
            }
        }

        private void LlistatArticles_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_backgroundWorker.IsBusy)
            {
                // The first load happens when the control is shown, not in the constructor.
                _arguments = "Loading";
                busyIndicator.BusyContent =
                    TelleZo.Resources.idiomas.idiomas.cargando_articulos;
                busyIndicator.IsBusy = true;
                _backgroundWorker.RunWorkerAsync();
            }
        }

        #endregion

        #region BackGround

        /// <summary>
        /// Runs on a thread-pool thread. Any UI work here is posted with Dispatcher.BeginInvoke,
        /// which returns at once without waiting for the UI.
        /// </summary>
        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            if (_arguments == "Loading")
            {
                _gestorArticles.fillLlistatArticles();
            }

            // An article is deleted only if no sales quote, delivery note or invoice line refers
            // to it.
            if (_arguments == "Deleting")
            {
                PressupostVenda gestorPresVenda = new PressupostVenda();
                gestorPresVenda.fillPressupostosLiniesByArticle(_rowArticles.Id_Article);

                AlbaraVenda gestorAlbaraVenda = new AlbaraVenda();
                gestorAlbaraVenda.fillAlbaransLiniesByArticle(_rowArticles.Id_Article);

                FacturaVenda gestorFacturaVenda = new FacturaVenda();
                gestorFacturaVenda.fillFacturesLiniesByArticle(_rowArticles.Id_Article);

                // Adds up the references across the six line tables and ignores rows marked
                // Deleted. For example, one quote line plus two invoice lines give 3, so the
                // delete is refused with the warning below.
                int liniesArticles = gestorPresVenda.DataSet.PressupostosVendaLinies.Cast<DSDocuments.PressupostosVendaLiniesRow>().Where(rowLinPre => rowLinPre.RowState != System.Data.DataRowState.Deleted && !rowLinPre.IsId_ArticleNull() && rowLinPre.Id_Article == _rowArticles.Id_Article).ToList().Count();
                liniesArticles += gestorPresVenda.DataSet.PressupostosVendaLiniesContent.Cast<DSDocuments.PressupostosVendaLiniesContentRow>().Where(rowLinPreCont => rowLinPreCont.RowState != System.Data.DataRowState.Deleted && rowLinPreCont.Id_Article == _rowArticles.Id_Article).ToList().Count();
                liniesArticles += gestorAlbaraVenda.DataSet.AlbaransVendaLinies.Cast<DSDocuments.AlbaransVendaLiniesRow>().Where(rowLinAlb => rowLinAlb.RowState != System.Data.DataRowState.Deleted && !rowLinAlb.IsId_ArticleNull() && rowLinAlb.Id_Article == _rowArticles.Id_Article).ToList().Count();
                liniesArticles += gestorAlbaraVenda.DataSet.AlbaransVendaLiniesContent.Cast<DSDocuments.AlbaransVendaLiniesContentRow>().Where(rowLinAlbCont => rowLinAlbCont.RowState != System.Data.DataRowState.Deleted && rowLinAlbCont.Id_Article == _rowArticles.Id_Article).ToList().Count();
                liniesArticles += gestorFacturaVenda.DataSet.FacturesVendaLinies.Cast<DSDocuments.FacturesVendaLiniesRow>().Where(rowLinFac => rowLinFac.RowState != System.Data.DataRowState.Deleted && !rowLinFac.IsId_ArticleNull() && rowLinFac.Id_Article == _rowArticles.Id_Article).ToList().Count();
                liniesArticles += gestorFacturaVenda.DataSet.FacturesVendaLiniesContent.Cast<DSDocuments.FacturesVendaLiniesContentRow>().Where(rowLinFacCont => rowLinFacCont.RowState != System.Data.DataRowState.Deleted && rowLinFacCont.Id_Article == _rowArticles.Id_Article).ToList().Count();

                if (liniesArticles == 0)
                {
                    Article gestorDeleteArticle = new Article();
                    // Loads the single article into a separate gestor, marks its row Deleted and
                    // lets Save write the deletion.
                    gestorDeleteArticle.fillArticle(_rowArticles.Id_Article, false);
                    gestorDeleteArticle.FilaArticle.Delete();

                    _saved = gestorDeleteArticle.Save();
                    if (!_saved)
                    {
                        // Posted to the UI thread because the dialog cannot be created on this
                        // thread. RejectChanges below runs straight away and does not wait for the
                        // dialog.
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, () =>
                        {
                            var notificacio = new Notificacio(Notificacio.TipusMissatge.Advertencia, TelleZo.Resources.idiomas.idiomas.mb_llistatarticles_1, TelleZo.Resources.idiomas.idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                            notificacio.ShowDialog();
                            notificacio.Dispose();
                        }
                        );
                        // Brings the article row back to its unchanged state before the gestor is
                        // disposed.
                        gestorDeleteArticle.DataSet.RejectChanges();
                    }
                    else
                    {
                        // Reloads the full list here on the worker thread, so the completion
                        // handler can rebind without the deleted article.
                        _gestorArticles.fillLlistatArticles();
                        this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, () =>
                        {
                            // Closes any open editor for this article. The name "Article"+Id
                            // matches the pane name given in the Editing branch.
                            Functions.TancarDocument(RadPaneGroup, "Article" + _rowArticles.Id_Article, "Articles");
                        }
                        );
                    }

                    gestorDeleteArticle.Dispose();
                }
                else
                {
                    // The article is still referenced, so nothing is deleted.
                    this.Dispatcher.BeginInvoke(DispatcherPriority.Normal, () =>
                    {
                        var notificacio = new Notificacio(Notificacio.TipusMissatge.Advertencia, TelleZo.Resources.idiomas.idiomas.mb_llistatarticles_2, TelleZo.Resources.idiomas.idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                        notificacio.ShowDialog();
                        notificacio.Dispose();
                    }
                    );
                }

                gestorAlbaraVenda.Dispose();
                gestorFacturaVenda.Dispose();
                gestorPresVenda.Dispose();
            }

            // Adding and Editing do no background work and only wait here. The editor form and its
            // pane are built in RunWorkerCompleted on the UI thread.
            if (_arguments == "Adding" || _arguments == "Editing")
            {
                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Runs on the UI thread once DoWork returns, whichever mode ran.
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // After an error only the refresh is skipped. The Adding or Editing blocks below still
            // run, and the busy indicator is always cleared at the end.
            if (e.Error != null)
                MessageBox.Show(e.Error.Message);
            else if (_arguments == "Loading" || (_arguments == "Deleting" && _saved))
            {
                // Covers a finished run that left the list unloaded. The fill then runs on the UI
                // thread.
                if (!_gestorArticles.Loaded)
                    _gestorArticles.fillLlistatArticles();

                // Reapplies the active filter in this order: text search first, which also applies
                // any selected supplier, then supplier only, otherwise every row. With the text
                // "AB" and a supplier selected, Search handles both.
                if (txtSearchText.Text.Length > 0)
                    Search();
                else if (CmbProveedor.SelectedValue != null && (long)CmbProveedor.SelectedValue != -1)
                    CmbProveedor_SelectionChanged(sender, null);
                else
                {
                    var articles = _gestorArticles.DataSet.LlistaArticles.Cast<DSFamiliesArticles.LlistaArticlesRow>().
                        Where(art => art.RowState != System.Data.DataRowState.Deleted).ToArray();
                    using (DSFamiliesArticles ds = new DSFamiliesArticles())
                    {

                        // Turning off constraint checks lets Merge take this subset of rows
                        // without their related rows in the other tables.
                        ds.EnforceConstraints = false;
                        ds.Merge(articles);
                        this.RadGridArticles.DataContext = ds;
                        this.RadGridArticles.ItemsSource = ds.LlistaArticles;
                        RadGridArticles.Rebind();

                    }                  
                    articles = null;                    
                }                      
            }

            // The new-article pane is named just "Article", with no Id. So the Editing lookup by
            // "Article"+Id never finds it, and each Add opens its own pane.
            if (_arguments == "Adding")
            {
                Articles = new FrmArticles();
                Articles.RadPaneGroup = RadPaneGroup;
                Articles.NouArticle();

                RadDocumentPane paneArticle = new RadDocumentPane();
                paneArticle.CanUserClose = false;
                paneArticle.CanFloat = false;
                paneArticle.CanUserPin = false;
                paneArticle.Header = TelleZo.Resources.idiomas.idiomas.articulo_nuevo;
                paneArticle.Name = "Article";
                Articles.Nom = "Article";
                paneArticle.Content = Articles;
                RadPaneGroup.AddItem(paneArticle, DockPosition.Center);
            }

            if (_arguments == "Editing")
            {
                int docFind;
                // Looks for an open pane named "Article"+Id. A result above 0 means it is already
                // open, and it is selected instead of opening a second one.
                docFind = Functions.BuscarDocument(RadPaneGroup, "Article" + _rowArticle.Id_Article.ToString());
                if (docFind <= 0)
                {

                    Articles = new FrmArticles();
                    Articles.RadPaneGroup = RadPaneGroup;
                    Articles.EditarArticle(_rowArticle.Id_Article);

                    RadDocumentPane paneArticle = new RadDocumentPane();
                    paneArticle.CanUserClose = false;
                    paneArticle.CanFloat = false;
                    paneArticle.CanUserPin = false;
                    paneArticle.Header = TelleZo.Resources.idiomas.idiomas.articulo + " "  + _rowArticle.Referencia;
                    paneArticle.Name = "Article" + _rowArticle.Id_Article.ToString();
                    Articles.Nom = "Article";
                    paneArticle.Content = Articles;
                    RadPaneGroup.AddItem(paneArticle, DockPosition.Center);
                }
                else
                {
                    RadPaneGroup.SelectedItem = RadPaneGroup.Items[docFind];
                }
            }

            // Cleared whatever the mode or outcome.
            busyIndicator.IsBusy = false;
        }
        #endregion

        #region Event Handlers

        private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            BtnEditar.IsEnabled = BtnEliminar.IsEnabled = RadGridArticles.Items.Count > 0;
        }

        #region Afegir/Editar/Eliminar

        private void BtnAfegir_Click(object sender, RoutedEventArgs e)
        {
            if (!_backgroundWorker.IsBusy)
            {
                _arguments = "Adding";
                busyIndicator.BusyContent =
                    TelleZo.Resources.idiomas.idiomas.creando_articulo;
                busyIndicator.IsBusy = true;
                _backgroundWorker.RunWorkerAsync();
            }
        }

        private void BtnEditar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridArticles.SelectedItem != null)
            {
                // The selected row is stored even when the worker is busy; in that case the click
                // does nothing else.
                _rowArticle = (DSFamiliesArticles.LlistaArticlesRow)RadGridArticles.SelectedItem;

                if (!_backgroundWorker.IsBusy)
                {
                    _arguments = "Editing";
                    busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_articulo + " " + _rowArticle.Referencia + "...";
                    busyIndicator.IsBusy = true;
                    _backgroundWorker.RunWorkerAsync();
                }
            }
        }

        private void BtnEliminar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridArticles.SelectedItem != null)
            {
                _rowArticles = (DSFamiliesArticles.LlistaArticlesRow)RadGridArticles.SelectedItem;

                // Asks for confirmation. Characters 13 and 10 add a CR LF line break before the
                // warning that the delete cannot be undone.
                if (MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_llistatarticles_3 + _rowArticles.Referencia + "?" + Strings.Chr(13) + Strings.Chr(10) + TelleZo.Resources.idiomas.idiomas.mb_el_proceso_no_se_puede_revertir,
                        TelleZo.Resources.idiomas.idiomas.mb_eliminacion_registro, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    if (!_backgroundWorker.IsBusy)
                    {
                        _arguments = "Deleting";
                        busyIndicator.BusyContent =
                            TelleZo.Resources.idiomas.idiomas.eliminando_articulo;
                        busyIndicator.IsBusy = true;
                        _backgroundWorker.RunWorkerAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Resets the filters and reloads. Setting SelectedIndex to -1 raises SelectionChanged,
        /// which does nothing for a negative index. With empty text and no supplier, the refresh
        /// after loading binds every row.
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            txtSearchText.Text = "";
            CmbProveedor.SelectedIndex = -1;
            if (!_backgroundWorker.IsBusy)
            {
                _arguments = "Loading";
                busyIndicator.BusyContent =
                    TelleZo.Resources.idiomas.idiomas.cargando_articulos;
                busyIndicator.IsBusy = true;
                _backgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Also called directly from RunWorkerCompleted with null args. It shows only the articles
        /// linked to the selected supplier that also match the search text.
        /// </summary>
        private void CmbProveedor_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (CmbProveedor.SelectedIndex >= 0)
            {
                // Counts the supplier's non-deleted links first. With no links at all, the grid is
                // emptied.
                int provProperty = _gestorArticles.DataSet.ArticlesProveidors.Cast<DSFamiliesArticles.ArticlesProveidorsRow>().Where(rowProv => rowProv.RowState != System.Data.DataRowState.Deleted && rowProv.Id_Proveidor == (long)CmbProveedor.SelectedValue).Count();

                if (provProperty > 0)
                {
                    // Joins articles to their supplier links on Id_Article. An article can come
                    // out once for each link row that matches the supplier.
                    var articles = _gestorArticles.DataSet.LlistaArticles.Cast<DSFamiliesArticles.LlistaArticlesRow>().Join(_gestorArticles.DataSet.ArticlesProveidors.Cast<DSFamiliesArticles.ArticlesProveidorsRow>(), row => row.Id_Article, rowProv => rowProv.Id_Article, (row, rowProv) => new { row, rowProv })
                    .Where(a => a.row.RowState != System.Data.DataRowState.Deleted && a.rowProv.RowState != System.Data.DataRowState.Deleted && a.rowProv.Id_Proveidor == (long)CmbProveedor.SelectedValue
                        && HasColumnsMatches(a.row)).Select(a => a.row).ToArray();
                    using (DSFamiliesArticles ds = new DSFamiliesArticles())
                    {
                        ds.EnforceConstraints = false;
                        ds.Merge(articles);

                        this.RadGridArticles.DataContext = ds;
                        this.RadGridArticles.ItemsSource = ds.LlistaArticles;
                        RadGridArticles.Rebind();
                    }
                    articles = null;
                }
                else
                {
                    // The supplier has links, but here the grid is unbound so it shows nothing.
                    RadGridArticles.DataContext = null;
                    RadGridArticles.ItemsSource = null;
                    RadGridArticles.Rebind();
                }
            }
        }

        #endregion    
        #region Exportar

        private void BtnExportar_Click(object sender, RoutedEventArgs e)
        {
            int pageSize = radDataPager1.PageSize;
            // A page size of 0 turns off paging, so the export covers the whole list and not just
            // the page on screen. The previous size is restored afterwards.
            radDataPager1.PageSize = 0;
            LlistatBase.Instance.ExportToExcelAction(RadGridArticles);
            radDataPager1.PageSize = pageSize;
        }

        #endregion
        #region Doble click

        private void RadGridArticles_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click behaves like the Edit button and opens the selected row.
            BtnEditar_Click(sender, e);
        }

        #endregion
        #region Botó Sortir

        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            // Releases resources and unhooks handlers before the "Articles" document is closed.
            Dispose();
            Functions.TancarDocument(RadPaneGroup, "Articles", "Home");
        }

        #endregion
        #region Búsqueda

        private void Text_KeyDown(object sender, KeyEventArgs e)
        {
            // Blocks any key that neither helper accepts, so that key never reaches the search
            // box.
            if (!TelleZo.Resources.Helpers.IsValidKey(e) && !TelleZo.Resources.Helpers.IsValidLetterKey(e))
                e.Handled = true;
        }

        private void Text_KeyUp(object sender, KeyEventArgs e)
        {
            // Each key release reruns the whole filter over the full list.
            Search();
        }

        #endregion

        #endregion

        #region Functions

        private void InicialitzarArticles()
        {
            // Columns are defined in code. Each UniqueName equals a column name in LlistaArticles,
            // because HasColumnsMatches reads row[UniqueName] to search.
            RadGridArticles.Columns.Clear();
            RadGridArticles.AutoGenerateColumns = false;

            var col_Id_Article = new Telerik.Windows.Controls.GridViewDataColumn();
            col_Id_Article.Header = TelleZo.Resources.idiomas.idiomas.id;
            col_Id_Article.UniqueName = "Id_Article";
            col_Id_Article.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Id_Article]"));
            col_Id_Article.Width = new GridViewLength(5, GridViewLengthUnitType.Pixel);
            col_Id_Article.IsReadOnly = true;
            // Hidden, but HasColumnsMatches still searches it, so typing digits can match an
            // article by its Id.
            col_Id_Article.IsVisible = false;

            var col_Referencia = new Telerik.Windows.Controls.GridViewDataColumn();
            col_Referencia.Header = TelleZo.Resources.idiomas.idiomas.referencia;
            col_Referencia.UniqueName = "Referencia";
            col_Referencia.Width = 100;
            col_Referencia.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Referencia]"));

            var col_Descripcio = new Telerik.Windows.Controls.GridViewDataColumn();
            col_Descripcio.Header = TelleZo.Resources.idiomas.idiomas.descripcion;
            col_Descripcio.UniqueName = "Descripcio";
            col_Descripcio.Width = 200;
            col_Descripcio.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Descripcio]"));

            var col_Familia = new Telerik.Windows.Controls.GridViewDataColumn();
            col_Familia.Header = TelleZo.Resources.idiomas.idiomas.familia;
            col_Familia.UniqueName = "NomFamilia";
            col_Familia.SetBinding(Selector.SelectedValueProperty, new System.Windows.Data.Binding("[NomFamilia]"));

            var col_Material = new Telerik.Windows.Controls.GridViewComboBoxColumn();
            col_Material.Header = TelleZo.Resources.idiomas.idiomas.tipo_material;
            col_Material.UniqueName = "Id_TipusMaterial";
            // The grid shows the Nom from the list, but the row holds the id. The text search
            // therefore tests the raw Id_TipusMaterial value, not the name shown.
            col_Material.SetBinding(Selector.SelectedValueProperty, new System.Windows.Data.Binding("[Id_TipusMaterial]"));
            col_Material.ItemsSource = Article.getListTipusMaterial();
            col_Material.DisplayMemberPath = "Nom";
            col_Material.SelectedValueMemberPath = "Id_TipusMaterial";

            var col_Calcul = new Telerik.Windows.Controls.GridViewComboBoxColumn();
            col_Calcul.Header = TelleZo.Resources.idiomas.idiomas.tipo_calculo;
            col_Calcul.UniqueName = "Id_TipusCalcul";
            col_Calcul.SetBinding(Selector.SelectedValueProperty, new System.Windows.Data.Binding("[Id_TipusCalcul]"));
            // The calculation-type names come only from the list for MaterialVidre.
            col_Calcul.ItemsSource = _gestorArticles.getListTipusCalculs(Article.TipusMaterial.MaterialVidre);
            col_Calcul.DisplayMemberPath = "Nom";
            col_Calcul.SelectedValueMemberPath = "Id_TipusCalcul";

            var col_Partida = new Telerik.Windows.Controls.GridViewDataColumn();
            col_Partida.Header = TelleZo.Resources.idiomas.idiomas.partida;
            col_Partida.UniqueName = "NomPartida";
            col_Partida.SetBinding(Selector.SelectedValueProperty, new System.Windows.Data.Binding("[NomPartida]"));

            var col_DescripcioPres = new Telerik.Windows.Controls.GridViewDataColumn();
            col_DescripcioPres.Header = TelleZo.Resources.idiomas.idiomas.descripcion_presupuesto;
            col_DescripcioPres.UniqueName = "DescripcioPressupost";
            col_DescripcioPres.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[DescripcioPressupost]"));

            // The order of these Add calls matters, because Dispose clears bindings by column
            // index.
            RadGridArticles.Columns.Add(col_Id_Article);
            RadGridArticles.Columns.Add(col_Referencia);
            RadGridArticles.Columns.Add(col_Descripcio);
            RadGridArticles.Columns.Add(col_Familia);
            RadGridArticles.Columns.Add(col_Material);
            RadGridArticles.Columns.Add(col_Calcul);
            RadGridArticles.Columns.Add(col_Partida);
            RadGridArticles.Columns.Add(col_DescripcioPres);
        }

        private void Search()
        {
            // If the full list is empty, the grid is left as it is.
            if (_gestorArticles.DataSet.LlistaArticles.Rows.Count > 0)
                {
                    if (CmbProveedor.SelectedIndex >= 0)
                    {
                        int provProperty = _gestorArticles.DataSet.ArticlesProveidors.Cast<DSFamiliesArticles.ArticlesProveidorsRow>().Where(rowProv => rowProv.RowState != System.Data.DataRowState.Deleted && rowProv.Id_Proveidor == (long)CmbProveedor.SelectedValue).Count();

                        if (provProperty > 0)
                        {
                            var articles = _gestorArticles.DataSet.LlistaArticles.Cast<DSFamiliesArticles.LlistaArticlesRow>().Join(_gestorArticles.DataSet.ArticlesProveidors.Cast<DSFamiliesArticles.ArticlesProveidorsRow>(), row => row.Id_Article, rowProv => rowProv.Id_Article, (row, rowProv) => new { row, rowProv })
                            .Where(a => a.row.RowState != System.Data.DataRowState.Deleted && a.rowProv.RowState != System.Data.DataRowState.Deleted && a.rowProv.Id_Proveidor == (long)CmbProveedor.SelectedValue
                                && HasColumnsMatches(a.row)).Select(a => a.row).ToArray();
                            using (DSFamiliesArticles ds = new DSFamiliesArticles())
                            {
                                ds.EnforceConstraints = false;
                                ds.Merge(articles);
                                this.RadGridArticles.DataContext = ds;
                                this.RadGridArticles.ItemsSource = ds.LlistaArticles;
                                RadGridArticles.Rebind();
                            }
                            articles = null;
                        }
                        else
                        {
                            this.RadGridArticles.DataContext = null;
                            this.RadGridArticles.ItemsSource = null;
                            RadGridArticles.Rebind();
                        }
                    }
                    else
                    {
                        // Counts first so that an empty result unbinds the grid instead of binding
                        // an empty copy.
                        int rowCount = _gestorArticles.DataSet.LlistaArticles.Cast<DSFamiliesArticles.LlistaArticlesRow>().Where(row => row.RowState != System.Data.DataRowState.Deleted && HasColumnsMatches(row)).Count();

                        if (rowCount > 0)
                        {
                            var articles = _gestorArticles.DataSet.LlistaArticles.Cast<DSFamiliesArticles.LlistaArticlesRow>().
                                Where(row => row.RowState != System.Data.DataRowState.Deleted && HasColumnsMatches(row)).ToArray();
                            using (DSFamiliesArticles ds = new DSFamiliesArticles())
                            {
                                ds.EnforceConstraints = false;
                                ds.Merge(articles);
                                this.RadGridArticles.DataContext = ds;
                                this.RadGridArticles.ItemsSource = ds.LlistaArticles;
                                RadGridArticles.Rebind();
                            }
                            articles = null;
                        }
                        else
                        {
                            this.RadGridArticles.DataContext = null;
                            this.RadGridArticles.ItemsSource = null;
                            RadGridArticles.Rebind();
                        }
                    }
                }
            }

        // returns true if one of the columns has text that matches
        private bool HasColumnsMatches(System.Data.DataRow row)
        {
            // Starts false and becomes true only at the first column that matches.
            bool result = false;
            // Blank or whitespace-only text matches every row, so the filters then depend only on
            // the supplier.
            if (txtSearchText.Text.Trim().Length == 0)
                return true;

            // The search text is used as a regular expression pattern. Both sides are upper-cased,
            // so the match ignores case: "ab" matches "Cable". Characters with regex meaning act
            // as pattern syntax, and an invalid pattern such as "(" matches no row.
            System.Text.RegularExpressions.Regex regex;
            try
            {
                // The pattern is rebuilt on every call, which means once for every row being
                // filtered.
                regex = new System.Text.RegularExpressions.Regex(txtSearchText.Text.Trim().ToUpper());
            }
            catch (ArgumentException)
            {
                return false;
            }
            // Walks every grid column, hidden ones included, and stops at the first match.
            foreach (Telerik.Windows.Controls.GridViewColumn dataColumn in RadGridArticles.Columns)
            {
                if (dataColumn.UniqueName != null && dataColumn.UniqueName.Length > 0)
                {
                    // Grid columns with no matching DataTable column are skipped, not treated as
                    // errors.
                    if (row.Table.Columns.Contains(dataColumn.UniqueName))
                    {
                        // A DBNull value turns into an empty string, which a pattern like "A" does
                        // not match.
                        if (regex.IsMatch(row[dataColumn.UniqueName].ToString().ToUpper()))
                        {
                            result = true;
                            break;
                        }
                    }
                }
            }
            regex = null;
            return result;

        }

        #endregion

        #region Dispose
        
        /// <summary>
        /// Forces a garbage collection after releasing resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.Collect();
        }

        private bool disposed = false;
        protected virtual void Dispose(bool disposing)
        {
            // The disposed flag makes any later call do nothing.
            if (!disposed)
            {
                if (disposing)
                {
                    if (_gestorArticles != null)
                        _gestorArticles.Dispose();

                    if (_backgroundWorker != null)
                        _backgroundWorker.Dispose();

                    if (_rowArticle != null)
                        _rowArticle = null;

                    if (_rowArticles != null)
                        _rowArticles = null;

                    if (Articles != null)
                        Articles.Dispose();

                    //Binding
                    //Columns
                    BindingOperations.ClearBinding((DependencyObject)RadGridArticles.Columns[0], TextBlock.TextProperty);
                    // These indexes depend on the column order set in InicialitzarArticles.
                    BindingOperations.ClearBinding((DependencyObject)RadGridArticles.Columns[1], TextBlock.TextProperty);
                    BindingOperations.ClearBinding((DependencyObject)RadGridArticles.Columns[2], TextBlock.TextProperty);
                    BindingOperations.ClearBinding((DependencyObject)RadGridArticles.Columns[3], Selector.SelectedValueProperty);
                    BindingOperations.ClearBinding((DependencyObject)RadGridArticles.Columns[4], Selector.SelectedValueProperty);
                    BindingOperations.ClearBinding((DependencyObject)RadGridArticles.Columns[5], Selector.SelectedValueProperty);
                    BindingOperations.ClearBinding((DependencyObject)RadGridArticles.Columns[6], TextBlock.TextProperty);

                    //Events
                    _backgroundWorker.DoWork -= _backgroundWorker_DoWork;
                    // Unhooking the handlers stops a disposed control from reacting to the worker,
                    // buttons, keys or grid changes.
                    _backgroundWorker.RunWorkerCompleted -= _backgroundWorker_RunWorkerCompleted;

                    BtnAfegir.Click -= BtnAfegir_Click;
                    BtnEditar.Click -= BtnEditar_Click;
                    BtnEliminar.Click -= BtnEliminar_Click;
                    btnDelete.Click -= btnDelete_Click;
                    CmbProveedor.SelectionChanged -= CmbProveedor_SelectionChanged;
                    BtnExportar.Click -= BtnExportar_Click;
                    RadGridArticles.MouseDoubleClick -= RadGridArticles_MouseDoubleClick;
                    BtSortir.Click -= BtSortir_Click;
                    txtSearchText.KeyDown -= Text_KeyDown;
                    RadGridArticles.Items.CollectionChanged -= Items_CollectionChanged;
                    this.Loaded -= LlistatArticles_Loaded;
                }

                // Indicate that the instance has been disposed.
                disposed = true;
            }
        }

        #endregion
    }
}
