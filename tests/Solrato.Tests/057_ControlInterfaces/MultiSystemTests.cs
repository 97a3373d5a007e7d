/*
 * Covers multi-system configuration: merging an instrument with its options into a
 * FullSystemConfiguration, finding full configurations by instrument descriptor, parsing
 * descriptor type names, reading hotel capabilities from INI text and merging them, indexing hotel
 * shelves, and parsing buffer positions. The Instrument and Option helpers give both sides the
 * same chip id C1 and tool ids that differ only in case, so the merge test can see which side
 * wins. The helpers build new objects on every call, so the tests share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.ConfigTextFile;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.Converters;
using Solrato.Platform20.Control.Interfaces.Hotel;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.Interfaces.MultiSystem.Immobilization;
using Solrato.Platform20.Control.Interfaces.MultiSystem.Tool.Data;
using Solrato.Platform20.DAL.Entity.Models;
using Xunit;

namespace Solrato.Tests.ControlInterfaces
{
    public class MultiSystemTests
    {
        /// <summary>
        /// Fake chip type with an id and display name, zero defaults and no immobilization methods.
        /// </summary>
        private sealed class Chip : IChipType
        {
            public Chip(string id, string displayName) { Id = id; DisplayName = displayName; }
            public string Id { get; }
            public string DisplayName { get; }
            public int DefaultLigandContactTime => 0;
            public int DefaultLigandFlow => 0;
            public byte DefaultLigandDilutePercentage => 0;
            public HashSet<IImmobilizationMethod> Methods { get; } = new HashSet<IImmobilizationMethod>();
        }

        /// <summary>
        /// Tool definitions holding one tool with the given id and name and no reports.
        /// </summary>
        private static ToolDefinitions Tools(string id, string name) =>
            new ToolDefinitions(new[] { new ToolData(new ToolInformationData(id, name, new string[0]), null, null, null, "") },
                Enumerable.Empty<ToolReport>());

        private static RackConfiguration NoRacks => new RackConfiguration(null, Enumerable.Empty<RackDefinition>());

        /// <summary>
        /// Base instrument: default chip CM5, chips CM5 and C1 labelled "base", one supported
        /// option "Extra", one command definition text and tool t1.
        /// </summary>
        private static InstrumentConfiguration Instrument(string type, string commandText, Estimates standby = null) =>
            new InstrumentConfiguration(type, InstrumentCapabilities.EmptyCapabilities, standby, NoRacks,
                new ChipConfiguration("CM5", new[] { new Chip("CM5", "base"), new Chip("C1", "base") }),
                new ImmobilizationChemistryConfiguration(Enumerable.Empty<AssayStepTemplate>()),
                new[] { "Extra" }, new[] { commandText }, Tools("t1", "base"));

        /// <summary>
        /// An option that redefines chip C1 and adds tool T1, both labelled "option", and adds a
        /// Dock time of 20 in its activity timing text.
        /// </summary>
        private static OptionConfiguration Option(string name) =>
            new OptionConfiguration(name, NoRacks, new ChipConfiguration(null, new[] { new Chip("C1", "option") }), null,
                "[Activity Timing]\nDock=20\n", Tools("T1", "option"));

        [Fact]
        public void FromInstrumentAndOptions_MergesOptionsOverBaseInstrument()
        {
            var standby = new Estimates();
            var config = FullSystemConfiguration.FromInstrumentAndOptions(
                Instrument("SolratoS200", "[Activity Timing]\nAbort=30\n", standby), new[] { Option("extra") });

            // The descriptor lowercases the instrument type and uppercases the option names.
            Assert.Equal(new InstrumentDescriptor("solratos200", new[] { "EXTRA" }), config.InstrumentKey);
            Assert.Equal(InstrumentType.SolratoS200, config.InstrumentTypeEnum);
            Assert.Equal("CM5", config.ChipConfiguration.DefaultChipType);
            // The option's C1 replaces the instrument's C1, and the tool lookup for "t1" finds the
            // option's "T1", so tool ids match regardless of case.
            Assert.True(config.ChipConfiguration.TryGetChip("C1", out var chip));
            Assert.Equal("option", chip.DisplayName);
            Assert.True(config.ToolDefinitions.TryGetTool("t1", out var tool));
            Assert.Equal("option", tool.ToolInformationData.Name);
            // Abort comes from the instrument's timing text and Dock from the option's, so timing
            // entries from both sides are combined.
            Assert.Equal(30, config.ActivityTimingConfiguration.AbortTime);
            Assert.Equal(20, config.ActivityTimingConfiguration.DockTime);
            Assert.Same(standby, config.StandbyConsumptionEstimates);
            Assert.Equal(2, config.CommandDefinitions.Count());
        }

        [Fact]
        public void FromInstrumentAndOptions_RejectsOptionsTheInstrumentDoesNotSupport()
        {
            // The instrument supports only "Extra"; "extra" is accepted in the merge test, so the
            // case of option names does not matter. The unsupported "Salt" is named in brackets in
            // the error message.
            var error = Assert.Throws<ArgumentException>(() =>
                FullSystemConfiguration.FromInstrumentAndOptions(Instrument("SolratoT200", ""), new[] { Option("Extra"), Option("Salt") }));
            Assert.Contains("[Salt]", error.Message);
        }

        [Fact]
        public void FullSystemConfigurations_LookupByDescriptorIgnoresCaseAndOptionOrder()
        {
            var plain = FullSystemConfiguration.FromInstrumentAndOptions(Instrument("SolratoT200", ""), new OptionConfiguration[0]);
            // A copy of the plain configuration under a descriptor that adds options b and A.
            var withOption = plain.WithNewInstrumentDescriptor(new InstrumentDescriptor("SolratoT200", new[] { "b", "A" }));
            var configurations = new FullSystemConfigurations(new[] { plain, withOption });

            // The lookup ignores both case and option order, so options "a", "B" find the
            // configuration registered with "b", "A".
            Assert.Same(withOption, configurations.GetConfiguration(new InstrumentDescriptor("solratot200", new[] { "a", "B" })));
            Assert.Same(plain, configurations.GetConfigurationWithoutOptions(InstrumentType.SolratoT200));
            // A subset of the options is not a match.
            Assert.False(configurations.HasConfiguration(new InstrumentDescriptor("SolratoT200", new[] { "A" })));
            // An unknown descriptor throws ArgumentOutOfRangeException rather than returning
            // nothing.
            Assert.Throws<ArgumentOutOfRangeException>(() => configurations.GetConfiguration(new InstrumentDescriptor("Solrato8K")));
        }

        [Theory]
        [InlineData("UNOPlus", InstrumentType.Solrato1SPlus)]
        [InlineData("solrato1k+", InstrumentType.Solrato1KPlus)]
        [InlineData("Solrato8K+", InstrumentType.Solrato8KPlus)]
        [InlineData("SomethingNew", InstrumentType.Prototype)]
        public void InstrumentDescriptor_ParsesTypeNameAndFallsBackToPrototype(string name, InstrumentType expected)
        {
            // Type names match regardless of case and include the spellings "UNOPlus" and a
            // trailing "+"; any name not recognised maps to Prototype.
            Assert.Equal(expected, new InstrumentDescriptor(name).InstrumentTypeEnum);
        }

        [Fact]
        public void HotelCapabilities_ParsedFromIniAndMergedPerPlatePosition()
        {
            // Section text with two tray slots and two racks per tray. ValidRacks1 lists two
            // space-separated rack types and ValidRacks2 lists one.
            var text = HierarchicalTextIO.ReadIniFormat(":", "MaxTrays=2\nRacksPerTray=2\nValidRacks1=96well  384well\nValidRacks2=Reagent2\n");
            var parsed = InstrumentHotelCapabilities.ParseFromIniSection(new HierarchicalTextParser(text));

            Assert.Equal(2, parsed.MaxTraysInInstrumentAtOneTime);
            var firstPlate = parsed.GetTrayCapability(1).GetPlatePositionCapabilities(0);
            // Rack names compare regardless of case, and "None" is allowed on the first plate even
            // though it is not listed.
            Assert.True(firstPlate.IsAllowed("384WELL"));
            Assert.True(firstPlate.IsAllowed("None"));
            Assert.False(firstPlate.IsAllowed("Reagent2"));

            // Second capability: one tray with three plate positions, constructed with the values
            // 3 and 4 that the merged limits report.
            var other = new InstrumentHotelCapabilities(new InstrumentHotelTrayCapabilities(new[]
            {
                new InstrumentHotelPlatePosition(new[] { "Reagent2" }), new InstrumentHotelPlatePosition(new string[0]),
                new InstrumentHotelPlatePosition(new[] { "Deep" })
            }), 3, 4);
            // The merge combines the allowed racks of each plate position, so position 0 allows
            // Reagent2 and 96well. The tray takes the larger plate count (3), and at-once trays
            // take 3 over the parsed 2.
            var merged = InstrumentHotelCapabilities.Merge(new[] { parsed, other });

            Assert.Equal(3, merged.MaxTraysInInstrumentAtOneTime);
            Assert.Equal(4, merged.MaxTraysAllowedInMethod);
            Assert.Equal(3, merged.GetTrayCapability(0).NumberOfPlates);
            Assert.True(merged.GetTrayCapability(0).GetPlatePositionCapabilities(0).IsAllowed("Reagent2"));
            Assert.True(merged.GetTrayCapability(0).GetPlatePositionCapabilities(0).IsAllowed("96well"));
        }

        [Fact]
        public void HotelShelves_IndexerLimitedToShelfCount_CopyKeepsTrays()
        {
            // Shelves are numbered from 1: with two shelves, index 2 works while 0 and 3 throw.
            var shelves = new HotelShelves(2);
            shelves[2] = true;
            Assert.Throws<ArgumentOutOfRangeException>(() => shelves[3] = true);
            Assert.Throws<ArgumentOutOfRangeException>(() => shelves[0]);

            // This setter bypasses the size check, so shelf 6 is set on a two-shelf hotel.
            shelves.SetTrayOnShelfIgnoringHotelSize(6, true);
            var copy = (HotelShelves)shelves.Clone();
            Assert.True(copy[2]);
            // Setting ShelfCount to the large 8K maximum turns Large8KHotel on. Shelf 2 survives
            // the clone, but shelf 6 reads false in the copy afterwards.
            copy.ShelfCount = HotelShelves.MaxLarge8KHotelShelves;
            Assert.True(copy.Large8KHotel);
            Assert.False(copy[6]);
        }

        [Theory]
        [InlineData(" b2", BufferPosition.B)]
        [InlineData("d", BufferPosition.D)]
        [InlineData("Xa", BufferPosition.None)]
        [InlineData("", BufferPosition.None)]
        public void BufferPositionConverter_ReadsFirstLetter(string text, BufferPosition expected)
        {
            // The result comes from the first letter after leading spaces, regardless of case: "
            // b2" gives B. A first letter that is not a buffer, or empty text, gives None.
            Assert.Equal(expected, BufferPositionConverter.FromString(text));
        }
    }
}
