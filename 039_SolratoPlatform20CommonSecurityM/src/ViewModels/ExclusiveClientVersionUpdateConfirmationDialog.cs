/*
 * Asks the user, through IDialogService, to confirm that this client version's first connection
 * may lock out older versions. ClientVersionVsDbVersionValidator calls it before registering an
 * exclusive client.
 */
using Solrato.Platform20.Common.AppFileVersionInfo;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.SecurityManagement.Models;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.DAL.Entity.Models;
using System.Globalization;
using System.Text;

namespace Solrato.Platform20.Common.SecurityManagement.ViewModels
{
    public class ExclusiveClientVersionUpdateConfirmationDialog : IExclusiveClientVersionUpdateConfirmation
    {
        private readonly IDialogService _dialogService;

        public ExclusiveClientVersionUpdateConfirmationDialog(IDialogService dialogService)
        {
            _dialogService = dialogService;
        }

        public bool IsConfirmedExclusiveClientVersionUpdate(ClientType clientType)
        {
            var sb = new StringBuilder();
            // The product name from the running file's version info fills both {0} placeholders.
            sb.AppendLine(string.Format(CultureInfo.CurrentCulture, "This version of {0} software has not been connected to this database before. If you proceed, older versions of {0} software will be prevented from connecting to the database.", AppVersionReader.FileVersionInfo.ProductName));
            sb.AppendLine();
            sb.AppendLine("Note: This update cannot be undone!");

            const string cancel = "_Cancel";
            const string proceed = "_Proceed and prevent older versions of the software";
            // Proceed maps to Yes and Cancel maps to No; Cancel is also flagged as the cancel
            // button.
            var buttons = new[]
            {
                new DialogCommandButtonViewModel(proceed, DialogResponse.Yes),
                new DialogCommandButtonViewModel(cancel, DialogResponse.No,  isCancel: true)
            };

            const DialogImage image = DialogImage.Question;

            var userResponse = _dialogService.ShowMessageBox(sb.ToString(), buttons, image);
            // Only Yes counts as confirmation. No or any other response refuses the update, and
            // the validator then returns UserDeniedExclusiveClientUpdate.
            return userResponse == DialogResponse.Yes;
        }
    }
}
