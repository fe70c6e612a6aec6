/*
 * Shows the users of a company who are currently logged in, lets the operator filter and edit them
 * in a grid, and writes their logged-in flag back to the database on exit. The constructor and the
 * clear button reload the company data through the shared _gestorEmpresa and bind the grid to a
 * separate DSEmpresas holding only the rows that pass the filter. The search handlers re-run the
 * same filter with a regex check on the visible columns. The exit button saves each grid row's
 * Logined value through a user manager on the write connection.
 */
namespace TelleZo.Editors.Security
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Input;
using Sys.CoreGestor.BLL.Security;
using Sys.CoreControls;

using System.ComponentModel;
using System.Data;
using Telerik.Windows.Controls;
using System.Text.RegularExpressions;


    public partial class Locked : Window
    {
        #region Fields
        private long _id_Empresa;

        /// <summary>
        /// Holds the company data that every filter in this window reads; the constructor sets its
        /// connections before the first fill.
        /// </summary>
        Sys.CoreGestor.BLL.Empreses.Empresa _gestorEmpresa = 
            new Sys.CoreGestor.BLL.Empreses.Empresa();
        #endregion
       
        #region Constructors
        public Locked(long Id_Empresa)
        {
            InitializeComponent();

            _id_Empresa = Id_Empresa;

            // Connections must be set before fillEmpresa, which loads the rows the grid filter
            // reads.
            _gestorEmpresa.initializeConnections(CoreSettings.instance().AdministrationConnectionString);

            _gestorEmpresa.fillEmpresa(Id_Empresa);

            // A central company also loads every other company, so users from all of them can
            // appear in the grid.
            if (_gestorEmpresa.FilaEmpresaConf != null && _gestorEmpresa.FilaEmpresaConf.EmpresaCentral)
                _gestorEmpresa.fillAllEmpreses();

            // Keeps rows that are not deleted, are logged in, and are not the "unlock" user;
            // btnSearch_Click and btnDelete_Click apply the same three conditions.
            var Usuaris = (from usuari in _gestorEmpresa.DataSet.UsuarisEmpreses.Cast<Sys.CoreGestor.DAL.Empreses.DSEmpreses.UsuarisEmpresesRow>()
                          where usuari.RowState != DataRowState.Deleted
                          && usuari.NomUsuari != "unlock"
                          && usuari.Logined
                          select usuari).ToArray();
            
            using (Sys.CoreGestor.DAL.Empreses.DSEmpreses aux = new Sys.CoreGestor.DAL.Empreses.DSEmpreses())
            {
                // The grid is bound to a separate DSEmpreses built from the filtered rows rather
                // than to _gestorEmpresa's table.
                aux.Merge(Usuaris);
                RadGridLocked.DataContext = aux;
                RadGridLocked.ItemsSource = aux.UsuarisEmpreses;
            }

        }
        #endregion

        /// <summary>
        /// Pairs a blocked flag with a display label held in Estado, which is backed by _Nom.
        /// </summary>
        public class Permis
        {
            #region Fields and Properties
            private bool _bloqueado;
            public bool Bloqueado
            {
                get { return _bloqueado; }
                set { _bloqueado = value; }
            }
            /// <summary>
            /// Nombre
            /// </summary>
            private string _Nom;
            public string Estado
            {
                get { return _Nom; }
                set { _Nom = value; }
            }
            #endregion

            public Permis()
            {
                _bloqueado = false;
                _Nom = string.Empty;
            }

            public Permis(bool bloq, string nom)
            {
                _bloqueado = bloq;
                _Nom = nom;
            }
        }

        /// <summary>
        /// Returns two entries, the false/"Desbloqueado" pair first and then the true/"Bloqueado"
        /// pair.
        /// </summary>
        public static BindingList<Permis> getPermis()
        {
            BindingList<Permis> Lista = new BindingList<Permis>();

            Lista.Add(new Permis(false, "Desbloqueado"));
            Lista.Add(new Permis(true, "Bloqueado"));

            return Lista;
        }

        #region Events
        private void btnSearch_Click(object sender, RoutedEventArgs e)
        {
            // Nothing is rebound when the loaded table has no rows, so the grid keeps its current
            // content.
            if (_gestorEmpresa.DataSet.UsuarisEmpreses.Rows.Count > 0) {
                // This count runs the same query as myRows below; zero matches, including a search
                // text that is not a valid regex, clears the grid instead.
                int rowCount = _gestorEmpresa.DataSet.UsuarisEmpreses.Cast<Sys.CoreGestor.DAL.Empreses.DSEmpreses.UsuarisEmpresesRow>()
                    .Where(row => row.RowState != DataRowState.Deleted && row.NomUsuari != "unlock"
                        && row.Logined && HasColumnsMatches(row)).Count();

                if (rowCount > 0) {
                    var myRows = (from row in _gestorEmpresa.DataSet.UsuarisEmpreses.Cast<Sys.CoreGestor.DAL.Empreses.DSEmpreses.UsuarisEmpresesRow>()
                                  where row.RowState != DataRowState.Deleted            
                                  && row.NomUsuari != "unlock"
                                  && row.Logined 
                                  && HasColumnsMatches(row)
                                  select row).ToArray();

                    using (Sys.CoreGestor.DAL.Empreses.DSEmpreses Usuaris = new Sys.CoreGestor.DAL.Empreses.DSEmpreses())
                    {
                        Usuaris.Merge(myRows);
                        this.RadGridLocked.DataContext = Usuaris;
                        this.RadGridLocked.ItemsSource = Usuaris.UsuarisEmpreses;
                        this.RadGridLocked.Rebind();
                    }
                }
                else {
                    RadGridLocked.DataContext = null;
                    RadGridLocked.ItemsSource = null;
                    this.RadGridLocked.Rebind();
                }
            }
        }

        private void btnDelete_Click(object sender, RoutedEventArgs e)
        {
            // Clearing the text makes HasColumnsMatches accept every row in later searches.
            this.txtSearchText.Text = "";

            // Reloads from the database, so unsaved Logined edits in the grid are lost and the
            // full filtered list returns.
            _gestorEmpresa.fillEmpresa(_id_Empresa);

            if (_gestorEmpresa.FilaEmpresaConf != null && _gestorEmpresa.FilaEmpresaConf.EmpresaCentral)
                _gestorEmpresa.fillAllEmpreses();

            var Usuaris = (from usuari in _gestorEmpresa.DataSet.UsuarisEmpreses.Cast<Sys.CoreGestor.DAL.Empreses.DSEmpreses.UsuarisEmpresesRow>()
                           where usuari.RowState != DataRowState.Deleted
                           && usuari.NomUsuari != "unlock"
                           && usuari.Logined
                           select usuari).ToArray();
            
            using (Sys.CoreGestor.DAL.Empreses.DSEmpreses aux = new Sys.CoreGestor.DAL.Empreses.DSEmpreses())
            {
                aux.Merge(Usuaris);
                RadGridLocked.DataContext = aux;
                RadGridLocked.ItemsSource = aux.UsuarisEmpreses;
            }
        }
        

        private void Text_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Enter runs the search directly, while KeyUp below also searches after each key is
            // released.
            if (e.Key == Key.Return)
                this.btnSearch_Click(sender, e);
        }

        private void Text_KeyUp(object sender, System.Windows.Input.KeyEventArgs e)
        {
            //EL BTN UTILIZA EL MISMO MÈTODO
            this.btnSearch_Click(sender, e);
        }

        private void BtSortir_Click(object sender, RoutedEventArgs e)
        {
            // Uses the write connection, unlike the read connection used for loading.
            using (Sys.CoreGestor.BLL.Security.Usuari GestorEditarUsuari = new Sys.CoreGestor.BLL.Security.Usuari()) {
                GestorEditarUsuari.initializeConnections(Sys.CoreControls.CoreSettings.instance().AdministrationWriteConnectionString);
                // Only the rows currently in the grid are saved, so users hidden by the search
                // filter keep their stored value.
                foreach(Sys.CoreGestor.DAL.Empreses.DSEmpreses.UsuarisEmpresesRow Usuari in this.RadGridLocked.Items)
                {
                    GestorEditarUsuari.fillUsuari(Usuari.Id_UsuariEmpresa);
                    // Copies only the Logined flag from the grid row onto the freshly loaded user
                    // record before saving.
                    GestorEditarUsuari.FilaUsuari.Logined = Usuari.Logined;
                GestorEditarUsuari.Save();
                }
            }
            Close();
        }
        #endregion
        
        #region Methods
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove lets the window be dragged from any point, since this handler runs while
            // the left button is pressed.
            this.DragMove();
        }

        /// <summary>
        /// Returns true when any grid column whose UniqueName exists in the row's table has a value
        /// matching the search text as a regex.
        /// </summary>
        private bool HasColumnsMatches(DataRow row)
        {
            bool match = false;
            // An empty or blank search accepts every row.
            if (this.txtSearchText.Text.Trim().Length == 0) return true;
            Regex regex;
            // The pattern and each cell value are both uppercased, so "ana" becomes pattern "ANA"
            // and matches a cell "Joana" via "JOANA"; an invalid pattern rejects every row.
            try { regex = new Regex(this.txtSearchText.Text.Trim().ToUpper()); }
            catch (ArgumentException) { return false; }

            foreach (Telerik.Windows.Controls.GridViewColumn column in RadGridLocked.Columns)
            {
                // Columns without a UniqueName, or whose name is not a table column, are skipped.
                if (column.UniqueName != null && column.UniqueName.Length > 0)
                {
                    if (row.Table.Columns.Contains(column.UniqueName))
                    {
                        if (regex.IsMatch(row[column.UniqueName].ToString().ToUpper()))
                        {
                            match = true;
                            break;
                        }
                    }

                }
            }
            return match;
        }


        #endregion
    }
}
