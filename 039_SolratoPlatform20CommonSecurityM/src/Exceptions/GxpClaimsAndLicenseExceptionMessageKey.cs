/*
 * Keys for a mismatch between GxP role and GxP licence, either way.
 */
namespace Solrato.Platform20.Common.SecurityManagement.Exceptions
{
    public enum GxpClaimsAndLicenseExceptionMessageKey
    {
        GxpRoleWithoutGxpLicense,
        GxpLicenseWithoutGxpRole
    }
}
