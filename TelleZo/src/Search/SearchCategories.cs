namespace Sys.GestorCore.Search
{
    /// <summary>
    /// The kinds of entity the entity editor opens (Entitat.Constructors.cs), numbered like
    /// FunctionsMimezo.TipusEntitat: the bank kind opens the bank data.
    /// </summary>
    public enum SearchCategories : int
    {
        Client,
        Proveidor,
        Comercial,
        Formesdepagament
    }
}
