/*
 * Wraps one license entry for display in the license list, deriving availability, selectability
 * and user names from the license data and a shared LicenseDetailsModel. Selection is not stored
 * here but read from and written to the model, so several wrappers of the same model stay
 * consistent.
 */
using System.Collections.Generic;
using System.Globalization;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.LogOn.Model;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.LogOn.ViewModels
{
    public class ExtensionViewModel : PropertyChangedNotifier
    {
        readonly LicenseDetails license;
        IEnumerable<string> users;
        readonly LicenseDetailsModel model;

        public bool IsInUse
        {
            // True only for an uncounted license whose available count is below its total.
            get { return !IsCounted && license.Available < license.Total; }
        }

        public bool IsAvailable
        {
            // Uncounted licenses are always available. Counted ones need at least one free seat.
            get { return !IsCounted || license.Available > 0; }
        }

        public bool IsNotAvaialble
        {
            get { return !IsAvailable; }
        }

        public bool IsMandatory
        {
            get { return model.IsMandatory(license.License); }
        }

        public bool IsSelectable
        {
            // A selected license stays selectable even with no seats left, so it can be
            // deselected. Mandatory ones are never selectable.
            get { return (IsAvailable || IsSelected) && !IsMandatory; }
        }

        public bool IsCounted
        {
            get { return license.IsCounted; }
        }

        public string ExtensionName
        {
            get { return license.License.ToDisplayString(); }
        }

        public string AvailableLicenses
        {
            get
            {
                if (!IsCounted)
                {
                    return "Yes";
                }
                return license.Available.ToString(CultureInfo.CurrentCulture);
            }
        }

        public string TotalLicenses
        {
            get { return license.Total.ToString(CultureInfo.CurrentCulture); }
        }

        public IEnumerable<string> Users
        {
            get
            {
                if (!IsCounted)
                {
                    return new string[] {};
                }
                // Uncounted licenses report no users. For counted ones, the list is fetched from
                // the model on first read and reused afterwards.
                return users ?? (users = model.GetAllUsersOfLicense(license.License));
            }
        }

        public bool IsSelected
        {
            // Mandatory licenses read as selected whatever the model holds.
            get { return model.IsSelectedForCheckout(license) || IsMandatory; }
            set
            {
                // The choice is stored in the model, and the dependent selectable and not-selected
                // flags are raised as well.
                model.SelectForCheckout(license, value);
                RaisePropertyChanged(() => IsSelected);
                RaisePropertyChanged(() => IsSelectable);
                RaisePropertyChanged(() => IsNotSelected);
            }
        }

        public bool IsNotSelected
        {
            get { return !IsSelected; }
        }

        public ExtensionViewModel(LicenseDetails license, LicenseDetailsModel model)
        {
            this.license = license;
            this.model = model;
        }
    }
}
