/*
 * Edits one article: it loads the article's row into the form, fills the lookup lists used by the
 * grids, shows or hides fields by material type and calculation type, validates the data and saves
 * it. The row being edited is _gestorArticles.FilaArticle, and every bound control writes into it.
 * Slow jobs (saving, loading documents, loading the assistant, adding, editing or deleting price
 * rows) all share _backgroundWorker. Each job is started by putting a job name in _arguments,
 * turning on busyIndicator and calling RunWorkerAsync, and only when the worker is idle, so one
 * job runs at a time. NouArticle or EditarArticle must run first, because they attach the worker's
 * handlers.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.ComponentModel;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Controls.Docking;

using Sys.CoreGestor.BLL.Series;
using Sys.CoreGestor.BLL.GrupColors;
using Sys.CoreGestor.BLL.Tarifes;
using Sys.CoreGestor.BLL.Proveidors;
using Sys.CoreGestor.BLL.Articles;
using Sys.CoreGestor.BLL.StoredFiles;

using Sys.CoreGestor.DAL.FamiliesArticles;


namespace TelleZo.Editors.Articles
{
    /// <summary>
    /// Interaction logic for Articles.xaml
    /// </summary>
    public partial class FrmArticles : Grid
    {
        private void InicialitzarDataContextArticle()
        {
            // Counts the stored files attached to this article and shows the count on the
            // documents button in brackets, so 3 files show "(3)". With no files the text is
            // empty.
            using (StoredFile FilasStoredFile = new StoredFile())
            {
                FilasStoredFile.fillStoredFiles(_gestorArticles.FilaArticle.Id_Article, StoredFile.eTipoObjeto.tobject_Article);
                if (FilasStoredFile.Count > 0)
                    BtNumDocument.Text = "(" + FilasStoredFile.Count.ToString() + ")";
                else
                    BtNumDocument.Text = "";
            }      
            // Loads the audit data for this article; BtHistorialPreus_Click later hands the same
            // _gestorAuditoria to the history dialog.
            _gestorAuditoria.FillById(_gestorArticles.FilaArticle.Id_Article);

            //Datos Principales
            CmbTipusCalcul.DataContext = _gestorArticles.FilaArticle;
            CmbTipusMaterial.DataContext = _gestorArticles.FilaArticle;           
            CmbPartida.DataContext = _gestorArticles.FilaArticle;

            TxtDescripcio.DataContext = _gestorArticles.FilaArticle;
            TxtGruixVidre.DataContext = _gestorArticles.FilaArticle;
            TxtKg.DataContext = _gestorArticles.FilaArticle;
            TxtNumFulles.DataContext = _gestorArticles.FilaArticle;
            TxtPressupost.DataContext = _gestorArticles.FilaArticle;
            
            TxtReferencia.DataContext = _gestorArticles.FilaArticle;
            TxtAlt.DataContext = _gestorArticles.FilaArticle;
            TxtLlarg.DataContext = _gestorArticles.FilaArticle;
            TxtProfunditat.DataContext = _gestorArticles.FilaArticle;

            // The default column of the price grid cannot be filtered or grouped.
            // VerificarTipusMaterial decides whether it is shown.
            ColPerDefecte.IsFilterable = false;
            ColPerDefecte.IsGroupable = false;

            // The lookup lists are filled once here, before the grids get their rows. Passing
            // false keeps the Refresh methods from filling them a second time.
            InicialitzarColumnes();
            RefreshArticlesTarifes(false);
            RefreshArticlesProveidors(false);
            RefreshTaules(false);
        }

        /// <summary>
        /// Each lookup object is filled once, and its table is used as the items of a grid column
        /// and of a separate control with the matching Id_ name, so both offer the same choices.
        /// </summary>
        private void InicialitzarColumnes()
        {
            //Colors
            using (GrupColors GrpClrs = new GrupColors())
            {
                GrpClrs.fillAllGrupColors();
                ColGrupColors.DataContext = GrpClrs;
                // ColGrupColors, ColGrupColorsBase, ColGrupColors2 and Id_GrupColorBase all list
                // the same GrupColors table.
                ColGrupColors.ItemsSource = GrpClrs.DataSet.GrupColors;

                ColGrupColorsBase.DataContext = GrpClrs;
                ColGrupColorsBase.ItemsSource = GrpClrs.DataSet.GrupColors;

                ColGrupColors2.DataContext = GrpClrs;
                ColGrupColors2.ItemsSource = GrpClrs.DataSet.GrupColors;

                Id_GrupColorBase.DataContext = GrpClrs;
                Id_GrupColorBase.ItemsSource = GrpClrs.DataSet.GrupColors;
            }
                        
            using (Tarifa Trfs = new Tarifa())
            {
                Trfs.fillAllTarifes();
                ColTarifa.DataContext = Trfs;
                ColTarifa.ItemsSource = Trfs.DataSet.Tarifes;

                Id_Tarifa.DataContext = Trfs;
                Id_Tarifa.ItemsSource = Trfs.DataSet.Tarifes;
            }
            
            using (Proveidor Prvd = new Proveidor())
            {
                Prvd.fillAllProveidorsNom();
                ColProveidor.DataContext = Prvd;
                // Suppliers are read from the ProveidorsVista table, which is filled by
                // fillAllProveidorsNom, not from a plain supplier table.
                ColProveidor.ItemsSource = Prvd.DataSet.ProveidorsVista;

                ColProveedor.DataContext = Prvd;
                ColProveedor.ItemsSource = Prvd.DataSet.ProveidorsVista;

                Id_Proveidor.DataContext = Prvd;
                Id_Proveidor.ItemsSource = Prvd.DataSet.ProveidorsVista;
            }
          
            using (Serie Sr = new Serie())
            {
                Sr.fillAllSeries();
                ColSerie.DataContext = Sr;
                ColSerie.ItemsSource = Sr.DataSet.Series;

                Id_Serie.DataContext = Sr;
                Id_Serie.ItemsSource = Sr.DataSet.Series;
            }
        }

        /// <summary>
        /// Works out the current material and calculation ids, then sets which fields, tabs and
        /// labels are visible. Runs whenever either combo changes. A selected item in a combo wins.
        /// With no selection, the stored row supplies the id, but only for an existing article. A
        /// negative id is skipped in both cases, so the last value in the field is kept.
        /// </summary>
        private void VerificarTipusMaterial()
        {
            DadesPrincipals.Header = TelleZo.Resources.idiomas.idiomas.datos_principales;
            DadesPrincipals.Visibility = Visibility.Visible;
            //Tipo Calculo del item del ComboBox

            if (CmbTipusCalcul.SelectedItem != null)
            {
                // The item's id is used only when it is not negative. An item with id -1 leaves
                // _idTipusCalcul at its earlier value.
                if (((TipoCalculoItem)CmbTipusCalcul.SelectedItem).Id_TipusCalcul > -1)
                {
                    _idTipusCalcul = ((TipoCalculoItem)CmbTipusCalcul.SelectedItem).Id_TipusCalcul;
                }
            }
            else
            {
                // New articles are loaded with id -1, so this fallback applies only to a saved
                // article whose combo has no selection yet.
                if (_gestorArticles.FilaArticle.Id_Article > -1)
                {
                    if (_gestorArticles.FilaArticle.Id_TipusCalcul > -1)
                    {
                        _idTipusCalcul = _gestorArticles.FilaArticle.Id_TipusCalcul;
                    }
                }
            }

            //Tipus Material del item del comboBox
            if (CmbTipusMaterial.SelectedItem != null)
            {
                if (((TipusMaterialItem)CmbTipusMaterial.SelectedItem).Id_TipusMaterial > -1)
                {
                    _idTipusMaterial = ((TipusMaterialItem)CmbTipusMaterial.SelectedItem).Id_TipusMaterial;
                }
            }
            else
            {
                if (_gestorArticles.FilaArticle.Id_Article > -1)
                {
                    if (_gestorArticles.FilaArticle.Id_TipusMaterial > -1)
                    {
                        _idTipusMaterial = _gestorArticles.FilaArticle.Id_TipusMaterial;
                    }
                }
            }

            // Material type Model hides the default column of the price grid; every other type,
            // including an unset one, shows it.
            ColPerDefecte.IsVisible = _idTipusMaterial != (int)Article.TipusMaterial.Model;

            // Three layouts. Model hides the size fields and the number of leaves, and shows the
            // image caption. The profile-like types (Marco, Hoja, Junquillo, Poste, Barrotillo,
            // Lama) show the three sizes but not the number of leaves. Every other type hides all
            // of them. Only the first two layouts show the photo caption. TxtNumFulles is hidden
            // in all three branches.
            if (_idTipusMaterial == (int)Article.TipusMaterial.Model)
            {
                LbNumFulles.Visibility = Visibility.Hidden;
                TxtNumFulles.Visibility = Visibility.Hidden;
                LbAlt.Visibility = Visibility.Hidden;
                TxtAlt.Visibility = Visibility.Hidden;
                LbLlarg.Visibility = Visibility.Hidden;
                TxtLlarg.Visibility = Visibility.Hidden;
                LbProfunditat.Visibility = Visibility.Hidden;
                TxtProfunditat.Visibility = Visibility.Hidden;
                BtCanviarFoto.Text = TelleZo.Resources.idiomas.idiomas.editar_imagen;
            }
            else if ((_idTipusMaterial == (int)Article.TipusMaterial.Marco) || (_idTipusMaterial == (int)Article.TipusMaterial.Hoja) ||
                (_idTipusMaterial == (int)Article.TipusMaterial.Junquillo) || (_idTipusMaterial == (int)Article.TipusMaterial.Poste) ||
                (_idTipusMaterial == (int)Article.TipusMaterial.Barrotillo) || (_idTipusMaterial == (int)Article.TipusMaterial.Lama))
            {
                // Height, length and depth are shown for the six listed types, and the number of
                // leaves stays hidden.
                LbAlt.Visibility = Visibility.Visible;
                TxtAlt.Visibility = Visibility.Visible;
                LbLlarg.Visibility = Visibility.Visible;
                TxtLlarg.Visibility = Visibility.Visible;
                LbProfunditat.Visibility = Visibility.Visible;
                TxtProfunditat.Visibility = Visibility.Visible;
                LbNumFulles.Visibility = Visibility.Hidden;
                TxtNumFulles.Visibility = Visibility.Hidden;
                BtCanviarFoto.Text = TelleZo.Resources.idiomas.idiomas.editar_foto;
            }
            else
            {
                // This also covers an unset material (no selection and no stored id), so a fresh
                // form starts with these fields hidden.
                LbNumFulles.Visibility = Visibility.Hidden;
                TxtNumFulles.Visibility = Visibility.Hidden;
                LbAlt.Visibility = Visibility.Hidden;
                TxtAlt.Visibility = Visibility.Hidden;
                LbLlarg.Visibility = Visibility.Hidden;
                TxtLlarg.Visibility = Visibility.Hidden;
                LbProfunditat.Visibility = Visibility.Hidden;
                TxtProfunditat.Visibility = Visibility.Hidden;
                BtCanviarFoto.Text = TelleZo.Resources.idiomas.idiomas.editar_foto;
            }

            //Espesor Vidrio
            if (_idTipusMaterial == (int)Article.TipusMaterial.Vidre)
            {
                // Vidre shows the thickness and the weight. Panel shows only the thickness, under
                // a different label. Every other type hides both, and IsValidArticle then skips
                // the thickness check.
                LbGruixVidre.Text = TelleZo.Resources.idiomas.idiomas.grueso_vidrio;
                LbGruixVidre.Visibility = Visibility.Visible;
                TxtGruixVidre.Visibility = Visibility.Visible;
                LbKg.Visibility = Visibility.Visible;
                TxtKg.Visibility = Visibility.Visible;
            }
            else if (_idTipusMaterial == (int)Article.TipusMaterial.Panel)
            {
                // Panel reuses the thickness box and gives it its own caption text.
                LbGruixVidre.Text = TelleZo.Resources.idiomas.idiomas.grueso_panel;
                LbGruixVidre.Visibility = Visibility.Visible;
                TxtGruixVidre.Visibility = Visibility.Visible;
                LbKg.Visibility = Visibility.Hidden;
                TxtKg.Visibility = Visibility.Hidden;
            }
            else
            {
                LbGruixVidre.Visibility = Visibility.Hidden;
                TxtGruixVidre.Visibility = Visibility.Hidden;
                LbKg.Visibility = Visibility.Hidden;
                TxtKg.Visibility = Visibility.Hidden;
            }

            // Calculation types Directe, Superficie and Metros show the price data tab and hide the price table; any
            // other positive type shows the table instead. Hidden panels also get width 0 so they
            // take no space in the layout.
            if ((_idTipusCalcul == (int)Article.TipoCalculo.Directe)
                || (_idTipusCalcul == (int)Article.TipoCalculo.Superficie) || (_idTipusCalcul == (int)Article.TipoCalculo.Metros))
            {
                // A tab that is shown takes the width of the main data tab, so the visible tabs
                // line up in width.
                DadesProveidors.Visibility = Visibility.Visible;
                DadesProveidors.Width = DadesPrincipals.Width;

                Taula.Width = 0;
                Taula.Visibility = Visibility.Hidden;

                DadesPreus.Header = TelleZo.Resources.idiomas.idiomas.datos_precios;
                DadesPreus.Width = DadesPrincipals.Width;
                DadesPreus.Visibility = Visibility.Visible;
            }
            else if (_idTipusCalcul > 0)
            {
                // For example, a positive id that is none of the three types above gets the price
                // table tab (Taula) instead of the price data tab.
                DadesProveidors.Visibility = Visibility.Visible;
                DadesProveidors.Width = DadesPrincipals.Width;

                Taula.Header = TelleZo.Resources.idiomas.idiomas.precios;
                Taula.Width = DadesPrincipals.Width;
                Taula.Visibility = Visibility.Visible;

                DadesPreus.Width = 0;
                DadesPreus.Visibility = Visibility.Hidden;                
            }
            else
            {
                // An id of zero or below hides the suppliers, price data and price table tabs and
                // sets their widths to 0.
                DadesProveidors.Visibility = Visibility.Hidden;
                DadesProveidors.Width = 0;

                DadesPreus.Visibility = Visibility.Hidden;
                DadesPreus.Width = 0;

                Taula.Visibility = Visibility.Hidden;
                Taula.Width = 0;
            }
        }

        /// <summary>
        /// Pushes the reference, description, item, material and calculation bindings into the row,
        /// then reads each binding's HasError flag. Each UpdateSource is its own statement, so it
        /// runs for every control even after an earlier one failed. This way every bad field gets
        /// marked, not just the first.
        /// </summary>
        private bool IsValidArticle()
        {
            bool res = true;

            //Referencia
            TxtReferencia.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            // This assigns instead of combining, so the starting value of res has no effect. From
            // here on, each check is combined with the result so far.
            res = ! TxtReferencia.GetBindingExpression(TextBox.TextProperty).HasError;
            
            //Descripcion
            TxtDescripcio.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            res = res && !TxtDescripcio.GetBindingExpression(TextBox.TextProperty).HasError;
            //Partida
            CmbPartida.GetBindingExpression(Selector.SelectedValueProperty).UpdateSource();
            res = res && !CmbPartida.GetBindingExpression(Selector.SelectedValueProperty).HasError;
            //TipoMaterial
            CmbTipusMaterial.GetBindingExpression(Selector.SelectedValueProperty).UpdateSource();
            res = res && !CmbTipusMaterial.GetBindingExpression(Selector.SelectedValueProperty).HasError;
            //TipoCalculo
            CmbTipusCalcul.GetBindingExpression(Selector.SelectedValueProperty).UpdateSource();
            res = res && !CmbTipusCalcul.GetBindingExpression(Selector.SelectedValueProperty).HasError;
            //GruiVidrio
            if (TxtGruixVidre.IsVisible) res = res && TxtGruixVidre.Value != null;

            return res;
        }

        #region Control Evento's

        void selectorFamilia_ValueChanged(TelleZo.Controls.FamiliesTree sender, EventArgs e)
        {
        }

        /// <summary>
        /// Opens the form for a new article, loaded with id -1. It then attaches the unload,
        /// grid-change, family-selector and background-worker handlers that the rest of this file
        /// depends on.
        /// </summary>
        public void NouArticle()
        {
            InicialitzarSearching();
            InicialitzarArticles(-1);

            this.Unloaded += new System.Windows.RoutedEventHandler(Articles_Unloaded);
            RadGridPreus.Items.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(ItemsPreus_CollectionChanged);
            RadGridTablaPrecios.Items.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(ItemsTaules_CollectionChanged);
            selectorFamilia.ValueChanged += new TelleZo.Controls.FamiliesTree.ValueChangedEventHandler(selectorFamilia_ValueChanged);
            // The DoWork and RunWorkerCompleted handlers attached here carry out the job named in
            // _arguments each time RunWorkerAsync is called.
            _backgroundWorker.DoWork +=new DoWorkEventHandler(_backgroundWorker_DoWork);
            _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);
        }

        /// <summary>
        /// Opens the form for an existing article and does the same setup as NouArticle.
        /// </summary>
        public void EditarArticle(Int64 id)
        {
            InicialitzarSearching();
            InicialitzarArticles(id);

            this.Unloaded += new System.Windows.RoutedEventHandler(Articles_Unloaded);
            RadGridPreus.Items.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(ItemsPreus_CollectionChanged);
            RadGridTablaPrecios.Items.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(ItemsTaules_CollectionChanged);
            selectorFamilia.ValueChanged += new TelleZo.Controls.FamiliesTree.ValueChangedEventHandler(selectorFamilia_ValueChanged);
            _backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
            _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);
        }

        /// <summary>
        /// Checks for a duplicate reference, then validates the fields, then starts the save on the
        /// background worker. A duplicate or a validation failure shows a message and nothing is
        /// saved. If the worker is busy, the save is not started and no message is shown.
        /// </summary>
        private void GuardarArticle()
        {
            bool articleRepetit = false;
            using (Article fillArticle = new Article())
            {
                // Only new articles (Id_Article below 0) are checked for a duplicate reference; an
                // existing article keeps its own reference without matching itself. The box is
                // read, since it reaches the row only in IsValidArticle.
                if (_gestorArticles.FilaArticle.Id_Article < 0)
                {
                    fillArticle.fillArticle(TxtReferencia.Text);
                    // Loaded is true when an article with this reference already exists.
                    articleRepetit = fillArticle.Loaded; //Si es nul es que es buida i no existeix el registre
                }

                if (!articleRepetit)
                {
                    if (IsValidArticle())
                    {
                        // The save only starts here, while the worker is idle. A click while
                        // another job runs starts no save.
                        if (!_backgroundWorker.IsBusy)
                        {
                            busyIndicator.IsBusy = true;
                            // A new article is stamped with the signed-in user's company-user id
                            // before the save.
                            if (_gestorArticles.FilaArticle.Id_Article < 0)
                                _gestorArticles.FilaArticle.Id_UsuariEmpresa = Sys.CoreGestor.BLL.Security.UserSession.instance().CurrentUserGestor.FilaUsuari.Id_UsuariEmpresa;
                            // "Saving" is also what BtSortir_Click checks to decide whether to
                            // close the editor after the save.
                            _arguments = "Saving";
                            busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.guardando_articulo;
                            _backgroundWorker.RunWorkerAsync();
                        }
                    }
                    else
                    {
                        // The message comes from the first check, in this order, that fails. For
                        // example, with an empty reference and an empty description only the
                        // reference message is shown. The family and item checks only choose which
                        // message to show; they do not make the save fail.
                        if (TxtReferencia.Text.Length == 0)
                            MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_FrmArticles_41, TelleZo.Resources.idiomas.idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Stop);
                        else if (TxtDescripcio.Text.Length == 0)
                            MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_FrmArticles_42, TelleZo.Resources.idiomas.idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Stop);
                        else if (!selectorFamilia.SelectedId_Familia.HasValue)
                            MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_FrmArticles_10, TelleZo.Resources.idiomas.idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Stop);
                        else if (CmbTipusMaterial.SelectedValue == null)
                            MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_FrmArticles_44, TelleZo.Resources.idiomas.idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Stop);
                        else if (CmbTipusCalcul.SelectedValue == null)
                            MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_FrmArticles_43, TelleZo.Resources.idiomas.idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Stop);
                        else if (TxtGruixVidre.IsVisible && TxtGruixVidre.Value == null)
                            MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_FrmArticles_11, TelleZo.Resources.idiomas.idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Stop);
                        else if (CmbPartida.SelectedItem == null)
                            MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_FrmArticles_40, TelleZo.Resources.idiomas.idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Stop);
                        else
                            MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_FrmArticles_12, TelleZo.Resources.idiomas.idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Stop);
                    }
                }
                else
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_FrmArticles_13 + Strings.Chr(13) + Strings.Chr(10) +
                        TelleZo.Resources.idiomas.idiomas.mb_FrmArticles_14 + TxtReferencia.Text + ".", TelleZo.Resources.idiomas.idiomas.mb_revise_los_datos_del_formulario, MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }       
        
        /// <summary>
        /// The save button goes through GuardarArticle, the same path used when leaving with
        /// unsaved changes.
        /// </summary>
        private void BtAfegir_Click(object sender, RoutedEventArgs e)
        {
            GuardarArticle();
        }

        /// <summary>
        /// Starts the "LoadingDocuments" job; a click while the worker is busy does nothing.
        /// </summary>
        private void BtDocument_Click(object sender, RoutedEventArgs e)
        {
            if (!_backgroundWorker.IsBusy)
            {
                busyIndicator.IsBusy = true;
                _arguments = "LoadingDocuments";
                busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_documentos;
                _backgroundWorker.RunWorkerAsync();
            }
        }
        
        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            // Leaving asks to save only when the dataset has pending changes. The save runs in the
            // background, so the editor is closed when it has finished (RunWorkerCompleted); a save
            // that does not start leaves the editor open with its changes. The reference and
            // description boxes reach the row only when pushed, so a box that was edited is pushed
            // first (pushing an unchanged one would mark the row modified).
            foreach (TextBox text in new[] { TxtReferencia, TxtDescripcio })
                if (text.GetBindingExpression(TextBox.TextProperty).IsDirty) text.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            // The cast to CoreObject gives access to the DataSet, and HasChanges covers the
            // article row and its related tables, such as the price rows.
            if (((Sys.CoreGestor.BLL.CoreObject)_gestorArticles).DataSet.HasChanges())
            {
                // The reference is kept in _referencia and also appears in the confirmation text.
                _referencia = TxtReferencia.Text;
                //Missatge per guardar els articles oberts
                MessageBoxResult result = MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_FrmArticles_15 + " " + _referencia + " " + TelleZo.Resources.idiomas.idiomas.mb_FrmArticles_16,
                    TelleZo.Resources.idiomas.idiomas.mb_cambios_realizados, MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                // Answering No goes on to close the document without calling GuardarArticle.
                if (result == MessageBoxResult.Yes)
                {
                    if (!_backgroundWorker.IsBusy)
                        GuardarArticle();
                    // _sortir is true only when a save really started from this click. For
                    // example, a failed validation leaves the worker idle, so _sortir is false and
                    // the editor stays open. If another job was already running, _arguments is not
                    // "Saving", and _sortir is false too.
                    _sortir = _backgroundWorker.IsBusy && _arguments == "Saving";
                    return;
                }
            }
            //Close                        
            if (_numeroArticle > 0)
                Functions.TancarDocument(RadPaneGroup, "Article" + (_numeroArticle).ToString(), "Articles");
            else Functions.TancarDocument(RadPaneGroup, "Article", "Articles");

            // Runs after the pane is closed, so the editor gives up its resources only once it is
            // off screen.
            this.Dispose();           
        }
        
        private void CmbTipusMaterial_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
                // The calculation combo follows the material combo's enabled state and its choices
                // are rebuilt from the chosen material. While no material is selected the current
                // choices are kept.
                CmbTipusCalcul.IsEnabled = CmbTipusMaterial.IsEnabled;
                // The list of calculation types is rebuilt from the chosen material's id, after it
                // is converted to the Article.TipusMaterial value that getListTipusCalculs
                // expects.
                if (CmbTipusMaterial.SelectedItem != null)
                    CmbTipusCalcul.ItemsSource = _gestorArticles.getListTipusCalculs(Article.getCastTipusMaterial(((TipusMaterialItem)CmbTipusMaterial.SelectedItem).Id_TipusMaterial));
                // Called after the list is rebuilt, so the layout uses the new material and
                // whatever calculation item is now selected.
                VerificarTipusMaterial();                
        }

        private void CmbTipusCalcul_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
                // A new calculation type can switch between the price data tab and the price table
                // tab, so the layout is worked out again.
                VerificarTipusMaterial();
        }
         
        /// <summary>
        /// Starts the "LoadingAssistent" job; a click while the worker is busy does nothing.
        /// </summary>
        private void BtFoto_Click(object sender, RoutedEventArgs e)
        {
            if (!_backgroundWorker.IsBusy)
            {
                busyIndicator.IsBusy = true;
                _arguments = "LoadingAssistent";
                busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_asistente;
                _backgroundWorker.RunWorkerAsync();
            }
        }       
                
        #endregion
        
        #region grid preus

        #region funcions / events

        void Articles_Unloaded(object sender, System.Windows.RoutedEventArgs e)
        {
        }

        private void ItemsPreus_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // The edit and delete buttons are on only while the price grid has rows.
            // RadGridPreus_SelectionChanged sets the same two buttons from the selection, so the
            // event that fires last wins.
            BtEditarPreu.IsEnabled = BtEliminarPreu.IsEnabled = RadGridPreus.Items.Count > 0;
        }

        /// <summary>
        /// Shows the current article's price rows in a separate, new DSFamiliesArticles. Merge
        /// copies the rows, so the grid is bound to a copy, not to _gestorArticles.DataSet. A
        /// change made to the manager's rows shows only after another refresh. Passing true also
        /// fills the lookup columns again first.
        /// </summary>
        public void RefreshArticlesTarifes(bool loadcolumns)
        {
            if (loadcolumns)
                InicialitzarColumnes();

            // RowState is tested before Id_Article, and && stops there for deleted rows, because
            // ADO.NET throws when the current values of a deleted row are read.
            DSFamiliesArticles.ArticlesTarifesRow[] rows = _gestorArticles.DataSet.ArticlesTarifes.Cast<DSFamiliesArticles.ArticlesTarifesRow>().Where(arttar => arttar.RowState != System.Data.DataRowState.Deleted && arttar.Id_Article == _gestorArticles.FilaArticle.Id_Article).ToArray<DSFamiliesArticles.ArticlesTarifesRow>();
            using (DSFamiliesArticles ds = new DSFamiliesArticles())
            {
                ds.Merge(rows);
                RadGridPreus.DataContext = ds;
                RadGridPreus.ItemsSource = ds.ArticlesTarifes;
            }
        }    

        /// <summary>
        /// Starts the "Loading ArticlesTarifes" job for adding a price row.
        /// </summary>
        private void BtAfegirPreu_Click(object sender, RoutedEventArgs e)
        {
            if (!_backgroundWorker.IsBusy)
            {
                busyIndicator.IsBusy = true;
                _arguments = "Loading ArticlesTarifes";
                busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_precios;
                _backgroundWorker.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Starts the "Editing ArticlesTarifes" job. This method does not check for a selected row;
        /// a double-click on the grid also leads here.
        /// </summary>
        private void BtEditarPreu_Click(object sender, RoutedEventArgs e)
        {
            if (!_backgroundWorker.IsBusy)
            {
                busyIndicator.IsBusy = true;
                _arguments = "Editing ArticlesTarifes";
                busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.cargando_precios;
                _backgroundWorker.RunWorkerAsync();
            }
          
        }

        /// <summary>
        /// Deletion needs a selected row and a Yes answer. The selected row is copied into
        /// _rowArticleTarifa for the "Deleting ArticlesTarifes" job. If the worker is busy after
        /// the answer, nothing happens.
        /// </summary>
        private void BtEliminarPreu_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridPreus.Items.Count > 0 && RadGridPreus.SelectedItem != null)
            {
                if (MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_FrmArticles_17, TelleZo.Resources.idiomas.idiomas.mb_confirmacion, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                {
                    if (!_backgroundWorker.IsBusy)
                    {
                        // The selected item comes from the copied table that
                        // RefreshArticlesTarifes bound to the grid, not from the manager's
                        // dataset.
                        _rowArticleTarifa = (DSFamiliesArticles.ArticlesTarifesRow)RadGridPreus.SelectedItem;
                        busyIndicator.IsBusy = true;
                        _arguments = "Deleting ArticlesTarifes";
                        busyIndicator.BusyContent = TelleZo.Resources.idiomas.idiomas.mb_FrmArticles_39;
                        _backgroundWorker.RunWorkerAsync();
                    }
                }
            }
        }

        

        /// <summary>
        /// Opens the price history as a modal dialog for this article, using the audit data loaded
        /// in InicialitzarDataContextArticle.
        /// </summary>
        private void BtHistorialPreus_Click(object sender, RoutedEventArgs e)
        {
            using (ArticlesHistorial gestor = new ArticlesHistorial("Increment ArticleTarifa", this._gestorArticles.FilaArticle.Id_Article, _gestorAuditoria))
            {
                gestor.Owner = Application.Current.MainWindow;
                // The main window is turned off while the dialog is shown. ShowDialog blocks until
                // the dialog closes, and then the window is turned back on.
                Application.Current.MainWindow.IsEnabled = false;
                gestor.ShowDialog();
                Application.Current.MainWindow.IsEnabled = true;                
            }
        }

        private void RadGridPreus_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A null argument is passed because BtEditarPreu_Click does not read its event
            // arguments.
            BtEditarPreu_Click(sender, null);
        }

        private void RadGridPreus_SelectionChanged(object sender, Telerik.Windows.Controls.SelectionChangeEventArgs e)
        {
            // Both buttons follow the selection; clearing the selection turns them off even while
            // the grid still has rows.
            Boolean res = RadGridPreus.SelectedItem != null;
            BtEditarPreu.IsEnabled = res;
            BtEliminarPreu.IsEnabled = res;
        }

        #endregion
        #endregion
    }
}
