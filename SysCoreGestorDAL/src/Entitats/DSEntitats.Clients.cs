/*
 * Typed tables and rows for clients: the editable Clients table, the ClientsArticles table that
 * pairs a client id with an article id, and the ClientsVista list, each reached through an
 * accessor on DSEntitats. Columns are declared by name in Build, then read and written through Get
 * and Set using the same name strings. Properties of value types such as decimal, short, int and
 * DateTime cannot hold null, so the Is...Null methods let callers test a column before reading it,
 * and SetDataBloqueigNull is the typed way to store no date. No relation is declared here, so rows
 * offer no typed parent or child navigation.
 */
using System;
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Entitats
{
    /// <summary>Clients, the articles linked to each, and the clients' list.</summary>
    public partial class DSEntitats
    {
        public ClientsDataTable Clients { get { return Table<ClientsDataTable>(); } }
        public ClientsArticlesDataTable ClientsArticles { get { return Table<ClientsArticlesDataTable>(); } }
        public ClientsVistaDataTable ClientsVista { get { return Table<ClientsVistaDataTable>(); } }

        public class ClientsDataTable : TypedTable<ClientsRow>
        {
            public ClientsDataTable() : base("Clients") { }

            protected override void Build()
            {
                // Id_Client is declared with Key and is the value FindById_Client searches; it and
                // Id_Entitat are both long.
                Key<long>("Id_Client");
                Col<long>("Id_Entitat");
                Col<string>("CodiClient");
                Col<DateTime>("DataAlta");
                // The three DescompteComercial columns and DescomptePP are separate decimal
                // columns, and each has its own null test on the row.
                Col<decimal>("DescompteComercial1");
                Col<decimal>("DescompteComercial2");
                Col<decimal>("DescompteComercial3");
                Col<decimal>("DescomptePP");
                // The DiaPago columns are short, so assigning an int needs a cast, for example
                // row.DiaPago1 = (short)15.
                Col<short>("DiaPago1");
                Col<short>("DiaPago2");
                Col<short>("DiaPago3");
                // The two Id_Comercial columns are long like the other entity ids, while the six
                // ids from Id_FormaPagament to Id_TipusClient are int.
                Col<long>("Id_Comercial1");
                Col<long>("Id_Comercial2");
                Col<int>("Id_FormaPagament");
                Col<int>("Id_Llenguatge");
                Col<int>("Id_Publicitat");
                Col<int>("Id_Tarifa");
                Col<int>("Id_TipusIva");
                Col<int>("Id_TipusClient");
                // Retencio and Retencio2 are kept as separate decimals; only Retencio has a null
                // test on the row.
                Col<decimal>("Retencio");
                Col<decimal>("Retencio2");
                Col<string>("TexteDocuments");
                // Col returns the column, so its DefaultValue can be set in place. A new row
                // therefore holds false rather than a database null, ready for the bool property
                // to read.
                Col<bool>("Bloquejat").DefaultValue = false;
                Col<DateTime>("DataBloqueig");
                Col<string>("MotiuBloqueig");
                Col<string>("Comptabilitat");
                Col<decimal>("Risc");
                Col<decimal>("Anticipo");
            }

            /// <summary>
            /// These give column handles only for the key and Id_Entitat, for code that filters or
            /// sorts by DataColumn; every other column is reached by name.
            /// </summary>
            public DataColumn Id_ClientColumn { get { return Columns["Id_Client"]; } }
            public DataColumn Id_EntitatColumn { get { return Columns["Id_Entitat"]; } }

            public ClientsRow NewClientsRow() { return NewTypedRow(); }
            public void AddClientsRow(ClientsRow row) { Rows.Add(row); }
            /// <summary>
            /// Looks a row up by the Key value declared in Build; the argument is long to match
            /// Id_Client.
            /// </summary>
            public ClientsRow FindById_Client(long Id_Client) { return FindTyped(Id_Client); }
        }

        public class ClientsRow : TypedRow
        {
            internal ClientsRow(DataRowBuilder rb) : base(rb) { }

            public long Id_Client { get { return Get<long>("Id_Client"); } set { Set("Id_Client", value); } }
            public long Id_Entitat { get { return Get<long>("Id_Entitat"); } set { Set("Id_Entitat", value); } }
            public string CodiClient { get { return Get<string>("CodiClient"); } set { Set("CodiClient", value); } }
            public DateTime DataAlta { get { return Get<DateTime>("DataAlta"); } set { Set("DataAlta", value); } }
            public decimal DescompteComercial1 { get { return Get<decimal>("DescompteComercial1"); } set { Set("DescompteComercial1", value); } }
            public decimal DescompteComercial2 { get { return Get<decimal>("DescompteComercial2"); } set { Set("DescompteComercial2", value); } }
            public decimal DescompteComercial3 { get { return Get<decimal>("DescompteComercial3"); } set { Set("DescompteComercial3", value); } }
            public decimal DescomptePP { get { return Get<decimal>("DescomptePP"); } set { Set("DescomptePP", value); } }
            public short DiaPago1 { get { return Get<short>("DiaPago1"); } set { Set("DiaPago1", value); } }
            public short DiaPago2 { get { return Get<short>("DiaPago2"); } set { Set("DiaPago2", value); } }
            public short DiaPago3 { get { return Get<short>("DiaPago3"); } set { Set("DiaPago3", value); } }
            public long Id_Comercial1 { get { return Get<long>("Id_Comercial1"); } set { Set("Id_Comercial1", value); } }
            public long Id_Comercial2 { get { return Get<long>("Id_Comercial2"); } set { Set("Id_Comercial2", value); } }
            public int Id_FormaPagament { get { return Get<int>("Id_FormaPagament"); } set { Set("Id_FormaPagament", value); } }
            public int Id_Llenguatge { get { return Get<int>("Id_Llenguatge"); } set { Set("Id_Llenguatge", value); } }
            public int Id_Publicitat { get { return Get<int>("Id_Publicitat"); } set { Set("Id_Publicitat", value); } }
            public int Id_Tarifa { get { return Get<int>("Id_Tarifa"); } set { Set("Id_Tarifa", value); } }
            public int Id_TipusIva { get { return Get<int>("Id_TipusIva"); } set { Set("Id_TipusIva", value); } }
            public int Id_TipusClient { get { return Get<int>("Id_TipusClient"); } set { Set("Id_TipusClient", value); } }
            public decimal Retencio { get { return Get<decimal>("Retencio"); } set { Set("Retencio", value); } }
            public decimal Retencio2 { get { return Get<decimal>("Retencio2"); } set { Set("Retencio2", value); } }
            public string TexteDocuments { get { return Get<string>("TexteDocuments"); } set { Set("TexteDocuments", value); } }
            public bool Bloquejat { get { return Get<bool>("Bloquejat"); } set { Set("Bloquejat", value); } }
            public DateTime DataBloqueig { get { return Get<DateTime>("DataBloqueig"); } set { Set("DataBloqueig", value); } }
            public string MotiuBloqueig { get { return Get<string>("MotiuBloqueig"); } set { Set("MotiuBloqueig", value); } }
            public string Comptabilitat { get { return Get<string>("Comptabilitat"); } set { Set("Comptabilitat", value); } }
            public decimal Risc { get { return Get<decimal>("Risc"); } set { Set("Risc", value); } }
            public decimal Anticipo { get { return Get<decimal>("Anticipo"); } set { Set("Anticipo", value); } }

            /// <summary>
            /// These tests exist because the decimal, short, int and string properties below cannot
            /// report a database null themselves. Check the matching test before reading a column
            /// that may be empty.
            /// </summary>
            public bool IsDescompteComercial1Null() { return IsNull("DescompteComercial1"); }
            public bool IsDescompteComercial2Null() { return IsNull("DescompteComercial2"); }
            public bool IsDescompteComercial3Null() { return IsNull("DescompteComercial3"); }
            public bool IsDescomptePPNull() { return IsNull("DescomptePP"); }
            public bool IsDiaPago1Null() { return IsNull("DiaPago1"); }
            public bool IsDiaPago2Null() { return IsNull("DiaPago2"); }
            public bool IsDiaPago3Null() { return IsNull("DiaPago3"); }
            public bool IsId_Comercial1Null() { return IsNull("Id_Comercial1"); }
            public bool IsId_Comercial2Null() { return IsNull("Id_Comercial2"); }
            public bool IsId_FormaPagamentNull() { return IsNull("Id_FormaPagament"); }
            public bool IsId_LlenguatgeNull() { return IsNull("Id_Llenguatge"); }
            public bool IsId_PublicitatNull() { return IsNull("Id_Publicitat"); }
            public bool IsId_TarifaNull() { return IsNull("Id_Tarifa"); }
            public bool IsId_TipusIvaNull() { return IsNull("Id_TipusIva"); }
            public bool IsRetencioNull() { return IsNull("Retencio"); }
            public bool IsTexteDocumentsNull() { return IsNull("TexteDocuments"); }
            /// <summary>
            /// Stores a database null in DataBloqueig. The DateTime setter cannot do this, because
            /// DateTime is a value type.
            /// </summary>
            public void SetDataBloqueigNull() { SetNull("DataBloqueig"); }
        }

        public class ClientsArticlesDataTable : TypedTable<ClientsArticlesRow>
        {
            public ClientsArticlesDataTable() : base("ClientsArticles") { }

            protected override void Build()
            {
                // The key is Id_ClientArticle alone; Id_Client and Id_Article are plain columns,
                // and no constraint is declared on the pair.
                Key<long>("Id_ClientArticle");
                Col<long>("Id_Client");
                Col<long>("Id_Article");
            }

            /// <summary>
            /// The table has no find method or column handles: rows are created with
            /// NewClientsArticlesRow, added with AddClientsArticlesRow, and reached by going
            /// through Rows.
            /// </summary>
            public ClientsArticlesRow NewClientsArticlesRow() { return NewTypedRow(); }
            public void AddClientsArticlesRow(ClientsArticlesRow row) { Rows.Add(row); }
        }

        public class ClientsArticlesRow : TypedRow
        {
            internal ClientsArticlesRow(DataRowBuilder rb) : base(rb) { }

            public long Id_ClientArticle { get { return Get<long>("Id_ClientArticle"); } set { Set("Id_ClientArticle", value); } }
            public long Id_Client { get { return Get<long>("Id_Client"); } set { Set("Id_Client", value); } }
            public long Id_Article { get { return Get<long>("Id_Article"); } set { Set("Id_Article", value); } }
        }

        /// <summary>Read-only: the clients' list (view "ClientsVista").</summary>
        public class ClientsVistaDataTable : TypedTable<ClientsVistaRow>
        {
            public ClientsVistaDataTable() : base("ClientsVista") { }

            protected override void Build()
            {
                // Id_Client is a plain Col, not a Key, so ClientsVista offers no find by id.
                Col<long>("Id_Client");
                Col<long>("Id_Entitat");
                Col<string>("CodiClient");
                Col<string>("NomFiscal");
                Col<string>("NomComercial");
                Col<string>("DNI");
                Col<string>("Observacions");
                Col<DateTime>("DataAlta");
                Col<string>("Domicili");
                Col<int>("Id_FormaPagament");
                Col<int>("Id_Publicitat");
                Col<int>("Id_Llenguatge");
                Col<int>("Id_Tarifa");
                Col<int>("Id_TipusIva");
                Col<decimal>("Retencio");
                Col<string>("TexteDocuments");
                // Bloquejat gets no DefaultValue here, unlike in Clients, so a list row carries
                // whatever value was loaded into it.
                Col<bool>("Bloquejat");
            }

            public DataColumn Id_ClientColumn { get { return Columns["Id_Client"]; } }
            public DataColumn NomFiscalColumn { get { return Columns["NomFiscal"]; } }
        }

        public class ClientsVistaRow : TypedRow
        {
            internal ClientsVistaRow(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// The read-only properties cover nine of the seventeen columns; the rest, such as DNI
            /// or Domicili, are read by name through the row's indexer.
            /// </summary>
            public long Id_Client { get { return Get<long>("Id_Client"); } }
            public long Id_Entitat { get { return Get<long>("Id_Entitat"); } }
            public string CodiClient { get { return Get<string>("CodiClient"); } }
            public string NomFiscal { get { return Get<string>("NomFiscal"); } }
            public string NomComercial { get { return Get<string>("NomComercial"); } }
            public bool Bloquejat { get { return Get<bool>("Bloquejat"); } }
            public int Id_Llenguatge { get { return Get<int>("Id_Llenguatge"); } }
            public int Id_Tarifa { get { return Get<int>("Id_Tarifa"); } }
            public int Id_TipusIva { get { return Get<int>("Id_TipusIva"); } }

            /// <summary>
            /// Only these three int ids get null tests here. For example, for a client with no
            /// tariff IsId_TarifaNull() returns true, and Id_Tarifa should not be read.
            /// </summary>
            public bool IsId_LlenguatgeNull() { return IsNull("Id_Llenguatge"); }
            public bool IsId_TarifaNull() { return IsNull("Id_Tarifa"); }
            public bool IsId_TipusIvaNull() { return IsNull("Id_TipusIva"); }
        }
    }
}
