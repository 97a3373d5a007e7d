/*
 * Validates Windows account credentials. The user name is split at its first backslash, so
 * "CORP\alice" gives domain "CORP" and account "alice". The local machine store is used when the
 * domain matches this machine's name, ignoring case, and a domain context otherwise. The check
 * runs synchronously and returns a completed task with no extra entries.
 */
using System.Security;
using System.Threading.Tasks;
using System.Linq;
using System.DirectoryServices.AccountManagement;

namespace Solrato.Authentication
{
	/// <summary>
	/// Provides Windows user account authentication.
	/// </summary>
	public sealed class WindowsAuthenticationValidator : ICredentialsValidator
	{
		public Task<CredentialValidationResult> AreValidCredentials(Credentials credentials)
		{
			using (PrincipalContext context = GetDomainContext(credentials))
			{
				return Task.FromResult(new CredentialValidationResult(context.ValidateCredentials(GetUserName(credentials.UserName), credentials.Password), Enumerable.Empty<string>()));
			}
		}

		PrincipalContext GetDomainContext(Credentials credentials)
		{
			string domain = GetDomain(credentials.UserName);
			if (string.Equals(domain, System.Environment.MachineName, System.StringComparison.OrdinalIgnoreCase))
			{
				return new PrincipalContext(ContextType.Machine);
			}
			else
			{
				return new PrincipalContext(ContextType.Domain, domain);
			}
		}

		static string GetDomain(string userName)
		{
			int index = userName.IndexOf('\\');
			if (index < 0)
			{
				// With no backslash the domain is empty, which never equals the machine name, so a
				// domain context is built with an empty name.
				return "";
			}
			else
			{
				return userName.Substring(0, index).Trim();
			}
		}

		static string GetUserName(string userName)
		{
			int index = userName.IndexOf('\\');
			if (index < 0)
			{
				return userName.Trim();
			}
			else
			{
				return userName.Substring(index + 1).Trim();
			}
		}
	}
}
