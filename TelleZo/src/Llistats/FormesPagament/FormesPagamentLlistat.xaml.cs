using TelleZo.Llistats.FormesPagament;
using Sys.CoreGestor.DAL.FormesPagaments;
using Sys.CoreGestor.DAL.FormesPagaments.DSFormesPagamentsTableAdapters;
using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Text.RegularExpressions;
using Telerik.Windows.Controls;
using Sys.CoreControls;
using Telerik.Windows.Controls.GridView;
using Sys.CoreGestor.BLL.FormesPagaments;
using Sys.CoreGestor.BLL.Documents.Venda;
using TelleZo.Controls;

namespace TelleZo.Llistats.FormesPagament
{
    /// <summary>
    /// Lógica de interacción para FormesPagamentLlistat.xaml
    /// </summary>
    public partial class FormesPagamentLlistat : System.Windows.Controls.UserControl
    {
        public RadPaneGroup RadPaneGroup;

        FormaPagament _gestorFP = new FormaPagament();

        public FormesPagamentLlistat()
        {
            InitializeComponent();

            if (!SysUtils.IsDesignerTime())
            {
                this.Loaded += new RoutedEventHandler(FormesPagamentLlistat_Loaded);
                // Data is loaded in the constructor, so the grid is filled before the Loaded event
                // fires; at design time nothing is loaded.
                InitFormesPagament(true);
                // Edit and Delete stay enabled only while the grid shows at least one row.
                RadGridFP.Items.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(Items_CollectionChanged);
            }
        }

        /// <summary>
        /// Formulario cargado
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormesPagamentLlistat_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Inicializar el formulario
        /// </summary>
        /// <param name="refreshData"></param>
        private void InitFormesPagament(bool refreshData)
        {
            if(refreshData)
                _gestorFP.fillAllFormesPagaments();

            Search();
        }

        /// <summary>
        /// detecta cua añadan o lleven elementos
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Items_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            //deshabilitar controles
            BtnEditar.IsEnabled = BtnEliminar.IsEnabled = (RadGridFP.Items.Count > 0);
        }

        /// <summary>
        /// botón de añadir
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAfegir_Click(object sender, RoutedEventArgs e)
        {
            // -1 opens the editor for a new payment method; edit passes the row's Id_FormaPagament
            // instead.
            Editors.FormesPagament.FormaPagament formaPagamentEditor = new Editors.FormesPagament.FormaPagament(-1);

            //no pemitir que abra mas de una ventana
            System.Windows.Application.Current.MainWindow.IsEnabled = false;

            //propietario y tipo de ventana
            formaPagamentEditor.Owner = System.Windows.Application.Current.MainWindow;
            formaPagamentEditor.ShowInTaskbar = false;
            formaPagamentEditor.ShowDialog();

            System.Windows.Application.Current.MainWindow.IsEnabled = true;

            // Data is refetched only when the editor reports a saved change.
            if (formaPagamentEditor.FormResult)
                InitFormesPagament(true);

            formaPagamentEditor = null;
        }

        /// <summary>
        /// Botón de editar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnEditar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridFP.Items.Count > 0 && RadGridFP.SelectedItem != null)
            {
                DSFormesPagaments.FormesPagamentsRow row = (DSFormesPagaments.FormesPagamentsRow)RadGridFP.SelectedItem;
                if (row != null)
                {
                    Editors.FormesPagament.FormaPagament formaPagamentEditor = new Editors.FormesPagament.FormaPagament(row.Id_FormaPagament);

                    //no pemitir que abra mas de una ventana
                    System.Windows.Application.Current.MainWindow.IsEnabled = false;

                    //propietario y tipo de ventana
                    formaPagamentEditor.Owner = System.Windows.Application.Current.MainWindow;
                    formaPagamentEditor.ShowInTaskbar = false;
                    formaPagamentEditor.ShowDialog();

                    System.Windows.Application.Current.MainWindow.IsEnabled = true;

                    if (formaPagamentEditor.FormResult)
                        InitFormesPagament(true);

                    formaPagamentEditor = null;
                }
                else
                    MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_no_hay_elemento_seleccionado);
            }
        }

        /// <summary>
        /// Botón de eliminar
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnEliminar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridFP.Items.Count > 0 && RadGridFP.SelectedItem != null)
            {
                if (MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_esta_seguro_que_quiere_eliminar_este_elemento, TelleZo.Resources.idiomas.idiomas.mb_confirmacion, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    bool canDelete = true;

                    // The grid is bound to FormesPagamentsRow items in Search, so the cast holds
                    // while ItemsSource comes from there.
                    DSFormesPagaments.FormesPagamentsRow row = (DSFormesPagaments.FormesPagamentsRow)RadGridFP.SelectedItem;

                    PressupostVenda pct = new PressupostVenda();
                    pct.fillPressupostByFormaPagament(row.Id_FormaPagament);
                    // Deletion is allowed only if no quote, delivery note or invoice loads for
                    // this payment method; each check clears canDelete once a document is found.
                    canDelete &= !pct.Loaded;

                    AlbaraVenda ctb = new AlbaraVenda();
                    ctb.fillAlbaranByFormaPagament(row.Id_FormaPagament);
                    canDelete &= !ctb.Loaded;

                    FacturaVenda fact = new FacturaVenda();
                    fact.fillFacturaByFormaPagament(row.Id_FormaPagament);
                    canDelete &= !fact.Loaded;

                    if (canDelete)
                    {
                        // A fresh gestor reloads the row from storage, so the delete does not
                        // touch the cached list set used for searching.
                        using (FormaPagament gestor = new FormaPagament())
                        {
                            gestor.fillFormaPagament(row.Id_FormaPagament);
                            if (gestor.Loaded)
                            {
                                gestor.FilaFormaPagament.Delete();
                                if (!gestor.Save())
                                {
                                    //message box aviso no se ha podido eliminar correctamente
                                    Notificacio notificacio = new Notificacio(Notificacio.TipusMissatge.Advertencia, TelleZo.Resources.idiomas.idiomas.mb_formespagamentllistat_1, TelleZo.Resources.idiomas.idiomas.mb_eliminacion_registro, System.Windows.Application.Current.MainWindow, "");
                                    notificacio.ShowDialog();
                                    notificacio.Dispose();
                                }
                            }
                        }
                        // The list is reloaded whether or not the save succeeded, so the grid
                        // reflects what is actually stored.
                        InitFormesPagament(true);
                    }
                    else
                    {
                        Notificacio notificacio = new Notificacio(Notificacio.TipusMissatge.Advertencia, "No se puede eliminar la forma de pago seleccionada se está utilizando en la aplicación.", "Eliminación Registro", System.Windows.Application.Current.MainWindow, "");
                        notificacio.ShowDialog();
                        notificacio.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// filtro de busqueda en las columnas del grid
        /// </summary>
        private void Search()
        {
            // Rows marked Deleted stay in the table until accepted, so they are excluded here;
            // reading their fields through the typed row would throw.
            if (_gestorFP.DataSet.FormesPagaments.Rows.Count > 0)
            {
                //buscar si hay datos
                int count = _gestorFP.DataSet.FormesPagaments.Where(row => row.RowState != DataRowState.Deleted && HasColumnsMatches(row)).Count();

                if (count > 0)
                {
                    //materializar obteniendo los que no estan marcados como deleted
                    var rows = _gestorFP.DataSet.FormesPagaments.Where(row => row.RowState != DataRowState.Deleted && HasColumnsMatches(row)).ToArray();

                    //crear dataset para devolver al grid
                    DSFormesPagaments ds = new DSFormesPagaments();
                    // The matching rows are merged into a new DataSet so the grid shows a filtered
                    // copy and the cached set in _gestorFP keeps all rows for the next search.
                    ds.Merge(rows);

                    this.RadGridFP.DataContext = ds;
                    this.RadGridFP.ItemsSource = ds.FormesPagaments;
                    this.RadGridFP.Rebind();
                }
                else
                {
                    // With no matches the grid is unbound rather than given an empty table;
                    // Items_CollectionChanged then disables Edit and Delete.
                    this.RadGridFP.DataContext = null;
                    this.RadGridFP.ItemsSource = null;
                    this.RadGridFP.Rebind();
                }
            }
            else
            {
                this.RadGridFP.DataContext = null;
                this.RadGridFP.ItemsSource = null;
                this.RadGridFP.Rebind();
            }
        }

        /// <summary>
        /// limpiar el filtro
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            txtSearchText.Text = "";
            // Passing false reuses the cached rows; clearing the text first makes the search match
            // everything.
            InitFormesPagament(false);
        }

        /// <summary>
        /// Exportar datos a excel
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnExportar_Click(object sender, RoutedEventArgs e)
        {
            //no paginar cuando exportamos para que traiga todo
            int pageSize = this.radDataPager1.PageSize;
            // A page size of 0 turns paging off so the export includes every filtered row, not
            // just the visible page; the old size is restored afterwards.
            this.radDataPager1.PageSize = 0;
            LlistatBase.Instance.ExportToExcelAction(this.RadGridFP);

            //volver a poner la paginacion como estaba
            this.radDataPager1.PageSize = pageSize;
        }

        /// <summary>
        /// Boton de salir llistat
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            Functions.TancarDocument(RadPaneGroup, "FormesPagament", "Home");
        }

        #region TextBox

        /// <summary>
        /// Texto tecleado en la caja de texto
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Text_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys that are neither valid control keys nor letter keys are swallowed before they
            // reach the text box.
            if (!TelleZo.Resources.Helpers.IsValidKey(e) && !TelleZo.Resources.Helpers.IsValidLetterKey(e))
                e.Handled = true;
        }

        /// <summary>
        /// soltar tecla del campo de texto
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Text_KeyUp(object sender, KeyEventArgs e)
        {
            // Each key release re-filters from the cached data without going back to storage.
            InitFormesPagament(false);
        }
        #endregion

        /// <summary>
        /// doble clic en el grid
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RadGridFP_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // The null event args are not read by BtnEditar_Click, which returns quietly when
            // nothing is selected.
            BtnEditar_Click(sender, null);
        }

        #region Methods

        /// <summary>
        /// columnas para filtrar
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        bool HasColumnsMatches(DataRow row)
        {
            bool hasMatch = false;

            // An empty or whitespace-only search matches every row, so Search shows the whole
            // list.
            if (this.txtSearchText.Text.Trim().Length == 0)
                return true;

            Regex rg = Functions.SearchRegex(this.txtSearchText.Text.Trim().ToUpper());

            foreach (Telerik.Windows.Controls.GridViewColumn column in this.RadGridFP.Columns)
            {
                // Only columns whose UniqueName is also a column of the DataTable are searched; a
                // grid column with no name or a name absent from the table is skipped.
                if (column.UniqueName != null && column.UniqueName.Length > 0)
                {
                    //comprobar si concuerda la columna
                    if (row.Table.Columns.Contains(column.UniqueName))
                    {
                        // The search text is compiled as a regular expression, so characters like
                        // ( [ * + ? change the match meaning, and an unbalanced pattern is
                        // matched as literal text while the user is still typing. Both sides
                        // are upper-cased so the match ignores case
                        // without RegexOptions.
                        if (rg.IsMatch(row[column.UniqueName].ToString().ToUpper()))
                        {
                            hasMatch = true;
                            break;
                        }
                    }
                }
            }

            return hasMatch;
        }

        #endregion

    }
}
