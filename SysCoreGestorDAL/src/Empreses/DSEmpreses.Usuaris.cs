/*
 * Adds the UsuarisEmpreses and UsuarisEmpresesGrups tables to DSEmpreses. A user row belongs to a
 * company through Id_Empresa and can list its group links. The link table ties each user id to an
 * Id_Grup. The relation to Empreses refers to a table declared in another part of this partial
 * class. The relation from users to their group links is declared here and read by the user row.
 */
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Empreses
{
    /// <summary>DSEmpreses: the users of the companies and the groups each user belongs to.</summary>
    public partial class DSEmpreses
    {
        public UsuarisEmpresesDataTable UsuarisEmpreses { get { return Table<UsuarisEmpresesDataTable>(); } }
        public UsuarisEmpresesGrupsDataTable UsuarisEmpresesGrups { get { return Table<UsuarisEmpresesGrupsDataTable>(); } }

        public class UsuarisEmpresesDataTable : TypedTable<UsuarisEmpresesRow>
        {
            public UsuarisEmpresesDataTable() : base("UsuarisEmpreses") { }

            protected override void Build()
            {
                // Id_UsuariEmpresa is the Key column and the one FindById_UsuariEmpresa looks up.
                // Every other column is a plain Col with its .NET type.
                Key<long>("Id_UsuariEmpresa");
                Col<long>("Id_Empresa");
                Col<string>("NomUsuari");
                Col<string>("Login");
                // Only the passwd text is stored in the row; the row does not produce it itself.
                Col<string>("passwd");
                Col<bool>("Active");
                // Logined is a plain bool on the user row. Whatever sets or clears it does so
                // through this column.
                Col<bool>("Logined");
                Col<string>("IdiomaAplicacio");
                // The four Impressio columns are int values, one per document kind. Each can be
                // null, which the IsImpressio…Null methods report.
                Col<int>("ImpressioPressupost");
                Col<int>("ImpressioComanda");
                Col<int>("ImpressioAlbara");
                Col<int>("ImpressioFactura");
            }

            protected override void InitRelations()
            {
                // Links each user to the Empreses row with the same Id_Empresa. The name
                // "Empreses_UsuarisEmpreses" is the one EmpresesRow.GetUsuarisEmpresesRows reads.
                Relation("Empreses_UsuarisEmpreses", Other("Empreses").Columns["Id_Empresa"], Columns["Id_Empresa"]);
            }

            public UsuarisEmpresesRow NewUsuarisEmpresesRow() { return NewTypedRow(); }
            public void AddUsuarisEmpresesRow(UsuarisEmpresesRow row) { Rows.Add(row); }
            /// <summary>
            /// Finds a user by its long id through FindTyped.
            /// </summary>
            public UsuarisEmpresesRow FindById_UsuariEmpresa(long id_UsuariEmpresa) { return FindTyped(id_UsuariEmpresa); }
        }

        public class UsuarisEmpresesRow : TypedRow
        {
            internal UsuarisEmpresesRow(DataRowBuilder rb) : base(rb) { }

            public long Id_UsuariEmpresa { get { return Get<long>("Id_UsuariEmpresa"); } set { Set("Id_UsuariEmpresa", value); } }
            public long Id_Empresa { get { return Get<long>("Id_Empresa"); } set { Set("Id_Empresa", value); } }
            public string NomUsuari { get { return Get<string>("NomUsuari"); } set { Set("NomUsuari", value); } }
            public string Login { get { return Get<string>("Login"); } set { Set("Login", value); } }
            /// <summary>The password, ciphered with Sys.CoreControls.CryptoSystem.</summary>
            public string passwd { get { return Get<string>("passwd"); } set { Set("passwd", value); } }
            public bool Active { get { return Get<bool>("Active"); } set { Set("Active", value); } }
            public bool Logined { get { return Get<bool>("Logined"); } set { Set("Logined", value); } }
            public string IdiomaAplicacio { get { return Get<string>("IdiomaAplicacio"); } set { Set("IdiomaAplicacio", value); } }
            public int ImpressioPressupost { get { return Get<int>("ImpressioPressupost"); } set { Set("ImpressioPressupost", value); } }
            public int ImpressioComanda { get { return Get<int>("ImpressioComanda"); } set { Set("ImpressioComanda", value); } }
            public int ImpressioAlbara { get { return Get<int>("ImpressioAlbara"); } set { Set("ImpressioAlbara", value); } }
            public int ImpressioFactura { get { return Get<int>("ImpressioFactura"); } set { Set("ImpressioFactura", value); } }

            /// <summary>
            /// These five columns may hold null. Callers can test them with these methods before
            /// reading the typed property. Get&lt;T&gt; is read directly for the others.
            /// </summary>
            public bool IsIdiomaAplicacioNull() { return IsNull("IdiomaAplicacio"); }
            public bool IsImpressioPressupostNull() { return IsNull("ImpressioPressupost"); }
            public bool IsImpressioComandaNull() { return IsNull("ImpressioComanda"); }
            public bool IsImpressioAlbaraNull() { return IsNull("ImpressioAlbara"); }
            public bool IsImpressioFacturaNull() { return IsNull("ImpressioFactura"); }

            /// <summary>
            /// Returns the group links whose Id_UsuariEmpresa equals this user's, through the
            /// relation UsuarisEmpresesGrupsDataTable declares. The name must stay in step with
            /// that declaration.
            /// </summary>
            public UsuarisEmpresesGrupsRow[] GetUsuarisEmpresesGrupsRows() { return Children<UsuarisEmpresesGrupsRow>("UsuarisEmpreses_UsuarisEmpresesGrups"); }
        }

        public class UsuarisEmpresesGrupsDataTable : TypedTable<UsuarisEmpresesGrupsRow>
        {
            public UsuarisEmpresesGrupsDataTable() : base("UsuarisEmpresesGrups") { }

            protected override void Build()
            {
                Key<long>("Id_UsuariEmpresaGrup");
                Col<long>("Id_UsuariEmpresa");
                // Id_Grup is an int, matching Grups.Id_Grup, while the user id is a long. No
                // relation to Grups is declared here, so the group row is looked up by id.
                Col<int>("Id_Grup");
            }

            protected override void InitRelations()
            {
                // Declares the relation that GetUsuarisEmpresesGrupsRows reads. Other needs the
                // UsuarisEmpreses table in the same dataset.
                Relation("UsuarisEmpreses_UsuarisEmpresesGrups", Other("UsuarisEmpreses").Columns["Id_UsuariEmpresa"], Columns["Id_UsuariEmpresa"]);
            }

            public UsuarisEmpresesGrupsRow NewUsuarisEmpresesGrupsRow() { return NewTypedRow(); }
            /// <summary>
            /// The link table has no Find method. A user's links come from
            /// GetUsuarisEmpresesGrupsRows.
            /// </summary>
            public void AddUsuarisEmpresesGrupsRow(UsuarisEmpresesGrupsRow row) { Rows.Add(row); }
        }

        public class UsuarisEmpresesGrupsRow : TypedRow
        {
            internal UsuarisEmpresesGrupsRow(DataRowBuilder rb) : base(rb) { }

            public long Id_UsuariEmpresa { get { return Get<long>("Id_UsuariEmpresa"); } set { Set("Id_UsuariEmpresa", value); } }
            public int Id_Grup { get { return Get<int>("Id_Grup"); } set { Set("Id_Grup", value); } }
        }
    }
}
