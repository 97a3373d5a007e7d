/*
 * Defines the database steps of sign-in: a version-aware connection attempt, plain authentication,
 * and building connection string settings. Each step takes the same settings and credentials.
 */
namespace Solrato.Platform20.Common.SecurityManagement.Authentication
{
	using System.Configuration;
	using Solrato.Platform20.Common.SecurityManagement.Models;

	public interface IDatabaseSubsystem
	{
		DatabaseAuthenticationResult TryConnectToDatabase(
			ClientVersion clientVersion,
			DatabaseConnectionSettings settings,
			UserCredentials credentials);

		AuthenticationResult AttemptAuthentication(
			DatabaseConnectionSettings settings,
			UserCredentials credentials);

		ConnectionStringSettings GetConnectionStringSettings(
			DatabaseConnectionSettings settings,
			UserCredentials credentials);
	}
}
