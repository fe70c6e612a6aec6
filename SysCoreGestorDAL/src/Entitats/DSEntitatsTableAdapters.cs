/*
 * Table adapters that load the entity tables and the client, supplier, sales rep and bank tables
 * and views from the database, each bound to a source name through its base constructor. Most
 * methods pass FillWhere or GetDataWhere a WHERE condition with @p0 (and @p1) placeholders,
 * followed by the values. A few build a whole statement for FillQuery. The getCounts methods
 * return one scalar summed from count subqueries. Fill methods load into a table the caller
 * supplies, while GetData methods return the table themselves.
 */
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Entitats.DSEntitatsTableAdapters
{
    public class EntitatTableAdapter : TableAdapterBase<DSEntitats.EntitatDataTable>
    {
        /// <summary>
        /// The string passed here names the source table this adapter reads.
        /// </summary>
        public EntitatTableAdapter() : base("Entitat") { }

        /// <summary>
        /// Lists every Entitat column except Imatge, so the two SenseImatge fills leave the image
        /// bytes out; any column added to Entitat must be added here as well to appear in those
        /// fills.
        /// </summary>
        private const string SenseImatge = "SELECT \"Id_Entitat\", \"NomFiscal\", \"NomComercial\", \"DNI\", \"WWW\", \"Observacions\", \"DataAlta\" FROM \"Entitat\"";

        public int FillByEntitat(DSEntitats.EntitatDataTable dataTable, long Id_Entitat)
        {
            // The id is sent as parameter @p0, not spliced into the SQL text.
            return FillWhere(dataTable, "\"Id_Entitat\" = @p0", Id_Entitat);
        }

        /// <summary>The entity without its image.</summary>
        public int FillByEntitatSenseImatge(DSEntitats.EntitatDataTable dataTable, long Id_Entitat)
        {
            // Appends its own WHERE clause to the shared column list, so the statement is built
            // here and run through FillQuery rather than FillWhere.
            return FillQuery(dataTable, SenseImatge + " WHERE \"Id_Entitat\" = @p0", Id_Entitat);
        }

        /// <summary>Every entity, without images.</summary>
        public int FillSenseImatge(DSEntitats.EntitatDataTable dataTable)
        {
            // No filter, so every entity is returned, sorted by fiscal name.
            return FillQuery(dataTable, SenseImatge + " ORDER BY \"NomFiscal\"");
        }

        /// <summary>The entities whose fiscal or trade name is the text.</summary>
        public int FillByText(DSEntitats.EntitatDataTable dataTable, string text)
        {
            // The same @p0 is used twice and both comparisons use =, so the text must equal one of
            // the names exactly; partial text finds nothing.
            return FillWhere(dataTable, "\"NomFiscal\" = @p0 OR \"NomComercial\" = @p0", text);
        }

        /// <summary>How many clients, suppliers, sales reps and banks the entity is.</summary>
        public object getCountsOfTipus(long Id_Entitat)
        {
            // The four counts come back as one sum, not separately: an entity that is one client
            // and one supplier gives 1 + 1 + 0 + 0 = 2, and 0 means no row in those four tables
            // points at it. Scalar returns an object, so the caller must convert it.
            return Scalar("SELECT (SELECT count(*) FROM \"Clients\" WHERE \"Id_Entitat\" = @p0) + (SELECT count(*) FROM \"Proveidors\" WHERE \"Id_Entitat\" = @p0) + " +
                "(SELECT count(*) FROM \"Comercials\" WHERE \"Id_Entitat\" = @p0) + (SELECT count(*) FROM \"Bancs\" WHERE \"Id_Entitat\" = @p0)", Id_Entitat);
        }
    }

    public class EntitatDireccioTableAdapter : TableAdapterBase<DSEntitats.EntitatDireccioDataTable>
    {
        public EntitatDireccioTableAdapter() : base("EntitatDireccio") { }

        public int FillByEntitat(DSEntitats.EntitatDireccioDataTable dataTable, long Id_Entitat)
        {
            return FillWhere(dataTable, "\"Id_Entitat\" = @p0", Id_Entitat);
        }
    }

    public class BancsEntitatsTableAdapter : TableAdapterBase<DSEntitats.BancsEntitatsDataTable>
    {
        public BancsEntitatsTableAdapter() : base("BancsEntitats") { }

        public int FillByEntitat(DSEntitats.BancsEntitatsDataTable dataTable, long Id_Entitat)
        {
            return FillWhere(dataTable, "\"Id_Entitat\" = @p0", Id_Entitat);
        }

        /// <summary>The bank accounts held at the bank.</summary>
        public int FillByBanc(DSEntitats.BancsEntitatsDataTable dataTable, int Id_Banc)
        {
            // Uses the same condition that BancsTableAdapter.getCountsOfChilds counts.
            return FillWhere(dataTable, "\"Id_Banc\" = @p0", Id_Banc);
        }
    }

    public class ClientsTableAdapter : TableAdapterBase<DSEntitats.ClientsDataTable>
    {
        public ClientsTableAdapter() : base("Clients") { }

        public int FillByClient(DSEntitats.ClientsDataTable dataTable, long Id_Client)
        {
            return FillWhere(dataTable, "\"Id_Client\" = @p0", Id_Client);
        }

        public int FillByCodi(DSEntitats.ClientsDataTable dataTable, string CodiClient)
        {
            return FillWhere(dataTable, "\"CodiClient\" = @p0", CodiClient);
        }

        public int FillByEntitat(DSEntitats.ClientsDataTable dataTable, long Id_Entitat)
        {
            return FillWhere(dataTable, "\"Id_Entitat\" = @p0", Id_Entitat);
        }

        /// <summary>
        /// Same condition as FillByEntitat, but the adapter returns the table instead of filling
        /// one from the caller.
        /// </summary>
        public DSEntitats.ClientsDataTable GetDataByEntitat(long Id_Entitat)
        {
            return GetDataWhere("\"Id_Entitat\" = @p0", Id_Entitat);
        }

        /// <summary>The clients whose entity has the tax number.</summary>
        public int FillByNIF(DSEntitats.ClientsDataTable dataTable, string DNI)
        {
            // Goes through Entitat: the tax number picks the entities, and every client row of
            // those entities is returned, so one tax number can yield several clients.
            return FillWhere(dataTable, "\"Id_Entitat\" IN (SELECT \"Id_Entitat\" FROM \"Entitat\" WHERE \"DNI\" = @p0)", DNI);
        }

        /// <summary>The clients whose entity has the fiscal or trade name.</summary>
        public int FillByNom(DSEntitats.ClientsDataTable dataTable, string Nom)
        {
            // Exact match against either name of the entity, as in EntitatTableAdapter.FillByText,
            // but it returns client rows instead of entity rows.
            return FillWhere(dataTable, "\"Id_Entitat\" IN (SELECT \"Id_Entitat\" FROM \"Entitat\" WHERE \"NomFiscal\" = @p0 OR \"NomComercial\" = @p0)", Nom);
        }

        /// <summary>How many sales documents use the client.</summary>
        public object getCountsOfChilds(long Id_Client)
        {
            // Sums the rows of the three tables that hold this Id_Client; for example 2 + 0 + 3
            // gives 5. Zero means none of them refers to the client.
            return Scalar("SELECT (SELECT count(*) FROM \"PressupostosVenda\" WHERE \"Id_Client\" = @p0) + " +
                "(SELECT count(*) FROM \"AlbaransVenda\" WHERE \"Id_Client\" = @p0) + " +
                "(SELECT count(*) FROM \"FacturesVenda\" WHERE \"Id_Client\" = @p0)", Id_Client);
        }
    }

    public class ClientsVistaTableAdapter : TableAdapterBase<DSEntitats.ClientsVistaDataTable>
    {
        public ClientsVistaTableAdapter() : base("ClientsVista") { }

        public override int Fill(DSEntitats.ClientsVistaDataTable dataTable)
        {
            // Overrides the base Fill to add ordering by NomFiscal; it selects every column the
            // source exposes.
            return FillQuery(dataTable, "SELECT * FROM " + From + " ORDER BY \"NomFiscal\"");
        }

        public int FillByClient(DSEntitats.ClientsVistaDataTable dataTable, long Id_Client)
        {
            return FillWhere(dataTable, "\"Id_Client\" = @p0", Id_Client);
        }
    }

    public class ClientsArticlesTableAdapter : TableAdapterBase<DSEntitats.ClientsArticlesDataTable>
    {
        public ClientsArticlesTableAdapter() : base("ClientsArticles") { }

        public int FillByClient(DSEntitats.ClientsArticlesDataTable dataTable, long Id_Client)
        {
            return FillWhere(dataTable, "\"Id_Client\" = @p0", Id_Client);
        }

        public int FillByArticleAndCliente(DSEntitats.ClientsArticlesDataTable dataTable, long Id_Article, long Id_Client)
        {
            // The article id binds to @p0 and the client id to @p1, in the order the arguments are
            // passed, so swapping them would compare each value against the wrong column.
            return FillWhere(dataTable, "\"Id_Article\" = @p0 AND \"Id_Client\" = @p1", Id_Article, Id_Client);
        }
    }

    public class ProveidorsTableAdapter : TableAdapterBase<DSEntitats.ProveidorsDataTable>
    {
        public ProveidorsTableAdapter() : base("Proveidors") { }

        public int FillByProveidor(DSEntitats.ProveidorsDataTable dataTable, long Id_Proveidor)
        {
            return FillWhere(dataTable, "\"Id_Proveidor\" = @p0", Id_Proveidor);
        }

        public int FillByCodi(DSEntitats.ProveidorsDataTable dataTable, string CodiProveidor)
        {
            return FillWhere(dataTable, "\"CodiProveidor\" = @p0", CodiProveidor);
        }

        public DSEntitats.ProveidorsDataTable GetDataByEntitat(long Id_Entitat)
        {
            return GetDataWhere("\"Id_Entitat\" = @p0", Id_Entitat);
        }

        public int FillByNIF(DSEntitats.ProveidorsDataTable dataTable, string DNI)
        {
            return FillWhere(dataTable, "\"Id_Entitat\" IN (SELECT \"Id_Entitat\" FROM \"Entitat\" WHERE \"DNI\" = @p0)", DNI);
        }

        /// <summary>How many purchase documents, sales document lines and supplier articles use the supplier.</summary>
        public object getCountsOfChilds(long Id_Proveidor)
        {
            // Seven counts are summed into one number; for example one row in ComandesCompra, two
            // in FacturesVendaLinies and four in ArticlesProveidors give 7. Zero means none of the
            // seven tables holds the supplier's id.
            return Scalar("SELECT (SELECT count(*) FROM \"ComandesCompra\" WHERE \"Id_Proveidor\" = @p0) + " +
                "(SELECT count(*) FROM \"AlbaransCompra\" WHERE \"Id_Proveidor\" = @p0) + " +
                "(SELECT count(*) FROM \"FacturesCompra\" WHERE \"Id_Proveidor\" = @p0) + " +
                "(SELECT count(*) FROM \"PressupostosVendaLinies\" WHERE \"Id_Proveidor\" = @p0) + " +
                "(SELECT count(*) FROM \"AlbaransVendaLinies\" WHERE \"Id_Proveidor\" = @p0) + " +
                "(SELECT count(*) FROM \"FacturesVendaLinies\" WHERE \"Id_Proveidor\" = @p0) + " +
                "(SELECT count(*) FROM \"ArticlesProveidors\" WHERE \"Id_Proveidor\" = @p0)", Id_Proveidor);
        }
    }

    public class ProveidorsVistaTableAdapter : TableAdapterBase<DSEntitats.ProveidorsVistaDataTable>
    {
        public ProveidorsVistaTableAdapter() : base("ProveidorsVista") { }

        public override int Fill(DSEntitats.ProveidorsVistaDataTable dataTable)
        {
            // Same pattern as ClientsVistaTableAdapter.Fill, sorted by NomFiscal.
            return FillQuery(dataTable, "SELECT * FROM " + From + " ORDER BY \"NomFiscal\"");
        }
    }

    public class ProveidorsGrupsColorsTableAdapter : TableAdapterBase<DSEntitats.ProveidorsGrupsColorsDataTable>
    {
        public ProveidorsGrupsColorsTableAdapter() : base("ProveidorsGrupsColors") { }

        public int FillByProveidor(DSEntitats.ProveidorsGrupsColorsDataTable dataTable, long Id_Proveidor)
        {
            return FillWhere(dataTable, "\"Id_Proveidor\" = @p0", Id_Proveidor);
        }

        public int FillByGrupColors(DSEntitats.ProveidorsGrupsColorsDataTable dataTable, int Id_GrupColors)
        {
            return FillWhere(dataTable, "\"Id_GrupColors\" = @p0", Id_GrupColors);
        }
    }

    public class RelacioGrupColorProveidorColorTableAdapter : TableAdapterBase<DSEntitats.RelacioGrupColorProveidorColorDataTable>
    {
        public RelacioGrupColorProveidorColorTableAdapter() : base("RelacioGrupColorProveidorColor") { }

        /// <summary>The colours of all the supplier's colour groups.</summary>
        public int FillByProveidor(DSEntitats.RelacioGrupColorProveidorColorDataTable dataTable, long Id_Proveidor)
        {
            // Reaches the supplier in two steps: the subquery picks the supplier's
            // ProveidorsGrupsColors ids, and the rows linked to any of those ids are returned.
            return FillWhere(dataTable, "\"Id_ProveidorsGrupsColors\" IN (SELECT \"Id_ProveidorsGrupsColors\" FROM \"ProveidorsGrupsColors\" WHERE \"Id_Proveidor\" = @p0)", Id_Proveidor);
        }

        public int FillByColor(DSEntitats.RelacioGrupColorProveidorColorDataTable dataTable, int Id_Color)
        {
            return FillWhere(dataTable, "\"Id_Color\" = @p0", Id_Color);
        }
    }

    public class LlistaProveidorsGrupsColorsTableAdapter : TableAdapterBase<DSEntitats.LlistaProveidorsGrupsColorsDataTable>
    {
        public LlistaProveidorsGrupsColorsTableAdapter() : base("LlistaProveidorsGrupsColors") { }

        public int FillByProveidor(DSEntitats.LlistaProveidorsGrupsColorsDataTable dataTable, long Id_Proveidor)
        {
            // The condition text carries an ORDER BY after the comparison, so the rows come back
            // sorted by Nom.
            return FillWhere(dataTable, "\"Id_Proveidor\" = @p0 ORDER BY \"Nom\"", Id_Proveidor);
        }
    }

    public class ComercialsTableAdapter : TableAdapterBase<DSEntitats.ComercialsDataTable>
    {
        public ComercialsTableAdapter() : base("Comercials") { }

        public int FillByComercial(DSEntitats.ComercialsDataTable dataTable, long Id_Comercial)
        {
            return FillWhere(dataTable, "\"Id_Comercial\" = @p0", Id_Comercial);
        }

        public DSEntitats.ComercialsDataTable GetDataByEntitat(long Id_Entitat)
        {
            return GetDataWhere("\"Id_Entitat\" = @p0", Id_Entitat);
        }

        public int FillByNIF(DSEntitats.ComercialsDataTable dataTable, string DNI)
        {
            return FillWhere(dataTable, "\"Id_Entitat\" IN (SELECT \"Id_Entitat\" FROM \"Entitat\" WHERE \"DNI\" = @p0)", DNI);
        }

        /// <summary>How many clients and sales documents name the sales rep.</summary>
        public object getCountsOfChilds(long Id_Comercial)
        {
            // Each table is checked on both sales rep columns at once, and a row counts once even
            // when the rep fills both slots: a client with the rep in Id_Comercial1 and
            // Id_Comercial2 adds 1, not 2.
            return Scalar("SELECT (SELECT count(*) FROM \"Clients\" WHERE @p0 IN (\"Id_Comercial1\", \"Id_Comercial2\")) + " +
                "(SELECT count(*) FROM \"PressupostosVenda\" WHERE @p0 IN (\"Id_Comercial1\", \"Id_Comercial2\")) + " +
                "(SELECT count(*) FROM \"AlbaransVenda\" WHERE @p0 IN (\"Id_Comercial1\", \"Id_Comercial2\")) + " +
                "(SELECT count(*) FROM \"FacturesVenda\" WHERE @p0 IN (\"Id_Comercial1\", \"Id_Comercial2\"))", Id_Comercial);
        }
    }

    public class ComercialsVistaTableAdapter : TableAdapterBase<DSEntitats.ComercialsVistaDataTable>
    {
        public ComercialsVistaTableAdapter() : base("ComercialsVista") { }

        public override int Fill(DSEntitats.ComercialsVistaDataTable dataTable)
        {
            return FillQuery(dataTable, "SELECT * FROM " + From + " ORDER BY \"NomFiscal\"");
        }
    }

    public class BancsTableAdapter : TableAdapterBase<DSEntitats.BancsDataTable>
    {
        public BancsTableAdapter() : base("Bancs") { }

        public int FillByBanc(DSEntitats.BancsDataTable dataTable, int Id_Banc)
        {
            return FillWhere(dataTable, "\"Id_Banc\" = @p0", Id_Banc);
        }

        public DSEntitats.BancsDataTable GetDataByEntitat(long Id_Entitat)
        {
            return GetDataWhere("\"Id_Entitat\" = @p0", Id_Entitat);
        }

        public int FillByNIF(DSEntitats.BancsDataTable dataTable, string DNI)
        {
            // Same tax-number subquery through Entitat as the client, supplier and sales rep
            // lookups.
            return FillWhere(dataTable, "\"Id_Entitat\" IN (SELECT \"Id_Entitat\" FROM \"Entitat\" WHERE \"DNI\" = @p0)", DNI);
        }

        /// <summary>How many bank accounts are held at the bank.</summary>
        public object getCountsOfChilds(int Id_Banc)
        {
            // A single count with no sum: the BancsEntitats accounts whose Id_Banc matches, which
            // are the same rows that BancsEntitatsTableAdapter.FillByBanc loads.
            return Scalar("SELECT count(*) FROM \"BancsEntitats\" WHERE \"Id_Banc\" = @p0", Id_Banc);
        }
    }

    public class BancsVistaTableAdapter : TableAdapterBase<DSEntitats.BancsVistaDataTable>
    {
        public BancsVistaTableAdapter() : base("BancsVista") { }

        public override int Fill(DSEntitats.BancsVistaDataTable dataTable)
        {
            // Same pattern as the other view adapters, sorted by NomFiscal.
            return FillQuery(dataTable, "SELECT * FROM " + From + " ORDER BY \"NomFiscal\"");
        }
    }
}
