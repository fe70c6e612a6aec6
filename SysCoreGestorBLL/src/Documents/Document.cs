using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Sys.CoreGestor.BLL.Documents.Venda;
using Sys.CoreGestor.DAL._base;
using Sys.CoreGestor.DAL.Documents;
using Sys.CoreGestor.DAL.Documents.DSDocumentsTableAdapters;

namespace Sys.CoreGestor.BLL.Documents
{
    /// <summary>
    /// The document row common to every sales document (Documents: type, numbering, totals and the
    /// user who holds it locked). PressupostVenda, AlbaraVenda and FacturaVenda extend it with
    /// their header, lines and line contents in the same DSDocuments.
    /// </summary>
    [System.ComponentModel.DataObject]
    public class Document : CoreObject, IDisposable
    {
        /// <summary>
        /// Document types. 1 to 4 are the types the editor works with (an order is an accepted
        /// quote); the other names are the ones the program uses for the same four or for
        /// documents this program does not edit.
        /// </summary>
        public enum TipusDocument
        {
            Pressupost_Venda = 1, Pressupostos = 1, Presupostos = 1, Pressupost = 1, PressupostVenda = 1, PRESSUPOST = 1, Pressupost_de_venda = 1,
            Comanda_Venda = 2, Comandes = 2, Comanda = 2, ComandaVenda = 2, COMANDA = 2, Comanda_de_venta = 2,
            Albara_Venda = 3, Albarans = 3, Albaras = 3, Albara = 3, AlbaraVenda = 3, AlbaraVenta = 3, ALBARÀ = 3, Albarà_de_venda = 3,
            Factura_Venda = 4, Factures = 4, Factura = 4, FacturaVenda = 4, FACTURA = 4,
            Albaran_de_abono = 5,
            Comanda_de_compra = 6,
            Factura_d_abonament = 7,
            Liquidacio_de_Venda = 8,
            FacturaAnticipada = 9,
            EncarrecClientProveidor = 10,
            AlbaranClientProveidor = 11,
            PressupostAnticipat = 12,
            AlbaraComanda = 13,
            AlbaraEntrada = 14,
            FacturaCompra = 15,
            LiniaComanda = 16,
            AlbaraSortida = 17,
            TiquetTPV = 18,
            PartManteniment = 19,
            FITXATGE = 20
        }

        /// <summary>How a user prints each document (UsuarisEmpreses.ImpressioPressupost, …).</summary>
        // A user's default print options, as SeleccioReport reads them: quotes and orders add 1 for no
        // images and 2 for no customer data; delivery notes add 1 for not priced, 2 for no images and
        // 4 for no customer data; invoices have no options.
        public enum ImpressioPressupost { Pdf = 0, SenseImatges = 1, SenseDades = 2, SenseImatgesSenseDades = 3 }
        public enum ImpressioComanda { Pdf = 0, SenseImatges = 1, SenseDades = 2, SenseImatgesSenseDades = 3 }
        public enum ImpressioAlbara { Pdf = 0, NoValorat = 1, SenseImatges = 2, SenseImatgesNoValorat = 3, SenseDades = 4, SenseDadesNoValorat = 5, SenseDadesSenseImatges = 6, SenseDadesSenseImatgesNoValorat = 7 }
        public enum ImpressioFactura { Pdf = 0 }

        /// <summary>Names of the line tables of a document type, for code that works on any type.</summary>
        public class PropertiesDefinition
        {
            public string HeaderName { get; set; }
            public string LiniesName { get; set; }
            public string LiniesContentName { get; set; }
            public string IdLiniesTableName { get; set; }
        }

        protected DSDocuments _ds = new DSDocuments();
        protected DocumentsTableAdapter _taDocuments = new DocumentsTableAdapter { ClearBeforeFill = false };
        protected DSDocuments.DocumentsRow _filaDocument = null;

        private bool disposed = false;

        #region Constructors

        public Document()
            : base()
        { }

        public Document(String Conn)
            : base(Conn)
        { }

        #endregion

        #region Public Methods

        public override void initializeConnections(string pConnectionString)
        {
            if (Sys.CoreControls.CoreSettings.IsValidConnectionString(pConnectionString)) _taDocuments.Connection.ConnectionString = pConnectionString;
        }

        public override Boolean Save()
        {
            return Save(_ds);
        }

        /// <summary>Writes the document rows; the document types write their header and lines too.</summary>
        public virtual Boolean Save(DSDocuments ds)
        {
            Boolean res = false;
            try
            {
                if (ds.Documents.GetChanges() != null) _taDocuments.Update(ds.Documents);
                res = true;
            }
            catch (Exception e)
            {
                putError(e, "Document.cs", "Save");
            }
            return res;
        }

        public override Boolean ClearDataSet()
        {
            _filaDocument = null;
            _ds.Clear();
            _loaded = false;
            return true;
        }

        public override bool CreateNewMainObject()
        {
            return false;
        }

        public new DSDocuments DataSet
        {
            get { return _ds; }
        }

        protected override System.Data.DataSet MainDataSet
        {
            get { return _ds; }
        }

        public DSDocuments.DocumentsRow FilaDocument
        {
            get { return _filaDocument; }
        }

        /// <summary>
        /// A new line content row of the document line, added to the DataSet. The document types
        /// give their own content table.
        /// </summary>
        public virtual DataRow newRowLineaContent(DSDocuments ds, long Id_Linia, long Id_Article)
        {
            return null;
        }

        #endregion

        #region Static

        /// <summary>The business class of the document type.</summary>
        public static Document getGestor(TipusDocument tipus)
        {
            switch (tipus)
            {
                case TipusDocument.Pressupost_Venda:
                case TipusDocument.Comanda_Venda:
                    return new PressupostVenda();
                case TipusDocument.Albara_Venda:
                    return new AlbaraVenda();
                case TipusDocument.Factura_Venda:
                    return new FacturaVenda();
                default:
                    return new Document();
            }
        }

        public static PropertiesDefinition getPropertiesDefinition(TipusDocument tipus)
        {
            switch (tipus)
            {
                case TipusDocument.Pressupost_Venda:
                case TipusDocument.Comanda_Venda:
                    return new PropertiesDefinition { HeaderName = "PressupostosVenda", LiniesName = "PressupostosVendaLinies", LiniesContentName = "PressupostosVendaLiniesContent", IdLiniesTableName = "Id_PressupostVendaLinia" };
                case TipusDocument.Albara_Venda:
                    return new PropertiesDefinition { HeaderName = "AlbaransVenda", LiniesName = "AlbaransVendaLinies", LiniesContentName = "AlbaransVendaLiniesContent", IdLiniesTableName = "Id_AlbaranVendaLinia" };
                case TipusDocument.Factura_Venda:
                    return new PropertiesDefinition { HeaderName = "FacturesVenda", LiniesName = "FacturesVendaLinies", LiniesContentName = "FacturesVendaLiniesContent", IdLiniesTableName = "Id_FacturaVendaLinia" };
                default:
                    return null;
            }
        }

        /// <summary>Invoice states: 0 pending, 1 partly paid, 2 paid.</summary>
        public static IEnumerable getListEstatFactura()
        {
            return new[]
            {
                new { EstatFactura = 0, Nom = "Pendent" },
                new { EstatFactura = 1, Nom = "Parcial" },
                new { EstatFactura = 2, Nom = "Pagada" }
            }.ToList();
        }

        /// <summary>Receipt states: 0 pending, 1 partly paid, 2 paid.</summary>
        public static IEnumerable getListEstatRebut()
        {
            return new[]
            {
                new { EstatRebut = 0, Nom = "Pendent" },
                new { EstatRebut = 1, Nom = "Parcial" },
                new { EstatRebut = 2, Nom = "Pagat" }
            }.ToList();
        }

        public static IEnumerable getListConfigPressupost()
        {
            return ListImpressio(typeof(ImpressioPressupost));
        }

        public static IEnumerable getListConfigPedido()
        {
            return ListImpressio(typeof(ImpressioComanda));
        }

        public static IEnumerable getListConfigAlbara()
        {
            return ListImpressio(typeof(ImpressioAlbara));
        }

        public static IEnumerable getListConfigFactura()
        {
            return ListImpressio(typeof(ImpressioFactura));
        }

        private static IEnumerable ListImpressio(Type tipus)
        {
            return Enum.GetValues(tipus).Cast<object>().Select(v => new { Impressio = (int)v, Nom = v.ToString() }).ToList();
        }

        #endregion

        #region Save helpers

        /// <summary>A new document row of the type and numbering, with zero totals, locked by the user.</summary>
        protected static DSDocuments.DocumentsRow NewDocumentRow(DSDocuments ds, TipusDocument tipus, long Id_UsuariEmpresa, int Id_Numeracio, string NumeroDocument)
        {
            DSDocuments.DocumentsRow row = ds.Documents.NewDocumentsRow();
            row.TipusDocument = (int)tipus;
            row.Id_Numeracio = Id_Numeracio;
            row.NumeroDocument = NumeroDocument;
            row.VersioDocument = 1;
            row.DataDocument = DateTime.Today;
            row.Id_UsuariBloqueig = Id_UsuariEmpresa;
            row.Import = 0;
            row.ImportBase = 0;
            row.ImportIVA = 0;
            row.ImportRetencio = 0;
            ds.Documents.AddDocumentsRow(row);
            return row;
        }

        /// <summary>
        /// Writes the rows of the table in the given states. Rows that the database numbered give
        /// their new key to the child rows that still hold the temporary one.
        /// </summary>
        protected static void Write<T>(TableAdapterBase<T> ta, T table, DataViewRowState states, string key, params KeyValuePair<DataTable, string>[] childs) where T : DataTable, new()
        {
            DataRow[] rows = table.Select(null, null, states);
            if (rows.Length == 0) return;
            var added = rows.Where(r => r.RowState == DataRowState.Added).Select(r => new { Row = r, Old = r[key] }).ToList();
            ta.Update(rows);
            foreach (var a in added)
                foreach (KeyValuePair<DataTable, string> child in childs)
                    foreach (DataRow row in child.Key.Rows)
                        if (row.RowState != DataRowState.Deleted && Equals(row[child.Value], a.Old)) row[child.Value] = a.Row[key];
        }

        protected static KeyValuePair<DataTable, string> Child(DataTable table, string column)
        {
            return new KeyValuePair<DataTable, string>(table, column);
        }

        protected const DataViewRowState Deleted = DataViewRowState.Deleted;
        protected const DataViewRowState AddedOrChanged = DataViewRowState.Added | DataViewRowState.ModifiedCurrent;

        /// <summary>
        /// Copies the values of the columns both rows have, except the target's key and the named
        /// columns.
        /// </summary>
        protected static void CopyColumns(DataRow from, DataRow to, params string[] skip)
        {
            foreach (DataColumn column in to.Table.Columns)
            {
                if (to.Table.PrimaryKey.Contains(column) || skip.Contains(column.ColumnName) || !from.Table.Columns.Contains(column.ColumnName)) continue;
                to[column] = from[column.ColumnName];
            }
        }

        /// <summary>
        /// Copies the document row and header of another document into the current new one, and
        /// its lines and their contents; each copied line and content keeps the id of the one it
        /// was made from (linkLinia, linkContent).
        /// </summary>
        protected void CopyDocument(Document origen, DataTable headersFrom, DataRow headerTo, string keyHeaderTo,
            DataTable liniesFrom, string keyLiniaFrom, DataTable liniesTo, string linkLinia,
            DataTable contentFrom, string keyContentFrom, DataTable contentTo, string linkContent)
        {
            CopyColumns(origen.FilaDocument, _filaDocument, "TipusDocument", "Id_Numeracio", "NumeroDocument", "VersioDocument", "DataDocument", "Id_UsuariBloqueig", "DataComptabilizat");
            CopyColumns(headersFrom.Rows[0], headerTo, "Id_Document", "Tancat");
            string fkLiniaTo = keyHeaderTo;
            string fkContentTo = liniesTo.PrimaryKey[0].ColumnName;
            foreach (DataRow linia in liniesFrom.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted))
            {
                DataRow nova = liniesTo.NewRow();
                CopyColumns(linia, nova, keyHeaderTo, linkLinia);
                nova[fkLiniaTo] = headerTo[keyHeaderTo];
                nova[linkLinia] = linia[keyLiniaFrom];
                liniesTo.Rows.Add(nova);
                foreach (DataRow content in contentFrom.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && Equals(r[keyLiniaFrom], linia[keyLiniaFrom])))
                {
                    DataRow nouContent = contentTo.NewRow();
                    CopyColumns(content, nouContent, fkContentTo, linkContent);
                    nouContent[fkContentTo] = nova[fkContentTo];
                    nouContent[linkContent] = content[keyContentFrom];
                    contentTo.Rows.Add(nouContent);
                }
            }
        }

        /// <summary>Marks deleted the rows of the table whose column holds the value.</summary>
        protected static void DeleteWhere(DataTable table, string column, object value)
        {
            foreach (DataRow row in table.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted && Equals(r[column], value)).ToArray())
                row.Delete();
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            System.GC.Collect();
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing && !disposed)
            {
                if (_ds != null) _ds.Dispose();
                if (_taDocuments != null) _taDocuments.Dispose();
                _loaded = false;
                disposed = true;
            }
        }

        #endregion

        #region FillData

        public void fillAllDocuments()
        {
            ClearDataSet();
            _taDocuments.Fill(_ds.Documents);
            _loaded = _ds.Documents.Count > 0;
        }

        public void fillDocumentByNumeroDocument(string NumeroDocument)
        {
            ClearDataSet();
            _taDocuments.FillByNumeroDocument(_ds.Documents, NumeroDocument);
            if (_ds.Documents.Count > 0)
            {
                _filaDocument = _ds.Documents[0];
                _loaded = true;
            }
        }

        /// <summary>The documents the user holds locked; at log-off the lock is given back (-1).</summary>
        public void fillDocumentsByUsuariBloqueig(long Id_UsuariBloqueig)
        {
            ClearDataSet();
            _taDocuments.FillByUsuariBloqueig(_ds.Documents, Id_UsuariBloqueig);
            _loaded = _ds.Documents.Count > 0;
        }

        #endregion
    }
}
