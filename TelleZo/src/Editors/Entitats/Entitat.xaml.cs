using System.Windows;
using System.Windows.Controls;
using System.Drawing;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;
using Sys.CoreGestor.DAL.Entitats.DSEntitatsTableAdapters;
using Sys.CoreGestor.DAL.Entitats;
using Sys.CoreGestor.DAL.Documents.DSDocumentsTableAdapters;
using Sys.CoreGestor.DAL.Documents;
using TelleZo.Editors.Documents;
using System.Printing;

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
		#endregion
    }
}
