/*
 * Holds complex articles and their parts in memory as a typed dataset with two tables, each with a
 * row class whose properties read and write named columns through Get and Set. The header table is
 * keyed by Id_ArticleComplex, and the parts table has a column of the same name. The parts of one
 * header are the part rows whose Id_ArticleComplex equals the header's key. No relation between
 * the two tables is declared, so parts are matched to their header by value. Each column name
 * appears as a string in Build, in the row property and in any Is/Set null pair, so a rename has
 * to change all of them together.
 */
using System;
using System.Data;
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.FamiliesArticles
{
    public partial class DSArticlesComplex : TypedDataSet
    {
        /// <summary>
        /// Table&lt;T&gt; returns the dataset's instance of this table type. That object is the one
        /// to pass to the fill methods of ArticlesComplexTableAdapter.
        /// </summary>
        public ArticlesComplexDataTable ArticlesComplex
        {
            get { return Table<ArticlesComplexDataTable>(); }
        }

        /// <summary>
        /// Same lookup for the parts table. Fill it with
        /// ArticlesComplexPartsTableAdapter.FillByArticleComplex, using the header's
        /// Id_ArticleComplex, to get the parts of one header.
        /// </summary>
        public ArticlesComplexPartsDataTable ArticlesComplexParts
        {
            get { return Table<ArticlesComplexPartsDataTable>(); }
        }

        public class ArticlesComplexDataTable : TypedTable<ArticlesComplexRow>
        {
            /// <summary>
            /// The table name string passed to the base is also passed by
            /// ArticlesComplexTableAdapter's constructor. Keep the two identical if either is
            /// renamed.
            /// </summary>
            public ArticlesComplexDataTable() : base("ArticlesComplex") { }

            protected override void Build()
            {
                // Only this column is declared with Key. It is also the only column of the row
                // class with no Is/Set null pair, and it is the value that both adapters filter
                // on.
                Key<long>("Id_ArticleComplex");
                Col<long>("Id_Article");
                Col<string>("ReferenciaArticle");
                Col<string>("Descripcio");
                Col<string>("Imatge");
                // Alt is declared before Ample here, while the parts table declares Ample first.
                // Code that reads columns by position instead of by name will not line up between
                // the two tables.
                Col<decimal>("Alt");
                Col<decimal>("Ample");
                Col<int>("Id_Color");
                Col<long>("Id_Proveidor");
                Col<int>("Id_Serie");
            }

            /// <summary>
            /// Creates a row with this table's columns that is not yet in the table. It joins the
            /// table only when AddArticlesComplexRow calls Rows.Add, so set the key and needed
            /// values between the two calls.
            /// </summary>
            public ArticlesComplexRow NewArticlesComplexRow() { return NewTypedRow(); }
            /// <summary>
            /// Rows.Add accepts a row only once, and only a row created by this table. Passing a
            /// row from NewTypedRow of another table, or adding it a second time, is rejected.
            /// </summary>
            public void AddArticlesComplexRow(ArticlesComplexRow row) { Rows.Add(row); }
        }

        /// <summary>
        /// Typed view of one header row. Each property reads or writes the column of the same name,
        /// so the property and the Build entry must agree on the name and the type.
        /// </summary>
        public class ArticlesComplexRow : TypedRow
        {
            internal ArticlesComplexRow(DataRowBuilder rb) : base(rb) { }

            public long Id_ArticleComplex { get { return Get<long>("Id_ArticleComplex"); } set { Set("Id_ArticleComplex", value); } }
            public long Id_Article { get { return Get<long>("Id_Article"); } set { Set("Id_Article", value); } }
            public string ReferenciaArticle { get { return Get<string>("ReferenciaArticle"); } set { Set("ReferenciaArticle", value); } }
            public string Descripcio { get { return Get<string>("Descripcio"); } set { Set("Descripcio", value); } }
            public string Imatge { get { return Get<string>("Imatge"); } set { Set("Imatge", value); } }
            public decimal Alt { get { return Get<decimal>("Alt"); } set { Set("Alt", value); } }
            public decimal Ample { get { return Get<decimal>("Ample"); } set { Set("Ample", value); } }
            public int Id_Color { get { return Get<int>("Id_Color"); } set { Set("Id_Color", value); } }
            public long Id_Proveidor { get { return Get<long>("Id_Proveidor"); } set { Set("Id_Proveidor", value); } }
            public int Id_Serie { get { return Get<int>("Id_Serie"); } set { Set("Id_Serie", value); } }

            /// <summary>
            /// Every column except the key has a pair like this one. When a value-type column such
            /// as Alt or Id_Color may be empty, call its IsXNull first instead of relying on what
            /// Get returns for a null.
            /// </summary>
            public bool IsId_ArticleNull() { return IsNull("Id_Article"); }
            public void SetId_ArticleNull() { SetNull("Id_Article"); }
            public bool IsReferenciaArticleNull() { return IsNull("ReferenciaArticle"); }
            public void SetReferenciaArticleNull() { SetNull("ReferenciaArticle"); }
            public bool IsDescripcioNull() { return IsNull("Descripcio"); }
            public void SetDescripcioNull() { SetNull("Descripcio"); }
            public bool IsImatgeNull() { return IsNull("Imatge"); }
            public void SetImatgeNull() { SetNull("Imatge"); }
            public bool IsAltNull() { return IsNull("Alt"); }
            public void SetAltNull() { SetNull("Alt"); }
            public bool IsAmpleNull() { return IsNull("Ample"); }
            public void SetAmpleNull() { SetNull("Ample"); }
            public bool IsId_ColorNull() { return IsNull("Id_Color"); }
            public void SetId_ColorNull() { SetNull("Id_Color"); }
            public bool IsId_ProveidorNull() { return IsNull("Id_Proveidor"); }
            public void SetId_ProveidorNull() { SetNull("Id_Proveidor"); }
            public bool IsId_SerieNull() { return IsNull("Id_Serie"); }
            public void SetId_SerieNull() { SetNull("Id_Serie"); }
        }

        /// <summary>
        /// Each part row points at a header by Id_ArticleComplex and at an article by Id_Article,
        /// and carries its own Ample, Alt, Quantitat, Proveidor, Serie and Color values.
        /// </summary>
        public class ArticlesComplexPartsDataTable : TypedTable<ArticlesComplexPartsRow>
        {
            public ArticlesComplexPartsDataTable() : base("ArticlesComplexParts") { }

            protected override void Build()
            {
                // Own key of the part. Id_ArticleComplex, on the next line, is the link to the
                // header and the column that ArticlesComplexPartsTableAdapter filters on.
                Key<long>("Id_ArticleComplexPart");
                Col<long>("Id_ArticleComplex");
                Col<long>("Id_Article");
                Col<string>("Referencia");
                Col<string>("Descripcio");
                Col<int>("Id_TipusCalcul");
                // Id_TipusMaterial is a short and Id_TipusCalcul an int, the same types as in the
                // Articles table. Values therefore copy between the two without conversion.
                Col<short>("Id_TipusMaterial");
                Col<decimal>("Ample");
                Col<decimal>("Alt");
                Col<int>("Quantitat");
                Col<long>("Id_Proveidor");
                Col<int>("Id_Serie");
                Col<int>("Id_Color");
            }

            public ArticlesComplexPartsRow NewArticlesComplexPartsRow() { return NewTypedRow(); }
            public void AddArticlesComplexPartsRow(ArticlesComplexPartsRow row) { Rows.Add(row); }
        }

        public class ArticlesComplexPartsRow : TypedRow
        {
            /// <summary>
            /// Row classes are built from a DataRowBuilder, so rows come from the table's
            /// NewTypedRow rather than from direct construction.
            /// </summary>
            internal ArticlesComplexPartsRow(DataRowBuilder rb) : base(rb) { }

            public long Id_ArticleComplexPart { get { return Get<long>("Id_ArticleComplexPart"); } set { Set("Id_ArticleComplexPart", value); } }
            public long Id_ArticleComplex { get { return Get<long>("Id_ArticleComplex"); } set { Set("Id_ArticleComplex", value); } }
            public long Id_Article { get { return Get<long>("Id_Article"); } set { Set("Id_Article", value); } }
            public string Referencia { get { return Get<string>("Referencia"); } set { Set("Referencia", value); } }
            public string Descripcio { get { return Get<string>("Descripcio"); } set { Set("Descripcio", value); } }
            public int Id_TipusCalcul { get { return Get<int>("Id_TipusCalcul"); } set { Set("Id_TipusCalcul", value); } }
            public short Id_TipusMaterial { get { return Get<short>("Id_TipusMaterial"); } set { Set("Id_TipusMaterial", value); } }
            public decimal Ample { get { return Get<decimal>("Ample"); } set { Set("Ample", value); } }
            public decimal Alt { get { return Get<decimal>("Alt"); } set { Set("Alt", value); } }
            public int Quantitat { get { return Get<int>("Quantitat"); } set { Set("Quantitat", value); } }
            public long Id_Proveidor { get { return Get<long>("Id_Proveidor"); } set { Set("Id_Proveidor", value); } }
            public int Id_Serie { get { return Get<int>("Id_Serie"); } set { Set("Id_Serie", value); } }
            public int Id_Color { get { return Get<int>("Id_Color"); } set { Set("Id_Color", value); } }

            /// <summary>
            /// Null helpers exist for every column after Id_Article. The part key,
            /// Id_ArticleComplex and Id_Article have none, so this class offers no way to test or
            /// clear those three.
            /// </summary>
            public bool IsReferenciaNull() { return IsNull("Referencia"); }
            public void SetReferenciaNull() { SetNull("Referencia"); }
            public bool IsDescripcioNull() { return IsNull("Descripcio"); }
            public void SetDescripcioNull() { SetNull("Descripcio"); }
            public bool IsId_TipusCalculNull() { return IsNull("Id_TipusCalcul"); }
            public void SetId_TipusCalculNull() { SetNull("Id_TipusCalcul"); }
            public bool IsId_TipusMaterialNull() { return IsNull("Id_TipusMaterial"); }
            public void SetId_TipusMaterialNull() { SetNull("Id_TipusMaterial"); }
            public bool IsAmpleNull() { return IsNull("Ample"); }
            public void SetAmpleNull() { SetNull("Ample"); }
            public bool IsAltNull() { return IsNull("Alt"); }
            public void SetAltNull() { SetNull("Alt"); }
            public bool IsQuantitatNull() { return IsNull("Quantitat"); }
            public void SetQuantitatNull() { SetNull("Quantitat"); }
            public bool IsId_ProveidorNull() { return IsNull("Id_Proveidor"); }
            public void SetId_ProveidorNull() { SetNull("Id_Proveidor"); }
            public bool IsId_SerieNull() { return IsNull("Id_Serie"); }
            public void SetId_SerieNull() { SetNull("Id_Serie"); }
            public bool IsId_ColorNull() { return IsNull("Id_Color"); }
            public void SetId_ColorNull() { SetNull("Id_Color"); }
        }
    }
}
