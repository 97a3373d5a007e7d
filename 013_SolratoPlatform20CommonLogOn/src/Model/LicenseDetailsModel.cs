/*
 * Tracks which licences the user wants at log-on, using a logon licence manager obtained from the
 * factory. Every connect attempt, whether from the constructor or from ChangeServer, ends in
 * RefetchLicenseDetailsAndStatus, which rebuilds the mandatory and non-mandatory detail lists and
 * the unavailable list. Any exception during a connect installs a NullLicenseManager, and
 * IsConnectedToServer tests for exactly that type. _selected holds the user's choices;
 * AllRequestedLicenses adds the mandatory licences, and that combined set is what gets saved and
 * checked out. The constructor connects before _selected is assigned, so code reached from a
 * connect must cope with a null selection.
 */
namespace Solrato.Platform20.Common.LogOn.Model
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LicenseManager;
    using Logging;

    public partial class LicenseDetailsModel
    {
        private readonly ILicenseManagerFactory _licenseManagerFactory;
        /// <summary>
        /// Sorted by display string and materialised once in the constructor; the non-mandatory
        /// detail list is built from it.
        /// </summary>
        private readonly IEnumerable<License> _licenses;
        private readonly IEnumerable<License> _mandatoryLicenses;
        private ILogonLicenseManager _licenseManager;
        private string _currentServer;
        private readonly ILogger _logger;

        /// <summary>
        /// Null only during the constructor's first connect; after that the same set instance is
        /// kept and changed in place.
        /// </summary>
        private readonly HashSet<License> _selected;

        /// <summary>
        /// Union of the user's choices and the mandatory licences without duplicates; for example,
        /// selected {A,B} and mandatory {B,C} give A, B, C. It is empty while _selected is still
        /// null.
        /// </summary>
        public IEnumerable<License> AllRequestedLicenses =>
            _selected?.Concat(_mandatoryLicenses).Distinct() ?? new List<License>();

        public IEnumerable<License> SelectedLicenses => _selected;

        public IEnumerable<LicenseDetails> AllMandatoryLicenses { get; private set; }
        public IEnumerable<LicenseDetails> AllNonMandatoryLicenses { get; private set; }
        public IList<License> UnavailableSelectedLicenses { get; private set; }

        public int SelectedLicensesCount => _selected.Count;

        /// <summary>
        /// Connection state is inferred purely from the manager's type, because every failed
        /// connect installs a NullLicenseManager.
        /// </summary>
        public bool IsConnectedToServer => !(_licenseManager is NullLicenseManager);

        public LicenseDetailsModel(ILicenseManagerFactory licenseManagerFactory, IEnumerable<License> licenses,
            IEnumerable<License> mandatoryLicenses)
        {
            _licenseManagerFactory = licenseManagerFactory;
            _licenses = licenses.OrderBy(l => l.ToDisplayString()).ToList();
            _mandatoryLicenses = mandatoryLicenses.OrderBy(l => l.ToDisplayString());
            _logger = LogManager.GetLogger(this);
            // Must run before _selected is built, because the selection from config is filtered
            // against AllNonMandatoryLicenses, which the connect fills in.
            ConnectToServer();
            _selected = IsConnectedToServer ?
                new HashSet<License>(FilterLicensesUnavailableForSelection(_licenseManagerFactory.LicensesSelectedInConfig)) :
                new HashSet<License>();
            // Recomputed here because the connect above ran while _selected was null, so it saw no
            // requested licences.
            UnavailableSelectedLicenses = GetAllUnavailableRequestedLicenses();
        }

        public string ServerName()
        {
            // When disconnected, this falls back to the server name remembered by
            // InvalidateConnectionAttempt, or to an empty string.
            return IsConnectedToServer ? _licenseManager.ServerName : _currentServer ?? "";
        }

        public void ChangeServer(string serverName)
        {
            // A server switch is ignored while the current manager reports any checked-out
            // licence.
            if (_licenseManager != null && IsAnythingCheckedOut())
                return;
            ConnectToServer(serverName);
        }

        public bool IsMandatory(License license)
        {
            return _mandatoryLicenses.Contains(license);
        }

        private void InvalidateConnectionAttempt()
        {
            // Captures the server name of whichever manager is still assigned before replacing it,
            // so ServerName can keep showing it.
            _currentServer = _licenseManager?.ServerName ?? "";
            _licenseManager = new NullLicenseManager();
        }

        /// <summary>
        /// Any checkout error is logged and drops to the null manager (the licence manager raises no
        /// wrong-server-name, no-licence-file or no-selection error that would count as connected).
        /// </summary>
        private void ReactToLicenseCheckOutExceptionInConnect(LicenseCheckoutException e,
            string serverNameWhenSuccessful)
        {
            var checkoutError = e.CheckoutError;
            switch (checkoutError)
            {
                default:
                    _logger.Error("Error when connecting to license server: " + e.CheckoutErrorMessage);
                    if (e.InnerException != null)
                        _logger.Error(e.InnerException);
                    InvalidateConnectionAttempt();
                    break;
            }
        }

        private void ConnectToServer()
        {
            try
            {
                _licenseManager = _licenseManagerFactory.CreateLogonLicenseManager();
                _currentServer = _licenseManager.ConnectedToServer() ? _licenseManager.ServerName : "";
            }
            catch (LicenseCheckoutException e)
            {
                ReactToLicenseCheckOutExceptionInConnect(e, _licenseManager.ServerName);
            }
            catch (FailedToConnectException)
            {
                _logger.Error("Error when connecting to license server");
                InvalidateConnectionAttempt();
            }
            catch (Exception)
            {
                _logger.Error("Error when connecting to license server");
                InvalidateConnectionAttempt();
            }
            finally
            {
                // Runs whether the connect succeeded or not, so the detail lists and the
                // unavailable list match the manager now in place.
                RefetchLicenseDetailsAndStatus();
            }
        }

        private void ConnectToServer(string serverName)
        {
            try
            {
                _licenseManager = _licenseManagerFactory.CreateLogonLicenseManager(serverName);
                _currentServer = _licenseManager.ConnectedToServer() ? serverName : "";
            }
            catch (LicenseCheckoutException e)
            {
                ReactToLicenseCheckOutExceptionInConnect(e, serverName);
            }
            catch (FailedToConnectException)
            {
                _logger.Error("Error when connecting to license server");
                InvalidateConnectionAttempt();
            }
            catch (Exception)
            {
                _logger.Error("Error when connecting to license server");
                InvalidateConnectionAttempt();
            }
            finally
            {
                RefetchLicenseDetailsAndStatus();
            }
        }

        private void RefetchLicenseDetailsAndStatus()
        {
            AllMandatoryLicenses = GetLicenseDetails(_mandatoryLicenses, true);
            AllNonMandatoryLicenses = GetLicenseDetails(_licenses);
            if (IsConnectedToServer)
            {
                // Skipped during the constructor's first connect, when _selected has not been
                // assigned yet.
                if (_selected != null)
                {
                    var newSelected = FilterLicensesUnavailableForSelection(_selected);
                    _selected.Clear();
                    foreach (var l in newSelected)
                    {
                        _selected.Add(l);
                    }
                }
            }

            UnavailableSelectedLicenses = GetAllUnavailableRequestedLicenses();
        }

        private IEnumerable<License> FilterLicensesUnavailableForSelection(IEnumerable<License> currentSelection)
        {
            // Keeps only licences that appear in the non-mandatory detail list, so that list must
            // already have been rebuilt.
            return currentSelection.Where(l => AllNonMandatoryLicenses.Any(s => s.License == l));
        }

        private bool IsCheckedOut(LicenseDetails license)
        {
            return _licenseManager.CheckedOutLicenses().Contains(license.License);
        }

        public bool SaveLicenseConfig()
        {
            return _licenseManager.SaveConfig(AllRequestedLicenses.ToList());
        }

        public bool IsAnythingCheckedOut()
        {
            return _licenseManager.CheckedOutLicenses().Any();
        }

        public bool IsAllowedToEditLicenseSettings()
        {
            return _licenseManager.IsAllowedToEditLicenseSettings;
        }

        public bool IsSelectedForCheckout(LicenseDetails license)
        {
            // A licence that is already checked out counts as selected even when it is not in
            // _selected.
            return IsCheckedOut(license) || _selected.Contains(license.License);
        }

        public void SelectForCheckout(LicenseDetails license, bool selected)
        {
            if (selected)
            {
                _selected.Add(license.License);
            }
            else
            {
                _selected.Remove(license.License);
                // Deselecting also removes the licence from the unavailable list; selecting does
                // not recompute that list.
                UnavailableSelectedLicenses.Remove(license.License);
            }
        }

        private IList<License> GetAllUnavailableRequestedLicenses()
        {
            // Without a server there is no availability data, so nothing is reported as
            // unavailable.
            if (!IsConnectedToServer)
                return new List<License>();
            return AllMandatoryLicenses
                .Concat(AllNonMandatoryLicenses)
                .Where(a => AllRequestedLicenses.Contains(a.License))
                .Where(a =>
                    a.IsCounted &&
                    a.Available == 0 &&
                    !GetAllHostsOfLicense(a.License).Any(user =>
                        user.Equals(Environment.MachineName, StringComparison.OrdinalIgnoreCase)))
                .Select(a => a.License)
                .ToList();
        }

        public bool CheckoutSelectedLicenses()
        {
            // If anything is already checked out, this reports success without saving or checking
            // out again; otherwise the config is saved before the requested set is checked out.
            if (IsAnythingCheckedOut())
                return true;
            SaveLicenseConfig();
            return _licenseManager.CheckOutLicenses(AllRequestedLicenses.ToList());
        }

        public IEnumerable<string> GetAllUsersOfLicense(License license)
        {
            // Blank or whitespace entries returned by the manager are dropped.
            return _licenseManager.GetCurrentUsersOfLicense(license).Where(a => !string.IsNullOrWhiteSpace(a));
        }

        private IEnumerable<string> GetAllHostsOfLicense(License license)
        {
            return _licenseManager.GetCurrentHostsOfLicense(license).Where(a => !string.IsNullOrWhiteSpace(a));
        }
    }
}
