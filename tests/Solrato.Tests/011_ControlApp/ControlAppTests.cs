using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.LicenseManager;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control;
using Solrato.Platform20.Control.Configuration.AssemblyConfiguration;
using Solrato.Platform20.Control.MdlGeneration.Commands;
using Solrato.Platform20.Control.Common.Configuration;
using Solrato.Platform20.Control.Models;
using Solrato.Platform20.DAL.Entity.Models;
using Viking.Pipeline;
using Xunit;

namespace Solrato.Tests.ControlApp
{
    public class ControlAppTests
    {
        // The licence-to-feature table the control shell builds its feature manager from.
        [Theory]
        [InlineData(License.EpitopeBinningPackage, MethodBuilderFeatureValue.EpitopeBinningSetup, true)]
        [InlineData(License.BasePackage, MethodBuilderFeatureValue.Base, true)]
        [InlineData(License.BasePackage, MethodBuilderFeatureValue.EpitopeBinningSetup, false)]
        [InlineData(License.GxpPackage, MethodBuilderFeatureValue.Base, false)]
        public void CheckedOutLicences_UnlockTheirFeatures(License licence, MethodBuilderFeatureValue feature, bool available)
        {
            var featureManager = ShellFactory.CreateFeatureManager(new SolratoLicense[] { licence });

            Assert.Equal(available, featureManager.IsAvailableFeature(feature));
        }

        // The instrument type preferences: per family, the lowest type each used method needs, the
        // highest of these, is added unless an included type already sorts at or above it; a family
        // no method uses adds nothing.
        [Fact]
        public void MethodsUsingUnincludedTypes_AddTheNeededTypePerFamily()
        {
            var settings = new UserSettingsModel(() => false, "", Guid.Empty, null);
            var used = new Dictionary<string, List<InstrumentType>>
            {
                { "one needle", new List<InstrumentType> { InstrumentType.Solrato1KPlus, InstrumentType.Solrato1SPlus } },
                { "eight needle", new List<InstrumentType> { InstrumentType.Solrato8KPlus } },
            };

            Assert.Equal(new List<InstrumentType> { InstrumentType.Solrato1KPlus, InstrumentType.Solrato8KPlus }, settings.GetInstrumentTypesNeededToAdd(used));
            Assert.Empty(settings.GetInstrumentTypesNeededToAdd(new Dictionary<string, List<InstrumentType>>()));
        }

        // The instrument configuration matrix: each instrument with each of its options that was
        // found (names match without regard to case), plus the instrument without options.
        [Fact]
        public void ConfigurationLoader_CombinesEachInstrumentWithItsFoundOptions()
        {
            var optionDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "opt011_" + Guid.NewGuid().ToString("N"))).FullName;
            try
            {
                var loader = new ConfigurationLoaderModule(
                    new[] { new InstrumentDefinition("Solrato8K", "", "", new string[0], new[] { "OptA", "Missing" }) }.AsEnumerable().AsPipelineConstant(),
                    new[] { new OptionDefinition("opta", "Rack", optionDirectory) }.AsEnumerable().AsPipelineConstant(),
                    "agnostic.config".AsPipelineConstant());

                var setups = loader.InstrumentConfiguration.GetValue().AvailableConfigurations
                    .Select(c => c.InstrumentType + ":" + string.Join(",", c.Options)).OrderBy(s => s);

                Assert.Equal(new[] { "Solrato8K:", "Solrato8K:opta" }, setups);
            }
            finally
            {
                Directory.Delete(optionDirectory, true);
            }
        }

        // The shipped files give what the method builder configurations are built from: both
        // instruments (Series 8 and Series 1) with command definitions the run engine accepts, the
        // system-agnostic settings, and 043's mode rows (MdlGenerator's defaults). Under Mono the
        // build itself then stops at the series' view model factories, which hold WPF types.
        [Fact]
        public void ConfigurationLoader_WithTheShippedFiles_ReadsBothSeriesAndTheirSettings()
        {
            var loader = LoadShippedConfiguration();

            var setups = loader.InstrumentConfiguration.GetValue();
            Assert.Equal(new[] { InstrumentType.Solrato8K, InstrumentType.Solrato1K }, setups.AvailableInstrumentKeys.Select(k => k.InstrumentTypeEnum).OrderBy(t => t).ToArray());
            Assert.All(setups.AvailableConfigurations, c => Assert.True(c.CommandConfiguration.IsValid));
            Assert.Contains("Solrato8K", loader.SystemAgnosticConfiguration.GetValue().SystemVerificationConfiguration.AllowedInstrumentTypes);
            var modes = AssemblyConfig.GetConfiguration(typeof(MdlGenerator).Assembly);
            Assert.Equal(MdlGenerator.DefaultMethodBuilderModeSettings.Values, modes.Get<NameValueCollection>("Aprog").AllKeys.Select(k => MdlGenerator.DefaultMethodBuilderModeSettings[k]));
            Assert.Equal("MODE -d0.1 -f0.1 -k0 -w0.5", modes.Get<NameValueCollection>("AprogInteractiveRun")["ModeTenHertz"]);
        }

        /// <summary>
        /// The loader as ShellFactory joins it, on the files shipped beside the exe (read as
        /// ShellFactory.ReadInstrumentDefinitions does; the test host's exe lies elsewhere); the
        /// instrument definitions name their folders relative to the working folder, the exe's.
        /// </summary>
        private static ConfigurationLoaderModule LoadShippedConfiguration()
        {
            var previous = Environment.CurrentDirectory;
            var exeFolder = Path.GetDirectoryName(typeof(ControlAppTests).Assembly.Location);
            Environment.CurrentDirectory = exeFolder;
            try
            {
                var loader = new ConfigurationLoaderModule(
                    FileFinder.FindAllFilesInDirectories(new[] { "system" }, "instrument.ini", SearchOption.AllDirectories)
                        .Select(file => InstrumentDefinition.FromIniFile(new StringReader(File.ReadAllText(file)))).ToList().AsEnumerable().AsPipelineConstant(),
                    Enumerable.Empty<OptionDefinition>().AsPipelineConstant(),
                    Path.Combine(exeFolder, "Control.InstrumentManagement.dll.config").AsPipelineConstant());
                loader.InstrumentConfiguration.GetValue();
                return loader;
            }
            finally
            {
                Environment.CurrentDirectory = previous;
            }
        }
    }
}
