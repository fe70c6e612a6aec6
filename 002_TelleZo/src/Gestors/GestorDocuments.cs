namespace TelleZo.Gestors
{
    /// <summary>The sales document kinds, with the numbers the document editor works with.</summary>
    public static class GestorDocuments
    {
        public enum TipusDocument
        {
            Pressupostos = 1,
            Comandes = 2,
            Albarans = 3,
            Factures = 4
        }
    }
}
