/*
 * Adds four typed tables to DSDocuments: AlbaransVenda, AlbaransVendaLinies,
 * AlbaransVendaLiniesContent and AlbaransVendaVista. The tables are linked only by equal id
 * values. A line's Id_AlbaranVenda matches its header's key, and a content row's
 * Id_AlbaranVendaLinia matches its line's key. Each table declares its columns in Build by name
 * and type, and its row class reads and writes them by those same strings, so both must change
 * together. Most columns may hold no value, and the rows pair such columns with Is...Null and
 * Set...Null methods that should be checked before a value is relied on.
 */
using System;
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Documents
{
    public partial class DSDocuments
    {
        /// <summary>
        /// None of these table properties keeps a field. Each read calls Table&lt;T&gt;() for the
        /// table of that type in this set.
        /// </summary>
        public AlbaransVendaDataTable AlbaransVenda
        {
            get { return Table<AlbaransVendaDataTable>(); }
        }

        public AlbaransVendaLiniesDataTable AlbaransVendaLinies
        {
            get { return Table<AlbaransVendaLiniesDataTable>(); }
        }

        public AlbaransVendaLiniesContentDataTable AlbaransVendaLiniesContent
        {
            get { return Table<AlbaransVendaLiniesContentDataTable>(); }
        }

        public AlbaransVendaVistaDataTable AlbaransVendaVista
        {
            get { return Table<AlbaransVendaVistaDataTable>(); }
        }

        /// <summary>
        /// Header rows, keyed by Id_AlbaranVenda. This table has New and Add helpers but no Find
        /// method, so finding a header by id means searching its Rows.
        /// </summary>
        public class AlbaransVendaDataTable : TypedTable<AlbaransVendaRow>
        {
            public AlbaransVendaDataTable() : base("AlbaransVenda") { }

            protected override void Build()
            {
                // This is the key column. AlbaransVendaLinies rows point at it through their own
                // Id_AlbaranVenda column.
                Key<long>("Id_AlbaranVenda");
                // Id_Document is also a column of AlbaransVendaVista, which lets a header be
                // matched to a row of that shape.
                Col<long>("Id_Document");
                Col<long>("Id_Client");
                Col<int>("Id_Tarifa");
                Col<int>("Id_FormaPagament");
                Col<int>("Id_TipusIva");
                Col<long>("Id_Comercial1");
                Col<long>("Id_Comercial2");
                Col<string>("Referencia");
                // Urgent and Tancat are bool columns that can also be null. Each one can therefore
                // be true, false or hold no value at all.
                Col<bool>("Urgent");
                Col<bool>("Tancat");
                // DataEntrega is a DateTime that may be unset, tested with IsDataEntregaNull.
                Col<DateTime>("DataEntrega");
            }

            public AlbaransVendaRow NewAlbaransVendaRow() { return NewTypedRow(); }
            /// <summary>
            /// Rows.Add throws if the row already belongs to a table. Create the row with
            /// NewAlbaransVendaRow, fill it, then add it once.
            /// </summary>
            public void AddAlbaransVendaRow(AlbaransVendaRow row) { Rows.Add(row); }
        }

        public class AlbaransVendaRow : TypedRow
        {
            /// <summary>
            /// The constructor is internal, so code outside this assembly gets header rows only
            /// from NewAlbaransVendaRow.
            /// </summary>
            internal AlbaransVendaRow(DataRowBuilder rb) : base(rb) { }

            public long Id_AlbaranVenda { get { return Get<long>("Id_AlbaranVenda"); } set { Set("Id_AlbaranVenda", value); } }
            public long Id_Document { get { return Get<long>("Id_Document"); } set { Set("Id_Document", value); } }
            public long Id_Client { get { return Get<long>("Id_Client"); } set { Set("Id_Client", value); } }
            public int Id_Tarifa { get { return Get<int>("Id_Tarifa"); } set { Set("Id_Tarifa", value); } }
            public int Id_FormaPagament { get { return Get<int>("Id_FormaPagament"); } set { Set("Id_FormaPagament", value); } }
            public int Id_TipusIva { get { return Get<int>("Id_TipusIva"); } set { Set("Id_TipusIva", value); } }
            public long Id_Comercial1 { get { return Get<long>("Id_Comercial1"); } set { Set("Id_Comercial1", value); } }
            public long Id_Comercial2 { get { return Get<long>("Id_Comercial2"); } set { Set("Id_Comercial2", value); } }
            public string Referencia { get { return Get<string>("Referencia"); } set { Set("Referencia", value); } }
            public bool Urgent { get { return Get<bool>("Urgent"); } set { Set("Urgent", value); } }
            public bool Tancat { get { return Get<bool>("Tancat"); } set { Set("Tancat", value); } }
            public DateTime DataEntrega { get { return Get<DateTime>("DataEntrega"); } set { Set("DataEntrega", value); } }

            /// <summary>
            /// Every column except Id_AlbaranVenda and Id_Document has a null test and a null
            /// setter. Those two ids have no way here to be set to null.
            /// </summary>
            public bool IsId_ClientNull() { return IsNull("Id_Client"); }
            public void SetId_ClientNull() { SetNull("Id_Client"); }
            public bool IsId_TarifaNull() { return IsNull("Id_Tarifa"); }
            public void SetId_TarifaNull() { SetNull("Id_Tarifa"); }
            public bool IsId_FormaPagamentNull() { return IsNull("Id_FormaPagament"); }
            public void SetId_FormaPagamentNull() { SetNull("Id_FormaPagament"); }
            public bool IsId_TipusIvaNull() { return IsNull("Id_TipusIva"); }
            public void SetId_TipusIvaNull() { SetNull("Id_TipusIva"); }
            public bool IsId_Comercial1Null() { return IsNull("Id_Comercial1"); }
            public void SetId_Comercial1Null() { SetNull("Id_Comercial1"); }
            public bool IsId_Comercial2Null() { return IsNull("Id_Comercial2"); }
            public void SetId_Comercial2Null() { SetNull("Id_Comercial2"); }
            public bool IsReferenciaNull() { return IsNull("Referencia"); }
            public void SetReferenciaNull() { SetNull("Referencia"); }
            /// <summary>
            /// A null Urgent is distinct from false. Call IsUrgentNull before treating the property
            /// as a plain bool, and likewise IsTancatNull for Tancat.
            /// </summary>
            public bool IsUrgentNull() { return IsNull("Urgent"); }
            public void SetUrgentNull() { SetNull("Urgent"); }
            public bool IsTancatNull() { return IsNull("Tancat"); }
            public void SetTancatNull() { SetNull("Tancat"); }
            public bool IsDataEntregaNull() { return IsNull("DataEntrega"); }
            public void SetDataEntregaNull() { SetNull("DataEntrega"); }
        }

        /// <summary>
        /// Line rows of a header, keyed by Id_AlbaranVendaLinia and joined to the header through
        /// Id_AlbaranVenda. Next to the current amounts, each row keeps Original and cost amounts
        /// as separate columns. This is the only table in this file with a Remove helper.
        /// </summary>
        public class AlbaransVendaLiniesDataTable : TypedTable<AlbaransVendaLiniesRow>
        {
            public AlbaransVendaLiniesDataTable() : base("AlbaransVendaLinies") { }

            protected override void Build()
            {
                Key<long>("Id_AlbaranVendaLinia");
                // This holds the parent header's key. Nothing in this table checks that a header
                // with this id exists.
                Col<long>("Id_AlbaranVenda");
                // This column may be null, which is tested with IsId_ComandaVendaLiniaNull.
                Col<long>("Id_ComandaVendaLinia");
                // Posicio is a short, so its values must fit between -32768 and 32767.
                Col<short>("Posicio");
                Col<string>("Descripcio");
                Col<string>("ReferenciaArticle");
                Col<string>("Ubicacio");
                Col<long>("Id_Article");
                Col<long>("Id_Proveidor");
                Col<int>("Id_Serie");
                Col<int>("Id_Color");
                Col<decimal>("Alt");
                Col<decimal>("Ample");
                // Quantitat is decimal here but int in AlbaransVendaLiniesContent. Quantities
                // copied between the two tables need a conversion, and a fractional value such as
                // 2.5 cannot go into the content column unchanged.
                Col<decimal>("Quantitat");
                Col<decimal>("ImportUnitari");
                Col<decimal>("ImportUnitariOriginal");
                Col<decimal>("ImportCostOriginal");
                Col<decimal>("ImportModel");
                Col<decimal>("ImportModelOriginal");
                Col<decimal>("ImportIva");
                Col<decimal>("IvaPercentatge");
                Col<decimal>("ImportDescompte");
                // Nothing in this row computes one value from another. ImportLinia, ImportIva and
                // ImportDescompte keep whatever was last set, so code that changes Quantitat or
                // ImportUnitari must also write them. Likewise, ImportUnitari and
                // ImportUnitariOriginal are separate columns, and setting one leaves the other as
                // it was.
                Col<decimal>("ImportLinia");
                Col<decimal>("DescompteLinia");
                Col<decimal>("Descompte");
                Col<string>("Imatge");
                // ImagenSource holds raw bytes and is separate from the string column Imatge.
                // Setting one does not touch the other.
                Col<byte[]>("ImagenSource");
                Col<bool>("Wizard");
                Col<decimal>("PreuCost");
                // PreuCost and PreuCostIvaInclos are stored separately, and neither is derived
                // from the other here.
                Col<decimal>("PreuCostIvaInclos");
            }

            public AlbaransVendaLiniesRow NewAlbaransVendaLiniesRow() { return NewTypedRow(); }
            public void AddAlbaransVendaLiniesRow(AlbaransVendaLiniesRow row) { Rows.Add(row); }
            /// <summary>
            /// DataRowCollection.Remove takes the row out of the table entirely instead of marking
            /// it deleted. After this call no pending delete for the row remains in the table;
            /// calling the row's Delete would keep one.
            /// </summary>
            public void RemoveAlbaransVendaLiniesRow(AlbaransVendaLiniesRow row) { Rows.Remove(row); }
            /// <summary>
            /// The lookup is by the line key only. The lines of one header have to be found by
            /// scanning Rows for a matching Id_AlbaranVenda.
            /// </summary>
            public AlbaransVendaLiniesRow FindById_AlbaranVendaLinia(long Id_AlbaranVendaLinia) { return FindTyped(Id_AlbaranVendaLinia); }
        }

        public class AlbaransVendaLiniesRow : TypedRow
        {
            /// <summary>
            /// The constructor is internal, so lines are created through NewAlbaransVendaLiniesRow.
            /// </summary>
            internal AlbaransVendaLiniesRow(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// Each property passes its column name as a string. A misspelt name still compiles and
            /// only fails when the property is used.
            /// </summary>
            public long Id_AlbaranVendaLinia { get { return Get<long>("Id_AlbaranVendaLinia"); } set { Set("Id_AlbaranVendaLinia", value); } }
            public long Id_AlbaranVenda { get { return Get<long>("Id_AlbaranVenda"); } set { Set("Id_AlbaranVenda", value); } }
            public long Id_ComandaVendaLinia { get { return Get<long>("Id_ComandaVendaLinia"); } set { Set("Id_ComandaVendaLinia", value); } }
            public short Posicio { get { return Get<short>("Posicio"); } set { Set("Posicio", value); } }
            public string Descripcio { get { return Get<string>("Descripcio"); } set { Set("Descripcio", value); } }
            public string ReferenciaArticle { get { return Get<string>("ReferenciaArticle"); } set { Set("ReferenciaArticle", value); } }
            public string Ubicacio { get { return Get<string>("Ubicacio"); } set { Set("Ubicacio", value); } }
            public long Id_Article { get { return Get<long>("Id_Article"); } set { Set("Id_Article", value); } }
            public long Id_Proveidor { get { return Get<long>("Id_Proveidor"); } set { Set("Id_Proveidor", value); } }
            public int Id_Serie { get { return Get<int>("Id_Serie"); } set { Set("Id_Serie", value); } }
            public int Id_Color { get { return Get<int>("Id_Color"); } set { Set("Id_Color", value); } }
            public decimal Alt { get { return Get<decimal>("Alt"); } set { Set("Alt", value); } }
            public decimal Ample { get { return Get<decimal>("Ample"); } set { Set("Ample", value); } }
            public decimal Quantitat { get { return Get<decimal>("Quantitat"); } set { Set("Quantitat", value); } }
            public decimal ImportUnitari { get { return Get<decimal>("ImportUnitari"); } set { Set("ImportUnitari", value); } }
            public decimal ImportUnitariOriginal { get { return Get<decimal>("ImportUnitariOriginal"); } set { Set("ImportUnitariOriginal", value); } }
            public decimal ImportCostOriginal { get { return Get<decimal>("ImportCostOriginal"); } set { Set("ImportCostOriginal", value); } }
            public decimal ImportModel { get { return Get<decimal>("ImportModel"); } set { Set("ImportModel", value); } }
            public decimal ImportModelOriginal { get { return Get<decimal>("ImportModelOriginal"); } set { Set("ImportModelOriginal", value); } }
            public decimal ImportIva { get { return Get<decimal>("ImportIva"); } set { Set("ImportIva", value); } }
            public decimal IvaPercentatge { get { return Get<decimal>("IvaPercentatge"); } set { Set("IvaPercentatge", value); } }
            public decimal ImportDescompte { get { return Get<decimal>("ImportDescompte"); } set { Set("ImportDescompte", value); } }
            public decimal ImportLinia { get { return Get<decimal>("ImportLinia"); } set { Set("ImportLinia", value); } }
            public decimal DescompteLinia { get { return Get<decimal>("DescompteLinia"); } set { Set("DescompteLinia", value); } }
            public decimal Descompte { get { return Get<decimal>("Descompte"); } set { Set("Descompte", value); } }
            public string Imatge { get { return Get<string>("Imatge"); } set { Set("Imatge", value); } }
            public byte[] ImagenSource { get { return Get<byte[]>("ImagenSource"); } set { Set("ImagenSource", value); } }
            public bool Wizard { get { return Get<bool>("Wizard"); } set { Set("Wizard", value); } }
            public decimal PreuCost { get { return Get<decimal>("PreuCost"); } set { Set("PreuCost", value); } }
            public decimal PreuCostIvaInclos { get { return Get<decimal>("PreuCostIvaInclos"); } set { Set("PreuCostIvaInclos", value); } }

            /// <summary>
            /// Every column except the two ids, Id_AlbaranVendaLinia and Id_AlbaranVenda, has a
            /// null test and a null setter. Any amount, dimension or reference on a line may
            /// therefore be missing and should be tested before use.
            /// </summary>
            public bool IsId_ComandaVendaLiniaNull() { return IsNull("Id_ComandaVendaLinia"); }
            public void SetId_ComandaVendaLiniaNull() { SetNull("Id_ComandaVendaLinia"); }
            public bool IsPosicioNull() { return IsNull("Posicio"); }
            public void SetPosicioNull() { SetNull("Posicio"); }
            public bool IsDescripcioNull() { return IsNull("Descripcio"); }
            public void SetDescripcioNull() { SetNull("Descripcio"); }
            public bool IsReferenciaArticleNull() { return IsNull("ReferenciaArticle"); }
            public void SetReferenciaArticleNull() { SetNull("ReferenciaArticle"); }
            public bool IsUbicacioNull() { return IsNull("Ubicacio"); }
            public void SetUbicacioNull() { SetNull("Ubicacio"); }
            public bool IsId_ArticleNull() { return IsNull("Id_Article"); }
            public void SetId_ArticleNull() { SetNull("Id_Article"); }
            public bool IsId_ProveidorNull() { return IsNull("Id_Proveidor"); }
            public void SetId_ProveidorNull() { SetNull("Id_Proveidor"); }
            public bool IsId_SerieNull() { return IsNull("Id_Serie"); }
            public void SetId_SerieNull() { SetNull("Id_Serie"); }
            public bool IsId_ColorNull() { return IsNull("Id_Color"); }
            public void SetId_ColorNull() { SetNull("Id_Color"); }
            public bool IsAltNull() { return IsNull("Alt"); }
            public void SetAltNull() { SetNull("Alt"); }
            public bool IsAmpleNull() { return IsNull("Ample"); }
            public void SetAmpleNull() { SetNull("Ample"); }
            public bool IsQuantitatNull() { return IsNull("Quantitat"); }
            public void SetQuantitatNull() { SetNull("Quantitat"); }
            public bool IsImportUnitariNull() { return IsNull("ImportUnitari"); }
            public void SetImportUnitariNull() { SetNull("ImportUnitari"); }
            public bool IsImportUnitariOriginalNull() { return IsNull("ImportUnitariOriginal"); }
            public void SetImportUnitariOriginalNull() { SetNull("ImportUnitariOriginal"); }
            public bool IsImportCostOriginalNull() { return IsNull("ImportCostOriginal"); }
            public void SetImportCostOriginalNull() { SetNull("ImportCostOriginal"); }
            public bool IsImportModelNull() { return IsNull("ImportModel"); }
            public void SetImportModelNull() { SetNull("ImportModel"); }
            public bool IsImportModelOriginalNull() { return IsNull("ImportModelOriginal"); }
            public void SetImportModelOriginalNull() { SetNull("ImportModelOriginal"); }
            public bool IsImportIvaNull() { return IsNull("ImportIva"); }
            public void SetImportIvaNull() { SetNull("ImportIva"); }
            public bool IsIvaPercentatgeNull() { return IsNull("IvaPercentatge"); }
            public void SetIvaPercentatgeNull() { SetNull("IvaPercentatge"); }
            public bool IsImportDescompteNull() { return IsNull("ImportDescompte"); }
            public void SetImportDescompteNull() { SetNull("ImportDescompte"); }
            public bool IsImportLiniaNull() { return IsNull("ImportLinia"); }
            public void SetImportLiniaNull() { SetNull("ImportLinia"); }
            public bool IsDescompteLiniaNull() { return IsNull("DescompteLinia"); }
            public void SetDescompteLiniaNull() { SetNull("DescompteLinia"); }
            public bool IsDescompteNull() { return IsNull("Descompte"); }
            public void SetDescompteNull() { SetNull("Descompte"); }
            public bool IsImatgeNull() { return IsNull("Imatge"); }
            public void SetImatgeNull() { SetNull("Imatge"); }
            public bool IsImagenSourceNull() { return IsNull("ImagenSource"); }
            public void SetImagenSourceNull() { SetNull("ImagenSource"); }
            public bool IsWizardNull() { return IsNull("Wizard"); }
            public void SetWizardNull() { SetNull("Wizard"); }
            public bool IsPreuCostNull() { return IsNull("PreuCost"); }
            public void SetPreuCostNull() { SetNull("PreuCost"); }
            public bool IsPreuCostIvaInclosNull() { return IsNull("PreuCostIvaInclos"); }
            public void SetPreuCostIvaInclosNull() { SetNull("PreuCostIvaInclos"); }
        }

        /// <summary>
        /// Rows attached to a line through Id_AlbaranVendaLinia. Each carries an optional
        /// Id_ComandaVendaLiniesContent link, article, supplier, series and colour ids, dimensions
        /// and amounts. The table has New and Add helpers but no Find or Remove helper.
        /// </summary>
        public class AlbaransVendaLiniesContentDataTable : TypedTable<AlbaransVendaLiniesContentRow>
        {
            public AlbaransVendaLiniesContentDataTable() : base("AlbaransVendaLiniesContent") { }

            protected override void Build()
            {
                Key<long>("Id_AlbaranVendaLiniesContent");
                Col<long>("Id_AlbaranVendaLinia");
                Col<long>("Id_ComandaVendaLiniesContent");
                // Id_Article has no null test on this row, unlike Id_Article on
                // AlbaransVendaLinies.
                Col<long>("Id_Article");
                Col<long>("Id_Proveidor");
                Col<int>("Id_Serie");
                Col<int>("Id_Color");
                Col<decimal>("Alt");
                Col<decimal>("Ample");
                // Quantitat is int here, so only whole quantities fit, while Alt and Ample stay
                // decimal.
                Col<int>("Quantitat");
                // Import, ImportOriginal, ImportCostOriginal and ImportIva are stored
                // independently, and none is computed from the others in this row.
                Col<decimal>("Import");
                Col<decimal>("ImportOriginal");
                Col<decimal>("ImportCostOriginal");
                Col<decimal>("ImportIva");
                Col<decimal>("IvaPercentatge");
                Col<string>("Referencia");
                Col<string>("Descripcio");
                Col<decimal>("Descompte");
                Col<decimal>("PreuCost");
                Col<int>("Id_TipusCalcul");
                Col<int>("Id_TipusMaterial");
            }

            public AlbaransVendaLiniesContentRow NewAlbaransVendaLiniesContentRow() { return NewTypedRow(); }
            /// <summary>
            /// Rows.Add throws if the row already belongs to a table, so each content row is added
            /// once after being filled.
            /// </summary>
            public void AddAlbaransVendaLiniesContentRow(AlbaransVendaLiniesContentRow row) { Rows.Add(row); }
        }

        public class AlbaransVendaLiniesContentRow : TypedRow
        {
            /// <summary>
            /// The constructor is internal, so content rows come from
            /// NewAlbaransVendaLiniesContentRow.
            /// </summary>
            internal AlbaransVendaLiniesContentRow(DataRowBuilder rb) : base(rb) { }

            public long Id_AlbaranVendaLiniesContent { get { return Get<long>("Id_AlbaranVendaLiniesContent"); } set { Set("Id_AlbaranVendaLiniesContent", value); } }
            public long Id_AlbaranVendaLinia { get { return Get<long>("Id_AlbaranVendaLinia"); } set { Set("Id_AlbaranVendaLinia", value); } }
            public long Id_ComandaVendaLiniesContent { get { return Get<long>("Id_ComandaVendaLiniesContent"); } set { Set("Id_ComandaVendaLiniesContent", value); } }
            public long Id_Article { get { return Get<long>("Id_Article"); } set { Set("Id_Article", value); } }
            public long Id_Proveidor { get { return Get<long>("Id_Proveidor"); } set { Set("Id_Proveidor", value); } }
            public int Id_Serie { get { return Get<int>("Id_Serie"); } set { Set("Id_Serie", value); } }
            public int Id_Color { get { return Get<int>("Id_Color"); } set { Set("Id_Color", value); } }
            public decimal Alt { get { return Get<decimal>("Alt"); } set { Set("Alt", value); } }
            public decimal Ample { get { return Get<decimal>("Ample"); } set { Set("Ample", value); } }
            public int Quantitat { get { return Get<int>("Quantitat"); } set { Set("Quantitat", value); } }
            public decimal Import { get { return Get<decimal>("Import"); } set { Set("Import", value); } }
            public decimal ImportOriginal { get { return Get<decimal>("ImportOriginal"); } set { Set("ImportOriginal", value); } }
            public decimal ImportCostOriginal { get { return Get<decimal>("ImportCostOriginal"); } set { Set("ImportCostOriginal", value); } }
            public decimal ImportIva { get { return Get<decimal>("ImportIva"); } set { Set("ImportIva", value); } }
            public decimal IvaPercentatge { get { return Get<decimal>("IvaPercentatge"); } set { Set("IvaPercentatge", value); } }
            public string Referencia { get { return Get<string>("Referencia"); } set { Set("Referencia", value); } }
            public string Descripcio { get { return Get<string>("Descripcio"); } set { Set("Descripcio", value); } }
            public decimal Descompte { get { return Get<decimal>("Descompte"); } set { Set("Descompte", value); } }
            public decimal PreuCost { get { return Get<decimal>("PreuCost"); } set { Set("PreuCost", value); } }
            public int Id_TipusCalcul { get { return Get<int>("Id_TipusCalcul"); } set { Set("Id_TipusCalcul", value); } }
            public int Id_TipusMaterial { get { return Get<int>("Id_TipusMaterial"); } set { Set("Id_TipusMaterial", value); } }

            /// <summary>
            /// Null pairs cover every column except the key, Id_AlbaranVendaLinia and Id_Article.
            /// </summary>
            public bool IsId_ComandaVendaLiniesContentNull() { return IsNull("Id_ComandaVendaLiniesContent"); }
            public void SetId_ComandaVendaLiniesContentNull() { SetNull("Id_ComandaVendaLiniesContent"); }
            public bool IsId_ProveidorNull() { return IsNull("Id_Proveidor"); }
            public void SetId_ProveidorNull() { SetNull("Id_Proveidor"); }
            public bool IsId_SerieNull() { return IsNull("Id_Serie"); }
            public void SetId_SerieNull() { SetNull("Id_Serie"); }
            public bool IsId_ColorNull() { return IsNull("Id_Color"); }
            public void SetId_ColorNull() { SetNull("Id_Color"); }
            public bool IsAltNull() { return IsNull("Alt"); }
            public void SetAltNull() { SetNull("Alt"); }
            public bool IsAmpleNull() { return IsNull("Ample"); }
            public void SetAmpleNull() { SetNull("Ample"); }
            public bool IsQuantitatNull() { return IsNull("Quantitat"); }
            public void SetQuantitatNull() { SetNull("Quantitat"); }
            public bool IsImportNull() { return IsNull("Import"); }
            public void SetImportNull() { SetNull("Import"); }
            public bool IsImportOriginalNull() { return IsNull("ImportOriginal"); }
            public void SetImportOriginalNull() { SetNull("ImportOriginal"); }
            public bool IsImportCostOriginalNull() { return IsNull("ImportCostOriginal"); }
            public void SetImportCostOriginalNull() { SetNull("ImportCostOriginal"); }
            public bool IsImportIvaNull() { return IsNull("ImportIva"); }
            public void SetImportIvaNull() { SetNull("ImportIva"); }
            public bool IsIvaPercentatgeNull() { return IsNull("IvaPercentatge"); }
            public void SetIvaPercentatgeNull() { SetNull("IvaPercentatge"); }
            public bool IsReferenciaNull() { return IsNull("Referencia"); }
            public void SetReferenciaNull() { SetNull("Referencia"); }
            public bool IsDescripcioNull() { return IsNull("Descripcio"); }
            public void SetDescripcioNull() { SetNull("Descripcio"); }
            public bool IsDescompteNull() { return IsNull("Descompte"); }
            public void SetDescompteNull() { SetNull("Descompte"); }
            public bool IsPreuCostNull() { return IsNull("PreuCost"); }
            public void SetPreuCostNull() { SetNull("PreuCost"); }
            public bool IsId_TipusCalculNull() { return IsNull("Id_TipusCalcul"); }
            public void SetId_TipusCalculNull() { SetNull("Id_TipusCalcul"); }
            public bool IsId_TipusMaterialNull() { return IsNull("Id_TipusMaterial"); }
            public void SetId_TipusMaterialNull() { SetNull("Id_TipusMaterial"); }
        }

        /// <summary>
        /// A flat row shape whose columns overlap those of AlbaransVenda, such as Id_AlbaranVenda,
        /// Id_Client, Id_Tarifa, Referencia, Urgent and DataEntrega. It adds document-level columns
        /// such as NumeroDocument, DataDocument and the Import totals. Build declares no Key, and
        /// the table has no New, Add or Find helpers, so rows can only be located by scanning.
        /// </summary>
        public class AlbaransVendaVistaDataTable : TypedTable<AlbaransVendaVistaRow>
        {
            public AlbaransVendaVistaDataTable() : base("AlbaransVendaVista") { }

            protected override void Build()
            {
                // Id_Document and Id_AlbaranVenda together tie a row to both a document and an
                // AlbaransVenda header. Neither column has a null test.
                Col<long>("Id_Document");
                Col<int>("TipusDocument");
                Col<int>("Id_Numeracio");
                Col<string>("NumeroDocument");
                Col<DateTime>("DataDocument");
                Col<long>("Id_Client");
                Col<int>("Id_Tarifa");
                Col<int>("Id_TipusIva");
                Col<int>("Id_FormaPagament");
                Col<long>("Id_Comercial1");
                Col<long>("Id_Comercial2");
                Col<long>("Id_Projecte");
                // Import, ImportBase, ImportIva and ImportRetencio have no null test, while
                // ImportBaseModificat does.
                Col<decimal>("Import");
                Col<decimal>("ImportBase");
                Col<decimal>("ImportBaseModificat");
                Col<decimal>("ImportIva");
                Col<decimal>("ImportRetencio");
                Col<string>("Referencia");
                Col<long>("Id_UsuariBloqueig");
                Col<DateTime>("DataEntrega");
                // Unlike AlbaransVenda, this shape has no Tancat column, so whether a header is
                // closed is not available from these rows.
                Col<bool>("Urgent");
                Col<long>("Id_AlbaranVenda");
            }

        }

        public class AlbaransVendaVistaRow : TypedRow
        {
            /// <summary>
            /// The constructor is internal, so code outside this assembly cannot construct these
            /// rows directly.
            /// </summary>
            internal AlbaransVendaVistaRow(DataRowBuilder rb) : base(rb) { }

            public long Id_Document { get { return Get<long>("Id_Document"); } set { Set("Id_Document", value); } }
            public int TipusDocument { get { return Get<int>("TipusDocument"); } set { Set("TipusDocument", value); } }
            public int Id_Numeracio { get { return Get<int>("Id_Numeracio"); } set { Set("Id_Numeracio", value); } }
            public string NumeroDocument { get { return Get<string>("NumeroDocument"); } set { Set("NumeroDocument", value); } }
            public DateTime DataDocument { get { return Get<DateTime>("DataDocument"); } set { Set("DataDocument", value); } }
            public long Id_Client { get { return Get<long>("Id_Client"); } set { Set("Id_Client", value); } }
            public int Id_Tarifa { get { return Get<int>("Id_Tarifa"); } set { Set("Id_Tarifa", value); } }
            public int Id_TipusIva { get { return Get<int>("Id_TipusIva"); } set { Set("Id_TipusIva", value); } }
            public int Id_FormaPagament { get { return Get<int>("Id_FormaPagament"); } set { Set("Id_FormaPagament", value); } }
            public long Id_Comercial1 { get { return Get<long>("Id_Comercial1"); } set { Set("Id_Comercial1", value); } }
            public long Id_Comercial2 { get { return Get<long>("Id_Comercial2"); } set { Set("Id_Comercial2", value); } }
            public long Id_Projecte { get { return Get<long>("Id_Projecte"); } set { Set("Id_Projecte", value); } }
            public decimal Import { get { return Get<decimal>("Import"); } set { Set("Import", value); } }
            public decimal ImportBase { get { return Get<decimal>("ImportBase"); } set { Set("ImportBase", value); } }
            public decimal ImportBaseModificat { get { return Get<decimal>("ImportBaseModificat"); } set { Set("ImportBaseModificat", value); } }
            public decimal ImportIva { get { return Get<decimal>("ImportIva"); } set { Set("ImportIva", value); } }
            public decimal ImportRetencio { get { return Get<decimal>("ImportRetencio"); } set { Set("ImportRetencio", value); } }
            public string Referencia { get { return Get<string>("Referencia"); } set { Set("Referencia", value); } }
            public long Id_UsuariBloqueig { get { return Get<long>("Id_UsuariBloqueig"); } set { Set("Id_UsuariBloqueig", value); } }
            public DateTime DataEntrega { get { return Get<DateTime>("DataEntrega"); } set { Set("DataEntrega", value); } }
            public bool Urgent { get { return Get<bool>("Urgent"); } set { Set("Urgent", value); } }
            public long Id_AlbaranVenda { get { return Get<long>("Id_AlbaranVenda"); } set { Set("Id_AlbaranVenda", value); } }

            /// <summary>
            /// Fifteen of the twenty-two columns have null pairs. TipusDocument, the two link ids
            /// and four of the five amount columns do not.
            /// </summary>
            public bool IsId_NumeracioNull() { return IsNull("Id_Numeracio"); }
            public void SetId_NumeracioNull() { SetNull("Id_Numeracio"); }
            public bool IsNumeroDocumentNull() { return IsNull("NumeroDocument"); }
            public void SetNumeroDocumentNull() { SetNull("NumeroDocument"); }
            public bool IsDataDocumentNull() { return IsNull("DataDocument"); }
            public void SetDataDocumentNull() { SetNull("DataDocument"); }
            public bool IsId_ClientNull() { return IsNull("Id_Client"); }
            public void SetId_ClientNull() { SetNull("Id_Client"); }
            public bool IsId_TarifaNull() { return IsNull("Id_Tarifa"); }
            public void SetId_TarifaNull() { SetNull("Id_Tarifa"); }
            public bool IsId_TipusIvaNull() { return IsNull("Id_TipusIva"); }
            public void SetId_TipusIvaNull() { SetNull("Id_TipusIva"); }
            public bool IsId_FormaPagamentNull() { return IsNull("Id_FormaPagament"); }
            public void SetId_FormaPagamentNull() { SetNull("Id_FormaPagament"); }
            public bool IsId_Comercial1Null() { return IsNull("Id_Comercial1"); }
            public void SetId_Comercial1Null() { SetNull("Id_Comercial1"); }
            public bool IsId_Comercial2Null() { return IsNull("Id_Comercial2"); }
            public void SetId_Comercial2Null() { SetNull("Id_Comercial2"); }
            public bool IsId_ProjecteNull() { return IsNull("Id_Projecte"); }
            public void SetId_ProjecteNull() { SetNull("Id_Projecte"); }
            public bool IsImportBaseModificatNull() { return IsNull("ImportBaseModificat"); }
            public void SetImportBaseModificatNull() { SetNull("ImportBaseModificat"); }
            public bool IsReferenciaNull() { return IsNull("Referencia"); }
            public void SetReferenciaNull() { SetNull("Referencia"); }
            public bool IsId_UsuariBloqueigNull() { return IsNull("Id_UsuariBloqueig"); }
            public void SetId_UsuariBloqueigNull() { SetNull("Id_UsuariBloqueig"); }
            public bool IsDataEntregaNull() { return IsNull("DataEntrega"); }
            public void SetDataEntregaNull() { SetNull("DataEntrega"); }
            /// <summary>
            /// Urgent here is a nullable bool, as in AlbaransVenda, and a missing value is not the
            /// same as false.
            /// </summary>
            public bool IsUrgentNull() { return IsNull("Urgent"); }
            public void SetUrgentNull() { SetNull("Urgent"); }
        }
    }
}
