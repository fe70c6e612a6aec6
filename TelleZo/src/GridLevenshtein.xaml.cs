/*
 * Shows a grid of entities similar to a search text and lets the user pick one or choose to create
 * a new one. Results come from getEntitatsSimilar on one shared manager. The grid starts with the
 * results for an empty text, and the search button rebinds it. After the window closes, the caller
 * reads GoodClosed, Id_Entitat and Id to learn what the user chose.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace TelleZo
{
    /// <summary>
    /// Interaction logic for GridLevenshtein.xaml
    /// </summary>
    public partial class GridLevenshtein : Window
    {
        /// <summary>
        /// Becomes true only when a row is double-clicked or "create new" is pressed. Cancelling,
        /// or closing the window any other way, leaves it false.
        /// </summary>
        public bool GoodClosed = false;

        /// <summary>
        /// Holds the picked row's id after a double-click, or -1 after "create new". It stays at 0
        /// if neither happens.
        /// </summary>
        public long Id_Entitat;

        /// <summary>
        /// Set to -1 only when a row is picked. "Create new" leaves it unchanged.
        /// </summary>
        public long Id;

        /// <summary>
        /// One manager serves both the initial load and every search for the life of the window.
        /// </summary>
        Sys.CoreGestor.BLL.Entitats.Entitat Gestor = new Sys.CoreGestor.BLL.Entitats.Entitat();

        public GridLevenshtein()
        {
            InitializeComponent();

            RadGrid.Loaded += new RoutedEventHandler(RadGrid_Loaded);
            RadGrid.MouseDoubleClick += new MouseButtonEventHandler(RadGrid_MouseDoubleClick);
            BtBuscar.Click += new RoutedEventHandler(BtBuscar_Click);
            BtCrearNuevo.Click += new RoutedEventHandler(BtCrearNuevo_Click);
            BtCancelar.Click += new RoutedEventHandler(BtCancelar_Click);
        }

        private void RadGrid_Loaded(object sender, RoutedEventArgs e)
        {
            //Me traigo las entidades que son parecidas
            RadGrid.DataContext = Gestor.getEntitatsSimilar("");
            RadGrid.ItemsSource = Gestor.getEntitatsSimilar("");
            RadGrid.Rebind();
        }

        private void RadGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // SelectedItem is null when nothing is selected, so the cast yields null and the check
            // below ignores the double-click.
            Sys.CoreGestor.DAL.Entitats.DSEntitats.EntitatRow rowEntitat = (Sys.CoreGestor.DAL.Entitats.DSEntitats.EntitatRow)RadGrid.SelectedItem;
            if (rowEntitat == null) return;

            Id_Entitat = rowEntitat.Id_Entitat;
            Id = -1;
            GoodClosed = true;
            this.Close();
        }

        private void BtBuscar_Click(object sender, RoutedEventArgs e)
        {
            List<Sys.CoreGestor.DAL.Entitats.DSEntitats.EntitatRow> lstLevi = new List<Sys.CoreGestor.DAL.Entitats.DSEntitats.EntitatRow>();
            lstLevi = Gestor.getEntitatsSimilar(TxtLevi.Text);
            // When nothing matches, both sources are set to null so the grid empties instead of
            // keeping the previous results.
            if (lstLevi.Count > 0)
            {
                RadGrid.DataContext = lstLevi;
                RadGrid.ItemsSource = lstLevi;
                RadGrid.Rebind();
            }
            else
            {
                RadGrid.DataContext = null;
                RadGrid.ItemsSource = null;
                RadGrid.Rebind();
            }
        }

        private void BtCrearNuevo_Click(object sender, RoutedEventArgs e)
        {
            // Id is not touched here, so it keeps whatever value it had before.
            Id_Entitat = -1;
            GoodClosed = true;
            this.Close();
        }

        private void BtCancelar_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

    }
}
