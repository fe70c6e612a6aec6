/*
 * A WPF window for editing the colors assigned to one supplier color group. It works directly on
 * the DSEntitats dataset owned by the Proveidor manager passed in. The constructor finds the group
 * row and shows the group name. InitGestorsAndControls loads every color and builds the grid by
 * joining those colors with the group's relation rows. The add, delete and default-checkbox
 * handlers change relation rows in the shared dataset and then call ReInitGrid, because the grid
 * shows detached Color copies rather than the rows. Save resolves how many rows are marked default
 * before closing; cancel rejects every pending change in the shared dataset.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using Telerik.Windows.Controls;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.Entitats.DSEntitatsTableAdapters;
using Sys.CoreGestor.DAL.Colors;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.BLL.GrupColors;
using Sys.CoreGestor.BLL.Colors;
using Sys.CoreGestor.BLL.Documents.Venda;
using Sys.CoreGestor.BLL.Proveidors;
using Telerik.Windows.Controls.GridView;


namespace TelleZo.Editors.Entitats
{
    /// <summary>
    /// Interaction logic for ProveidorsGrupsColorsEditor.xaml
    /// </summary>
    public partial class ProveidorsGrupsColorsEditor : Window
    {
        #region VARIABLES

        // VARIABLES PER ALS GESTORS
        private DSEntitats _dsEntitatsProveidors;
        /// <summary>
        /// Supplied by the caller; its DataSet becomes _dsEntitatsProveidors, and it is also passed
        /// by ref to the add dialog, so all editors share one set of rows.
        /// </summary>
        private Proveidor gestorProveidors = null;
        private GrupColors gestorGrupColor = new GrupColors();
        private color gestorColors = new color();

        // VARIABLES DEL CONTROL
        private bool _formResult = false;
        private bool _hasChanges = false;
        /// <summary>
        /// Guard so Dispose(bool) releases the managers and the dataset only on its first call.
        /// </summary>
        bool disposed = false;



        // VARIABLES PER A LES FILES I COLUMNES DEL GRID
        private DSEntitats.ProveidorsGrupsColorsRow _currentGrupProveidor;
        /// <summary>
        /// Grid row built by ReInitGrid from a relation row plus its color row. Values are copied,
        /// so a change made here, such as ticking PerDefecte, reaches the dataset only when
        /// CheckBox_Checked writes it back.
        /// </summary>
        private class Color
        {
            private long _id_GrupColorProveidorColor;
            public long Id_GrupColorProveidorColor
            {
                get { return _id_GrupColorProveidorColor; }
                set { _id_GrupColorProveidorColor = value; }
            }


            private long _id_ProveidorsGrupsColors;
            public long Id_ProveidorsGrupsColors
            {
                get { return _id_ProveidorsGrupsColors; }
                set { _id_ProveidorsGrupsColors = value; }
            }


            private int _id_Color;
            public int Id_Color
            {
                get { return _id_Color; }
                set { _id_Color = value; }
            }


            private bool _perDefecte;
            public bool PerDefecte
            {
                get { return _perDefecte; }
                set { _perDefecte = value; }
            }


            private string _nom;
            public string Nom
            {
                get { return _nom; }
                set { _nom = value; }
            }


            private string _descripcio;
            public string Descripcio
            {
                get { return _descripcio; }
                set { _descripcio = value; }
            }


            private string _rGB;
            public string RGB
            {
                get { return _rGB; }
                set { _rGB = value; }
            }





            /// <summary>
            /// Ids start at -1 and strings at empty so that Equals and the grid never read null
            /// fields on a default instance.
            /// </summary>
            public Color()
            {
                _id_GrupColorProveidorColor = -1;
                _id_ProveidorsGrupsColors = -1;
                _id_Color = -1;
                _perDefecte = false;
                _nom = "";
                _descripcio = "";
                _rGB = "";
            }
            /// <summary>
            /// Stores the arguments without checks; ReInitGrid already replaces null Descripcio and
            /// RGB with empty strings, but Nom is passed through as read.
            /// </summary>
            public Color(long id_GrupColorProveidorColor, long id_ProveidorsGrupsColors, int id_Color, bool perDefecte, string nom, string descripcio, string rGB)
            {
                _id_GrupColorProveidorColor = id_GrupColorProveidorColor;
                _id_ProveidorsGrupsColors = id_ProveidorsGrupsColors;
                _id_Color = id_Color;
                _perDefecte = perDefecte;
                _nom = nom;
                _descripcio = descripcio;
                _rGB = rGB;
            }
            /// <summary>
            /// Two rows are equal only if all seven fields match. A null or non-Color argument
            /// throws inside the try, through the member access or the cast, and the catch turns
            /// that into false.
            /// </summary>
            public override bool Equals(object obj)
            {
                bool result = false;

                try
                {
                    Color color = (Color)obj;
                    result = this._id_GrupColorProveidorColor.Equals(color._id_GrupColorProveidorColor) &&
                        this._id_ProveidorsGrupsColors.Equals(color._id_ProveidorsGrupsColors) &&
                        this._id_Color.Equals(color.Id_Color) &&
                        this._perDefecte.Equals(color.PerDefecte) &&
                        this._nom.Equals(color.Nom) &&
                        this._descripcio.Equals(color.Descripcio) &&
                        this._rGB.Equals(color.RGB);
                }
                catch { }

                return result;
            }

            public override int GetHashCode()
            {
                return base.GetHashCode();
            }
            public override string ToString()
            {
                return base.ToString();
            }
        }
        #endregion
        #region CONSTRUCTORS
        /// <summary>
        /// Needs a non-deleted group row with the given id under the manager's current
        /// FilaProveidor; otherwise First() throws InvalidOperationException and the window is
        /// never built.
        /// </summary>
        public ProveidorsGrupsColorsEditor(Proveidor GestorProveidors, long Id_ProveidorsGrupsColors)
        {
            InitializeComponent();

            this.gestorProveidors = GestorProveidors;
            // assignem els DataSets i taules protegides     
            _dsEntitatsProveidors = gestorProveidors.DataSet;

            _currentGrupProveidor = (from prc in gestorProveidors.FilaProveidor.GetProveidorsGrupsColorsRows()
                                     where prc.RowState != System.Data.DataRowState.Deleted &&
                                           prc.Id_ProveidorsGrupsColors == Id_ProveidorsGrupsColors
                                     select prc).First();

            // Loads the group by its Id_GrupColors only to display its name; if it fails to load,
            // the name box keeps its designer text.
            gestorGrupColor.fillGrupColors(_currentGrupProveidor.Id_GrupColors);
            if (gestorGrupColor.Loaded)
                TxtNomGrupColor.Text = gestorGrupColor.FilaGrupColors.Nom.ToString();


            // Runs last because the grid query needs _currentGrupProveidor and
            // _dsEntitatsProveidors set above.
            InitGestorsAndControls();
        }
        #endregion
        /// <summary>
        /// Loads the full color table before ReInitGrid, whose join reads
        /// gestorColors.DataSet.Colors. An empty table gives an empty grid.
        /// </summary>
        private void InitGestorsAndControls()
        {

            gestorColors.fillAllColor();
            
            Style cellStyle = new Style(typeof(GridViewCell));
            // The RGB column's cell background is bound in code through the indexer path "[RGB]"
            // on each grid item.
            cellStyle.Setters.Add(new Setter(Control.BackgroundProperty, new Binding("[RGB]")));
            ColRGB.CellStyle = cellStyle;
            ReInitGrid();
        }


        #region METODES
        /// <summary>
        /// Read by the caller once the window has closed; it is set by the save and cancel
        /// handlers.
        /// </summary>
        public bool FormResult
        {
            get { return _formResult; }
        }

        #endregion


        #region ESDEVENIMENTS
        /// <summary>
        /// Rebuilds the grid from the current dataset state. Relation rows from every group are
        /// inner-joined to colors on Id_Color and then kept only for the current group. Example:
        /// relation rows (group 5, color 3) and (group 7, color 3) with current group 5 give one
        /// grid row for color 3. A relation whose color is missing from the loaded colors does not
        /// appear.
        /// </summary>
        private void ReInitGrid()
        {

            // Deleted rows are dropped before the join because reading a column of a deleted
            // DataRow throws.
            var taulaRelacioGrupColorsProveidoraColorCAST = (from rgpc in _dsEntitatsProveidors.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                                             where rgpc.RowState != System.Data.DataRowState.Deleted
                                                             select rgpc).ToArray();

            var taulaRelacioGrupColorsProveidoraColor = (from rowColors in gestorColors.DataSet.Colors.Cast<DSColors.ColorsRow>()
                                                         join rgpc in taulaRelacioGrupColorsProveidoraColorCAST.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                                         on rowColors.Id_Color equals rgpc.Id_Color
                                                         select new { rowColors, rgpc } into a
                                                         where a.rowColors.RowState != System.Data.DataRowState.Deleted &&
                                                               a.rgpc.Id_ProveidorsGrupsColors == _currentGrupProveidor.Id_ProveidorsGrupsColors
                                                         select new Color(a.rgpc.Id_GrupColorProveidorColor, a.rgpc.Id_ProveidorsGrupsColors, a.rowColors.Id_Color, a.rgpc.PerDefecte, a.rowColors.Nom, a.rowColors.IsDescripcioNull() == true ? "" : a.rowColors.Descripcio, a.rowColors.IsRGBNull() == true ? "" : a.rowColors.RGB)).AsQueryable();

            // Each call binds a new query, so the grid always shows fresh copies after any dataset
            // edit.
            RadGridRelacioGrupColorsProveidorsColor.DataContext = taulaRelacioGrupColorsProveidoraColor;
            RadGridRelacioGrupColorsProveidorsColor.ItemsSource = taulaRelacioGrupColorsProveidoraColor;

        }


        #region EVENTS FORM
        //---------------------------------------------------------------------------------------------
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Lets the user drag the window by pressing the left button anywhere on it.
            DragMove();
        }
        /// <summary>
        /// Opens the assignment dialog on the same manager and group id. The grid is then rebuilt
        /// so it reflects whatever that dialog left in the shared dataset.
        /// </summary>
        private void BtnAfegirColor_Click(object sender, RoutedEventArgs e)
        {

            TelleZo.Editors.Colors.RelacioGrupColor Assignacio = new TelleZo.Editors.Colors.RelacioGrupColor(ref gestorProveidors, _currentGrupProveidor.Id_ProveidorsGrupsColors);
            // The main window is disabled while the modal dialog is open and is enabled again once
            // ShowDialog returns.
            Application.Current.MainWindow.IsEnabled = false;
            Assignacio.Owner = Application.Current.MainWindow;

            Assignacio.ShowDialog();
            _hasChanges = Assignacio.FormResult;
            Application.Current.MainWindow.IsEnabled = true;

            ReInitGrid();
            Assignacio.Dispose();
        }
        /// <summary>
        /// Removes the selected color from the group after confirmation. Removal is allowed only
        /// when no line in the sales document tables uses that color.
        /// </summary>
        private void BtnEliminarColor_Click(object sender, RoutedEventArgs e)
        {
            if ((RadGridRelacioGrupColorsProveidorsColor.Items.Count > 0) && RadGridRelacioGrupColorsProveidorsColor.SelectedItem != null)
            {
                if (MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_proveidorsgrupscolorseditors_1, TelleZo.Resources.idiomas.idiomas.mb_confirmacion, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    Color rowEdit = (Color)RadGridRelacioGrupColorsProveidorsColor.SelectedItem;



                    // Each manager loads its line tables (the SenseImatge variants) into its own
                    // dataset so they can be searched below.
                    PressupostVenda gestorPressupostos = new PressupostVenda();
                    gestorPressupostos.fillPressupostosLiniesSenseImatge();

                    AlbaraVenda gestorAlbaransVenda = new AlbaraVenda();
                    gestorAlbaransVenda.fillAlbaransLiniesSenseImatge();

                    FacturaVenda gestorFacturesVenda = new FacturaVenda();
                    gestorFacturesVenda.fillFacturesLiniesSenseImatge();



                    // IsId_ColorNull is tested first because a typed row throws when a null column
                    // is read. The count uses the color id alone, not this supplier or group, so a
                    // color used on any line blocks removal from every group.
                    int colorsPresents = (from rowPre in gestorPressupostos.DataSet.PressupostosVendaLinies.Cast<DSDocuments.PressupostosVendaLiniesRow>()
                                          where rowPre.RowState != System.Data.DataRowState.Deleted &&
                                                !rowPre.IsId_ColorNull() &&
                                                rowPre.Id_Color == rowEdit.Id_Color
                                          select rowPre).Count();

                    // Same count for the content line table of the PressupostVenda manager; the
                    // next four queries repeat it for the AlbaraVenda and FacturaVenda tables.
                    // Example: color 7 on one FacturesVendaLinies row makes colorsPresents 1, so
                    // the error message is shown and nothing is deleted.
                    colorsPresents += (from rowPre in gestorPressupostos.DataSet.PressupostosVendaLiniesContent.Cast<DSDocuments.PressupostosVendaLiniesContentRow>()
                                       where rowPre.RowState != System.Data.DataRowState.Deleted &&
                                             !rowPre.IsId_ColorNull() &&
                                             rowPre.Id_Color == rowEdit.Id_Color
                                       select rowPre).Count();

                    colorsPresents += (from rowAlb in gestorAlbaransVenda.DataSet.AlbaransVendaLinies.Cast<DSDocuments.AlbaransVendaLiniesRow>()
                                       where rowAlb.RowState != System.Data.DataRowState.Deleted &&
                                             !rowAlb.IsId_ColorNull() &&
                                             rowAlb.Id_Color == rowEdit.Id_Color
                                       select rowAlb).Count();

                    colorsPresents += (from rowAlb in gestorAlbaransVenda.DataSet.AlbaransVendaLiniesContent.Cast<DSDocuments.AlbaransVendaLiniesContentRow>()
                                       where rowAlb.RowState != System.Data.DataRowState.Deleted &&
                                             !rowAlb.IsId_ColorNull() &&
                                             rowAlb.Id_Color == rowEdit.Id_Color
                                       select rowAlb).Count();

                    colorsPresents += (from rowFac in gestorFacturesVenda.DataSet.FacturesVendaLinies.Cast<DSDocuments.FacturesVendaLiniesRow>()
                                       where rowFac.RowState != System.Data.DataRowState.Deleted &&
                                             !rowFac.IsId_ColorNull() &&
                                             rowFac.Id_Color == rowEdit.Id_Color
                                       select rowFac).Count();

                    colorsPresents += (from rowFac in gestorFacturesVenda.DataSet.FacturesVendaLiniesContent.Cast<DSDocuments.FacturesVendaLiniesContentRow>()
                                       where rowFac.RowState != System.Data.DataRowState.Deleted &&
                                             !rowFac.IsId_ColorNull() &&
                                             rowFac.Id_Color == rowEdit.Id_Color
                                       select rowFac).Count();



                    // Delete marks the relation row as Deleted inside the shared dataset; only the
                    // first match for this group and color is removed.
                    if (colorsPresents == 0)
                    {
                        (from t in _dsEntitatsProveidors.RelacioGrupColorProveidorColor
                         where t.RowState != System.Data.DataRowState.Deleted &&
                               t.Id_ProveidorsGrupsColors == rowEdit.Id_ProveidorsGrupsColors &&
                               t.Id_Color == rowEdit.Id_Color
                         select t).First().Delete();

                        ReInitGrid();
                    }
                    else
                        MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_proveidorsgrupscolorseditors_2, TelleZo.Resources.idiomas.idiomas.mb_eliminacion_registro, MessageBoxButton.OK, MessageBoxImage.Error);


                    // The three managers are disposed on both paths, after either deletion or the
                    // error message.
                    gestorPressupostos.Dispose();
                    gestorAlbaransVenda.Dispose();
                    gestorFacturesVenda.Dispose();

                }
            }
        }
        /// <summary>
        /// Counts default rows across the whole relation table, not just this group. One: close.
        /// None: close only if the user confirms. More than one: keep the first in table order,
        /// clear the rest, then close. Example: defaults A, B and C leave only A set. The edits
        /// stay in the shared dataset, because unlike cancel this handler does not call
        /// RejectChanges.
        /// </summary>
        private void BtnSave_Click(object sender, RoutedEventArgs e)
        {
            DSEntitats.RelacioGrupColorProveidorColorRow[] colorsPerDefecte = (from rcp in _dsEntitatsProveidors.RelacioGrupColorProveidorColor.Cast<DSEntitats.RelacioGrupColorProveidorColorRow>()
                                                                               where rcp.RowState != System.Data.DataRowState.Deleted &&
                                                                                     rcp.PerDefecte == true
                                                                               select rcp).ToArray();


            if (colorsPerDefecte.Length == 1)
            {
                _formResult = false;
                this.Close();
            }
            else if (colorsPerDefecte.Length == 0)
            {
                if (MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_proveidorsgrupscolorseditors_3, TelleZo.Resources.idiomas.idiomas.mb_confirmacion, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    _formResult = false;
                    this.Close();
                }
            }
            else if (colorsPerDefecte.Length > 1)
            {
                bool first = true;

                foreach (DSEntitats.RelacioGrupColorProveidorColorRow front in
                         colorsPerDefecte)
                {
                    if (first == false)
                        front.PerDefecte = false;

                    first = false;
                }
                _formResult = false;
                this.Close();
            }

        }
        /// <summary>
        /// RejectChanges reverts every pending change in the shared dataset, including those made
        /// in the add dialog and any made before this window opened.
        /// </summary>
        private void BtnCancelar_Click(object sender, RoutedEventArgs e)
        {
            _dsEntitatsProveidors.RejectChanges();
            _formResult = false;
            this.Close();
        }
        /// <summary>
        /// Acts on the grid's selected item, so it relies on the ticked row being the selected one.
        /// After the default rules are applied, the row's PerDefecte value is copied back onto the
        /// dataset row with the same Id_GrupColorProveidorColor.
        /// </summary>
        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
            _hasChanges = true;

            if ((RadGridRelacioGrupColorsProveidorsColor.Items.Count > 0) && RadGridRelacioGrupColorsProveidorsColor.SelectedItem != null)
            {
                Color rowEdit = (Color)RadGridRelacioGrupColorsProveidorsColor.SelectedItem;

                // When a row becomes default, other default rows for the same supplier, across all
                // of its groups, are looked up.
                if (rowEdit.PerDefecte)
                {
                    // The query is deferred: Count() and each foreach re-run the filter over the
                    // table.
                    var colorsPerDefecte = (from rcp in _dsEntitatsProveidors.RelacioGrupColorProveidorColor
                                            where rcp.RowState != System.Data.DataRowState.Deleted &&
                                                  rcp.ProveidorsGrupsColorsRow.Id_Proveidor == _currentGrupProveidor.Id_Proveidor &&
                                                  rcp.PerDefecte == true &&
                                                  rcp.Id_GrupColorProveidorColor != rowEdit.Id_GrupColorProveidorColor
                                            select rcp).AsQueryable();

                    if (colorsPerDefecte.Count() > 0)
                    {
                        // Yes clears every other default, so the new one wins. No clears the new
                        // one and every other default except the first, leaving exactly one.
                        // Example: supplier default X and user ticks Y; Yes gives Y, No keeps X.
                        if (MessageBox.Show(TelleZo.Resources.idiomas.idiomas.mb_proveidorsgrupscolorseditors_4, TelleZo.Resources.idiomas.idiomas.mb_confirmacion, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                        {
                            foreach (DSEntitats.RelacioGrupColorProveidorColorRow perDefecteRow in colorsPerDefecte)
                                perDefecteRow.PerDefecte = false;
                        }
                        else
                        {
                            rowEdit.PerDefecte = false;
                            bool first = true;
                            foreach (DSEntitats.RelacioGrupColorProveidorColorRow perDefecteRow in colorsPerDefecte)
                            {
                                if (first == false)
                                    perDefecteRow.PerDefecte = false;
                                first = false;
                            }
                        }
                    }
                }
                (from t in _dsEntitatsProveidors.RelacioGrupColorProveidorColor
                 where t.RowState != System.Data.DataRowState.Deleted &&
                       t.Id_GrupColorProveidorColor == rowEdit.Id_GrupColorProveidorColor
                 select t).First().PerDefecte = rowEdit.PerDefecte;

                // Rebuilt so the grid copies match the flags just written to the dataset.
                ReInitGrid();
            }
        }


        /// <summary>
        /// Releases the managers through Dispose(true) and then forces a garbage collection.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.Collect();
        }
        /// <summary>
        /// Disposes the dataset and all three managers, including the manager the caller passed in,
        /// so the caller's manager and its dataset are released too. The flag is set even when
        /// disposing is false.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (_dsEntitatsProveidors != null)
                        _dsEntitatsProveidors.Dispose();
                    if (gestorProveidors != null)
                        gestorProveidors.Dispose();
                    if (gestorGrupColor != null)
                        gestorGrupColor.Dispose();
                    if (gestorColors != null)
                        gestorColors.Dispose();

                }
            }
            this.disposed = true;
        }

        #endregion


        #endregion
    }
}
