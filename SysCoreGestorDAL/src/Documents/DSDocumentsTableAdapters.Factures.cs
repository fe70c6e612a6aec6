/*
 * Loads the FacturesVenda tables and view. Each method hands one WHERE clause, or a full ordered
 * SELECT, with at most one @p0 value, to the base. Header lookups start from a source line and go
 * through subqueries on FacturesVendaLinies. Content rows are reached through the same lines
 * table. Together these let a caller go from a PressupostosVenda or AlbaransVenda line to the
 * FacturesVenda headers built from it.
 */
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Documents.DSDocumentsTableAdapters
{
    public class FacturesVendaTableAdapter : TableAdapterBase<DSDocuments.FacturesVendaDataTable>
    {
        public FacturesVendaTableAdapter() : base("FacturesVenda") { }

        public int FillByDocument(DSDocuments.FacturesVendaDataTable dataTable, long Id_Document)
        {
            return FillWhere(dataTable, "\"Id_Document\" = @p0", Id_Document);
        }

        /// <summary>The headers of the documents with a line made from that line.</summary>
        public int FillByLiniaPressupost(DSDocuments.FacturesVendaDataTable dataTable, long Id_PressupostosVendaLinia)
        {
            // The column tested is Id_PressupostosVendaLinia of FacturesVendaLinies. A header with
            // several lines taken from the same source line is returned once, because IN tests
            // membership.
            return FillWhere(dataTable, "\"Id_FacturaVenda\" IN (SELECT \"Id_FacturaVenda\" FROM \"FacturesVendaLinies\" WHERE \"Id_PressupostosVendaLinia\" = @p0)", Id_PressupostosVendaLinia);
        }

        /// <summary>The headers of the documents with a line made from that line.</summary>
        public int FillByLiniaAlbara(DSDocuments.FacturesVendaDataTable dataTable, long Id_AlbaranVendaLinia)
        {
            // Same pattern through Id_AlbaranVendaLinia, the line id that
            // AlbaransVendaLiniesTableAdapter loads. A caller can thus see which FacturesVenda
            // headers already use a given AlbaransVenda line; none gives an empty table.
            return FillWhere(dataTable, "\"Id_FacturaVenda\" IN (SELECT \"Id_FacturaVenda\" FROM \"FacturesVendaLinies\" WHERE \"Id_AlbaranVendaLinia\" = @p0)", Id_AlbaranVendaLinia);
        }
    }

    public class FacturesVendaLiniesTableAdapter : TableAdapterBase<DSDocuments.FacturesVendaLiniesDataTable>
    {
        public FacturesVendaLiniesTableAdapter() : base("FacturesVendaLinies") { }

        public int FillByFacturaVenda(DSDocuments.FacturesVendaLiniesDataTable dataTable, long Id_FacturaVenda)
        {
            // Uses a full statement built on From to add ORDER BY "Posicio", so the lines arrive
            // in position order, e.g. stored 2, 1 are loaded as 1, 2.
            return FillQuery(dataTable, "SELECT * FROM " + From + " WHERE \"Id_FacturaVenda\" = @p0 ORDER BY \"Posicio\"", Id_FacturaVenda);
        }

        public int FillByArticle(DSDocuments.FacturesVendaLiniesDataTable dataTable, long Id_Article)
        {
            return FillWhere(dataTable, "\"Id_Article\" = @p0", Id_Article);
        }

        public int FillByProveidor(DSDocuments.FacturesVendaLiniesDataTable dataTable, long Id_Proveidor)
        {
            return FillWhere(dataTable, "\"Id_Proveidor\" = @p0", Id_Proveidor);
        }

        public int FillBySerie(DSDocuments.FacturesVendaLiniesDataTable dataTable, int Id_Serie)
        {
            return FillWhere(dataTable, "\"Id_Serie\" = @p0", Id_Serie);
        }

        /// <summary>The lines with an article but no picture of their own.</summary>
        public int FillSenseImatge(DSDocuments.FacturesVendaLiniesDataTable dataTable)
        {
            // Takes no parameter. Lines whose Id_Article is null never match, whatever their
            // ImagenSource holds.
            return FillWhere(dataTable, "\"Id_Article\" IS NOT NULL AND \"ImagenSource\" IS NULL");
        }
    }

    public class FacturesVendaLiniesContentTableAdapter : TableAdapterBase<DSDocuments.FacturesVendaLiniesContentDataTable>
    {
        public FacturesVendaLiniesContentTableAdapter() : base("FacturesVendaLiniesContent") { }

        public int FillByFacturaVenda(DSDocuments.FacturesVendaLiniesContentDataTable dataTable, long Id_FacturaVenda)
        {
            // Content rows hold only a line id, so the header is reached through
            // FacturesVendaLinies. Every content row of every line of that header is loaded.
            return FillWhere(dataTable, "\"Id_FacturaVendaLinia\" IN (SELECT \"Id_FacturaVendaLinia\" FROM \"FacturesVendaLinies\" WHERE \"Id_FacturaVenda\" = @p0)", Id_FacturaVenda);
        }

        public int FillByArticle(DSDocuments.FacturesVendaLiniesContentDataTable dataTable, long Id_Article)
        {
            return FillWhere(dataTable, "\"Id_Article\" = @p0", Id_Article);
        }
    }

    public class FacturesVendaVistaTableAdapter : TableAdapterBase<DSDocuments.FacturesVendaVistaDataTable>
    {
        public FacturesVendaVistaTableAdapter() : base("FacturesVendaVista") { }

        public int FillByClient(DSDocuments.FacturesVendaVistaDataTable dataTable, long Id_Client)
        {
            return FillWhere(dataTable, "\"Id_Client\" = @p0", Id_Client);
        }

        public int FillByComercial(DSDocuments.FacturesVendaVistaDataTable dataTable, long Id_Comercial)
        {
            // @p0 is compared with both columns, so the id in either Id_Comercial1 or
            // Id_Comercial2 is enough, and each matching row is loaded once.
            return FillWhere(dataTable, "\"Id_Comercial1\" = @p0 OR \"Id_Comercial2\" = @p0", Id_Comercial);
        }

        public int FillByFormaPagament(DSDocuments.FacturesVendaVistaDataTable dataTable, int Id_FormaPagament)
        {
            return FillWhere(dataTable, "\"Id_FormaPagament\" = @p0", Id_FormaPagament);
        }

        public int FillByProjecte(DSDocuments.FacturesVendaVistaDataTable dataTable, long Id_Projecte)
        {
            return FillWhere(dataTable, "\"Id_Projecte\" = @p0", Id_Projecte);
        }
    }
}
