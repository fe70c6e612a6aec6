/*
 * Loads rows of the AlbaransVenda tables and view into typed DSDocuments tables. There is one
 * adapter per source, and each method passes a WHERE clause, or a full SELECT, to the base's
 * FillWhere or FillQuery, with at most one value bound as @p0. Lookups that start from a line
 * reach the headers through subqueries on AlbaransVendaLinies. The content adapter reaches its
 * rows through that same table, so these filters rely on its Id_AlbaranVenda, Id_AlbaranVendaLinia
 * and Id_ComandaVendaLinia columns. The caller supplies the DataTable to fill.
 */
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Documents.DSDocumentsTableAdapters
{
    public class AlbaransVendaTableAdapter : TableAdapterBase<DSDocuments.AlbaransVendaDataTable>
    {
        public AlbaransVendaTableAdapter() : base("AlbaransVenda") { }

        public int FillByDocument(DSDocuments.AlbaransVendaDataTable dataTable, long Id_Document)
        {
            return FillWhere(dataTable, "\"Id_Document\" = @p0", Id_Document);
        }

        /// <summary>The header of the document that holds the line.</summary>
        public int FillByLinia(DSDocuments.AlbaransVendaDataTable dataTable, long Id_AlbaranVendaLinia)
        {
            // The subquery yields the header id of the matching line. IN tests membership, so the
            // header is loaded once, and an id with no line loads nothing.
            return FillWhere(dataTable, "\"Id_AlbaranVenda\" IN (SELECT \"Id_AlbaranVenda\" FROM \"AlbaransVendaLinies\" WHERE \"Id_AlbaranVendaLinia\" = @p0)", Id_AlbaranVendaLinia);
        }
        /// <summary>The headers of the documents with a line made from that line.</summary>
        public int FillByLiniaPressupost(DSDocuments.AlbaransVendaDataTable dataTable, long Id_ComandaVendaLinia)
        {
            // Matches lines on their Id_ComandaVendaLinia column, whatever the parameter is
            // called. If three lines of one header carry that id, the header still comes back
            // once, because IN does not join row by row.
            return FillWhere(dataTable, "\"Id_AlbaranVenda\" IN (SELECT \"Id_AlbaranVenda\" FROM \"AlbaransVendaLinies\" WHERE \"Id_ComandaVendaLinia\" = @p0)", Id_ComandaVendaLinia);
        }
    }

    public class AlbaransVendaLiniesTableAdapter : TableAdapterBase<DSDocuments.AlbaransVendaLiniesDataTable>
    {
        public AlbaransVendaLiniesTableAdapter() : base("AlbaransVendaLinies") { }

        public int FillByAlbaranVenda(DSDocuments.AlbaransVendaLiniesDataTable dataTable, long Id_AlbaranVenda)
        {
            // A full statement is built on From so it can carry ORDER BY "Posicio". Lines stored
            // at positions 3, 1, 2 are loaded as 1, 2, 3.
            return FillQuery(dataTable, "SELECT * FROM " + From + " WHERE \"Id_AlbaranVenda\" = @p0 ORDER BY \"Posicio\"", Id_AlbaranVenda);
        }

        public int FillByArticle(DSDocuments.AlbaransVendaLiniesDataTable dataTable, long Id_Article)
        {
            return FillWhere(dataTable, "\"Id_Article\" = @p0", Id_Article);
        }

        public int FillByProveidor(DSDocuments.AlbaransVendaLiniesDataTable dataTable, long Id_Proveidor)
        {
            return FillWhere(dataTable, "\"Id_Proveidor\" = @p0", Id_Proveidor);
        }

        public int FillBySerie(DSDocuments.AlbaransVendaLiniesDataTable dataTable, int Id_Serie)
        {
            return FillWhere(dataTable, "\"Id_Serie\" = @p0", Id_Serie);
        }

        /// <summary>The lines with an article but no picture of their own.</summary>
        public int FillSenseImatge(DSDocuments.AlbaransVendaLiniesDataTable dataTable)
        {
            // Takes no parameter. A line with a null Id_Article is left out even when its
            // ImagenSource is also null.
            return FillWhere(dataTable, "\"Id_Article\" IS NOT NULL AND \"ImagenSource\" IS NULL");
        }
    }

    public class AlbaransVendaLiniesContentTableAdapter : TableAdapterBase<DSDocuments.AlbaransVendaLiniesContentDataTable>
    {
        public AlbaransVendaLiniesContentTableAdapter() : base("AlbaransVendaLiniesContent") { }

        public int FillByAlbaranVenda(DSDocuments.AlbaransVendaLiniesContentDataTable dataTable, long Id_AlbaranVenda)
        {
            // Content rows are filtered by their line id, not by a header id. They are reached
            // through AlbaransVendaLinies: every content row whose Id_AlbaranVendaLinia belongs to
            // a line of that header.
            return FillWhere(dataTable, "\"Id_AlbaranVendaLinia\" IN (SELECT \"Id_AlbaranVendaLinia\" FROM \"AlbaransVendaLinies\" WHERE \"Id_AlbaranVenda\" = @p0)", Id_AlbaranVenda);
        }

        public int FillByArticle(DSDocuments.AlbaransVendaLiniesContentDataTable dataTable, long Id_Article)
        {
            return FillWhere(dataTable, "\"Id_Article\" = @p0", Id_Article);
        }
    }

    public class AlbaransVendaVistaTableAdapter : TableAdapterBase<DSDocuments.AlbaransVendaVistaDataTable>
    {
        public AlbaransVendaVistaTableAdapter() : base("AlbaransVendaVista") { }

        public int FillByClient(DSDocuments.AlbaransVendaVistaDataTable dataTable, long Id_Client)
        {
            return FillWhere(dataTable, "\"Id_Client\" = @p0", Id_Client);
        }

        public int FillByComercial(DSDocuments.AlbaransVendaVistaDataTable dataTable, long Id_Comercial)
        {
            // The same @p0 is tested against both columns, so a row matches when the id is in
            // either one. A row with the id in both columns is still loaded only once.
            return FillWhere(dataTable, "\"Id_Comercial1\" = @p0 OR \"Id_Comercial2\" = @p0", Id_Comercial);
        }

        public int FillByFormaPagament(DSDocuments.AlbaransVendaVistaDataTable dataTable, int Id_FormaPagament)
        {
            return FillWhere(dataTable, "\"Id_FormaPagament\" = @p0", Id_FormaPagament);
        }

        public int FillByProjecte(DSDocuments.AlbaransVendaVistaDataTable dataTable, long Id_Projecte)
        {
            return FillWhere(dataTable, "\"Id_Projecte\" = @p0", Id_Projecte);
        }
    }
}
