/*
 * Lists sales agents in a Telerik grid and lets the user add, edit, delete, search and export
 * them. One BackgroundWorker runs either a full reload or a delete, chosen by the shared
 * _arguments string, which is set just before RunWorkerAsync. Its completion handler rebuilds the
 * grid from the rows held by _gestorComercials on the UI thread. A delete first counts the agent's
 * delivery notes, invoices and quotes, deletes only when none are found, and posts its messages
 * back through the Dispatcher. Search filters the rows already loaded with a case-insensitive
 * regular expression over the grid's columns, while adding and editing hand over to the Entitat
 * editor.
 */
using TelleZo.Controls;
using TelleZo.Editors.Entitats;
using TelleZo.Resources;
using TelleZo.Resources.idiomas;
using Sys.CoreGestor.BLL.Comercials;
using Sys.CoreGestor.DAL.Entitats.DSEntitatsTableAdapters;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Telerik.Windows.Controls;
using TelleZo.Layout;
using Telerik.Windows.Controls.GridView;

namespace TelleZo.Llistats.Entitats
{
    /// <summary>
    /// Interaction logic for LlistatComercials.xaml
    /// </summary>
    public partial class LlistatComercials : UserControl
    {
        #region Variables
        /// <summary>
        /// Pane group passed on unchanged to the Entitat editors and to Functions.TancarDocument
        /// when documents are opened or closed.
        /// </summary>
        public RadPaneGroup RadPaneGroup;

        #region Private
        /// <summary>
        /// Row selected when Edit or Delete was last pressed; the worker thread and the dispatched
        /// editor code read it later, so it must be set before they start.
        /// </summary>
        Sys.CoreGestor.DAL.Entitats.DSEntitats.ComercialsVistaRow _rowComercial;

        /// <summary>
        /// Holds the full list of agents filled by fillAllComercials; both the grid rebuild and
        /// Search read its DataSet.ComercialsVista table.
        /// </summary>
        public Sys.CoreGestor.BLL.Comercials.Comercial _gestorComercials = new Comercial();

        /// <summary>
        /// Serves both loading and deleting, one at a time; every start checks IsBusy first.
        /// </summary>
        BackgroundWorker _backgroundWorker = new BackgroundWorker();

        /// <summary>
        /// Operation mode, "Loading", "Deleting" or "Editing"; DoWork and RunWorkerCompleted branch
        /// on it, and "Editing" matches neither branch.
        /// </summary>
        string _arguments;
        Entitat entitat;

        /// <summary>
        /// Result of the last Save during a delete; the completion handler refreshes the grid after
        /// a delete only when it is true.
        /// </summary>
        bool _saved = false;
        #endregion
        #endregion

        #region Constructor
        public LlistatComercials()
        {
            InitializeComponent();

            // Columns are built before the grid receives any data.
            InicialitzarComercials();

            RadGridComercials.IsReadOnly = true;
            _backgroundWorker.DoWork += new DoWorkEventHandler(_backgroundWorker_DoWork);
            _backgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(_backgroundWorker_RunWorkerCompleted);
            // Keeps the Edit and Delete buttons in step with the number of rows shown.
            RadGridComercials.Items.CollectionChanged += new NotifyCollectionChangedEventHandler(Items_CollectionChanged);

            // The first load waits until the control is loaded.
            Loaded += LlistatComercials_Loaded;
        }
        #endregion

        #region Events

        #region Controls
        void LlistatComercials_Loaded(object sender, RoutedEventArgs e)
        {
            if (!_backgroundWorker.IsBusy)
            {
                // Must be set before RunWorkerAsync, because DoWork reads it on the worker thread.
                _arguments = "Loading";
                busyIndicator.BusyContent = idiomas.cargando_comerciales;
                busyIndicator.IsBusy = true;
                _backgroundWorker.RunWorkerAsync();
            }
        }
        

        /// <summary>
        /// Si el ItemsCollection té items habilita el boto editar i eliminar. Else els deshabilita
        /// </summary>
        void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // When Search finds no matches it sets ItemsSource to null, the count drops to 0 and
            // both buttons are disabled.
            BtnEditar.IsEnabled = BtnEliminar.IsEnabled = RadGridComercials.Items.Count > 0;
        }

        /// <summary>
        /// Executa la funció que te assignada l'argument (carregar o eliminar)
        /// </summary>
        private void _backgroundWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            // Fills _gestorComercials on the worker thread; the grid itself is only touched later,
            // in the completion handler on the UI thread.
            if (_arguments == "Loading") _gestorComercials.fillAllComercials();
            else if (_arguments == "Deleting")
            {
                // Loads its own copy of the agent by id, apart from the list manager, so that
                // deleting and saving act on that single row.
                using (var comercial = new Sys.CoreGestor.BLL.Comercials.Comercial())
                {
                    comercial.fillComercial(_rowComercial.Id_Comercial);
                    // If the agent cannot be loaded, nothing is deleted, no message is shown and
                    // _saved keeps its previous value.
                    if (comercial.Loaded)
                    {
                        Sys.CoreGestor.BLL.Documents.Venda.AlbaraVenda albaraVenda = new Sys.CoreGestor.BLL.Documents.Venda.AlbaraVenda();
                        albaraVenda.fillAlbaransComercial(_rowComercial.Id_Comercial);

                        Sys.CoreGestor.BLL.Documents.Venda.FacturaVenda facturaVenda = new Sys.CoreGestor.BLL.Documents.Venda.FacturaVenda();
                        facturaVenda.fillFacturesComercial(_rowComercial.Id_Comercial);

                        Sys.CoreGestor.BLL.Documents.Venda.PressupostVenda pressupostVenda = new Sys.CoreGestor.BLL.Documents.Venda.PressupostVenda();
                        pressupostVenda.fillPressupostosComercial(_rowComercial.Id_Comercial);

                        // Counts non-deleted rows across the three document lists; with 2 delivery
                        // notes, 0 quotes and 1 invoice the total is 3 and the agent is kept.
                        int count = albaraVenda.DataSet.AlbaransVendaVista.Cast<Sys.CoreGestor.DAL.Documents.DSDocuments.AlbaransVendaVistaRow>().Where(rowAlb => rowAlb.RowState != System.Data.DataRowState.Deleted).Count();
                        count += pressupostVenda.DataSet.PressupostosVendaVista.Cast<Sys.CoreGestor.DAL.Documents.DSDocuments.PressupostosVendaVistaRow>().Where(rowPre => rowPre.RowState != System.Data.DataRowState.Deleted).Count();
                        count += facturaVenda.DataSet.FacturesVendaVista.Cast<Sys.CoreGestor.DAL.Documents.DSDocuments.FacturesVendaVistaRow>().Where(rowFac => rowFac.RowState != System.Data.DataRowState.Deleted).Count();

                        if (count == 0)
                        {
                            // Marks the row deleted and persists it; when Save returns false the
                            // user is told the agent is in use in the application.
                            comercial.FilaComercial.Delete();
                            _saved = comercial.Save();

                            if (_saved)
                            {
                                // Reloads the list while still on the worker thread, so the
                                // completion handler can rebuild the grid without the deleted
                                // agent.
                                _gestorComercials.fillAllComercials();
                                // DoWork runs off the UI thread, so every UI action here is queued
                                // through the Dispatcher.
                                Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    // Closes any open editor tab for this agent, whose key is
                                    // "Comercial" followed by the id, e.g. "Comercial12".
                                    Functions.TancarDocument(RadPaneGroup, "Comercial" + _rowComercial.Id_Comercial, "Comercials");
                                }), System.Windows.Threading.DispatcherPriority.Normal);
                            }

                            else
                            {
                                Dispatcher.BeginInvoke(new Action(() =>
                                {
                                    Notificacio msg = new Notificacio(Notificacio.TipusMissatge.Advertencia,
                                        idiomas.mb_llistatcomercials_1 + _rowComercial.NomFiscal.ToString() + idiomas.mb_se_esta_utilizando_en_la_aplicacion,
                                        idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                                    msg.ShowDialog();
                                    msg.Dispose();

                                }), System.Windows.Threading.DispatcherPriority.Normal);
                            }
                        }
                        else
                        {
                            // Agent still has documents: only a warning is shown and nothing is
                            // deleted.
                            Dispatcher.BeginInvoke(new Action(() =>
                            {
                                Notificacio msg = new Notificacio(Notificacio.TipusMissatge.Advertencia,
                                    idiomas.mb_llistatcomercials_2,
                                    idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                                msg.ShowDialog();
                                msg.Dispose();

                            }), System.Windows.Threading.DispatcherPriority.Normal);
                        }
                        // The three document managers are disposed only on the path where the
                        // agent was loaded.
                        albaraVenda.Dispose();
                        facturaVenda.Dispose();
                        pressupostVenda.Dispose();
                    }

                }
            }
        }

        /// <summary>
        /// Finalitza el procés en background. Comprova els parametres i deshabilita el indicador de busy
        /// </summary>
        private void _backgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Exceptions thrown in DoWork arrive here as e.Error; the message is shown and the
            // grid is left unchanged.
            if (e.Error != null)
                MessageBox.Show(e.Error.Message);
            else if (((_arguments == "Loading") || (_arguments == "Deleting" && _saved)))
            {
                // When search text is present, the filter is applied again to the freshly loaded
                // rows instead of showing them all.
                if (txtSearchText.Text.Length > 0) Search();
                else
                {
                    // Copies the non-deleted rows into a new DSEntitats via Merge, so the grid
                    // binds to a separate table rather than the manager's.
                    Sys.CoreGestor.DAL.Entitats.DSEntitats.ComercialsVistaRow[] arrComercials = _gestorComercials.DataSet.ComercialsVista.Cast<Sys.CoreGestor.DAL.Entitats.DSEntitats.ComercialsVistaRow>().Where(com => com.RowState != DataRowState.Deleted).ToArray();
                    Sys.CoreGestor.DAL.Entitats.DSEntitats dataset = new Sys.CoreGestor.DAL.Entitats.DSEntitats();
                    dataset.Merge(arrComercials);
                    RadGridComercials.DataContext = dataset;
                    RadGridComercials.ItemsSource = dataset.ComercialsVista;
                    RadGridComercials.Rebind();
                }
            }

            // Reached in every case, including errors and failed deletes, so the busy indicator
            // never stays on.
            busyIndicator.IsBusy = false;
        }

        /// <summary>
        /// Crear un nou comercial. Instancia un objecte entitat amb el parametre -1 per crear un comercial nou
        /// </summary>
        private void BtnAfegir_Click(object sender, RoutedEventArgs e)
        {
            // The -1 id asks for a new agent, and 2 is the same entity type EditComercial sets
            // for agents.
            // Entities like the new one are offered first (GridLevenshtein): a chosen one becomes the
            // new sales rep, "create new" gives -1 and a new entity; cancelling opens nothing.
            GridLevenshtein similars = new GridLevenshtein();
            // Modal dialog owned by the main window; execution waits here until it closes.
            similars.Owner = Application.Current.MainWindow;
            similars.ShowDialog();
            if (!similars.GoodClosed) return;
            Entitat EntitatComercial = new Entitat(-1, similars.Id_Entitat, (int)FunctionsMimezo.TipusEntitat.Comercial);

            // The editor opens only when the Entitat reports it loaded; otherwise the click has no
            // visible effect.
            if (EntitatComercial.EstaCarregat)
            {
                // A new agent has nothing to delete yet, so the editor's delete button starts
                // disabled.
                EntitatComercial.BtEliminar.IsEnabled = false;
                EntitatComercial.RadPaneGroup = RadPaneGroup;
                EntitatComercial.NovaEntitat(EntitatComercial);
            }
        }

        /// <summary>
        /// Editar el comercial carregat
        /// </summary>
        private void BtnEditar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridComercials.SelectedItem != null)
            {
                // The cast relies on the grid being bound to ComercialsVista rows, as both the
                // completion handler and Search do.
                _rowComercial = (Sys.CoreGestor.DAL.Entitats.DSEntitats.ComercialsVistaRow)RadGridComercials.SelectedItem;
                busyIndicator.BusyContent = idiomas.cargando_comercial + "  " + _rowComercial.NomFiscal + " ...";
                busyIndicator.IsBusy = true;

                // EditComercial does not read this value, and the next load or delete overwrites
                // it.
                _arguments = "Editing";

                // Editing is started from a separate STA thread, which hands the creation of the
                // Entitat WPF control to the UI thread through the Dispatcher.
                Thread thread = new Thread(EditComercial);
                thread.SetApartmentState(ApartmentState.STA);
                // A background thread does not keep the process alive on exit.
                thread.IsBackground = true;
                thread.Start();

            }
        }

        /// <summary>
        /// Eliminar el comercial seleccionat sempre i quan no s'estigui utilitzant
        /// </summary>
        private void BtnEliminar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridComercials.SelectedItem != null)
            {
                _rowComercial = (Sys.CoreGestor.DAL.Entitats.DSEntitats.ComercialsVistaRow)RadGridComercials.SelectedItem;
                
                // Confirmation dialog; only Yes goes on, and Chr(13) and Chr(10) put the warning
                // on a new line.
                if (MessageBox.Show(idiomas.mb_llistatcomercials_3 + _rowComercial.NomFiscal.ToString() + "?" + Strings.Chr(13) + Strings.Chr(10) + idiomas.mb_el_proceso_no_se_puede_revertir, idiomas.mb_eliminacion_registro, MessageBoxButton.YesNo, MessageBoxImage.Exclamation) == MessageBoxResult.Yes)
                {
                    // If the worker is already busy, the confirmed delete does not start.
                    if (!_backgroundWorker.IsBusy)
                    {
                        _arguments = "Deleting";
                        busyIndicator.BusyContent = idiomas.eliminando_comercial;
                        busyIndicator.IsBusy = true;
                        _backgroundWorker.RunWorkerAsync();
                    }
                }
            }
        }
        #endregion

        #region Buscador
        /// <summary>
        /// Fa la cerca del text als comercials carregats en el Fill
        /// </summary>
        private void Search()
        {
            // With no loaded rows the grid is left exactly as it was.
            if ((_gestorComercials.DataSet.ComercialsVista).Rows.Count > 0)
            {
                // The count decides between binding the matches and clearing the grid; when there
                // are matches, HasColumnsMatches runs twice for each row.
                int count = _gestorComercials.DataSet.ComercialsVista.Cast<Sys.CoreGestor.DAL.Entitats.DSEntitats.ComercialsVistaRow>().Where(row => row.RowState != DataRowState.Deleted && HasColumnsMatches(row)).Count();

                if (count > 0)
                {
                    Sys.CoreGestor.DAL.Entitats.DSEntitats.ComercialsVistaRow[] rows = _gestorComercials.DataSet.ComercialsVista.Cast<Sys.CoreGestor.DAL.Entitats.DSEntitats.ComercialsVistaRow>().Where(row => row.RowState != DataRowState.Deleted && HasColumnsMatches(row)).ToArray();
                    Sys.CoreGestor.DAL.Entitats.DSEntitats dataset = new Sys.CoreGestor.DAL.Entitats.DSEntitats();
                    dataset.Merge(rows);
                    RadGridComercials.DataContext = dataset;
                    RadGridComercials.ItemsSource = dataset.ComercialsVista;
                    
                    RadGridComercials.Rebind();
                }
                else
                {
                    // With no matches the grid is cleared, which also disables Edit and Delete
                    // through Items_CollectionChanged.
                    RadGridComercials.DataContext = null;
                    RadGridComercials.ItemsSource = null;
                    RadGridComercials.Rebind();
                }
               
            }
        }

        /// <summary>
        /// Elimina el text de cerca i torna a carregar els comercials
        /// </summary>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the text first means the completion handler sees an empty search and shows
            // every row after the reload.
            txtSearchText.Text = "";
            if (!_backgroundWorker.IsBusy)
            {
                _arguments = "Loading";
                busyIndicator.BusyContent = idiomas.cargando_articulos;
                busyIndicator.IsBusy = true;
                _backgroundWorker.RunWorkerAsync();
            }
        }
        #endregion

        private void BtnExportar_Click(object sender, RoutedEventArgs e)
        {
            // The page size is saved and set to 0 so the export is not limited to the current
            // page, then restored afterwards.
            int pageSize = radDataPager1.PageSize;
            radDataPager1.PageSize = 0;
            LlistatBase.Instance.ExportToExcelAction(RadGridComercials);
            radDataPager1.PageSize = pageSize;
        }

        /// <summary>
        /// Tanca la finestra i torna a mostrar l'home
        /// </summary>
        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            // Closes the "Comercials" document and brings up the "Home" one in the same pane
            // group.
            Functions.TancarDocument(RadPaneGroup, "Comercials", "Home");
        }

        /// <summary>
        /// Es valida si la tecla es un numero, una lletra o tecla de control
        /// </summary>
        private void Text_KeyDown(object sender, KeyEventArgs e)
        {
            // A key accepted by neither helper is marked handled, so it never reaches the search
            // box.
            if (!Helpers.IsValidKey(e) && !Helpers.IsValidLetterKey(e))
                e.Handled = true;
        }

        /// <summary>
        /// Quan s'actua el control es crida la funció per filtrar.
        /// </summary>
        private void Text_KeyUp(object sender, KeyEventArgs e)
        {
            // Filters on every key release, including keys that leave the text unchanged.
            Search();
        }

        /// <summary>
        /// Es crida un mouse double click per simular l'edició d'un comercial
        /// </summary>
        private void RadGridComercials_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click behaves like Edit and does nothing when no row is selected.
            BtnEditar_Click(sender, e);
        }

        /// <summary>
        /// Crida la funció de la classe entitat per editar-ho relatiu al comercials.
        /// </summary>
        private void EditComercial()
        {
            // All the work is queued to the UI thread, so the STA thread only posts this delegate
            // and ends.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                entitat = new Entitat();

                // Ids come from the selected row, and the editor is opened in edit mode with its
                // delete button enabled.
                entitat.Id = _rowComercial.Id_Comercial;
                entitat.Id_Entitat = _rowComercial.Id_Entitat;
                entitat.TipusEntitat = (int)FunctionsMimezo.TipusEntitat.Comercial;
                entitat.RadPaneGroup = RadPaneGroup;
                // Entitat and its buttons are created and edited on the UI thread through the
                // Dispatcher.
                entitat.BtEliminar.IsEnabled = true;

                entitat.EditarEntitat();
                // The busy indicator is switched off here because the edit path never goes through
                // the worker's completion handler.
                busyIndicator.IsBusy = false;
            }), System.Windows.Threading.DispatcherPriority.Normal);
        }
        #endregion

        #region Funcions

        /// <summary>
        /// Inicialitza les columnes dels comercials per la Grid
        /// </summary>
        private void InicialitzarComercials()
        {
            // Clearing the columns and turning off auto-generation leaves only the six columns
            // defined below.
            RadGridComercials.Columns.Clear();
            RadGridComercials.AutoGenerateColumns = false;
            //Col - Id_Entitat
            GridViewDataColumn colIdEntitat = new GridViewDataColumn();
            colIdEntitat.Header = idiomas.id_entitat;
            // UniqueName must match a ComercialsVista column name, because HasColumnsMatches uses
            // it to index the row.
            colIdEntitat.UniqueName = "Id_Entitat";
            colIdEntitat.TextAlignment = TextAlignment.Right;
            colIdEntitat.Width = new GridViewLength(100, GridViewLengthUnitType.Star);
            colIdEntitat.SetBinding(TextBox.TextProperty, new Binding("[Id_Entitat]"));
            // Hidden columns are still searched, since HasColumnsMatches loops over every column
            // regardless of visibility.
            colIdEntitat.IsVisible = false;

            //Col - Id_Comercial
            GridViewDataColumn colIdComercial = new GridViewDataColumn();
            colIdComercial.Header = idiomas.id_comercial;
            colIdComercial.UniqueName = "Id_Comercial";
            colIdComercial.TextAlignment = TextAlignment.Right;
            colIdComercial.Width = new GridViewLength(100, GridViewLengthUnitType.Star);
            colIdComercial.SetBinding(TextBox.TextProperty, new Binding("[Id_Comercial]"));
            colIdComercial.IsVisible = false;

            //Col - Data Alta
            GridViewDateColumn colDataAlta = new GridViewDateColumn();
            colDataAlta.Header = idiomas.fecha_alta;
            colDataAlta.UniqueName = "DataAltaEntitat";
            colDataAlta.Width = 105;
            colDataAlta.SetBinding(TextBox.TextProperty, new Binding("[DataAltaEntitat]"));
            // Dates are shown as day/month/year, e.g. 05/03/2021.
            colDataAlta.DataFormatString = "dd/MM/yyyy";

            //Col - Codi Identificador
            GridViewDataColumn colID = new GridViewDataColumn();
            colID.Header = idiomas.dni_nif_nie;
            colID.UniqueName = "DNI";
            colID.TextAlignment = TextAlignment.Right;
            colID.Width = 105;
            colID.SetBinding(TextBox.TextProperty, new Binding("[DNI]"));

            //Col - Nom
            GridViewDataColumn colNom = new GridViewDataColumn();
            colNom.Header = idiomas.Nombre;
            colNom.UniqueName = "NomFiscal";
            colNom.Width = 200;
            colNom.SetBinding(TextBox.TextProperty, new Binding("[NomFiscal]"));
                        
             //Col - Observacions
            GridViewDataColumn colObervacions = new GridViewDataColumn();
            colObervacions.Header = idiomas.observaciones;
            colObervacions.UniqueName = "Observacions";
            colObervacions.Width = new GridViewLength(100, GridViewLengthUnitType.Star);
            colObervacions.SetBinding(TextBox.TextProperty, new Binding("[Observacions]"));

            //Creació de les columnes
            RadGridComercials.Columns.Add(colIdEntitat);
            RadGridComercials.Columns.Add(colIdComercial);
            RadGridComercials.Columns.Add(colDataAlta);
            RadGridComercials.Columns.Add(colID);
            RadGridComercials.Columns.Add(colNom);
            RadGridComercials.Columns.Add(colObervacions);
            
        }

        /// <summary>
        /// Comprova si el text de cerca es troba dins alguna columna de la row. Si el text es buit retorna true
        /// </summary>
        private bool HasColumnsMatches(DataRow row)
        {
            bool rst = false;

            // Blank or whitespace-only text matches every row.
            if (this.txtSearchText.Text.Trim().Length == 0) return true;

            System.Text.RegularExpressions.Regex rgx;
            try
            {
                // The text is used as a regular expression; both pattern and cell text are
                // upper-cased, so "ta" becomes "TA" and matches "Costa" as "COSTA".
                rgx = new System.Text.RegularExpressions.Regex(this.txtSearchText.Text.Trim().ToUpper());
            }
            catch (ArgumentException)
            {
                // An invalid pattern such as "(" matches no row, so Search clears the grid.
                return false;
            }

            foreach (Telerik.Windows.Controls.GridViewColumn col in RadGridComercials.Columns)
            {
                // Skips columns with no UniqueName or with no matching table column; the first
                // matching cell ends the loop.
                if ((col.UniqueName != null) && (col.UniqueName.Length > 0) && (row.Table.Columns.Contains(col.UniqueName)) && (rgx.IsMatch(row[col.UniqueName].ToString().ToUpper())))
                {
                    rst = true;
                    break;
                }
            }
            return rst;

        }
        #endregion
    }
}
