/*
 * Lists the VAT types in a Telerik grid and lets the user add, edit, delete, filter, export and
 * close that list. The constructor builds the grid columns and then does a first load. InitIva
 * reloads the shared GestorIva data only when asked and always re-runs Search. Search copies the
 * rows that pass HasColumnsMatches into a fresh dataset that becomes the grid source, so filtering
 * never changes GestorIva's own table. Add and edit open a modal editor and reload only when it
 * reports success. Delete first counts document and client rows that still reference the type and
 * removes it only when that count is zero.
 */
using TelleZo.Resources;
using Telerik.Windows.Controls;
using TelleZo.Layout;
using Telerik.Windows.Controls.GridView;
using Sys.CoreGestor.BLL.TipusIva;
using SC = Sys.CoreGestor.DAL.TipusIva.DSTipusIva;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Specialized;
using Sys.CoreGestor.BLL.Documents.Venda;
using DS = Sys.CoreGestor.DAL.Documents.DSDocuments;
using Sys.CoreGestor.DAL.Entitats;
using TelleZo.Resources.idiomas;
using DS2 = Sys.CoreGestor.DAL.Entitats.DSEntitats;
using Sys.CoreGestor.BLL.Clients;
using Sys.CoreGestor.BLL.Proveidors;
using Microsoft.VisualBasic;

namespace TelleZo.Llistats.Iva
{
    /// <summary>
    /// Lógica de interacción para LlistatIva.xaml
    /// </summary>
    public partial class LlistatIva : UserControl
    {
        /// <summary>
        /// Passed to Functions.TancarDocument when closing. Nothing in this class assigns it, so
        /// the hosting code has to set it.
        /// </summary>
        public RadPaneGroup RadPaneGroup;
        /// <summary>
        /// Holds the full VAT type table that Search filters. It is refilled only when InitIva gets
        /// refreshData true.
        /// </summary>
        TipusIva GestorIva = new TipusIva();
        /// <summary>
        /// Set by the Loaded event and by btnDelete_Click. btnDelete_Click uses it to skip
        /// re-filtering before the control is loaded.
        /// </summary>
        bool _loaded = false;
        public LlistatIva()
        {
            // The columns must exist before the first Search, because HasColumnsMatches walks
            // RadGridIva.Columns to decide which table fields to search.
            InitializeComponent();
            InicialitzarIva();
            InitIva(true);

            // Subscribed after the first fill, so the edit and delete button state is only
            // recomputed on later changes to the grid's items.
            RadGridIva.Items.CollectionChanged += Items_CollectionChanged;
            Loaded += LlistatIva_Loaded;
        }
        private void InitIva(bool refreshData)
        {
            //fem un refresh de las dades
            if (refreshData)
                GestorIva.fillAllTipusIva();
            //actualitzem el grid
            Search();
        }

        private void LlistatIva_Loaded(object sender, RoutedEventArgs e)
        {
            _loaded = true;
        }

        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Edit and delete act on the selected row, so they are disabled whenever the grid
            // shows no rows, for example after a filter that matches nothing.
            BtnEditar.IsEnabled = BtnEliminar.IsEnabled = RadGridIva.Items.Count > 0;
        }

        private void BtnAfegir_Click(object sender, RoutedEventArgs e)
        {
            // The editor gets -1 instead of a row id, unlike the edit path, which passes the
            // selected row's Id_TipusIva.
            Editors.TipusIva.TipusIva frmIva = new Editors.TipusIva.TipusIva(-1);

            // The main window stays disabled while the modal editor is open and is re-enabled once
            // ShowDialog returns.
            Application.Current.MainWindow.IsEnabled = false;
            frmIva.Owner = Application.Current.MainWindow;
            frmIva.ShowInTaskbar = false;
            frmIva.ShowDialog();
            Application.Current.MainWindow.IsEnabled = true;

            // Data is reloaded from the source only when the editor reports success. A cancelled
            // edit leaves the grid as it was.
            if (frmIva.FormResult)
                InitIva(true);
            frmIva = null;
        }

        private void RadGridIva_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double click reuses the edit path, so it does nothing when no row is selected.
            BtnEditar_Click(sender, e);
        }

        private void BtnEditar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridIva.SelectedItem != null)
            {
                // The cast relies on the grid's items being TipusIvaRow objects, which holds
                // because Search binds the grid to a typed TipusIva table.
                SC.TipusIvaRow RowIva = (SC.TipusIvaRow)RadGridIva.SelectedItem;
                Editors.TipusIva.TipusIva frmIva = new Editors.TipusIva.TipusIva(RowIva.Id_TipusIva);

                Application.Current.MainWindow.IsEnabled = false;
                frmIva.Owner = Application.Current.MainWindow;
                frmIva.ShowInTaskbar = false;
                frmIva.ShowDialog();
                Application.Current.MainWindow.IsEnabled = true;

                if (frmIva.FormResult)
                    InitIva(true);
                frmIva = null;
            }
        }

        private void BtnEliminar_Click(object sender, RoutedEventArgs e)
        {
            if (RadGridIva.SelectedItem != null)
            {
                SC.TipusIvaRow RowIva = (SC.TipusIvaRow)RadGridIva.SelectedItem;
                // Chr(13) and Chr(10) add a CR LF line break between the question with the type's
                // name and the irreversibility warning.
                string CadenaEliminacion = idiomas.mb_llistativa_1 + RowIva.Nom + "?" + Strings.Chr(13) + Strings.Chr(10) + idiomas.mb_el_proceso_no_se_puede_revertir;

                if (MessageBox.Show(CadenaEliminacion, idiomas.mb_eliminacion_registro, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    //COMPROGRAR QUE NO SE UTILITZI PER ALGUN PRESSUPOST, ALBARAN, FACTURA, CLIENT O PROVEIDOR

                    //PressupostVenda
                    PressupostVenda Press = new PressupostVenda();
                    // Each manager loads its whole table into memory, so the reference check below
                    // runs over every loaded budget, delivery note, invoice and client row.
                    Press.fillPressupostos();
                    //AlbaraVenda
                    AlbaraVenda Alba = new AlbaraVenda();
                    Alba.fillAlbarans();
                    //FacturaVenda
                    FacturaVenda Fact = new FacturaVenda();
                    Fact.fillFactures();
                    //Client
                    Client Cli = new Client();
                    Cli.fillAllClients();
                    //Proveidor
                    Proveidor Pro = new Proveidor();
                    Pro.fillAllProveidors();

                    // Each query skips deleted rows and rows whose Id_TipusIva is null, then adds
                    // up the rows pointing at this type. For example, 2 invoices and 1 client
                    // using type 5 give numberRows = 3, so the warning is shown and nothing is
                    // deleted.
                    int numberRows = Press.DataSet.PressupostosVendaVista
                        .Cast<DS.PressupostosVendaVistaRow>().Where(rowPre => rowPre.RowState != System.Data.DataRowState.Deleted && !rowPre.IsId_TipusIvaNull() && rowPre.Id_TipusIva == RowIva.Id_TipusIva).Count();
                    numberRows += Alba.DataSet.AlbaransVendaVista
                        .Cast<DS.AlbaransVendaVistaRow>().Where(rowAlb => rowAlb.RowState != System.Data.DataRowState.Deleted && !rowAlb.IsId_TipusIvaNull() && rowAlb.Id_TipusIva == RowIva.Id_TipusIva).Count();
                    numberRows += Fact.DataSet.FacturesVendaVista
                        .Cast<DS.FacturesVendaVistaRow>().Where(rowFac => rowFac.RowState != System.Data.DataRowState.Deleted && !rowFac.IsId_TipusIvaNull() && rowFac.Id_TipusIva == RowIva.Id_TipusIva).Count();
                    numberRows += Cli.DataSet.ClientsVista
                        .Cast<DS2.ClientsVistaRow>().Where(rowCli => rowCli.RowState != System.Data.DataRowState.Deleted && !rowCli.IsId_TipusIvaNull() && rowCli.Id_TipusIva == RowIva.Id_TipusIva).Count();
                    numberRows += Cli.DataSet.ClientsVista
                        .Cast<DS2.ClientsVistaRow>().Where(rowPro => rowPro.RowState != System.Data.DataRowState.Deleted && !rowPro.IsId_TipusIvaNull() && rowPro.Id_TipusIva == RowIva.Id_TipusIva).Count();

                    // Deletion goes ahead only when no counted row references the type.
                    if (numberRows == 0)
                    {
                        // This local instance shadows the field and loads just the one row, so
                        // marking it deleted and saving does not touch the table that feeds the
                        // grid.
                        TipusIva GestorIva = new TipusIva();
                        GestorIva.fillTipusIva(RowIva.Id_TipusIva);
                        // Delete only marks the row. Save then writes that change, and its boolean
                        // result decides whether to reload or to warn.
                        GestorIva.FilaTipusIva.Delete();
                        bool result = GestorIva.Save();
                        if (result)
                            InitIva(true);
                        else
                        {
                            Controls.Notificacio Notificacion = new Controls.Notificacio(Controls.Notificacio.TipusMissatge.Advertencia, idiomas.mb_llistativa_2 + Strings.Chr(13) + Strings.Chr(10) + idiomas.mb_atencion, idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                            Notificacion.ShowDialog();
                            Notificacion.Dispose();
                        }
                        // All the temporary managers are disposed on both the deleted and the
                        // refused path.
                        GestorIva.Dispose();
                    }
                    else
                    {
                        Controls.Notificacio Notificacion = new Controls.Notificacio(Controls.Notificacio.TipusMissatge.Advertencia, idiomas.mb_llistativa_3, idiomas.mb_eliminacion_registro, Application.Current.MainWindow, "");
                        Notificacion.ShowDialog();
                        Notificacion.Dispose();
                    }
                    Press.Dispose();
                    Alba.Dispose();
                    Fact.Dispose();
                    Cli.Dispose();
                    Pro.Dispose();

                }
            }
        }

        private void Search()
        {
            // When the loaded table has no rows at all, the grid is cleared.
            if (GestorIva.DataSet.TipusIva.Rows.Count > 0)
            {
                // Only rows that are not deleted and that match the search text are counted. An
                // empty search text matches every row.
                int intNumberRows = GestorIva.DataSet.TipusIva.Where(row => (row.RowState != System.Data.DataRowState.Deleted && HasColumnsMatches(row))).Count();
                if (intNumberRows > 0)
                {
                    // The same filter runs again to collect the matching rows.
                    SC.TipusIvaRow[] files = GestorIva.DataSet.TipusIva.Where(row => (row.RowState != System.Data.DataRowState.Deleted && HasColumnsMatches(row))).ToArray();
                    using (SC myDataSet = new SC())
                    {
                        // Merge copies the matching rows into a new dataset, so the grid shows
                        // only those rows and GestorIva's table keeps all of them.
                        myDataSet.Merge(files);
                        RadGridIva.DataContext = myDataSet;
                        RadGridIva.ItemsSource = myDataSet.TipusIva;
                        RadGridIva.Rebind();
                    }
                }
                else
                {
                    RadGridIva.DataContext = null;
                    RadGridIva.ItemsSource = null;
                    RadGridIva.Rebind();
                }
            }
            else
            {
                RadGridIva.DataContext = null;
                RadGridIva.ItemsSource = null;
                RadGridIva.Rebind();
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Empty search text makes HasColumnsMatches accept every row, so the re-search below
            // shows the full list without reloading from the source.
            txtSearchText.Text = "";
            if (_loaded)
                InitIva(false);
            _loaded = true;
        }

        private void BtnExportar_Click(object sender, RoutedEventArgs e)
        {
            // The pager size is set to 0 for the export and then put back to the saved value, so
            // the user's paging is unchanged afterwards.
            var PageSize = radDataPager1.PageSize;
            radDataPager1.PageSize = 0;
            LlistatBase.Instance.ExportToExcelAction(RadGridIva);
            radDataPager1.PageSize = PageSize;
        }

        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            //Tancaremos el UserScreen en el RadPaneGroup
            Functions.TancarDocument(RadPaneGroup, "TipusIva", "Home");
        }

        private void Text_KeyDown(object sender, KeyEventArgs e)
        {
            // Keys rejected by both Helpers checks are marked handled, so they never reach the
            // search box.
            if (!Helpers.IsValidKey(e) && !Helpers.IsValidLetterKey(e))
                e.Handled = true;
        }

        private void Text_KeyUp(object sender, KeyEventArgs e)
        {
            // The grid is re-filtered after every key release using the data already in memory.
            // Nothing is reloaded from the source.
            InitIva(false);
        }

        /// <summary>
        /// Metodo que inicializa las columnas del grid de Iva
        /// </summary>
        private void InicialitzarIva()
        {
            // Because automatic columns are off, the grid shows only the six columns added below.
            // Their UniqueName values must equal the table's column names for the search in
            // HasColumnsMatches to cover them.
            RadGridIva.Columns.Clear();
            RadGridIva.AutoGenerateColumns = false;

            // Id_TipusIva
            GridViewDataColumn columnaId_TipusIva = new GridViewDataColumn();
            columnaId_TipusIva.Header = idiomas.id_tipusiva;
            columnaId_TipusIva.UniqueName = "Id_TipusIva";
            // The indexer path "[Id_TipusIva]" reads the field by name from each bound row. The
            // column is hidden but still takes part in the search, so typing an id number can
            // match.
            columnaId_TipusIva.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Id_TipusIva]"));
            columnaId_TipusIva.IsReadOnly = true;
            columnaId_TipusIva.Width = new GridViewLength(100, GridViewLengthUnitType.Star);
            columnaId_TipusIva.IsVisible = false;

            // Nombre
            GridViewDataColumn columnaNom = new GridViewDataColumn();
            columnaNom.Header = idiomas.Nombre;
            columnaNom.UniqueName = "Nom";
            columnaNom.Width = new GridViewLength(100, GridViewLengthUnitType.Star);
            columnaNom.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Nom]"));

            // Porcentaje
            GridViewMaskedTextBoxColumn columnaPercentatge = new GridViewMaskedTextBoxColumn();
            columnaPercentatge.Header = idiomas.porcentaje;
            columnaPercentatge.UniqueName = "Percentatge";
            columnaPercentatge.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[Percentatge]"));
            columnaPercentatge.MaskType = MaskType.Numeric;
            // The stored value is a fraction shown as a percentage. For example, 0.21 is displayed
            // by {0:p} as about 21 %, but the search compares against the raw "0.21" text.
            columnaPercentatge.Mask = "p";
            columnaPercentatge.DataFormatString = "{0:p}";
            columnaPercentatge.Width = new GridViewLength(100, GridViewLengthUnitType.Star);

            // Inicio
            GridViewDateColumn columnaFechaInicio = new GridViewDateColumn();
            columnaFechaInicio.Header = idiomas.fecha_inicio;
            columnaFechaInicio.UniqueName = "FechaInicio";
            columnaFechaInicio.DataFormatString = "dd/MM/yyyy";
            columnaFechaInicio.SetBinding(TextBox.TextProperty, new System.Windows.Data.Binding("[FechaInicio]"));
            columnaFechaInicio.Width = new GridViewLength(100, GridViewLengthUnitType.Star);


            // Fin
            GridViewDateColumn columnaFechaFin = new GridViewDateColumn();
            columnaFechaFin.Header = idiomas.fecha_final;
            columnaFechaFin.UniqueName = "FechaFin";
            columnaFechaFin.DataFormatString = "dd/MM/yyyy";
            columnaFechaFin.SetBinding (TextBox.TextProperty, new System.Windows.Data.Binding("[FechaFin]"));
            columnaFechaFin.Width = new GridViewLength(100, GridViewLengthUnitType.Star);

            // Id_TipusIvaPrecedit
            GridViewComboBoxColumn columnaId_TipusIvaPrecedit = new GridViewComboBoxColumn();
            columnaId_TipusIvaPrecedit.Header = idiomas.impuesto_precedido;
            columnaId_TipusIvaPrecedit.UniqueName = "Id_TipusIvaPrecedent";
            columnaId_TipusIvaPrecedit.SetBinding(System.Windows.Controls.Primitives.Selector.SelectedValueProperty, new System.Windows.Data.Binding("[Id_TipusIvaPrecedent]"));
            // The combo's list comes from its own TipusIva instance loaded here once, so InitIva
            // reloads do not refresh it.
            TipusIva p = new TipusIva();
            p.fillAllTipusIva();
            columnaId_TipusIvaPrecedit.ItemsSource = p.DataSet.Tables[0].DefaultView;
            columnaId_TipusIvaPrecedit.DisplayMemberPath = "Nom";
            // The cell stores Id_TipusIvaPrecedent and shows the Nom of the type whose Id_TipusIva
            // equals that value.
            columnaId_TipusIvaPrecedit.SelectedValueMemberPath = "Id_TipusIva";
            columnaId_TipusIvaPrecedit.Width = new GridViewLength(100, GridViewLengthUnitType.Star);


            // The order of these calls sets the left-to-right column order in the grid.
            RadGridIva.Columns.Add(columnaId_TipusIva);
            RadGridIva.Columns.Add(columnaNom);
            RadGridIva.Columns.Add(columnaPercentatge);
            RadGridIva.Columns.Add(columnaFechaInicio);
            RadGridIva.Columns.Add(columnaFechaFin);
            RadGridIva.Columns.Add(columnaId_TipusIvaPrecedit);


        }

        private bool HasColumnsMatches(System.Data.DataRow row)
        {
            bool HasMatch = false;
            // Blank or whitespace-only search text makes every row match, so no regex is built.
            if (txtSearchText.Text.Trim().Length == 0) return true;

            // The typed text is used as a regular expression pattern, so characters like '.', '*'
            // or '(' act as regex syntax and not as literal text.
            // A text that is not a valid pattern is matched literally.
            System.Text.RegularExpressions.Regex SearchTextRegEx = Functions.SearchRegex(txtSearchText.Text.Trim().ToUpper());

            // A row matches when any grid column whose UniqueName exists in the row's table
            // matches once both sides are upper-cased. For example, "gen" becomes "GEN" and
            // matches the Nom "IVA General". The loop stops at the first match.
            foreach (Telerik.Windows.Controls.GridViewColumn c in RadGridIva.Columns)
            {
                if (c.UniqueName != null && c.UniqueName.Length > 0)
                {
                    // Grid columns with no matching table column are skipped, so the lookup by
                    // name below does not fail.
                    if (row.Table.Columns.Contains(c.UniqueName))
                    {
                        if (SearchTextRegEx.IsMatch(row[c.UniqueName].ToString().ToUpper()))
                        {
                            HasMatch = true;
                            break;
                        }
                    }
                }
            }
            return HasMatch;

        }
    }
}
