namespace TelleZo.Editors.Documents
{
    /// <summary>The kinds of document the editor opens (its TipusDocument).</summary>
    public enum TipusDocumentATrobar
    {
        Pressupost = 1,
        Comanda = 2,
        Albara = 3,
        Factura = 4
    }

    /// <summary>The same kinds as constants, for the editor's switches on its TipusDocument number.</summary>
    public static class STipusdocumentsVenda
    {
        public const int Pressupostos = 1;
        public const int Comandes = 2;
        public const int Albarans = 3;
        public const int Factures = 4;
    }
}
