/*
 * Runs the startup license checkout through an IApplicationLicenseManager. It logs the outcome
 * and, when checkout fails, shows the error to the user. A LicenseCheckoutException is logged,
 * shown in a message box when a dialog service is given, and then rethrown so the caller still
 * sees the failure.
 */
using System.Linq;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Formatting;

namespace Solrato.Platform20.Common.LicenseManager {
    public class LicenseCheckouter {
        private Logging.ILogger Logger { get; }

        public LicenseCheckouter() {
            Logger = Logging.LogManager.GetLogger(this);
        }

        public void Checkout(IApplicationLicenseManager licenseManager, IDialogService dialogService) {
            // The list of names is built before CheckOutLicenses runs, from what the manager
            // already reports as claimed. ToDisplayString throws for an enum value it does not
            // know.
            var licensesAttempedToCheckout = string.Join(", ", licenseManager.CheckedOutLicenses().Select(l => l.ToDisplayString()));
            try {
                licenseManager.CheckOutLicenses();
                Logger?.Info(Formatter.Invariant($"Checked out the following licenses: {licensesAttempedToCheckout}"));
            }
            catch (LicenseCheckoutException e) {
                Logger?.Error(Formatter.Invariant($"Error when checking out the following licenses: {licensesAttempedToCheckout}"));
                Logger?.Error(e.CheckoutErrorMessage);
                dialogService?.ShowMessageBoxError("License error: " + e.CheckoutErrorMessage);
                // Rethrowing keeps the original stack trace, so the caller can stop startup.
                throw;
            }
        }
    }
}
