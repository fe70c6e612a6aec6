using System.Windows;
using System.Windows.Controls;
using Sys.CoreControls;
using System.Drawing;
using Sys.CoreGestor.Entitats;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Sys.CoreGestor.DAL.Entitats.DSEntitatsTableAdapters;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.Documents.DSDocumentsTableAdapters;
using Sys.CoreGestor.DAL.Documents;
using TelleZo.Editors.Documents;
using TelleZo.Editors.Entitats.Filtres;
using Sys.CoreGestor.Maquinari;
using Sys.CoreGestor.Documents;
using Sys.CoreGestor.Varis;
using Sys.CoreGestor.Entitats.Colors;
using System.Printing;
using Sys.CoreGestor.PuntsVenda;

namespace TelleZo.Editors.Entitats
{
	public partial class Entitat : System.Windows.Controls.Grid
	{
		/// <summary>
		/// Public field, unlike the internal control fields below, so code outside this assembly
		/// can read or assign it. Nothing in this file sets it, so it is null until the host
		/// assigns it.
		/// </summary>
		public Telerik.Windows.Controls.RadPaneGroup RadPaneGroup;

		#region"Variables"
		/// <summary>
		/// Per-screen working state. Each value lives only as long as this editor instance.
		/// </summary>
		private string _arguments;
		/// <summary>
		/// The document id is a long while the numbering id below is an int. Copying a document id
		/// into an int variable can overflow once ids pass int.MaxValue.
		/// </summary>
		private long _idDocument;
		/// <summary>
		/// Stored as a plain int. Any code that branches on it must agree with whatever numeric
		/// codes the document layer uses for each document kind.
		/// </summary>
		private int _tipusDocument;
		/// <summary>
		/// Kept apart from _numeroDocument. The numbering series and the number within it are two
		/// separate values, and both are needed to identify a document.
		/// </summary>
		private int _idNumeracio;
		/// <summary>
		/// A string, not a number, so leading zeros or prefixes in a document number are kept
		/// exactly as stored.
		/// </summary>
		private string _numeroDocument;
		/// <summary>
		/// Quotes and orders share the PressupostosVendaVistaRow type, so _rowPressupost and
		/// _rowComanda can hold rows from the same view. Which field is set is the only way to tell
		/// which tab the row came from.
		/// </summary>
		private DSDocuments.PressupostosVendaVistaRow _rowPressupost;
		/// <summary>
		/// Same row type as _rowPressupost. Reading an order through this field does not by itself
		/// guarantee the row came from the orders grid.
		/// </summary>
		private DSDocuments.PressupostosVendaVistaRow _rowComanda;
		/// <summary>
		/// Delivery notes use their own view row type, AlbaransVendaVistaRow, not the quote/order
		/// type.
		/// </summary>
		private DSDocuments.AlbaransVendaVistaRow _rowAlbara;
		/// <summary>
		/// Invoices use a list row, LlistaFacturesRow, not a "vista" row like quotes, orders and
		/// delivery notes. Code written for those row types cannot be reused here unchanged.
		/// </summary>
		private DSDocuments.LlistaFacturesRow _rowFactura;
		/// <summary>
		/// Holds a document editor of type TelleZo.Editors.Documents.Documents, written with its
		/// full name. The type name matches its namespace, so a short name would be ambiguous.
		/// </summary>
		private TelleZo.Editors.Documents.Documents _Document;
		#endregion

		#region"Controls"
		/// <summary>
		/// Typed as this same class, Entitat, so it can point back to an Entitat instance.
		/// </summary>
		internal Entitat FrmEntitats;
		/// <summary>
		/// One busy indicator serves the whole screen, across every tab below.
		/// </summary>
		internal Telerik.Windows.Controls.RadBusyIndicator busyIndicator;
		internal System.Windows.Controls.Button BtAfegir;
		internal System.Windows.Controls.TextBlock BtAfegirText;
		internal System.Windows.Controls.Button BtEliminar;
		internal System.Windows.Controls.TextBlock BtEliminarText;
		internal System.Windows.Controls.Button BtDocument;
		internal System.Windows.Controls.TextBlock BtDocumentText;
		/// <summary>
		/// A TextBlock whose name starts with "Bt" but is not a button's caption like the other
		/// Bt...Text fields. It sits beside BtDocument.
		/// </summary>
		internal System.Windows.Controls.TextBlock BtNumDocument;
		internal System.Windows.Controls.Button BtSortir;
		internal System.Windows.Controls.TextBlock BtsortirText;
		/// <summary>
		/// Every entity kind (customer, salesperson, supplier, bank) and every related list is a
		/// tab inside this one TabControl. Usually only some tabs apply to a given entity.
		/// </summary>
		internal System.Windows.Controls.TabControl TabEntitats;
		/// <summary>
		/// Customer data tab. Its fields end in "Client", and the salesperson, supplier and bank
		/// tabs repeat many of the same fields with their own suffixes. A change to one tab's
		/// fields does not carry over to the others.
		/// </summary>
		internal System.Windows.Controls.TabItem DadesClient;
		internal System.Windows.Controls.Grid GridDadesClient;
		internal System.Windows.Shapes.Rectangle DadesEntitatClient;
		internal System.Windows.Controls.Label LbDadesClient;
		internal System.Windows.Shapes.Line LineClient;
		internal System.Windows.Controls.Label LbNumClient;
		internal System.Windows.Controls.TextBox TxtNumClient;
		internal System.Windows.Controls.Label LbCodiClient;
		internal System.Windows.Controls.TextBox TxtCodiClient;
		internal System.Windows.Controls.Label LbDNI;
		internal System.Windows.Controls.TextBox TxtDNIClient;
		internal System.Windows.Controls.Label LbDataAlta;
		/// <summary>
		/// Date fields use Telerik's RadDateTimePicker rather than a TextBox, so they hold a date
		/// value, not free text.
		/// </summary>
		internal Telerik.Windows.Controls.RadDateTimePicker TxtDataClient;
		internal System.Windows.Controls.Label LbNomFiscal;
		internal System.Windows.Controls.TextBox TxtNomFiscalClient;
		internal System.Windows.Controls.Label LbNomComercial;
		internal System.Windows.Controls.TextBox TxtNomComercialClient;
		internal System.Windows.Controls.Label LbDireccio;
		internal System.Windows.Controls.TextBox TxtDireccioClient;
		internal System.Windows.Controls.Label LbCP;
		internal System.Windows.Controls.TextBox TxtCPClient;
		internal System.Windows.Controls.Label LbPoblacio;
		internal System.Windows.Controls.TextBox TxtPoblacioClient;
		internal System.Windows.Controls.Label LbProvincia;
		internal System.Windows.Controls.TextBox TxtProvinciaClient;
		internal System.Windows.Controls.Label LbMail;
		internal System.Windows.Controls.TextBox TxtMailClient;
		internal System.Windows.Controls.Label LbTelefon;
		internal System.Windows.Controls.TextBox TxtTelefonClient;
		internal System.Windows.Controls.Label LbMobil;
		internal System.Windows.Controls.TextBox TxtMobilClient;
		internal System.Windows.Controls.Label LbFax;
		internal System.Windows.Controls.TextBox TxtFaxClient;
		internal System.Windows.Controls.Label LbWWW;
		internal System.Windows.Controls.TextBox TxtWWWClient;
		internal System.Windows.Controls.Image ImatgeClient;
		internal System.Windows.Controls.Button BtFoto;
		internal System.Windows.Controls.TextBlock BtCanviarFoto;
		internal System.Windows.Controls.Button BtEliminarFoto;
		internal System.Windows.Shapes.Rectangle DadesComptabilitatClient;
		internal System.Windows.Controls.Label LbCompta;
		internal System.Windows.Shapes.Line LineCompta;
		internal System.Windows.Controls.Label LbDiaPago1;
		/// <summary>
		/// Up to three payment days per customer, each held in a RadNumericUpDown so only numbers
		/// can be entered.
		/// </summary>
		internal Telerik.Windows.Controls.RadNumericUpDown TxtDiaPago1Client;
		internal System.Windows.Controls.Label LbDiaPago2;
		internal Telerik.Windows.Controls.RadNumericUpDown TxtDiaPago2Client;
		internal System.Windows.Controls.Label LbDiaPago3;
		internal Telerik.Windows.Controls.RadNumericUpDown TxtDiaPago3Client;
		internal System.Windows.Controls.Label LbMesNoPago;
		/// <summary>
		/// The no-payment month is picked from a ComboBox. The supplier tab has its own
		/// CmbMesNoPagoProveidor, so each must be filled on its own.
		/// </summary>
		internal System.Windows.Controls.ComboBox CmbMesNoPagoClient;
		internal System.Windows.Controls.Label LbComptabilitat;
		internal System.Windows.Controls.TextBox TxtComptabilitatClient;
		internal System.Windows.Controls.Label LbRetencio;
		internal System.Windows.Controls.TextBox TxtRetencioClient;
		internal System.Windows.Controls.Label LbAnticipo;
		internal System.Windows.Controls.TextBox TxtAnticipoClient;
		internal System.Windows.Controls.Label LbRisc;
		internal System.Windows.Controls.TextBox TxtRiscClient;
		internal System.Windows.Shapes.Rectangle DadesAdicionals;
		internal System.Windows.Controls.Label LbDades2Client;
		internal System.Windows.Shapes.Line Line2Client;
		internal System.Windows.Controls.Label LbTarifa;
		/// <summary>
		/// SearchingControl is used for every lookup that refers to another record (tariff, payment
		/// method, salespeople, VAT, advertising, type, language). Plain text boxes are used only
		/// for free values.
		/// </summary>
		internal TelleZo.Controls.SearchingControl searchingControlTarifaClient;
		internal System.Windows.Controls.Label LbPagament;
		internal TelleZo.Controls.SearchingControl searchingControlPagamentClient;
		internal System.Windows.Controls.Label LbComercial;
		/// <summary>
		/// A customer can be linked to two salespeople, through two separate lookups.
		/// </summary>
		internal TelleZo.Controls.SearchingControl searchingControlComercial1Client;
		internal System.Windows.Controls.Label LbComercial2;
		internal TelleZo.Controls.SearchingControl searchingControlComercial2Client;
		internal System.Windows.Controls.Label LbDescompte1;
		/// <summary>
		/// Discounts use RadMaskedTextBox, so the input format is set by the mask rather than
		/// checked after typing. Each discount box is followed by its own extra label
		/// (LbDescompte_1 and so on).
		/// </summary>
		internal Telerik.Windows.Controls.RadMaskedTextBox TxtDescompte1Client;
		internal System.Windows.Controls.Label LbDescompte_1;
		internal System.Windows.Controls.Label LbDescompte2;
		internal Telerik.Windows.Controls.RadMaskedTextBox TxtDescompte2Client;
		internal System.Windows.Controls.Label LbDescompte_2;
		internal System.Windows.Controls.Label LbDescompte3;
		internal Telerik.Windows.Controls.RadMaskedTextBox TxtDescompte3Client;
		internal System.Windows.Controls.Label LbDescompte_3;
		internal System.Windows.Controls.Label LbDescomptePP;
		/// <summary>
		/// Prompt-payment (PP) discount, kept apart from the three line discounts above.
		/// </summary>
		internal Telerik.Windows.Controls.RadMaskedTextBox TxtDescomptePPClient;
		internal System.Windows.Controls.Label LbDescompte_PP;
		internal System.Windows.Controls.Label LbIva;
		internal TelleZo.Controls.SearchingControl searchingControlIvaClient;
		internal System.Windows.Controls.Label LbRetencio2;
		/// <summary>
		/// A second retention field on the customer tab, a masked box. TxtRetencioClient above is a
		/// plain TextBox, so the two do not accept input the same way.
		/// </summary>
		internal Telerik.Windows.Controls.RadMaskedTextBox TxtRetencio2Client;
		internal System.Windows.Controls.Label LbRetencio_2;
		internal System.Windows.Controls.Label LbObvervacions;
		internal System.Windows.Controls.TextBox TxtObservacionsClient;
		internal System.Windows.Controls.Label LbTexteDocuments;
		internal System.Windows.Controls.TextBox TxtTexteDocumentsClient;
		internal System.Windows.Controls.Label LbPublicitat;
		internal TelleZo.Controls.SearchingControl searchingControlPublicitatClient;
		internal System.Windows.Controls.Label LbTipusClient;
		internal TelleZo.Controls.SearchingControl searchingControlTipusClient;
		internal System.Windows.Controls.Label LbIdioma;
		internal TelleZo.Controls.SearchingControl searchingControlIdiomaClient;
		internal System.Windows.Controls.Label LbBloquejat;
		/// <summary>
		/// Block state: the checkbox, a block date and a reason. These three fields are meant to be
		/// read together.
		/// </summary>
		internal System.Windows.Controls.CheckBox ChkBloquejatClient;
		internal System.Windows.Controls.Label LbDataBloqueig;
		internal Telerik.Windows.Controls.RadDateTimePicker TxtDataBloqueigClient;
		internal System.Windows.Controls.Label LbMotiuBloqueig;
		internal System.Windows.Controls.TextBox TxtMotiuBloqueigClient;
		internal System.Windows.Controls.TabItem DadesComercial;
		internal System.Windows.Controls.Grid GridDadesComercial;
		internal System.Windows.Shapes.Rectangle DadesEntitatComercial;
		internal System.Windows.Controls.Label LbDadesComercial;
		internal System.Windows.Shapes.Line LineComercial;
		internal System.Windows.Controls.Label LbNumComercial;
		internal System.Windows.Controls.TextBox TxtNumComercial;
		internal System.Windows.Controls.Label LbDataAltaComercial;
		internal Telerik.Windows.Controls.RadDateTimePicker TxtDataAltaComercial;
		internal System.Windows.Controls.Label LbDNIComercial;
		internal System.Windows.Controls.TextBox TxtDNIComercial;
		internal System.Windows.Controls.Label LbNom;
		internal System.Windows.Controls.TextBox TxtNom;
		internal System.Windows.Controls.Label LbDireccioComercial;
		internal System.Windows.Controls.TextBox TxtDireccioComercial;
		internal System.Windows.Controls.Label LbCPComercial;
		internal System.Windows.Controls.TextBox TxtCPComercial;
		internal System.Windows.Controls.Label LbPoblacioComercial;
		internal System.Windows.Controls.TextBox TxtPoblacioComercial;
		internal System.Windows.Controls.Label LbProvinciaComercial;
		internal System.Windows.Controls.TextBox TxtProvinciaComercial;
		internal System.Windows.Controls.Label LbMailComercial;
		internal System.Windows.Controls.TextBox TxtMailComercial;
		internal System.Windows.Controls.Label LbTelefonComercial;
		internal System.Windows.Controls.TextBox TxtTelefonComercial;
		internal System.Windows.Controls.Label LbMobilComercial;
		internal System.Windows.Controls.TextBox TxtMobilComercial;
		internal System.Windows.Controls.Label LbFaxComercial;
		internal System.Windows.Controls.TextBox TxtFaxComercial;
		internal System.Windows.Controls.Label LbWWWComercial;
		internal System.Windows.Controls.TextBox TxtWWWComercial;
		internal System.Windows.Controls.Image ImatgeComercial;
		internal System.Windows.Controls.Button BtFotoComercial;
		internal System.Windows.Controls.TextBlock BtCanviarFotoComercial;
		internal System.Windows.Controls.Button BtEliminarFotoComercial;
		internal System.Windows.Controls.Label LbTipusComercial;
		internal TelleZo.Controls.SearchingControl searchingControlTipusComercial;
		internal System.Windows.Controls.Label LbTaulaComissions;
		/// <summary>
		/// The commission table is picked from a ComboBox, not through a SearchingControl like the
		/// other lookups.
		/// </summary>
		internal System.Windows.Controls.ComboBox CmbTaulaComissions;
		internal System.Windows.Controls.TabItem DadesProveidor;
		internal System.Windows.Controls.Grid GridDadesProveidor;
		internal System.Windows.Shapes.Rectangle DadesEntitatProveidor;
		internal System.Windows.Controls.Label LbDadesProveidor;
		internal System.Windows.Shapes.Line LineProveidor;
		internal System.Windows.Controls.Label LbNumProveidor;
		internal System.Windows.Controls.TextBox TxtNumProveidor;
		internal System.Windows.Controls.Label LbDataAltaProveidor;
		internal Telerik.Windows.Controls.RadDateTimePicker TxtDataProveidor;
		internal System.Windows.Controls.Label LbDNIProveidor;
		internal System.Windows.Controls.TextBox TxtDNIProveidor;
		internal System.Windows.Controls.Label LbNumeroProveidor;
		/// <summary>
		/// The supplier tab keeps two extra numbers, the supplier's number and the customer number,
		/// apart from TxtNumProveidor above.
		/// </summary>
		internal System.Windows.Controls.TextBox TxtNumeroProveidor;
		internal System.Windows.Controls.Label LbNumeroClient;
		internal System.Windows.Controls.TextBox TxtNumeroClient;
		internal System.Windows.Controls.Label LbNomFiscalProveidor;
		internal System.Windows.Controls.TextBox TxtNomFiscalProveidor;
		internal System.Windows.Controls.Label LbNomComercialProveidor;
		internal System.Windows.Controls.TextBox TxtNomComercialProveidor;
		internal System.Windows.Controls.Label LbDireccioProveidor;
		internal System.Windows.Controls.TextBox TxtDireccioProveidor;
		internal System.Windows.Controls.Label LbCPProveidor;
		internal System.Windows.Controls.TextBox TxtCPProveidor;
		internal System.Windows.Controls.Label LbPoblacioProveidor;
		internal System.Windows.Controls.TextBox TxtPoblacioProveidor;
		internal System.Windows.Controls.Label LbProvinciaProveidor;
		internal System.Windows.Controls.TextBox TxtProvinciaProveidor;
		internal System.Windows.Controls.Label LbMailProveidor;
		internal System.Windows.Controls.TextBox TxtMailProveidor;
		internal System.Windows.Controls.Label LbTelefonProveidor;
		internal System.Windows.Controls.TextBox TxtTelefonProveidor;
		internal System.Windows.Controls.Label LbMobilProveidor;
		internal System.Windows.Controls.TextBox TxtMobilProveidor;
		internal System.Windows.Controls.Label LbFaxProveidor;
		internal System.Windows.Controls.TextBox TxtFaxProveidor;
		internal System.Windows.Controls.Label LbWWWProveidor;
		internal System.Windows.Controls.TextBox TxtWWWProveidor;
		internal System.Windows.Controls.Image ImatgeProveidor;
		internal System.Windows.Controls.Button BtFotoProveidor;
		internal System.Windows.Controls.TextBlock BtCanviarFotoProveidor;
		internal System.Windows.Controls.Button BtEliminarFotoProveidor;
		internal System.Windows.Shapes.Rectangle DadesComptabilitatProveidor;
		internal System.Windows.Controls.Label LbComptaProveidor;
		internal System.Windows.Shapes.Line LineComptaProveidor;
		internal System.Windows.Controls.Label LbDiaPago1Proveidor;
		internal Telerik.Windows.Controls.RadNumericUpDown TxtDiaPago1Proveidor;
		internal System.Windows.Controls.Label LbDiaPago2Proveidor;
		internal Telerik.Windows.Controls.RadNumericUpDown TxtDiaPago2Proveidor;
		internal System.Windows.Controls.Label LbDiaPago3Proveidor;
		internal Telerik.Windows.Controls.RadNumericUpDown TxtDiaPago3Proveidor;
		internal System.Windows.Controls.Label LbMesNoPagoProveidor;
		internal System.Windows.Controls.ComboBox CmbMesNoPagoProveidor;
		internal System.Windows.Controls.Label LbComptabilitatProveidor;
		internal System.Windows.Controls.TextBox TxtComptabilitatProveidor;
		internal System.Windows.Shapes.Rectangle DadesAdicionalsProveidor;
		internal System.Windows.Controls.Label LbDades2Proveidor;
		internal System.Windows.Shapes.Line Line2Proveidor;
		internal System.Windows.Controls.Label LbTarifaProveidor;
		internal TelleZo.Controls.SearchingControl searchingControlTarifaProveidor;
		internal System.Windows.Controls.Label LbPagamentProveidor;
		internal TelleZo.Controls.SearchingControl searchingControlPagamentProveidor;
		internal System.Windows.Controls.Label LbDescompte1Proveidor;
		internal Telerik.Windows.Controls.RadMaskedTextBox TxtDescompte1Proveidor;
		internal System.Windows.Controls.Label LbDescompte_1Proveidor;
		internal System.Windows.Controls.Label LbDescompte2Proveidor;
		internal Telerik.Windows.Controls.RadMaskedTextBox TxtDescompte2Proveidor;
		internal System.Windows.Controls.Label LbDescompte_2Proveidor;
		internal System.Windows.Controls.Label LbDescompte3Proveidor;
		internal Telerik.Windows.Controls.RadMaskedTextBox TxtDescompte3Proveidor;
		internal System.Windows.Controls.Label LbDescompte_3Proveidor;
		internal System.Windows.Controls.Label LbDescomptePPProveidor;
		internal Telerik.Windows.Controls.RadMaskedTextBox TxtDescomptePPProveidor;
		internal System.Windows.Controls.Label LbDescompte_PPProveidor;
		internal System.Windows.Controls.Label LbIvaProveidor;
		internal TelleZo.Controls.SearchingControl searchingControlIvaProveidor;
		internal System.Windows.Controls.Label LbRecarrec;
		/// <summary>
		/// A surcharge field that exists only on the supplier tab. The customer tab has retention
		/// fields instead.
		/// </summary>
		internal Telerik.Windows.Controls.RadMaskedTextBox TxtRecarrec;
		internal System.Windows.Controls.Label LbObvervacionsProveidor;
		internal System.Windows.Controls.TextBox TxtObservacionsProveidor;
		/// <summary>
		/// Bank tab: identity and photo only, with no accounting or commercial sections.
		/// </summary>
		internal System.Windows.Controls.TabItem DadesBanc;
		internal System.Windows.Controls.Grid GridDadesBanc;
		internal System.Windows.Shapes.Rectangle DadesEntitatBanc;
		internal System.Windows.Controls.Label LbDadesBanc;
		internal System.Windows.Shapes.Line LineBanc;
		internal System.Windows.Controls.Label LbDNIBanc;
		internal System.Windows.Controls.TextBox TxtDNIBanc;
		internal System.Windows.Controls.Label LbCodiBanc;
		internal System.Windows.Controls.TextBox TxtCodiBanc;
		internal System.Windows.Controls.Label LbNomBanc;
		internal System.Windows.Controls.TextBox TxtNomBanc;
		internal System.Windows.Controls.Label LbNomComercialBanc;
		internal System.Windows.Controls.TextBox TxtNomComercialBanc;
		internal System.Windows.Controls.Image ImatgeBanc;
		internal System.Windows.Controls.Button BtFotoBanc;
		internal System.Windows.Controls.TextBlock BtCanviarFotoBanc;
		internal System.Windows.Controls.Button BtEliminarFotoBanc;
		internal System.Windows.Controls.TabItem DadesDireccions;
		internal System.Windows.Controls.Grid GridDirecciones;
		internal System.Windows.Controls.Button BtnAfegirAdreca;
		internal System.Windows.Controls.TextBlock BtAfegirAdrecaText;
		internal System.Windows.Controls.Button BtnModificarAdreca;
		internal System.Windows.Controls.TextBlock BtnModificarAdrecaText;
		internal System.Windows.Controls.Button BtnEliminarAdreca;
		internal System.Windows.Controls.TextBlock BtEliminarAdrecaText;
		/// <summary>
		/// Addresses list. PerDefecte marks the default address.
		/// </summary>
		internal Telerik.Windows.Controls.RadGridView RadGridDireccions;
		internal Telerik.Windows.Controls.GridViewDataColumn Id_EntitatDireccio;
		internal Telerik.Windows.Controls.GridViewDataColumn ColId_Entitat;
		/// <summary>
		/// Default flag shown as a checkbox column. Nothing in this file stops two rows from both
		/// being marked.
		/// </summary>
		internal Telerik.Windows.Controls.GridViewCheckBoxColumn PerDefecte;
		internal Telerik.Windows.Controls.GridViewDataColumn Domicili;
		internal Telerik.Windows.Controls.GridViewDataColumn CP;
		internal Telerik.Windows.Controls.GridViewDataColumn Poblacio;
		internal Telerik.Windows.Controls.GridViewDataColumn Provincia;
		internal Telerik.Windows.Controls.GridViewDataColumn Email;
		internal Telerik.Windows.Controls.GridViewDataColumn Telefono1;
		internal Telerik.Windows.Controls.GridViewDataColumn Telefono2;
		internal Telerik.Windows.Controls.GridViewDataColumn Mobil;
		internal Telerik.Windows.Controls.GridViewDataColumn Fax;
		/// <summary>
		/// Every grid on this screen has its own RadDataPager, so paging on one tab does not move
		/// any other tab.
		/// </summary>
		internal Telerik.Windows.Controls.RadDataPager radDataPager1;
		internal System.Windows.Controls.TabItem DadesBancs;
		internal System.Windows.Controls.Grid GridDadesBancaries;
		internal System.Windows.Controls.Button BtnAfegirBanc;
		internal System.Windows.Controls.TextBlock BtAfegirBancText;
		internal System.Windows.Controls.Button BtnModificarBanc;
		internal System.Windows.Controls.TextBlock BtModificarBancText;
		internal System.Windows.Controls.Button BtnEliminarBanc;
		internal System.Windows.Controls.TextBlock BtEliminarBancText;
		internal Telerik.Windows.Controls.RadGridView RadGridBancs;
		internal Telerik.Windows.Controls.GridViewDataColumn Id_BancEntitat;
		internal Telerik.Windows.Controls.GridViewDataColumn Id_Banc;
		/// <summary>
		/// Same default-flag pattern as the address grid, for bank accounts.
		/// </summary>
		internal Telerik.Windows.Controls.GridViewCheckBoxColumn BancPerDefecte;
		internal Telerik.Windows.Controls.GridViewDataColumn BancNomFiscal;
		internal Telerik.Windows.Controls.GridViewDataColumn BancNomComercial;
		internal Telerik.Windows.Controls.GridViewDataColumn BancCodi;
		internal Telerik.Windows.Controls.GridViewDataColumn Oficina;
		/// <summary>
		/// The account is split into bank code, branch, check digits and number, with IBAN shown as
		/// a separate column next to them.
		/// </summary>
		internal Telerik.Windows.Controls.GridViewDataColumn DC;
		internal Telerik.Windows.Controls.GridViewDataColumn NumeroCompte;
		internal Telerik.Windows.Controls.GridViewDataColumn IBAN;
		internal Telerik.Windows.Controls.GridViewDataColumn BancDomicili;
		internal Telerik.Windows.Controls.GridViewDataColumn BancPoblacio;
		internal Telerik.Windows.Controls.GridViewDataColumn BancCP;
		internal Telerik.Windows.Controls.GridViewDataColumn BancProvincia;
		internal Telerik.Windows.Controls.GridViewDataColumn BancTelefon;
		internal Telerik.Windows.Controls.GridViewDataColumn BancFax;
		internal Telerik.Windows.Controls.RadDataPager radDataPager2;
		internal System.Windows.Controls.TabItem TabGrupsColors;
		internal System.Windows.Controls.Grid GridGrupsColors;
		internal System.Windows.Controls.Button BtAfegirGrupColors;
		internal System.Windows.Controls.TextBlock BtAfegirGrupColorsText;
		internal System.Windows.Controls.Button BtnEditarGrupColors;
		internal System.Windows.Controls.TextBlock BtEditarText;
		internal System.Windows.Controls.Button BtEliminarGrupColors;
		internal System.Windows.Controls.TextBlock BtEliminarGrupColorsText;
		/// <summary>
		/// CmbColors and BtnDeleteFilter filter the supplier colour-group grid. The delete button
		/// clears that filter.
		/// </summary>
		internal System.Windows.Controls.ComboBox CmbColors;
		internal System.Windows.Controls.Button BtnDeleteFilter;
		internal Telerik.Windows.Controls.RadGridView RadGridGrupColors;
		internal Telerik.Windows.Controls.GridViewDataColumn Id_ProveidorsGrupsColors;
		internal Telerik.Windows.Controls.GridViewDataColumn Id_GrupColors;
		internal Telerik.Windows.Controls.GridViewDataColumn ColNom;
		internal Telerik.Windows.Controls.RadDataPager radDataPagerGrupColors;
		internal System.Windows.Controls.TabItem TabPressupostos;
		internal System.Windows.Controls.Grid GridPressupostos;
		internal System.Windows.Controls.Button BtnEditarPressupost;
		internal System.Windows.Controls.TextBlock BtEditarPressupostText;
		internal System.Windows.Controls.Button BtnExportarPressupost;
		internal System.Windows.Controls.TextBlock BtExportarTextPressupost;
		/// <summary>
		/// The quote, order and delivery-note grids have the same column set, with prefixes Pres,
		/// Ped and Alb. A column added to one must be added to the others by hand.
		/// </summary>
		internal Telerik.Windows.Controls.RadGridView RadGridPresupuestos;
		internal Telerik.Windows.Controls.GridViewDataColumn PresNumeroDocument;
		internal Telerik.Windows.Controls.GridViewDataColumn PresReferencia;
		internal GridViewDateColumn PresDataDocument;
		/// <summary>
		/// In these three grids, project, tariff and payment method are ComboBox columns, so they
		/// show a looked-up value for an id.
		/// </summary>
		internal Telerik.Windows.Controls.GridViewComboBoxColumn PresProjecte;
		internal Telerik.Windows.Controls.GridViewMaskedTextBoxColumn PresImportBase;
		internal Telerik.Windows.Controls.GridViewMaskedTextBoxColumn PresImportIva;
		internal Telerik.Windows.Controls.GridViewMaskedTextBoxColumn PresRetencio;
		internal Telerik.Windows.Controls.GridViewMaskedTextBoxColumn PresImport;
		internal Telerik.Windows.Controls.GridViewComboBoxColumn PresId_Tarifa;
		internal Telerik.Windows.Controls.GridViewComboBoxColumn PresId_FormaPagament;
		internal Telerik.Windows.Controls.GridViewCheckBoxColumn PresTancat;
		internal Telerik.Windows.Controls.GridViewCheckBoxColumn PresUrgent;
		internal Telerik.Windows.Controls.RadDataPager radDataPagerPresupuestos;
		internal System.Windows.Controls.TabItem TabComandes;
		internal System.Windows.Controls.Grid GridComandes;
		internal System.Windows.Controls.Button BtnEditarComanda;
		internal System.Windows.Controls.TextBlock BtEditarComandaText;
		internal System.Windows.Controls.Button BtnExportarComanda;
		internal System.Windows.Controls.TextBlock BtExportarTextComanda;
		internal Telerik.Windows.Controls.RadGridView RadGridPedidos;
		internal Telerik.Windows.Controls.GridViewDataColumn PedNumeroDocument;
		internal Telerik.Windows.Controls.GridViewDataColumn PedReferencia;
		internal GridViewDateColumn PedDataDocument;
		internal Telerik.Windows.Controls.GridViewComboBoxColumn PedProjecte;
		internal Telerik.Windows.Controls.GridViewMaskedTextBoxColumn PedImportBase;
		internal Telerik.Windows.Controls.GridViewMaskedTextBoxColumn PedImportIva;
		internal Telerik.Windows.Controls.GridViewMaskedTextBoxColumn PedRetencio;
		internal Telerik.Windows.Controls.GridViewMaskedTextBoxColumn PedImport;
		internal Telerik.Windows.Controls.GridViewComboBoxColumn PedId_Tarifa;
		internal Telerik.Windows.Controls.GridViewComboBoxColumn PedId_FormaPagament;
		internal Telerik.Windows.Controls.GridViewCheckBoxColumn PedTancat;
		internal Telerik.Windows.Controls.GridViewCheckBoxColumn PedUrgent;
		internal Telerik.Windows.Controls.RadDataPager radDataPagerPedidos;
		internal System.Windows.Controls.TabItem TabAlbarans;
		internal System.Windows.Controls.Grid GridAlbarans;
		internal System.Windows.Controls.Button BtnEditarAlbara;
		internal System.Windows.Controls.TextBlock BtEditarAlbaraText;
		internal System.Windows.Controls.Button BtnExportarAlbara;
		internal System.Windows.Controls.TextBlock BtExportarTextAlbara;
		internal Telerik.Windows.Controls.RadGridView RadGridAlbarans;
		internal Telerik.Windows.Controls.GridViewDataColumn AlbNumeroDocument;
		internal Telerik.Windows.Controls.GridViewDataColumn AlbReferencia;
		internal GridViewDateColumn AlbDataDocument;
		internal Telerik.Windows.Controls.GridViewComboBoxColumn AlbProjecte;
		internal Telerik.Windows.Controls.GridViewMaskedTextBoxColumn AlbImportBase;
		internal Telerik.Windows.Controls.GridViewMaskedTextBoxColumn AlbImportIva;
		internal Telerik.Windows.Controls.GridViewMaskedTextBoxColumn AlbRetencio;
		internal Telerik.Windows.Controls.GridViewMaskedTextBoxColumn AlbImport;
		internal Telerik.Windows.Controls.GridViewComboBoxColumn AlbId_Tarifa;
		internal Telerik.Windows.Controls.GridViewComboBoxColumn AlbId_FormaPagament;
		internal Telerik.Windows.Controls.GridViewCheckBoxColumn AlbTancat;
		internal Telerik.Windows.Controls.GridViewCheckBoxColumn AlbUrgent;
		internal Telerik.Windows.Controls.RadDataPager radDataPagerAlbarans;
		internal System.Windows.Controls.TabItem TabFactures;
		internal System.Windows.Controls.Grid GridFactures;
		internal System.Windows.Controls.Button BtnEditarFactura;
		internal System.Windows.Controls.TextBlock BtEditarFacturaText;
		internal System.Windows.Controls.Button BtnExportarFacturesPendents;
		internal System.Windows.Controls.TextBlock BtExportarTextFacturesPendents;
		internal Telerik.Windows.Controls.RadGridView RadGridFactures;
		/// <summary>
		/// The invoice grids use plain data columns for project, tariff and payment method instead
		/// of ComboBox columns, so values are shown as they come from the invoice list row.
		/// </summary>
		internal Telerik.Windows.Controls.GridViewDataColumn FacNumeroDocument;
		internal Telerik.Windows.Controls.GridViewDataColumn FacReferencia;
		internal GridViewDateColumn FacDataDocument;
		internal Telerik.Windows.Controls.GridViewDataColumn FacProjecte;
		internal Telerik.Windows.Controls.GridViewMaskedTextBoxColumn FacImportBase;
		internal Telerik.Windows.Controls.GridViewMaskedTextBoxColumn FacImportIva;
		internal Telerik.Windows.Controls.GridViewMaskedTextBoxColumn FacRetencio;
		internal Telerik.Windows.Controls.GridViewMaskedTextBoxColumn FacImport;
		internal Telerik.Windows.Controls.GridViewDataColumn FacId_Tarifa;
		internal Telerik.Windows.Controls.GridViewDataColumn FacId_FormaPagament;
		/// <summary>
		/// Only the invoice grids carry an invoice-state column. Pending and paid invoices are
		/// split across two tabs with matching columns, the second with the "Pagada" suffix.
		/// </summary>
		internal Telerik.Windows.Controls.GridViewDataColumn FacEstatFactura;
		internal Telerik.Windows.Controls.RadDataPager radDataPagerFactures;
		internal System.Windows.Controls.TabItem TabFacturesPagades;
		internal System.Windows.Controls.Grid GridFacturesPagades;
		internal System.Windows.Controls.Button BtnEditarFacturaPagada;
		internal System.Windows.Controls.TextBlock BtEditarFacturaPagadaText;
		internal System.Windows.Controls.Button BtnExportarFacturesPagades;
		internal System.Windows.Controls.TextBlock BtExportarTextFacturesPagades;
		internal Telerik.Windows.Controls.RadGridView RadGridFacturesPagades;
		internal Telerik.Windows.Controls.GridViewDataColumn FacNumeroDocumentPagada;
		internal Telerik.Windows.Controls.GridViewDataColumn FacReferenciaPagada;
		internal GridViewDateColumn FacDataDocumentPagada;
		internal Telerik.Windows.Controls.GridViewDataColumn FacProjectePagada;
		internal Telerik.Windows.Controls.GridViewMaskedTextBoxColumn FacImportBasePagada;
		internal Telerik.Windows.Controls.GridViewMaskedTextBoxColumn FacImportIvaPagada;
		internal Telerik.Windows.Controls.GridViewMaskedTextBoxColumn FacRetencioPagada;
		internal Telerik.Windows.Controls.GridViewMaskedTextBoxColumn FacImportPagada;
		internal Telerik.Windows.Controls.GridViewDataColumn FacId_TarifaPagada;
		internal Telerik.Windows.Controls.GridViewDataColumn FacId_FormaPagamentPagada;
		internal Telerik.Windows.Controls.GridViewDataColumn FacEstatFacturaPagada;
		internal Telerik.Windows.Controls.RadDataPager radDataPagerFacturesPagades;
		internal System.Windows.Controls.TabItem TabRebutsPendents;
		internal System.Windows.Controls.Grid GridRebutsPendents;
		internal System.Windows.Controls.Button BtnEditarRebutPendent;
		internal System.Windows.Controls.TextBlock BtEditarTextRebutPendent;
		internal System.Windows.Controls.Button BtnExportarRebutPendent;
		internal System.Windows.Controls.TextBlock BtExportarTextRebutPendent;
		internal Telerik.Windows.Controls.RadGridView RadGridRebutsPendents;
		internal Telerik.Windows.Controls.GridViewDataColumn Id_RebutPendent;
		internal Telerik.Windows.Controls.GridViewDataColumn Id_DocumentPendent;
		internal Telerik.Windows.Controls.GridViewDataColumn CodiRebutPendent;
		internal GridViewDateColumn DataGeneratPendent;
		internal GridViewDateColumn DataVencimentPendent;
		internal Telerik.Windows.Controls.GridViewComboBoxColumn EstatRebutPendent;
		internal GridViewDateColumn DataPagatPendent;
		internal Telerik.Windows.Controls.GridViewMaskedTextBoxColumn ImportPendent;
		/// <summary>
		/// Pending receipts show both the full amount and the amount still owed.
		/// </summary>
		internal Telerik.Windows.Controls.GridViewMaskedTextBoxColumn ImportPendentPendent;
		internal Telerik.Windows.Controls.RadDataPager radDataPagerRebutsPendents;
		internal System.Windows.Controls.TabItem TabRebutsPagats;
		internal System.Windows.Controls.Grid GridRebutsPagats;
		internal System.Windows.Controls.Button BtnEditarRebutPagat;
		internal System.Windows.Controls.TextBlock BtEditarTextRebutPagat;
		internal System.Windows.Controls.Button BtnExportarRebutPagat;
		internal System.Windows.Controls.TextBlock BtExportarTextRebutPagat;
		internal Telerik.Windows.Controls.RadGridView RadGridRebutsPagats;
		internal Telerik.Windows.Controls.GridViewDataColumn Id_RebutPagat;
		internal Telerik.Windows.Controls.GridViewDataColumn Id_DocumentPagat;
		internal Telerik.Windows.Controls.GridViewDataColumn CodiRebutPagat;
		internal GridViewDateColumn DataGeneratPagat;
		internal GridViewDateColumn DataVencimentPagat;
		internal Telerik.Windows.Controls.GridViewComboBoxColumn EstatRebutPagat;
		internal GridViewDateColumn DataPagatPagat;
		/// <summary>
		/// The paid-receipts grid has only one amount column. There is no remaining-amount column
		/// here, unlike the pending grid.
		/// </summary>
		internal Telerik.Windows.Controls.GridViewMaskedTextBoxColumn ImportPagat;
		internal Telerik.Windows.Controls.RadDataPager radDataPagerRebutsPagat;
		internal System.Windows.Controls.TabItem Google;
		internal System.Windows.Controls.Grid GridMaps;
		/// <summary>
		/// The map tab uses the WPF WebBrowser control, which hosts the system browser engine. Map
		/// display depends on that engine and on network access.
		/// </summary>
		internal System.Windows.Controls.WebBrowser Maps;
		#endregion
    }
}
