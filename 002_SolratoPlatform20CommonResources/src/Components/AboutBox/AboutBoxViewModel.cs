/*
 * Holds the values shown in an about dialog and the two commands it offers. The constructor copies
 * the application, version, database and user details and loads the icon from the entry assembly's
 * resources. It also sorts the extension names and checks whether the instrument license file
 * exists. ShowLicenseCommand opens the license window and writes the user's startup choice back
 * into ShowLicenseAtStart. ShowInstrumentLicenseCommand opens the instrument license file with its
 * associated program.
 */
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.ViewModels;

namespace Solrato.Platform20.Common.Resources.Components.AboutBox
{
    public class AboutBoxViewModel : DialogViewModelBase
    {
        /// <summary>
        /// Starts as the caller's flag but is cleared by the constructor when the license file is
        /// missing, so HasInstrumentLicense reflects both conditions.
        /// </summary>
        private readonly bool _showInstrumentLicense;
        private string _instrumentLicenseFilePath;
        public string Application { get; set; }

        public string SoftwareVersion { get; }

        public string DatabaseAlias { get; }

        public string DatabaseSchemaVersion { get; }

        public string DatabaseInformation => DatabaseAlias + " " + DatabaseSchemaVersion;

        public string DatabaseConnectionString { get; set; }

        public string ApplicationImageResourcePath { get; }

        public System.Windows.Media.Imaging.BitmapSource ApplicationImageSource { get; }

        public bool ShowLicenseAtStart { get; set; }

        public bool HasInstrumentLicense => _showInstrumentLicense;

        public string UserName { get; set; }

        public ICommand ShowLicenseCommand { get; }
        public ICommand ShowInstrumentLicenseCommand { get; }
        public System.Collections.Generic.IList<string> SelectedExtensions { get; }
        public bool SelectedExtensionsVisible => SelectedExtensions.Count > 0;

        /// <summary>
        /// The dialog title is built from application, while the Application property is set from
        /// productName, so the two can differ.
        /// </summary>
        public AboutBoxViewModel(string application, string productName, string softwareVersion, string databaseAlias, string databaseSchemaVersion, string databaseConnectionString, string userName, string applicationIconResourcePath, bool showInstrumentLicense, bool showLicenseAtStart, System.Collections.Generic.IEnumerable<string> selectedExtensions)
            : base("About " + application)
        {
            _showInstrumentLicense = showInstrumentLicense;
            Application = productName;
            SoftwareVersion = softwareVersion;
            DatabaseAlias = databaseAlias;
            DatabaseSchemaVersion = databaseSchemaVersion;
            DatabaseConnectionString = databaseConnectionString;
            ApplicationImageResourcePath = applicationIconResourcePath;
            ApplicationImageSource = ResourceIcon.GetLargestIconImage(ApplicationImageResourcePath);
            UserName = userName;
            ShowLicenseAtStart = showLicenseAtStart;
            ShowLicenseCommand = new DelegateCommand(ShowLicense);
            ShowInstrumentLicenseCommand = new DelegateCommand(ShowInstrumentLicense);
            // Sorted with the default string comparer; null selectedExtensions throws here. An
            // empty list receives a single "None" entry, so SelectedExtensionsVisible is true even
            // then.
            SelectedExtensions = System.Linq.Enumerable.ToList(System.Linq.Enumerable.OrderBy(selectedExtensions, s => s));
            if (!System.Linq.Enumerable.Any(SelectedExtensions))
            {
                SelectedExtensions.Add("None");
            }

            if (_showInstrumentLicense)
            {
                // The flag is decided only by whether the file exists at construction;
                // ShowInstrumentLicense checks again before opening it.
                _instrumentLicenseFilePath = Common.ProgramData.Folders.ControlSoftware() + "\\InstrumentLicenses.html";
                if (!File.Exists(Common.ProgramData.Folders.ControlSoftware() + "\\InstrumentLicenses.html") )
                {
                    _showInstrumentLicense = false;
                }
            }
        }

        private void ShowInstrumentLicense()
        {
            try
            {
                // Starting a file path opens it with its associated program. Any failure here is
                // swallowed, so the dialog keeps running.
                if (File.Exists(_instrumentLicenseFilePath))
                {
                    Process.Start(_instrumentLicenseFilePath);
                }
            }
            catch
            {
                //if cant find default browser it is also possible
                //that we are running client and it is not on same instrument, and we dont want it to 
                //also should not cause the client to crash
            }
        }

        private void ShowLicense()
        {
            // After ShowLicenseWindow returns, the window's DoNotShowAtStartup is inverted into
            // ShowLicenseAtStart; for example, ticking that option makes ShowLicenseAtStart false.
            Services.BusyMouseCursor.Show();
            var viewModel = new LicenseAgreementView.LicenseAgreementViewModel(Application, false, ApplicationImageResourcePath, ShowLicenseAtStart);
            Helpers.LicenseHelper.ShowLicenseWindow(viewModel, UserName, Assembly.GetEntryAssembly().Location);
            ShowLicenseAtStart = !viewModel.DoNotShowAtStartup;
        }
    }
}
