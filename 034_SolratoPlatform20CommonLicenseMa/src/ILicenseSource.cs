using System.Collections.Generic;

namespace Solrato.Platform20.Common.LicenseManager
{
	/// <summary>
	/// Provides interface for getting license info from a license source.
	///	The license source can be a license file, a license server, etc.
	/// </summary>
	public interface ILicenseSource : System.IDisposable
	{
		/// <summary>
		/// Getter for all claimed licenses
		/// </summary>
		IEnumerable<SolratoLicense> CheckedOutLicenses { get; }

		/// <summary>
		/// Claim provided licenses.
		/// </summary>
		/// <returns>True if licenses were successfully claimed</returns>
		bool CheckOutLicenses(ICollection<SolratoLicense> licenses);

		/// <summary>
		/// Check in all provided licenses
		/// </summary>
		void CheckInLicenses(IEnumerable<SolratoLicense> claimed);

		/// <summary>
		/// Determine whether a checkout can succeed
		/// </summary>
		/// <returns>True if a checkout would succeed</returns>
		bool ConnectedToServer();

		/// <summary>
		/// Returns the UI name for the server that provides your 
		/// licenses. The name is composed of "derived name (host name)".
		/// Eg. "LicenseRes (root)". If the derived name is a number, it
		/// is not possible to determine a human readable name and only the
		/// host name is shown.
		/// </summary>
		string ServerName { get; }

		/// <summary>
		/// Get a value indicating whether the license source supports editing of settings or not.
		/// </summary>
		bool IsAllowedToEditLicenseSettings { get; }

		/// <summary>
		/// Provides detailed information about licenses in use on a particular source.
		/// </summary>
		/// <param name="license">The license to get usage data for.</param>
		/// <returns>The usage info object.</returns>
		LicenseUsageInfo GetLicenseUsageInfo(SolratoLicense license);

		/// <summary>
		/// Get the current users of a license
		/// </summary>
		/// <param name="license">The license to search for users on.</param>
		IEnumerable<string> GetCurrentUsersOfLicense(SolratoLicense license);

		/// <summary>
		/// Get the current hosts of a license
		/// </summary>
		/// <param name="license">The license to search for hosts on.</param>
		IEnumerable<string> GetCurrentHostsOfLicense(SolratoLicense license);
	}
}
