namespace Sys.GestorCore.Search
{
    /// <summary>The kinds of entity the entity editor is opened for; banks are the fourth kind.</summary>
    public enum SearchCategories
    {
        Client = 0,
        Proveidor = 1,
        Comercial = 2,
        Formesdepagament = 3
    }
}
