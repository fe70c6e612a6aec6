/*
 * Query adapters for the company, user, group and permission tables. Each class binds
 * TableAdapterBase to one table or view by the name passed to the base constructor, then adds
 * filtered fills and count queries. Every fill passes FillWhere a SQL condition that uses the
 * placeholder @p0, together with the value for it, so values travel as parameters while the
 * condition text stays fixed. The count methods go through Scalar and return its raw object, so
 * callers convert the count themselves. Some fills reach across tables with IN subqueries: users
 * link to groups through UsuarisEmpresesGrups, and groups link to permissions through
 * PermisosGrups.
 */
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Empreses.DSEmpresesTableAdapters
{
    public class EmpresesTableAdapter : TableAdapterBase<DSEmpreses.EmpresesDataTable>
    {
        public EmpresesTableAdapter() : base("Empreses") { }

        public int FillByEmpresa(DSEmpreses.EmpresesDataTable dataTable, long Id_Empresa)
        {
            // Identifiers are written in double quotes, the standard SQL form that keeps letter
            // case, so "Id_Empresa" has to match the column's case exactly.
            return FillWhere(dataTable, "\"Id_Empresa\" = @p0", Id_Empresa);
        }

        /// <summary>How many other companies use the alias.</summary>
        public object getCountAlias(string Alias, long Id_Empresa)
        {
            // The <> test leaves out the company's own row, so saving a company again does not
            // count its own alias. Example: companies 1 and 2 both hold alias "A";
            // getCountAlias("A", 1) counts only company 2 and yields 1, so any result above zero
            // means another company already uses the alias.
            return Scalar("SELECT count(*) FROM " + From + " WHERE \"Alias\" = @p0 AND \"Id_Empresa\" <> @p1", Alias, Id_Empresa);
        }
    }

    public class EmpresesConfTableAdapter : TableAdapterBase<DSEmpreses.EmpresesConfDataTable>
    {
        public EmpresesConfTableAdapter() : base("EmpresesConf") { }

        public int FillByEmpresa(DSEmpreses.EmpresesConfDataTable dataTable, long Id_Empresa)
        {
            return FillWhere(dataTable, "\"Id_Empresa\" = @p0", Id_Empresa);
        }
    }

    public class EmpresesClientsTableAdapter : TableAdapterBase<DSEmpreses.EmpresesClientsDataTable>
    {
        public EmpresesClientsTableAdapter() : base("EmpresesClients") { }

        public int FillByEmpresa(DSEmpreses.EmpresesClientsDataTable dataTable, long Id_Empresa)
        {
            return FillWhere(dataTable, "\"Id_Empresa\" = @p0", Id_Empresa);
        }
    }

    public class EmpresesVistaTableAdapter : TableAdapterBase<DSEmpreses.EmpresesVistaDataTable>
    {
        /// <summary>
        /// Adds no query of its own, so only what TableAdapterBase offers is available against
        /// "EmpresesVista".
        /// </summary>
        public EmpresesVistaTableAdapter() : base("EmpresesVista") { }
    }

    public class EmpresesUsuarisEntitatsTableAdapter : TableAdapterBase<DSEmpreses.EmpresesUsuarisEntitatsDataTable>
    {
        public EmpresesUsuarisEntitatsTableAdapter() : base("EmpresesUsuarisEntitats") { }

        public int FillByUsuari(DSEmpreses.EmpresesUsuarisEntitatsDataTable dataTable, long Id_UsuariEmpresa)
        {
            return FillWhere(dataTable, "\"Id_UsuariEmpresa\" = @p0", Id_UsuariEmpresa);
        }
    }

    public class UsuarisEmpresesTableAdapter : TableAdapterBase<DSEmpreses.UsuarisEmpresesDataTable>
    {
        public UsuarisEmpresesTableAdapter() : base("UsuarisEmpreses") { }

        public int FillByUsuari(DSEmpreses.UsuarisEmpresesDataTable dataTable, long Id_UsuariEmpresa)
        {
            return FillWhere(dataTable, "\"Id_UsuariEmpresa\" = @p0", Id_UsuariEmpresa);
        }

        public int FillByLogin(DSEmpreses.UsuarisEmpresesDataTable dataTable, string Login)
        {
            // Login is matched by plain equality, so whether case or trailing spaces matter is
            // decided by the database's own comparison.
            return FillWhere(dataTable, "\"Login\" = @p0", Login);
        }

        public int FillByEmpresa(DSEmpreses.UsuarisEmpresesDataTable dataTable, long Id_Empresa)
        {
            return FillWhere(dataTable, "\"Id_Empresa\" = @p0", Id_Empresa);
        }
    }

    public class UsuarisEmpresesGrupsTableAdapter : TableAdapterBase<DSEmpreses.UsuarisEmpresesGrupsDataTable>
    {
        public UsuarisEmpresesGrupsTableAdapter() : base("UsuarisEmpresesGrups") { }

        public int FillByUsuari(DSEmpreses.UsuarisEmpresesGrupsDataTable dataTable, long Id_UsuariEmpresa)
        {
            return FillWhere(dataTable, "\"Id_UsuariEmpresa\" = @p0", Id_UsuariEmpresa);
        }

        /// <summary>The groups of every user of the company.</summary>
        public int FillByEmpresa(DSEmpreses.UsuarisEmpresesGrupsDataTable dataTable, long Id_Empresa)
        {
            // Filters in two steps: the subquery collects the company's user ids from
            // UsuarisEmpreses, and each UsuarisEmpresesGrups row whose user is among them is
            // filled. IN only tests membership, so each link row comes in at most once, even if
            // the subquery repeats ids. A user with no group adds no rows.
            return FillWhere(dataTable, "\"Id_UsuariEmpresa\" IN (SELECT \"Id_UsuariEmpresa\" FROM \"UsuarisEmpreses\" WHERE \"Id_Empresa\" = @p0)", Id_Empresa);
        }
    }

    public class GrupsTableAdapter : TableAdapterBase<DSEmpreses.GrupsDataTable>
    {
        public GrupsTableAdapter() : base("Grups") { }

        public int FillByGrup(DSEmpreses.GrupsDataTable dataTable, int Id_Grup)
        {
            // Group ids are int here, while company and user ids are long in the adapters above.
            return FillWhere(dataTable, "\"Id_Grup\" = @p0", Id_Grup);
        }

        /// <summary>How many users belong to the group.</summary>
        public object getCountsOfChilds(int Id_Grup)
        {
            // The table name is written out instead of using From, because the rows counted are
            // user–group links in UsuarisEmpresesGrups, not groups. count(*) counts rows, so a
            // user linked twice to the same group counts twice; 0 means no link exists.
            return Scalar("SELECT count(*) FROM \"UsuarisEmpresesGrups\" WHERE \"Id_Grup\" = @p0", Id_Grup);
        }
    }

    public class PermisosTableAdapter : TableAdapterBase<DSEmpreses.PermisosDataTable>
    {
        public PermisosTableAdapter() : base("Permisos") { }

        public int FillByPermiso(DSEmpreses.PermisosDataTable dataTable, int Id_Permiso)
        {
            return FillWhere(dataTable, "\"Id_Permiso\" = @p0", Id_Permiso);
        }

        /// <summary>How many groups hold the permission.</summary>
        public object getCountsOfChilds(int Id_Permiso)
        {
            // Counts link rows in PermisosGrups rather than in this adapter's own table, so the
            // table name is written out.
            return Scalar("SELECT count(*) FROM \"PermisosGrups\" WHERE \"Id_Permiso\" = @p0", Id_Permiso);
        }

        /// <summary>How many other permissions use the access code.</summary>
        public object getCountCodiAccess(string CodiAccess, int Id_Permiso)
        {
            // Follows the same pattern as getCountAlias. Example: when editing permission 5
            // without changing its code, its own row is excluded by <>, so the result is 0 unless
            // another permission shares that code.
            return Scalar("SELECT count(*) FROM " + From + " WHERE \"CodiAccess\" = @p0 AND \"Id_Permiso\" <> @p1", CodiAccess, Id_Permiso);
        }
    }

    public class PermisosGrupsTableAdapter : TableAdapterBase<DSEmpreses.PermisosGrupsDataTable>
    {
        public PermisosGrupsTableAdapter() : base("PermisosGrups") { }

        public int FillByGrup(DSEmpreses.PermisosGrupsDataTable dataTable, int Id_Grup)
        {
            return FillWhere(dataTable, "\"Id_Grup\" = @p0", Id_Grup);
        }

        /// <summary>The permissions of every group the user belongs to.</summary>
        public int FillByUsuari(DSEmpreses.PermisosGrupsDataTable dataTable, long Id_UsuariEmpresa)
        {
            // Walks from user to groups to permissions: the subquery gets every group of the user
            // from UsuarisEmpresesGrups, and the outer filter keeps the PermisosGrups rows of
            // those groups. Rows are group–permission links, so a permission given by two of the
            // user's groups arrives as two rows, and a user in no group gets none.
            return FillWhere(dataTable, "\"Id_Grup\" IN (SELECT \"Id_Grup\" FROM \"UsuarisEmpresesGrups\" WHERE \"Id_UsuariEmpresa\" = @p0)", Id_UsuariEmpresa);
        }
    }
}
