/*
 * Checks a client's version against the current database schema version and turns any outcome
 * other than Valid into an exception. ValidateClientVersionVersusCurrentDbSchemaVersion hands the
 * client version and the update confirmation to the injected validator. If the result is not
 * Valid, it asks the validator for the current database version and passes both to
 * CreateVersionValidationException. That method maps each result to an exception factory and a
 * message builder. A result with no mapping yields null, and the caller then returns without
 * throwing.
 */
namespace Solrato.Platform20.Common.SecurityManagement.Authentication
{
	using System;
	using System.Globalization;

	using Solrato.Platform20.Common.SecurityManagement.Exceptions;
	using Solrato.Platform20.Common.SecurityManagement.Models;
	using Solrato.Platform20.Common.Versioning;

	internal sealed class DatabaseClientVersionValidator
	{
		public DatabaseClientVersionValidator(
			IClientVersionVsDbVersionValidator validator,
			IExclusiveClientVersionUpdateConfirmation confirmation)
		{
			// Both dependencies are checked here, so later calls can use them without null checks.
			this.Validator = validator ?? throw new ArgumentNullException(nameof(validator));
			this.Confirmation = confirmation ?? throw new ArgumentNullException(nameof(confirmation));
		}

		private IClientVersionVsDbVersionValidator Validator { get; set; }

		private IExclusiveClientVersionUpdateConfirmation Confirmation { get; set; }

		public void ValidateClientVersionVersusCurrentDbSchemaVersion(ClientVersion clientVersionModel)
		{
			// The confirmation object is passed through unchanged, so the validator decides how it
			// is used.
			var validationResult = this.Validator.ValidateClientVersion(clientVersionModel, this.Confirmation);

			if (validationResult == ClientVersionVsDbVersionValidationResult.Valid)
			{
				return;
			}

			// The current database version is only fetched on the failure path, and only for the
			// message text. Some messages ignore it.
			var exception = CreateVersionValidationException(clientVersionModel, validationResult, this.Validator.CurrentDbVersion());
			// A null exception means the result was not one of the mapped cases. The method then
			// returns as if validation succeeded.
			if (exception != null)
			{
				throw exception;
			}
		}

		public static SecurityManagementVersionValidationException CreateVersionValidationException(
			ClientVersion clientVersionModel,
			ClientVersionVsDbVersionValidationResult validationResult,
			VersionNumber actualDatabaseVersion)
		{
			// A newer database gets its own exception type, and an unknown client version gets the
			// no-upgrade exception. The other four failure results share the not-valid-schema
			// exception and differ only in message. Valid, or any other value, reaches default and
			// returns null.
			switch (validationResult)
			{
				case ClientVersionVsDbVersionValidationResult.DbVersionNewerThanExpected:
					return SecurityManagementVersionValidationException.CreateNewerDatabaseVersionException(DbVersionNewerThanExpectedMessage(clientVersionModel, actualDatabaseVersion));
				case ClientVersionVsDbVersionValidationResult.DbVersionOlderThanExpected:
					return SecurityManagementVersionValidationException.CreateNotValidDatabaseSchemaVersionException(DbVersionOlderThanExpectedMessage(clientVersionModel, actualDatabaseVersion));
				case ClientVersionVsDbVersionValidationResult.DisabledClientVersionForExpectedDbVersion:
					// This message names neither the client version nor the database version.
					return SecurityManagementVersionValidationException.CreateNotValidDatabaseSchemaVersionException(DisabledClientVersionForExpectedDbVersionMessage());
				case ClientVersionVsDbVersionValidationResult.UserDeniedExclusiveClientUpdate:
					return SecurityManagementVersionValidationException.CreateNotValidDatabaseSchemaVersionException(UserDeniedExclusiveClientUpdateErrorMessage(clientVersionModel, actualDatabaseVersion));
				case ClientVersionVsDbVersionValidationResult.Error:
					// The message reports only the database version the client expects, not the
					// actual one.
					return SecurityManagementVersionValidationException.CreateNotValidDatabaseSchemaVersionException(ClientVersionVersusDbVersionValidationErrorMessage(clientVersionModel));
				case ClientVersionVsDbVersionValidationResult.ClientNotValidVersion:
					return SecurityManagementVersionValidationException.CreateInvalidClientVersionNoUpgradeException(ClientVersionNotValidValidationErrorMessage(clientVersionModel));
				default:
					return null;
			}
		}

		internal static string
			ClientVersionNotValidValidationErrorMessage(ClientVersion clientVersionModel)
		{
			// Every message builder formats with the current culture, so the rendered version
			// values can differ between machines.
			return string.Format(CultureInfo.CurrentCulture,
				"The validating of the software version {0} failed. The software version didn't exist as a version allowed to connect to the database.",
				clientVersionModel.VersionNumberWithBuild);
		}

		internal static string ClientVersionVersusDbVersionValidationErrorMessage(
			ClientVersion clientVersionModel)
		{
			return string.Format(CultureInfo.CurrentCulture,
				"An error occured when validating the software version {0} to the database version. Expected database of version {1}. ",
				clientVersionModel.VersionNumberWithBuild, clientVersionModel.ExpectedDbVersion);
		}

		internal static string DisabledClientVersionForExpectedDbVersionMessage()
		{
			return string.Format(CultureInfo.CurrentCulture,
				"This software version is no longer able to connect to the database, since the database has been updated to a later version. Please upgrade the software.");
		}

		internal static string DbVersionOlderThanExpectedMessage(ClientVersion clientVersionModel,
			VersionNumber currentDbVersion)
		{
			return string.Format(CultureInfo.CurrentCulture,
				"The database schema version is older than expected for version {0} of the software. Expected database version is {1}, current database version is {2}.",
				clientVersionModel.VersionNumberWithBuild, clientVersionModel.ExpectedDbVersion, currentDbVersion);
		}

		internal static string DbVersionNewerThanExpectedMessage(ClientVersion clientVersionModel,
			VersionNumber currentDbVersion)
		{
			// The embedded newline puts the upgrade advice on its own line.
			return string.Format(CultureInfo.CurrentCulture,
				"The database schema version is newer than expected for version {0} of the software. Expected database version is {1}, current database version is {2}.  \nPlease update your software to the latest software version.",
				clientVersionModel.VersionNumberWithBuild, clientVersionModel.ExpectedDbVersion, currentDbVersion);
		}

		internal static string UserDeniedExclusiveClientUpdateErrorMessage(ClientVersion clientVersionModel,
			VersionNumber currentDbVersion)
		{
			// Unlike the older and newer messages, this one reports the actual database version
			// and omits the expected one.
			return string.Format(CultureInfo.CurrentCulture,
				"User denied version {0} of the software to connect to the database of version {1} and automatically prevent earlier versions of the software to connect to the database.",
				clientVersionModel.VersionNumberWithBuild, currentDbVersion);
		}
	}
}
