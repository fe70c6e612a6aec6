using System;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace TelleZo
{
    /// <summary>
    /// Interaction logic for Historial.xaml
    /// </summary>
    public partial class Historial : Window, IDisposable
    {
        private bool disposed = false;

        private string _tipusEvent;
        /// <summary>
        /// Users load first so the Responsable combo column has its lookup list before the audit
        /// rows that point into it are bound.
        /// </summary>
        public Historial(string tipusEvent)
        {
            InitializeComponent();
            _tipusEvent = tipusEvent;
            InicialitzarUsuaris();
            InicialitzarAuditoria();
        }

        /// <summary>
        /// Metodo que inicializa el control usuario del source de datos
        /// </summary>
        private void InicialitzarUsuaris()
        {
            using (Sys.CoreGestor.BLL.Security.Usuari gestor = new Sys.CoreGestor.BLL.Security.Usuari())
            {
                gestor.fillAllUsuaris();

                //En este momento solo nos quedamos aquellos usuarios que no esten borrados
                Sys.CoreGestor.DAL.Empreses.DSEmpreses.UsuarisEmpresesRow[] rowsUsuariEmpreses = gestor.DataSet.UsuarisEmpreses.Cast<Sys.CoreGestor.DAL.Empreses.DSEmpreses.UsuarisEmpresesRow>().Where(rowUsuari => !(rowUsuari.RowState == DataRowState.Deleted)).ToArray();

                /* Ahora copiamos los datos a un dataset independiente para solo usarlo en este control, de manera que si una vez hecha en la pantalla
                * se produce algún cambio en los datos se puedan cancelar los cambios
                * 
                * 
                * Puede darse el caso que haya mas datos Usuario-Empresas que Usuarios, por tanto se desactiva la propiedad EnforceConstraints
                * 
                * */
                using (Sys.CoreGestor.DAL.Empreses.DSEmpreses dsEmpreses = new Sys.CoreGestor.DAL.Empreses.DSEmpreses())
                {
                    // This must be set before Merge, or the copied rows without matching parent
                    // rows would raise a constraint error.
                    dsEmpreses.EnforceConstraints = false;
                    // Merge copies the rows into the table of the same name in this new dataset,
                    // so edits in the grid never reach the manager's dataset.
                    dsEmpreses.Merge(rowsUsuariEmpreses);


                    ColId_Responsable.DataContext = dsEmpreses;
                    ColId_Responsable.ItemsSource = dsEmpreses.UsuarisEmpreses;
                }
            }
        }

        /// <summary>
        /// Metodo que inicializa el grid de auditoria del source de datos
        /// </summary>
        private void InicialitzarAuditoria()
        {
            using (Sys.CoreGestor.BLL.Auditoria.Auditoria gestor = new Sys.CoreGestor.BLL.Auditoria.Auditoria())
            {
                // The rows are filtered again by TipusEvent below, so only this event type is
                // shown whatever the fill returns.
                gestor.FillByTipusEvent(_tipusEvent);

                //En este momento solo nos quedamos aquellos registros del tipo de evento, ordenados por fecha descendente
                Sys.CoreGestor.DAL.Auditoria.DSAuditoria.AuditoriaRow[] rowsAuditoria = gestor.DataSet.Auditoria.Cast<Sys.CoreGestor.DAL.Auditoria.DSAuditoria.AuditoriaRow>().Where(rowAuditoria => (rowAuditoria.RowState != DataRowState.Deleted && rowAuditoria.TipusEvent == _tipusEvent)).OrderByDescending(rowAuditoria => rowAuditoria.DataAuditoria).ToArray();
                

                /* Ahora copiamos los datos a un dataset independiente para solo usarlo en este control, de manera que si una vez seleccionado en la pantalla
                * se produce algún cambio en los datos se puedan cancelar los cambios
                * 
                * 
                * Se desactiva la propiedad EnforceConstraints porque solo se copian las filas de Auditoria
                * 
                * */
                using (Sys.CoreGestor.DAL.Auditoria.DSAuditoria dsAuditoria = new Sys.CoreGestor.DAL.Auditoria.DSAuditoria())
                {
                    dsAuditoria.EnforceConstraints = false;
                    // The rows go into the empty table in array order, so the grid starts newest
                    // first until the user sorts a column.
                    dsAuditoria.Merge(rowsAuditoria);
                    RadGridHistorial.DataContext = dsAuditoria;
                    RadGridHistorial.ItemsSource = dsAuditoria.Auditoria;
                }
            }
        }

        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // WindowStyle is None, so there is no title bar and a left click anywhere on the
            // window is the only way to move it.
            this.DragMove();
        }

        private void BtAcceptar_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.Collect();
        }
        /// <summary>
        /// The disposed flag makes repeated calls do nothing; handlers are detached only when
        /// called from Dispose().
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    BindingOperations.ClearBinding(ColDataAuditoria, TextBox.TextProperty);
                    BindingOperations.ClearBinding(ColDescripcio, TextBox.TextProperty);
                    BindingOperations.ClearBinding(ColId_Auditoria, TextBox.TextProperty);
                    BindingOperations.ClearBinding(ColId_Responsable, TextBox.TextProperty);
                    BtAcceptar.Click -= new RoutedEventHandler(BtAcceptar_Click);
                    MouseLeftButtonDown -= new MouseButtonEventHandler(Window_MouseLeftButtonDown);
                }
            }
            // This is set even when not disposing, so later calls never run the cleanup.
            disposed = true;
        }
    }
}
