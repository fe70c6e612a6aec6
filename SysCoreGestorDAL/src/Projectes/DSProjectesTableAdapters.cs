/*
 * Loads projects, all of them sorted by name or one by id, and counts the documents that refer to
 * a project.
 */
using Sys.CoreGestor.DAL._base;

namespace Sys.CoreGestor.DAL.Projectes.DSProjectesTableAdapters
{
    public class ProjectesTableAdapter : TableAdapterBase<DSProjectes.ProjectesDataTable>
    {
        public ProjectesTableAdapter() : base("Projectes") { }

        public override int Fill(DSProjectes.ProjectesDataTable dataTable)
        {
            // Overrides the plain Fill so that the whole table comes back sorted by Nom.
            return FillQuery(dataTable, "SELECT * FROM " + From + " ORDER BY \"Nom\"");
        }

        public int FillByProjecte(DSProjectes.ProjectesDataTable dataTable, int Id_Projecte)
        {
            return FillWhere(dataTable, "\"Id_Projecte\" = @p0", Id_Projecte);
        }

        /// <summary>How many sales documents belong to the project.</summary>
        public object getCountsOfChilds(int Id_Projecte)
        {
            // A single count, returned as an object; zero means no document refers to the project.
            return Scalar("SELECT count(*) FROM \"Documents\" WHERE \"Id_Projecte\" = @p0", Id_Projecte);
        }
    }
}
