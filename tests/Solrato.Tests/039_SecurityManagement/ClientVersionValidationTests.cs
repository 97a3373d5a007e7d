/*
 * Exercises the checks that decide whether a client version may run against the current database
 * version, with FakeSecurityManagementService as the database. Each test seeds the fake with a
 * current database version and allowed client versions, calls one validator, then reads the fake's
 * lists and save counter to see what was written. ClientVersionVsDbVersionValidator may record new
 * clients, ClientVersionVsDbVersionValidatorWithNoUpdate is expected never to, and
 * DatabaseClientVersionValidator wraps a validator and turns a refusal into an exception that
 * names both versions.
 */
using System;
using Solrato.Platform20.Common.SecurityManagement.Authentication;
using Solrato.Platform20.Common.SecurityManagement.Exceptions;
using Solrato.Platform20.Common.SecurityManagement.Models;
using Solrato.Platform20.Common.Versioning;
using Solrato.Platform20.DAL.Entity.Models;
using Xunit;

namespace Solrato.Tests.SecurityManagement
{
    public class ClientVersionValidationTests
    {
        // A Control client 3.1.0 (build 77) that expects database 2.1.0.
        private static ClientVersion Client(int minor = 1, bool exclusive = true, int expectedDbMinor = 1) =>
            new ClientVersion(new VersionNumberWithBuild(3, minor, 0, 77), new VersionNumber(2, expectedDbMinor, 0), ClientType.Control, exclusive);

        [Fact]
        public void FirstClientOnExpectedDatabase_IsValidAndRecordedWithoutBuild()
        {
            // Nothing is allowed yet, so the client is the first of its type, and the declining
            // AlwaysFalse confirmation still gives Valid.
            var service = new FakeSecurityManagementService(2, 1, 0);

            var result = new ClientVersionVsDbVersionValidator(service).ValidateClientVersion(Client(), ConstantExclusiveClientUpdate.AlwaysFalse);

            Assert.Equal(ClientVersionVsDbVersionValidationResult.Valid, result);
            var added = Assert.Single(service.Added);
            Assert.Equal((3, 1, 0), (added.Major, added.Minor, added.Revision));
            // The new client is handed to DisableAllowedClientsForExclusiveClient, which the fake
            // records in ExclusiveClients.
            Assert.Single(service.ExclusiveClients);
            Assert.True(service.Saves > 0);
        }

        [Theory]
        [InlineData(false, false, ClientVersionVsDbVersionValidationResult.UserDeniedExclusiveClientUpdate, 0, 0)]
        [InlineData(true, false, ClientVersionVsDbVersionValidationResult.Valid, 1, 1)]
        [InlineData(false, true, ClientVersionVsDbVersionValidationResult.Valid, 1, 0)]
        public void NewerExclusiveClient_NeedsConfirmationOutsideDevelopmentDatabases(bool confirmed, bool developmentDatabase,
            ClientVersionVsDbVersionValidationResult expected, int added, int olderDisabled)
        {
            // Allowed 3.0.0 is older than the 3.1.0 client. The rows expect that declining on a
            // normal database changes nothing, that confirming adds the client and disables older
            // ones, and that a development database adds it without asking and disables nothing.
            var service = new FakeSecurityManagementService(2, 1, 0, (3, 0, 0)) { IsDevelopmentDatabase = developmentDatabase };
            var confirmation = confirmed ? ConstantExclusiveClientUpdate.AlwaysTrue : ConstantExclusiveClientUpdate.AlwaysFalse;

            var result = new ClientVersionVsDbVersionValidator(service).ValidateClientVersion(Client(), confirmation);

            Assert.Equal(expected, result);
            Assert.Equal(added, service.Added.Count);
            Assert.Equal(olderDisabled, service.ExclusiveClients.Count);
        }

        [Theory]
        [InlineData(1, 1, ClientVersionVsDbVersionValidationResult.Valid)]                     // allowed, build ignored
        [InlineData(0, 1, ClientVersionVsDbVersionValidationResult.ClientNotValidVersion)]     // older, not allowed
        [InlineData(0, 0, ClientVersionVsDbVersionValidationResult.DbVersionNewerThanExpected)]
        [InlineData(0, 2, ClientVersionVsDbVersionValidationResult.DbVersionOlderThanExpected)]
        [InlineData(1, 0, ClientVersionVsDbVersionValidationResult.Valid)]                     // allowed on another database version
        public void KnownOrOlderClient_IsCheckedAgainstAllowedVersions(int clientMinor, int expectedDbMinor, ClientVersionVsDbVersionValidationResult expected)
        {
            // Database 2.1.0 allows 3.1.0 and 3.2.0. Client 3.0.0 is refused when it expects
            // 2.1.0, but a wrong expected database version is reported first, while an allowed
            // 3.1.0 stays valid even when it expects 2.0.0.
            var service = new FakeSecurityManagementService(2, 1, 0, (3, 1, 0), (3, 2, 0));

            var result = new ClientVersionVsDbVersionValidator(service).ValidateClientVersion(
                Client(clientMinor, expectedDbMinor: expectedDbMinor), ConstantExclusiveClientUpdate.AlwaysTrue);

            Assert.Equal(expected, result);
            // AlwaysTrue would permit an update, so the empty list shows that none of these cases
            // adds a row.
            Assert.Empty(service.Added);
        }

        [Theory]
        [InlineData(3, ClientVersionVsDbVersionValidationResult.ClientNotValidVersion)]
        [InlineData(1, ClientVersionVsDbVersionValidationResult.Valid)]
        public void NoUpdateValidation_NeverRecordsANewClient(int clientMinor, ClientVersionVsDbVersionValidationResult expected)
        {
            // Client 3.3.0 is newer than the only allowed 3.1.0, and the no-update validator
            // refuses it even with AlwaysTrue instead of recording it.
            var service = new FakeSecurityManagementService(2, 1, 0, (3, 1, 0));

            var result = new ClientVersionVsDbVersionValidatorWithNoUpdate(service).ValidateClientVersion(Client(clientMinor), ConstantExclusiveClientUpdate.AlwaysTrue);

            Assert.Equal(expected, result);
            Assert.Empty(service.Added);
            Assert.Equal(0, service.Saves);
        }

        [Fact]
        public void DatabaseFailure_IsReportedAsError()
        {
            // Fails makes AllowedClientVersions throw; the validator is expected to return Error
            // instead of letting the exception escape.
            var service = new FakeSecurityManagementService(2, 1, 0) { Fails = true };

            Assert.Equal(ClientVersionVsDbVersionValidationResult.Error,
                new ClientVersionVsDbVersionValidator(service).ValidateClientVersion(Client(), ConstantExclusiveClientUpdate.AlwaysTrue));
        }

        [Theory]
        [InlineData(0, "newer than expected", "Unable to connect to the database because it has been updated to a newer version.")]
        [InlineData(2, "older than expected", "Database version not valid.")]
        public void RefusedClient_EndsTheLogonWithBothVersionsInTheMessage(int expectedDbMinor, string reason, string heading)
        {
            // Client 3.1.0 is not in the allowed list. expectedDbMinor 0 makes it expect 2.0.0
            // against 2.1.0, giving the newer-than-expected heading, while 2 gives 2.2.0 and the
            // older-than-expected one.
            var service = new FakeSecurityManagementService(2, 1, 0, (3, 2, 0));
            var validator = new DatabaseClientVersionValidator(new ClientVersionVsDbVersionValidatorWithNoUpdate(service), ConstantExclusiveClientUpdate.AlwaysFalse);

            var ex = Assert.Throws<SecurityManagementVersionValidationException>(() =>
                validator.ValidateClientVersionVersusCurrentDbSchemaVersion(Client(expectedDbMinor: expectedDbMinor)));

            Assert.StartsWith(heading, ex.Message);
            Assert.Contains(reason, ex.Message);
            // The client version is written with its build, while both database versions have
            // three parts.
            Assert.Contains("version 3.1.0.77 of the software", ex.Message);
            Assert.Contains($"Expected database version is 2.{expectedDbMinor}.0", ex.Message);
            Assert.Contains("current database version is 2.1.0", ex.Message);
        }

        [Fact]
        public void AllowedClient_PassesTheLogonCheck()
        {
            var service = new FakeSecurityManagementService(2, 1, 0, (3, 1, 0));
            var validator = new DatabaseClientVersionValidator(new ClientVersionVsDbVersionValidatorWithNoUpdate(service), ConstantExclusiveClientUpdate.AlwaysFalse);

            // The test passes when no exception is thrown, because 3.1.0 is allowed on database
            // 2.1.0.
            validator.ValidateClientVersionVersusCurrentDbSchemaVersion(Client());
        }
    }
}
