/*
 * Ribbon user control whose buttons open list views as locked document panes in one shared
 * RadPaneGroup, or show modal editor windows over the main window. Each list handler builds its
 * list, looks up a pane by a fixed Name through Functions.BuscarDocument, and then either adds a
 * new pane holding the list or selects the pane it found. The list is handed the same group so
 * that panes it opens land beside it. At construction, outside the designer, FillSecurity enables,
 * disables or hides tabs, groups and buttons from the session's permissions. Logoff ends the
 * session first and then raises LogOff so the host can react.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

using Sys.CoreGestor.BLL.Security;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Sys.CoreControls;
using Telerik.Windows.Controls.Docking;
using System.Windows.Media.Animation;

namespace TelleZo.Controls
{
    /// <summary>
    /// Interaction logic for MimezoRibbon.xaml
    /// </summary>
    public partial class MimezoRibbon : UserControl
    {
        /// <summary>
        /// Same shape as EventHandler: the sender is the ribbon and the args carry no data. It is
        /// the type of LogOff, the only event declared in this control.
        /// </summary>
        public delegate void LogOffEventHandle(object sender, EventArgs e);

        /// <summary>
        /// Description, Browsable and Category only shape how LogOff is listed in a designer's
        /// property and event grid, where Category files it under a MimezoEvents heading. They
        /// change nothing at run time.
        /// </summary>
        [Description("Evento de control de salida del usuario"),
        Browsable(true),
        Category("MimezoEvents")]
        public event LogOffEventHandle LogOff;

        /// <summary>
        /// Shared pane group that every list opens into. Each list also gets this same group
        /// through its RadPaneGroup property so it can open further panes beside it. The host must
        /// put this instance into its docking layout, or replace it before any button is used, or
        /// the panes have nowhere to show.
        /// </summary>
        public RadPaneGroup RadPaneGroup = new RadPaneGroup();

        public MimezoRibbon()
        {
            // InitializeComponent creates the named XAML elements, so it must run before
            // FillSecurity, which sets properties on Empresas, the tabs, GrupBancs, ConfEmpresa
            // and the buttons. If it ran later, those fields would still be null when FillSecurity
            // used them.
            InitializeComponent();

            // FillSecurity reads the live UserSession, which does not exist in the designer, so
            // permission handling runs only at run time.
            if (!SysUtils.IsDesignerTime())
            {
                //Deshabilitar objetos según Seguridad.
                FillSecurity();
            }
        }

        #region Barra
        /// <summary>
        /// The ribbon collapses as soon as the pointer leaves it, so it only takes space while in
        /// use.
        /// </summary>
        private void radRibbonBar1_MouseLeave(object sender, MouseEventArgs e)
        {
            radRibbonBar1.IsMinimized = true;
        }
        #endregion
        #region Configuracio
        /// <summary>
        /// Opens the LlistatColors list in a pane named "Colors", or selects that pane when the
        /// lookup finds it. The other list handlers below repeat these steps with their own list
        /// type, pane Name and header resource.
        /// </summary>
        private void BtColors_Click(object sender, RoutedEventArgs e)
        {
            // The list is built before the lookup. If a "Colors" pane already exists, this
            // instance is never shown and is discarded.
            TelleZo.Llistats.Colors.LlistatColors Frm = new TelleZo.Llistats.Colors.LlistatColors();

            int Index = 0;
            // The pane is found by its Name, so the string here must match the Name set below. A
            // mismatch would add a new pane on every click.
            Index = Functions.BuscarDocument(this.RadPaneGroup, "Colors");
            // Only an index above 0 counts as found. Any other result adds a new pane.
            if (Index <= 0)
            {
                // Inside this block RadDocumentPane names the new local, not the type, so each
                // property set that follows applies to this pane instance.
                RadDocumentPane RadDocumentPane = new RadDocumentPane();
                // Users cannot close, float or pin the pane, so it stays in the group and later
                // clicks find it instead of adding another.
                RadDocumentPane.CanUserClose = false;
                RadDocumentPane.CanFloat = false;
                RadDocumentPane.CanUserPin = false;
                RadDocumentPane.Name = "Colors";
                // The header is read once from the idiomas resource class when the pane is made,
                // so it is the text for the resource culture in effect at that moment. The Name
                // stays a fixed string for lookups.
                RadDocumentPane.Header = TelleZo.Resources.idiomas.idiomas.colores;
                // The list gets the same pane group so it can open its own panes in it.
                Frm.RadPaneGroup = RadPaneGroup;
                RadDocumentPane.Content = Frm;
                // AddItem is reached only after Content and the list's group are set, so the pane
                // enters the group already holding a list that can open its own panes.
                this.RadPaneGroup.AddItem(RadDocumentPane, DockPosition.Top);
            }
            else
            {
                // Brings the existing pane to front instead of opening a second copy.
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }
        }

        /// <summary>
        /// Same steps as BtColors_Click for LlistatGrupColors. Its pane Name differs from "Colors",
        /// so both colour lists can be open at once.
        /// </summary>
        private void BtGrupColors_Click(object sender, RoutedEventArgs e)
        {
            TelleZo.Llistats.Colors.LlistatGrupColors Frm = new TelleZo.Llistats.Colors.LlistatGrupColors();

            int Index = 0;
            Index = Functions.BuscarDocument(this.RadPaneGroup, "LlistatGrupColors");
            if (Index <= 0)
            {
                RadDocumentPane RadDocumentPane = new RadDocumentPane();
                RadDocumentPane.CanUserClose = false;
                RadDocumentPane.CanFloat = false;
                RadDocumentPane.CanUserPin = false;
                RadDocumentPane.Name = "LlistatGrupColors";
                RadDocumentPane.Header = TelleZo.Resources.idiomas.idiomas.grupo_de_colores;
                // Here Content is set before the list's RadPaneGroup, the reverse of
                // BtColors_Click. Either order works because both are set before AddItem and
                // nothing reads them in between.
                RadDocumentPane.Content = Frm;
                Frm.RadPaneGroup = RadPaneGroup;
                this.RadPaneGroup.AddItem(RadDocumentPane, DockPosition.Top);
            }
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }

        }

        /// <summary>
        /// Opens LlistatPublicitat in the "Publicitat" pane, or selects that pane if the lookup
        /// finds it. A fresh list is built on every click either way.
        /// </summary>
        private void BtPublicitat_Click(object sender, RoutedEventArgs e)
        {

            TelleZo.Llistats.Publicitat.LlistatPublicitat Frm = new TelleZo.Llistats.Publicitat.LlistatPublicitat();

            int Index = 0;
            Index = Functions.BuscarDocument(this.RadPaneGroup, "Publicitat");
            if (Index <= 0)
            {
                RadDocumentPane RadDocumentPane = new RadDocumentPane();
                RadDocumentPane.CanUserClose = false;
                RadDocumentPane.CanFloat = false;
                RadDocumentPane.CanUserPin = false;
                RadDocumentPane.Name = "Publicitat";
                RadDocumentPane.Header = TelleZo.Resources.idiomas.idiomas.publicidad;
                RadDocumentPane.Content = Frm;
                Frm.RadPaneGroup = RadPaneGroup;
                this.RadPaneGroup.AddItem(RadDocumentPane, DockPosition.Top);
            }
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }
        }

        /// <summary>
        /// Opens LlistatTipusClients under the Name "TipusClients". Each handler needs its own pane
        /// Name, because two handlers sharing one would reach the same pane, as the supplier
        /// handler does on purpose.
        /// </summary>
        private void BtTipusClient_Click(object sender, RoutedEventArgs e)
        {
            TelleZo.Llistats.TipusClients.LlistatTipusClients Frm = new TelleZo.Llistats.TipusClients.LlistatTipusClients();

            int Index = 0;
            Index = Functions.BuscarDocument(this.RadPaneGroup, "TipusClients");
            if (Index <= 0)
            {
                RadDocumentPane RadDocumentPane = new RadDocumentPane();
                RadDocumentPane.CanUserClose = false;
                RadDocumentPane.CanFloat = false;
                RadDocumentPane.CanUserPin = false;
                RadDocumentPane.Name = "TipusClients";
                RadDocumentPane.Header = TelleZo.Resources.idiomas.idiomas.tipos_de_clientes;
                RadDocumentPane.Content = Frm;
                Frm.RadPaneGroup = RadPaneGroup;
                this.RadPaneGroup.AddItem(RadDocumentPane, DockPosition.Top);
            }
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }
        }

        /// <summary>
        /// Opens LlistatTipusComercials in the "TipusComercials" pane. Its distinct Name keeps it
        /// apart from the "Comercials" pane that BtComercials_Click opens.
        /// </summary>
        private void BtTipusComercials_Click(object sender, RoutedEventArgs e)
        {
            TelleZo.Llistats.TipusComercials.LlistatTipusComercials Frm = new TelleZo.Llistats.TipusComercials.LlistatTipusComercials();

            int Index = 0;
            Index = Functions.BuscarDocument(this.RadPaneGroup, "TipusComercials");
            if (Index <= 0)
            {
                RadDocumentPane RadDocumentPane = new RadDocumentPane();
                RadDocumentPane.CanUserClose = false;
                RadDocumentPane.CanFloat = false;
                RadDocumentPane.CanUserPin = false;
                RadDocumentPane.Name = "TipusComercials";
                RadDocumentPane.Header = TelleZo.Resources.idiomas.idiomas.tipos_de_comerciales;
                RadDocumentPane.Content = Frm;
                Frm.RadPaneGroup = RadPaneGroup;
                this.RadPaneGroup.AddItem(RadDocumentPane, DockPosition.Top);
            }
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }
        }

        /// <summary>
        /// Opens LlistatSeries under the Name "Series". Header is set before Name here, which
        /// changes nothing because both are set before AddItem.
        /// </summary>
        private void BtSerie_Click(object sender, RoutedEventArgs e)
        {

            TelleZo.Llistats.Series.LlistatSeries Frm = new TelleZo.Llistats.Series.LlistatSeries();
            int Index = 0;
            Index = Functions.BuscarDocument(this.RadPaneGroup, "Series");
            if (Index <= 0)
            {
                RadDocumentPane RadDocumentPane = new RadDocumentPane();
                RadDocumentPane.CanUserClose = false;
                RadDocumentPane.CanFloat = false;
                RadDocumentPane.CanUserPin = false;
                RadDocumentPane.Header = TelleZo.Resources.idiomas.idiomas.series;
                RadDocumentPane.Name = "Series";
                RadDocumentPane.Content = Frm;
                Frm.RadPaneGroup = RadPaneGroup;
                this.RadPaneGroup.AddItem(RadDocumentPane, DockPosition.Top);
            }
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }
        }
        #endregion
        #region Productes
        /// <summary>
        /// Opens FamiliesLlistat in the "Familias" pane. Unlike most lists, this class sits
        /// directly in TelleZo.Llistats rather than in a sub-namespace, but it takes the shared
        /// group the same way.
        /// </summary>
        private void BtFamilias_Click(object sender, RoutedEventArgs e)
        {

            TelleZo.Llistats.FamiliesLlistat Frm = new TelleZo.Llistats.FamiliesLlistat();
            int Index = 0;
            Index = Functions.BuscarDocument(this.RadPaneGroup, "Familias");
            if (Index <= 0)
            {
                RadDocumentPane RadDocumentPane = new RadDocumentPane();
                RadDocumentPane.CanUserClose = false;
                RadDocumentPane.CanFloat = false;
                RadDocumentPane.CanUserPin = false;
                RadDocumentPane.Header = TelleZo.Resources.idiomas.idiomas.familias;
                RadDocumentPane.Name = "Familias";
                RadDocumentPane.Content = Frm;
                Frm.RadPaneGroup = RadPaneGroup;
                this.RadPaneGroup.AddItem(RadDocumentPane, DockPosition.Top);
            }
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }

        }

        /// <summary>
        /// Opens LlistatIva. Its pane Name is "TipusIva", not the class name, so any other lookup
        /// for this list must use that exact string.
        /// </summary>
        private void BtIva_Click(object sender, RoutedEventArgs e)
        {

            TelleZo.Llistats.Iva.LlistatIva Frm = new TelleZo.Llistats.Iva.LlistatIva();
            int Index = 0;
            Index = Functions.BuscarDocument(this.RadPaneGroup, "TipusIva");
            if (Index <= 0)
            {
                RadDocumentPane RadDocumentPane = new RadDocumentPane();
                RadDocumentPane.CanUserClose = false;
                RadDocumentPane.CanFloat = false;
                RadDocumentPane.CanUserPin = false;
                RadDocumentPane.Header = TelleZo.Resources.idiomas.idiomas.tipos_de_impuestos;
                RadDocumentPane.Name = "TipusIva";
                RadDocumentPane.Content = Frm;
                Frm.RadPaneGroup = RadPaneGroup;
                this.RadPaneGroup.AddItem(RadDocumentPane, DockPosition.Top);
            }
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }
        }
        /// <summary>
        /// LLISTAT DE FORMES DE PAGAMENT
        /// </summary>
        private void BtPagaments_Click(object sender, RoutedEventArgs e)
        {

            // FormesPagamentLlistat goes in the "FormesPagament" pane. BtTipusPagament_Click uses
            // "TiposFP", so the two payment lists can be open side by side.
            TelleZo.Llistats.FormesPagament.FormesPagamentLlistat Frm = new TelleZo.Llistats.FormesPagament.FormesPagamentLlistat();
            int Index = 0;
            Index = Functions.BuscarDocument(this.RadPaneGroup, "FormesPagament");
            if (Index <= 0)
            {
                RadDocumentPane RadDocumentPane = new RadDocumentPane();
                RadDocumentPane.CanUserClose = false;
                RadDocumentPane.CanFloat = false;
                RadDocumentPane.CanUserPin = false;
                RadDocumentPane.Header = TelleZo.Resources.idiomas.idiomas.formas_de_pago;
                RadDocumentPane.Name = "FormesPagament";
                RadDocumentPane.Content = Frm;
                Frm.RadPaneGroup = RadPaneGroup;
                this.RadPaneGroup.AddItem(RadDocumentPane, DockPosition.Top);
            }
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }
        }
        /// <summary>
        /// Opens LlistatProjectes in the "Projectes" pane. This handler and several below write
        /// RadPaneGroup without this. Since no local has that name, it is the same shared field.
        /// </summary>
        private void BtProjectes_Click(object sender, RoutedEventArgs e)
        {
            TelleZo.Llistats.Projectes.LlistatProjectes Frm = new TelleZo.Llistats.Projectes.LlistatProjectes();
            int Index = 0;
            Index = Functions.BuscarDocument(this.RadPaneGroup, "Projectes");
            if (Index <= 0)
            {
                RadDocumentPane RadDocumentPane = new RadDocumentPane();
                RadDocumentPane.CanUserClose = false;
                RadDocumentPane.CanFloat = false;
                RadDocumentPane.CanUserPin = false;
                RadDocumentPane.Name = "Projectes";
                RadDocumentPane.Header = TelleZo.Resources.idiomas.idiomas.proyectos;
                Frm.RadPaneGroup = RadPaneGroup;
                RadDocumentPane.Content = Frm;
                RadPaneGroup.AddItem(RadDocumentPane, DockPosition.Top);
            }
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }
        }

        /// <summary>
        /// Opens LlistatPartides in the "Partides" pane. Close, float and pin are turned off as
        /// elsewhere, so the pane stays in the group where the next lookup can find it.
        /// </summary>
        private void BtPartidas_Click(object sender, RoutedEventArgs e)
        {
            TelleZo.Llistats.Partides.LlistatPartides Frm = new TelleZo.Llistats.Partides.LlistatPartides();
            int Index = 0;
            Index = Functions.BuscarDocument(this.RadPaneGroup, "Partides");
            if (Index <= 0)
            {
                RadDocumentPane RadDocumentPane = new RadDocumentPane();
                RadDocumentPane.CanUserClose = false;
                RadDocumentPane.CanFloat = false;
                RadDocumentPane.CanUserPin = false;
                RadDocumentPane.Name = "Partides";
                RadDocumentPane.Header = TelleZo.Resources.idiomas.idiomas.partidas;
                RadDocumentPane.Content = Frm;
                Frm.RadPaneGroup = RadPaneGroup;
                this.RadPaneGroup.AddItem(RadDocumentPane, DockPosition.Top);
            }
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }
        }

        /// <summary>
        /// Opens LlistatArticles under "Articles". BtArticlesComplex_Click uses the longer Name
        /// "ArticlesComplex", so the plain and complex article lists get separate panes.
        /// </summary>
        private void BtArticles_Click(object sender, RoutedEventArgs e)
        {
            TelleZo.Llistats.Articles.LlistatArticles Frm = new TelleZo.Llistats.Articles.LlistatArticles();
            int Index = 0;
            Index = Functions.BuscarDocument(this.RadPaneGroup, "Articles");
            if (Index <= 0)
            {
                RadDocumentPane RadDocumentPane = new RadDocumentPane();
                RadDocumentPane.CanUserClose = false;
                RadDocumentPane.CanFloat = false;
                RadDocumentPane.CanUserPin = false;
                RadDocumentPane.Name = "Articles";
                RadDocumentPane.Header = TelleZo.Resources.idiomas.idiomas.articulos;
                Frm.RadPaneGroup = RadPaneGroup;
                RadDocumentPane.Content = Frm;
                RadPaneGroup.AddItem(RadDocumentPane, DockPosition.Top);
            }
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }
        }
        /// <summary>
        /// Opens LlistatArticlesComplex in its own "ArticlesComplex" pane, separate from the
        /// "Articles" pane, with the shared group handed over before it becomes the pane's Content.
        /// </summary>
        private void BtArticlesComplex_Click(object sender, RoutedEventArgs e)
        {
            TelleZo.Llistats.Articles.LlistatArticlesComplex Frm = new TelleZo.Llistats.Articles.LlistatArticlesComplex();
            int Index = 0;
            Index = Functions.BuscarDocument(this.RadPaneGroup, "ArticlesComplex");
            if (Index <= 0)
            {
                RadDocumentPane RadDocumentPane = new RadDocumentPane();
                RadDocumentPane.CanUserClose = false;
                RadDocumentPane.CanFloat = false;
                RadDocumentPane.CanUserPin = false;
                RadDocumentPane.Name = "ArticlesComplex";
                RadDocumentPane.Header = TelleZo.Resources.idiomas.idiomas.articulos_complejos;
                Frm.RadPaneGroup = RadPaneGroup;
                RadDocumentPane.Content = Frm;
                RadPaneGroup.AddItem(RadDocumentPane, DockPosition.Top);
            }
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }
        }
        #endregion
        #region Vendes
        private void BtPressupostos_Click(object sender, RoutedEventArgs e)
        {
           
            // The constructor argument picks the document kind of this shared list: 1 here for
            // quotes, 2 for orders, 3 for delivery notes, 4 for invoices, as the headers show.
            // Each kind needs its own pane Name so the four lists can be open together.
            TelleZo.Llistats.Documents.DocumentsLlistat Frm = new TelleZo.Llistats.Documents.DocumentsLlistat(1);
            int Index = 0;
            Index = Functions.BuscarDocument(this.RadPaneGroup, "Presupuestos");
            if (Index <= 0)
            {
                RadDocumentPane RadDocumentPane = new RadDocumentPane();
                RadDocumentPane.CanUserClose = false;
                RadDocumentPane.CanFloat = false;
                RadDocumentPane.CanUserPin = false;
                RadDocumentPane.Header = TelleZo.Resources.idiomas.idiomas.presupuestos_venta;
                RadDocumentPane.Name = "Presupuestos";
                RadDocumentPane.Content = Frm;
                Frm.RadPaneGroup = RadPaneGroup;
                this.RadPaneGroup.AddItem(RadDocumentPane, DockPosition.Top);
            }
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }
        }

        private void BtFactures_Click(object sender, RoutedEventArgs e)
        {
            
            // 4 opens the list as sales invoices, in the "Facturas" pane.
            TelleZo.Llistats.Documents.DocumentsLlistat Frm = new TelleZo.Llistats.Documents.DocumentsLlistat(4);
            int Index = 0;
            // Worked case: on the first click the lookup does not find "Facturas", so a pane
            // holding the kind-4 list is added. A second click finds it and only selects it, and
            // the kind-4 list built on that click is dropped.
            Index = Functions.BuscarDocument(this.RadPaneGroup, "Facturas");
            if (Index <= 0)
            {
                RadDocumentPane RadDocumentPane = new RadDocumentPane();
                RadDocumentPane.CanUserClose = false;
                RadDocumentPane.CanFloat = false;
                RadDocumentPane.CanUserPin = false;
                RadDocumentPane.Header = TelleZo.Resources.idiomas.idiomas.facturas_venta;
                RadDocumentPane.Name = "Facturas";
                RadDocumentPane.Content = Frm;
                Frm.RadPaneGroup = RadPaneGroup;
                this.RadPaneGroup.AddItem(RadDocumentPane, DockPosition.Top);
            }
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }

        }

        /// <summary>
        /// Same flow as the other document kinds, with kind 3 and the pane Name "Albaranes".
        /// </summary>
        private void BtAlbarans_Click(object sender, RoutedEventArgs e)
        {
            
            // 3 opens the list as delivery notes, in the "Albaranes" pane.
            TelleZo.Llistats.Documents.DocumentsLlistat Frm = new TelleZo.Llistats.Documents.DocumentsLlistat(3);
            int Index = 0;
            Index = Functions.BuscarDocument(this.RadPaneGroup, "Albaranes");
            if (Index <= 0)
            {
                RadDocumentPane RadDocumentPane = new RadDocumentPane();
                RadDocumentPane.CanUserClose = false;
                RadDocumentPane.CanFloat = false;
                RadDocumentPane.CanUserPin = false;
                RadDocumentPane.Header = TelleZo.Resources.idiomas.idiomas.albaranes_venta;
                RadDocumentPane.Name = "Albaranes";
                RadDocumentPane.Content = Frm;
                Frm.RadPaneGroup = RadPaneGroup;
                this.RadPaneGroup.AddItem(RadDocumentPane, DockPosition.Top);
            }
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }
        }

        /// <summary>
        /// Same flow with kind 2 and the pane Name "Pedidos". Only the constructor argument, Name
        /// and header change between the four document-kind handlers.
        /// </summary>
        private void BtComandes_Click(object sender, RoutedEventArgs e)
        {
            
            // 2 opens the list as sales orders, in the "Pedidos" pane.
            TelleZo.Llistats.Documents.DocumentsLlistat Frm = new TelleZo.Llistats.Documents.DocumentsLlistat(2);
            int Index = 0;
            Index = Functions.BuscarDocument(this.RadPaneGroup, "Pedidos");
            if (Index <= 0)
            {
                RadDocumentPane RadDocumentPane = new RadDocumentPane();
                RadDocumentPane.CanUserClose = false;
                RadDocumentPane.CanFloat = false;
                RadDocumentPane.CanUserPin = false;
                RadDocumentPane.Header = TelleZo.Resources.idiomas.idiomas.pedidos_venta;
                RadDocumentPane.Name = "Pedidos";
                RadDocumentPane.Content = Frm;
                Frm.RadPaneGroup = RadPaneGroup;
                this.RadPaneGroup.AddItem(RadDocumentPane, DockPosition.Top);
            }
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }
        }

        /// <summary>
        /// Opens TipusFormesPagamentLlistat under "TiposFP". It sits in the Vendes region but
        /// follows the same find-or-add steps as every list.
        /// </summary>
        private void BtTipusPagament_Click(object sender, RoutedEventArgs e)
        {

            TelleZo.Llistats.FormesPagament.TipusFormesPagamentLlistat Frm = new TelleZo.Llistats.FormesPagament.TipusFormesPagamentLlistat();
            int Index = 0;
            Index = Functions.BuscarDocument(this.RadPaneGroup, "TiposFP");
            if (Index <= 0)
            {
                RadDocumentPane RadDocumentPane = new RadDocumentPane();
                RadDocumentPane.CanUserClose = false;
                RadDocumentPane.CanFloat = false;
                RadDocumentPane.CanUserPin = false;
                RadDocumentPane.Header = TelleZo.Resources.idiomas.idiomas.tipos_formas_de_pago;
                RadDocumentPane.Name = "TiposFP";
                RadDocumentPane.Content = Frm;
                Frm.RadPaneGroup = RadPaneGroup;
                this.RadPaneGroup.AddItem(RadDocumentPane, DockPosition.Top);
            }
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }
        }

        /// <summary>
        /// LLISTAT DE CLIENTS
        /// </summary>
        private void BtClients_Click(object sender, RoutedEventArgs e)
        {
            // LlistatClients goes in the "Clients" pane. Like the other Entitats lists, it
            // receives the group before it becomes the pane's Content.
            TelleZo.Llistats.Entitats.LlistatClients Frm = new TelleZo.Llistats.Entitats.LlistatClients();
            int Index = 0;
            Index = Functions.BuscarDocument(this.RadPaneGroup, "Clients");
            if (Index <= 0)
            {
                RadDocumentPane RadDocumentPane = new RadDocumentPane();
                RadDocumentPane.CanUserClose = false;
                RadDocumentPane.CanFloat = false;
                RadDocumentPane.CanUserPin = false;
                RadDocumentPane.Name = "Clients";
                RadDocumentPane.Header = TelleZo.Resources.idiomas.idiomas.clientes;
                Frm.RadPaneGroup = RadPaneGroup;
                RadDocumentPane.Content = Frm;
                RadPaneGroup.AddItem(RadDocumentPane, DockPosition.Top);
            }
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }
        }
        /// <summary>
        /// LLISTAT DE COMERCIALS
        /// </summary>
        private void BtComercials_Click(object sender, RoutedEventArgs e)
        {
            // LlistatComercials goes in the "Comercials" pane, built with the same steps as the
            // clients list.
            TelleZo.Llistats.Entitats.LlistatComercials Frm = new TelleZo.Llistats.Entitats.LlistatComercials();
            int Index = 0;
            Index = Functions.BuscarDocument(this.RadPaneGroup, "Comercials");
            if (Index <= 0)
            {
                RadDocumentPane RadDocumentPane = new RadDocumentPane();
                RadDocumentPane.CanUserClose = false;
                RadDocumentPane.CanFloat = false;
                RadDocumentPane.CanUserPin = false;
                RadDocumentPane.Name = "Comercials";
                RadDocumentPane.Header = TelleZo.Resources.idiomas.idiomas.comerciales;
                Frm.RadPaneGroup = RadPaneGroup;
                RadDocumentPane.Content = Frm;
                RadPaneGroup.AddItem(RadDocumentPane, DockPosition.Top);
            }
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }
        }

        /// <summary>
        /// Opens LlistatTarifes in the "Tarifes" pane, or selects that pane when it is already in
        /// the group.
        /// </summary>
        private void BtTarifes_Click(object sender, RoutedEventArgs e)
        {
            TelleZo.Llistats.Tarifes.LlistatTarifes Frm = new TelleZo.Llistats.Tarifes.LlistatTarifes();
            int Index = 0;
            Index = Functions.BuscarDocument(this.RadPaneGroup, "Tarifes");
            if (Index <= 0)
            {
                RadDocumentPane RadDocumentPane = new RadDocumentPane();
                RadDocumentPane.CanUserClose = false;
                RadDocumentPane.CanFloat = false;
                RadDocumentPane.CanUserPin = false;
                RadDocumentPane.Name = "Tarifes";
                RadDocumentPane.Header = TelleZo.Resources.idiomas.idiomas.tarifas;
                Frm.RadPaneGroup = RadPaneGroup;
                RadDocumentPane.Content = Frm;
                RadPaneGroup.AddItem(RadDocumentPane, DockPosition.Top);
            }
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }
        }

        /// <summary>
        /// Opens LlistatBancs in the "Bancs" pane, using the same lookup and locked-pane setup as
        /// the other Entitats lists.
        /// </summary>
        private void BtBancs_Click(object sender, RoutedEventArgs e)
        {
            TelleZo.Llistats.Entitats.LlistatBancs Frm = new TelleZo.Llistats.Entitats.LlistatBancs();
            int Index = 0;
            Index = Functions.BuscarDocument(this.RadPaneGroup, "Bancs");
            if (Index <= 0)
            {
                RadDocumentPane RadDocumentPane = new RadDocumentPane();
                RadDocumentPane.CanUserClose = false;
                RadDocumentPane.CanFloat = false;
                RadDocumentPane.CanUserPin = false;
                RadDocumentPane.Name = "Bancs";
                RadDocumentPane.Header = TelleZo.Resources.idiomas.idiomas.bancos;
                Frm.RadPaneGroup = RadPaneGroup;
                RadDocumentPane.Content = Frm;
                RadPaneGroup.AddItem(RadDocumentPane, DockPosition.Top);
            }
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }
        }

        /// <summary>
        /// Unlike the list buttons, this adds nothing to RadPaneGroup. All the work is left to
        /// FunctionsMimezo.InicializarAssistent, and this handler itself does not check whether an
        /// assistant is already running.
        /// </summary>
        private void BtAssistent_Click(object sender, RoutedEventArgs e)
        {
            FunctionsMimezo.InicializarAssistent();
        }
        #endregion
        #region UsuariEines
        /// <summary>
        /// LLISTAT D'IDIOMES
        /// </summary>
        private void BtIdioma_Click(object sender, RoutedEventArgs e)
        {
            // LlistatIdiomes goes in the "Idiomes" pane. It is a list in the shared group,
            // separate from the modal application-language dialog of btnIdiomaAplicacio_Click.
            TelleZo.Llistats.Idioma.LlistatIdiomes Frm = new TelleZo.Llistats.Idioma.LlistatIdiomes();
            int Index = 0;
            Index = Functions.BuscarDocument(this.RadPaneGroup, "Idiomes");
            if (Index <= 0)
            {
                RadDocumentPane RadDocumentPane = new RadDocumentPane();
                RadDocumentPane.CanUserClose = false;
                RadDocumentPane.CanFloat = false;
                RadDocumentPane.CanUserPin = false;
                RadDocumentPane.Name = "Idiomes";
                RadDocumentPane.Header = TelleZo.Resources.idiomas.idiomas.idiomas2;
                RadDocumentPane.Content = Frm;
                Frm.RadPaneGroup = RadPaneGroup;
                this.RadPaneGroup.AddItem(RadDocumentPane, DockPosition.Top);
            }
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }
        }
        #endregion

        /// <summary>
        /// Opens LlistatNumeracions in the "Numeracions" pane. It sits outside any region but
        /// follows the same find-or-add steps.
        /// </summary>
        private void BtNumeraciones_Click(object sender, RoutedEventArgs e)
        {
            TelleZo.Llistats.Numeracions.LlistatNumeracions Frm = new TelleZo.Llistats.Numeracions.LlistatNumeracions();
            int Index = 0;
            Index = Functions.BuscarDocument(this.RadPaneGroup, "Numeracions");
            if (Index <= 0)
            {
                RadDocumentPane RadDocumentPane = new RadDocumentPane();
                RadDocumentPane.CanUserClose = false;
                RadDocumentPane.CanFloat = false;
                RadDocumentPane.CanUserPin = false;
                RadDocumentPane.Name = "Numeracions";
                RadDocumentPane.Header = TelleZo.Resources.idiomas.idiomas.numeraciones;
                RadDocumentPane.Content = Frm;
                Frm.RadPaneGroup = RadPaneGroup;
                this.RadPaneGroup.AddItem(RadDocumentPane, DockPosition.Top);
            }
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }
        }
        /// <summary>
        /// LLISTAT DE PROVEIDORS
        /// </summary>
        private void BtProveidors_Click(object sender, RoutedEventArgs e)
        {
            // Both the Configurador and Compras tabs use this handler. Because they share the
            // "Proveidors" name, both reach one pane.
            TelleZo.Llistats.Entitats.LlistatProveidors Frm = new TelleZo.Llistats.Entitats.LlistatProveidors();
            int Index = 0;
            Index = Functions.BuscarDocument(this.RadPaneGroup, "Proveidors");
            if (Index <= 0)
            {
                RadDocumentPane RadDocumentPane = new RadDocumentPane();
                RadDocumentPane.CanUserClose = false;
                RadDocumentPane.CanFloat = false;
                RadDocumentPane.CanUserPin = false;
                RadDocumentPane.Name = "Proveidors";
                RadDocumentPane.Header = TelleZo.Resources.idiomas.idiomas.proveedores;
                // The group is handed to the supplier list before it becomes Content, so both the
                // Configurador and Compras buttons give it the same group.
                Frm.RadPaneGroup = RadPaneGroup;
                RadDocumentPane.Content = Frm;
                RadPaneGroup.AddItem(RadDocumentPane, DockPosition.Top);
            }
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }
        }

        #region Ayuda

        /// <summary>
        /// Answers the ribbon bar's help request with a modal query-type notification owned by the
        /// main window. It uses the MimezoRibbon_Ayuda text as the message and
        /// MimezoRibbon_Consultas as the other text argument.
        /// </summary>
        private void RadRibbonBar_HelpRequested(object sender, RadRoutedEventArgs e)
        {
            // Two CR LF pairs start the help text on a new line below a blank line in the
            // notification window.
            Notificacio Frm = new Notificacio(Notificacio.TipusMissatge.Consulta, Strings.Chr(13) + Strings.Chr(10) + Strings.Chr(13) + Strings.Chr(10) + TelleZo.Resources.idiomas.idiomas.MimezoRibbon_Ayuda , TelleZo.Resources.idiomas.idiomas.MimezoRibbon_Consultas, Application.Current.MainWindow, "");
            // ShowDialog blocks until the user closes the notification, so the Dispose below runs
            // only after that.
            Frm.ShowDialog();
            Frm.Dispose();
            // Marking the event handled stops the help request from routing further up the tree.
            e.Handled = true;
        }

        #endregion

        // EMPRESES.
        #region EmpresaPermisosGrups
        /// <summary>
        /// LLISTAT D'EMPRESES
        /// </summary>
        private void btnEmpreses_Click(object sender, RoutedEventArgs e)
        {
            // Opens EmpresesLlistat under the pane Name "Empresas". In this region the pane Names
            // are Spanish while the class names are Catalan, so lookup strings must be copied from
            // here and not derived from the class.
            TelleZo.Llistats.Security.EmpresesLlistat Frm = new TelleZo.Llistats.Security.EmpresesLlistat();
            int Index = 0;
            Index = Functions.BuscarDocument(this.RadPaneGroup, "Empresas");
            if (Index <= 0)
            {
                RadDocumentPane RadDocumentPane = new RadDocumentPane();
                RadDocumentPane.CanUserClose = false;
                RadDocumentPane.CanFloat = false;
                RadDocumentPane.CanUserPin = false;
                RadDocumentPane.Header = TelleZo.Resources.idiomas.idiomas.empresas;
                RadDocumentPane.Name = "Empresas";
                RadDocumentPane.Content = Frm;
                Frm.RadPaneGroup = RadPaneGroup;
                this.RadPaneGroup.AddItem(RadDocumentPane, DockPosition.Top);
            }
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }
        }
        /// <summary>
        /// LLISTAT DE PERMISOS
        /// </summary>
        private void btnPermisos_Click(object sender, RoutedEventArgs e)
        {
            // Opens PermisosLlistat in the "Permisos" pane, with the same locked, non-closable
            // setup so later clicks select it.
            TelleZo.Llistats.Security.PermisosLlistat Frm = new TelleZo.Llistats.Security.PermisosLlistat();
            int Index = 0;
            Index = Functions.BuscarDocument(this.RadPaneGroup, "Permisos");
            if (Index <= 0)
            {
                RadDocumentPane RadDocumentPane = new RadDocumentPane();
                RadDocumentPane.CanUserClose = false;
                RadDocumentPane.CanFloat = false;
                RadDocumentPane.CanUserPin = false;
                RadDocumentPane.Header = TelleZo.Resources.idiomas.idiomas.permisos;
                RadDocumentPane.Name = "Permisos";
                RadDocumentPane.Content = Frm;
                Frm.RadPaneGroup = RadPaneGroup;
                this.RadPaneGroup.AddItem(RadDocumentPane, DockPosition.Top);
            }
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }
        }
        /// <summary>
        /// LLISTAT DE GRUPS
        /// </summary>
        private void btnGrups_Click(object sender, RoutedEventArgs e)
        {
            // Opens GrupsLlistat in the "Grupos" pane, or brings that pane forward if the lookup
            // finds it.
            TelleZo.Llistats.Security.GrupsLlistat Frm = new TelleZo.Llistats.Security.GrupsLlistat();
            int Index = 0;
            Index = Functions.BuscarDocument(this.RadPaneGroup, "Grupos");
            if (Index <= 0)
            {
                RadDocumentPane RadDocumentPane = new RadDocumentPane();
                RadDocumentPane.CanUserClose = false;
                RadDocumentPane.CanFloat = false;
                RadDocumentPane.CanUserPin = false;
                RadDocumentPane.Header = TelleZo.Resources.idiomas.idiomas.grupos;
                RadDocumentPane.Name = "Grupos";
                RadDocumentPane.Content = Frm;
                Frm.RadPaneGroup = RadPaneGroup;
                this.RadPaneGroup.AddItem(RadDocumentPane, DockPosition.Top);
            }
            else
            {
                RadPaneGroup.SelectedItem = RadPaneGroup.Items[Index];
            }
        }
        #endregion

        #region Botones Configuracion Usuario
        //CONFIGURACIÓN DE USUARIO
        private void btnChangePassw_Click(object sender, RoutedEventArgs e)
        {
            // The main window is disabled while the dialog is open and enabled again once
            // ShowDialog returns. Owner keeps the dialog above the main window.
            TelleZo.Editors.Security.UsuariPerfil Perfil = new TelleZo.Editors.Security.UsuariPerfil();
            Application.Current.MainWindow.IsEnabled = false;
            // Only this dialog hides its taskbar entry. The other dialogs in this control leave
            // ShowInTaskbar at its default.
            Perfil.ShowInTaskbar = false;
            Perfil.Owner = Application.Current.MainWindow;
            Perfil.ShowDialog();
            // Setting Perfil to null only drops this local reference. The window has already
            // closed by the time ShowDialog returns.
            Perfil = null;
            Application.Current.MainWindow.IsEnabled = true;
        }
        #endregion
        private void btnLogOff_Click(object sender, RoutedEventArgs e)
        {
            // The session is logged off before LogOff is raised, so subscribers already see the
            // user as logged out.
            UserSession.instance().LogOff();
            // Nothing is raised when no handler is attached. The quick-access logoff button and
            // the Seguridad tab button both come here.
            if (LogOff != null)
            {
                // Handlers run synchronously in this call, with the ribbon as sender and empty
                // event data, so the click handler returns only after all of them finish.
                LogOff(this, new EventArgs());
            }
        }

        /// <summary>
        /// Sets tab, group and button state from the current session's permissions. The branch
        /// order matters. The system-administrator test (central company plus P000000001) runs
        /// first, so a user who also holds P000000003 still gets full access. Each branch sets only
        /// some controls and leaves the rest as the XAML or an earlier call left them.
        /// </summary>
        public void FillSecurity()
        {
            // Logined is checked first because the && short-circuits. This keeps CurrentUserGestor
            // from being read when no user is logged in.
            if (UserSession.instance().Logined && UserSession.instance().CurrentUserGestor.FilaEmpresaConf.EmpresaCentral && UserSession.instance().UsuariHasPermisos("P000000001", Permiso.AccessLevel.ReadOnly))
            {
                //Administrador Sistema.
                Empresas.Visibility = Visibility.Visible;
                // The width is restored here because the last branch collapses it to 0.
                Empresas.Width = 244;
                // The last branch disables Empresas, so the administrator branch sets it back to
                // enabled, alongside restoring its visibility and width.
                Empresas.IsEnabled = true;
                // These four tabs are disabled by the P000000003 branch. Setting them true here
                // lets an administrator run restore them if FillSecurity is called again.
                TabConfigurador.IsEnabled = true;
                TabTipos.IsEnabled = true;
                TabCompras.IsEnabled = true;
                TabAplicacion.IsEnabled = true;
                // btnChangePassw and btnConfiguracioEmpresa are also turned off in the second
                // branch, so they are turned back on here.
                btnChangePassw.IsEnabled = true;
                btnConfiguracioEmpresa.IsEnabled = true;
                // Only the last branch turns the application-language button off. Administrators
                // get it enabled.
                btnIdiomaAplicacio.IsEnabled = true;
                // GrupBancs and ConfEmpresa are hidden in the second branch and left as they were
                // in the last one, so only this branch shows them again.
                GrupBancs.Visibility = Visibility.Visible;
                ConfEmpresa.Visibility = Visibility.Visible;
            }
            else if (UserSession.instance().UsuariHasPermisos("P000000003", Permiso.AccessLevel.ReadWrite))
            {
                // Worked case: a logged-in user at a non-central company with P000000003 at
                // ReadWrite fails the first test on EmpresaCentral and lands here. That user loses
                // the four tabs and both buttons, while Empresas and btnIdiomaAplicacio are not
                // touched.
                TabConfigurador.IsEnabled = false;
                TabTipos.IsEnabled = false;
                TabCompras.IsEnabled = false;
                TabAplicacion.IsEnabled = false;
                btnChangePassw.IsEnabled = false;
                btnConfiguracioEmpresa.IsEnabled = false;
                // Hidden keeps the group's layout space, unlike Collapsed.
                GrupBancs.Visibility = Visibility.Hidden;
                ConfEmpresa.Visibility = Visibility.Hidden;
            }
            else
            {
                // Hidden alone would still reserve the group's space in the ribbon, so the width
                // is also set to 0. The administrator branch puts back 244.
                Empresas.Visibility = Visibility.Hidden;
                Empresas.Width = 0;
                Empresas.IsEnabled = false;
                // In this branch the Aplicación tab stays usable for company configuration, but
                // the application-language button is turned off.
                btnConfiguracioEmpresa.IsEnabled = true;
                TabAplicacion.IsEnabled = true;
                btnIdiomaAplicacio.IsEnabled = false;
            }
        }  

        /// <summary>
        /// Uses SendKeys from Windows Forms, where braces name a special key, so the
        /// System.Windows.Forms assembly must be referenced. WPF offers no such call of its own.
        /// </summary>
        private void BtFullScreen_Click(object sender, RoutedEventArgs e)
        {
            // Sends an F11 keystroke to whichever window has focus and waits until it is
            // processed. Full screen therefore depends on that window handling F11.
            System.Windows.Forms.SendKeys.SendWait("{F11}");
        }

         
        /// <summary>
        /// Shows the session history in a modal Historial window owned by the main window.
        /// </summary>
        private void btnHistorial_Click(object sender, RoutedEventArgs e)
        {
            // This module text is passed to Historial to pick the session-history view.
            string strModul = "Inici Sessió";
            Historial Sessio = new Historial(strModul);

            // As with the other dialogs, the main window stays disabled from just before
            // ShowDialog until just after it returns.
            Application.Current.MainWindow.IsEnabled = false;
            Sessio.Owner = Application.Current.MainWindow;
            Sessio.ShowDialog();
            Application.Current.MainWindow.IsEnabled = true;
        }

        /// <summary>
        /// Opens the Frm_Idioma dialog modally. FillSecurity enables the button for administrators
        /// and turns it off in its last branch.
        /// </summary>
        private void btnIdiomaAplicacio_Click(object sender, RoutedEventArgs e)
        {
  
            Frm_Idioma Idioma = new Frm_Idioma();
            Application.Current.MainWindow.IsEnabled = false;
            Idioma.Owner = Application.Current.MainWindow;
            Idioma.ShowDialog();
            Idioma = null;
            Application.Current.MainWindow.IsEnabled = true;
        }

        /// <summary>
        /// Opens ConfiguracioDocumentsUsuari modally, with the same disable, set owner, show and
        /// re-enable steps as the other dialogs.
        /// </summary>
        private void btnImpressioDefecte_Click(object sender, RoutedEventArgs e)
        {
            TelleZo.Editors.Configuracio.ConfiguracioDocumentsUsuari Frm_Usuarios = new TelleZo.Editors.Configuracio.ConfiguracioDocumentsUsuari();

            Application.Current.MainWindow.IsEnabled = false;
            Frm_Usuarios.Owner = Application.Current.MainWindow;
            Frm_Usuarios.ShowDialog();
            Frm_Usuarios = null;
            Application.Current.MainWindow.IsEnabled = true;
        }

        /// <summary>
        /// Opens the Traduccions editor modally. The local takes the class's own name, so
        /// Traduccions in the lines below is the window instance.
        /// </summary>
        private void btnTraduccions_Click(object sender, RoutedEventArgs e)
        {
          
            TelleZo.Editors.Traduccions.Traduccions Traduccions = new TelleZo.Editors.Traduccions.Traduccions();
            Application.Current.MainWindow.IsEnabled = false;
            Traduccions.Owner = Application.Current.MainWindow;
            Traduccions.ShowDialog();
            Traduccions = null;
            Application.Current.MainWindow.IsEnabled = true;
        }

        private void btnConfiguracioEmpresa_Click(object sender, RoutedEventArgs e)
        {
            
            // The local ConfEmpresa hides the ribbon element of the same name that FillSecurity
            // shows and hides, so within this method ConfEmpresa is the editor window.
            TelleZo.Editors.Configuracio.ConfiguracioEmpresa ConfEmpresa = new TelleZo.Editors.Configuracio.ConfiguracioEmpresa();
            Application.Current.MainWindow.IsEnabled = false;
            ConfEmpresa.Owner = Application.Current.MainWindow;
            ConfEmpresa.ShowDialog();
            ConfEmpresa = null;
            Application.Current.MainWindow.IsEnabled = true;
        }

        /// <summary>
        /// Runs the download with the main window passed in, then closes that window without
        /// checking what the download did.
        /// </summary>
        private void btnUpdate_Click(object sender, RoutedEventArgs e)
        {
            // The main window is closed right after DownloadNewVersion returns, so anything the
            // update needs must be done or started by then.
            TelleZo.Resources.VersionHelper.DownloadNewVersion(Application.Current.MainWindow);
            // App.Current is the same static property as Application.Current, inherited by App, so
            // this closes the main window used just above.
            App.Current.MainWindow.Close();
        }
    }
}
