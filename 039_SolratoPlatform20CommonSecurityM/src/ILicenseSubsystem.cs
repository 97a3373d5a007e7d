/*
 * Defines licensing: creating a license source for a server, testing connection and availability,
 * and checking out licenses with an error-or-session result.
 */
namespace Solrato.Platform20.Common.SecurityManagement
{
	using Solrato.Platform20.Common.LicenseManager;
	using Solrato.Platform20.Common.RecoverableErrors;

	public interface ILicenseSubsystem
	{
		ILicenseSource CreateSource(string serverName);

		LicenseConnectionTestResult TestConnectionAndLicenseAvailability(LicenseConfiguration configuration);

		ErrorOrResult<LicenseConnectionTestResult, ILicenseSession> TryConnectAndCheckOutLicenses(
			LicenseConfiguration configuration);
	}
}
