/*
 * Declares the asynchronous contract for checking credentials and returning a validation result.
 */
using System.Threading.Tasks;
using Solrato.Time;

namespace Solrato.Authentication
{
	public interface ICredentialsValidator
	{
		Task<CredentialValidationResult> AreValidCredentials(Credentials credentials);
	}
}
