namespace Sys.CoreGestor.BLL.Articles
{
    /// <summary>
    /// The price of an article for a tariff, as CalculPreuArticle works it out. The discount and
    /// the VAT are fractions (0.1 is 10 %).
    /// </summary>
    public class PreuArticle
    {
        /// <summary>The supplier's price (price table or price per tariff).</summary>
        public decimal PreuCost { get; set; }

        /// <summary>The sale price of the tariff, before the discount.</summary>
        public decimal PreuVendaBase { get; set; }

        /// <summary>The discount of the article's price for the tariff.</summary>
        public decimal DtoArticleTarifa { get; set; }

        /// <summary>The sale price after the discount.</summary>
        public decimal PreuVenda { get; set; }

        public decimal PercentatgeIva { get; set; }

        public decimal PreuVendaIvaInclos { get; set; }
    }
}
