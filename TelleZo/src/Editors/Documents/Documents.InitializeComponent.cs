/*
 * Builds a document editor's entire control tree in code and wires each control to its handlers
 * and data columns. A busy indicator is the only child of this Grid, and its content is a four-row
 * grid holding a button bar, a header, an expander with twelve tabs, and a docked line-items area
 * with a grid, a detail strip and totals. InitializeComponent creates every control into its field
 * and places it once through CreateRow or CreatePanel. At the end it calls ConfigurarCerques and
 * EnllacarCamps. Those two calls must stay last: they read the fields, and any field not yet
 * created would be null there. The bindings use indexer paths with no source, so values appear
 * only once a DataContext is set.
 */
#region "Librerias"


using System.Windows;
using System.Windows.Controls;


using Microsoft.Win32;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using TelleZo.Controls;

#endregion

namespace TelleZo.Editors.Documents { 
    public partial class Documents : Grid {  

        /// <summary>
        /// Points at this same instance. It is set as the first step of InitializeComponent and
        /// stays equal to this.
        /// </summary>
        internal Documents FrmDocuments;
        /// <summary>
        /// Because it wraps the main grid, making it busy covers the whole editor at once,
        /// including the header and the line grid.
        /// </summary>
        internal RadBusyIndicator busyIndicator;
        /// <summary>
        /// The three Auto rows size to the button bar, the header and the expander. The fourth row
        /// takes the remaining height and holds the line items, so the grid grows with the window.
        /// </summary>
        internal RowDefinition Botons;
        /// <summary>
        /// Holds a WrapPanel of caption/value pairs, so the pairs flow onto extra lines when the
        /// window is narrow and this Auto row grows to fit them.
        /// </summary>
        internal RowDefinition Capcalera;
        /// <summary>
        /// Holds the expander. When it is collapsed this Auto row shrinks, and the star row below
        /// gives the freed height to the line items.
        /// </summary>
        internal RowDefinition DadesDocument;

        /// <summary>
        /// The first of the six top-bar buttons, placed left to right as add, delete, print,
        /// document, generate and exit. Each one except the document button comes from
        /// CreateButton, so its caption is set through the paired TextBlock field.
        /// </summary>
        internal Button BtAfegir;
        internal TextBlock BtAfegirText;
        internal Button BtEliminar;
        internal TextBlock BtEliminarText;
        internal Button BtImprimir;
        internal TextBlock BtImprimirText;
        /// <summary>
        /// Built directly rather than through CreateButton. Its content is a horizontal row of
        /// BtDocumentText and BtNumDocument, so the caption and the number can be set separately,
        /// and it keeps the same 2-unit margin.
        /// </summary>
        internal Button BtDocument;
        internal TextBlock BtDocumentText;
        internal TextBlock BtNumDocument;
        internal Button BtGenerar;
        internal TextBlock BtGenerarText;
        internal Button BtSortir;
        internal TextBlock BtsortirText;

        /// <summary>
        /// Header labels come in caption/value pairs. LbNumDocument and LbNumVersioDocument are
        /// bound one-way, so the number and version are shown but never written back.
        /// LbNombreVersio gets no binding in EnllacarCamps.
        /// </summary>
        internal Label LbNumeroDocument;
        internal Label LbNumDocument;
        internal Label LbVersioDocument;
        internal Label LbNumVersioDocument;
        internal Label LbNomVersio;
        internal Label LbNombreVersio;
        internal Label LbDataDocument;
        /// <summary>
        /// Bound two-way to DataDocument, so a picked date is written into the row as well as
        /// reaching its SelectionChanged handler.
        /// </summary>
        internal RadDateTimePicker TxtDataDocument;
        internal Label LbProjecte;
        /// <summary>
        /// Writes Id_Projecte, browses the Projectes set by Id_Projecte and shows Nom. Its choice
        /// goes to the shared searchingControl_ValueChanged handler.
        /// </summary>
        internal SearchingControl searchingControlProjectes;

        /// <summary>
        /// The expander wraps the tab control, so collapsing it hides every data tab while the
        /// header and lines stay visible.
        /// </summary>
        internal RadExpander Expander;
        /// <summary>
        /// Tabs are added in this order: client, the general tabs for quote, order, delivery note
        /// and invoice, the status tabs in that same order, then texts, client discounts and
        /// related documents.
        /// </summary>
        internal RadTabControl Tab;

        internal RadTabItem TabClient;
        internal TextBlock LbClient;
        /// <summary>
        /// One of four searching controls that get a dedicated ValueChanged handler. It browses
        /// ClientsVista by Id_Client and shows NomFiscal.
        /// </summary>
        internal SearchingControl searchingControlClients;
        internal Button BtAfegirClient;
        internal TextBlock BtAfegirClientText;
        internal Button BtModificarClient;
        internal TextBlock BtModificarClientText;
        internal TextBlock LbDomicili;
        /// <summary>
        /// The address and contact boxes get neither a binding in EnllacarCamps nor a handler in
        /// InitializeComponent.
        /// </summary>
        internal TextBox TxtDomicili;
        internal TextBlock LbCP;
        internal TextBox TxtCP;
        internal TextBlock LbPoblacio;
        internal TextBox TxtPoblacio;
        internal TextBlock LbProvincia;
        internal TextBox TxtProvincia;
        internal TextBlock LbTelefon;
        internal TextBox TxtTelefon;
        internal TextBlock LbMobil;
        internal TextBox TxtMobil;
        internal TextBlock LbMail;
        internal TextBox TxtMail;
        internal TextBlock LbTarifa;
        /// <summary>
        /// Browses Tarifes by Id_Tarifa and writes Id_Tarifa. It has its own ValueChanged handler,
        /// as do the payment and VAT controls below.
        /// </summary>
        internal SearchingControl searchingControlTarifa;
        internal TextBlock LbPagament;
        internal SearchingControl searchingControlPagament;
        /// <summary>
        /// Sits in the same row as the tariff and payment searches and has its own Click handler.
        /// </summary>
        internal Button BtRebuts;
        internal TextBlock BtRebutsText;
        internal TextBlock LbIva;
        internal SearchingControl searchingControlIva;
        internal TextBlock LbRetencio;
        /// <summary>
        /// Its KeyUp handler runs after each key release, so the value is read while it is still
        /// being typed.
        /// </summary>
        internal RadMaskedTextBox TxtRetencio;

        /// <summary>
        /// Each document type gets its own copy of these general fields, because one WPF element
        /// can sit in only one tab. All four reference boxes bind the Referencia column and share
        /// the Txt_Text_KeyDown handler on KeyUp.
        /// </summary>
        internal RadTabItem TabGeneralPressupost;
        internal Label LbIdioma;
        internal SearchingControl searchingControlIdioma;
        internal Label LbPublicitat;
        internal SearchingControl searchingControlPublicitat;
        internal Label LbReferencia;
        internal TextBox TxtReferencia;
        internal Label LbComercial1;
        /// <summary>
        /// Both commercial searches browse ComercialsVista by Id_Comercial, but the first writes
        /// Id_Comercial1 and the second writes Id_Comercial2, so one set can fill two different
        /// columns.
        /// </summary>
        internal SearchingControl searchingControlComercial1;
        internal Label LbComercial2;
        internal SearchingControl searchingControlComercial2;
        internal Label LbCerrado;
        /// <summary>
        /// Bound two-way to Tancat and handled by ChkCerrado_Click. The order's closed box binds
        /// the same column but uses ChkCerradoComanda_Click.
        /// </summary>
        internal CheckBox ChkCerrado;
        internal Label LbUrgent;
        /// <summary>
        /// Only the quote's urgent box has a Click handler. The order and delivery-note urgent
        /// boxes just bind Urgent, and the invoice tab has no urgent box.
        /// </summary>
        internal CheckBox ChkUrgent;

        internal RadTabItem TabGeneralComanda;
        internal Label LbIdiomaComanda;
        internal SearchingControl searchingControlIdiomaComanda;
        internal Label LbPublicitatComanda;
        internal SearchingControl searchingControlPublicitatComanda;
        internal Label LbReferenciaComanda;
        internal TextBox TxtReferenciaComanda;
        internal Label LbComercial1Comanda;
        internal SearchingControl searchingControlComercial1Comanda;
        internal Label LbComercial2Comanda;
        internal SearchingControl searchingControlComercial2Comanda;
        internal Label LbCerradoComanda;
        internal CheckBox ChkCerradoComanda;
        internal Label LbUrgentComanda;
        internal CheckBox ChkUrgentComanda;

        /// <summary>
        /// Unlike the quote and order tabs, this tab has no closed box; its last row holds only the
        /// urgent box.
        /// </summary>
        internal RadTabItem TabGeneralAlbara;
        internal Label LbIdiomaAlbara;
        internal SearchingControl searchingControlIdiomaAlbara;
        internal Label LbPublicitatAlbara;
        internal SearchingControl searchingControlPublicitatAlbara;
        internal Label LbReferenciaAlbara;
        internal TextBox TxtReferenciaAlbara;
        internal Label LbComercial1Albara;
        internal SearchingControl searchingControlComercial1Albara;
        internal Label LbComercial2Albara;
        internal SearchingControl searchingControlComercial2Albara;
        internal Label LbUrgentAlbara;
        internal CheckBox ChkUrgentAlbara;

        /// <summary>
        /// Has only three rows: language with advertising, reference, and the two commercials.
        /// </summary>
        internal RadTabItem TabGeneralFactura;
        internal Label LbIdiomaFactura;
        internal SearchingControl searchingControlIdiomaFactura;
        internal Label LbPublicitatFactura;
        internal SearchingControl searchingControlPublicitatFactura;
        internal Label LbReferenciaFactura;
        internal TextBox TxtReferenciaFactura;
        internal Label LbComercial1Factura;
        internal SearchingControl searchingControlComercial1Factura;
        internal Label LbComercial2Factura;
        internal SearchingControl searchingControlComercial2Factura;

        internal RadTabItem TabEstatsPressupost;
        internal Label LbEnviat;
        internal CheckBox ChkEnviat;
        /// <summary>
        /// Every status on the status tabs pairs a checkbox with a date picker. Both controls have
        /// handlers: Click on the checkbox and SelectionChanged on the picker. The quote and order
        /// accepted rows share the same two handlers.
        /// </summary>
        internal RadDateTimePicker DataEnviat;
        internal Label LbAcceptat;
        /// <summary>
        /// ChkAcceptat_Checked and DataAcceptat_SelectionChanged serve both this quote row and the
        /// order's accepted row, and both pickers bind DataAcceptacio.
        /// </summary>
        internal CheckBox ChkAcceptat;
        internal RadDateTimePicker DataAcceptat;
        internal Label LbEntrega;
        internal CheckBox ChkEntrega;
        /// <summary>
        /// The three delivery pickers on the quote, order and delivery-note tabs all bind the
        /// DataEntrega column, but each has its own Click and SelectionChanged handlers.
        /// </summary>
        internal RadDateTimePicker DataEntrega;
        internal Label LbCancelat;
        internal CheckBox ChkCancelat;
        internal RadDateTimePicker DataCancelat;

        internal RadTabItem TabEstatsComanda;
        internal Label LbAcceptatComanda;
        internal CheckBox ChkAcceptatComanda;
        internal RadDateTimePicker DataAcceptatComanda;
        internal Label LbConfirmacio;
        internal CheckBox ChkConfirmacio;
        /// <summary>
        /// Binds the DataConfirmacio column, and DataCompra binds DataCompres; the field names and
        /// column names differ.
        /// </summary>
        internal RadDateTimePicker DataConfirmat;
        internal Label LbCompra;
        internal CheckBox ChkCompra;
        internal RadDateTimePicker DataCompra;
        internal Label LbEntregaComanda;
        internal CheckBox ChkEntregaComanda;
        internal RadDateTimePicker DataEntregaComanda;
        internal Label LbCancelatComanda;
        internal CheckBox ChkCancelatComanda;
        internal RadDateTimePicker DataCancelatComanda;

        internal RadTabItem TabEstatsAlbara;
        internal Label LbEntregaAlbara;
        internal CheckBox ChkEntregaAlbara;
        internal RadDateTimePicker DataEntregaAlbara;

        internal RadTabItem TabEstatsFactura;
        internal Label LbFacturat;
        internal CheckBox ChkFacturat;
        internal RadDateTimePicker DataFacturat;
        /// <summary>
        /// The combo's SelectedValue binds two-way to EstatFactura. No items or SelectedValuePath
        /// are set here, so with no path the selected value is the chosen item itself.
        /// </summary>
        internal Label LbEstatFactura;
        /// <summary>
        /// A plain WPF ComboBox, unlike the Telerik pickers used for dates. Its handler is wired to
        /// SelectionChanged.
        /// </summary>
        internal ComboBox CmbEstatFactura;
        internal Label LbComptabilitzat;
        internal CheckBox ChkComptabilitzat;
        /// <summary>
        /// Binds the column spelled DataComptabilizat in EnllacarCamps.
        /// </summary>
        internal RadDateTimePicker DataComptabilitzat;

        /// <summary>
        /// Both text boxes accept Enter and wrap, and both use Txt_Text_KeyDown on KeyUp. Only
        /// TxtText is bound, to TexteDocument.
        /// </summary>
        internal RadTabItem TabTexts;
        internal Label LbObservacions;
        internal TextBox TxtObservacions;
        internal Label LbTexto;
        internal TextBox TxtText;

        internal RadTabItem TabDescomptesClient;
        internal Label LbBaseOriginal;
        /// <summary>
        /// Although it is named like a text box, it is a Label, so it only displays, and it gets no
        /// binding here.
        /// </summary>
        internal Label TxtBaseOriginal;
        internal Label LbDescompteClient1;
        /// <summary>
        /// Each discount box uses its own KeyUp handler: the first, second, third and A discounts.
        /// </summary>
        internal RadMaskedTextBox TxtDescompte1;
        /// <summary>
        /// Each discount row reads left to right as percentage box, discount amount, base caption
        /// and resulting base. Only the percentage box is bound; the amount and base labels are
        /// not.
        /// </summary>
        internal Label LbImportDescompte1;
        internal Label LbBase1;
        internal Label LbImportBase1;
        internal Label LbDescompteClient2;
        internal RadMaskedTextBox TxtDescompte2;
        internal Label LbImportDescompte2;
        internal Label LbBase2;
        internal Label LbImportBase2;
        internal Label LbDescompteClient3;
        internal RadMaskedTextBox TxtDescompte3;
        internal Label LbImportDescompte3;
        internal Label LbBase3;
        internal Label LbImportBase3;
        internal Label LbDescompteClientA;
        internal RadMaskedTextBox TxtDescompteA;
        internal Label LbImportDescompteA;
        internal Label LbBaseA;
        internal Label LbImportBaseA;

        /// <summary>
        /// The tab's content is a local RadTreeView. Only its three top nodes are kept in fields,
        /// so related documents can be added only beneath them.
        /// </summary>
        internal RadTabItem TabDocuments;
        /// <summary>
        /// These are the three top-level nodes of the related-documents tree, and they are added in
        /// this order.
        /// </summary>
        internal RadTreeViewItem TreePedidos;
        internal RadTreeViewItem TreeAlbaranes;
        internal RadTreeViewItem TreeFacturas;

        /// <summary>
        /// The first of nine line-toolbar buttons docked at the top of the DockPanel: seven
        /// captioned buttons from CreateButton, then the two order buttons.
        /// </summary>
        internal Button BtAfegirMaterial;
        internal TextBlock BtAfegirMaterialText;
        /// <summary>
        /// A second add button with its own handler, BtAfegirMat_Click, separate from
        /// BtAfegirMaterial's.
        /// </summary>
        internal Button BtAfegirMat;
        internal TextBlock BtAfegirMatText;
        internal Button BtModificar;
        internal TextBlock BtEditarText;
        internal Button BtCopiarMaterial;
        internal TextBlock BtCopiarMaterialText;
        internal Button BtEliminarMaterial;
        internal TextBlock BtEliminarMaterialText;
        internal Button BtAplicarDescuento;
        internal TextBlock BtAplicarDescuentoText;
        internal Button BtRecalcular;
        internal TextBlock BtRecalcularText;
        internal Button BtOrderUp;
        /// <summary>
        /// The order buttons are created without caption text, unlike the buttons made through
        /// CreateButton.
        /// </summary>
        internal Button BtOrderDown;

        /// <summary>
        /// AutoGenerateColumns is set to false, so the grid shows only the nine columns added in
        /// InitializeComponent. Their order is the order of the Columns.Add calls.
        /// </summary>
        internal RadGridView RadGridLinies;
        /// <summary>
        /// An image column bound to the row's ImagenSource value; it is read-only like every column
        /// except the discount.
        /// </summary>
        internal GridViewImageColumn ColImagen;
        internal GridViewDataColumn ColUbicacio;
        internal GridViewDataColumn ColDescripcio;
        /// <summary>
        /// ColLargo shows the Ample column and ColAlto shows Alt. The field names do not match the
        /// data columns.
        /// </summary>
        internal GridViewDataColumn ColLargo;
        internal GridViewDataColumn ColAlto;
        internal GridViewDataColumn ColCantidad;
        internal GridViewDataColumn ColPreuUt;
        /// <summary>
        /// The only column left editable by the IsReadOnly loop. Its numeric mask is the "#1.4"
        /// string set at creation.
        /// </summary>
        internal GridViewMaskedTextBoxColumn ColDtoLinea;
        internal GridViewDataColumn ColImport;

        /// <summary>
        /// These controls form the detail area for the line item, placed between the grid and the
        /// totals.
        /// </summary>
        internal TextBlock LbDescripcion;
        /// <summary>
        /// Wraps long text but does not accept Enter, and it is not bound.
        /// </summary>
        internal TextBox TxtDescripcion;
        /// <summary>
        /// A Canvas does not size itself to its content, so whatever is drawn in it keeps the size
        /// it is given.
        /// </summary>
        internal Canvas Imatge;
        /// <summary>
        /// These detail labels stack vertically to the right of the image canvas.
        /// </summary>
        internal TextBlock LbPrecioUt;
        internal TextBlock LbCantidad;
        internal TextBlock LbTotal;
        internal TextBlock LbDatos;

        /// <summary>
        /// The totals are eight vertical caption/amount panels in a horizontal row. The DockPanel
        /// gets the totals before the detail strip, so the totals sit at the very bottom and the
        /// detail above them. The grid, added last, fills the remaining space.
        /// </summary>
        internal TextBlock LbDescuentos2;
        internal TextBlock LbImportDescuentos2;
        internal TextBlock LbBase;
        internal TextBlock LbImportBase;
        internal TextBlock LbBase4;
        internal TextBlock LbImportBase4;
        internal TextBlock LbDescuentos;
        internal TextBlock LbImportDescuentos;
        internal TextBlock LbNet;
        /// <summary>
        /// This is the only editable box among the totals. Its ValueChanged handler fires on any
        /// value change, including one made from code, not just on user typing.
        /// </summary>
        internal RadMaskedTextBox TxtImportBase;
        /// <summary>
        /// Each total pairs a caption TextBlock with an amount. Only the net amount is an editable
        /// box; the others are plain text.
        /// </summary>
        internal TextBlock LbIva18;
        internal TextBlock LbImportIva18;
        internal TextBlock LbRet;
        internal TextBlock LbImportRetencio;
        /// <summary>
        /// The last panel in the totals row, holding the document total caption and its amount.
        /// </summary>
        internal TextBlock LbTotalPressupost;
        internal TextBlock LbImportTotal;

        /// <summary>
        /// Builds the whole control tree in code. The root child is the busy indicator, and the
        /// main grid is its content, so every control sits under the indicator. Each control field
        /// is assigned here before any panel takes it, so each field refers to the element that is
        /// shown.
        /// </summary>
        private void InitializeComponent() {
            FrmDocuments = this;

            busyIndicator = new RadBusyIndicator();
            this.Children.Add(busyIndicator);

            Grid main = new Grid();
            Botons = new RowDefinition { Height = GridLength.Auto };
            Capcalera = new RowDefinition { Height = GridLength.Auto };
            DadesDocument = new RowDefinition { Height = GridLength.Auto };
            main.RowDefinitions.Add(Botons);
            main.RowDefinitions.Add(Capcalera);
            main.RowDefinitions.Add(DadesDocument);
            main.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            busyIndicator.Content = main;

            // Barra de botons
            BtAfegir = CreateButton(out BtAfegirText);
            BtAfegir.Click += BtAfegir_Click;
            BtEliminar = CreateButton(out BtEliminarText);
            BtEliminar.Click += BtEliminar_Click;
            BtImprimir = CreateButton(out BtImprimirText);
            BtImprimir.Click += BtImprimir_Click;
            BtDocumentText = new TextBlock();
            BtNumDocument = new TextBlock();
            BtDocument = new Button { Content = CreateRow(BtDocumentText, BtNumDocument), Margin = new Thickness(2) };
            BtDocument.Click += BtDocument_Click;
            BtGenerar = CreateButton(out BtGenerarText);
            BtGenerar.Click += BtGenerar_Click;
            BtSortir = CreateButton(out BtsortirText);
            BtSortir.Click += BtSortir_Click;
            StackPanel botons = CreateRow(BtAfegir, BtEliminar, BtImprimir, BtDocument, BtGenerar, BtSortir);
            Grid.SetRow(botons, 0);
            main.Children.Add(botons);

            // Capçalera
            LbNumeroDocument = new Label();
            LbNumDocument = new Label();
            LbVersioDocument = new Label();
            LbNumVersioDocument = new Label();
            LbNomVersio = new Label();
            LbNombreVersio = new Label();
            LbDataDocument = new Label();
            TxtDataDocument = new RadDateTimePicker();
            TxtDataDocument.SelectionChanged += TxtDataDocument_SelectionChanged;
            LbProjecte = new Label();
            searchingControlProjectes = CreateSearch("Id_Projecte", "Projectes", "Id_Projecte", "Nom");
            WrapPanel capcalera = new WrapPanel();
            capcalera.Children.Add(CreateRow(LbNumeroDocument, LbNumDocument));
            capcalera.Children.Add(CreateRow(LbVersioDocument, LbNumVersioDocument));
            capcalera.Children.Add(CreateRow(LbNomVersio, LbNombreVersio));
            capcalera.Children.Add(CreateRow(LbDataDocument, TxtDataDocument));
            capcalera.Children.Add(CreateRow(LbProjecte, searchingControlProjectes));
            Grid.SetRow(capcalera, 1);
            main.Children.Add(capcalera);

            // Dades del document
            Expander = new RadExpander();
            Tab = new RadTabControl();
            Expander.Content = Tab;
            Grid.SetRow(Expander, 2);
            main.Children.Add(Expander);

            // Client
            TabClient = new RadTabItem();
            LbClient = new TextBlock();
            searchingControlClients = CreateSearch("Id_Client", "ClientsVista", "Id_Client", "NomFiscal");
            BtAfegirClient = CreateButton(out BtAfegirClientText);
            BtAfegirClient.Click += BtAfegirClient_Click;
            BtModificarClient = CreateButton(out BtModificarClientText);
            BtModificarClient.Click += BtModificarClient_Click;
            LbDomicili = new TextBlock();
            TxtDomicili = new TextBox();
            LbCP = new TextBlock();
            TxtCP = new TextBox();
            LbPoblacio = new TextBlock();
            TxtPoblacio = new TextBox();
            LbProvincia = new TextBlock();
            TxtProvincia = new TextBox();
            LbTelefon = new TextBlock();
            TxtTelefon = new TextBox();
            LbMobil = new TextBlock();
            TxtMobil = new TextBox();
            LbMail = new TextBlock();
            TxtMail = new TextBox();
            LbTarifa = new TextBlock();
            searchingControlTarifa = CreateSearch("Id_Tarifa", "Tarifes", "Id_Tarifa", "Nom");
            LbPagament = new TextBlock();
            searchingControlPagament = CreateSearch("Id_FormaPagament", "FormesPagaments", "Id_FormaPagament", "NomFormaPagament");
            BtRebuts = CreateButton(out BtRebutsText);
            BtRebuts.Click += BtRebuts_Click;
            LbIva = new TextBlock();
            searchingControlIva = CreateSearch("Id_TipusIva", "TipusIva", "Id_TipusIva", "Nom");
            LbRetencio = new TextBlock();
            TxtRetencio = new RadMaskedTextBox();
            TxtRetencio.KeyUp += TxtRetencio_KeyUp;
            TabClient.Content = CreatePanel(
                CreateRow(LbClient, searchingControlClients, BtAfegirClient, BtModificarClient),
                CreateRow(LbDomicili, TxtDomicili),
                CreateRow(LbCP, TxtCP, LbPoblacio, TxtPoblacio, LbProvincia, TxtProvincia),
                CreateRow(LbTelefon, TxtTelefon, LbMobil, TxtMobil, LbMail, TxtMail),
                CreateRow(LbTarifa, searchingControlTarifa, LbPagament, searchingControlPagament, BtRebuts),
                CreateRow(LbIva, searchingControlIva, LbRetencio, TxtRetencio));
            Tab.Items.Add(TabClient);

            // General pressupost
            TabGeneralPressupost = new RadTabItem();
            LbIdioma = new Label();
            searchingControlIdioma = CreateSearch("Id_Idioma", "Idiomes", "Id_Idioma", "Nom");
            LbPublicitat = new Label();
            searchingControlPublicitat = CreateSearch("Id_Publicitat", "Publicitat", "Id_Publicitat", "Nom");
            LbReferencia = new Label();
            TxtReferencia = new TextBox();
            TxtReferencia.KeyUp += Txt_Text_KeyDown;
            LbComercial1 = new Label();
            searchingControlComercial1 = CreateSearch("Id_Comercial1", "ComercialsVista", "Id_Comercial", "NomFiscal");
            LbComercial2 = new Label();
            searchingControlComercial2 = CreateSearch("Id_Comercial2", "ComercialsVista", "Id_Comercial", "NomFiscal");
            LbCerrado = new Label();
            ChkCerrado = new CheckBox();
            ChkCerrado.Click += ChkCerrado_Click;
            LbUrgent = new Label();
            ChkUrgent = new CheckBox();
            ChkUrgent.Click += ChkUrgent_Click;
            TabGeneralPressupost.Content = CreatePanel(
                CreateRow(LbIdioma, searchingControlIdioma, LbPublicitat, searchingControlPublicitat),
                CreateRow(LbReferencia, TxtReferencia),
                CreateRow(LbComercial1, searchingControlComercial1, LbComercial2, searchingControlComercial2),
                CreateRow(LbCerrado, ChkCerrado, LbUrgent, ChkUrgent));
            Tab.Items.Add(TabGeneralPressupost);

            // General comanda
            TabGeneralComanda = new RadTabItem();
            LbIdiomaComanda = new Label();
            searchingControlIdiomaComanda = CreateSearch("Id_Idioma", "Idiomes", "Id_Idioma", "Nom");
            LbPublicitatComanda = new Label();
            searchingControlPublicitatComanda = CreateSearch("Id_Publicitat", "Publicitat", "Id_Publicitat", "Nom");
            LbReferenciaComanda = new Label();
            TxtReferenciaComanda = new TextBox();
            TxtReferenciaComanda.KeyUp += Txt_Text_KeyDown;
            LbComercial1Comanda = new Label();
            searchingControlComercial1Comanda = CreateSearch("Id_Comercial1", "ComercialsVista", "Id_Comercial", "NomFiscal");
            LbComercial2Comanda = new Label();
            searchingControlComercial2Comanda = CreateSearch("Id_Comercial2", "ComercialsVista", "Id_Comercial", "NomFiscal");
            LbCerradoComanda = new Label();
            ChkCerradoComanda = new CheckBox();
            ChkCerradoComanda.Click += ChkCerradoComanda_Click;
            LbUrgentComanda = new Label();
            ChkUrgentComanda = new CheckBox();
            TabGeneralComanda.Content = CreatePanel(
                CreateRow(LbIdiomaComanda, searchingControlIdiomaComanda, LbPublicitatComanda, searchingControlPublicitatComanda),
                CreateRow(LbReferenciaComanda, TxtReferenciaComanda),
                CreateRow(LbComercial1Comanda, searchingControlComercial1Comanda, LbComercial2Comanda, searchingControlComercial2Comanda),
                CreateRow(LbCerradoComanda, ChkCerradoComanda, LbUrgentComanda, ChkUrgentComanda));
            Tab.Items.Add(TabGeneralComanda);

            // General albarà
            TabGeneralAlbara = new RadTabItem();
            LbIdiomaAlbara = new Label();
            searchingControlIdiomaAlbara = CreateSearch("Id_Idioma", "Idiomes", "Id_Idioma", "Nom");
            LbPublicitatAlbara = new Label();
            searchingControlPublicitatAlbara = CreateSearch("Id_Publicitat", "Publicitat", "Id_Publicitat", "Nom");
            LbReferenciaAlbara = new Label();
            TxtReferenciaAlbara = new TextBox();
            TxtReferenciaAlbara.KeyUp += Txt_Text_KeyDown;
            LbComercial1Albara = new Label();
            searchingControlComercial1Albara = CreateSearch("Id_Comercial1", "ComercialsVista", "Id_Comercial", "NomFiscal");
            LbComercial2Albara = new Label();
            searchingControlComercial2Albara = CreateSearch("Id_Comercial2", "ComercialsVista", "Id_Comercial", "NomFiscal");
            LbUrgentAlbara = new Label();
            ChkUrgentAlbara = new CheckBox();
            TabGeneralAlbara.Content = CreatePanel(
                CreateRow(LbIdiomaAlbara, searchingControlIdiomaAlbara, LbPublicitatAlbara, searchingControlPublicitatAlbara),
                CreateRow(LbReferenciaAlbara, TxtReferenciaAlbara),
                CreateRow(LbComercial1Albara, searchingControlComercial1Albara, LbComercial2Albara, searchingControlComercial2Albara),
                CreateRow(LbUrgentAlbara, ChkUrgentAlbara));
            Tab.Items.Add(TabGeneralAlbara);

            // General factura
            TabGeneralFactura = new RadTabItem();
            LbIdiomaFactura = new Label();
            searchingControlIdiomaFactura = CreateSearch("Id_Idioma", "Idiomes", "Id_Idioma", "Nom");
            LbPublicitatFactura = new Label();
            searchingControlPublicitatFactura = CreateSearch("Id_Publicitat", "Publicitat", "Id_Publicitat", "Nom");
            LbReferenciaFactura = new Label();
            TxtReferenciaFactura = new TextBox();
            TxtReferenciaFactura.KeyUp += Txt_Text_KeyDown;
            LbComercial1Factura = new Label();
            searchingControlComercial1Factura = CreateSearch("Id_Comercial1", "ComercialsVista", "Id_Comercial", "NomFiscal");
            LbComercial2Factura = new Label();
            searchingControlComercial2Factura = CreateSearch("Id_Comercial2", "ComercialsVista", "Id_Comercial", "NomFiscal");
            TabGeneralFactura.Content = CreatePanel(
                CreateRow(LbIdiomaFactura, searchingControlIdiomaFactura, LbPublicitatFactura, searchingControlPublicitatFactura),
                CreateRow(LbReferenciaFactura, TxtReferenciaFactura),
                CreateRow(LbComercial1Factura, searchingControlComercial1Factura, LbComercial2Factura, searchingControlComercial2Factura));
            Tab.Items.Add(TabGeneralFactura);

            // Estats pressupost
            TabEstatsPressupost = new RadTabItem();
            LbEnviat = new Label();
            ChkEnviat = new CheckBox();
            ChkEnviat.Click += ChkEnviat_Checked;
            DataEnviat = new RadDateTimePicker();
            DataEnviat.SelectionChanged += DataEnviat_SelectionChanged;
            LbAcceptat = new Label();
            ChkAcceptat = new CheckBox();
            ChkAcceptat.Click += ChkAcceptat_Checked;
            DataAcceptat = new RadDateTimePicker();
            DataAcceptat.SelectionChanged += DataAcceptat_SelectionChanged;
            LbEntrega = new Label();
            ChkEntrega = new CheckBox();
            ChkEntrega.Click += ChkEntrega_Checked;
            DataEntrega = new RadDateTimePicker();
            DataEntrega.SelectionChanged += DataEntrega_SelectionChanged;
            LbCancelat = new Label();
            ChkCancelat = new CheckBox();
            ChkCancelat.Click += ChkCancelat_Checked;
            DataCancelat = new RadDateTimePicker();
            DataCancelat.SelectionChanged += DataCancelat_SelectionChanged;
            TabEstatsPressupost.Content = CreatePanel(
                CreateRow(LbEnviat, ChkEnviat, DataEnviat),
                CreateRow(LbAcceptat, ChkAcceptat, DataAcceptat),
                CreateRow(LbEntrega, ChkEntrega, DataEntrega),
                CreateRow(LbCancelat, ChkCancelat, DataCancelat));
            Tab.Items.Add(TabEstatsPressupost);

            // Estats comanda
            TabEstatsComanda = new RadTabItem();
            LbAcceptatComanda = new Label();
            ChkAcceptatComanda = new CheckBox();
            ChkAcceptatComanda.Click += ChkAcceptat_Checked;
            DataAcceptatComanda = new RadDateTimePicker();
            DataAcceptatComanda.SelectionChanged += DataAcceptat_SelectionChanged;
            LbConfirmacio = new Label();
            ChkConfirmacio = new CheckBox();
            ChkConfirmacio.Click += ChkConfirmacio_Checked;
            DataConfirmat = new RadDateTimePicker();
            DataConfirmat.SelectionChanged += DataConfirmat_SelectionChanged;
            LbCompra = new Label();
            ChkCompra = new CheckBox();
            ChkCompra.Click += ChkCompra_Checked;
            DataCompra = new RadDateTimePicker();
            DataCompra.SelectionChanged += DataCompra_SelectionChanged;
            LbEntregaComanda = new Label();
            ChkEntregaComanda = new CheckBox();
            ChkEntregaComanda.Click += ChkEntregaComanda_Checked;
            DataEntregaComanda = new RadDateTimePicker();
            DataEntregaComanda.SelectionChanged += DataEntregaComanda_SelectionChanged;
            LbCancelatComanda = new Label();
            ChkCancelatComanda = new CheckBox();
            ChkCancelatComanda.Click += ChkCancelatComanda_Checked;
            DataCancelatComanda = new RadDateTimePicker();
            DataCancelatComanda.SelectionChanged += DataCancelatComanda_SelectionChanged;
            TabEstatsComanda.Content = CreatePanel(
                CreateRow(LbAcceptatComanda, ChkAcceptatComanda, DataAcceptatComanda),
                CreateRow(LbConfirmacio, ChkConfirmacio, DataConfirmat),
                CreateRow(LbCompra, ChkCompra, DataCompra),
                CreateRow(LbEntregaComanda, ChkEntregaComanda, DataEntregaComanda),
                CreateRow(LbCancelatComanda, ChkCancelatComanda, DataCancelatComanda));
            Tab.Items.Add(TabEstatsComanda);

            // Estats albarà
            TabEstatsAlbara = new RadTabItem();
            LbEntregaAlbara = new Label();
            ChkEntregaAlbara = new CheckBox();
            ChkEntregaAlbara.Click += ChkEntregaAlbara_Checked;
            DataEntregaAlbara = new RadDateTimePicker();
            DataEntregaAlbara.SelectionChanged += DataEntregaAlbara_SelectionChanged;
            TabEstatsAlbara.Content = CreatePanel(
                CreateRow(LbEntregaAlbara, ChkEntregaAlbara, DataEntregaAlbara));
            Tab.Items.Add(TabEstatsAlbara);

            // Estats factura
            TabEstatsFactura = new RadTabItem();
            LbFacturat = new Label();
            ChkFacturat = new CheckBox();
            ChkFacturat.Click += ChkFacturat_Checked;
            DataFacturat = new RadDateTimePicker();
            DataFacturat.SelectionChanged += DataFacturat_SelectionChanged;
            LbEstatFactura = new Label();
            CmbEstatFactura = new ComboBox();
            CmbEstatFactura.SelectionChanged += CmbEstatFactura_SelectionChanged;
            LbComptabilitzat = new Label();
            ChkComptabilitzat = new CheckBox();
            ChkComptabilitzat.Click += ChkComptabilitzat_Checked;
            DataComptabilitzat = new RadDateTimePicker();
            DataComptabilitzat.SelectionChanged += DataComptabilitzat_SelectionChanged;
            TabEstatsFactura.Content = CreatePanel(
                CreateRow(LbFacturat, ChkFacturat, DataFacturat),
                CreateRow(LbEstatFactura, CmbEstatFactura),
                CreateRow(LbComptabilitzat, ChkComptabilitzat, DataComptabilitzat));
            Tab.Items.Add(TabEstatsFactura);

            // Textos
            TabTexts = new RadTabItem();
            LbObservacions = new Label();
            TxtObservacions = new TextBox { AcceptsReturn = true, TextWrapping = TextWrapping.Wrap };
            TxtObservacions.KeyUp += Txt_Text_KeyDown;
            LbTexto = new Label();
            TxtText = new TextBox { AcceptsReturn = true, TextWrapping = TextWrapping.Wrap };
            TxtText.KeyUp += Txt_Text_KeyDown;
            TabTexts.Content = CreatePanel(LbObservacions, TxtObservacions, LbTexto, TxtText);
            Tab.Items.Add(TabTexts);

            // Descomptes del client
            TabDescomptesClient = new RadTabItem();
            LbBaseOriginal = new Label();
            TxtBaseOriginal = new Label();
            LbDescompteClient1 = new Label();
            TxtDescompte1 = new RadMaskedTextBox();
            TxtDescompte1.KeyUp += TxtDescompte1_KeyUp;
            LbImportDescompte1 = new Label();
            LbBase1 = new Label();
            LbImportBase1 = new Label();
            LbDescompteClient2 = new Label();
            TxtDescompte2 = new RadMaskedTextBox();
            TxtDescompte2.KeyUp += TxtDescompte2_KeyUp;
            LbImportDescompte2 = new Label();
            LbBase2 = new Label();
            LbImportBase2 = new Label();
            LbDescompteClient3 = new Label();
            TxtDescompte3 = new RadMaskedTextBox();
            TxtDescompte3.KeyUp += TxtDescompte3_KeyUp;
            LbImportDescompte3 = new Label();
            LbBase3 = new Label();
            LbImportBase3 = new Label();
            LbDescompteClientA = new Label();
            TxtDescompteA = new RadMaskedTextBox();
            TxtDescompteA.KeyUp += TxtDescompteA_KeyUp;
            LbImportDescompteA = new Label();
            LbBaseA = new Label();
            LbImportBaseA = new Label();
            TabDescomptesClient.Content = CreatePanel(
                CreateRow(LbBaseOriginal, TxtBaseOriginal),
                CreateRow(LbDescompteClient1, TxtDescompte1, LbImportDescompte1, LbBase1, LbImportBase1),
                CreateRow(LbDescompteClient2, TxtDescompte2, LbImportDescompte2, LbBase2, LbImportBase2),
                CreateRow(LbDescompteClient3, TxtDescompte3, LbImportDescompte3, LbBase3, LbImportBase3),
                CreateRow(LbDescompteClientA, TxtDescompteA, LbImportDescompteA, LbBaseA, LbImportBaseA));
            Tab.Items.Add(TabDescomptesClient);

            // Documents relacionats
            TabDocuments = new RadTabItem();
            TreePedidos = new RadTreeViewItem();
            TreeAlbaranes = new RadTreeViewItem();
            TreeFacturas = new RadTreeViewItem();
            RadTreeView tree = new RadTreeView();
            tree.Items.Add(TreePedidos);
            tree.Items.Add(TreeAlbaranes);
            tree.Items.Add(TreeFacturas);
            TabDocuments.Content = tree;
            Tab.Items.Add(TabDocuments);

            // Línies
            DockPanel linies = new DockPanel();
            Grid.SetRow(linies, 3);
            main.Children.Add(linies);

            BtAfegirMaterial = CreateButton(out BtAfegirMaterialText);
            BtAfegirMaterial.Click += BtAfegirMaterial_Click;
            BtAfegirMat = CreateButton(out BtAfegirMatText);
            BtAfegirMat.Click += BtAfegirMat_Click;
            BtModificar = CreateButton(out BtEditarText);
            BtModificar.Click += BtModificar_Click;
            BtCopiarMaterial = CreateButton(out BtCopiarMaterialText);
            BtCopiarMaterial.Click += BtCopiarMaterial_Click;
            BtEliminarMaterial = CreateButton(out BtEliminarMaterialText);
            BtEliminarMaterial.Click += BtEliminarMaterial_Click;
            BtAplicarDescuento = CreateButton(out BtAplicarDescuentoText);
            BtAplicarDescuento.Click += BtAplicarDescuento_Click;
            BtRecalcular = CreateButton(out BtRecalcularText);
            BtRecalcular.Click += BtRecalcular_Click;
            BtOrderUp = new Button { Margin = new Thickness(2) };
            BtOrderUp.Click += BtOrderUp_Click;
            BtOrderDown = new Button { Margin = new Thickness(2) };
            BtOrderDown.Click += BtOrderDown_Click;
            StackPanel botonsLinies = CreateRow(BtAfegirMaterial, BtAfegirMat, BtModificar, BtCopiarMaterial,
                BtEliminarMaterial, BtAplicarDescuento, BtRecalcular, BtOrderUp, BtOrderDown);
            DockPanel.SetDock(botonsLinies, Dock.Top);
            linies.Children.Add(botonsLinies);

            // Totals
            LbDescuentos2 = new TextBlock();
            LbImportDescuentos2 = new TextBlock();
            LbBase = new TextBlock();
            LbImportBase = new TextBlock();
            LbBase4 = new TextBlock();
            LbImportBase4 = new TextBlock();
            LbDescuentos = new TextBlock();
            LbImportDescuentos = new TextBlock();
            LbNet = new TextBlock();
            TxtImportBase = new RadMaskedTextBox();
            TxtImportBase.ValueChanged += TxtImportBase_ValueChanged;
            LbIva18 = new TextBlock();
            LbImportIva18 = new TextBlock();
            LbRet = new TextBlock();
            LbImportRetencio = new TextBlock();
            LbTotalPressupost = new TextBlock();
            LbImportTotal = new TextBlock();
            StackPanel totals = CreateRow(
                CreatePanel(LbDescuentos2, LbImportDescuentos2),
                CreatePanel(LbBase, LbImportBase),
                CreatePanel(LbBase4, LbImportBase4),
                CreatePanel(LbDescuentos, LbImportDescuentos),
                CreatePanel(LbNet, TxtImportBase),
                CreatePanel(LbIva18, LbImportIva18),
                CreatePanel(LbRet, LbImportRetencio),
                CreatePanel(LbTotalPressupost, LbImportTotal));
            DockPanel.SetDock(totals, Dock.Bottom);

            // Detall de la línia
            LbDescripcion = new TextBlock();
            TxtDescripcion = new TextBox { TextWrapping = TextWrapping.Wrap };
            // The line's drawing is scaled to the canvas's Width and Height (NaN when unset).
            Imatge = new Canvas { Width = 200, Height = 200, ClipToBounds = true };
            LbPrecioUt = new TextBlock();
            LbCantidad = new TextBlock();
            LbTotal = new TextBlock();
            LbDatos = new TextBlock();
            StackPanel detall = CreateRow(
                CreatePanel(LbDescripcion, TxtDescripcion),
                Imatge,
                CreatePanel(LbPrecioUt, LbCantidad, LbTotal, LbDatos));
            DockPanel.SetDock(detall, Dock.Bottom);

            RadGridLinies = new RadGridView { AutoGenerateColumns = false };
            ColImagen = new GridViewImageColumn();
            ColUbicacio = new GridViewDataColumn();
            ColDescripcio = new GridViewDataColumn();
            ColLargo = new GridViewDataColumn();
            ColAlto = new GridViewDataColumn();
            ColCantidad = new GridViewDataColumn();
            ColPreuUt = new GridViewDataColumn();
            // The discount is edited in a masked box (a fraction, as the wizard's line grid):
            // the cell-edit handler reads its editing element as a RadMaskedTextBox.
            ColDtoLinea = new GridViewMaskedTextBoxColumn { MaskType = MaskType.Numeric, Mask = "#1.4" };
            ColImport = new GridViewDataColumn();
            RadGridLinies.Columns.Add(ColImagen);
            RadGridLinies.Columns.Add(ColUbicacio);
            RadGridLinies.Columns.Add(ColDescripcio);
            RadGridLinies.Columns.Add(ColLargo);
            RadGridLinies.Columns.Add(ColAlto);
            RadGridLinies.Columns.Add(ColCantidad);
            RadGridLinies.Columns.Add(ColPreuUt);
            RadGridLinies.Columns.Add(ColDtoLinea);
            RadGridLinies.Columns.Add(ColImport);
            // Each column shows its line column; DocumentTancat and the invoice find the discount
            // and image columns by name (UniqueName), the cell-edit handler by Name.
            Columna(ColImagen, "Imagen", "ImagenSource", TelleZo.Resources.idiomas.idiomas.imagen);
            Columna(ColUbicacio, "Ubicacio", "Ubicacio", TelleZo.Resources.idiomas.idiomas.ubicacion);
            Columna(ColDescripcio, "Descripcio", "Descripcio", TelleZo.Resources.idiomas.idiomas.descripcion);
            Columna(ColLargo, "Largo", "Ample", TelleZo.Resources.idiomas.idiomas.largo);
            Columna(ColAlto, "Alto", "Alt", TelleZo.Resources.idiomas.idiomas.alto);
            Columna(ColCantidad, "Cantidad", "Quantitat", TelleZo.Resources.idiomas.idiomas.cantidad);
            Columna(ColPreuUt, "PreuUt", "ImportUnitari", TelleZo.Resources.idiomas.idiomas.precio_ut);
            Columna(ColDtoLinea, "DtoLinea", "DescompteLinia", TelleZo.Resources.idiomas.idiomas.dto);
            Columna(ColImport, "Import", "ImportLinia", TelleZo.Resources.idiomas.idiomas.importe);
            // Only the discount is edited in the grid (DocumentTancat toggles it alone): the grid shows
            // copies of the lines, and only the discount edit is carried back to the document's rows.
            foreach (Telerik.Windows.Controls.GridViewColumn columna in RadGridLinies.Columns) columna.IsReadOnly = columna != ColDtoLinea;
            RadGridLinies.SelectionChanged += RadGridLinies_SelectionChanged;
            RadGridLinies.CellEditEnded += RadGridLinies_CellEditEnded;
            RadGridLinies.RowEditEnded += RadGridLinies_RowEditEnded;
            RadGridLinies.MouseDoubleClick += RadGridLinies_MouseDoubleClick;

            linies.Children.Add(totals);
            linies.Children.Add(detall);
            linies.Children.Add(RadGridLinies);

            ConfigurarCerques();
            EnllacarCamps();
        }

        /// <summary>
        /// Binds each data field to its column in the row its DataContext gets from the type's
        /// InicialitzarDataContext* method (the document row, or the quote, delivery note or
        /// invoice header). Read through the row's indexer, so an empty column shows empty.
        /// </summary>
        private void EnllacarCamps() {
            // The number and version are passed as read-only, so they bind one-way and the labels
            // never write back to the row.
            Enllacar(LbNumDocument, ContentControl.ContentProperty, "NumeroDocument", true);
            Enllacar(LbNumVersioDocument, ContentControl.ContentProperty, "VersioDocument", true);
            Enllacar(TxtDataDocument, RadDateTimePicker.SelectedValueProperty, "DataDocument");
            Enllacar(TxtText, TextBox.TextProperty, "TexteDocument");
            // The percentage and retention boxes bind Value two-way, so typed values reach the
            // row's columns. Because TargetNullValue is null, an empty column leaves the box
            // empty.
            Enllacar(TxtDescompte1, RadMaskedTextBox.ValueProperty, "Descompte1");
            Enllacar(TxtDescompte2, RadMaskedTextBox.ValueProperty, "Descompte2");
            Enllacar(TxtDescompte3, RadMaskedTextBox.ValueProperty, "Descompte3");
            Enllacar(TxtDescompteA, RadMaskedTextBox.ValueProperty, "DescompteA");
            Enllacar(TxtRetencio, RadMaskedTextBox.ValueProperty, "Retencio");
            // Four boxes bind the same Referencia path, so each shows that column from whatever
            // row its inherited DataContext holds.
            foreach (TextBox referencia in new[] { TxtReferencia, TxtReferenciaComanda, TxtReferenciaAlbara, TxtReferenciaFactura })
                Enllacar(referencia, TextBox.TextProperty, "Referencia");
            // The three urgent boxes share the Urgent column; the invoice tab has no urgent box to
            // bind.
            foreach (CheckBox urgent in new[] { ChkUrgent, ChkUrgentComanda, ChkUrgentAlbara })
                Enllacar(urgent, System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, "Urgent");
            // The closed boxes show the row's Tancat (the order's box gets it only here; DocumentTancat reads it).
            foreach (CheckBox tancat in new[] { ChkCerrado, ChkCerradoComanda })
                Enllacar(tancat, System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, "Tancat");
            Enllacar(DataEnviat, RadDateTimePicker.SelectedValueProperty, "DataEnviament");
            Enllacar(DataAcceptat, RadDateTimePicker.SelectedValueProperty, "DataAcceptacio");
            Enllacar(DataAcceptatComanda, RadDateTimePicker.SelectedValueProperty, "DataAcceptacio");
            Enllacar(DataConfirmat, RadDateTimePicker.SelectedValueProperty, "DataConfirmacio");
            Enllacar(DataCompra, RadDateTimePicker.SelectedValueProperty, "DataCompres");
            // The quote, order and delivery-note pickers all bind the same DataEntrega column.
            foreach (RadDateTimePicker entrega in new[] { DataEntrega, DataEntregaComanda, DataEntregaAlbara })
                Enllacar(entrega, RadDateTimePicker.SelectedValueProperty, "DataEntrega");
            Enllacar(DataCancelat, RadDateTimePicker.SelectedValueProperty, "DataCancelacio");
            Enllacar(DataCancelatComanda, RadDateTimePicker.SelectedValueProperty, "DataCancelacio");
            Enllacar(DataFacturat, RadDateTimePicker.SelectedValueProperty, "DataFacturat");
            Enllacar(DataComptabilitzat, RadDateTimePicker.SelectedValueProperty, "DataComptabilizat");
            // Selector.SelectedValueProperty is the ComboBox's inherited SelectedValue, bound
            // two-way to EstatFactura.
            Enllacar(CmbEstatFactura, System.Windows.Controls.Primitives.Selector.SelectedValueProperty, "EstatFactura");
        }

        /// <summary>
        /// Sets both names from one string. For example, nom "DtoLinea" gives Name "ColDtoLinea"
        /// and UniqueName "DtoLinea". The binding path "[DescompteLinia]" reads the value through
        /// the row's string indexer, and the header comes from the localized text passed in.
        /// </summary>
        private static void Columna(GridViewBoundColumnBase columna, string nom, string camp, string capcalera) {
            columna.Name = "Col" + nom;
            columna.UniqueName = nom;
            columna.Header = capcalera;
            columna.DataMemberBinding = new System.Windows.Data.Binding("[" + camp + "]");
        }

        /// <summary>
        /// Without a Source, the binding resolves against the control's DataContext and follows it
        /// when it changes. Passing true for nomesLectura makes it OneWay; otherwise it is TwoWay.
        /// A TextBox Text binding writes back on its default trigger, which for Text is losing
        /// focus, not each key.
        /// </summary>
        private static void Enllacar(DependencyObject control, DependencyProperty propietat, string columna, bool nomesLectura = false) {
            System.Windows.Data.BindingOperations.SetBinding(control, propietat, new System.Windows.Data.Binding("[" + columna + "]") {
                Mode = nomesLectura ? System.Windows.Data.BindingMode.OneWay : System.Windows.Data.BindingMode.TwoWay,
                // An empty column reaches the control as null, not DBNull: the totals read the
                // boxes' Value with Convert.ToDecimal once it is not null.
                TargetNullValue = null
            });
        }

        /// <summary>
        /// The handler each searching control's choice calls: the client fills the document from
        /// the client, the tariff reprices the lines, payment and VAT refresh the totals, the rest
        /// only mark the document modified.
        /// </summary>
        private void ConfigurarCerques() {
            // Client, tariff, payment and VAT each get a dedicated handler. They must be wired
            // after InitializeComponent has created the controls, or these fields would be null.
            searchingControlClients.ValueChanged += searchingControlClients_ValueChanged;
            searchingControlTarifa.ValueChanged += searchingControlTarifa_ValueChanged;
            searchingControlPagament.ValueChanged += searchingControlPagament_ValueChanged;
            searchingControlIva.ValueChanged += searchingControlIva_ValueChanged;
            // These seventeen controls share a single handler. A searching control added in
            // InitializeComponent gets no ValueChanged handler unless it is also listed here.
            foreach (SearchingControl cerca in new[] { searchingControlProjectes,
                searchingControlIdioma, searchingControlIdiomaComanda, searchingControlIdiomaAlbara, searchingControlIdiomaFactura,
                searchingControlPublicitat, searchingControlPublicitatComanda, searchingControlPublicitatAlbara, searchingControlPublicitatFactura,
                searchingControlComercial1, searchingControlComercial1Comanda, searchingControlComercial1Albara, searchingControlComercial1Factura,
                searchingControlComercial2, searchingControlComercial2Comanda, searchingControlComercial2Albara, searchingControlComercial2Factura })
                cerca.ValueChanged += searchingControl_ValueChanged;
        }

        /// <summary>
        /// Returns the caption TextBlock through the out parameter, so the caller keeps a field for
        /// the text and can set the caption later without replacing the button content. Every
        /// button made here gets the same 2-unit margin.
        /// </summary>
        private static Button CreateButton(out TextBlock text) {
            // The TextBlock is created first, so the out parameter is set before the button takes
            // it as content.
            text = new TextBlock();
            return new Button { Content = text, Margin = new Thickness(2) };
        }

        /// <summary>
        /// A searching control told which column of its bound row it writes and which table,
        /// id and description of its browse set it looks in (the sets the Documents.DataContext* pieces give it);
        /// its browse grid shows the description.
        /// </summary>
        private static SearchingControl CreateSearch(string idBinding, string table, string id, string description) {
            // idBinding names the column written in the bound row, and id names the key in the
            // browse set. For example, the first commercial writes Id_Comercial1 but looks up
            // Id_Comercial in ComercialsVista. The single visible browse column is headed
            // "Nombre".
            return new SearchingControl { IdBindingName = idBinding, TableNameOnBrowseDataSet = table, IDColumnOnBrowseDataSet = id, DescriptionColumnOnBrowseDataSet = description, VisibleColumsOnBrowseDataSet = { new ColumnDefinitionGrid("Nombre", description) } };
        }

        /// <summary>
        /// Lays the elements out left to right, in the order given. A WPF element can have only one
        /// parent, so passing an element that already sits in another panel throws
        /// InvalidOperationException; each control may go into only one row or panel. An empty
        /// argument list gives an empty panel.
        /// </summary>
        private static StackPanel CreateRow(params UIElement[] elements) {
            // A horizontal StackPanel gives each child its desired width and never wraps, so a
            // long row can extend past the visible width.
            StackPanel row = new StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal };
            foreach (UIElement element in elements) {
                row.Children.Add(element);
            }
            return row;
        }

        /// <summary>
        /// Works like CreateRow but stacks the elements top to bottom, and the same single-parent
        /// rule applies. The totals area nests these vertical panels inside a horizontal row, so
        /// each label sits above its amount.
        /// </summary>
        private static StackPanel CreatePanel(params UIElement[] elements) {
            // Each child gets its desired height, and the panel's width follows the widest child.
            StackPanel panel = new StackPanel { Orientation = System.Windows.Controls.Orientation.Vertical };
            foreach (UIElement element in elements) {
                panel.Children.Add(element);
            }
            return panel;
        }
    }  
}  
