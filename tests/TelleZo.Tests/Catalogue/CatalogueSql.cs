using Npgsql;

namespace TelleZo.Tests.Catalogue
{
    /// <summary>Writes rows of another area's tables straight into the company database, to put an item in use.</summary>
    internal static class CatalogueSql
    {
        public static void Execute(string sql, params object[] args)
        {
            using (NpgsqlConnection connection = new NpgsqlConnection(TestDatabase.Company))
            using (NpgsqlCommand command = new NpgsqlCommand(sql, connection))
            {
                for (int i = 0; i < args.Length; i++) command.Parameters.AddWithValue("p" + i, args[i]);
                connection.Open();
                command.ExecuteNonQuery();
            }
        }
    }
}
