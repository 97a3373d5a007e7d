/*
 * Exercises licensing against an unreachable licence server and against a licence folder, checking
 * refused sessions and checkouts with their error codes and messages. It also covers
 * feature-to-licence conversion, writing and reading the licence configuration file, and mapping
 * licences to features and back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.GateKeeper;
using Common.GateKeeper.Enums;
using Solrato.Platform20.Common.FeatureManagement;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.LicenseManager.ApplicationDependent;
using Solrato.Platform20.Common.LicenseManager.LicenseMapping;
using Xunit;

namespace Solrato.Tests.LicenseManager
{
    public class LicenseManagerTests
    {
        private enum TestFeature { Plot, Report, Export }

        /// <summary>
        /// Wraps the test enum as a Feature whose display text is the enum name.
        /// </summary>
        private sealed class TestFeatureOf : Feature
        {
            public TestFeatureOf(TestFeature value) : base(value) { }

            public override string ToDisplayString() => FeatureValue.ToString();
        }

        // A licence server that cannot be reached, or an existing licence folder (so a node-locked source).
        private static (ENLicenseType Type, string Name) Source(bool licenceFolder) =>
            licenceFolder ? (ENLicenseType.License_File, Path.GetTempPath()) : (ENLicenseType.License_Server, "localhost");

        /// <summary>
        /// An unreachable server gives UnknownError and the folder gives LicenseNotAvailable.
        /// Either way the message names the Base licence and no licence stays checked out.
        /// </summary>
        [Theory]
        [InlineData(false, CheckoutExceptionError.UnknownError)]
        [InlineData(true, CheckoutExceptionError.LicenseNotAvailable)]
        public void LicenseSession_IsRefused(bool licenceFolder, CheckoutExceptionError expected)
        {
            var (type, name) = Source(licenceFolder);
            var source = new LicenseServerSource(new GateKeeper(type, name), name, false);

            var ex = Assert.Throws<LicenseCheckoutException>(() =>
                new LicenseSession(source, new[] { SolratoLicense.Base, SolratoLicense.DataIntegration }));

            Assert.Equal(expected, ex.CheckoutError);
            Assert.Contains(SolratoLicense.Base.DisplayName, ex.CheckoutErrorMessage);
            Assert.Empty(source.CheckedOutLicenses);
        }

        [Fact]
        public void ConnectionTest_ToUnreachableServer_ReportsNoConnection()
        {
            var source = new LicenseServerSource(new GateKeeper(ENLicenseType.License_Server, "localhost"), "localhost", false);

            // The connection test throws NoConnectionToServer rather than returning a result.
            var ex = Assert.Throws<LicenseCheckoutException>(() => source.ConnectedToServer());

            Assert.Equal(CheckoutExceptionError.NoConnectionToServer, ex.CheckoutError);
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ApplicationStartCheckout_IsRefused(bool licenceFolder)
        {
            var (type, name) = Source(licenceFolder);
            var converter = new ControlFeatureToLicenseConverter();
            // The manager asks for the base and GxP packages, converted from License values by the
            // same converter it is given.
            var manager = new CheckedOutLicenseManager(new GateKeeper(type, name), name, converter,
                new[] { converter.Convert(License.BasePackage), converter.Convert(License.GxpPackage) });

            // Checkout is refused for both sources, and the message names the base package.
            var ex = Assert.Throws<LicenseCheckoutException>(() => new LicenseCheckouter().Checkout(manager, null));

            Assert.Contains(License.BasePackage.ToDisplayString(), ex.CheckoutErrorMessage);
        }

        /// <summary>
        /// Name and version must match exactly, letter case included, and both converters agree for
        /// these inputs.
        /// </summary>
        [Theory]
        [InlineData("SolratoInsightGxP", "1.0", License.GxpPackage)]
        [InlineData("SolratoIntelligentAnalysis", "1.0", License.MachineLearning)]
        [InlineData("SolratoInsightGxP", "2.0", null)]
        [InlineData("solratoinsightgxp", "1.0", null)]
        public void FeatureConverters_MatchNameAndVersionExactly(string name, string version, License? expected)
        {
            var feature = new LicenseManagerFeature(name, version);

            Assert.Equal(expected, new ControlFeatureToLicenseConverter().Convert(feature));
            Assert.Equal(expected, new EvaluationFeatureToLicenseConverter().Convert(feature));
        }

        [Fact]
        public void LicenseConfiguration_FileRoundTripAlwaysHoldsBaseOnce()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".config");
            try
            {
                // Base is added and then removed, yet the file read back holds GxP followed by
                // Base once. So Base cannot be removed and is not doubled.
                var written = new LicenseConfiguration("localhost", new[] { SolratoLicense.GxP })
                    .WithLicense(SolratoLicense.Base).WithoutLicense(SolratoLicense.Base);
                Assert.True(LicenseConfiguration.WriteToFile(file, written));

                var read = LicenseConfiguration.FromFile(file);

                Assert.Equal("localhost", read.LicenseServer);
                Assert.Equal(new[] { SolratoLicense.GxP, SolratoLicense.Base }, read.Licenses);
            }
            finally
            {
                File.Delete(file);
            }

            // The file was deleted in the finally block, so reading fails and the default
            // configuration holds only Base.
            var fallback = LicenseConfiguration.FromFileOrDefaultOnError(file);
            Assert.Equal("", fallback.LicenseServer);
            Assert.Equal(new[] { SolratoLicense.Base }, fallback.Licenses);
        }

        [Fact]
        public void LicenseToFeatureMapper_MergesAndInvertsDefinitions()
        {
            var definitions = new LicenseDefinitions();
            definitions.Add(new LicenseDefinition(License.BasePackage, new[] { new TestFeatureOf(TestFeature.Plot), new TestFeatureOf(TestFeature.Report) }));
            definitions.Add(new LicenseDefinition(License.GxpPackage, new[] { new TestFeatureOf(TestFeature.Report), new TestFeatureOf(TestFeature.Export) }));
            var mapper = new LicenseToFeatureMapper(definitions);

            // Features of both licences are merged in first-seen order, with Report only once. A
            // new wrapper for Report finds both licences, so features match by value. A licence
            // without a definition yields no features, and a second definition for the same
            // licence is refused.
            Assert.Equal(new Enum[] { TestFeature.Plot, TestFeature.Report, TestFeature.Export },
                mapper.FeaturesOfLicenses(new[] { License.BasePackage, License.GxpPackage }).Select(f => f.FeatureValue));
            Assert.Equal(new List<License> { License.BasePackage, License.GxpPackage }, mapper.LicensesOfFeature(new TestFeatureOf(TestFeature.Report)));
            Assert.Empty(mapper.FeaturesOfLicense(License.EpitopeBinningPackage));
            Assert.Throws<ArgumentException>(() => definitions.Add(new LicenseDefinition(License.GxpPackage, new Feature[0])));
        }
    }
}
