/*
 * Checks how instrument command configuration is read from INI text, from the raw lines up to the
 * typed configuration. CmdIni holds a full set of command sections, and most tests read it, or a
 * copy edited with string.Replace, through Read. One test writes cmd.ini files into temporary
 * common and model directories, then runs the loader, the full system configuration and the reader
 * in turn, and checks that a later directory overrides single keys. The rest cover capabilities
 * chosen by instrument name, which bad entries fail the whole read and which drop only one
 * command, lookup across several sources, and the parser's line rules.
 */
using System;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.Common.Configuration;
using Solrato.Platform20.Control.Configuration;
using Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration;
using Solrato.Platform20.Control.Configuration.InstrumentCommandConfiguration.IniReader;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Xunit;

namespace Solrato.Tests.ControlConfiguration
{
    public class InstrumentCommandConfigurationTests
    {
        /// <summary>
        /// Entries are either plain values or ranges written as a type followed by low and high,
        /// such as INT 1 100, which the read configuration shows as "[1, 100]". Tests edit this
        /// text with string.Replace, which changes every match, so each entry they replace appears
        /// only once here.
        /// </summary>
        private const string CmdIni = @"; instrument command configuration
[SampleHighPerformance]
OVERHEADPREDIP=5
OVERHEADINJECTION=10
PRM3=INT 10 500
PRM4=INT 1 100
PRM5=INT 0 3600
10HZDISSTIME=INT 0 1800
[SampleLowConsumption]
PRM3=INT 2 350
PRM4=INT 1 30
PRM5=INT 0 3600
10HZDISSTIME=INT 0 1800
[CleanScreenInjection]
PRM2=INT 10 500
PRM3=INT 1 100
PRM4=INT 0 3600
10HZDISSTIME=INT 0 1800
[Ligand]
PRM2=INT 1 10000
PRM3=INT 1 100
[TTMix]
OVERHEADMIXSAMPLE=15
PRM6=INT 20 200
PRM7=REAL 0.1 10
[TTMixWait]
PRM1=INT 0 600
[Capture]
PRM3=INT 1 1000
PRM4=INT 1 100
[Enhancement]
PRM3=INT 1 1000
PRM4=INT 1 100
[Regeneration]
PRM3=INT 1 1000
PRM4=INT 1 100
[RegenerationHighViscosity]
PRM3=INT 1 500
PRM4=INT 1 30
[FirstSeqKInject]
PRM3=INT 1 1000
PRM4=INT 1 100
PRM5=INT 0 3600
10HZDISSTIME=INT 0 1800
[WAIT]
PRM1=INT 1 86400
[Temp]
PRM1=REAL 4 45
[TempTray]
PRM1=REAL 4 40
[FLOW]
METHODBUILDERLIMIT1=INT 1 100
[InjPulsePrep]
AIMFORVOLUME=50
[InjPulse]
AIMFORTARGETRANGE=REAL 1 50000
[SPosition]
VOLUME=V+20
DEADVOLUME=20
[ChangeAll Formulas]
Time=300
[DualInjection]
OVERHEADPREDIPA=3
PRM3=INT 1 200
PRM6=INT 1 300
PRM7=INT 1 100
PRM8=INT 0 3600
10HZDISSTIME=INT 0 1800
";

        /// <summary>
        /// Reads a single text source straight into the typed configuration, without the directory
        /// loader.
        /// </summary>
        private static IInstrumentCommandConfiguration Read(string text) =>
            InstrumentCommandConfigurationReader.FromText(new[] { text }).Read();

        [Fact]
        public void CmdIniInConfigurationDirectories_IsReadIntoMethodBuilderCommandConfiguration()
        {
            // A GUID in N format makes the directory name unique, so repeated or parallel runs do
            // not share files.
            var root = Path.Combine(Path.GetTempPath(), "cfg047_" + Guid.NewGuid().ToString("N"));
            var common = Directory.CreateDirectory(Path.Combine(root, "Common")).FullName;
            // The model directory is listed after the common one in the definition below, and that
            // order decides which file wins.
            var model = Directory.CreateDirectory(Path.Combine(root, "Solrato8K")).FullName;
            try
            {
                File.WriteAllText(Path.Combine(common, "cmd.ini"), CmdIni);
                // The model file sets only SampleHighPerformance PRM3, so every other key comes
                // from the common file.
                File.WriteAllText(Path.Combine(model, "cmd.ini"), "[SampleHighPerformance]\nPRM3=INT 20 250\n");
                var definition = new InstrumentDefinition("Solrato8K", root, "", new[] { common, model }, new string[0]);

                // As the program joins it: loader -> full system configuration -> command configuration reader.
                var instrument = ConfigurationLoader.ReadConfigFromDefinitions(definition).Result;
                // No option configurations are given, so the command definitions come from the
                // instrument alone.
                var system = FullSystemConfiguration.FromInstrumentAndOptions(instrument, new OptionConfiguration[0]);
                var config = InstrumentCommandConfigurationReader.FromText(system.CommandDefinitions).Read();

                var sample = config.SampleCommandConfiguration;
                Assert.Equal("[20, 250]", sample.VolumeRangeHighPerformance.ToString()); // later directory wins
                Assert.Equal("[1, 100]", sample.FlowRateRangeHighPerformance.ToString()); // key only in the common file
                Assert.Equal("5", sample.HighPerformance.PredipInjectExtraVolume);
                Assert.Equal("10", sample.HighPerformance.InjectExtraVolume);
                // SampleLowConsumption has no OVERHEADINJECTION key, so its extra volume reads as
                // "0".
                Assert.Equal("0", sample.LowSampleConsumption.InjectExtraVolume);
                Assert.Equal("15", sample.Mix.MixInjectConfiguration.InjectExtraVolume);
                Assert.Equal(ParameterType.Real, sample.Mix.MixRatioRange.ParameterType);
                Assert.Equal("[0, 600]", sample.Mix.MixWaitTimeRange.ToString());
                Assert.Equal("[4, 45]", config.TempsConfiguration.TempRange.ToString());
                Assert.Equal("[1, 100]", config.FlowCommandConfiguration.FlowRange.ToString());
                Assert.Equal(50, config.ImmobilizationLigandAimForCommandConfiguration.AimForVolume);
                Assert.Equal("V+20", config.SPositionConfiguration.Volume);
                // The SPosition section has no key for the mix volume, and it reads as "0".
                Assert.Equal("0", config.SPositionConfiguration.VolumeIfMix);
                Assert.Equal(20, config.SPositionConfiguration.DeadVolume);
                Assert.Equal(300, config.ChangeAllConfiguration.Runtime);
                Assert.Equal(100000, config.BottleMinVolume);
                // The missing Dual ranges fall back to shared full and infinite range instances,
                // which are checked with Assert.Same rather than by value.
                Assert.Same(ParameterRange.FullIntegerRange, config.DualCommandConfiguration.PreInjectionTime);
                Assert.Same(ParameterRange.InfiniteRealRange, config.DualCommandConfiguration.TotalVolume);
                Assert.Equal("3", config.DualCommandConfiguration.InjectConfiguration.PredipInjectExtraVolume);
                // There are no sections for the ABA, inject and elute, or poly commands, so those
                // configurations stay null instead of failing the read.
                Assert.Null(config.AbaCommandConfiguration);
                Assert.Null(config.InjectAndEluteCommandConfiguration);
                Assert.Null(config.PolyCommandConfiguration);
            }
            finally
            {
                // The recursive delete in finally removes the temporary tree even when an assert
                // fails.
                Directory.Delete(root, true);
            }
        }

        [Theory]
        [InlineData("Solrato8K", 8, "1 10", false, 3)]
        [InlineData("UNOPlus", 1, "1 10 40", true, 2)]
        [InlineData("solrato1s+", 1, "1 10 40", true, 2)]
        [InlineData("Solrato1K", 1, "1 10", false, 2)]
        public void InstrumentName_DecidesCapabilities(string name, int needles, string rates, bool injectAndElute, int bottles)
        {
            // The definition names no directories, so the capabilities come from the instrument
            // name alone.
            var definition = new InstrumentDefinition(name, "", "", new string[0], new string[0]);
            var capabilities = ConfigurationLoader.ReadConfigFromDefinitions(definition).Result.Capabilities;

            // Needle layouts are shared instances, one for Series 1 and one for Series 8.
            Assert.Same(needles == 1 ? MultiNeedle.SolratoSeries1Needles : MultiNeedle.SolratoSeries8Needles, capabilities.Needles);
            // The rates are joined with spaces, so their order is part of the check.
            Assert.Equal(rates, string.Join(" ", capabilities.DataCollectionRates));
            Assert.Equal(injectAndElute, capabilities.IsInjectAndEluteCommandSupported);
            Assert.Equal(bottles, capabilities.Bottles.Count());
        }

        [Theory]
        [InlineData("METHODBUILDERLIMIT1=INT 1 100", "", typeof(ArgumentException))]
        [InlineData("METHODBUILDERLIMIT1=INT 1 100", "METHODBUILDERLIMIT1=1 to 100", typeof(ArgumentException))]
        [InlineData("AIMFORVOLUME=50", "AIMFORVOLUME=50.5", typeof(IniFileException))]
        [InlineData("[InjPulsePrep]\nAIMFORVOLUME=50", "", typeof(IniFileException))]
        public void RequiredEntryMissingOrMalformed_FailsTheWholeRead(string entry, string replacement, Type expected)
        {
            // Removing the FLOW limit, or writing it in another form, throws ArgumentException. A
            // non-integer or missing aim-for volume throws IniFileException. In every case no
            // configuration is returned.
            Assert.Throws(expected, () => Read(CmdIni.Replace(entry, replacement)));
        }

        [Theory]
        [InlineData("PRM3=INT 1 200", "PRM3=INT 1")]
        [InlineData("PRM6=INT 1 300", "")]
        public void OptionalCommandWithBadRange_IsDroppedAlone(string entry, string replacement)
        {
            // A Dual range that lacks its high value, or a Dual entry that is missing, leaves
            // DualCommandConfiguration null while the sample configuration is still built.
            var config = Read(CmdIni.Replace(entry, replacement));

            Assert.Null(config.DualCommandConfiguration);
            Assert.NotNull(config.SampleCommandConfiguration);
        }

        [Fact]
        public void Sources_FirstWithSectionAndKeyWins()
        {
            // The two sources spell the section and key in different letter case, and Dock is
            // still found below, so the names match regardless of case.
            var reader = InstrumentCommandConfigurationReader.FromText(new[]
            {
                "[Activity Timing]\nAbort=1\n",
                "[activity timing]\nabort=2\nDock=5\n",
            });

            // Abort is found in the first source, so the second source's value 2 is never used.
            Assert.Equal("1", reader.FindString("Activity Timing", "Abort", "x"));
            // Dock exists only in the second source, so the lookup moves on past the first.
            Assert.Equal(5, reader.FindInteger("Activity Timing", "Dock", 0));
            // A key that is missing in every source returns the given default.
            Assert.Equal(7, reader.FindInteger("Activity Timing", "Undock", 7));
            Assert.Equal(5, reader.FindInteger("Activity Timing", "Dock"));
            // Without a default, a missing value throws IniFileException with the message "Value
            // not found", here for a section that no source has.
            Assert.Equal("Value not found", Assert.Throws<IniFileException>(() => reader.FindInteger("Standby", "Dock")).ErrorMessage);
        }

        [Theory]
        [InlineData("[S]\nK=a=b\n", "a=b")]                  // split at the first '=' only
        [InlineData("  ; note\n  [S]  \n\nK=1\n", "1")]     // comments, blank lines and indentation skipped
        [InlineData("[S]\nK=1\nk=2\n", "1")]                // a repeated key keeps the first value
        [InlineData("[S]\nK=1\n[s]\nK=2\n", "2")]           // a repeated section: the last one counts
        [InlineData("K=0\n[S]\nK=3\n", "3")]                // lines before the first section are ignored
        public void IniLines_ParsedByReaderRules(string text, string expected)
        {
            // A null default means each expected value can only come from the parsed text.
            Assert.Equal(expected, InstrumentCommandConfigurationReader.FromText(new[] { text }).FindString("S", "K", null));
        }
    }
}
