using System.Configuration;
using Solrato.Platform20.Common.Resources.Components.LicenseAgreementView;

namespace Solrato.Platform20.Common.Resources.Helpers
{
    /// <summary>
    /// Shows the licence agreement (EULA) and keeps each user's "do not show at startup" choice in
    /// the application's configuration file.
    /// </summary>
    public static class LicenseHelper
    {
        private const string HideAtStartupKeyPrefix = "HideLicenseAgreementOnStartup.";

        /// <summary>
        /// True when the user has chosen not to see the agreement at startup, or accepts it now.
        /// </summary>
        public static bool ApproveEula(string assemblyLocation, string userName, string iconResourcePath, string productName)
        {
            var settings = ConfigurationManager.OpenExeConfiguration(assemblyLocation).AppSettings.Settings;
            if (settings[HideAtStartupKeyPrefix + userName]?.Value == bool.TrueString)
            {
                return true;
            }

            var viewModel = new LicenseAgreementViewModel(productName, true, iconResourcePath);
            ShowLicenseWindow(viewModel, userName, assemblyLocation);
            return viewModel.Result;
        }

        /// <summary>
        /// At startup the choice is stored only once the agreement was accepted.
        /// </summary>
        public static void ShowLicenseWindow(LicenseAgreementViewModel viewModel, string userName, string assemblyLocation)
        {
            new LicenseAgreementWindow { DataContext = viewModel }.ShowDialog();
            if (viewModel.IsApprovalCheckBoxVisible && !viewModel.Result)
            {
                return;
            }

            var configuration = ConfigurationManager.OpenExeConfiguration(assemblyLocation);
            configuration.AppSettings.Settings.Remove(HideAtStartupKeyPrefix + userName);
            configuration.AppSettings.Settings.Add(HideAtStartupKeyPrefix + userName, viewModel.DoNotShowAtStartup.ToString());
            configuration.Save(ConfigurationSaveMode.Modified);
        }
    }
}
