/*
 * Declares the DSEmpreses typed dataset and its company tables: Empreses, EmpresesConf,
 * EmpresesClients, EmpresesVista and EmpresesUsuarisEntitats. The dataset is split over three
 * partial files, each adding its tables as properties read through the base's Table<T>. Every
 * table lists its columns in Build. Child tables declare their link to Empreses in InitRelations,
 * which EmpresesRow then reads by relation name to list its configuration, clients and users. Rows
 * reach their columns by name through Get, Set and IsNull, so each column name in a Build must
 * match the names the row properties use.
 */
using System;
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Empreses
{
    /// <summary>
    /// The administration database: companies, their configuration (with the company database's
    /// connection string), users, groups and permissions. This file: the companies.
    /// </summary>
    public partial class DSEmpreses : TypedDataSet
    {
        /// <summary>
        /// Company tables. The group, permission and user tables are added by the other parts of
        /// this partial class.
        /// </summary>
        public EmpresesDataTable Empreses { get { return Table<EmpresesDataTable>(); } }
        public EmpresesConfDataTable EmpresesConf { get { return Table<EmpresesConfDataTable>(); } }
        public EmpresesClientsDataTable EmpresesClients { get { return Table<EmpresesClientsDataTable>(); } }
        public EmpresesVistaDataTable EmpresesVista { get { return Table<EmpresesVistaDataTable>(); } }
        public EmpresesUsuarisEntitatsDataTable EmpresesUsuarisEntitats { get { return Table<EmpresesUsuarisEntitatsDataTable>(); } }

        public class EmpresesDataTable : TypedTable<EmpresesRow>
        {
            public EmpresesDataTable() : base("Empreses") { }

            protected override void Build()
            {
                // Id_Empresa is the Key column looked up by FindById_Empresa. The rest are plain
                // columns with their .NET types.
                Key<long>("Id_Empresa");
                Col<string>("NomEmpresa");
                Col<string>("Alias");
                Col<DateTime>("DataCreacio");
            }

            /// <summary>
            /// Exposes the Id_Empresa DataColumn itself, looked up by name, for callers that need
            /// the column object rather than a value.
            /// </summary>
            public DataColumn Id_EmpresaColumn { get { return Columns["Id_Empresa"]; } }

            public EmpresesRow NewEmpresesRow() { return NewTypedRow(); }
            public void AddEmpresesRow(EmpresesRow row) { Rows.Add(row); }
            /// <summary>
            /// Finds a company by its long id through FindTyped.
            /// </summary>
            public EmpresesRow FindById_Empresa(long id_Empresa) { return FindTyped(id_Empresa); }
        }

        public class EmpresesRow : TypedRow
        {
            internal EmpresesRow(DataRowBuilder rb) : base(rb) { }

            public long Id_Empresa { get { return Get<long>("Id_Empresa"); } set { Set("Id_Empresa", value); } }
            public string NomEmpresa { get { return Get<string>("NomEmpresa"); } set { Set("NomEmpresa", value); } }
            public string Alias { get { return Get<string>("Alias"); } set { Set("Alias", value); } }
            public DateTime DataCreacio { get { return Get<DateTime>("DataCreacio"); } set { Set("DataCreacio", value); } }

            /// <summary>
            /// Each of these three methods reads a relation declared by the child table:
            /// EmpresesConf, EmpresesClients and UsuarisEmpreses. The strings must match those
            /// InitRelations names.
            /// </summary>
            public EmpresesConfRow[] GetEmpresesConfRows() { return Children<EmpresesConfRow>("Empreses_EmpresesConf"); }
            public EmpresesClientsRow[] GetEmpresesClientsRows() { return Children<EmpresesClientsRow>("Empreses_EmpresesClients"); }
            public UsuarisEmpresesRow[] GetUsuarisEmpresesRows() { return Children<UsuarisEmpresesRow>("Empreses_UsuarisEmpreses"); }
        }

        public class EmpresesConfDataTable : TypedTable<EmpresesConfRow>
        {
            public EmpresesConfDataTable() : base("EmpresesConf") { }

            protected override void Build()
            {
                // One configuration row per column set, linked to its company by Id_Empresa. Logo
                // is the only byte[] column; the four RGB columns are held as text.
                Key<long>("Id_EmpresaConf");
                Col<long>("Id_Empresa");
                // CadenaConexion is the connection string of the company database. It can be null,
                // which IsCadenaConexionNull reports.
                Col<string>("CadenaConexion");
                Col<bool>("EmpresaCentral");
                Col<bool>("EsborrarDescripcio");
                Col<byte[]>("Logo");
                Col<string>("LOPD");
                Col<bool>("Preu0");
                Col<string>("TextPressupost");
                Col<string>("TextComanda");
                Col<string>("TextAlbara");
                Col<string>("TextFactura");
                Col<string>("RGBHeader");
                Col<string>("RGBHeaderLine");
                Col<string>("RGBFooter");
                Col<string>("RGBFooterLine");
            }

            protected override void InitRelations()
            {
                // Ties each configuration row to its company, so EmpresesRow.GetEmpresesConfRows
                // can list it.
                Relation("Empreses_EmpresesConf", Other("Empreses").Columns["Id_Empresa"], Columns["Id_Empresa"]);
            }

            public EmpresesConfRow NewEmpresesConfRow() { return NewTypedRow(); }
            public void AddEmpresesConfRow(EmpresesConfRow row) { Rows.Add(row); }
        }

        public class EmpresesConfRow : TypedRow
        {
            internal EmpresesConfRow(DataRowBuilder rb) : base(rb) { }

            public long Id_EmpresaConf { get { return Get<long>("Id_EmpresaConf"); } set { Set("Id_EmpresaConf", value); } }
            public long Id_Empresa { get { return Get<long>("Id_Empresa"); } set { Set("Id_Empresa", value); } }
            public string CadenaConexion { get { return Get<string>("CadenaConexion"); } set { Set("CadenaConexion", value); } }
            public bool EmpresaCentral { get { return Get<bool>("EmpresaCentral"); } set { Set("EmpresaCentral", value); } }
            public bool EsborrarDescripcio { get { return Get<bool>("EsborrarDescripcio"); } set { Set("EsborrarDescripcio", value); } }
            /// <summary>
            /// Checks for null first so an empty Logo reads as null. Casting DBNull.Value straight
            /// to byte[] would throw an InvalidCastException.
            /// </summary>
            public byte[] Logo { get { return IsNull("Logo") ? null : (byte[])this["Logo"]; } set { Set("Logo", value); } }
            public string LOPD { get { return Get<string>("LOPD"); } set { Set("LOPD", value); } }
            public bool Preu0 { get { return Get<bool>("Preu0"); } set { Set("Preu0", value); } }
            public string TextPressupost { get { return Get<string>("TextPressupost"); } set { Set("TextPressupost", value); } }
            public string TextComanda { get { return Get<string>("TextComanda"); } set { Set("TextComanda", value); } }
            public string TextAlbara { get { return Get<string>("TextAlbara"); } set { Set("TextAlbara", value); } }
            public string TextFactura { get { return Get<string>("TextFactura"); } set { Set("TextFactura", value); } }
            // The configuration screen binds the same four texts under these names.
            public string Presupuesto { get { return TextPressupost; } set { TextPressupost = value; } }
            /// <summary>
            /// Like Presupuesto, these three aliases have no column of their own. A write through
            /// either name lands in the same Text… column.
            /// </summary>
            public string Pedido { get { return TextComanda; } set { TextComanda = value; } }
            public string Albaran { get { return TextAlbara; } set { TextAlbara = value; } }
            public string Factura { get { return TextFactura; } set { TextFactura = value; } }
            public string RGBHeader { get { return Get<string>("RGBHeader"); } set { Set("RGBHeader", value); } }
            public string RGBHeaderLine { get { return Get<string>("RGBHeaderLine"); } set { Set("RGBHeaderLine", value); } }
            public string RGBFooter { get { return Get<string>("RGBFooter"); } set { Set("RGBFooter", value); } }
            public string RGBFooterLine { get { return Get<string>("RGBFooterLine"); } set { Set("RGBFooterLine", value); } }

            /// <summary>
            /// Each method reports whether its column holds null. Callers can check it before
            /// reading the matching typed property.
            /// </summary>
            public bool IsCadenaConexionNull() { return IsNull("CadenaConexion"); }
            public bool IsTextPressupostNull() { return IsNull("TextPressupost"); }
            public bool IsTextComandaNull() { return IsNull("TextComanda"); }
            public bool IsTextAlbaraNull() { return IsNull("TextAlbara"); }
            public bool IsTextFacturaNull() { return IsNull("TextFactura"); }
            public bool IsRGBHeaderNull() { return IsNull("RGBHeader"); }
            public bool IsRGBHeaderLineNull() { return IsNull("RGBHeaderLine"); }
            public bool IsRGBFooterNull() { return IsNull("RGBFooter"); }
            public bool IsRGBFooterLineNull() { return IsNull("RGBFooterLine"); }
        }

        /// <summary>The client (of the company database) a company is linked to.</summary>
        public class EmpresesClientsDataTable : TypedTable<EmpresesClientsRow>
        {
            public EmpresesClientsDataTable() : base("EmpresesClients") { }

            protected override void Build()
            {
                // The link table holds one Id_Client per row. A company can have several rows,
                // read through GetEmpresesClientsRows.
                Key<long>("Id_EmpresaClient");
                Col<long>("Id_Empresa");
                Col<long>("Id_Client");
            }

            protected override void InitRelations()
            {
                // The name "Empreses_EmpresesClients" must match the one
                // EmpresesRow.GetEmpresesClientsRows reads.
                Relation("Empreses_EmpresesClients", Other("Empreses").Columns["Id_Empresa"], Columns["Id_Empresa"]);
            }

            public EmpresesClientsRow NewEmpresesClientsRow() { return NewTypedRow(); }
            public void AddEmpresesClientsRow(EmpresesClientsRow row) { Rows.Add(row); }
        }

        public class EmpresesClientsRow : TypedRow
        {
            internal EmpresesClientsRow(DataRowBuilder rb) : base(rb) { }

            public long Id_EmpresaClient { get { return Get<long>("Id_EmpresaClient"); } set { Set("Id_EmpresaClient", value); } }
            public long Id_Empresa { get { return Get<long>("Id_Empresa"); } set { Set("Id_Empresa", value); } }
            public long Id_Client { get { return Get<long>("Id_Client"); } set { Set("Id_Client", value); } }
        }

        /// <summary>The list of companies (read-only view).</summary>
        public class EmpresesVistaDataTable : TypedTable<EmpresesVistaRow>
        {
            public EmpresesVistaDataTable() : base("EmpresesVista") { }

            protected override void Build()
            {
                // Declares the same four columns as Empreses, with Id_Empresa as Key. The table
                // adds no create, add, find or relation methods.
                Key<long>("Id_Empresa");
                Col<string>("NomEmpresa");
                Col<string>("Alias");
                Col<DateTime>("DataCreacio");
            }
        }

        public class EmpresesVistaRow : TypedRow
        {
            internal EmpresesVistaRow(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// Both properties have getters only. The view row exposes just Id_Empresa and
            /// NomEmpresa, even though Alias and DataCreacio are loaded into the table.
            /// </summary>
            public long Id_Empresa { get { return Get<long>("Id_Empresa"); } }
            public string NomEmpresa { get { return Get<string>("NomEmpresa"); } }
        }

        /// <summary>The entity (of the company database) a user is linked to.</summary>
        public class EmpresesUsuarisEntitatsDataTable : TypedTable<EmpresesUsuarisEntitatsRow>
        {
            public EmpresesUsuarisEntitatsDataTable() : base("EmpresesUsuarisEntitats") { }

            protected override void Build()
            {
                // Links a user id to an entity id. No relation is declared, so these rows are not
                // reachable from a UsuarisEmpresesRow and are read by scanning or loading by id.
                Key<long>("Id_EmpresaUsuariEntitat");
                Col<long>("Id_UsuariEmpresa");
                Col<long>("Id_Entitat");
            }

            public EmpresesUsuarisEntitatsRow NewEmpresesUsuarisEntitatsRow() { return NewTypedRow(); }
            public void AddEmpresesUsuarisEntitatsRow(EmpresesUsuarisEntitatsRow row) { Rows.Add(row); }
        }

        public class EmpresesUsuarisEntitatsRow : TypedRow
        {
            internal EmpresesUsuarisEntitatsRow(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// The row exposes the two link columns. The Key column Id_EmpresaUsuariEntitat has no
            /// property and is reached only through the table's columns.
            /// </summary>
            public long Id_UsuariEmpresa { get { return Get<long>("Id_UsuariEmpresa"); } set { Set("Id_UsuariEmpresa", value); } }
            public long Id_Entitat { get { return Get<long>("Id_Entitat"); } set { Set("Id_Entitat", value); } }
        }
    }
}
