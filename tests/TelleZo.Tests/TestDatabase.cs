/*
 * Prepares the shared database for every test class, whose constructor calls Ensure. Because xUnit
 * builds a new class instance for each test, Ensure runs before every test. The set-up script runs
 * only on the first call, while each call resets the session's connection string to the company
 * database. Running tests one at a time keeps the static flag and the single session from being
 * used by two tests at once.
 */
using System;
using System.Diagnostics;
using System.IO;
using Sys.CoreControls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TelleZo.Tests
{
    /// <summary>
    /// Creates both databases anew once per run with the set-up script of the data layer, and points the
    /// session at the company database, as a login does.
    /// </summary>
    public static class TestDatabase
    {
        public const string Company = "Host=localhost;Port=5432;Database=tellezo;Username=tellezo;Password=tellezo";

        /// <summary>
        /// The flag is set only after the script succeeds, so a failed run is tried again on the
        /// next call.
        /// </summary>
        private static bool _created;

        public static void Ensure()
        {
            if (!_created)
            {
                string script = Path.Combine(Root(), "SysCoreGestorDAL", "sql", "setup.sh");
                ProcessStartInfo start = new ProcessStartInfo("bash", "\"" + script + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true
                };
                using (Process process = Process.Start(start))
                {
                    string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                    process.WaitForExit();
                    // A non-zero exit stops the test with the script's standard output and
                    // standard error together in the message.
                    if (process.ExitCode != 0) throw new InvalidOperationException("setup.sh failed: " + output);
                }
                _created = true;
            }
            // This runs on every call, because logins and refused logins replace the connection
            // string between tests.
            CoreSettings.instance().ConnectionString = Company;
        }

        /// <summary>
        /// Climbs from the test binaries' directory until it finds the one holding TelleZo.sln. It
        /// throws if it reaches the top of the file system without finding it.
        /// </summary>
        internal static string Root()
        {
            DirectoryInfo dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (dir != null && !File.Exists(Path.Combine(dir.FullName, "TelleZo.sln"))) dir = dir.Parent;
            if (dir == null) throw new DirectoryNotFoundException("TelleZo.sln not found above " + AppDomain.CurrentDomain.BaseDirectory);
            return dir.FullName;
        }
    }
}
