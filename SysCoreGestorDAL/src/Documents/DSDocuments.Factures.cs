/*
 * Adds five more tables to DSDocuments, each fetched by type through Table<T>() from its property.
 * Three of them form a keyed chain. FacturesVenda rows hold Id_Document, FacturesVendaLinies rows
 * hold Id_FacturaVenda, and FacturesVendaLiniesContent rows hold Id_FacturaVendaLinia, each a long
 * named like the key column of the table above. None of the Build methods declares a relation
 * between these tables. Each of the three declares one Key column and adds New and Add helpers,
 * and only the line table also has Remove and Find. The other two tables declare plain columns and
 * no helpers.
 */
using System;
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Documents
{
    public partial class DSDocuments
    {
        /// <summary>
        /// Like the other accessors, this one passes only the table type to Table&lt;T&gt;().
        /// </summary>
        public FacturesVendaDataTable FacturesVenda
        {
            get { return Table<FacturesVendaDataTable>(); }
        }

        public FacturesVendaLiniesDataTable FacturesVendaLinies
        {
            get { return Table<FacturesVendaLiniesDataTable>(); }
        }

        /// <summary>
        /// Returns the third level of the chain, whose rows each hold the long key of a
        /// FacturesVendaLinies row.
        /// </summary>
        public FacturesVendaLiniesContentDataTable FacturesVendaLiniesContent
        {
            get { return Table<FacturesVendaLiniesContentDataTable>(); }
        }

        /// <summary>
        /// Returns a flat table that carries both document-level and invoice-level columns in a
        /// single row.
        /// </summary>
        public FacturesVendaVistaDataTable FacturesVendaVista
        {
            get { return Table<FacturesVendaVistaDataTable>(); }
        }

        /// <summary>
        /// Returns the smallest table in this file: six columns, no key and no helpers.
        /// </summary>
        public LlistaFacturesDataTable LlistaFactures
        {
            get { return Table<LlistaFacturesDataTable>(); }
        }

        /// <summary>
        /// This table is keyed on Id_FacturaVenda. Its Id_Document column holds a long under the
        /// same name as the Documents table's key, so a row here can be matched to a Documents row
        /// by that value.
        /// </summary>
        public class FacturesVendaDataTable : TypedTable<FacturesVendaRow>
        {
            public FacturesVendaDataTable() : base("FacturesVenda") { }

            protected override void Build()
            {
                // Id_FacturaVenda is the Key column. This table adds New and Add helpers but no
                // Find method, unlike FacturesVendaLinies.
                Key<long>("Id_FacturaVenda");
                Col<long>("Id_Document");
                Col<long>("Id_Client");
                Col<int>("Id_Tarifa");
                Col<int>("Id_FormaPagament");
                Col<int>("Id_TipusIva");
                // Id_Comercial1 and Id_Comercial2 are long, while Id_Tarifa, Id_FormaPagament and
                // Id_TipusIva are int. The row properties repeat these exact types.
                Col<long>("Id_Comercial1");
                Col<long>("Id_Comercial2");
                Col<string>("Referencia");
                // Urgent and Tancat are bool columns, but the row class gives both null helpers,
                // so each can be true, false or empty. Test IsUrgentNull and IsTancatNull before
                // reading them.
                Col<bool>("Urgent");
                Col<bool>("Tancat");
                // EstatFactura is an int that has no null helper, just like Id_Document and the
                // key.
                Col<int>("EstatFactura");
                Col<DateTime>("DataFacturat");
                // Every string column from NomFiscal through Email has its own Is...Null and
                // Set...Null pair in the row class.
                Col<string>("NomFiscal");
                Col<string>("NomComercial");
                Col<string>("DNI");
                Col<string>("Domicili");
                Col<string>("CP");
                Col<string>("Poblacio");
                Col<string>("Provincia");
                Col<string>("Telefono1");
                Col<string>("Mobil");
                Col<string>("Email");
            }

            /// <summary>
            /// NewFacturesVendaRow returns a row from NewTypedRow, and AddFacturesVendaRow is the
            /// call that places it in Rows. DataRowCollection.Add throws if the row already belongs
            /// to a table.
            /// </summary>
            public FacturesVendaRow NewFacturesVendaRow() { return NewTypedRow(); }
            public void AddFacturesVendaRow(FacturesVendaRow row) { Rows.Add(row); }
        }

        /// <summary>
        /// Only Id_FacturaVenda, Id_Document and EstatFactura lack null helpers here. The other
        /// twenty columns each have an Is...Null and Set...Null pair.
        /// </summary>
        public class FacturesVendaRow : TypedRow
        {
            /// <summary>
            /// The internal DataRowBuilder constructor means rows of this type are produced by
            /// FacturesVendaDataTable rather than created directly by callers.
            /// </summary>
            internal FacturesVendaRow(DataRowBuilder rb) : base(rb) { }

            public long Id_FacturaVenda { get { return Get<long>("Id_FacturaVenda"); } set { Set("Id_FacturaVenda", value); } }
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
            public int EstatFactura { get { return Get<int>("EstatFactura"); } set { Set("EstatFactura", value); } }
            public DateTime DataFacturat { get { return Get<DateTime>("DataFacturat"); } set { Set("DataFacturat", value); } }
            public string NomFiscal { get { return Get<string>("NomFiscal"); } set { Set("NomFiscal", value); } }
            public string NomComercial { get { return Get<string>("NomComercial"); } set { Set("NomComercial", value); } }
            public string DNI { get { return Get<string>("DNI"); } set { Set("DNI", value); } }
            public string Domicili { get { return Get<string>("Domicili"); } set { Set("Domicili", value); } }
            public string CP { get { return Get<string>("CP"); } set { Set("CP", value); } }
            public string Poblacio { get { return Get<string>("Poblacio"); } set { Set("Poblacio", value); } }
            public string Provincia { get { return Get<string>("Provincia"); } set { Set("Provincia", value); } }
            public string Telefono1 { get { return Get<string>("Telefono1"); } set { Set("Telefono1", value); } }
            public string Mobil { get { return Get<string>("Mobil"); } set { Set("Mobil", value); } }
            public string Email { get { return Get<string>("Email"); } set { Set("Email", value); } }

            /// <summary>
            /// The long, int, bool and DateTime getters cannot return null, so check first. For
            /// example, a row whose Id_Client cell is empty answers true to IsId_ClientNull and has
            /// no long value to give.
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
            public bool IsUrgentNull() { return IsNull("Urgent"); }
            public void SetUrgentNull() { SetNull("Urgent"); }
            public bool IsTancatNull() { return IsNull("Tancat"); }
            public void SetTancatNull() { SetNull("Tancat"); }
            public bool IsDataFacturatNull() { return IsNull("DataFacturat"); }
            public void SetDataFacturatNull() { SetNull("DataFacturat"); }
            public bool IsNomFiscalNull() { return IsNull("NomFiscal"); }
            public void SetNomFiscalNull() { SetNull("NomFiscal"); }
            public bool IsNomComercialNull() { return IsNull("NomComercial"); }
            public void SetNomComercialNull() { SetNull("NomComercial"); }
            public bool IsDNINull() { return IsNull("DNI"); }
            public void SetDNINull() { SetNull("DNI"); }
            public bool IsDomiciliNull() { return IsNull("Domicili"); }
            public void SetDomiciliNull() { SetNull("Domicili"); }
            public bool IsCPNull() { return IsNull("CP"); }
            public void SetCPNull() { SetNull("CP"); }
            public bool IsPoblacioNull() { return IsNull("Poblacio"); }
            public void SetPoblacioNull() { SetNull("Poblacio"); }
            public bool IsProvinciaNull() { return IsNull("Provincia"); }
            public void SetProvinciaNull() { SetNull("Provincia"); }
            public bool IsTelefono1Null() { return IsNull("Telefono1"); }
            public void SetTelefono1Null() { SetNull("Telefono1"); }
            public bool IsMobilNull() { return IsNull("Mobil"); }
            public void SetMobilNull() { SetNull("Mobil"); }
            public bool IsEmailNull() { return IsNull("Email"); }
            public void SetEmailNull() { SetNull("Email"); }
        }

        /// <summary>
        /// This line table is keyed on Id_FacturaVendaLinia. Each row holds Id_FacturaVenda, which
        /// groups it under a FacturesVenda row by value. It also holds Id_AlbaranVendaLinia and
        /// Id_PressupostosVendaLinia, which the row class allows to be null.
        /// </summary>
        public class FacturesVendaLiniesDataTable : TypedTable<FacturesVendaLiniesRow>
        {
            public FacturesVendaLiniesDataTable() : base("FacturesVendaLinies") { }

            protected override void Build()
            {
                Key<long>("Id_FacturaVendaLinia");
                Col<long>("Id_FacturaVenda");
                Col<long>("Id_AlbaranVendaLinia");
                Col<long>("Id_PressupostosVendaLinia");
                // Posicio is the only short column in these tables, and its property also uses
                // short, so no value above 32767 can be passed through it.
                Col<short>("Posicio");
                Col<string>("Descripcio");
                Col<string>("ReferenciaArticle");
                Col<string>("Ubicacio");
                Col<long>("Id_Article");
                Col<long>("Id_Proveidor");
                Col<int>("Id_Serie");
                Col<int>("Id_Color");
                // From Alt onward, the measure, quantity, price and percentage columns are
                // decimal. Quantitat is decimal here but int in FacturesVendaLiniesContent, so
                // moving a quantity between the two needs a conversion.
                Col<decimal>("Alt");
                Col<decimal>("Ample");
                Col<decimal>("Quantitat");
                Col<decimal>("ImportUnitari");
                Col<decimal>("ImportUnitariOriginal");
                Col<decimal>("ImportCostOriginal");
                Col<decimal>("ImportModel");
                Col<decimal>("ImportModelOriginal");
                Col<decimal>("ImportIva");
                Col<decimal>("IvaPercentatge");
                Col<decimal>("ImportDescompte");
                Col<decimal>("ImportLinia");
                Col<decimal>("DescompteLinia");
                Col<decimal>("Descompte");
                // Imatge is a string column and ImagenSource holds raw bytes as byte[]. Both have
                // null helpers, so a line can carry either one, both or neither.
                Col<string>("Imatge");
                Col<byte[]>("ImagenSource");
                // Wizard is a bool that may also be null, in the same way as Urgent and Tancat in
                // FacturesVenda.
                Col<bool>("Wizard");
                Col<decimal>("PreuCost");
                Col<decimal>("PreuCostIvaInclos");
            }

            /// <summary>
            /// This is the only table in the file with Remove and Find helpers. Rows.Remove takes
            /// the row out of the collection at once rather than marking it deleted, so change
            /// tracking on the table no longer holds that row afterwards.
            /// </summary>
            public FacturesVendaLiniesRow NewFacturesVendaLiniesRow() { return NewTypedRow(); }
            public void AddFacturesVendaLiniesRow(FacturesVendaLiniesRow row) { Rows.Add(row); }
            public void RemoveFacturesVendaLiniesRow(FacturesVendaLiniesRow row) { Rows.Remove(row); }
            /// <summary>
            /// Passes the long id to FindTyped, to match the single Key column that Build declares
            /// first.
            /// </summary>
            public FacturesVendaLiniesRow FindById_FacturaVendaLinia(long Id_FacturaVendaLinia) { return FindTyped(Id_FacturaVendaLinia); }
        }

        /// <summary>
        /// Only Id_FacturaVendaLinia and Id_FacturaVenda lack null helpers. Every other column,
        /// including Id_Article, has an Is...Null and Set...Null pair.
        /// </summary>
        public class FacturesVendaLiniesRow : TypedRow
        {
            internal FacturesVendaLiniesRow(DataRowBuilder rb) : base(rb) { }

            public long Id_FacturaVendaLinia { get { return Get<long>("Id_FacturaVendaLinia"); } set { Set("Id_FacturaVendaLinia", value); } }
            public long Id_FacturaVenda { get { return Get<long>("Id_FacturaVenda"); } set { Set("Id_FacturaVenda", value); } }
            public long Id_AlbaranVendaLinia { get { return Get<long>("Id_AlbaranVendaLinia"); } set { Set("Id_AlbaranVendaLinia", value); } }
            public long Id_PressupostosVendaLinia { get { return Get<long>("Id_PressupostosVendaLinia"); } set { Set("Id_PressupostosVendaLinia", value); } }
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
            /// <summary>
            /// ImportUnitari and ImportUnitariOriginal are separate columns, as are ImportModel and
            /// ImportModelOriginal. Writing the first of each pair through its setter leaves the
            /// Original value as it was.
            /// </summary>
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
            /// <summary>
            /// To change the image, write a new array back through the setter. Only Set is shown
            /// writing the cell, so editing the array returned by the getter is not known to reach
            /// it.
            /// </summary>
            public byte[] ImagenSource { get { return Get<byte[]>("ImagenSource"); } set { Set("ImagenSource", value); } }
            public bool Wizard { get { return Get<bool>("Wizard"); } set { Set("Wizard", value); } }
            public decimal PreuCost { get { return Get<decimal>("PreuCost"); } set { Set("PreuCost", value); } }
            public decimal PreuCostIvaInclos { get { return Get<decimal>("PreuCostIvaInclos"); } set { Set("PreuCostIvaInclos", value); } }

            /// <summary>
            /// The decimal, long, int, short and bool properties cannot return null. For example, a
            /// line whose Quantitat cell is empty answers true to IsQuantitatNull and has no
            /// decimal to give, so guard reads with the check.
            /// </summary>
            public bool IsId_AlbaranVendaLiniaNull() { return IsNull("Id_AlbaranVendaLinia"); }
            public void SetId_AlbaranVendaLiniaNull() { SetNull("Id_AlbaranVendaLinia"); }
            public bool IsId_PressupostosVendaLiniaNull() { return IsNull("Id_PressupostosVendaLinia"); }
            public void SetId_PressupostosVendaLiniaNull() { SetNull("Id_PressupostosVendaLinia"); }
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
        /// This third-level table is keyed on Id_FacturaVendaLiniesContent, and
        /// Id_FacturaVendaLinia holds the long key of a line. Id_AlbaranVendaLiniesContent and
        /// Id_PressupostosVendaLiniesContent follow the same optional pattern as the line table's
        /// two matching columns.
        /// </summary>
        public class FacturesVendaLiniesContentDataTable : TypedTable<FacturesVendaLiniesContentRow>
        {
            public FacturesVendaLiniesContentDataTable() : base("FacturesVendaLiniesContent") { }

            protected override void Build()
            {
                Key<long>("Id_FacturaVendaLiniesContent");
                Col<long>("Id_FacturaVendaLinia");
                Col<long>("Id_AlbaranVendaLiniesContent");
                Col<long>("Id_PressupostosVendaLiniesContent");
                Col<long>("Id_Article");
                Col<long>("Id_Proveidor");
                Col<int>("Id_Serie");
                Col<int>("Id_Color");
                Col<decimal>("Alt");
                Col<decimal>("Ample");
                // Quantitat is int here, so a decimal line quantity such as 3.75 needs an explicit
                // cast to be stored, and (int)3.75m truncates it to 3.
                Col<int>("Quantitat");
                Col<decimal>("Import");
                Col<decimal>("ImportOriginal");
                Col<decimal>("ImportCostOriginal");
                Col<decimal>("ImportIva");
                Col<decimal>("IvaPercentatge");
                Col<string>("Referencia");
                Col<string>("Descripcio");
                Col<decimal>("Descompte");
                Col<decimal>("PreuCost");
                Col<decimal>("PreuCostIvaInclos");
                // Id_TipusCalcul and Id_TipusMaterial are int columns that appear only in this
                // table among the tables in this file.
                Col<int>("Id_TipusCalcul");
                Col<int>("Id_TipusMaterial");
            }

            /// <summary>
            /// This table has only New and Add helpers, with no Remove or Find, even though Build
            /// declares a key.
            /// </summary>
            public FacturesVendaLiniesContentRow NewFacturesVendaLiniesContentRow() { return NewTypedRow(); }
            public void AddFacturesVendaLiniesContentRow(FacturesVendaLiniesContentRow row) { Rows.Add(row); }
        }

        /// <summary>
        /// Id_FacturaVendaLiniesContent, Id_FacturaVendaLinia and Id_Article have no null helpers
        /// here, although Id_Article does have one in FacturesVendaLiniesRow.
        /// </summary>
        public class FacturesVendaLiniesContentRow : TypedRow
        {
            internal FacturesVendaLiniesContentRow(DataRowBuilder rb) : base(rb) { }

            public long Id_FacturaVendaLiniesContent { get { return Get<long>("Id_FacturaVendaLiniesContent"); } set { Set("Id_FacturaVendaLiniesContent", value); } }
            public long Id_FacturaVendaLinia { get { return Get<long>("Id_FacturaVendaLinia"); } set { Set("Id_FacturaVendaLinia", value); } }
            public long Id_AlbaranVendaLiniesContent { get { return Get<long>("Id_AlbaranVendaLiniesContent"); } set { Set("Id_AlbaranVendaLiniesContent", value); } }
            public long Id_PressupostosVendaLiniesContent { get { return Get<long>("Id_PressupostosVendaLiniesContent"); } set { Set("Id_PressupostosVendaLiniesContent", value); } }
            public long Id_Article { get { return Get<long>("Id_Article"); } set { Set("Id_Article", value); } }
            public long Id_Proveidor { get { return Get<long>("Id_Proveidor"); } set { Set("Id_Proveidor", value); } }
            public int Id_Serie { get { return Get<int>("Id_Serie"); } set { Set("Id_Serie", value); } }
            public int Id_Color { get { return Get<int>("Id_Color"); } set { Set("Id_Color", value); } }
            public decimal Alt { get { return Get<decimal>("Alt"); } set { Set("Alt", value); } }
            public decimal Ample { get { return Get<decimal>("Ample"); } set { Set("Ample", value); } }
            /// <summary>
            /// Get&lt;int&gt; matches the Col&lt;int&gt; line. Changing this column to decimal
            /// would mean changing Build, this property and its callers together.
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

            public bool IsId_AlbaranVendaLiniesContentNull() { return IsNull("Id_AlbaranVendaLiniesContent"); }
            public void SetId_AlbaranVendaLiniesContentNull() { SetNull("Id_AlbaranVendaLiniesContent"); }
            public bool IsId_PressupostosVendaLiniesContentNull() { return IsNull("Id_PressupostosVendaLiniesContent"); }
            public void SetId_PressupostosVendaLiniesContentNull() { SetNull("Id_PressupostosVendaLiniesContent"); }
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
        /// This flat table places document columns such as Id_Numeracio, DataDocument, the amounts
        /// and Id_UsuariBloqueig beside invoice columns such as Id_Client, Referencia, EstatFactura
        /// and Id_FacturaVenda. It declares no key and no row helpers.
        /// </summary>
        public class FacturesVendaVistaDataTable : TypedTable<FacturesVendaVistaRow>
        {
            public FacturesVendaVistaDataTable() : base("FacturesVendaVista") { }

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
                // Id_Projecte is long here but int in DocumentsDataTable. Copying from a
                // DocumentsRow widens without loss, for example int 42 becomes long 42, but
                // copying back needs an explicit cast.
                Col<long>("Id_Projecte");
                Col<decimal>("Import");
                Col<decimal>("ImportBase");
                Col<decimal>("ImportBaseModificat");
                Col<decimal>("ImportIva");
                Col<decimal>("ImportRetencio");
                Col<string>("Referencia");
                Col<long>("Id_UsuariBloqueig");
                Col<int>("EstatFactura");
                Col<long>("Id_FacturaVenda");
            }

        }

        /// <summary>
        /// Id_Document, TipusDocument, Import, ImportBase, ImportIva, ImportRetencio, EstatFactura
        /// and Id_FacturaVenda have no null helpers. The other thirteen columns each have an
        /// Is...Null and Set...Null pair.
        /// </summary>
        public class FacturesVendaVistaRow : TypedRow
        {
            internal FacturesVendaVistaRow(DataRowBuilder rb) : base(rb) { }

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
            public int EstatFactura { get { return Get<int>("EstatFactura"); } set { Set("EstatFactura", value); } }
            /// <summary>
            /// Id_FacturaVenda sits in the same row as Id_Document, so one row of this table holds
            /// both ids that FacturesVenda rows hold.
            /// </summary>
            public long Id_FacturaVenda { get { return Get<long>("Id_FacturaVenda"); } set { Set("Id_FacturaVenda", value); } }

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
        }

        /// <summary>
        /// This table has six columns and no key. Its status column is named EstadoFactura, not
        /// EstatFactura as in FacturesVenda and FacturesVendaVista, so code that copies the value
        /// between them must use each name exactly as declared.
        /// </summary>
        public class LlistaFacturesDataTable : TypedTable<LlistaFacturesRow>
        {
            public LlistaFacturesDataTable() : base("LlistaFactures") { }

            protected override void Build()
            {
                Col<long>("Id_Document");
                Col<int>("Id_Numeracio");
                Col<string>("NumeroDocument");
                Col<long>("Id_Client");
                Col<long>("Id_Entitat");
                Col<int>("EstadoFactura");
            }

        }

        /// <summary>
        /// Only Id_Client and Id_Entitat have null helpers. Unlike the Compra view rows,
        /// Id_Numeracio and NumeroDocument have none here.
        /// </summary>
        public class LlistaFacturesRow : TypedRow
        {
            internal LlistaFacturesRow(DataRowBuilder rb) : base(rb) { }

            public long Id_Document { get { return Get<long>("Id_Document"); } set { Set("Id_Document", value); } }
            public int Id_Numeracio { get { return Get<int>("Id_Numeracio"); } set { Set("Id_Numeracio", value); } }
            public string NumeroDocument { get { return Get<string>("NumeroDocument"); } set { Set("NumeroDocument", value); } }
            public long Id_Client { get { return Get<long>("Id_Client"); } set { Set("Id_Client", value); } }
            public long Id_Entitat { get { return Get<long>("Id_Entitat"); } set { Set("Id_Entitat", value); } }
            public int EstadoFactura { get { return Get<int>("EstadoFactura"); } set { Set("EstadoFactura", value); } }

            /// <summary>
            /// Id_Client is a long, so on a row whose cell is empty the getter has no value to
            /// return; test IsId_ClientNull first.
            /// </summary>
            public bool IsId_ClientNull() { return IsNull("Id_Client"); }
            public void SetId_ClientNull() { SetNull("Id_Client"); }
            public bool IsId_EntitatNull() { return IsNull("Id_Entitat"); }
            public void SetId_EntitatNull() { SetNull("Id_Entitat"); }
        }
    }
}
