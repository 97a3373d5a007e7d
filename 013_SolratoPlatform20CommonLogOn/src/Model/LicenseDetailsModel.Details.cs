namespace Solrato.Platform20.Common.LogOn.Model
{
    using System.Collections.Generic;
    using System.Linq;
    using LicenseManager;

    public partial class LicenseDetailsModel
    {
        /// <summary>
        /// Counts of each licence on the current server. Licences the server does not hold (total
        /// 0) are left out unless they are mandatory, so those still show and count as unavailable.
        /// </summary>
        private IEnumerable<LicenseDetails> GetLicenseDetails(IEnumerable<License> licenses, bool mandatory = false)
        {
            return licenses
                .Select(l => _licenseManager.GetLicenseUsageInfo(l))
                .Where(u => mandatory || u.Total != 0)
                .Select(u => new LicenseDetails(u.License, u.Total, u.Available))
                .ToList();
        }
    }
}
