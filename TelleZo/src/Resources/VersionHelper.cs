using System;
using System.Deployment.Application;
using System.Windows;
using TelleZo.Resources.idiomas;

namespace TelleZo.Resources
{
    /// <summary>
    /// Updates of the program through its ClickOnce deployment. A copy that was not installed that way
    /// finds no update.
    /// </summary>
    public static class VersionHelper
    {
        public static bool CheckForNewVersion()
        {
            if (!ApplicationDeployment.IsNetworkDeployed) return false;
            try
            {
                return ApplicationDeployment.CurrentDeployment.CheckForUpdate();
            }
            catch (Exception)
            {
                // No update server or no network: the program goes on with the version it has.
                return false;
            }
        }

        /// <summary>Downloads and installs the new version; the caller closes the program, and the next start runs it.</summary>
        public static void DownloadNewVersion(Window owner)
        {
            if (!ApplicationDeployment.IsNetworkDeployed) return;
            try
            {
                ApplicationDeployment.CurrentDeployment.Update();
            }
            catch (Exception ex)
            {
                MessageBox.Show(owner, ex.Message, idiomas.idiomas.newUpdate, MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
    }
}
