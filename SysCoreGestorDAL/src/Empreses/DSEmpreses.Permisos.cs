/*
 * Adds the Grups, Permisos and PermisosGrups tables to the DSEmpreses typed dataset. Each table
 * declares its columns in Build and offers typed create, add and, for two of them, find-by-id
 * methods. PermisosGrups is the link table: its InitRelations ties Id_Grup to Grups and Id_Permiso
 * to Permisos. A GrupsRow walks to its link rows through one relation, and a link row walks to its
 * PermisosRow through the other. The relation names are plain strings shared between the declaring
 * table and the rows that use them.
 */
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Empreses
{
    /// <summary>DSEmpreses: the groups, the permissions (access codes) and what each group may do with each one.</summary>
    public partial class DSEmpreses
    {
        /// <summary>
        /// Each property returns the dataset's table of that type through the base's
        /// Table&lt;T&gt;.
        /// </summary>
        public GrupsDataTable Grups { get { return Table<GrupsDataTable>(); } }
        public PermisosDataTable Permisos { get { return Table<PermisosDataTable>(); } }
        public PermisosGrupsDataTable PermisosGrups { get { return Table<PermisosGrupsDataTable>(); } }

        public class GrupsDataTable : TypedTable<GrupsRow>
        {
            public GrupsDataTable() : base("Grups") { }

            protected override void Build()
            {
                // Id_Grup is declared with Key and Nom with Col. The Find method below looks rows
                // up by the Id_Grup value.
                Key<int>("Id_Grup");
                Col<string>("Nom");
            }

            public GrupsRow NewGrupsRow() { return NewTypedRow(); }
            public void AddGrupsRow(GrupsRow row) { Rows.Add(row); }
            /// <summary>
            /// Looks a group up by its int id through the base's FindTyped.
            /// </summary>
            public GrupsRow FindById_Grup(int id_Grup) { return FindTyped(id_Grup); }
        }

        public class GrupsRow : TypedRow
        {
            internal GrupsRow(DataRowBuilder rb) : base(rb) { }

            public int Id_Grup { get { return Get<int>("Id_Grup"); } set { Set("Id_Grup", value); } }
            public string Nom { get { return Get<string>("Nom"); } set { Set("Nom", value); } }

            /// <summary>
            /// The name "Grups_PermisosGrups" must match the relation declared in
            /// PermisosGrupsDataTable.InitRelations. Renaming one without the other breaks this
            /// lookup.
            /// </summary>
            public PermisosGrupsRow[] GetPermisosGrupsRows() { return Children<PermisosGrupsRow>("Grups_PermisosGrups"); }
        }

        public class PermisosDataTable : TypedTable<PermisosRow>
        {
            public PermisosDataTable() : base("Permisos") { }

            protected override void Build()
            {
                Key<int>("Id_Permiso");
                Col<string>("CodiAccess");
                Col<string>("Nom");
            }

            public PermisosRow NewPermisosRow() { return NewTypedRow(); }
            public void AddPermisosRow(PermisosRow row) { Rows.Add(row); }
            /// <summary>
            /// Looks a permission up by its int Id_Permiso through FindTyped.
            /// </summary>
            public PermisosRow FindById_Permiso(int id_Permiso) { return FindTyped(id_Permiso); }
        }

        public class PermisosRow : TypedRow
        {
            internal PermisosRow(DataRowBuilder rb) : base(rb) { }

            public int Id_Permiso { get { return Get<int>("Id_Permiso"); } set { Set("Id_Permiso", value); } }
            public string CodiAccess { get { return Get<string>("CodiAccess"); } set { Set("CodiAccess", value); } }
            public string Nom { get { return Get<string>("Nom"); } set { Set("Nom", value); } }
        }

        public class PermisosGrupsDataTable : TypedTable<PermisosGrupsRow>
        {
            public PermisosGrupsDataTable() : base("PermisosGrups") { }

            protected override void Build()
            {
                Key<int>("Id_PermisGrup");
                Col<int>("Id_Grup");
                Col<int>("Id_Permiso");
                // Seven bool flags per group and permission pair: FullAccess, Access and one per
                // kind of operation.
                Col<bool>("FullAccess");
                Col<bool>("Access");
                Col<bool>("Inserting");
                Col<bool>("Updating");
                Col<bool>("Selecting");
                Col<bool>("Deleting");
                Col<bool>("Locking");
            }

            protected override void InitRelations()
            {
                // Other finds the Grups and Permisos tables in the same DSEmpreses, so those
                // tables must be part of this dataset. The two names used here are the ones
                // GetPermisosGrupsRows and the PermisosRow property look up.
                Relation("Grups_PermisosGrups", Other("Grups").Columns["Id_Grup"], Columns["Id_Grup"]);
                Relation("Permisos_PermisosGrups", Other("Permisos").Columns["Id_Permiso"], Columns["Id_Permiso"]);
            }

            public PermisosGrupsRow NewPermisosGrupsRow() { return NewTypedRow(); }
            /// <summary>
            /// This table has no Find method. Rows are reached through a group's
            /// GetPermisosGrupsRows or by scanning.
            /// </summary>
            public void AddPermisosGrupsRow(PermisosGrupsRow row) { Rows.Add(row); }
        }

        public class PermisosGrupsRow : TypedRow
        {
            internal PermisosGrupsRow(DataRowBuilder rb) : base(rb) { }

            public int Id_Grup { get { return Get<int>("Id_Grup"); } set { Set("Id_Grup", value); } }
            public int Id_Permiso { get { return Get<int>("Id_Permiso"); } set { Set("Id_Permiso", value); } }
            public bool FullAccess { get { return Get<bool>("FullAccess"); } set { Set("FullAccess", value); } }
            public bool Access { get { return Get<bool>("Access"); } set { Set("Access", value); } }
            public bool Inserting { get { return Get<bool>("Inserting"); } set { Set("Inserting", value); } }
            public bool Updating { get { return Get<bool>("Updating"); } set { Set("Updating", value); } }
            public bool Selecting { get { return Get<bool>("Selecting"); } set { Set("Selecting", value); } }
            public bool Deleting { get { return Get<bool>("Deleting"); } set { Set("Deleting", value); } }
            /// <summary>A user whose group has this set may be logged in more than once (the login does not mark the user).</summary>
            public bool Locking { get { return Get<bool>("Locking"); } set { Set("Locking", value); } }

            /// <summary>The permission (bound as PermisosRow.Nom / PermisosRow.CodiAccess).</summary>
            public PermisosRow PermisosRow { get { return Parent<PermisosRow>("Permisos_PermisosGrups"); } }
        }
    }
}
