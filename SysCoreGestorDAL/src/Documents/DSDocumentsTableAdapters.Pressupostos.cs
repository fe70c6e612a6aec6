/*
 * Loads the PressupostosVenda tables and view. The header adapter can start from a line id through
 * a subquery on PressupostosVendaLinies. The lines adapter sorts by Posicio when loading one
 * header's lines. The content adapter reaches its rows through the lines table, and the view
 * adapter filters by client, comercial, payment form or project. Each method passes one clause or
 * statement, with at most one @p0 value, to the base.
 */
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Documents.DSDocumentsTableAdapters
{
    public class PressupostosVendaTableAdapter : TableAdapterBase<DSDocuments.PressupostosVendaDataTable>
    {
        public PressupostosVendaTableAdapter() : base("PressupostosVenda") { }

        public int FillByDocument(DSDocuments.PressupostosVendaDataTable dataTable, long Id_Document)
        {
            return FillWhere(dataTable, "\"Id_Document\" = @p0", Id_Document);
        }

        /// <summary>The header of the document that holds the line.</summary>
        public int FillByLinia(DSDocuments.PressupostosVendaDataTable dataTable, long Id_PressupostVendaLinia)
        {
            // The subquery yields the Id_PressupostVenda of the line whose id is @p0. An unknown
            // line id loads no header, and IN keeps a header from being loaded twice.
            return FillWhere(dataTable, "\"Id_PressupostVenda\" IN (SELECT \"Id_PressupostVenda\" FROM \"PressupostosVendaLinies\" WHERE \"Id_PressupostVendaLinia\" = @p0)", Id_PressupostVendaLinia);
        }
    }

    public class PressupostosVendaLiniesTableAdapter : TableAdapterBase<DSDocuments.PressupostosVendaLiniesDataTable>
    {
        public PressupostosVendaLiniesTableAdapter() : base("PressupostosVendaLinies") { }

        public int FillByPressupostVenda(DSDocuments.PressupostosVendaLiniesDataTable dataTable, long Id_PressupostVenda)
        {
            // A full statement built on From adds ORDER BY "Posicio", so lines stored at positions
            // 5, 2, 9 are loaded as 2, 5, 9.
            return FillQuery(dataTable, "SELECT * FROM " + From + " WHERE \"Id_PressupostVenda\" = @p0 ORDER BY \"Posicio\"", Id_PressupostVenda);
        }

        public int FillByArticle(DSDocuments.PressupostosVendaLiniesDataTable dataTable, long Id_Article)
        {
            return FillWhere(dataTable, "\"Id_Article\" = @p0", Id_Article);
        }

        public int FillByProveidor(DSDocuments.PressupostosVendaLiniesDataTable dataTable, long Id_Proveidor)
        {
            return FillWhere(dataTable, "\"Id_Proveidor\" = @p0", Id_Proveidor);
        }

        public int FillBySerie(DSDocuments.PressupostosVendaLiniesDataTable dataTable, int Id_Serie)
        {
            return FillWhere(dataTable, "\"Id_Serie\" = @p0", Id_Serie);
        }

        /// <summary>The lines with an article but no picture of their own.</summary>
        public int FillSenseImatge(DSDocuments.PressupostosVendaLiniesDataTable dataTable)
        {
            // Takes no parameter. Lines with a null Id_Article are excluded even when ImagenSource
            // is null too.
            return FillWhere(dataTable, "\"Id_Article\" IS NOT NULL AND \"ImagenSource\" IS NULL");
        }
    }

    public class PressupostosVendaLiniesContentTableAdapter : TableAdapterBase<DSDocuments.PressupostosVendaLiniesContentDataTable>
    {
        public PressupostosVendaLiniesContentTableAdapter() : base("PressupostosVendaLiniesContent") { }

        public int FillByPressupostVenda(DSDocuments.PressupostosVendaLiniesContentDataTable dataTable, long Id_PressupostVenda)
        {
            // Content rows carry only Id_PressupostVendaLinia, so the header's content is found
            // through PressupostosVendaLinies: all content rows of all lines of that header.
            return FillWhere(dataTable, "\"Id_PressupostVendaLinia\" IN (SELECT \"Id_PressupostVendaLinia\" FROM \"PressupostosVendaLinies\" WHERE \"Id_PressupostVenda\" = @p0)", Id_PressupostVenda);
        }

        public int FillByArticle(DSDocuments.PressupostosVendaLiniesContentDataTable dataTable, long Id_Article)
        {
            return FillWhere(dataTable, "\"Id_Article\" = @p0", Id_Article);
        }
    }

    public class PressupostosVendaVistaTableAdapter : TableAdapterBase<DSDocuments.PressupostosVendaVistaDataTable>
    {
        public PressupostosVendaVistaTableAdapter() : base("PressupostosVendaVista") { }

        public int FillByClient(DSDocuments.PressupostosVendaVistaDataTable dataTable, long Id_Client)
        {
            return FillWhere(dataTable, "\"Id_Client\" = @p0", Id_Client);
        }

        public int FillByComercial(DSDocuments.PressupostosVendaVistaDataTable dataTable, long Id_Comercial)
        {
            // One @p0 is compared with both columns, so a row matches if either holds the id, and
            // is loaded once even if both do.
            return FillWhere(dataTable, "\"Id_Comercial1\" = @p0 OR \"Id_Comercial2\" = @p0", Id_Comercial);
        }

        public int FillByFormaPagament(DSDocuments.PressupostosVendaVistaDataTable dataTable, int Id_FormaPagament)
        {
            return FillWhere(dataTable, "\"Id_FormaPagament\" = @p0", Id_FormaPagament);
        }

        public int FillByProjecte(DSDocuments.PressupostosVendaVistaDataTable dataTable, long Id_Projecte)
        {
            return FillWhere(dataTable, "\"Id_Projecte\" = @p0", Id_Projecte);
        }
    }
}
