/*
 * Declares the keyed Documents table and makes DSDocuments derive from TypedDataSet. The other
 * partial parts of DSDocuments add their tables without restating the base class. Build marks
 * Id_Document with Key and every other column with Col. The table adds helpers to create a row,
 * add it to Rows and look it up by that id. DocumentsRow maps each column to a typed property by
 * name and gives most columns an Is...Null and Set...Null pair. A new row goes through
 * NewDocumentsRow, then its properties, then AddDocumentsRow, after which FindById_Document can
 * look it up by Id_Document.
 */
using System;
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Documents
{
    public partial class DSDocuments : TypedDataSet
    {
        /// <summary>
        /// Like every table property of DSDocuments, this one passes only the table type to
        /// Table&lt;T&gt;().
        /// </summary>
        public DocumentsDataTable Documents
        {
            get { return Table<DocumentsDataTable>(); }
        }

        /// <summary>
        /// Rows here are identified by Id_Document. That column is declared with Key rather than
        /// Col, and FindById_Document depends on it.
        /// </summary>
        public class DocumentsDataTable : TypedTable<DocumentsRow>
        {
            public DocumentsDataTable() : base("Documents") { }

            protected override void Build()
            {
                // Id_Document is the only Key column. FindById_Document takes a single long, so
                // the key must stay a single long column for that lookup to keep its signature.
                Key<long>("Id_Document");
                Col<int>("TipusDocument");
                Col<int>("Id_Numeracio");
                Col<string>("NumeroDocument");
                Col<int>("VersioDocument");
                // DataDocument and DataComptabilizat are the two DateTime columns, and both have
                // null helpers in the row class.
                Col<DateTime>("DataDocument");
                Col<int>("Id_Idioma");
                Col<int>("Id_Publicitat");
                Col<int>("Id_Projecte");
                Col<long>("Id_UsuariBloqueig");
                // The amount, percentage and discount columns from Import through DescompteA are
                // all decimal, which stores base-10 values exactly. For example, 0.1m + 0.2m is
                // exactly 0.3m, where double gives 0.30000000000000004.
                Col<decimal>("Import");
                Col<decimal>("ImportBase");
                Col<decimal>("ImportBaseModificat");
                Col<decimal>("ImportIVA");
                Col<decimal>("ImportRetencio");
                Col<decimal>("Retencio");
                Col<decimal>("Descompte1");
                Col<decimal>("Descompte2");
                Col<decimal>("Descompte3");
                Col<decimal>("DescompteA");
                Col<string>("TexteDocument");
                Col<DateTime>("DataComptabilizat");
            }

            /// <summary>
            /// NewDocumentsRow returns a row from NewTypedRow, and AddDocumentsRow is the step that
            /// puts it into Rows. DataRowCollection.Add throws if the row already belongs to a
            /// table, so adding the same row twice fails.
            /// </summary>
            public DocumentsRow NewDocumentsRow() { return NewTypedRow(); }
            public void AddDocumentsRow(DocumentsRow row) { Rows.Add(row); }
            /// <summary>
            /// Returns whatever FindTyped yields for the given long id. The parameter keeps the
            /// column's exact name and type.
            /// </summary>
            public DocumentsRow FindById_Document(long Id_Document) { return FindTyped(Id_Document); }
        }

        /// <summary>
        /// The row type is built only through the internal DataRowBuilder constructor, so instances
        /// come from DocumentsDataTable and not from outside code.
        /// </summary>
        public class DocumentsRow : TypedRow
        {
            internal DocumentsRow(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// Id_Document, TipusDocument, Import, ImportBase, ImportIVA and ImportRetencio have no
            /// null helpers. Every other column of this row has an Is...Null and Set...Null pair.
            /// </summary>
            public long Id_Document { get { return Get<long>("Id_Document"); } set { Set("Id_Document", value); } }
            public int TipusDocument { get { return Get<int>("TipusDocument"); } set { Set("TipusDocument", value); } }
            public int Id_Numeracio { get { return Get<int>("Id_Numeracio"); } set { Set("Id_Numeracio", value); } }
            public string NumeroDocument { get { return Get<string>("NumeroDocument"); } set { Set("NumeroDocument", value); } }
            public int VersioDocument { get { return Get<int>("VersioDocument"); } set { Set("VersioDocument", value); } }
            public DateTime DataDocument { get { return Get<DateTime>("DataDocument"); } set { Set("DataDocument", value); } }
            public int Id_Idioma { get { return Get<int>("Id_Idioma"); } set { Set("Id_Idioma", value); } }
            public int Id_Publicitat { get { return Get<int>("Id_Publicitat"); } set { Set("Id_Publicitat", value); } }
            public int Id_Projecte { get { return Get<int>("Id_Projecte"); } set { Set("Id_Projecte", value); } }
            /// <summary>
            /// Id_UsuariBloqueig is long while Id_Idioma, Id_Publicitat and Id_Projecte are int.
            /// Each getter's type argument must match its Col&lt;T&gt; line in Build.
            /// </summary>
            public long Id_UsuariBloqueig { get { return Get<long>("Id_UsuariBloqueig"); } set { Set("Id_UsuariBloqueig", value); } }
            public decimal Import { get { return Get<decimal>("Import"); } set { Set("Import", value); } }
            public decimal ImportBase { get { return Get<decimal>("ImportBase"); } set { Set("ImportBase", value); } }
            public decimal ImportBaseModificat { get { return Get<decimal>("ImportBaseModificat"); } set { Set("ImportBaseModificat", value); } }
            public decimal ImportIVA { get { return Get<decimal>("ImportIVA"); } set { Set("ImportIVA", value); } }
            public decimal ImportRetencio { get { return Get<decimal>("ImportRetencio"); } set { Set("ImportRetencio", value); } }
            public decimal Retencio { get { return Get<decimal>("Retencio"); } set { Set("Retencio", value); } }
            public decimal Descompte1 { get { return Get<decimal>("Descompte1"); } set { Set("Descompte1", value); } }
            public decimal Descompte2 { get { return Get<decimal>("Descompte2"); } set { Set("Descompte2", value); } }
            public decimal Descompte3 { get { return Get<decimal>("Descompte3"); } set { Set("Descompte3", value); } }
            public decimal DescompteA { get { return Get<decimal>("DescompteA"); } set { Set("DescompteA", value); } }
            public string TexteDocument { get { return Get<string>("TexteDocument"); } set { Set("TexteDocument", value); } }
            public DateTime DataComptabilizat { get { return Get<DateTime>("DataComptabilizat"); } set { Set("DataComptabilizat", value); } }

            /// <summary>
            /// Check Is...Null before reading a value-type property, because int, long, decimal and
            /// DateTime cannot carry null back to the caller. For those columns, Set...Null is the
            /// only shown way to empty a cell, since the setters accept only non-null values.
            /// </summary>
            public bool IsId_NumeracioNull() { return IsNull("Id_Numeracio"); }
            public void SetId_NumeracioNull() { SetNull("Id_Numeracio"); }
            public bool IsNumeroDocumentNull() { return IsNull("NumeroDocument"); }
            public void SetNumeroDocumentNull() { SetNull("NumeroDocument"); }
            public bool IsVersioDocumentNull() { return IsNull("VersioDocument"); }
            public void SetVersioDocumentNull() { SetNull("VersioDocument"); }
            public bool IsDataDocumentNull() { return IsNull("DataDocument"); }
            public void SetDataDocumentNull() { SetNull("DataDocument"); }
            public bool IsId_IdiomaNull() { return IsNull("Id_Idioma"); }
            public void SetId_IdiomaNull() { SetNull("Id_Idioma"); }
            public bool IsId_PublicitatNull() { return IsNull("Id_Publicitat"); }
            public bool IsId_ProjecteNull() { return IsNull("Id_Projecte"); }
            public void SetId_ProjecteNull() { SetNull("Id_Projecte"); }
            public void SetId_PublicitatNull() { SetNull("Id_Publicitat"); }
            public bool IsId_UsuariBloqueigNull() { return IsNull("Id_UsuariBloqueig"); }
            public void SetId_UsuariBloqueigNull() { SetNull("Id_UsuariBloqueig"); }
            public bool IsImportBaseModificatNull() { return IsNull("ImportBaseModificat"); }
            public void SetImportBaseModificatNull() { SetNull("ImportBaseModificat"); }
            public bool IsRetencioNull() { return IsNull("Retencio"); }
            public void SetRetencioNull() { SetNull("Retencio"); }
            public bool IsDescompte1Null() { return IsNull("Descompte1"); }
            public void SetDescompte1Null() { SetNull("Descompte1"); }
            public bool IsDescompte2Null() { return IsNull("Descompte2"); }
            public void SetDescompte2Null() { SetNull("Descompte2"); }
            public bool IsDescompte3Null() { return IsNull("Descompte3"); }
            public void SetDescompte3Null() { SetNull("Descompte3"); }
            public bool IsDescompteANull() { return IsNull("DescompteA"); }
            public void SetDescompteANull() { SetNull("DescompteA"); }
            public bool IsTexteDocumentNull() { return IsNull("TexteDocument"); }
            public void SetTexteDocumentNull() { SetNull("TexteDocument"); }
            public bool IsDataComptabilizatNull() { return IsNull("DataComptabilizat"); }
            public void SetDataComptabilizatNull() { SetNull("DataComptabilizat"); }
        }
    }
}
