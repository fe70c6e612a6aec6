using System;
using System.Configuration;
using System.Data.Common;

namespace Sys.CoreControls
{
    /// <summary>
    /// The session's settings: the administration database's connection strings, read from the program's
    /// configuration, and the company database's connection string, set at login.
    /// </summary>
    public class CoreSettings
    {
        private static CoreSettings _instance;

        private CoreSettings()
        {
            AdministrationConnectionString = ReadConnectionString("TelleZo.Properties.Settings.PorDefecto2");
            AdministrationWriteConnectionString = ReadConnectionString("TelleZo.Properties.Settings.BrasalorSoftConnectionString2");
            ConnectionString = string.Empty;
            LogOff = true;
        }

        public static CoreSettings instance()
        {
            if (_instance == null) _instance = new CoreSettings();
            return _instance;
        }

        /// <summary>Administration database (companies, users, permissions), for reading.</summary>
        public string AdministrationConnectionString { get; set; }

        /// <summary>Administration database, for writing.</summary>
        public string AdministrationWriteConnectionString { get; set; }

        /// <summary>The logged-in company's database.</summary>
        public string ConnectionString { get; set; }

        /// <summary>True while no user is logged in.</summary>
        public bool LogOff { get; set; }

        public static bool IsValidConnectionString(string connectionString)
        {
            if (string.IsNullOrWhiteSpace(connectionString)) return false;
            try
            {
                DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
                builder.ConnectionString = connectionString;
                return builder.Count > 0;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        private static string ReadConnectionString(string name)
        {
            ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings[name];
            return setting == null ? string.Empty : setting.ConnectionString;
        }
    }
}
