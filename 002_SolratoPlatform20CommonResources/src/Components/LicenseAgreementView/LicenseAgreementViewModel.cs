/*
 * Backs a license agreement dialog: it loads the embedded RTF EULA as a stream, resolves the icon,
 * and records the user's choice in Result before raising RequestClosed so the owning view can
 * close. In startup mode the user must tick the approval box before Accept becomes executable, and
 * the cancel button reads "Cancel". Outside startup no Accept command is created and the only
 * button reads "Close".
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Reflection;
using System.Windows.Media.Imaging;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.AboutBox;

namespace Solrato.Platform20.Common.Resources.Components.LicenseAgreementView
{
    public class LicenseAgreementViewModel : PropertyChangedNotifier
    {
        public event EventHandler RequestClosed;

        private bool _isEulaAccepted;

        public bool Result { get; protected set; }

        public string ProductName { get;}
        public string Title => ProductName + " License Agreement";

        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed")]
        public LicenseAgreementViewModel(string productName, bool isStartup, string iconResourcePath, bool showAtStart = true)
        {
            ProductName = productName;
            // The resource name is built from the runtime type's namespace, so a subclass in
            // another namespace would look up a different name. GetManifestResourceStream returns
            // null when no resource of that name is embedded in this assembly.
            LicenseAgreement = Assembly.GetExecutingAssembly().GetManifestResourceStream(GetType().Namespace + ".EULA_no_tm.rtf");
            IsApprovalCheckBoxVisible = isStartup;
            IconImage = ResourceIcon.GetDefaultSizeIconImage(iconResourcePath);

            DoNotShowAtStartup = !showAtStart;

            if (isStartup)
            {
                // CheckAccept reads _isEulaAccepted, so Accept stays disabled until IsEulaAccepted
                // is set true; outside startup AcceptCommand stays null.
                AcceptCommand = new DelegateCommand(AcceptSelected, CheckAccept);
            }

            CancelButtonText = isStartup ? "Cancel" : "Close";
            CancelCommand = new DelegateCommand(CancelSelected);
        }

        public DelegateCommand CancelCommand { get; set; }
        private void CancelSelected()
        {
            // Result is assigned before the event is raised, so RequestClosed handlers can already
            // read the user's choice.
            Result = false;
            OnRequestClosed();
        }

        public DelegateCommand AcceptCommand { get; set; }
        private void AcceptSelected()
        {
            Result = true;
            OnRequestClosed();
        }

        private bool CheckAccept()
        {
            return _isEulaAccepted;
        }

        public Stream LicenseAgreement { get; }

        public bool IsEulaAccepted
        {
            get
            {
                return _isEulaAccepted;
            }
            set
            {
                _isEulaAccepted = value;
                // Makes the command re-evaluate CheckAccept, so the Accept button follows the
                // checkbox; AcceptCommand exists only when the view model was built with isStartup
                // true.
                AcceptCommand.RaiseCanExecuteChanged();
            }
        }

        public bool IsApprovalCheckBoxVisible { get; }

        public BitmapSource IconImage { get; set; }

        public string CancelButtonText { get; }


        public bool DoNotShowAtStartup { get; set; }


        protected void OnRequestClosed()
        {
            RequestClosed?.Invoke(this, new EventArgs());
        }

    }
}
