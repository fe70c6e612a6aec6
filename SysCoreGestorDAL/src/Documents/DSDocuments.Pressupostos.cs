/*
 * Declares the typed schema for the PressupostosVenda group of tables inside the partial
 * DSDocuments set: a header table, its lines, per-line content rows, a flat Vista table and a
 * three-column ComandesVendaLinies table. Each table class lists its columns once in Build through
 * Key<T> and Col<T>. Its row class reads and writes the same columns by name through Get<T>, Set,
 * IsNull and SetNull from the TypedTable and TypedRow bases. Rows are linked only by matching id
 * values: lines carry Id_PressupostVenda, and content rows carry Id_PressupostVendaLinia. No
 * price, total or tax is computed here; every amount holds whatever the caller stores.
 */
using System;
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Documents
{
    public partial class DSDocuments
    {
        /// <summary>
        /// Like the four accessors after it, this returns Table&lt;PressupostosVendaDataTable&gt;()
        /// from the base, keyed by the table type. The table a caller gets is whatever that generic
        /// lookup keeps for the type, and the property adds no state of its own.
        /// </summary>
        public PressupostosVendaDataTable PressupostosVenda
        {
            get { return Table<PressupostosVendaDataTable>(); }
        }

        /// <summary>
        /// Line rows for the header table above; each line points back to its header only through
        /// its Id_PressupostVenda value.
        /// </summary>
        public PressupostosVendaLiniesDataTable PressupostosVendaLinies
        {
            get { return Table<PressupostosVendaLiniesDataTable>(); }
        }

        /// <summary>
        /// Content rows sit one level below PressupostosVendaLinies and hang under a line through
        /// their Id_PressupostVendaLinia value.
        /// </summary>
        public PressupostosVendaLiniesContentDataTable PressupostosVendaLiniesContent
        {
            get { return Table<PressupostosVendaLiniesContentDataTable>(); }
        }

        /// <summary>
        /// Flat table mixing document-level columns with the header key; unlike the other tables
        /// here, its Build declares no key column.
        /// </summary>
        public PressupostosVendaVistaDataTable PressupostosVendaVista
        {
            get { return Table<PressupostosVendaVistaDataTable>(); }
        }

        /// <summary>
        /// Only three columns are declared for this table: a line id, the Id_ComandaVenda it
        /// belongs to and its ImportLinia.
        /// </summary>
        public ComandesVendaLiniesDataTable ComandesVendaLinies
        {
            get { return Table<ComandesVendaLiniesDataTable>(); }
        }

        /// <summary>
        /// Header table. The string passed to the base constructor is the table name, and Build
        /// below fixes the column set that the row properties read by name.
        /// </summary>
        public class PressupostosVendaDataTable : TypedTable<PressupostosVendaRow>
        {
            public PressupostosVendaDataTable() : base("PressupostosVenda") { }

            /// <summary>
            /// Declares the columns in order; Key&lt;long&gt; marks Id_PressupostVenda as the key
            /// column and the rest are plain columns. Each name here must match the string used by
            /// the matching PressupostosVendaRow property, because rows look columns up by that
            /// text, so renaming only one side breaks the accessor.
            /// </summary>
            protected override void Build()
            {
                Key<long>("Id_PressupostVenda");
                // Id_Document, Id_Client and the other Id_ columns are stored as raw numbers;
                // nothing in this Build ties them to another table.
                Col<long>("Id_Document");
                Col<long>("Id_Client");
                Col<int>("Id_Tarifa");
                Col<int>("Id_FormaPagament");
                Col<int>("Id_TipusIva");
                // Two separate commercial ids, both long; each has its own null helpers on the
                // row, so either can be left empty on its own.
                Col<long>("Id_Comercial1");
                Col<long>("Id_Comercial2");
                Col<string>("Referencia");
                Col<bool>("Urgent");
                // Tancat is the one flag here with no IsTancatNull/SetTancatNull pair on the row,
                // while Urgent has one.
                Col<bool>("Tancat");
                // Six DateTime columns follow, and each has an Is...Null and Set...Null pair, so
                // an unset date can be told apart from any real value.
                Col<DateTime>("DataAcceptacio");
                Col<DateTime>("DataCancelacio");
                Col<DateTime>("DataCompres");
                Col<DateTime>("DataConfirmacio");
                Col<DateTime>("DataEntrega");
                Col<DateTime>("DataEnviament");
            }

            /// <summary>
            /// Hands out a row shaped by this table's Build; it is not part of the table until
            /// AddPressupostosVendaRow is called with it.
            /// </summary>
            public PressupostosVendaRow NewPressupostosVendaRow() { return NewTypedRow(); }
            /// <summary>
            /// Adds through the row collection. As with ADO.NET's DataRowCollection.Add, a row
            /// created by another table, or one already added, is refused with an exception. This
            /// table offers no Find or Remove helper, unlike PressupostosVendaLiniesDataTable.
            /// </summary>
            public void AddPressupostosVendaRow(PressupostosVendaRow row) { Rows.Add(row); }
        }

        /// <summary>
        /// Strongly typed view of one header row. Each property forwards to Get&lt;T&gt; or Set
        /// with the column name as a string, so the property type must agree with the Col&lt;T&gt;
        /// type declared in Build.
        /// </summary>
        public class PressupostosVendaRow : TypedRow
        {
            /// <summary>
            /// The constructor is internal, so code outside this assembly cannot build rows
            /// directly and must get them through NewPressupostosVendaRow.
            /// </summary>
            internal PressupostosVendaRow(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// The key column. Changing it does not update line rows that still hold the old value,
            /// since nothing links them beyond the number.
            /// </summary>
            public long Id_PressupostVenda { get { return Get<long>("Id_PressupostVenda"); } set { Set("Id_PressupostVenda", value); } }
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
            public DateTime DataAcceptacio { get { return Get<DateTime>("DataAcceptacio"); } set { Set("DataAcceptacio", value); } }
            public DateTime DataCancelacio { get { return Get<DateTime>("DataCancelacio"); } set { Set("DataCancelacio", value); } }
            public DateTime DataCompres { get { return Get<DateTime>("DataCompres"); } set { Set("DataCompres", value); } }
            public DateTime DataConfirmacio { get { return Get<DateTime>("DataConfirmacio"); } set { Set("DataConfirmacio", value); } }
            public DateTime DataEntrega { get { return Get<DateTime>("DataEntrega"); } set { Set("DataEntrega", value); } }
            public DateTime DataEnviament { get { return Get<DateTime>("DataEnviament"); } set { Set("DataEnviament", value); } }

            /// <summary>
            /// Null helpers cover Id_Client through DataEnviament except Tancat, and
            /// Id_PressupostVenda and Id_Document have none. What a typed getter gives for a null
            /// cell is decided by Get&lt;T&gt;, so where a column may be empty, test its Is...Null
            /// method before reading the property.
            /// </summary>
            public bool IsId_ClientNull() { return IsNull("Id_Client"); }
            /// <summary>
            /// Set...Null writes a null into the cell; the property setters cannot do this for
            /// value types such as long, int, bool or DateTime.
            /// </summary>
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
            public bool IsUrgentNull() { return IsNull("Urgent"); }
            public void SetUrgentNull() { SetNull("Urgent"); }
            public bool IsDataAcceptacioNull() { return IsNull("DataAcceptacio"); }
            public void SetDataAcceptacioNull() { SetNull("DataAcceptacio"); }
            public bool IsDataCancelacioNull() { return IsNull("DataCancelacio"); }
            public void SetDataCancelacioNull() { SetNull("DataCancelacio"); }
            public bool IsDataCompresNull() { return IsNull("DataCompres"); }
            public void SetDataCompresNull() { SetNull("DataCompres"); }
            public bool IsDataConfirmacioNull() { return IsNull("DataConfirmacio"); }
            public void SetDataConfirmacioNull() { SetNull("DataConfirmacio"); }
            public bool IsDataEntregaNull() { return IsNull("DataEntrega"); }
            public void SetDataEntregaNull() { SetNull("DataEntrega"); }
            public bool IsDataEnviamentNull() { return IsNull("DataEnviament"); }
            public void SetDataEnviamentNull() { SetNull("DataEnviament"); }
        }

        /// <summary>
        /// Line table keyed by Id_PressupostVendaLinia; it is the only table here with both Remove
        /// and Find helpers.
        /// </summary>
        public class PressupostosVendaLiniesDataTable : TypedTable<PressupostosVendaLiniesRow>
        {
            public PressupostosVendaLiniesDataTable() : base("PressupostosVendaLinies") { }

            /// <summary>
            /// Declares the line columns. The matching PressupostosVendaLiniesRow properties use
            /// the same names and CLR types, so any change of name or type has to be made in both
            /// places.
            /// </summary>
            protected override void Build()
            {
                Key<long>("Id_PressupostVendaLinia");
                // Holds the header key as a plain value, so a line belongs to the header whose
                // Id_PressupostVenda equals it; nothing here checks that such a header exists.
                Col<long>("Id_PressupostVenda");
                // Posicio is a short, so positions are bounded by the Int16 range, at most 32767.
                Col<short>("Posicio");
                Col<string>("Descripcio");
                Col<string>("ReferenciaArticle");
                Col<string>("Ubicacio");
                Col<long>("Id_Article");
                Col<long>("Id_Proveidor");
                Col<int>("Id_Serie");
                Col<int>("Id_Color");
                // Alt, Ample and Quantitat are decimals here, while the content table stores
                // Quantitat as int. A line quantity of 2.5, for example, has no exact int
                // counterpart in a content row.
                Col<decimal>("Alt");
                Col<decimal>("Ample");
                Col<decimal>("Quantitat");
                // Several amounts come in pairs with an Original twin, such as ImportUnitari and
                // ImportUnitariOriginal or ImportModel and ImportModelOriginal. Each is a separate
                // column, and setting one leaves the other unchanged.
                Col<decimal>("ImportUnitari");
                Col<decimal>("ImportUnitariOriginal");
                Col<decimal>("ImportCostOriginal");
                Col<decimal>("ImportModel");
                Col<decimal>("ImportModelOriginal");
                // Tax, discount and line totals are stored, not derived. ImportIva,
                // ImportDescompte and ImportLinia hold whatever the caller sets and are not
                // recomputed when Quantitat or ImportUnitari change.
                Col<decimal>("ImportIva");
                Col<decimal>("IvaPercentatge");
                Col<decimal>("ImportDescompte");
                Col<decimal>("ImportLinia");
                Col<decimal>("DescompteLinia");
                Col<decimal>("Descompte");
                // Imatge is a string column and ImagenSource a byte[] column; the two are
                // independent cells, and writing one does not touch the other.
                Col<string>("Imatge");
                Col<byte[]>("ImagenSource");
                Col<bool>("Wizard");
                // PreuCost and PreuCostIvaInclos are stored side by side, and neither is computed
                // from the other or from IvaPercentatge.
                Col<decimal>("PreuCost");
                Col<decimal>("PreuCostIvaInclos");
                Col<bool>("Alternativa");
                Col<bool>("Aprobad");
            }

            /// <summary>
            /// Returns a new detached line row carrying this table's columns; it joins the table
            /// only through AddPressupostosVendaLiniesRow.
            /// </summary>
            public PressupostosVendaLiniesRow NewPressupostosVendaLiniesRow() { return NewTypedRow(); }
            /// <summary>
            /// Adds the row through the row collection; a row from another table, or one already in
            /// this table, is refused.
            /// </summary>
            public void AddPressupostosVendaLiniesRow(PressupostosVendaLiniesRow row) { Rows.Add(row); }
            /// <summary>
            /// Removing through the ADO.NET row collection drops the row at once instead of marking
            /// it Deleted, so no Deleted row is left behind for later change tracking to see.
            /// Content rows that hold its Id_PressupostVendaLinia stay in their own table.
            /// </summary>
            public void RemovePressupostosVendaLiniesRow(PressupostosVendaLiniesRow row) { Rows.Remove(row); }
            /// <summary>
            /// Looks the line up by the Key&lt;long&gt; column declared in Build, passing the id
            /// straight to FindTyped.
            /// </summary>
            public PressupostosVendaLiniesRow FindById_PressupostVendaLinia(long Id_PressupostVendaLinia) { return FindTyped(Id_PressupostVendaLinia); }
        }

        /// <summary>
        /// Typed wrapper for one line; its 31 properties map one to one onto the 31 columns
        /// declared in Build, by name.
        /// </summary>
        public class PressupostosVendaLiniesRow : TypedRow
        {
            internal PressupostosVendaLiniesRow(DataRowBuilder rb) : base(rb) { }

            public long Id_PressupostVendaLinia { get { return Get<long>("Id_PressupostVendaLinia"); } set { Set("Id_PressupostVendaLinia", value); } }
            public long Id_PressupostVenda { get { return Get<long>("Id_PressupostVenda"); } set { Set("Id_PressupostVenda", value); } }
            /// <summary>
            /// Read through Get&lt;short&gt;; since the property is short, a position outside the
            /// Int16 range cannot be written through this setter.
            /// </summary>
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
            /// <summary>
            /// Quantitat, ImportUnitari and ImportLinia are independent cells. Writing Quantitat =
            /// 3, for example, leaves ImportLinia as it was until the caller sets it too.
            /// </summary>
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
            public bool Alternativa { get { return Get<bool>("Alternativa"); } set { Set("Alternativa", value); } }
            public bool Aprobad { get { return Get<bool>("Aprobad"); } set { Set("Aprobad", value); } }

            /// <summary>
            /// Every column except the two id columns has an Is...Null/Set...Null pair, so
            /// Id_PressupostVendaLinia and Id_PressupostVenda are the only ones with no null test
            /// exposed.
            /// </summary>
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
            /// <summary>
            /// Each measurement and amount can be null on its own. The decimal getters cannot
            /// return null, so check the matching Is...Null before reading a value that may be
            /// empty.
            /// </summary>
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
            /// <summary>
            /// Wizard, Alternativa and Aprobad are bool columns with null helpers, so each cell can
            /// hold true, false or null.
            /// </summary>
            public bool IsWizardNull() { return IsNull("Wizard"); }
            public void SetWizardNull() { SetNull("Wizard"); }
            public bool IsPreuCostNull() { return IsNull("PreuCost"); }
            public void SetPreuCostNull() { SetNull("PreuCost"); }
            public bool IsPreuCostIvaInclosNull() { return IsNull("PreuCostIvaInclos"); }
            public void SetPreuCostIvaInclosNull() { SetNull("PreuCostIvaInclos"); }
            public bool IsAlternativaNull() { return IsNull("Alternativa"); }
            public void SetAlternativaNull() { SetNull("Alternativa"); }
            public bool IsAprobadNull() { return IsNull("Aprobad"); }
            public void SetAprobadNull() { SetNull("Aprobad"); }
        }

        /// <summary>
        /// Content table keyed by Id_PressupostosVendaLiniesContent. Its key name uses the plural
        /// Pressupostos, while its link column uses the singular Id_PressupostVendaLinia, and both
        /// spellings must be kept exactly.
        /// </summary>
        public class PressupostosVendaLiniesContentDataTable : TypedTable<PressupostosVendaLiniesContentRow>
        {
            public PressupostosVendaLiniesContentDataTable() : base("PressupostosVendaLiniesContent") { }

            /// <summary>
            /// Declares 20 columns. Quantitat is int here where the line table uses decimal, and
            /// Id_TipusCalcul and Id_TipusMaterial exist only on this level.
            /// </summary>
            protected override void Build()
            {
                Key<long>("Id_PressupostosVendaLiniesContent");
                // Points to the parent line by value only; nothing here checks that the line
                // exists, and removing that line does not remove this row.
                Col<long>("Id_PressupostVendaLinia");
                Col<long>("Id_Article");
                Col<long>("Id_Proveidor");
                Col<int>("Id_Serie");
                Col<int>("Id_Color");
                Col<decimal>("Alt");
                Col<decimal>("Ample");
                // An int column, so a fractional quantity such as 2.5 cannot be stored here.
                Col<int>("Quantitat");
                // Import and ImportOriginal are separate stored amounts, as are ImportIva and
                // IvaPercentatge; none is computed from the others.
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

            /// <summary>
            /// New rows start detached and join the table only through
            /// AddPressupostosVendaLiniesContentRow; this table has no Find or Remove helper.
            /// </summary>
            public PressupostosVendaLiniesContentRow NewPressupostosVendaLiniesContentRow() { return NewTypedRow(); }
            public void AddPressupostosVendaLiniesContentRow(PressupostosVendaLiniesContentRow row) { Rows.Add(row); }
        }

        /// <summary>
        /// Typed wrapper over the content columns; each property reads and writes by the same
        /// column name and type used in Build.
        /// </summary>
        public class PressupostosVendaLiniesContentRow : TypedRow
        {
            internal PressupostosVendaLiniesContentRow(DataRowBuilder rb) : base(rb) { }

            public long Id_PressupostosVendaLiniesContent { get { return Get<long>("Id_PressupostosVendaLiniesContent"); } set { Set("Id_PressupostosVendaLiniesContent", value); } }
            public long Id_PressupostVendaLinia { get { return Get<long>("Id_PressupostVendaLinia"); } set { Set("Id_PressupostVendaLinia", value); } }
            public long Id_Article { get { return Get<long>("Id_Article"); } set { Set("Id_Article", value); } }
            public long Id_Proveidor { get { return Get<long>("Id_Proveidor"); } set { Set("Id_Proveidor", value); } }
            public int Id_Serie { get { return Get<int>("Id_Serie"); } set { Set("Id_Serie", value); } }
            public int Id_Color { get { return Get<int>("Id_Color"); } set { Set("Id_Color", value); } }
            public decimal Alt { get { return Get<decimal>("Alt"); } set { Set("Alt", value); } }
            public decimal Ample { get { return Get<decimal>("Ample"); } set { Set("Ample", value); } }
            /// <summary>
            /// Typed as int, matching Col&lt;int&gt; in Build; reading it through a decimal would
            /// not match the declared column type.
            /// </summary>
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
            /// Null helpers start at Id_Proveidor. The key, Id_PressupostVendaLinia and Id_Article
            /// have none, while every later column has a pair.
            /// </summary>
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
        /// Flat read table. Its Build makes no Key&lt;T&gt; call, so it declares no key column, and
        /// the class has no New, Add or Find helpers of its own.
        /// </summary>
        public class PressupostosVendaVistaDataTable : TypedTable<PressupostosVendaVistaRow>
        {
            public PressupostosVendaVistaDataTable() : base("PressupostosVendaVista") { }

            /// <summary>
            /// Combines document-level fields, such as TipusDocument, NumeroDocument and
            /// ImportBase, with header fields, such as Tancat and the Id_PressupostVenda key, all
            /// as plain columns.
            /// </summary>
            protected override void Build()
            {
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
                // Id_Projecte and Id_UsuariBloqueig appear only in this table among those declared
                // here.
                Col<long>("Id_Projecte");
                // Import, ImportBase, ImportIva and ImportRetencio have no null helpers on the
                // row, while ImportBaseModificat has one.
                Col<decimal>("Import");
                Col<decimal>("ImportBase");
                Col<decimal>("ImportBaseModificat");
                Col<decimal>("ImportIva");
                Col<decimal>("ImportRetencio");
                Col<string>("Referencia");
                Col<long>("Id_UsuariBloqueig");
                Col<DateTime>("DataAcceptacio");
                Col<DateTime>("DataCancelacio");
                Col<DateTime>("DataEntrega");
                Col<bool>("Tancat");
                Col<bool>("Urgent");
                Col<long>("Id_PressupostVenda");
            }

        }

        /// <summary>
        /// Typed row over the Vista columns; with no key declared, this table offers no key-based
        /// lookup for these rows.
        /// </summary>
        public class PressupostosVendaVistaRow : TypedRow
        {
            internal PressupostosVendaVistaRow(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// Id_Document, TipusDocument and Id_PressupostVenda have no Is...Null pair, so this
            /// row exposes no null test for them.
            /// </summary>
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
            public DateTime DataAcceptacio { get { return Get<DateTime>("DataAcceptacio"); } set { Set("DataAcceptacio", value); } }
            public DateTime DataCancelacio { get { return Get<DateTime>("DataCancelacio"); } set { Set("DataCancelacio", value); } }
            public DateTime DataEntrega { get { return Get<DateTime>("DataEntrega"); } set { Set("DataEntrega", value); } }
            public bool Tancat { get { return Get<bool>("Tancat"); } set { Set("Tancat", value); } }
            public bool Urgent { get { return Get<bool>("Urgent"); } set { Set("Urgent", value); } }
            public long Id_PressupostVenda { get { return Get<long>("Id_PressupostVenda"); } set { Set("Id_PressupostVenda", value); } }

            /// <summary>
            /// Null helpers run from Id_Numeracio to Urgent, skipping Import, ImportBase, ImportIva
            /// and ImportRetencio. Tancat has a pair here, though the header row has none.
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
            public bool IsDataAcceptacioNull() { return IsNull("DataAcceptacio"); }
            public void SetDataAcceptacioNull() { SetNull("DataAcceptacio"); }
            public bool IsDataCancelacioNull() { return IsNull("DataCancelacio"); }
            public void SetDataCancelacioNull() { SetNull("DataCancelacio"); }
            public bool IsDataEntregaNull() { return IsNull("DataEntrega"); }
            public void SetDataEntregaNull() { SetNull("DataEntrega"); }
            public bool IsTancatNull() { return IsNull("Tancat"); }
            public void SetTancatNull() { SetNull("Tancat"); }
            public bool IsUrgentNull() { return IsNull("Urgent"); }
            public void SetUrgentNull() { SetNull("Urgent"); }
        }

        /// <summary>
        /// Minimal table keyed by Id_ComandaVendaLinia, holding only the parent id and ImportLinia;
        /// it has no New, Add or Find helpers.
        /// </summary>
        public class ComandesVendaLiniesDataTable : TypedTable<ComandesVendaLiniesRow>
        {
            public ComandesVendaLiniesDataTable() : base("ComandesVendaLinies") { }

            /// <summary>
            /// Only these three columns exist in this schema, so no other column can be read by
            /// name from these rows.
            /// </summary>
            protected override void Build()
            {
                Key<long>("Id_ComandaVendaLinia");
                Col<long>("Id_ComandaVenda");
                Col<decimal>("ImportLinia");
            }

        }

        /// <summary>
        /// Row wrapper for the three columns; each property uses the same name string as Build.
        /// </summary>
        public class ComandesVendaLiniesRow : TypedRow
        {
            internal ComandesVendaLiniesRow(DataRowBuilder rb) : base(rb) { }

            public long Id_ComandaVendaLinia { get { return Get<long>("Id_ComandaVendaLinia"); } set { Set("Id_ComandaVendaLinia", value); } }
            public long Id_ComandaVenda { get { return Get<long>("Id_ComandaVenda"); } set { Set("Id_ComandaVenda", value); } }
            public decimal ImportLinia { get { return Get<decimal>("ImportLinia"); } set { Set("ImportLinia", value); } }

            /// <summary>
            /// The two id columns have no null helpers, so ImportLinia is the only cell here that
            /// can be tested for null or cleared to null.
            /// </summary>
            public bool IsImportLiniaNull() { return IsNull("ImportLinia"); }
            public void SetImportLiniaNull() { SetNull("ImportLinia"); }
        }
    }
}
