/*
 * Backs the license settings view: it shows the license server in use, lets the user switch to
 * another server, and lists mandatory and optional licenses as ExtensionViewModel items.
 * Connecting asks the model to change server, then refreshes the connection state, the validation
 * error on ServerName and both license lists. Closing is blocked behind a prompt while the server
 * error is present.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.LogOn.Model;
using Solrato.Platform20.Common.Services;
using Solrato.Platform20.Common.ViewModels;

namespace Solrato.Platform20.Common.LogOn.ViewModels
{
    public class LicenseDetailsViewModel : ValidatingViewModel
    {
        /// <summary>
        /// The server name.
        /// </summary>
        string serverName = "";
        string connectedServer = "";
        bool isConnectedToServer;
        readonly LicenseDetailsModel model;
        readonly IDialogService dialogService;
        public event EventHandler LicenseDetailsClosedEvent;

        /// <summary>
        /// Each read builds a new command instance.
        /// </summary>
        public DelegateCommand CloseLicensingDetailsCommand
        {
            get { return new DelegateCommand(RequestClose); }
        }

        public DelegateCommand ConnectCommand
        {
            get { return new DelegateCommand(Connect); }
        }

        /// <summary>
        /// Forwards whether the model allows editing license settings.
        /// </summary>
        public bool IsLicenseCheckedOutAviable 
        {
            get
            { 
                return model.IsAllowedToEditLicenseSettings();
            }
        }

        public List<ExtensionViewModel> MandatoryLicenses { get; private set; }

        public List<ExtensionViewModel> Extensions { get; private set; }

        public string ServerName
        {
            get { return serverName; }
            // The setter raises no change notification. Connect raises it after a server change.
            set
            {
                serverName = value;
            }
        }

        public string ConnectedServerName
        {
            get
            {
                return connectedServer;
            }
            set
            {
                if (connectedServer == value)
                {
                    return;
                }

                connectedServer = value;
                RaisePropertyChanged(() => ConnectedServerName);
            }
        }

        public bool IsConnectedToServer
        {
            get { return isConnectedToServer; }
            set
            {
                if (isConnectedToServer == value)
                {
                    return;
                }

                isConnectedToServer = value;
                RaisePropertyChanged(() => IsConnectedToServer);
            }
        }

        public LicenseDetailsViewModel(LicenseDetailsModel model, IDialogService dialogService)
        {
            this.model = model;
            this.dialogService = dialogService;
            // A null server name from the model becomes an empty string.
            serverName = this.model.ServerName() ?? "";            
            // Runs after serverName is set because it copies ServerName into ConnectedServerName
            // on success.
            CheckServerConnected();
            IsConnectedToServer = this.model.IsConnectedToServer;
            BuildExtensionList();
        }

        void Connect()
        {
            BusyMouseCursor.Show();
            // The typed name is sent to the model before the connection state and license lists
            // are refreshed.
            model.ChangeServer(serverName);
            CheckServerConnected();
            BuildExtensionList();
            IsConnectedToServer = model.IsConnectedToServer;
            RaisePropertyChanged(() => ServerName);
        }

        /// <summary>
        /// A failed connection records a validation error on "ServerName" and clears the connected
        /// name. Success removes the error and shows the current server name as connected.
        /// </summary>
        void CheckServerConnected()
        {
            if (!model.IsConnectedToServer)
            {
                AddError("ServerName", "Failed to connect to server");
                ConnectedServerName = "";
            }
            else
            {
                RemoveError("ServerName");
                ConnectedServerName = ServerName;
            }

            RaisePropertyChanged(() => HaveError);
        }

        void BuildExtensionList()
        {
            // Every item shares the same model, so selection changes made through one item are
            // seen by all.
            MandatoryLicenses =
                model.AllMandatoryLicenses.Select(
                    license => new ExtensionViewModel(license, model)).ToList();

            Extensions =
                model.AllNonMandatoryLicenses.Select(
                    license => new ExtensionViewModel(license, model)).ToList();

            RaisePropertyChanged(() => MandatoryLicenses);
            RaisePropertyChanged(() => Extensions);
        }

        /// <summary>
        /// With a server error present, the prompt's Edit button, which is also the cancel button,
        /// keeps the view open. Close continues and raises the closed event.
        /// </summary>
        void RequestClose()
        {
            if (HaveError)
            {
                var userChoice = dialogService.ShowMessageBox("The license server was not found. Edit name?",
                                        new[]
                                        {
                                            new DialogCommandButtonViewModel("Edit", DialogResponse.Yes, isDefault: false, isCancel: true),
                                            new DialogCommandButtonViewModel("Close", DialogResponse.No, isDefault: false, isCancel: false)
                                        },
                                        DialogImage.Question);

                if (userChoice == DialogResponse.Yes)
                {
                    return;
                }
            }

            LicenseDetailsClosedEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
