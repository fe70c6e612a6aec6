/*
 * Builds the whole entity editor in code: the field initialisers create every control, and
 * InitializeComponent places a button bar above a fifteen-tab TabControl inside a
 * RadBusyIndicator, which it adds as this Grid's child. Each Disseny method captions its tab's
 * controls through Titols and places them with AfegirFills, which works out Grid rows and columns
 * from the argument order and the control types. It then subscribes the class's event handlers.
 * List tabs get their RadGridView columns from AfegirColumnes, and EnllacarColumnes binds them to
 * indexer paths such as [Import]. EnllacarCamps runs last and binds the form fields the same way,
 * so each field reads a named column of whatever DataContext it inherits.
 */
using TelleZo.Controls;
using System.Windows;
using Telerik.Windows.Controls;
using TelleZo.Layout;
using TelleZo.Resources.idiomas;

namespace TelleZo.Editors.Entitats
{
    /// <summary>
    /// Manteniment de les entitats tipus clients, proveïdors, comercials
    /// </summary>
    public partial class Entitat : System.Windows.Controls.Grid
    {
        #region CONTROLS

        /// <summary>
        /// Set to this instance at the start of InitializeComponent; it stays null until then.
        /// </summary>
        internal Entitat FrmEntitats;
        /// <summary>
        /// Outermost child of this Grid. The button bar and the tab control sit inside its Content,
        /// so it can cover the whole screen while work is running.
        /// </summary>
        internal RadBusyIndicator busyIndicator = new RadBusyIndicator();

        // Barra de botons
        internal System.Windows.Controls.Button BtAfegir = new System.Windows.Controls.Button();
        /// <summary>
        /// Caption block of BtAfegir; Titols sets its Text to idiomas.guardar. The button's Content
        /// is this TextBlock, so the caption is changed through its Text, not through the button's
        /// Content.
        /// </summary>
        internal System.Windows.Controls.TextBlock BtAfegirText = new System.Windows.Controls.TextBlock();
        /// <summary>
        /// Raises BtEliminar_Click; its caption block BtEliminarText gets idiomas.eliminar from
        /// Titols.
        /// </summary>
        internal System.Windows.Controls.Button BtEliminar = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock BtEliminarText = new System.Windows.Controls.TextBlock();
        /// <summary>
        /// Its Content is a horizontal StackPanel built in InitializeComponent, holding
        /// BtDocumentText and then BtNumDocument; assigning Content anew would drop both.
        /// </summary>
        internal System.Windows.Controls.Button BtDocument = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock BtDocumentText = new System.Windows.Controls.TextBlock();
        /// <summary>
        /// Shown beside BtDocumentText inside the same horizontal StackPanel, so the document
        /// button carries both a caption and a number.
        /// </summary>
        internal System.Windows.Controls.TextBlock BtNumDocument = new System.Windows.Controls.TextBlock();
        /// <summary>
        /// Last button of the bar. The bar's horizontal StackPanel lays the buttons out left to
        /// right as Afegir, Eliminar, Document, Sortir.
        /// </summary>
        internal System.Windows.Controls.Button BtSortir = new System.Windows.Controls.Button();
        /// <summary>
        /// Caption block of BtSortir; Titols fills it with idiomas.salir.
        /// </summary>
        internal System.Windows.Controls.TextBlock BtsortirText = new System.Windows.Controls.TextBlock();
        /// <summary>
        /// Tab order on screen, and so each tab's SelectedIndex, follows the Items.Add sequence at
        /// the end of InitializeComponent. SelectionChanged is a routed event that bubbles, so
        /// TabEntitats_SelectionChanged also receives selection changes from the ComboBoxes inside
        /// the tabs, such as CmbColors and CmbMesNoPagoClient.
        /// </summary>
        internal System.Windows.Controls.TabControl TabEntitats = new System.Windows.Controls.TabControl();

        // Pestanya client
        internal System.Windows.Controls.TabItem DadesClient = new System.Windows.Controls.TabItem();
        /// <summary>
        /// Declared with no rows or columns. AfegirFills creates them in DissenyClient from the
        /// argument order, and the filled grid is then wrapped in a ScrollViewer.
        /// </summary>
        internal System.Windows.Controls.Grid GridDadesClient = new System.Windows.Controls.Grid();
        /// <summary>
        /// Opens the client data section. AfegirFills gives it a row of its own spanning every
        /// column, and LbDadesClient and LineClient, which follow it, share that row.
        /// </summary>
        internal System.Windows.Shapes.Rectangle DadesEntitatClient = new System.Windows.Shapes.Rectangle();
        internal System.Windows.Controls.Label LbDadesClient = new System.Windows.Controls.Label();
        internal System.Windows.Shapes.Line LineClient = new System.Windows.Shapes.Line();
        internal System.Windows.Controls.Label LbNumClient = new System.Windows.Controls.Label();
        /// <summary>
        /// Bound one-way to Id_Client, so it shows the number but nothing typed here reaches the
        /// row.
        /// </summary>
        internal System.Windows.Controls.TextBox TxtNumClient = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbCodiClient = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtCodiClient = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbDNI = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtDNIClient = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbDataAlta = new System.Windows.Controls.Label();
        /// <summary>
        /// Bound two-way to DataAlta; its SelectionChanged goes to TxtDataClient_SelectionChanged.
        /// </summary>
        internal RadDateTimePicker TxtDataClient = new RadDateTimePicker();
        internal System.Windows.Controls.Label LbNomFiscal = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtNomFiscalClient = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbNomComercial = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtNomComercialClient = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbDireccio = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtDireccioClient = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbCP = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtCPClient = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbPoblacio = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtPoblacioClient = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbProvincia = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtProvinciaClient = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbMail = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtMailClient = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbTelefon = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtTelefonClient = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbMobil = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtMobilClient = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbFax = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtFaxClient = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbWWW = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtWWWClient = new System.Windows.Controls.TextBox();
        /// <summary>
        /// AfegirFills caps its height at 100 and opens a row with it in the fields' column. BtFoto
        /// and BtEliminarFoto go to its right, in columns 2 and 3.
        /// </summary>
        internal System.Windows.Controls.Image ImatgeClient = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Button BtFoto = new System.Windows.Controls.Button();
        /// <summary>
        /// BtFoto's Content. Titols sets its Text to idiomas.cambiar_foto.
        /// </summary>
        internal System.Windows.Controls.TextBlock BtCanviarFoto = new System.Windows.Controls.TextBlock();
        /// <summary>
        /// Unlike BtFoto, its caption goes straight into the button's Content through Titols, with
        /// no TextBlock field in between.
        /// </summary>
        internal System.Windows.Controls.Button BtEliminarFoto = new System.Windows.Controls.Button();
        internal System.Windows.Shapes.Rectangle DadesComptabilitatClient = new System.Windows.Shapes.Rectangle();
        internal System.Windows.Controls.Label LbCompta = new System.Windows.Controls.Label();
        internal System.Windows.Shapes.Line LineCompta = new System.Windows.Shapes.Line();
        internal System.Windows.Controls.Label LbDiaPago1 = new System.Windows.Controls.Label();
        /// <summary>
        /// The payment-day controls get no binding in EnllacarCamps. Each is wired to its own
        /// ValueChanged handler in DissenyClient.
        /// </summary>
        internal RadNumericUpDown TxtDiaPago1Client = new RadNumericUpDown();
        internal System.Windows.Controls.Label LbDiaPago2 = new System.Windows.Controls.Label();
        internal RadNumericUpDown TxtDiaPago2Client = new RadNumericUpDown();
        internal System.Windows.Controls.Label LbDiaPago3 = new System.Windows.Controls.Label();
        internal RadNumericUpDown TxtDiaPago3Client = new RadNumericUpDown();
        internal System.Windows.Controls.Label LbMesNoPago = new System.Windows.Controls.Label();
        /// <summary>
        /// EnllacarCamps gives it no binding, and nothing in this code fills its items.
        /// </summary>
        internal System.Windows.Controls.ComboBox CmbMesNoPagoClient = new System.Windows.Controls.ComboBox();
        internal System.Windows.Controls.Label LbComptabilitat = new System.Windows.Controls.Label();
        /// <summary>
        /// Plain TextBox bound two-way to Comptabilitat and filtered by TxtNumeric_KeyDown.
        /// </summary>
        internal System.Windows.Controls.TextBox TxtComptabilitatClient = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbRetencio = new System.Windows.Controls.Label();
        /// <summary>
        /// Bound to Retencio. It is a different field from TxtRetencio2Client, a masked box bound
        /// to Retencio2 with a % label after it.
        /// </summary>
        internal System.Windows.Controls.TextBox TxtRetencioClient = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbAnticipo = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtAnticipoClient = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbRisc = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtRiscClient = new System.Windows.Controls.TextBox();
        internal System.Windows.Shapes.Rectangle DadesAdicionals = new System.Windows.Shapes.Rectangle();
        internal System.Windows.Controls.Label LbDades2Client = new System.Windows.Controls.Label();
        internal System.Windows.Shapes.Line Line2Client = new System.Windows.Shapes.Line();
        internal System.Windows.Controls.Label LbTarifa = new System.Windows.Controls.Label();
        /// <summary>
        /// ConfigurarCerca gives it Id_Tarifa as IdBindingName, with the Tarifes table, Id_Tarifa
        /// as id column and Nom as description.
        /// </summary>
        internal SearchingControl searchingControlTarifaClient = new SearchingControl();
        internal System.Windows.Controls.Label LbPagament = new System.Windows.Controls.Label();
        internal SearchingControl searchingControlPagamentClient = new SearchingControl();
        internal System.Windows.Controls.Label LbComercial = new System.Windows.Controls.Label();
        /// <summary>
        /// Comercial 1 and comercial 2 browse the same ComercialsVista table by Id_Comercial. They
        /// differ only in IdBindingName: Id_Comercial1 here, Id_Comercial2 on the second.
        /// </summary>
        internal SearchingControl searchingControlComercial1Client = new SearchingControl();
        internal System.Windows.Controls.Label LbComercial2 = new System.Windows.Controls.Label();
        internal SearchingControl searchingControlComercial2Client = new SearchingControl();
        internal System.Windows.Controls.Label LbDescompte1 = new System.Windows.Controls.Label();
        /// <summary>
        /// Value bound two-way to DescompteComercial1. The LbDescompte_1 label after it in
        /// AfegirFills shows "%" in column 2 of the same row.
        /// </summary>
        internal RadMaskedTextBox TxtDescompte1Client = new RadMaskedTextBox();
        /// <summary>
        /// Captioned "%". It stays in its discount row, in column 2, because it is followed by
        /// another Label; a Label opens a row only when a non-Label field comes after it.
        /// </summary>
        internal System.Windows.Controls.Label LbDescompte_1 = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LbDescompte2 = new System.Windows.Controls.Label();
        internal RadMaskedTextBox TxtDescompte2Client = new RadMaskedTextBox();
        internal System.Windows.Controls.Label LbDescompte_2 = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LbDescompte3 = new System.Windows.Controls.Label();
        internal RadMaskedTextBox TxtDescompte3Client = new RadMaskedTextBox();
        internal System.Windows.Controls.Label LbDescompte_3 = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LbDescomptePP = new System.Windows.Controls.Label();
        internal RadMaskedTextBox TxtDescomptePPClient = new RadMaskedTextBox();
        internal System.Windows.Controls.Label LbDescompte_PP = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LbIva = new System.Windows.Controls.Label();
        internal SearchingControl searchingControlIvaClient = new SearchingControl();
        internal System.Windows.Controls.Label LbRetencio2 = new System.Windows.Controls.Label();
        internal RadMaskedTextBox TxtRetencio2Client = new RadMaskedTextBox();
        internal System.Windows.Controls.Label LbRetencio_2 = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LbObvervacions = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtObservacionsClient = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbTexteDocuments = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtTexteDocumentsClient = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbPublicitat = new System.Windows.Controls.Label();
        internal SearchingControl searchingControlPublicitatClient = new SearchingControl();
        internal System.Windows.Controls.Label LbTipusClient = new System.Windows.Controls.Label();
        internal SearchingControl searchingControlTipusClient = new SearchingControl();
        internal System.Windows.Controls.Label LbIdioma = new System.Windows.Controls.Label();
        /// <summary>
        /// Its IdBindingName is Id_Llenguatge, while the Idiomes table it browses uses Id_Idioma as
        /// id column.
        /// </summary>
        internal SearchingControl searchingControlIdiomaClient = new SearchingControl();
        internal System.Windows.Controls.Label LbBloquejat = new System.Windows.Controls.Label();
        /// <summary>
        /// IsChecked is bound two-way to Bloquejat; user clicks also run ChkBloquejatClient_Click.
        /// </summary>
        internal System.Windows.Controls.CheckBox ChkBloquejatClient = new System.Windows.Controls.CheckBox();
        internal System.Windows.Controls.Label LbDataBloqueig = new System.Windows.Controls.Label();
        /// <summary>
        /// Bound two-way to DataBloqueig and handled by TxtDataBloqueigClient_SelectionChanged.
        /// </summary>
        internal RadDateTimePicker TxtDataBloqueigClient = new RadDateTimePicker();
        internal System.Windows.Controls.Label LbMotiuBloqueig = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtMotiuBloqueigClient = new System.Windows.Controls.TextBox();

        // Pestanya comercial
        internal System.Windows.Controls.TabItem DadesComercial = new System.Windows.Controls.TabItem();
        /// <summary>
        /// AfegirFills in DissenyComercial gives it five columns. Labels sit in column 0 and fields
        /// in column 1. The photo buttons take columns 2 and 3, and column 4 stays empty and Auto.
        /// </summary>
        internal System.Windows.Controls.Grid GridDadesComercial = new System.Windows.Controls.Grid();
        internal System.Windows.Shapes.Rectangle DadesEntitatComercial = new System.Windows.Shapes.Rectangle();
        internal System.Windows.Controls.Label LbDadesComercial = new System.Windows.Controls.Label();
        internal System.Windows.Shapes.Line LineComercial = new System.Windows.Shapes.Line();
        internal System.Windows.Controls.Label LbNumComercial = new System.Windows.Controls.Label();
        /// <summary>
        /// Bound one-way to Id_Comercial, like the other two id boxes.
        /// </summary>
        internal System.Windows.Controls.TextBox TxtNumComercial = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbDataAltaComercial = new System.Windows.Controls.Label();
        internal RadDateTimePicker TxtDataAltaComercial = new RadDateTimePicker();
        internal System.Windows.Controls.Label LbDNIComercial = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtDNIComercial = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbNom = new System.Windows.Controls.Label();
        /// <summary>
        /// Captioned idiomas.Nombre but bound to the NomFiscal column; the agent tab has no
        /// separate commercial-name box.
        /// </summary>
        internal System.Windows.Controls.TextBox TxtNom = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbDireccioComercial = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtDireccioComercial = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbCPComercial = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtCPComercial = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbPoblacioComercial = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtPoblacioComercial = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbProvinciaComercial = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtProvinciaComercial = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbMailComercial = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtMailComercial = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbTelefonComercial = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtTelefonComercial = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbMobilComercial = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtMobilComercial = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbFaxComercial = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtFaxComercial = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbWWWComercial = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtWWWComercial = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Image ImatgeComercial = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Button BtFotoComercial = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock BtCanviarFotoComercial = new System.Windows.Controls.TextBlock();
        internal System.Windows.Controls.Button BtEliminarFotoComercial = new System.Windows.Controls.Button();
        internal System.Windows.Controls.Label LbTipusComercial = new System.Windows.Controls.Label();
        internal SearchingControl searchingControlTipusComercial = new SearchingControl();
        internal System.Windows.Controls.Label LbTaulaComissions = new System.Windows.Controls.Label();
        /// <summary>
        /// Gets no binding, items or handler in this code.
        /// </summary>
        internal System.Windows.Controls.ComboBox CmbTaulaComissions = new System.Windows.Controls.ComboBox();

        // Pestanya proveïdor
        internal System.Windows.Controls.TabItem DadesProveidor = new System.Windows.Controls.TabItem();
        /// <summary>
        /// Laid out by DissenyProveidor. The "%" labels go to column 2 and the photo buttons to
        /// columns 2 and 3, so the grid ends with columns 0 to 4.
        /// </summary>
        internal System.Windows.Controls.Grid GridDadesProveidor = new System.Windows.Controls.Grid();
        internal System.Windows.Shapes.Rectangle DadesEntitatProveidor = new System.Windows.Shapes.Rectangle();
        internal System.Windows.Controls.Label LbDadesProveidor = new System.Windows.Controls.Label();
        internal System.Windows.Shapes.Line LineProveidor = new System.Windows.Shapes.Line();
        internal System.Windows.Controls.Label LbNumProveidor = new System.Windows.Controls.Label();
        /// <summary>
        /// Bound one-way to Id_Proveidor.
        /// </summary>
        internal System.Windows.Controls.TextBox TxtNumProveidor = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbDataAltaProveidor = new System.Windows.Controls.Label();
        internal RadDateTimePicker TxtDataProveidor = new RadDateTimePicker();
        internal System.Windows.Controls.Label LbDNIProveidor = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtDNIProveidor = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbNumeroProveidor = new System.Windows.Controls.Label();
        /// <summary>
        /// Captioned idiomas.codigo_proveedor and bound to CodiProveidor, a different column from
        /// the Id_Proveidor shown in TxtNumProveidor.
        /// </summary>
        internal System.Windows.Controls.TextBox TxtNumeroProveidor = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbNumeroClient = new System.Windows.Controls.Label();
        /// <summary>
        /// Part of the supplier tab, despite the name; captioned idiomas.numero_cliente and bound
        /// to NumeroClient.
        /// </summary>
        internal System.Windows.Controls.TextBox TxtNumeroClient = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbNomFiscalProveidor = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtNomFiscalProveidor = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbNomComercialProveidor = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtNomComercialProveidor = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbDireccioProveidor = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtDireccioProveidor = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbCPProveidor = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtCPProveidor = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbPoblacioProveidor = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtPoblacioProveidor = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbProvinciaProveidor = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtProvinciaProveidor = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbMailProveidor = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtMailProveidor = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbTelefonProveidor = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtTelefonProveidor = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbMobilProveidor = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtMobilProveidor = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbFaxProveidor = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtFaxProveidor = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbWWWProveidor = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtWWWProveidor = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Image ImatgeProveidor = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Button BtFotoProveidor = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock BtCanviarFotoProveidor = new System.Windows.Controls.TextBlock();
        internal System.Windows.Controls.Button BtEliminarFotoProveidor = new System.Windows.Controls.Button();
        internal System.Windows.Shapes.Rectangle DadesComptabilitatProveidor = new System.Windows.Shapes.Rectangle();
        internal System.Windows.Controls.Label LbComptaProveidor = new System.Windows.Controls.Label();
        internal System.Windows.Shapes.Line LineComptaProveidor = new System.Windows.Shapes.Line();
        internal System.Windows.Controls.Label LbDiaPago1Proveidor = new System.Windows.Controls.Label();
        internal RadNumericUpDown TxtDiaPago1Proveidor = new RadNumericUpDown();
        internal System.Windows.Controls.Label LbDiaPago2Proveidor = new System.Windows.Controls.Label();
        internal RadNumericUpDown TxtDiaPago2Proveidor = new RadNumericUpDown();
        internal System.Windows.Controls.Label LbDiaPago3Proveidor = new System.Windows.Controls.Label();
        internal RadNumericUpDown TxtDiaPago3Proveidor = new RadNumericUpDown();
        internal System.Windows.Controls.Label LbMesNoPagoProveidor = new System.Windows.Controls.Label();
        /// <summary>
        /// Like the client's holiday-month combo, it gets no binding or items here.
        /// </summary>
        internal System.Windows.Controls.ComboBox CmbMesNoPagoProveidor = new System.Windows.Controls.ComboBox();
        internal System.Windows.Controls.Label LbComptabilitatProveidor = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtComptabilitatProveidor = new System.Windows.Controls.TextBox();
        internal System.Windows.Shapes.Rectangle DadesAdicionalsProveidor = new System.Windows.Shapes.Rectangle();
        internal System.Windows.Controls.Label LbDades2Proveidor = new System.Windows.Controls.Label();
        internal System.Windows.Shapes.Line Line2Proveidor = new System.Windows.Shapes.Line();
        internal System.Windows.Controls.Label LbTarifaProveidor = new System.Windows.Controls.Label();
        internal SearchingControl searchingControlTarifaProveidor = new SearchingControl();
        internal System.Windows.Controls.Label LbPagamentProveidor = new System.Windows.Controls.Label();
        internal SearchingControl searchingControlPagamentProveidor = new SearchingControl();
        internal System.Windows.Controls.Label LbDescompte1Proveidor = new System.Windows.Controls.Label();
        /// <summary>
        /// Supplier discounts bind Descompte1 to Descompte3, not the client's DescompteComercial1
        /// to DescompteComercial3. Only DescomptePP has the same column name on both tabs.
        /// </summary>
        internal RadMaskedTextBox TxtDescompte1Proveidor = new RadMaskedTextBox();
        internal System.Windows.Controls.Label LbDescompte_1Proveidor = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LbDescompte2Proveidor = new System.Windows.Controls.Label();
        internal RadMaskedTextBox TxtDescompte2Proveidor = new RadMaskedTextBox();
        internal System.Windows.Controls.Label LbDescompte_2Proveidor = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LbDescompte3Proveidor = new System.Windows.Controls.Label();
        internal RadMaskedTextBox TxtDescompte3Proveidor = new RadMaskedTextBox();
        internal System.Windows.Controls.Label LbDescompte_3Proveidor = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LbDescomptePPProveidor = new System.Windows.Controls.Label();
        internal RadMaskedTextBox TxtDescomptePPProveidor = new RadMaskedTextBox();
        internal System.Windows.Controls.Label LbDescompte_PPProveidor = new System.Windows.Controls.Label();
        internal System.Windows.Controls.Label LbIvaProveidor = new System.Windows.Controls.Label();
        internal SearchingControl searchingControlIvaProveidor = new SearchingControl();
        internal System.Windows.Controls.Label LbRecarrec = new System.Windows.Controls.Label();
        /// <summary>
        /// Value bound two-way to Recarrec and captioned idiomas.recargo_al_coste. It has no "%"
        /// label after it, so its row has only two cells.
        /// </summary>
        internal RadMaskedTextBox TxtRecarrec = new RadMaskedTextBox();
        internal System.Windows.Controls.Label LbObvervacionsProveidor = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtObservacionsProveidor = new System.Windows.Controls.TextBox();

        // Pestanya banc
        internal System.Windows.Controls.TabItem DadesBanc = new System.Windows.Controls.TabItem();
        /// <summary>
        /// Same AfegirFills pattern as the other data tabs: a section row, four label-field rows,
        /// then the photo row with its two buttons.
        /// </summary>
        internal System.Windows.Controls.Grid GridDadesBanc = new System.Windows.Controls.Grid();
        internal System.Windows.Shapes.Rectangle DadesEntitatBanc = new System.Windows.Shapes.Rectangle();
        internal System.Windows.Controls.Label LbDadesBanc = new System.Windows.Controls.Label();
        internal System.Windows.Shapes.Line LineBanc = new System.Windows.Shapes.Line();
        internal System.Windows.Controls.Label LbDNIBanc = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtDNIBanc = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbCodiBanc = new System.Windows.Controls.Label();
        /// <summary>
        /// Bound to Codi and filtered by TxtNumeric_KeyDown, the same key filter as the phone
        /// fields.
        /// </summary>
        internal System.Windows.Controls.TextBox TxtCodiBanc = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbNomBanc = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtNomBanc = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Label LbNomComercialBanc = new System.Windows.Controls.Label();
        internal System.Windows.Controls.TextBox TxtNomComercialBanc = new System.Windows.Controls.TextBox();
        internal System.Windows.Controls.Image ImatgeBanc = new System.Windows.Controls.Image();
        internal System.Windows.Controls.Button BtFotoBanc = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock BtCanviarFotoBanc = new System.Windows.Controls.TextBlock();
        internal System.Windows.Controls.Button BtEliminarFotoBanc = new System.Windows.Controls.Button();

        // Pestanya direccions
        internal System.Windows.Controls.TabItem DadesDireccions = new System.Windows.Controls.TabItem();
        /// <summary>
        /// AfegirFills gives it four columns: three Auto ones for the buttons and a fourth Star one
        /// that stays empty. It also gives it three rows: buttons (Auto), grid (Star) and pager
        /// (Auto).
        /// </summary>
        internal System.Windows.Controls.Grid GridDirecciones = new System.Windows.Controls.Grid();
        internal System.Windows.Controls.Button BtnAfegirAdreca = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock BtAfegirAdrecaText = new System.Windows.Controls.TextBlock();
        internal System.Windows.Controls.Button BtnModificarAdreca = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock BtnModificarAdrecaText = new System.Windows.Controls.TextBlock();
        internal System.Windows.Controls.Button BtnEliminarAdreca = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock BtEliminarAdrecaText = new System.Windows.Controls.TextBlock();
        /// <summary>
        /// AfegirColumnes appends its twelve columns and EnllacarColumnes binds them.
        /// MouseDoubleClick goes to RadGridDireccions_MouseDoubleClick.
        /// </summary>
        internal RadGridView RadGridDireccions = new RadGridView();
        internal GridViewDataColumn Id_EntitatDireccio = new GridViewDataColumn();
        /// <summary>
        /// The field is ColId_Entitat, but EnllacarColumnes binds it to, and names it, Id_Entitat.
        /// </summary>
        internal GridViewDataColumn ColId_Entitat = new GridViewDataColumn();
        /// <summary>
        /// Checkbox column bound one-way to PerDefecte. BancPerDefecte in RadGridBancs has the same
        /// UniqueName, which is allowed because it is a different grid.
        /// </summary>
        internal GridViewCheckBoxColumn PerDefecte = new GridViewCheckBoxColumn();
        internal GridViewDataColumn Domicili = new GridViewDataColumn();
        internal GridViewDataColumn CP = new GridViewDataColumn();
        internal GridViewDataColumn Poblacio = new GridViewDataColumn();
        internal GridViewDataColumn Provincia = new GridViewDataColumn();
        internal GridViewDataColumn Email = new GridViewDataColumn();
        internal GridViewDataColumn Telefono1 = new GridViewDataColumn();
        internal GridViewDataColumn Telefono2 = new GridViewDataColumn();
        internal GridViewDataColumn Mobil = new GridViewDataColumn();
        internal GridViewDataColumn Fax = new GridViewDataColumn();
        /// <summary>
        /// Gets its own row under RadGridDireccions.
        /// </summary>
        internal RadDataPager radDataPager1 = new RadDataPager();

        // Pestanya bancs
        internal System.Windows.Controls.TabItem DadesBancs = new System.Windows.Controls.TabItem();
        internal System.Windows.Controls.Grid GridDadesBancaries = new System.Windows.Controls.Grid();
        internal System.Windows.Controls.Button BtnAfegirBanc = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock BtAfegirBancText = new System.Windows.Controls.TextBlock();
        internal System.Windows.Controls.Button BtnModificarBanc = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock BtModificarBancText = new System.Windows.Controls.TextBlock();
        internal System.Windows.Controls.Button BtnEliminarBanc = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock BtEliminarBancText = new System.Windows.Controls.TextBlock();
        /// <summary>
        /// Sixteen columns, each bound by position to the names listed in DissenyBancs.
        /// </summary>
        internal RadGridView RadGridBancs = new RadGridView();
        internal GridViewDataColumn Id_BancEntitat = new GridViewDataColumn();
        internal GridViewDataColumn Id_Banc = new GridViewDataColumn();
        internal GridViewCheckBoxColumn BancPerDefecte = new GridViewCheckBoxColumn();
        /// <summary>
        /// Bound to BancNomFiscal. The address-like columns from BancDomicili to BancFax drop the
        /// Banc prefix in their row names, such as Domicili and Poblacio.
        /// </summary>
        internal GridViewDataColumn BancNomFiscal = new GridViewDataColumn();
        internal GridViewDataColumn BancNomComercial = new GridViewDataColumn();
        internal GridViewDataColumn BancCodi = new GridViewDataColumn();
        internal GridViewDataColumn Oficina = new GridViewDataColumn();
        internal GridViewDataColumn DC = new GridViewDataColumn();
        internal GridViewDataColumn NumeroCompte = new GridViewDataColumn();
        internal GridViewDataColumn IBAN = new GridViewDataColumn();
        internal GridViewDataColumn BancDomicili = new GridViewDataColumn();
        internal GridViewDataColumn BancPoblacio = new GridViewDataColumn();
        internal GridViewDataColumn BancCP = new GridViewDataColumn();
        internal GridViewDataColumn BancProvincia = new GridViewDataColumn();
        /// <summary>
        /// Bound to Telefon, unlike the address grid's Telefono1.
        /// </summary>
        internal GridViewDataColumn BancTelefon = new GridViewDataColumn();
        internal GridViewDataColumn BancFax = new GridViewDataColumn();
        internal RadDataPager radDataPager2 = new RadDataPager();

        // Pestanya grups de colors
        internal System.Windows.Controls.TabItem TabGrupsColors = new System.Windows.Controls.TabItem();
        /// <summary>
        /// Its top row holds five controls in columns 0 to 4: three buttons, CmbColors and
        /// BtnDeleteFilter. Column 5 is the empty Star column, then come the grid row and the pager
        /// row.
        /// </summary>
        internal System.Windows.Controls.Grid GridGrupsColors = new System.Windows.Controls.Grid();
        internal System.Windows.Controls.Button BtAfegirGrupColors = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock BtAfegirGrupColorsText = new System.Windows.Controls.TextBlock();
        internal System.Windows.Controls.Button BtnEditarGrupColors = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock BtEditarText = new System.Windows.Controls.TextBlock();
        internal System.Windows.Controls.Button BtEliminarGrupColors = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock BtEliminarGrupColorsText = new System.Windows.Controls.TextBlock();
        /// <summary>
        /// Handled by CmbColors_SelectionChanged; nothing in this code fills its items.
        /// </summary>
        internal System.Windows.Controls.ComboBox CmbColors = new System.Windows.Controls.ComboBox();
        /// <summary>
        /// Titols puts its caption, idiomas.borrar_filtros, straight into Content; clicks go to
        /// BtnDeleteFilter_Click.
        /// </summary>
        internal System.Windows.Controls.Button BtnDeleteFilter = new System.Windows.Controls.Button();
        internal RadGridView RadGridGrupColors = new RadGridView();
        internal GridViewDataColumn Id_ProveidorsGrupsColors = new GridViewDataColumn();
        internal GridViewDataColumn Id_GrupColors = new GridViewDataColumn();
        /// <summary>
        /// Bound to, and uniquely named, Nom.
        /// </summary>
        internal GridViewDataColumn ColNom = new GridViewDataColumn();
        internal RadDataPager radDataPagerGrupColors = new RadDataPager();

        // Pestanya pressupostos
        internal System.Windows.Controls.TabItem TabPressupostos = new System.Windows.Controls.TabItem();
        internal System.Windows.Controls.Grid GridPressupostos = new System.Windows.Controls.Grid();
        internal System.Windows.Controls.Button BtnEditarPressupost = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock BtEditarPressupostText = new System.Windows.Controls.TextBlock();
        internal System.Windows.Controls.Button BtnExportarPressupost = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock BtExportarTextPressupost = new System.Windows.Controls.TextBlock();
        /// <summary>
        /// Gets twelve columns. Its double-click handler is RadGridDocuments_MouseDoubleClick, not
        /// one named after the grid.
        /// </summary>
        internal RadGridView RadGridPresupuestos = new RadGridView();
        internal GridViewDataColumn PresNumeroDocument = new GridViewDataColumn();
        internal GridViewDataColumn PresReferencia = new GridViewDataColumn();
        internal GridViewDateColumn PresDataDocument = new GridViewDateColumn();
        /// <summary>
        /// Combo-box column bound to Id_Projecte; nothing here sets the list it looks values up in.
        /// </summary>
        internal GridViewComboBoxColumn PresProjecte = new GridViewComboBoxColumn();
        /// <summary>
        /// Bound to ImportBaseModificat; the three document grids all take the base from that
        /// column.
        /// </summary>
        internal GridViewMaskedTextBoxColumn PresImportBase = new GridViewMaskedTextBoxColumn();
        internal GridViewMaskedTextBoxColumn PresImportIva = new GridViewMaskedTextBoxColumn();
        /// <summary>
        /// Bound to ImportRetencio.
        /// </summary>
        internal GridViewMaskedTextBoxColumn PresRetencio = new GridViewMaskedTextBoxColumn();
        internal GridViewMaskedTextBoxColumn PresImport = new GridViewMaskedTextBoxColumn();
        internal GridViewComboBoxColumn PresId_Tarifa = new GridViewComboBoxColumn();
        internal GridViewComboBoxColumn PresId_FormaPagament = new GridViewComboBoxColumn();
        internal GridViewCheckBoxColumn PresTancat = new GridViewCheckBoxColumn();
        internal GridViewCheckBoxColumn PresUrgent = new GridViewCheckBoxColumn();
        internal RadDataPager radDataPagerPresupuestos = new RadDataPager();

        // Pestanya comandes
        internal System.Windows.Controls.TabItem TabComandes = new System.Windows.Controls.TabItem();
        internal System.Windows.Controls.Grid GridComandes = new System.Windows.Controls.Grid();
        internal System.Windows.Controls.Button BtnEditarComanda = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock BtEditarComandaText = new System.Windows.Controls.TextBlock();
        internal System.Windows.Controls.Button BtnExportarComanda = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock BtExportarTextComanda = new System.Windows.Controls.TextBlock();
        internal RadGridView RadGridPedidos = new RadGridView();
        internal GridViewDataColumn PedNumeroDocument = new GridViewDataColumn();
        internal GridViewDataColumn PedReferencia = new GridViewDataColumn();
        internal GridViewDateColumn PedDataDocument = new GridViewDateColumn();
        internal GridViewComboBoxColumn PedProjecte = new GridViewComboBoxColumn();
        internal GridViewMaskedTextBoxColumn PedImportBase = new GridViewMaskedTextBoxColumn();
        internal GridViewMaskedTextBoxColumn PedImportIva = new GridViewMaskedTextBoxColumn();
        internal GridViewMaskedTextBoxColumn PedRetencio = new GridViewMaskedTextBoxColumn();
        internal GridViewMaskedTextBoxColumn PedImport = new GridViewMaskedTextBoxColumn();
        internal GridViewComboBoxColumn PedId_Tarifa = new GridViewComboBoxColumn();
        internal GridViewComboBoxColumn PedId_FormaPagament = new GridViewComboBoxColumn();
        internal GridViewCheckBoxColumn PedTancat = new GridViewCheckBoxColumn();
        internal GridViewCheckBoxColumn PedUrgent = new GridViewCheckBoxColumn();
        internal RadDataPager radDataPagerPedidos = new RadDataPager();

        // Pestanya albarans
        internal System.Windows.Controls.TabItem TabAlbarans = new System.Windows.Controls.TabItem();
        internal System.Windows.Controls.Grid GridAlbarans = new System.Windows.Controls.Grid();
        internal System.Windows.Controls.Button BtnEditarAlbara = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock BtEditarAlbaraText = new System.Windows.Controls.TextBlock();
        internal System.Windows.Controls.Button BtnExportarAlbara = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock BtExportarTextAlbara = new System.Windows.Controls.TextBlock();
        internal RadGridView RadGridAlbarans = new RadGridView();
        internal GridViewDataColumn AlbNumeroDocument = new GridViewDataColumn();
        internal GridViewDataColumn AlbReferencia = new GridViewDataColumn();
        internal GridViewDateColumn AlbDataDocument = new GridViewDateColumn();
        internal GridViewComboBoxColumn AlbProjecte = new GridViewComboBoxColumn();
        internal GridViewMaskedTextBoxColumn AlbImportBase = new GridViewMaskedTextBoxColumn();
        internal GridViewMaskedTextBoxColumn AlbImportIva = new GridViewMaskedTextBoxColumn();
        internal GridViewMaskedTextBoxColumn AlbRetencio = new GridViewMaskedTextBoxColumn();
        internal GridViewMaskedTextBoxColumn AlbImport = new GridViewMaskedTextBoxColumn();
        internal GridViewComboBoxColumn AlbId_Tarifa = new GridViewComboBoxColumn();
        internal GridViewComboBoxColumn AlbId_FormaPagament = new GridViewComboBoxColumn();
        internal GridViewCheckBoxColumn AlbTancat = new GridViewCheckBoxColumn();
        internal GridViewCheckBoxColumn AlbUrgent = new GridViewCheckBoxColumn();
        internal RadDataPager radDataPagerAlbarans = new RadDataPager();

        // Pestanya factures pendents
        internal System.Windows.Controls.TabItem TabFactures = new System.Windows.Controls.TabItem();
        internal System.Windows.Controls.Grid GridFactures = new System.Windows.Controls.Grid();
        internal System.Windows.Controls.Button BtnEditarFactura = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock BtEditarFacturaText = new System.Windows.Controls.TextBlock();
        internal System.Windows.Controls.Button BtnExportarFacturesPendents = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock BtExportarTextFacturesPendents = new System.Windows.Controls.TextBlock();
        /// <summary>
        /// Eleven columns. DissenyFactures binds only FacNumeroDocument and FacEstatFactura through
        /// EnllacarColumnes.
        /// </summary>
        internal RadGridView RadGridFactures = new RadGridView();
        internal GridViewDataColumn FacNumeroDocument = new GridViewDataColumn();
        internal GridViewDataColumn FacReferencia = new GridViewDataColumn();
        internal GridViewDateColumn FacDataDocument = new GridViewDateColumn();
        internal GridViewDataColumn FacProjecte = new GridViewDataColumn();
        internal GridViewMaskedTextBoxColumn FacImportBase = new GridViewMaskedTextBoxColumn();
        internal GridViewMaskedTextBoxColumn FacImportIva = new GridViewMaskedTextBoxColumn();
        internal GridViewMaskedTextBoxColumn FacRetencio = new GridViewMaskedTextBoxColumn();
        internal GridViewMaskedTextBoxColumn FacImport = new GridViewMaskedTextBoxColumn();
        internal GridViewDataColumn FacId_Tarifa = new GridViewDataColumn();
        internal GridViewDataColumn FacId_FormaPagament = new GridViewDataColumn();
        /// <summary>
        /// Bound to, and uniquely named, EstadoFactura.
        /// </summary>
        internal GridViewDataColumn FacEstatFactura = new GridViewDataColumn();
        internal RadDataPager radDataPagerFactures = new RadDataPager();

        // Pestanya factures pagades
        internal System.Windows.Controls.TabItem TabFacturesPagades = new System.Windows.Controls.TabItem();
        internal System.Windows.Controls.Grid GridFacturesPagades = new System.Windows.Controls.Grid();
        internal System.Windows.Controls.Button BtnEditarFacturaPagada = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock BtEditarFacturaPagadaText = new System.Windows.Controls.TextBlock();
        internal System.Windows.Controls.Button BtnExportarFacturesPagades = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock BtExportarTextFacturesPagades = new System.Windows.Controls.TextBlock();
        /// <summary>
        /// Both its Edit button and its own double-click reach
        /// RadGridFacturesPagades_MouseDoubleClick.
        /// </summary>
        internal RadGridView RadGridFacturesPagades = new RadGridView();
        // A supplier's delivery notes and invoices (RefreshDocumentsProveidor); the supplier editor shows no document tab.
        internal RadGridView RadGridAlbaransProveidors = new RadGridView();
        internal RadGridView RadGridFacturesProveidors = new RadGridView();
        internal RadGridView RadGridFacturesPagadesProveidors = new RadGridView();
        /// <summary>
        /// Columns of RadGridFacturesPagades. They mirror the pending invoice columns, and here too
        /// only the number and the status are given a binding.
        /// </summary>
        internal GridViewDataColumn FacNumeroDocumentPagada = new GridViewDataColumn();
        internal GridViewDataColumn FacReferenciaPagada = new GridViewDataColumn();
        internal GridViewDateColumn FacDataDocumentPagada = new GridViewDateColumn();
        internal GridViewDataColumn FacProjectePagada = new GridViewDataColumn();
        internal GridViewMaskedTextBoxColumn FacImportBasePagada = new GridViewMaskedTextBoxColumn();
        internal GridViewMaskedTextBoxColumn FacImportIvaPagada = new GridViewMaskedTextBoxColumn();
        internal GridViewMaskedTextBoxColumn FacRetencioPagada = new GridViewMaskedTextBoxColumn();
        internal GridViewMaskedTextBoxColumn FacImportPagada = new GridViewMaskedTextBoxColumn();
        internal GridViewDataColumn FacId_TarifaPagada = new GridViewDataColumn();
        internal GridViewDataColumn FacId_FormaPagamentPagada = new GridViewDataColumn();
        internal GridViewDataColumn FacEstatFacturaPagada = new GridViewDataColumn();
        internal RadDataPager radDataPagerFacturesPagades = new RadDataPager();

        // Pestanya rebuts pendents
        internal System.Windows.Controls.TabItem TabRebutsPendents = new System.Windows.Controls.TabItem();
        internal System.Windows.Controls.Grid GridRebutsPendents = new System.Windows.Controls.Grid();
        internal System.Windows.Controls.Button BtnEditarRebutPendent = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock BtEditarTextRebutPendent = new System.Windows.Controls.TextBlock();
        internal System.Windows.Controls.Button BtnExportarRebutPendent = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock BtExportarTextRebutPendent = new System.Windows.Controls.TextBlock();
        internal RadGridView RadGridRebutsPendents = new RadGridView();
        /// <summary>
        /// Bound to, and uniquely named, Id_Rebut; the paid receipts grid uses the same name.
        /// </summary>
        internal GridViewDataColumn Id_RebutPendent = new GridViewDataColumn();
        internal GridViewDataColumn Id_DocumentPendent = new GridViewDataColumn();
        internal GridViewDataColumn CodiRebutPendent = new GridViewDataColumn();
        internal GridViewDateColumn DataGeneratPendent = new GridViewDateColumn();
        internal GridViewDateColumn DataVencimentPendent = new GridViewDateColumn();
        internal GridViewComboBoxColumn EstatRebutPendent = new GridViewComboBoxColumn();
        internal GridViewDateColumn DataPagatPendent = new GridViewDateColumn();
        /// <summary>
        /// Bound to Import, the receipt amount. The ImportPendent row column is shown by
        /// ImportPendentPendent.
        /// </summary>
        internal GridViewMaskedTextBoxColumn ImportPendent = new GridViewMaskedTextBoxColumn();
        /// <summary>
        /// Bound to, and uniquely named, ImportPendent, and captioned idiomas.importe_pendiente.
        /// </summary>
        internal GridViewMaskedTextBoxColumn ImportPendentPendent = new GridViewMaskedTextBoxColumn();
        internal RadDataPager radDataPagerRebutsPendents = new RadDataPager();

        // Pestanya rebuts pagats
        internal System.Windows.Controls.TabItem TabRebutsPagats = new System.Windows.Controls.TabItem();
        internal System.Windows.Controls.Grid GridRebutsPagats = new System.Windows.Controls.Grid();
        internal System.Windows.Controls.Button BtnEditarRebutPagat = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock BtEditarTextRebutPagat = new System.Windows.Controls.TextBlock();
        internal System.Windows.Controls.Button BtnExportarRebutPagat = new System.Windows.Controls.Button();
        internal System.Windows.Controls.TextBlock BtExportarTextRebutPagat = new System.Windows.Controls.TextBlock();
        internal RadGridView RadGridRebutsPagats = new RadGridView();
        internal GridViewDataColumn Id_RebutPagat = new GridViewDataColumn();
        internal GridViewDataColumn Id_DocumentPagat = new GridViewDataColumn();
        internal GridViewDataColumn CodiRebutPagat = new GridViewDataColumn();
        internal GridViewDateColumn DataGeneratPagat = new GridViewDateColumn();
        internal GridViewDateColumn DataVencimentPagat = new GridViewDateColumn();
        internal GridViewComboBoxColumn EstatRebutPagat = new GridViewComboBoxColumn();
        internal GridViewDateColumn DataPagatPagat = new GridViewDateColumn();
        /// <summary>
        /// Bound to Import; the paid receipts grid has no outstanding amount column.
        /// </summary>
        internal GridViewMaskedTextBoxColumn ImportPagat = new GridViewMaskedTextBoxColumn();
        internal RadDataPager radDataPagerRebutsPagat = new RadDataPager();

        // Pestanya mapa
        internal System.Windows.Controls.TabItem Google = new System.Windows.Controls.TabItem();
        /// <summary>
        /// Has Maps as its only child and becomes the content of the Google tab.
        /// </summary>
        internal System.Windows.Controls.Grid GridMaps = new System.Windows.Controls.Grid();
        internal System.Windows.Controls.WebBrowser Maps = new System.Windows.Controls.WebBrowser();

        #endregion

        #region DISSENY

        /// <summary>
        /// Builds the whole screen in code from the controls created in the field initialisers, so
        /// it must run exactly once per instance. A second call would throw when an element already
        /// in a panel is added again, since a WPF element can have only one logical parent. It
        /// would also subscribe every handler a second time.
        /// </summary>
        private void InitializeComponent()
        {
            FrmEntitats = this;

            // Barra de botons
            BtAfegir.Content = BtAfegirText;
            BtEliminar.Content = BtEliminarText;
            System.Windows.Controls.StackPanel textDocument = new System.Windows.Controls.StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal };
            AfegirFills(textDocument, BtDocumentText, BtNumDocument);
            BtDocument.Content = textDocument;
            BtSortir.Content = BtsortirText;
            Titols(BtAfegirText, idiomas.guardar, BtEliminarText, idiomas.eliminar, BtDocumentText, idiomas.documento, BtsortirText, idiomas.salir);

            System.Windows.Controls.StackPanel barraBotons = new System.Windows.Controls.StackPanel { Orientation = System.Windows.Controls.Orientation.Horizontal };
            AfegirFills(barraBotons, BtAfegir, BtEliminar, BtDocument, BtSortir);

            BtAfegir.Click += BtAfegir_Click;
            BtEliminar.Click += BtEliminar_Click;
            BtDocument.Click += BtDocument_Click;
            BtSortir.Click += BtSortir_Click;
            TabEntitats.SelectionChanged += TabEntitats_SelectionChanged;

            // Pestanyes
            DissenyClient();
            DissenyComercial();
            DissenyProveidor();
            DissenyBanc();
            DissenyDireccions();
            DissenyBancs();
            DissenyGrupsColors();
            DissenyPressupostos();
            DissenyComandes();
            DissenyAlbarans();
            DissenyFactures();
            DissenyFacturesPagades();
            DissenyRebutsPendents();
            DissenyRebutsPagats();
            DissenyMaps();

            TabEntitats.Items.Add(DadesClient);
            TabEntitats.Items.Add(DadesComercial);
            TabEntitats.Items.Add(DadesProveidor);
            TabEntitats.Items.Add(DadesBanc);
            TabEntitats.Items.Add(DadesDireccions);
            TabEntitats.Items.Add(DadesBancs);
            TabEntitats.Items.Add(TabGrupsColors);
            TabEntitats.Items.Add(TabPressupostos);
            TabEntitats.Items.Add(TabComandes);
            TabEntitats.Items.Add(TabAlbarans);
            TabEntitats.Items.Add(TabFactures);
            TabEntitats.Items.Add(TabFacturesPagades);
            TabEntitats.Items.Add(TabRebutsPendents);
            TabEntitats.Items.Add(TabRebutsPagats);
            TabEntitats.Items.Add(Google);

            System.Windows.Controls.DockPanel contingut = new System.Windows.Controls.DockPanel();
            System.Windows.Controls.DockPanel.SetDock(barraBotons, System.Windows.Controls.Dock.Top);
            AfegirFills(contingut, barraBotons, TabEntitats);
            busyIndicator.Content = contingut;
            Children.Add(busyIndicator);
            EnllacarCamps();
        }

        /// <summary>
        /// Binds each data field to its column in the row its DataContext gets (the entity, the client,
        /// supplier, sales rep or bank, or the default address: Entitat.Inicialitzar and Entitat.Finalitzar). Read through
        /// the row's indexer, so an empty column shows empty.
        /// </summary>
        private void EnllacarCamps()
        {
            // Every form binding names only a column, so the same name, such as DNI, serves the
            // client, supplier, agent and bank tabs. The DataContext each control inherits decides
            // which row it reads. Payment days, the holiday-month combos, the commission combo and
            // the photos get no binding here.
            Enllacar(TxtDNIClient, System.Windows.Controls.TextBox.TextProperty, "DNI");
            Enllacar(TxtNomFiscalClient, System.Windows.Controls.TextBox.TextProperty, "NomFiscal");
            Enllacar(TxtNomComercialClient, System.Windows.Controls.TextBox.TextProperty, "NomComercial");
            Enllacar(TxtWWWClient, System.Windows.Controls.TextBox.TextProperty, "WWW");
            Enllacar(TxtObservacionsClient, System.Windows.Controls.TextBox.TextProperty, "Observacions");
            // Supplier identity boxes use the same column names as the client's: DNI, NomFiscal,
            // NomComercial, WWW and Observacions.
            Enllacar(TxtDNIProveidor, System.Windows.Controls.TextBox.TextProperty, "DNI");
            Enllacar(TxtNomFiscalProveidor, System.Windows.Controls.TextBox.TextProperty, "NomFiscal");
            Enllacar(TxtNomComercialProveidor, System.Windows.Controls.TextBox.TextProperty, "NomComercial");
            Enllacar(TxtWWWProveidor, System.Windows.Controls.TextBox.TextProperty, "WWW");
            Enllacar(TxtObservacionsProveidor, System.Windows.Controls.TextBox.TextProperty, "Observacions");
            Enllacar(TxtDNIComercial, System.Windows.Controls.TextBox.TextProperty, "DNI");
            // The agent's only name box shows NomFiscal.
            Enllacar(TxtNom, System.Windows.Controls.TextBox.TextProperty, "NomFiscal");
            Enllacar(TxtWWWComercial, System.Windows.Controls.TextBox.TextProperty, "WWW");
            // The agent's start date binds DataAlta, like the client and supplier date pickers.
            Enllacar(TxtDataAltaComercial, System.Windows.Controls.DatePicker.SelectedDateProperty, "DataAlta");
            Enllacar(TxtDNIBanc, System.Windows.Controls.TextBox.TextProperty, "DNI");
            Enllacar(TxtNomBanc, System.Windows.Controls.TextBox.TextProperty, "NomFiscal");
            Enllacar(TxtNomComercialBanc, System.Windows.Controls.TextBox.TextProperty, "NomComercial");
            // The three id boxes, for Id_Client, Id_Proveidor and Id_Comercial, are the only calls
            // that pass true. Enllacar then uses OneWay, so a value typed into them stays in the
            // TextBox and never reaches the row.
            Enllacar(TxtNumClient, System.Windows.Controls.TextBox.TextProperty, "Id_Client", true);
            Enllacar(TxtCodiClient, System.Windows.Controls.TextBox.TextProperty, "CodiClient");
            Enllacar(TxtDataClient, System.Windows.Controls.DatePicker.SelectedDateProperty, "DataAlta");
            // The client discounts bind RadMaskedTextBox.ValueProperty, so the row column receives
            // the masked box's Value, not its displayed text.
            Enllacar(TxtDescompte1Client, RadMaskedTextBox.ValueProperty, "DescompteComercial1");
            Enllacar(TxtDescompte2Client, RadMaskedTextBox.ValueProperty, "DescompteComercial2");
            Enllacar(TxtDescompte3Client, RadMaskedTextBox.ValueProperty, "DescompteComercial3");
            Enllacar(TxtDescomptePPClient, RadMaskedTextBox.ValueProperty, "DescomptePP");
            Enllacar(TxtRetencio2Client, RadMaskedTextBox.ValueProperty, "Retencio2");
            Enllacar(TxtTexteDocumentsClient, System.Windows.Controls.TextBox.TextProperty, "TexteDocuments");
            // The blocked flag is a two-way IsChecked binding. Its date and reason are the
            // separate columns DataBloqueig and MotiuBloqueig.
            Enllacar(ChkBloquejatClient, System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, "Bloquejat");
            Enllacar(TxtDataBloqueigClient, System.Windows.Controls.DatePicker.SelectedDateProperty, "DataBloqueig");
            Enllacar(TxtMotiuBloqueigClient, System.Windows.Controls.TextBox.TextProperty, "MotiuBloqueig");
            // These four client boxes are plain TextBoxes bound two-way. A TextBox writes Text
            // back when it loses focus, WPF's default for that property, not on every key.
            Enllacar(TxtComptabilitatClient, System.Windows.Controls.TextBox.TextProperty, "Comptabilitat");
            Enllacar(TxtRetencioClient, System.Windows.Controls.TextBox.TextProperty, "Retencio");
            Enllacar(TxtAnticipoClient, System.Windows.Controls.TextBox.TextProperty, "Anticipo");
            Enllacar(TxtRiscClient, System.Windows.Controls.TextBox.TextProperty, "Risc");
            Enllacar(TxtNumProveidor, System.Windows.Controls.TextBox.TextProperty, "Id_Proveidor", true);
            Enllacar(TxtDataProveidor, System.Windows.Controls.DatePicker.SelectedDateProperty, "DataAlta");
            Enllacar(TxtComptabilitatProveidor, System.Windows.Controls.TextBox.TextProperty, "Comptabilitat");
            // Supplier discounts use Descompte1 to Descompte3; DescomptePP is the one discount
            // name shared with the client tab.
            Enllacar(TxtDescompte1Proveidor, RadMaskedTextBox.ValueProperty, "Descompte1");
            Enllacar(TxtDescompte2Proveidor, RadMaskedTextBox.ValueProperty, "Descompte2");
            Enllacar(TxtDescompte3Proveidor, RadMaskedTextBox.ValueProperty, "Descompte3");
            Enllacar(TxtDescomptePPProveidor, RadMaskedTextBox.ValueProperty, "DescomptePP");
            // The supplier code box binds CodiProveidor and the client-number box binds
            // NumeroClient. Both are editable, unlike TxtNumProveidor.
            Enllacar(TxtNumeroProveidor, System.Windows.Controls.TextBox.TextProperty, "CodiProveidor");
            Enllacar(TxtNumeroClient, System.Windows.Controls.TextBox.TextProperty, "NumeroClient");
            // Recarrec goes through the masked box's Value, like the discounts.
            Enllacar(TxtRecarrec, RadMaskedTextBox.ValueProperty, "Recarrec");
            Enllacar(TxtNumComercial, System.Windows.Controls.TextBox.TextProperty, "Id_Comercial", true);
            // The bank tab binds just four columns: DNI, NomFiscal, NomComercial and Codi.
            Enllacar(TxtCodiBanc, System.Windows.Controls.TextBox.TextProperty, "Codi");
            // The client, supplier and agent address boxes all bind the same eight names the
            // address grid shows: Domicili, CP, Poblacio, Provincia, Email, Telefono1, Mobil and
            // Fax.
            Enllacar(TxtDireccioClient, System.Windows.Controls.TextBox.TextProperty, "Domicili");
            Enllacar(TxtCPClient, System.Windows.Controls.TextBox.TextProperty, "CP");
            Enllacar(TxtPoblacioClient, System.Windows.Controls.TextBox.TextProperty, "Poblacio");
            Enllacar(TxtProvinciaClient, System.Windows.Controls.TextBox.TextProperty, "Provincia");
            Enllacar(TxtMailClient, System.Windows.Controls.TextBox.TextProperty, "Email");
            Enllacar(TxtTelefonClient, System.Windows.Controls.TextBox.TextProperty, "Telefono1");
            Enllacar(TxtMobilClient, System.Windows.Controls.TextBox.TextProperty, "Mobil");
            Enllacar(TxtFaxClient, System.Windows.Controls.TextBox.TextProperty, "Fax");
            Enllacar(TxtDireccioProveidor, System.Windows.Controls.TextBox.TextProperty, "Domicili");
            Enllacar(TxtCPProveidor, System.Windows.Controls.TextBox.TextProperty, "CP");
            Enllacar(TxtPoblacioProveidor, System.Windows.Controls.TextBox.TextProperty, "Poblacio");
            Enllacar(TxtProvinciaProveidor, System.Windows.Controls.TextBox.TextProperty, "Provincia");
            Enllacar(TxtMailProveidor, System.Windows.Controls.TextBox.TextProperty, "Email");
            Enllacar(TxtTelefonProveidor, System.Windows.Controls.TextBox.TextProperty, "Telefono1");
            Enllacar(TxtMobilProveidor, System.Windows.Controls.TextBox.TextProperty, "Mobil");
            Enllacar(TxtFaxProveidor, System.Windows.Controls.TextBox.TextProperty, "Fax");
            Enllacar(TxtDireccioComercial, System.Windows.Controls.TextBox.TextProperty, "Domicili");
            Enllacar(TxtCPComercial, System.Windows.Controls.TextBox.TextProperty, "CP");
            Enllacar(TxtPoblacioComercial, System.Windows.Controls.TextBox.TextProperty, "Poblacio");
            Enllacar(TxtProvinciaComercial, System.Windows.Controls.TextBox.TextProperty, "Provincia");
            Enllacar(TxtMailComercial, System.Windows.Controls.TextBox.TextProperty, "Email");
            Enllacar(TxtTelefonComercial, System.Windows.Controls.TextBox.TextProperty, "Telefono1");
            Enllacar(TxtMobilComercial, System.Windows.Controls.TextBox.TextProperty, "Mobil");
            Enllacar(TxtFaxComercial, System.Windows.Controls.TextBox.TextProperty, "Fax");
        }

        /// <summary>
        /// Binds one property to the indexer path "[columna]", so the source must have a string
        /// indexer, as a DataRowView does. The mode is set explicitly because default modes differ
        /// between properties. No Source is given, so the binding resolves against the control's
        /// inherited DataContext and shows nothing while that is null. Example:
        /// Enllacar(TxtNumClient, TextProperty, "Id_Client", true) builds path "[Id_Client]" with
        /// OneWay.
        /// </summary>
        private static void Enllacar(DependencyObject control, DependencyProperty propietat, string columna, bool nomesLectura = false)
        {
            // SetBinding replaces an earlier binding on the same property, so two Enllacar calls
            // for one control and property keep only the last column.
            System.Windows.Data.BindingOperations.SetBinding(control, propietat, new System.Windows.Data.Binding("[" + columna + "]")
            {
                Mode = nomesLectura ? System.Windows.Data.BindingMode.OneWay : System.Windows.Data.BindingMode.TwoWay
            });
        }

        /// <summary>
        /// AfegirFills lays the tab out a row per label and field; each section's Rectangle starts
        /// the row its header Label and Line share. The tab scrolls when it is taller than the pane.
        /// </summary>
        private void DissenyClient()
        {
            // What each searching control binds and browses (the tables the gestors fill in Entitat.Finalitzar).
            ConfigurarCerca(searchingControlTarifaClient, "Id_Tarifa", "Tarifes", "Id_Tarifa", "Nom");
            // The payment-method lookup shows NomFormaPagament, not Nom like most of the others.
            ConfigurarCerca(searchingControlPagamentClient, "Id_FormaPagament", "FormesPagaments", "Id_FormaPagament", "NomFormaPagament");
            // Both agent lookups browse ComercialsVista by Id_Comercial and show NomFiscal. Only
            // the first argument differs, so one table serves both row columns.
            ConfigurarCerca(searchingControlComercial1Client, "Id_Comercial1", "ComercialsVista", "Id_Comercial", "NomFiscal");
            ConfigurarCerca(searchingControlComercial2Client, "Id_Comercial2", "ComercialsVista", "Id_Comercial", "NomFiscal");
            ConfigurarCerca(searchingControlIvaClient, "Id_TipusIva", "TipusIva", "Id_TipusIva", "Nom");
            ConfigurarCerca(searchingControlPublicitatClient, "Id_Publicitat", "Publicitat", "Id_Publicitat", "Nom");
            ConfigurarCerca(searchingControlTipusClient, "Id_TipusClient", "TipusClients", "Id_TipusClient", "Nom");
            // Here the row column, Id_Llenguatge, and the lookup id, Id_Idioma, have different
            // names, which is why ConfigurarCerca takes them as separate arguments.
            ConfigurarCerca(searchingControlIdiomaClient, "Id_Llenguatge", "Idiomes", "Id_Idioma", "Nom");
            // The button's content is the TextBlock field rather than a string, so the caption can
            // be changed through BtCanviarFoto.
            BtFoto.Content = BtCanviarFoto;
            // Pairs are read two at a time. The tab gets a Header, BtCanviarFoto gets Text, and
            // the Labels and BtEliminarFoto get Content. The four "%" literals caption the suffix
            // labels. Leaving out one caption shifts every later pair: a control ends up as
            // another's caption, and an odd total throws.
            Titols(DadesClient, idiomas.cliente, LbDadesClient, idiomas.datos_cliente, LbNumClient, idiomas.num_cliente,
                LbCodiClient, idiomas.codigo_cliente, LbDNI, idiomas.dni, LbDataAlta, idiomas.fecha_alta, LbNomFiscal, idiomas.nombre_fiscal,
                LbNomComercial, idiomas.nombre_comercial, LbDireccio, idiomas.direccion, LbCP, idiomas.codigo_postal,
                LbPoblacio, idiomas.poblacion, LbProvincia, idiomas.provincia, LbMail, idiomas.email, LbTelefon, idiomas.telefono,
                LbMobil, idiomas.movil, LbFax, idiomas.fax, LbWWW, idiomas.web, BtCanviarFoto, idiomas.cambiar_foto, BtEliminarFoto, idiomas.eliminar_imagen,
                LbCompta, idiomas.datos_contables, LbDiaPago1, idiomas.dia_pago_1, LbDiaPago2, idiomas.dia_pago_2, LbDiaPago3, idiomas.dia_pago_3,
                LbMesNoPago, idiomas.vacaciones, LbComptabilitat, idiomas.c_contabilidad, LbRetencio, idiomas.c_retencion,
                LbAnticipo, idiomas.c_anticipo, LbRisc, idiomas.riesgo, LbDades2Client, idiomas.datos_adicionales,
                LbTarifa, idiomas.tarifa, LbPagament, idiomas.forma_de_pago, LbComercial, idiomas.comercial_1, LbComercial2, idiomas.comercial_2,
                LbDescompte1, idiomas.descuento_1, LbDescompte_1, "%", LbDescompte2, idiomas.descuento_2, LbDescompte_2, "%",
                LbDescompte3, idiomas.descuento_3, LbDescompte_3, "%", LbDescomptePP, idiomas.descuento_pp, LbDescompte_PP, "%",
                LbIva, idiomas.tipo_impuestos, LbRetencio2, idiomas.retencion, LbRetencio_2, "%", LbObvervacions, idiomas.observaciones,
                LbTexteDocuments, idiomas.texto_documentos, LbPublicitat, idiomas.origen_publicitario, LbTipusClient, idiomas.tipo_cliente,
                LbIdioma, idiomas.idioma, LbBloquejat, idiomas.bloqueado, LbDataBloqueig, idiomas.fecha_bloqueo, LbMotiuBloqueig, idiomas.motivo_bloqueo);
            // Each control may appear only once in this list and in no other panel. A repeat
            // throws because the element already has a parent.
            AfegirFills(GridDadesClient,
                DadesEntitatClient, LbDadesClient, LineClient,
                LbNumClient, TxtNumClient, LbCodiClient, TxtCodiClient, LbDNI, TxtDNIClient,
                LbDataAlta, TxtDataClient, LbNomFiscal, TxtNomFiscalClient, LbNomComercial, TxtNomComercialClient,
                LbDireccio, TxtDireccioClient, LbCP, TxtCPClient, LbPoblacio, TxtPoblacioClient,
                LbProvincia, TxtProvinciaClient, LbMail, TxtMailClient, LbTelefon, TxtTelefonClient,
                LbMobil, TxtMobilClient, LbFax, TxtFaxClient, LbWWW, TxtWWWClient,
                ImatgeClient, BtFoto, BtEliminarFoto,
                DadesComptabilitatClient, LbCompta, LineCompta,
                LbDiaPago1, TxtDiaPago1Client, LbDiaPago2, TxtDiaPago2Client, LbDiaPago3, TxtDiaPago3Client,
                LbMesNoPago, CmbMesNoPagoClient, LbComptabilitat, TxtComptabilitatClient,
                LbRetencio, TxtRetencioClient, LbAnticipo, TxtAnticipoClient, LbRisc, TxtRiscClient,
                DadesAdicionals, LbDades2Client, Line2Client,
                LbTarifa, searchingControlTarifaClient, LbPagament, searchingControlPagamentClient,
                LbComercial, searchingControlComercial1Client, LbComercial2, searchingControlComercial2Client,
                LbDescompte1, TxtDescompte1Client, LbDescompte_1, LbDescompte2, TxtDescompte2Client, LbDescompte_2,
                LbDescompte3, TxtDescompte3Client, LbDescompte_3, LbDescomptePP, TxtDescomptePPClient, LbDescompte_PP,
                LbIva, searchingControlIvaClient, LbRetencio2, TxtRetencio2Client, LbRetencio_2,
                LbObvervacions, TxtObservacionsClient, LbTexteDocuments, TxtTexteDocumentsClient,
                LbPublicitat, searchingControlPublicitatClient, LbTipusClient, searchingControlTipusClient,
                LbIdioma, searchingControlIdiomaClient, LbBloquejat, ChkBloquejatClient,
                LbDataBloqueig, TxtDataBloqueigClient, LbMotiuBloqueig, TxtMotiuBloqueigClient);
            // The grid becomes the tab's content only after it is filled, so the tab never shows a
            // half-built grid.
            DadesClient.Content = new System.Windows.Controls.ScrollViewer { VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto, Content = GridDadesClient };

            // TxtNIF_KeyDown is shared by the client, agent, supplier and bank tabs, so any change
            // to it affects all four.
            TxtDNIClient.KeyDown += TxtNIF_KeyDown;
            // Each date field has its own handler: TxtDataClient here, TxtDataBloqueigClient
            // further down, and one each on the agent and supplier tabs.
            TxtDataClient.SelectionChanged += TxtDataClient_SelectionChanged;
            // TxtNumeric_KeyDown is shared by every numeric text box on all entity tabs. That
            // includes the postcode, phone, mobile, fax, account, retention, advance and risk
            // fields.
            TxtCPClient.KeyDown += TxtNumeric_KeyDown;
            TxtTelefonClient.KeyDown += TxtNumeric_KeyDown;
            TxtMobilClient.KeyDown += TxtNumeric_KeyDown;
            TxtFaxClient.KeyDown += TxtNumeric_KeyDown;
            // BtFoto_Click and BtEliminarFoto_Click are also wired to the agent, supplier and bank
            // photo buttons. The handlers receive the clicked button as sender, and that is their
            // only way to tell which entity is meant.
            BtFoto.Click += BtFoto_Click;
            BtEliminarFoto.Click += BtEliminarFoto_Click;
            // Each payment-day control has its own handler. Unlike the text boxes, these do not
            // share one.
            TxtDiaPago1Client.ValueChanged += TxtDiaPago1Client_ValueChanged;
            TxtDiaPago2Client.ValueChanged += TxtDiaPago2Client_ValueChanged;
            TxtDiaPago3Client.ValueChanged += TxtDiaPago3Client_ValueChanged;
            // TxtRetencioClient is a plain TextBox under the numeric key filter.
            // TxtRetencio2Client is a masked box with no key handler subscribed here.
            TxtComptabilitatClient.KeyDown += TxtNumeric_KeyDown;
            TxtRetencioClient.KeyDown += TxtNumeric_KeyDown;
            TxtAnticipoClient.KeyDown += TxtNumeric_KeyDown;
            TxtRiscClient.KeyDown += TxtNumeric_KeyDown;
            // Click fires on user interaction only. Setting IsChecked from code does not raise it.
            ChkBloquejatClient.Click += ChkBloquejatClient_Click;
            // The block date is bound two-way to DataBloqueig, and this handler is subscribed on
            // top of that binding.
            TxtDataBloqueigClient.SelectionChanged += TxtDataBloqueigClient_SelectionChanged;
        }

        /// <summary>
        /// Same layout pattern as the client tab: it carries only the master data section plus the
        /// agent type and commission table. There are no accounting or extra-data blocks.
        /// </summary>
        private void DissenyComercial()
        {
            // The agent tab has a single lookup: IdBindingName Id_TipusComercial, table
            // TipusComercials, description Nom.
            ConfigurarCerca(searchingControlTipusComercial, "Id_TipusComercial", "TipusComercials", "Id_TipusComercial", "Nom");
            // Like BtFoto, the agent photo button shows a TextBlock field, so Titols sets the
            // caption as Text.
            BtFotoComercial.Content = BtCanviarFotoComercial;
            // The agent tab's pairs, in the order the controls appear. LbNom takes idiomas.Nombre
            // even though its box shows NomFiscal.
            Titols(DadesComercial, idiomas.comercial, LbDadesComercial, idiomas.datos_comercial, LbNumComercial, idiomas.num_comercial,
                LbDataAltaComercial, idiomas.fecha_alta, LbDNIComercial, idiomas.dni, LbNom, idiomas.Nombre, LbDireccioComercial, idiomas.direccion,
                LbCPComercial, idiomas.codigo_postal, LbPoblacioComercial, idiomas.poblacion, LbProvinciaComercial, idiomas.provincia,
                LbMailComercial, idiomas.email, LbTelefonComercial, idiomas.telefono, LbMobilComercial, idiomas.movil, LbFaxComercial, idiomas.fax,
                LbWWWComercial, idiomas.web, BtCanviarFotoComercial, idiomas.cambiar_foto, BtEliminarFotoComercial, idiomas.eliminar_imagen,
                LbTipusComercial, idiomas.tipo_comercial, LbTaulaComissions, idiomas.tabla_comisiones);
            // Trace: the Rectangle opens row 0 across the width, fourteen label-field rows follow,
            // then the photo row puts ImatgeComercial in column 1 and its buttons in 2 and 3.
            // columna reaches 4, so columns 0 to 4 are made, with column 1 as Star.
            AfegirFills(GridDadesComercial,
                DadesEntitatComercial, LbDadesComercial, LineComercial,
                LbNumComercial, TxtNumComercial, LbDataAltaComercial, TxtDataAltaComercial,
                LbDNIComercial, TxtDNIComercial, LbNom, TxtNom,
                LbDireccioComercial, TxtDireccioComercial, LbCPComercial, TxtCPComercial,
                LbPoblacioComercial, TxtPoblacioComercial, LbProvinciaComercial, TxtProvinciaComercial,
                LbMailComercial, TxtMailComercial, LbTelefonComercial, TxtTelefonComercial,
                LbMobilComercial, TxtMobilComercial, LbFaxComercial, TxtFaxComercial,
                LbWWWComercial, TxtWWWComercial,
                ImatgeComercial, BtFotoComercial, BtEliminarFotoComercial,
                LbTipusComercial, searchingControlTipusComercial, LbTaulaComissions, CmbTaulaComissions);
            // A ScrollViewer's horizontal bar defaults to Disabled, so the grid is measured at the
            // tab's width and its Star fields' column shrinks and grows with it. Only the vertical
            // direction scrolls.
            DadesComercial.Content = new System.Windows.Controls.ScrollViewer { VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto, Content = GridDadesComercial };

            // Here the date handler is wired before the key handlers. The order of subscription
            // across different controls has no effect.
            TxtDataAltaComercial.SelectionChanged += TxtDataAltaComercial_SelectionChanged;
            TxtDNIComercial.KeyDown += TxtNIF_KeyDown;
            TxtCPComercial.KeyDown += TxtNumeric_KeyDown;
            TxtTelefonComercial.KeyDown += TxtNumeric_KeyDown;
            TxtMobilComercial.KeyDown += TxtNumeric_KeyDown;
            TxtFaxComercial.KeyDown += TxtNumeric_KeyDown;
            // Reuses the client tab's photo handlers; see DissenyClient.
            BtFotoComercial.Click += BtFoto_Click;
            BtEliminarFotoComercial.Click += BtEliminarFoto_Click;
        }

        /// <summary>
        /// Mirrors the client tab. The supplier tab has TxtRecarrec instead of the client's
        /// retention, advance and risk fields, and has no blocking fields.
        /// </summary>
        private void DissenyProveidor()
        {
            // Supplier lookups match the client's for rate, payment method and tax type, with the
            // same row columns and tables.
            ConfigurarCerca(searchingControlTarifaProveidor, "Id_Tarifa", "Tarifes", "Id_Tarifa", "Nom");
            ConfigurarCerca(searchingControlPagamentProveidor, "Id_FormaPagament", "FormesPagaments", "Id_FormaPagament", "NomFormaPagament");
            ConfigurarCerca(searchingControlIvaProveidor, "Id_TipusIva", "TipusIva", "Id_TipusIva", "Nom");
            // Caption goes through the BtCanviarFotoProveidor TextBlock, as on the client tab.
            BtFotoProveidor.Content = BtCanviarFotoProveidor;
            // LbDNIProveidor is captioned idiomas.nif, where the client and agent use idiomas.dni.
            // LbRecarrec takes idiomas.recargo_al_coste.
            Titols(DadesProveidor, idiomas.proveedor, LbDadesProveidor, idiomas.datos_proveedor, LbNumProveidor, idiomas.numero_proveedor,
                LbDataAltaProveidor, idiomas.fecha_alta, LbDNIProveidor, idiomas.nif, LbNumeroProveidor, idiomas.codigo_proveedor,
                LbNumeroClient, idiomas.numero_cliente, LbNomFiscalProveidor, idiomas.nombre_fiscal, LbNomComercialProveidor, idiomas.nombre_comercial,
                LbDireccioProveidor, idiomas.direccion, LbCPProveidor, idiomas.codigo_postal, LbPoblacioProveidor, idiomas.poblacion,
                LbProvinciaProveidor, idiomas.provincia, LbMailProveidor, idiomas.email, LbTelefonProveidor, idiomas.telefono,
                LbMobilProveidor, idiomas.movil, LbFaxProveidor, idiomas.fax, LbWWWProveidor, idiomas.web,
                BtCanviarFotoProveidor, idiomas.cambiar_foto, BtEliminarFotoProveidor, idiomas.eliminar_imagen, LbComptaProveidor, idiomas.datos_contables,
                LbDiaPago1Proveidor, idiomas.dia_pago_1, LbDiaPago2Proveidor, idiomas.dia_pago_2, LbDiaPago3Proveidor, idiomas.dia_pago_3,
                LbMesNoPagoProveidor, idiomas.vacaciones, LbComptabilitatProveidor, idiomas.c_contabilidad, LbDades2Proveidor, idiomas.datos_adicionales,
                LbTarifaProveidor, idiomas.tarifa, LbPagamentProveidor, idiomas.forma_de_pago,
                LbDescompte1Proveidor, idiomas.descuento_1, LbDescompte_1Proveidor, "%", LbDescompte2Proveidor, idiomas.descuento_2, LbDescompte_2Proveidor, "%",
                LbDescompte3Proveidor, idiomas.descuento_3, LbDescompte_3Proveidor, "%", LbDescomptePPProveidor, idiomas.descuento_pp, LbDescompte_PPProveidor, "%",
                LbIvaProveidor, idiomas.tipo_impuestos, LbRecarrec, idiomas.recargo_al_coste, LbObvervacionsProveidor, idiomas.observaciones);
            // Same row rules as the client tab. The four discount rows each carry a "%" label in
            // column 2, TxtRecarrec fills a two-cell row, and the photo buttons fix the column
            // count at five.
            AfegirFills(GridDadesProveidor,
                DadesEntitatProveidor, LbDadesProveidor, LineProveidor,
                LbNumProveidor, TxtNumProveidor, LbDataAltaProveidor, TxtDataProveidor,
                LbDNIProveidor, TxtDNIProveidor, LbNumeroProveidor, TxtNumeroProveidor,
                LbNumeroClient, TxtNumeroClient, LbNomFiscalProveidor, TxtNomFiscalProveidor,
                LbNomComercialProveidor, TxtNomComercialProveidor, LbDireccioProveidor, TxtDireccioProveidor,
                LbCPProveidor, TxtCPProveidor, LbPoblacioProveidor, TxtPoblacioProveidor,
                LbProvinciaProveidor, TxtProvinciaProveidor, LbMailProveidor, TxtMailProveidor,
                LbTelefonProveidor, TxtTelefonProveidor, LbMobilProveidor, TxtMobilProveidor,
                LbFaxProveidor, TxtFaxProveidor, LbWWWProveidor, TxtWWWProveidor,
                ImatgeProveidor, BtFotoProveidor, BtEliminarFotoProveidor,
                DadesComptabilitatProveidor, LbComptaProveidor, LineComptaProveidor,
                LbDiaPago1Proveidor, TxtDiaPago1Proveidor, LbDiaPago2Proveidor, TxtDiaPago2Proveidor,
                LbDiaPago3Proveidor, TxtDiaPago3Proveidor, LbMesNoPagoProveidor, CmbMesNoPagoProveidor,
                LbComptabilitatProveidor, TxtComptabilitatProveidor,
                DadesAdicionalsProveidor, LbDades2Proveidor, Line2Proveidor,
                LbTarifaProveidor, searchingControlTarifaProveidor, LbPagamentProveidor, searchingControlPagamentProveidor,
                LbDescompte1Proveidor, TxtDescompte1Proveidor, LbDescompte_1Proveidor,
                LbDescompte2Proveidor, TxtDescompte2Proveidor, LbDescompte_2Proveidor,
                LbDescompte3Proveidor, TxtDescompte3Proveidor, LbDescompte_3Proveidor,
                LbDescomptePPProveidor, TxtDescomptePPProveidor, LbDescompte_PPProveidor,
                LbIvaProveidor, searchingControlIvaProveidor, LbRecarrec, TxtRecarrec,
                LbObvervacionsProveidor, TxtObservacionsProveidor);
            // Wrapped like the other data tabs; see the agent tab on horizontal sizing.
            DadesProveidor.Content = new System.Windows.Controls.ScrollViewer { VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto, Content = GridDadesProveidor };

            // The supplier start date has its own SelectionChanged handler, separate from the
            // client's and the agent's.
            TxtDataProveidor.SelectionChanged += TxtDataProveidor_SelectionChanged;
            TxtDNIProveidor.KeyDown += TxtNIF_KeyDown;
            TxtCPProveidor.KeyDown += TxtNumeric_KeyDown;
            TxtTelefonProveidor.KeyDown += TxtNumeric_KeyDown;
            TxtMobilProveidor.KeyDown += TxtNumeric_KeyDown;
            TxtFaxProveidor.KeyDown += TxtNumeric_KeyDown;
            // Reuses the client tab's photo handlers; see DissenyClient.
            BtFotoProveidor.Click += BtFoto_Click;
            BtEliminarFotoProveidor.Click += BtEliminarFoto_Click;
            // The supplier payment days have their own handlers, separate from the client ones.
            TxtDiaPago1Proveidor.ValueChanged += TxtDiaPago1Proveidor_ValueChanged;
            TxtDiaPago2Proveidor.ValueChanged += TxtDiaPago2Proveidor_ValueChanged;
            TxtDiaPago3Proveidor.ValueChanged += TxtDiaPago3Proveidor_ValueChanged;
            // The accounting box is the supplier's last numeric filter. TxtNumeroProveidor and
            // TxtNumeroClient get no key handler here.
            TxtComptabilitatProveidor.KeyDown += TxtNumeric_KeyDown;
        }

        /// <summary>
        /// Minimal tab: identity fields and photo only.
        /// </summary>
        private void DissenyBanc()
        {
            BtFotoBanc.Content = BtCanviarFotoBanc;
            // Four label captions, then the two photo button captions; LbDNIBanc takes
            // idiomas.nif_banco.
            Titols(DadesBanc, idiomas.banco, LbDadesBanc, idiomas.datos_banco, LbDNIBanc, idiomas.nif_banco, LbCodiBanc, idiomas.codigo_banco,
                LbNomBanc, idiomas.nombre_fiscal, LbNomComercialBanc, idiomas.nombre_comercial, BtCanviarFotoBanc, idiomas.cambiar_foto, BtEliminarFotoBanc, idiomas.eliminar_imagen);
            // Trace: the Rectangle row with its header and line, four label-field rows, then the
            // photo row in columns 1 to 3. That gives columns 0 to 4, with column 1 as Star.
            AfegirFills(GridDadesBanc,
                DadesEntitatBanc, LbDadesBanc, LineBanc,
                LbDNIBanc, TxtDNIBanc, LbCodiBanc, TxtCodiBanc,
                LbNomBanc, TxtNomBanc, LbNomComercialBanc, TxtNomComercialBanc,
                ImatgeBanc, BtFotoBanc, BtEliminarFotoBanc);
            // Wrapped in a ScrollViewer like the other data tabs, even with this few rows.
            DadesBanc.Content = new System.Windows.Controls.ScrollViewer { VerticalScrollBarVisibility = System.Windows.Controls.ScrollBarVisibility.Auto, Content = GridDadesBanc };

            TxtDNIBanc.KeyDown += TxtNIF_KeyDown;
            // The bank code goes through the same numeric key filter as the phone fields.
            TxtCodiBanc.KeyDown += TxtNumeric_KeyDown;
            // The bank photo buttons go to the same shared photo handlers as the other three data
            // tabs.
            BtFotoBanc.Click += BtFoto_Click;
            BtEliminarFotoBanc.Click += BtEliminarFoto_Click;
        }

        /// <summary>
        /// Column order in AfegirColumnes is the display order of the grid's columns. Paging is
        /// done by a RadDataPager added as a sibling in the same panel; nothing here binds it to
        /// the grid.
        /// </summary>
        private void DissenyDireccions()
        {
            // Each list button shows a TextBlock field that Titols fills, so the caption is
            // changed through that block's Text.
            BtnAfegirAdreca.Content = BtAfegirAdrecaText;
            BtnModificarAdreca.Content = BtnModificarAdrecaText;
            BtnEliminarAdreca.Content = BtEliminarAdrecaText;
            // One call mixes a TabItem, three TextBlocks and twelve grid columns. Titols picks the
            // branch from each control's type, so the pairs can come in any order.
            Titols(DadesDireccions, idiomas.direcciones, BtAfegirAdrecaText, idiomas.anadir, BtnModificarAdrecaText, idiomas.modificar, BtEliminarAdrecaText, idiomas.eliminar,
                Id_EntitatDireccio, idiomas.id_entitatdireccio, ColId_Entitat, idiomas.id_entitat, PerDefecte, idiomas.por_defecto, Domicili, idiomas.direccion,
                CP, idiomas.cp, Poblacio, idiomas.poblacion, Provincia, idiomas.provincia, Email, idiomas.email, Telefono1, idiomas.telefono_1,
                Telefono2, idiomas.telefono_2, Mobil, idiomas.movil, Fax, idiomas.fax);
            // Twelve columns in display order: the two ids and the default flag, then the address
            // and contact columns.
            AfegirColumnes(RadGridDireccions,
                Id_EntitatDireccio, ColId_Entitat, PerDefecte, Domicili, CP, Poblacio, Provincia,
                Email, Telefono1, Telefono2, Mobil, Fax);
            // Each column shows the address column of its own name (ColId_Entitat: Id_Entitat).
            EnllacarColumnes(new GridViewBoundColumnBase[] { Id_EntitatDireccio, ColId_Entitat, PerDefecte, Domicili, CP, Poblacio, Provincia, Email, Telefono1, Telefono2, Mobil, Fax },
                "Id_EntitatDireccio", "Id_Entitat", "PerDefecte", "Domicili", "CP", "Poblacio", "Provincia", "Email", "Telefono1", "Telefono2", "Mobil", "Fax");
            // The buttons take the first row, the grid the rest of the height, the pager the last row.
            AfegirFills(GridDirecciones, BtnAfegirAdreca, BtnModificarAdreca, BtnEliminarAdreca, RadGridDireccions, radDataPager1);
            // The list grid goes in without a ScrollViewer. The Star row gives the RadGridView a
            // bounded height, so it scrolls its own rows; inside a vertical ScrollViewer it would
            // be measured with unlimited height.
            DadesDireccions.Content = GridDirecciones;

            // The address buttons have their own handlers, separate from the main bar's
            // BtAfegir_Click and BtEliminar_Click.
            BtnAfegirAdreca.Click += BtnAfegirAdreca_Click;
            BtnModificarAdreca.Click += BtnModificarAdreca_Click;
            BtnEliminarAdreca.Click += BtnEliminarAdreca_Click;
            // A double-click on the grid has its own handler alongside the modify button.
            RadGridDireccions.MouseDoubleClick += RadGridDireccions_MouseDoubleClick;
        }

        /// <summary>
        /// Bank accounts of the entity. This is separate from the DadesBanc tab, which edits a bank
        /// entity itself.
        /// </summary>
        private void DissenyBancs()
        {
            BtnAfegirBanc.Content = BtAfegirBancText;
            BtnModificarBanc.Content = BtModificarBancText;
            BtnEliminarBanc.Content = BtEliminarBancText;
            // Fills one tab header, three button captions and sixteen column headers; BancCodi is
            // captioned idiomas.codigo_banco.
            Titols(DadesBancs, idiomas.datos_bancarios, BtAfegirBancText, idiomas.anadir, BtModificarBancText, idiomas.modificar, BtEliminarBancText, idiomas.eliminar,
                Id_BancEntitat, idiomas.id_bancentitat, Id_Banc, idiomas.id_banc, BancPerDefecte, idiomas.por_defecto, BancNomFiscal, idiomas.nombre_fiscal,
                BancNomComercial, idiomas.nombre_comercial, BancCodi, idiomas.codigo_banco, Oficina, idiomas.oficina, DC, idiomas.dc,
                NumeroCompte, idiomas.numero_cuenta, IBAN, idiomas.IBAN, BancDomicili, idiomas.direccion, BancPoblacio, idiomas.poblacion,
                BancCP, idiomas.cp, BancProvincia, idiomas.provincia, BancTelefon, idiomas.telefono, BancFax, idiomas.fax);
            // Display order of the account columns. The code, office, control digit, account
            // number and IBAN columns are kept side by side.
            AfegirColumnes(RadGridBancs,
                Id_BancEntitat, Id_Banc, BancPerDefecte, BancNomFiscal, BancNomComercial, BancCodi,
                Oficina, DC, NumeroCompte, IBAN, BancDomicili, BancPoblacio, BancCP, BancProvincia,
                BancTelefon, BancFax);
            // Positions pair the columns with row names. The address-like columns drop the Banc
            // prefix: position 10, BancDomicili, gets "Domicili", and position 14, BancTelefon,
            // gets "Telefon".
            EnllacarColumnes(new GridViewBoundColumnBase[] { Id_BancEntitat, Id_Banc, BancPerDefecte, BancNomFiscal, BancNomComercial, BancCodi,
                Oficina, DC, NumeroCompte, IBAN, BancDomicili, BancPoblacio, BancCP, BancProvincia, BancTelefon, BancFax },
                "Id_BancEntitat", "Id_Banc", "PerDefecte", "BancNomFiscal", "BancNomComercial", "BancCodi",
                "Oficina", "DC", "NumeroCompte", "IBAN", "Domicili", "Poblacio", "CP", "Provincia", "Telefon", "Fax");
            // Three buttons in columns 0 to 2, the grid in a Star row and the pager below it. The
            // empty Star column 3 pushes the buttons to the left.
            AfegirFills(GridDadesBancaries, BtnAfegirBanc, BtnModificarBanc, BtnEliminarBanc, RadGridBancs, radDataPager2);
            DadesBancs.Content = GridDadesBancaries;

            // The handler names carry a RadBancs_ prefix, which keeps them apart from the main
            // bar's BtAfegir_Click and BtEliminar_Click.
            BtnAfegirBanc.Click += RadBancs_BtAfegir_Click;
            BtnModificarBanc.Click += RadBancs_BtModificar_Click;
            BtnEliminarBanc.Click += RadBancs_BtEliminar_Click;
            // Double-clicking an account row runs its own handler, as in the address grid.
            RadGridBancs.MouseDoubleClick += RadGridBancs_MouseDoubleClick;
        }

        /// <summary>
        /// Also holds a ComboBox filter and a button to clear it, unlike the other list tabs.
        /// </summary>
        private void DissenyGrupsColors()
        {
            BtAfegirGrupColors.Content = BtAfegirGrupColorsText;
            BtnEditarGrupColors.Content = BtEditarText;
            BtEliminarGrupColors.Content = BtEliminarGrupColorsText;
            // BtnDeleteFilter is a Button with no caption block, so its pair sets the caption
            // string as its Content.
            Titols(TabGrupsColors, idiomas.grupos_de_colores, BtAfegirGrupColorsText, idiomas.anadir_grupo, BtEditarText, idiomas.editar,
                BtEliminarGrupColorsText, idiomas.eliminar_grupo, BtnDeleteFilter, idiomas.borrar_filtros,
                Id_ProveidorsGrupsColors, idiomas.id_proveidorgrupscolors, Id_GrupColors, idiomas.id_grupcolors, ColNom, idiomas.Entidad_Column_Nombre);
            // Three columns: the two ids and the name.
            AfegirColumnes(RadGridGrupColors, Id_ProveidorsGrupsColors, Id_GrupColors, ColNom);
            // ColNom is bound to, and uniquely named, Nom; the two id columns keep their own
            // names.
            EnllacarColumnes(new GridViewBoundColumnBase[] { Id_ProveidorsGrupsColors, Id_GrupColors, ColNom }, "Id_ProveidorsGrupsColors", "Id_GrupColors", "Nom");
            // Trace: five top-row controls land in columns 0 to 4 and columna reaches 5. Columns 0
            // to 5 are made, with column 5 as Star, then the grid row (Star) and the pager row.
            AfegirFills(GridGrupsColors,
                BtAfegirGrupColors, BtnEditarGrupColors, BtEliminarGrupColors, CmbColors, BtnDeleteFilter,
                RadGridGrupColors, radDataPagerGrupColors);
            // Assigned after AfegirFills, as on every list tab.
            TabGrupsColors.Content = GridGrupsColors;

            // The group buttons have handlers named after this tab, apart from the address and
            // bank-account buttons.
            BtAfegirGrupColors.Click += BtAfegirGrupColors_Click;
            BtnEditarGrupColors.Click += BtnEditarGrupColors_Click;
            BtEliminarGrupColors.Click += BtEliminarGrupColors_Click;
            // CmbColors.SelectionChanged bubbles on to TabEntitats.SelectionChanged after this
            // handler runs, so the tab handler also fires for filter changes.
            CmbColors.SelectionChanged += CmbColors_SelectionChanged;
            // BtnDeleteFilter_Click is the handler that pairs with the CmbColors filter above.
            BtnDeleteFilter.Click += BtnDeleteFilter_Click;
            // A double-click on a group row runs its own handler.
            RadGridGrupColors.MouseDoubleClick += RadGridGrupColors_MouseDoubleClick;
        }

        /// <summary>
        /// The quote, order and delivery-note tabs share one column layout: number, reference,
        /// date, project, base, VAT, retention, total, rate, payment method, closed and urgent.
        /// </summary>
        private void DissenyPressupostos()
        {
            BtnEditarPressupost.Content = BtEditarPressupostText;
            BtnExportarPressupost.Content = BtExportarTextPressupost;
            // Pairs for the tab, the two button blocks and the twelve columns; PresTancat and
            // PresUrgent take idiomas.cerrado and idiomas.urgente.
            Titols(TabPressupostos, idiomas.presupuestos, BtEditarPressupostText, idiomas.editar, BtExportarTextPressupost, idiomas.exportar,
                PresNumeroDocument, idiomas.num_documento, PresReferencia, idiomas.referencia, PresDataDocument, idiomas.fecha_documento,
                PresProjecte, idiomas.proyecto, PresImportBase, idiomas.base_imponible, PresImportIva, idiomas.impuestos, PresRetencio, idiomas.retencion,
                PresImport, idiomas.total, PresId_Tarifa, idiomas.tarifa, PresId_FormaPagament, idiomas.forma_de_pago, PresTancat, idiomas.cerrado, PresUrgent, idiomas.urgente);
            // The quotes grid's twelve columns in display order.
            AfegirColumnes(RadGridPresupuestos,
                PresNumeroDocument, PresReferencia, PresDataDocument, PresProjecte, PresImportBase,
                PresImportIva, PresRetencio, PresImport, PresId_Tarifa, PresId_FormaPagament,
                PresTancat, PresUrgent);
            // The document grids show the sales documents' list views (PressupostosVendaVista,
            // AlbaransVendaVista, LlistaFactures, RebutsVista) by their column names.
            EnllacarColumnes(new GridViewBoundColumnBase[] { PresNumeroDocument, PresReferencia, PresDataDocument, PresProjecte, PresImportBase,
                PresImportIva, PresRetencio, PresImport, PresId_Tarifa, PresId_FormaPagament, PresTancat, PresUrgent },
                "NumeroDocument", "Referencia", "DataDocument", "Id_Projecte", "ImportBaseModificat", "ImportIva", "ImportRetencio", "Import", "Id_Tarifa", "Id_FormaPagament", "Tancat", "Urgent");
            // Two buttons in columns 0 and 1; the Star column 2 is left empty, the grid takes the
            // Star row and the pager the last row.
            AfegirFills(GridPressupostos, BtnEditarPressupost, BtnExportarPressupost, RadGridPresupuestos, radDataPagerPresupuestos);
            // The list tab shows the Grid directly, so the RadGridView's Star row sets its height.
            TabPressupostos.Content = GridPressupostos;

            BtnEditarPressupost.Click += BtnEditarPressupost_Click;
            BtnExportarPressupost.Click += BtnExportarPressupost_Click;
            // The quotes grid uses the generically named RadGridDocuments_MouseDoubleClick. The
            // orders and delivery-note grids each have their own handler.
            RadGridPresupuestos.MouseDoubleClick += RadGridDocuments_MouseDoubleClick;
        }

        /// <summary>
        /// Same column layout as the quotes tab, with the Ped prefix.
        /// </summary>
        private void DissenyComandes()
        {
            BtnEditarComanda.Content = BtEditarComandaText;
            BtnExportarComanda.Content = BtExportarTextComanda;
            // Same captions as the quotes tab on the Ped columns, with idiomas.pedidos as the tab
            // header.
            Titols(TabComandes, idiomas.pedidos, BtEditarComandaText, idiomas.editar, BtExportarTextComanda, idiomas.exportar,
                PedNumeroDocument, idiomas.num_documento, PedReferencia, idiomas.referencia, PedDataDocument, idiomas.fecha_documento,
                PedProjecte, idiomas.proyecto, PedImportBase, idiomas.base_imponible, PedImportIva, idiomas.impuestos, PedRetencio, idiomas.retencion,
                PedImport, idiomas.total, PedId_Tarifa, idiomas.tarifa, PedId_FormaPagament, idiomas.forma_de_pago, PedTancat, idiomas.cerrado, PedUrgent, idiomas.urgente);
            // Same twelve-column order as the quotes grid.
            AfegirColumnes(RadGridPedidos,
                PedNumeroDocument, PedReferencia, PedDataDocument, PedProjecte, PedImportBase,
                PedImportIva, PedRetencio, PedImport, PedId_Tarifa, PedId_FormaPagament,
                PedTancat, PedUrgent);
            // The names are the ones the quotes grid uses, so both grids read a row with the same
            // column names.
            EnllacarColumnes(new GridViewBoundColumnBase[] { PedNumeroDocument, PedReferencia, PedDataDocument, PedProjecte, PedImportBase,
                PedImportIva, PedRetencio, PedImport, PedId_Tarifa, PedId_FormaPagament, PedTancat, PedUrgent },
                "NumeroDocument", "Referencia", "DataDocument", "Id_Projecte", "ImportBaseModificat", "ImportIva", "ImportRetencio", "Import", "Id_Tarifa", "Id_FormaPagament", "Tancat", "Urgent");
            // Same two-button, grid and pager layout as the quotes tab.
            AfegirFills(GridComandes, BtnEditarComanda, BtnExportarComanda, RadGridPedidos, radDataPagerPedidos);
            TabComandes.Content = GridComandes;

            BtnEditarComanda.Click += BtnEditarComanda_Click;
            BtnExportarComanda.Click += BtnExportarComanda_Click;
            // The orders grid has its own double-click handler, unlike the quotes grid.
            RadGridPedidos.MouseDoubleClick += RadGridPedidos_MouseDoubleClick;
        }

        /// <summary>
        /// Same column layout as the quotes tab, with the Alb prefix.
        /// </summary>
        private void DissenyAlbarans()
        {
            BtnEditarAlbara.Content = BtEditarAlbaraText;
            BtnExportarAlbara.Content = BtExportarTextAlbara;
            // Same captions as the quotes tab on the Alb columns, under idiomas.albaranes.
            Titols(TabAlbarans, idiomas.albaranes, BtEditarAlbaraText, idiomas.editar, BtExportarTextAlbara, idiomas.exportar,
                AlbNumeroDocument, idiomas.num_documento, AlbReferencia, idiomas.referencia, AlbDataDocument, idiomas.fecha_documento,
                AlbProjecte, idiomas.proyecto, AlbImportBase, idiomas.base_imponible, AlbImportIva, idiomas.impuestos, AlbRetencio, idiomas.retencion,
                AlbImport, idiomas.total, AlbId_Tarifa, idiomas.tarifa, AlbId_FormaPagament, idiomas.forma_de_pago, AlbTancat, idiomas.cerrado, AlbUrgent, idiomas.urgente);
            // Twelve columns in the quotes order.
            AfegirColumnes(RadGridAlbarans,
                AlbNumeroDocument, AlbReferencia, AlbDataDocument, AlbProjecte, AlbImportBase,
                AlbImportIva, AlbRetencio, AlbImport, AlbId_Tarifa, AlbId_FormaPagament,
                AlbTancat, AlbUrgent);
            // Columns and names are paired by position, eleven of each here, so AlbUrgent takes
            // "Urgent". Inserting a column in one list needs the matching name at the same
            // position in the other.
            EnllacarColumnes(new GridViewBoundColumnBase[] { AlbNumeroDocument, AlbReferencia, AlbDataDocument, AlbProjecte, AlbImportBase,
                AlbImportIva, AlbRetencio, AlbImport, AlbId_Tarifa, AlbId_FormaPagament, AlbUrgent },
                "NumeroDocument", "Referencia", "DataDocument", "Id_Projecte", "ImportBaseModificat", "ImportIva", "ImportRetencio", "Import", "Id_Tarifa", "Id_FormaPagament", "Urgent");
            // Same two-button, grid and pager layout as the other document tabs.
            AfegirFills(GridAlbarans, BtnEditarAlbara, BtnExportarAlbara, RadGridAlbarans, radDataPagerAlbarans);
            TabAlbarans.Content = GridAlbarans;

            BtnEditarAlbara.Click += BtnEditarAlbara_Click;
            BtnExportarAlbara.Click += BtnExportarAlbara_Click;
            // The delivery-note grid has its own double-click handler.
            RadGridAlbarans.MouseDoubleClick += RadGridAlbarans_MouseDoubleClick;
        }

        /// <summary>
        /// Differs from the quote-style tabs: project, rate and payment method are plain data
        /// columns rather than combo box columns. There are no closed or urgent flags; a status
        /// column takes their place.
        /// </summary>
        private void DissenyFactures()
        {
            BtnEditarFactura.Content = BtEditarFacturaText;
            BtnExportarFacturesPendents.Content = BtExportarTextFacturesPendents;
            // FacEstatFactura takes idiomas.estado_factura; the tab header is
            // idiomas.facturas_pendientes.
            Titols(TabFactures, idiomas.facturas_pendientes, BtEditarFacturaText, idiomas.editar, BtExportarTextFacturesPendents, idiomas.exportar,
                FacNumeroDocument, idiomas.num_documento, FacReferencia, idiomas.referencia, FacDataDocument, idiomas.fecha_documento,
                FacProjecte, idiomas.proyecto, FacImportBase, idiomas.base_imponible, FacImportIva, idiomas.impuestos, FacRetencio, idiomas.retencion,
                FacImport, idiomas.total, FacId_Tarifa, idiomas.tarifa, FacId_FormaPagament, idiomas.forma_de_pago, FacEstatFactura, idiomas.estado_factura);
            // Eleven columns; FacEstatFactura closes the row, where the quote-style grids have the
            // closed and urgent flags.
            AfegirColumnes(RadGridFactures,
                FacNumeroDocument, FacReferencia, FacDataDocument, FacProjecte, FacImportBase,
                FacImportIva, FacRetencio, FacImport, FacId_Tarifa, FacId_FormaPagament, FacEstatFactura);
            // Binds two columns, FacNumeroDocument to NumeroDocument and FacEstatFactura to
            // EstadoFactura, and gives each that name as its UniqueName.
            EnllacarColumnes(new GridViewBoundColumnBase[] { FacNumeroDocument, FacEstatFactura }, "NumeroDocument", "EstadoFactura");
            // Same two-button, grid and pager layout as the other document tabs.
            AfegirFills(GridFactures, BtnEditarFactura, BtnExportarFacturesPendents, RadGridFactures, radDataPagerFactures);
            TabFactures.Content = GridFactures;

            BtnEditarFactura.Click += BtnEditarFactura_Click;
            BtnExportarFacturesPendents.Click += BtnExportarFacturesPendents_Click;
            // The pending invoice grid's double-click handler is its own.
            RadGridFactures.MouseDoubleClick += RadGridFactures_MouseDoubleClick;
        }

        /// <summary>
        /// Same columns as the pending invoice tab, with the Pagada suffix.
        /// </summary>
        private void DissenyFacturesPagades()
        {
            BtnEditarFacturaPagada.Content = BtEditarFacturaPagadaText;
            BtnExportarFacturesPagades.Content = BtExportarTextFacturesPagades;
            // The same captions as the pending invoice tab, under idiomas.facturas_pagadas.
            Titols(TabFacturesPagades, idiomas.facturas_pagadas, BtEditarFacturaPagadaText, idiomas.editar, BtExportarTextFacturesPagades, idiomas.exportar,
                FacNumeroDocumentPagada, idiomas.num_documento, FacReferenciaPagada, idiomas.referencia, FacDataDocumentPagada, idiomas.fecha_documento,
                FacProjectePagada, idiomas.proyecto, FacImportBasePagada, idiomas.base_imponible, FacImportIvaPagada, idiomas.impuestos, FacRetencioPagada, idiomas.retencion,
                FacImportPagada, idiomas.total, FacId_TarifaPagada, idiomas.tarifa, FacId_FormaPagamentPagada, idiomas.forma_de_pago, FacEstatFacturaPagada, idiomas.estado_factura);
            // Eleven columns in the pending invoice order.
            AfegirColumnes(RadGridFacturesPagades,
                FacNumeroDocumentPagada, FacReferenciaPagada, FacDataDocumentPagada, FacProjectePagada,
                FacImportBasePagada, FacImportIvaPagada, FacRetencioPagada, FacImportPagada,
                FacId_TarifaPagada, FacId_FormaPagamentPagada, FacEstatFacturaPagada);
            // Same two bindings as the pending invoice grid, so both grids use the UniqueNames
            // NumeroDocument and EstadoFactura.
            EnllacarColumnes(new GridViewBoundColumnBase[] { FacNumeroDocumentPagada, FacEstatFacturaPagada }, "NumeroDocument", "EstadoFactura");
            // Same layout as the pending invoice tab.
            AfegirFills(GridFacturesPagades, BtnEditarFacturaPagada, BtnExportarFacturesPagades, RadGridFacturesPagades, radDataPagerFacturesPagades);
            TabFacturesPagades.Content = GridFacturesPagades;

            // This Edit button opens the paid grid's selection through that grid's double-click
            // handler, which reads no mouse data.
            BtnEditarFacturaPagada.Click += (s, e) => RadGridFacturesPagades_MouseDoubleClick(s, null);
            BtnExportarFacturesPagades.Click += BtnExportarFacturesPagades_Click;
            // Subscribed next to the Edit button's lambda. Here the sender is the grid, while
            // through the button it is the button, so the handler cannot depend on which one it
            // gets.
            RadGridFacturesPagades.MouseDoubleClick += RadGridFacturesPagades_MouseDoubleClick;
        }

        /// <summary>
        /// Receipt columns: ids, code, generated and due dates, status, paid date, amount and
        /// outstanding amount.
        /// </summary>
        private void DissenyRebutsPendents()
        {
            BtnEditarRebutPendent.Content = BtEditarTextRebutPendent;
            BtnExportarRebutPendent.Content = BtExportarTextRebutPendent;
            // Nine column headers; ImportPendentPendent takes idiomas.importe_pendiente,
            // ImportPendent takes idiomas.importe.
            Titols(TabRebutsPendents, idiomas.recibos_pendientes, BtEditarTextRebutPendent, idiomas.editar, BtExportarTextRebutPendent, idiomas.exportar,
                Id_RebutPendent, idiomas.id_rebut, Id_DocumentPendent, idiomas.id_document, CodiRebutPendent, idiomas.codigo_recibo,
                DataGeneratPendent, idiomas.fecha_generado, DataVencimentPendent, idiomas.fecha_vencimiento, EstatRebutPendent, idiomas.estado_recibo,
                DataPagatPendent, idiomas.fecha_pagado, ImportPendent, idiomas.importe, ImportPendentPendent, idiomas.importe_pendiente);
            // Nine columns: two ids, code, three dates around the status, then amount and
            // outstanding amount.
            AfegirColumnes(RadGridRebutsPendents,
                Id_RebutPendent, Id_DocumentPendent, CodiRebutPendent, DataGeneratPendent,
                DataVencimentPendent, EstatRebutPendent, DataPagatPendent, ImportPendent, ImportPendentPendent);
            // Position pairs ImportPendent with "Import" and ImportPendentPendent with
            // "ImportPendent". The field names are shifted against the row names, so an edit must
            // follow the positions.
            EnllacarColumnes(new GridViewBoundColumnBase[] { Id_RebutPendent, Id_DocumentPendent, CodiRebutPendent, DataGeneratPendent,
                DataVencimentPendent, EstatRebutPendent, DataPagatPendent, ImportPendent, ImportPendentPendent },
                "Id_Rebut", "Id_Document", "CodiRebut", "DataGenerat", "DataVenciment", "EstatRebut", "DataPagat", "Import", "ImportPendent");
            // Same two-button, grid and pager layout as the document tabs.
            AfegirFills(GridRebutsPendents, BtnEditarRebutPendent, BtnExportarRebutPendent, RadGridRebutsPendents, radDataPagerRebutsPendents);
            TabRebutsPendents.Content = GridRebutsPendents;

            BtnEditarRebutPendent.Click += BtnEditarRebutPendent_Click;
            BtnExportarRebutPendent.Click += BtnExportarRebutPendent_Click;
            // The pending receipts grid has its own double-click handler.
            RadGridRebutsPendents.MouseDoubleClick += RadGridRebutsPendents_MouseDoubleClick;
        }

        /// <summary>
        /// Same as the pending receipts tab but without the outstanding amount column.
        /// </summary>
        private void DissenyRebutsPagats()
        {
            BtnEditarRebutPagat.Content = BtEditarTextRebutPagat;
            BtnExportarRebutPagat.Content = BtExportarTextRebutPagat;
            // Eight column headers; the last, ImportPagat, takes idiomas.importe.
            Titols(TabRebutsPagats, idiomas.recibos_pagados, BtEditarTextRebutPagat, idiomas.editar, BtExportarTextRebutPagat, idiomas.exportar,
                Id_RebutPagat, idiomas.id_rebut, Id_DocumentPagat, idiomas.id_document, CodiRebutPagat, idiomas.codigo_recibo,
                DataGeneratPagat, idiomas.fecha_generado, DataVencimentPagat, idiomas.fecha_vencimiento, EstatRebutPagat, idiomas.estado_recibo,
                DataPagatPagat, idiomas.fecha_pagado, ImportPagat, idiomas.importe);
            // Eight columns in the pending receipt order, without the outstanding amount.
            AfegirColumnes(RadGridRebutsPagats,
                Id_RebutPagat, Id_DocumentPagat, CodiRebutPagat, DataGeneratPagat,
                DataVencimentPagat, EstatRebutPagat, DataPagatPagat, ImportPagat);
            // Same names as the pending receipts grid except ImportPendent; ImportPagat reads
            // Import.
            EnllacarColumnes(new GridViewBoundColumnBase[] { Id_RebutPagat, Id_DocumentPagat, CodiRebutPagat, DataGeneratPagat,
                DataVencimentPagat, EstatRebutPagat, DataPagatPagat, ImportPagat },
                "Id_Rebut", "Id_Document", "CodiRebut", "DataGenerat", "DataVenciment", "EstatRebut", "DataPagat", "Import");
            // Same layout as the pending receipts tab.
            AfegirFills(GridRebutsPagats, BtnEditarRebutPagat, BtnExportarRebutPagat, RadGridRebutsPagats, radDataPagerRebutsPagat);
            TabRebutsPagats.Content = GridRebutsPagats;

            BtnEditarRebutPagat.Click += BtnEditarRebutPagat_Click;
            BtnExportarRebutPagat.Click += BtnExportarRebutPagat_Click;
            // The paid receipts grid has its own double-click handler.
            RadGridRebutsPagats.MouseDoubleClick += RadGridRebutsPagats_MouseDoubleClick;
        }

        /// <summary>
        /// The WebBrowser is the only child of the map grid; nothing is loaded into it here.
        /// </summary>
        private void DissenyMaps()
        {
            // The map tab's only caption is its header.
            Titols(Google, idiomas.google_maps);
            // Maps is added straight to the grid and fills its single cell, since the grid gets no
            // rows or columns.
            GridMaps.Children.Add(Maps);
            // The tab shows the grid rather than the WebBrowser itself.
            Google.Content = GridMaps;
        }

        /// <summary>
        /// Copies the four arguments onto the SearchingControl's properties, in argument order.
        /// Example: the language control passes Id_Llenguatge as IdBindingName but Id_Idioma as
        /// IDColumnOnBrowseDataSet.
        /// </summary>
        private static void ConfigurarCerca(SearchingControl cerca, string idBinding, string taula, string id, string descripcio)
        {
            cerca.IdBindingName = idBinding;
            cerca.TableNameOnBrowseDataSet = taula;
            cerca.IDColumnOnBrowseDataSet = id;
            cerca.DescriptionColumnOnBrowseDataSet = descripcio;
        }

        /// <summary>
        /// Adds the elements in argument order; each must not already have a parent, or Children.Add
        /// throws. In a tab's Grid it also gives each its cell, row by row: a label with its field
        /// after it starts a row (label, field, then what follows, such as a "%" label); the photo
        /// (at most 100 high) starts one in the fields' column, its buttons after it; a section's
        /// Rectangle starts a row its header Label and Line share across the width; a list's grid
        /// (the rest of the height) and pager take a row each across the width, under its buttons.
        /// The fields' column (in a list, an empty last one) takes the free width.
        /// </summary>
        private static void AfegirFills(System.Windows.Controls.Panel panell, params UIElement[] fills)
        {
            // graella is null for the StackPanels and the DockPanel, so those only get
            // Children.Add; the row and column work runs for a Grid alone.
            System.Windows.Controls.Grid graella = panell as System.Windows.Controls.Grid;
            // llista marks a list tab: any RadGridView among the children. It makes new rows start
            // at column 0 instead of 1, and makes the last column the Star one instead of column
            // 1. ample says whether the current row spans the width.
            bool llista = System.Array.Exists(fills, f => f is RadGridView), ample = false;
            // fila starts at -1 so the first element always opens row 0. columna is the next free
            // column in the current row, and columnes keeps the highest columna seen, which later
            // sets how many ColumnDefinitions are made.
            int fila = -1, columna = 0, columnes = 0;
            for (int i = 0; i < fills.Length; i++)
            {
                // Added before any layout is worked out, so a control that already has a parent
                // throws at this point.
                panell.Children.Add(fills[i]);
                if (graella == null) continue;
                // Example with LbDescompte1, TxtDescompte1Client, LbDescompte_1, LbDescompte2: the
                // first label opens a row, but LbDescompte_1 is followed by a Label and joins the
                // row. A Label straight after a Rectangle, such as LbDadesClient, never opens one,
                // and neither does a Label passed last.
                bool etiqueta = fills[i] is System.Windows.Controls.Label && (i == 0 || !(fills[i - 1] is System.Windows.Shapes.Rectangle))
                    && i + 1 < fills.Length && !(fills[i + 1] is System.Windows.Controls.Label);
                // Rectangles, list grids and pagers take the full width of their row.
                bool ampla = fills[i] is System.Windows.Shapes.Rectangle || fills[i] is RadGridView || fills[i] is RadDataPager;
                // A new row opens for the first element, a row-opening label, any wide element and
                // the photo Image. Every other element joins the current row to the right.
                if (fila < 0 || etiqueta || ampla || fills[i] is System.Windows.Controls.Image)
                {
                    // Only the RadGridView row is Star, so the list takes the height left over
                    // after the Auto button and pager rows; every other row sizes to its content.
                    graella.RowDefinitions.Add(new System.Windows.Controls.RowDefinition { Height = fills[i] is RadGridView ? new GridLength(1, GridUnitType.Star) : GridLength.Auto });
                    fila++;
                    // ample lasts for the rest of the row. That is how the header Label and Line
                    // after a Rectangle also get column 0 and the full span.
                    ample = ampla;
                    // Label rows start at column 0; in a form a photo or Rectangle row starts at
                    // column 1, the fields' column. Example: ImatgeClient gets column 1, then
                    // BtFoto 2 and BtEliminarFoto 3. In a list every row starts at 0.
                    columna = etiqueta || llista ? 0 : 1;
                }
                // Caps only the height; the photo's width follows from its Stretch within the
                // cell.
                if (fills[i] is System.Windows.Controls.Image imatge) imatge.MaxHeight = 100;
                System.Windows.Controls.Grid.SetRow(fills[i], fila);
                // columna++ hands out the column and moves on, so one row's elements take
                // consecutive columns. Wide elements stay at 0 and leave columna as it was.
                System.Windows.Controls.Grid.SetColumn(fills[i], ample ? 0 : columna++);
                // The span is the argument count, which can run past the last column. WPF clamps
                // such a span, so the element still reaches the right edge.
                if (ample) System.Windows.Controls.Grid.SetColumnSpan(fills[i], fills.Length);
                // On the client tab columna is 4 after BtEliminarFoto, so columnes ends at 4
                // there; on the addresses tab it ends at 3.
                columnes = System.Math.Max(columnes, columna);
            }
            // Makes columnes + 1 columns, one more than the columns used: the client tab uses 0 to
            // 3 and gets 0 to 4, the addresses tab uses 0 to 2 and gets 0 to 3. In a list that
            // extra last column is Star and takes the free width. In a form column 1 is Star and
            // the extra column stays Auto and empty.
            for (int c = 0; graella != null && c <= columnes; c++)
                graella.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition { Width = c == (llista ? columnes : 1) ? new GridLength(1, GridUnitType.Star) : GridLength.Auto });
        }

        /// <summary>
        /// Gives each control the caption after it: a tab or a grid column its header, a button's
        /// caption block its text, a label or button its content.
        /// </summary>
        private static void Titols(params object[] parells)
        {
            // Steps two at a time: parells[i] is the control, parells[i + 1] its caption. An odd
            // count makes the last parells[i + 1] throw IndexOutOfRangeException. Example:
            // Titols(Google, idiomas.google_maps) is one pair and sets that tab's Header.
            for (int i = 0; i < parells.Length; i += 2)
            {
                // The HeaderedContentControl test must come first: a TabItem is also a
                // ContentControl, and the fallback would put the caption into Content and leave
                // the header empty. GridViewColumn is no ContentControl, so its own branch keeps
                // it off the cast. A TextBlock's caption is cast to string. Any other control must
                // be a ContentControl, or the cast throws InvalidCastException.
                if (parells[i] is System.Windows.Controls.HeaderedContentControl pestanya) pestanya.Header = parells[i + 1];
                else if (parells[i] is Telerik.Windows.Controls.GridViewColumn columna) columna.Header = parells[i + 1];
                else if (parells[i] is System.Windows.Controls.TextBlock text) text.Text = (string)parells[i + 1];
                else ((System.Windows.Controls.ContentControl)parells[i]).Content = parells[i + 1];
            }
        }

        /// <summary>
        /// Appends the columns in argument order, which is their display order. An empty list adds
        /// nothing. A column instance belongs to one grid only, so each field column is passed to
        /// exactly one call.
        /// </summary>
        private static void AfegirColumnes(RadGridView graella, params Telerik.Windows.Controls.GridViewColumn[] columnes)
        {
            // Columns.Add appends, so a second call for the same grid puts its columns after the
            // first call's.
            foreach (Telerik.Windows.Controls.GridViewColumn columna in columnes)
                graella.Columns.Add(columna);
        }

        /// <summary>
        /// Gives each grid column the row column it shows (read-only) and names it after it, as
        /// the grid's searches and footers find columns by that name.
        /// </summary>
        private static void EnllacarColumnes(GridViewBoundColumnBase[] columnes, params string[] noms)
        {
            // Pairs columns and names by position and loops over columnes only. A shorter noms
            // throws IndexOutOfRangeException, and extra names are ignored. Example: in
            // DissenyBancs position 10 pairs BancDomicili with "Domicili".
            for (int i = 0; i < columnes.Length; i++)
            {
                // An indexer path such as "[Import]" reads the named column from each row object.
                // OneWay means cell edits never flow back through this binding.
                columnes[i].DataMemberBinding = new System.Windows.Data.Binding("[" + noms[i] + "]") { Mode = System.Windows.Data.BindingMode.OneWay };
                // UniqueName is the row column name, not the field name, so ColId_Entitat is found
                // as Id_Entitat. Two columns of one grid bound to the same name would get the same
                // UniqueName.
                columnes[i].UniqueName = noms[i];
            }
        }

        #endregion
    }
}
