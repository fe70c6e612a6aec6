/*
 * Shows the audit history of one article for one event type in a WPF window. The constructor
 * stores the filter values, then fills the lookup columns (users, suppliers, series, tariffs,
 * colour groups) and finally the history grid. Each Inicialitzar method follows the same path:
 * load rows through a gestor, keep the non-deleted ones, merge them into a fresh typed DataSet
 * with constraints off, and bind a grid column to that table. Dispose clears some column bindings
 * and detaches the two event handlers.
 */
using Sys.CoreGestor.BLL.Auditoria;
using Sys.CoreGestor.BLL.GrupColors;
using Sys.CoreGestor.BLL.Proveidors;
using Sys.CoreGestor.BLL.Security;
using Sys.CoreGestor.BLL.Series;
using Sys.CoreGestor.BLL.Tarifes;
using Sys.CoreGestor.DAL.Auditoria;
using Sys.CoreGestor.DAL.Colors;
using Sys.CoreGestor.DAL.Empreses;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.Series;
using Sys.CoreGestor.DAL.Tarifes;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace TelleZo.Editors.Articles {
    /// <summary>
    /// Lógica de interacción para ArticlesHistorial.xaml
    /// </summary>
    public partial class ArticlesHistorial : Window, IDisposable {

        #region Variables
        /// <summary>
        /// Event type and article id used to filter the audit rows; the audit gestor comes from the
        /// caller, and this window reads its DataSet without ever filling or disposing it.
        /// </summary>
        private string _tipusEvent;
        private long _id_Article;
        private Auditoria _gestorAuditoria;
        private bool disposed = false;
        #endregion

        #region Constructors i destructors
        /// <summary>
        /// The fields must be set before InicialitzarAuditoria runs, because its filter reads
        /// _tipusEvent and _id_Article; the caller must already have loaded
        /// gestorAuditoria.DataSet.Auditoria.
        /// </summary>
        public ArticlesHistorial(string tipusEvent, long id_Article, Auditoria gestorAuditoria) {
            InitializeComponent();
            _tipusEvent = tipusEvent;
            _id_Article = id_Article;
            _gestorAuditoria = gestorAuditoria;

            InicialitzarUsuaris();
            InicialitzarProveidors();
            InicialitzarSerie();
            InicialitzarTarifes();
            InicialitzarColors();
            InicialitzarAuditoria();
        }
        private void InicialitzarUsuaris() {
            using (Usuari gestor = new Usuari()) {
                gestor.fillAllUsuaris();

                // Deleted rows are skipped because reading a column of a row in the Deleted state
                // throws in ADO.NET, and such rows should not appear as choices.
                var rowsUsuari = gestor.DataSet.UsuarisEmpreses.Cast<DSEmpreses.UsuarisEmpresesRow>().Where(rowUsuari => rowUsuari.RowState != System.Data.DataRowState.Deleted).ToArray();

                using (var dsUsuaris = new DSEmpreses()) {
                    // Only one table's rows are copied, so foreign key or unique constraints of
                    // the typed DataSet could fail during Merge; switching them off avoids a
                    // ConstraintException.
                    dsUsuaris.EnforceConstraints = false;
                    dsUsuaris.Merge(rowsUsuari);

                    ColId_Responsable.DataContext = dsUsuaris;
                    ColId_Responsable.ItemsSource = dsUsuaris.UsuarisEmpreses;
                }
            }
        }
        private void InicialitzarProveidors() {
            using (Proveidor gestor = new Proveidor()) {
                gestor.fillAllProveidorsNom();

                var rowsProveidor = gestor.DataSet.ProveidorsVista.Cast<DSEntitats.ProveidorsVistaRow>().Where(rowUsuari => rowUsuari.RowState != System.Data.DataRowState.Deleted).ToArray();

                using (var dsProveidors = new DSEntitats()) {
                    dsProveidors.EnforceConstraints = false;
                    dsProveidors.Merge(rowsProveidor);

                    ColId_Proveidor.DataContext = dsProveidors;
                    ColId_Proveidor.ItemsSource = dsProveidors.ProveidorsVista;
                }
            }
        }
        private void InicialitzarSerie() {
            using (Serie gestor = new Serie()) {
                gestor.fillAllSeries();

                var rowsSerie = gestor.DataSet.Series.Cast<DSSeries.SeriesRow>().Where(rowSerie => rowSerie.RowState != System.Data.DataRowState.Deleted).ToArray();

                using (var dsSeries = new DSSeries()) {
                    dsSeries.EnforceConstraints = false;
                    dsSeries.Merge(rowsSerie);

                    ColId_Serie.DataContext = dsSeries;
                    ColId_Serie.ItemsSource = dsSeries.Series;
                }
            }
        }
        private void InicialitzarTarifes() {
            using (Tarifa gestor = new Tarifa()) {
                gestor.fillAllTarifes();

                var rowsTarifa = gestor.DataSet.Tarifes.Cast<DSTarifes.TarifesRow>().Where(rowUsuari => rowUsuari.RowState != System.Data.DataRowState.Deleted).ToArray();

                using (var dsTarifes = new DSTarifes()) {
                    dsTarifes.EnforceConstraints = false;
                    dsTarifes.Merge(rowsTarifa);

                    ColId_Tarifa.DataContext = dsTarifes;
                    ColId_Tarifa.ItemsSource = dsTarifes.Tarifes;
                }
            }
        }
        private void InicialitzarColors() {
            using (GrupColors gestor = new GrupColors()) {
                gestor.fillAllGrupColors();

                var rowsGrupColors = gestor.DataSet.GrupColors.Cast<DSGrupColors.GrupColorsRow>().Where(rowGrupColor => rowGrupColor.RowState != System.Data.DataRowState.Deleted).ToArray();

                using (var dsGrupColors = new DSGrupColors()) {
                    dsGrupColors.EnforceConstraints = false;
                    dsGrupColors.Merge(rowsGrupColors);

                    ColId_GrupColor.DataContext = dsGrupColors;
                    ColId_GrupColor.ItemsSource = dsGrupColors.GrupColors;

                    // Both colour columns use the same DataSet instance, so they look up values in
                    // the same set of colour group rows.
                    ColId_GrupColorBase.DataContext = dsGrupColors;
                    ColId_GrupColorBase.ItemsSource = dsGrupColors.GrupColors;
                }
            }
        }
        private void InicialitzarAuditoria() {
            // The conditions rely on short-circuit evaluation. RowState is checked first, so
            // TipusEvent is never read on a deleted row. IsId_ArticleNull is checked before
            // Id_Article, because the typed property throws on a DBNull value. A row with a null
            // article id is therefore dropped, not compared.
            var rowsAuditoria = _gestorAuditoria.DataSet.Auditoria.Cast<DSAuditoria.AuditoriaRow>().Where(rowAuditoria => rowAuditoria.RowState != System.Data.DataRowState.Deleted && rowAuditoria.TipusEvent == _tipusEvent && !rowAuditoria.IsId_ArticleNull() && rowAuditoria.Id_Article == _id_Article).ToArray();

            using (var dsAuditoria = new DSAuditoria()) {
                dsAuditoria.EnforceConstraints = false;
                dsAuditoria.Merge(rowsAuditoria);

                this.RadGridHistorial.DataContext = dsAuditoria;
                this.RadGridHistorial.ItemsSource = dsAuditoria.Auditoria;
            }
        }
        #endregion

        #region Events
        /// <summary>
        /// DragMove only works while the left button is held down, which this event guarantees; it
        /// lets the user move the window by dragging it.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
            this.DragMove();
        }
        private void BtAcceptar_Click(object sender, RoutedEventArgs e) {
            Close();
        }
        #endregion

        public void Dispose() {
            this.Dispose(true);
            // After the managed cleanup, a full garbage collection is forced.
            GC.Collect();
        }

        protected virtual void Dispose(Boolean disposing) {
            // The disposed flag makes repeated calls do nothing. It is set after the if block, so
            // a call with disposing false also marks the object as disposed without clearing
            // anything.
            if (!this.disposed) {
                if (disposing) {
                    // Only these four columns have their TextBox.TextProperty binding cleared; the
                    // lookup columns other than ColId_Responsable are left as they are.
                    BindingOperations.ClearBinding(ColDataAuditoria, TextBox.TextProperty);
                    BindingOperations.ClearBinding(ColDescripcio, TextBox.TextProperty);
                    BindingOperations.ClearBinding(ColId_Auditoria, TextBox.TextProperty);
                    BindingOperations.ClearBinding(ColId_Responsable, TextBox.TextProperty);

                    this.BtAcceptar.Click -= BtAcceptar_Click;
                    this.MouseLeftButtonDown -= Window_MouseLeftButtonDown;
                }
            }
            disposed = true;
        }
    }
}
