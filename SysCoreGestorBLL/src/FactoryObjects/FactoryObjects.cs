namespace Sys.CoreGestor.BLL.FactoryObjects
{
    /// <summary>The kinds of numbering series the entity editor takes client and supplier codes from.</summary>
    public static class FactoryObjectsDocuments
    {
        /// <summary>Values of Numeracions.TipusDocument (Numeracio.TipusNumeracio).</summary>
        public enum TipusDocument
        {
            CLIENT = 8,
            PROVEIDOR = 9
        }
    }

    /// <summary>The kinds of entity the entity editor serves.</summary>
    public static class FactoryObjectsEntitats
    {
        /// <summary>Values of the editor's entity type (0 client, 1 supplier).</summary>
        public enum TipusInterlocutor
        {
            CLIENT = 0,
            PROVEEDOR = 1
        }
    }
}
