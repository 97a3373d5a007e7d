/*
 * Creates the two exceptions raised when a user's GxP role and GxP license do not match. A private
 * constructor turns a message key into text through the ToMessage extension, and the two public
 * factories each pick one key.
 */
namespace Solrato.Platform20.Common.SecurityManagement.Exceptions
{
    internal static class GxpClaimsAndLicenseExceptionMessageKeyExtensions
    {
        internal static string ToMessage(this GxpClaimsAndLicenseExceptionMessageKey gxpClaimsAndLicenseExceptionMessageKey)
        {
            // Each key names the missing part: a role without a license asks for the license, and
            // a license without a role asks for the role.
            switch (gxpClaimsAndLicenseExceptionMessageKey)
            {
            case GxpClaimsAndLicenseExceptionMessageKey.GxpRoleWithoutGxpLicense:
                return "The user must have a GxP license in order to start the software.";
            case GxpClaimsAndLicenseExceptionMessageKey.GxpLicenseWithoutGxpRole:
                return "The user must have a GxP role in order to start the software with a GxP extension.";
            default:
                // An unknown key falls back to its enum member name.
                return gxpClaimsAndLicenseExceptionMessageKey.ToString();
            }
        }
    }
    public sealed class SecurityManagementGxpClaimsAndLicenseException : SecurityManagementException
    {
        /// <summary>
        /// Being private, this constructor limits the keys to those the two factories pass.
        /// </summary>
        private SecurityManagementGxpClaimsAndLicenseException(GxpClaimsAndLicenseExceptionMessageKey gxpClaimsAndLicenseExceptionMessageKey)
            : base(gxpClaimsAndLicenseExceptionMessageKey.ToMessage())
        {
        }

        public static SecurityManagementGxpClaimsAndLicenseException CreateGxpLicenseWithoutGxpRoleException()
        {
            return new SecurityManagementGxpClaimsAndLicenseException(GxpClaimsAndLicenseExceptionMessageKey.GxpLicenseWithoutGxpRole);
        }

        public static SecurityManagementGxpClaimsAndLicenseException CreateGxpRoleWithoutGxpLicenseException()
        {
            return new SecurityManagementGxpClaimsAndLicenseException(
                GxpClaimsAndLicenseExceptionMessageKey.GxpRoleWithoutGxpLicense);
        }
    }
}
