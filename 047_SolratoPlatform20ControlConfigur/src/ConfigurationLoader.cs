/*
 * Loads instrument and option configurations from the files in their configuration directories and
 * combines them with defaults that are chosen from the instrument name. The two
 * ReadConfigFromDefinitions overloads pass one ErrorBuilder to every reader. Each reader turns a
 * bad file into a recorded error rather than an exception, so loading keeps going and returns a
 * partial result along with the errors. Rack files, chip types, chemistry, tools, standby
 * estimates and hotel trays come from files. Needles, bottles, flow paths and data rates depend
 * only on the instrument name's prefix and suffix. FromFiles pairs each instrument with each
 * compatible option, and ReadAgnosticConfigurationFromFile reads a separate XML settings file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Solrato.Platform20.Common.RecoverableErrors;
using Solrato.Platform20.Control.Common.Configuration;
using Solrato.Platform20.Control.Configuration.AssemblyConfiguration;
using Solrato.Platform20.Control.Configuration.ImmobilizationChemistryParsing;
using Solrato.Platform20.Control.Configuration.Tool;
using Solrato.Platform20.Common.ConfigTextFile;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.InstrumentManagement;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.MultiSystem.Immobilization;
using RackType = Solrato.Platform20.Common.Positioning.RackPositions.RackType;

namespace Solrato.Platform20.Control.Configuration
{
    /// <summary>
    /// This class contains the loading routines for the new configuration classes that describe a particular instrument
    /// or option configuration together with their default values.
    /// </summary>
    public static class ConfigurationLoader
    {
        /// <summary>
        /// Every file-based reader adds its problems to the shared error builder instead of
        /// throwing, so the configuration is always built. It is returned together with whatever
        /// errors were collected.
        /// </summary>
        public static ErrorsAndResult<InstrumentConfiguration> ReadConfigFromDefinitions(InstrumentDefinition definition)
        {
            var errors = new ErrorBuilder();
            // Racks must be read before ReadHotelCapabilities, because its fallback path offers
            // the supported rack types taken from this configuration.
            var racks = ReadRacksFromDirectories(definition.ConfigurationDirectories, errors, definition.DefaultReagentStation);
            var chipTypes = ReadChipTypesFromDirectories(definition.ConfigurationDirectories, errors);
            var chemistryConfig = ReadImmobilizationChemistryConfiguration(definition.ConfigurationDirectories, errors);
            // ToList reads each cmd.ini text once, because the list is enumerated again by
            // ReadStandbyEstimates and ReadHotelCapabilities and is also stored in the result.
            var configFiles = ReadFilesInDirectories(definition.ConfigurationDirectories, "cmd.ini").ToList();
            var toolDefinitions = ReadToolDefinitions(definition.ConfigurationDirectories, errors);
            var estimates = ReadStandbyEstimates(configFiles);
            var hotelCapabilities = ReadHotelCapabilities(definition.InstrumentName, configFiles, racks, errors);
            var result = new InstrumentConfiguration(definition.InstrumentName,
                new InstrumentCapabilities(
                    hotelCapabilities,
                    ReadFlowSystemCapabilities(definition.InstrumentName),
                    ReadDataCollectionRates(definition.InstrumentName),
                    ReadNeedleConfiguration(definition.InstrumentName),
                    ReadBottles(definition.InstrumentName),
                    ReadIfInjectAndEluteCommandIsSupported(definition.InstrumentName)), estimates, racks, chipTypes,
                chemistryConfig, definition.CompatibleOptions, configFiles, toolDefinitions);
            return errors.Build(result);
        }

        /// <summary>
        /// One-needle series instruments get Buffer and Water bottles, and every other name also
        /// gets a Reagent bottle. Each bottle is created with the value 100000.
        /// </summary>
        private static IEnumerable<Bottle> ReadBottles(string instrumentName)
        {
            if (IsSolrato1SeriesInstrument(instrumentName))
            {
                return new[] { new Bottle("Buffer", 100000), new Bottle("Water", 100000) };
            }
            return new[] { new Bottle("Buffer", 100000), new Bottle("Water", 100000), new Bottle("Reagent", 100000) };
        }

        private static MultiNeedle ReadNeedleConfiguration(string instrumentName)
        {
            if (IsSolrato1SeriesInstrument(instrumentName))
            {
                return MultiNeedle.SolratoSeries1Needles;
            }
            return MultiNeedle.SolratoSeries8Needles;
        }

        /// <summary>
        /// The cmd.ini texts are reversed before they are aggregated, in the same order that
        /// ReadStandbyEstimates uses. Any exception while parsing the [Rack Trays] section is
        /// recorded only at Info severity, and a default is returned instead.
        /// </summary>
        private static InstrumentHotelCapabilities ReadHotelCapabilities(string instrumentName,
            IEnumerable<string> configFiles, RackConfiguration rackConfiguration, ErrorBuilder errors)
        {
            try
            {
                // Each text is parsed in INI format, with ":" passed to the reader, and the
                // results are wrapped into a single aggregate section source for lookups.
                var reader = new HierarchicalTextParser(new AggregateSectionText(configFiles.Reverse().Select((cfg) => HierarchicalTextIO.ReadIniFormat(":", cfg))));
                return InstrumentHotelCapabilities.ParseFromIniSection(reader.GetReaderForSection("Rack Trays"));
            }
            catch (Exception)
            {
                errors.AddError(
                    $"Failed to read hotel capabilities from cmd.ini for instrument {instrumentName} - Check section [Rack Trays]", Severity.Info);
                // Rack types are identified by their file name without extension. An instrument
                // with no rack files gets positions that accept nothing.
                var supportedRackTypes = rackConfiguration.SupportedRackTypes.Select((d) => d.FileNameWithoutExtension);
                // Enumerable.Repeat yields the same InstrumentHotelPlatePosition instance twice,
                // so both fallback positions share one object and one list of rack types.
                return new InstrumentHotelCapabilities(
                    new InstrumentHotelTrayCapabilities(Enumerable.Repeat(new InstrumentHotelPlatePosition(supportedRackTypes), 2)),
                    6,
                    6);
            }
        }

        /// <summary>
        /// This is a lazy iterator, so it runs each time the sequence is enumerated. Every
        /// instrument gets rates 1 and 10.
        /// </summary>
        private static IEnumerable<int> ReadDataCollectionRates(string instrumentName)
        {
            yield return 1;
            yield return 10;
            // Unlike the suffix tests elsewhere, this is an exact whole-name match, ignoring case.
            // "UNOPlus" gets 40 but "UNOPlusX" does not.
            if (string.Equals("UNOPlus", instrumentName, StringComparison.OrdinalIgnoreCase)
                || string.Equals("Solrato1S+", instrumentName, StringComparison.OrdinalIgnoreCase))
            {
                yield return 40;
            }
        }

        /// <summary>
        /// This tests only the suffix and does not check the series prefix, so any name ending in
        /// Medium, 1K+, Plus or 1S+ returns true, ignoring case.
        /// </summary>
        private static bool ReadIfInjectAndEluteCommandIsSupported(string instrumentName)
        {
            var oneNeedleMediumUnoOrUnoPlus = EndsWithAny(instrumentName, "Medium", "1K+");
            var oneNeedlePlusUnoOrUnoPlus = EndsWithAny(instrumentName, "Plus", "1S+");
            // The non-short-circuit | evaluates both tests, but for booleans it gives the same
            // result as ||.
            return oneNeedleMediumUnoOrUnoPlus | oneNeedlePlusUnoOrUnoPlus;
        }

        private static InstrumentFlowSystemCapabilities ReadFlowSystemCapabilities(string instrumentName)
        {
            // Matching is done by name prefix. UNO, Solrato1K and Solrato1S instruments take the
            // one-needle path with six flow cells, and every other name is treated as an
            // eight-needle instrument with two flow cells.
            var readUnoPath = IsSolrato1SeriesInstrument(instrumentName);
            // Only the length of this array is passed on, so the constructor receives 6 for
            // one-needle names and 2 for the rest.
            var validRecommendedFlowRates = new[] { 1, 2, 3, 4, 5, 6 };
            if (!readUnoPath)
            {
                validRecommendedFlowRates = new[] { 1, 2 };
            }
            
            // Traced examples: "UNOPlus" gets six single paths, three pairs and three larger
            // groups, for 12 paths. "Solrato1K" gets only the first nine. An eight-needle name
            // gets four paths.
            var supportedFlowPaths = new List<InstrumentFlowPath>();
            if (!readUnoPath)
            {
                supportedFlowPaths.AddRange(new[]
                {
                    new InstrumentFlowPath(new[] {1}, new List<List<int>>()),
                    new InstrumentFlowPath(new[] {2}, new List<List<int>>()),
                    new InstrumentFlowPath(new[] {1, 2}, new List<List<int>> {new List<int> {1}}),
                });
            }
            else
            {
                // The inner lists of all single-cell paths are empty.
                supportedFlowPaths.AddRange(new[]
                {
                    new InstrumentFlowPath(new[] {1}, new List<List<int>>()),
                    new InstrumentFlowPath(new[] {2}, new List<List<int>>()),
                    new InstrumentFlowPath(new[] {3}, new List<List<int>>()),
                    new InstrumentFlowPath(new[] {4}, new List<List<int>>()),
                    new InstrumentFlowPath(new[] {5}, new List<List<int>>()),
                    new InstrumentFlowPath(new[] {6}, new List<List<int>>()),
                });
            }

            if (readUnoPath)
            {
                // Each pair lists its first cell in the inner list. For example, cells {3, 4}
                // carry {3}.
                supportedFlowPaths.AddRange(new[]
                {
                    new InstrumentFlowPath(new[] {1, 2}, new List<List<int>> {new List<int> {1}}),
                    new InstrumentFlowPath(new[] {3, 4}, new List<List<int>> {new List<int> {3}}),
                    new InstrumentFlowPath(new[] {5, 6}, new List<List<int>> {new List<int> {5}}),
                });
                // This is the same suffix test as ReadIfInjectAndEluteCommandIsSupported, so the
                // larger groups are offered only where that command is reported as supported.
                if (EndsWithAny(instrumentName, "Medium", "1K+")
                    | EndsWithAny(instrumentName, "Plus", "1S+"))
                {
                    supportedFlowPaths.AddRange(new[]
                    {
                        new InstrumentFlowPath(new[] {1, 2, 3, 4}, new List<List<int>>
                        {
                            new List<int>(new[] { 1 }),
                            new List<int>(new[] { 1, 2 }),
                            new List<int>(new[] { 1, 3 }),
                            new List<int>(new[] { 1, 2, 3 }),
                        }),
                        new InstrumentFlowPath(new[] {3, 4, 5, 6}, new List<List<int>>
                        {
                            new List<int>(new[] { 3 }),
                            new List<int>(new[] { 3, 4 }),
                            new List<int>(new[] { 3, 5 }),
                            new List<int>(new[] { 3, 4, 5 }),
                        }),
                        new InstrumentFlowPath(new[] {1, 2, 3, 4, 5, 6}, new List<List<int>>
                        {
                            new List<int>(new[] { 1 }),
                            new List<int>(new[] { 1, 2 }),
                            new List<int>(new[] { 1, 2, 3 }),
                            new List<int>(new[] { 1, 3, 5 }),
                        }),
                    });
                }
            }
            else
            {
                // For eight-needle names this adds a second entry for cell 1, whose inner list is
                // {1} rather than empty.
                supportedFlowPaths.Add(new InstrumentFlowPath(new[] { 1 }, new List<List<int>> { new List<int> { 1 } }));
            }

            // Only the one-needle or eight-needle split is used here; the suffix plays no part in
            // the needle count.
            var needleCount = readUnoPath ? 1 : 8;
            var capabilities = ReadImmobilizationFlowPathCapabilities(instrumentName);
            return new InstrumentFlowSystemCapabilities(needleCount, validRecommendedFlowRates.Length,
                supportedFlowPaths, capabilities);
        }
        
        /// <summary>
        /// This is a case-insensitive prefix test, so "uno..." also counts. A null name would throw
        /// NullReferenceException at StartsWith.
        /// </summary>
        private static bool IsSolrato1SeriesInstrument(string instrumentName)
        {
            return instrumentName.StartsWith("UNO", StringComparison.OrdinalIgnoreCase)
                   || instrumentName.StartsWith("Solrato1K", StringComparison.OrdinalIgnoreCase)
                   || instrumentName.StartsWith("Solrato1S", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Eight-needle names get one path over cells 1 and 2. For one-needle names the list comes
        /// from the suffix tests. A one-needle name with no listed suffix, such as plain "UNO" or
        /// "Solrato1S", leaves the result null.
        /// </summary>
        private static IEnumerable<ImmobilizationFlowPath> ReadImmobilizationFlowPathCapabilities(
            string instrumentName)
        {
            var readUnoPath = IsSolrato1SeriesInstrument(instrumentName);
            // This stays null when a one-needle name matches none of the suffixes, and callers
            // receive that null.
            List<ImmobilizationFlowPath> capabilities = null;
            if (!readUnoPath)
            {
                capabilities = new List<ImmobilizationFlowPath>
                {
                    new ImmobilizationFlowPath(new List<int> { 1, 2 },
                        new List<ImmobilizationFlowPathSelection>
                        {
                            new ImmobilizationFlowPathSelection(new List<int> { 1 }, null,
                                false),
                            new ImmobilizationFlowPathSelection(new List<int> { 2 }, null,
                                true),
                            new ImmobilizationFlowPathSelection(new List<int> { 1, 2 },
                                new List<int> { 2 }, true)
                        })
                };
            }
            else
            {
                // The suffix tests can overlap. For example, "Solrato1K+" ends with "1K+" and not
                // with "1K", while a name ending with "1K" only counts as Base. When both tests
                // match, the Medium or Plus assignment below wins because it runs second.
                var isOneNeedleBaseInstrument = EndsWithAny(instrumentName, "Base", "1K");
                var oneNeedleMediumUnoOrUnoPlus = EndsWithAny(instrumentName, "Medium", "1K+");
                var oneNeedlePlusUnoOrUnoPlus = EndsWithAny(instrumentName, "Plus", "1S+");

                if (isOneNeedleBaseInstrument)
                {
                    capabilities = OneNeedleBaseImmobilizationFlowPaths();
                }
                // When a name matches both the Base test and the Medium or Plus test, this later
                // assignment replaces the Base list.
                if (oneNeedleMediumUnoOrUnoPlus || oneNeedlePlusUnoOrUnoPlus)
                {
                    capabilities = OneNeedleMediumOrPlusImmobilizationFlowPaths();
                }
            }

            return capabilities;
        }

        /// <summary>
        /// The test is case-insensitive. With no endings given, Any returns false.
        /// </summary>
        private static bool EndsWithAny(string str, params string[] endings)
        {
            return endings.Any((end) => str.EndsWith(end, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// This returns one path over all six cells with nine selections: each single cell, and
        /// each pair {1,2}, {3,4} and {5,6}, with the pair's second cell given as the second list.
        /// </summary>
        private static List<ImmobilizationFlowPath> OneNeedleBaseImmobilizationFlowPaths()
        {
            return new List<ImmobilizationFlowPath>
            {
                new ImmobilizationFlowPath(new List<int> { 1, 2, 3, 4, 5, 6 },
                    new List<ImmobilizationFlowPathSelection>
                    {
                        new ImmobilizationFlowPathSelection(new List<int> { 1 }, null,
                            true),
                        new ImmobilizationFlowPathSelection(new List<int> { 2 }, null,
                            true),
                        new ImmobilizationFlowPathSelection(new List<int> { 3 }, null,
                            true),
                        new ImmobilizationFlowPathSelection(new List<int> { 4 }, null,
                            true),
                        new ImmobilizationFlowPathSelection(new List<int> { 5 }, null,
                            true),
                        new ImmobilizationFlowPathSelection(new List<int> { 6 }, null,
                            true),
                        new ImmobilizationFlowPathSelection(new List<int> { 1, 2 },
                            new List<int> { 2 }, true),
                        new ImmobilizationFlowPathSelection(new List<int> { 3, 4 },
                            new List<int> { 4 }, true),
                        new ImmobilizationFlowPathSelection(new List<int> { 5, 6 },
                            new List<int> { 6 }, true),
                    })
            };
        }

        /// <summary>
        /// This holds the same nine selections as the Base list, plus groups {1..4}, {3..6} and
        /// {1..6}, each with a null second list.
        /// </summary>
        private static List<ImmobilizationFlowPath> OneNeedleMediumOrPlusImmobilizationFlowPaths()
        {
            return new List<ImmobilizationFlowPath>
                {
                    new ImmobilizationFlowPath(new List<int>{1,2,3,4,5,6}, new List<ImmobilizationFlowPathSelection>
                    {
                        new ImmobilizationFlowPathSelection(new List<int> { 1}, null, true),
                        new ImmobilizationFlowPathSelection(new List<int> { 2 }, null, true),
                        new ImmobilizationFlowPathSelection(new List<int> { 3 }, null, true),
                        new ImmobilizationFlowPathSelection(new List<int> { 4 }, null, true),
                        new ImmobilizationFlowPathSelection(new List<int> { 5 }, null, true),
                        new ImmobilizationFlowPathSelection(new List<int> { 6 }, null, true),
                        new ImmobilizationFlowPathSelection(new List<int> { 1, 2 }, new List<int> { 2 }, true),
                        new ImmobilizationFlowPathSelection(new List<int> { 3, 4 }, new List<int> { 4 }, true),
                        new ImmobilizationFlowPathSelection(new List<int> { 5, 6 }, new List<int> { 6 }, true),
                        new ImmobilizationFlowPathSelection(new List<int> { 1, 2, 3, 4 }, null, true),
                        new ImmobilizationFlowPathSelection(new List<int> { 3, 4, 5, 6 }, null, true),
                        new ImmobilizationFlowPathSelection(new List<int> { 1, 2, 3, 4, 5, 6 }, null, true),
                    })
                };
        }

        /// <summary>
        /// Failed reads leave a null result, which the merge predicate drops while keeping their
        /// errors.
        /// </summary>
        private static ChipConfiguration ReadChipTypesFromDirectories(IEnumerable<string> directories,
            ErrorBuilder errors)
        {
            var chipTypes = ErrorsAndResult.MergeErrorsAndResults(
                FileFinder.FindAllFilesInDirectories(directories, "*.chiptype").Select(
                    ChipType.TryReadChipTypeFromFile),
                chip => chip != null);

            var duplicateCleanedList =
                chipTypes.Result.GroupBy(chip => chip.Id).Select((group) => @group.Last()).ToList();
            // "CM5" is passed as the first argument of the configuration alongside the cleaned
            // list.
            var chipConfiguration = new ChipConfiguration("CM5", duplicateCleanedList);

            // The errors are added only after the list is built, so a failed file never blocks the
            // other chip types.
            errors.AddErrors(chipTypes);
            return chipConfiguration;
        }

        private static ImmobilizationChemistryConfiguration ReadImmobilizationChemistryConfiguration(
            IEnumerable<string> directories, ErrorBuilder errors)
        {
            // Only files named exactly Immobilization.chemistry are searched for, in every
            // directory.
            var chemistries = ErrorsAndResult.MergeErrorsAndResults(
                FileFinder.FindAllFilesInDirectories(directories, "Immobilization.chemistry")
                    .Select(TryReadImmobilizationChemistryConfiguration),
                chemistry => chemistry != null);

            // With no successfully parsed file, an empty chemistry configuration with no step
            // templates is used. With more than one, SingleOrDefault throws
            // InvalidOperationException, and that exception is not caught in this method.
            var chemistryConfiguration = chemistries.Result.SingleOrDefault()
                ?? new ImmobilizationChemistryConfiguration(Enumerable.Empty<AssayStepTemplate>());

            errors.AddErrors(chemistries);
            return chemistryConfiguration;
        }

        /// <summary>
        /// This turns any read or parse exception into an Error-severity entry with a null result,
        /// and the merge predicate then drops that null.
        /// </summary>
        private static ErrorsAndResult<ImmobilizationChemistryConfiguration>
            TryReadImmobilizationChemistryConfiguration(string filename)
        {
            var errors = new ErrorBuilder();
            try
            {
                var result =
                    ImmobilizationChemistryParser.ParseChemistryFile(File.ReadAllText(filename));
                return errors.Build(result);
            }
            catch (Exception x)
            {
                errors.AddError($"Error while loading immobilization chemistry file '{filename}': {x.Message}", Severity.Error);
                return errors.Build<ImmobilizationChemistryConfiguration>(null);
            }
        }

        /// <summary>
        /// This wraps the rack parser the same way, so one bad rack file gives one error and does
        /// not stop the other rack files from loading.
        /// </summary>
        private static ErrorsAndResult<RackDefinition> TryReadRackDefinition(string filename)
        {
            var errors = new ErrorBuilder();
            try
            {
                var rackDefinition = RackDefinitionParser.FromFile(filename);
                return errors.Build(rackDefinition);
            }
            catch (Exception x)
            {
                errors.AddError($"Error while loading rack file '{filename}': {x.Message}", Severity.Error);
                return errors.Build<RackDefinition>(null);
            }
        }

        private static RackConfiguration ReadRacksFromDirectories(IEnumerable<string> directories,
            ErrorBuilder errors, string reagentStationName)
        {
            // Every *.rack file found is parsed, and nulls from failed reads are dropped.
            var rackDefinitions = ErrorsAndResult.MergeErrorsAndResults(
                FileFinder.FindAllFilesInDirectories(directories, "*.rack")
                    .Select(TryReadRackDefinition),
                (rack) => rack != null);

            // The de-duplication key is the file name without extension, and the rack enumerated
            // last wins. For example, A.rack in two directories keeps the second one.
            var duplicateCleanedList =
                rackDefinitions.Result.GroupBy((rack) => rack.FileNameWithoutExtension)
                    .Select(@group => @group.Last()).ToList();
            // The reagent station is the first reagent station rack whose file name contains the given
            // name. With an empty name, as passed for options, every reagent station rack matches, so the
            // first one is picked. If none matches, null is passed.
            var rackConfiguration = new RackConfiguration(duplicateCleanedList.FirstOrDefault(rack => rack.RackType == RackType.ReagentStation && rack.FileName.Contains(reagentStationName)), duplicateCleanedList);

            // The rack errors are added to the shared builder only after the configuration has
            // been built.
            errors.AddErrors(rackDefinitions);
            return rackConfiguration;
        }

        /// <summary>
        /// An option reads only its single definition directory and uses no chemistry or hotel
        /// readers. Passing an empty reagent station name makes the first reagent station rack the
        /// choice.
        /// </summary>
        public static ErrorsAndResult<OptionConfiguration> ReadConfigFromDefinitions(OptionDefinition definition)
        {
            var errors = new ErrorBuilder();
            var racks = ReadRacksFromDirectories(new[] { definition.DefinitionDirectory }, errors, "");
            var chipTypes = ReadChipTypesFromDirectories(new[] { definition.DefinitionDirectory }, errors);
            var toolDefinitions = ReadToolDefinitions(new[] { definition.DefinitionDirectory }, errors);
            
            // Zero cmd.ini files give an empty text. More than one makes SingleOrDefault throw.
            var cmdContent = ReadFilesInDirectories(new[] {definition.DefinitionDirectory}, "cmd.ini").SingleOrDefault() ?? "";
            // The single text, which may be empty, is wrapped in an array so the same estimate
            // reader can be reused.
            var estimates = ReadStandbyEstimates(new[] {cmdContent});

            var result = new OptionConfiguration(definition.Name, racks, chipTypes, estimates, cmdContent, toolDefinitions);
            return errors.Build(result);
        }

        private static ToolDefinitions ReadToolDefinitions(IEnumerable<string> directories, ErrorBuilder errors)
        {
            // Directories that do not exist are skipped silently. Each existing directory gives
            // its own ToolDefinitions, and ToolDefinitions.Merge then combines them.
            var toolDefinitionList = directories.Where(Directory.Exists).Select((directory) => ReadToolDefinitionsInDirectory(directory, errors)).ToList();
            return ToolDefinitions.Merge(toolDefinitionList);
        }

        private static ToolDefinitions ReadToolDefinitionsInDirectory(string directory, ErrorBuilder errors)
        {
            // Directory.GetFiles searches only the top level of the directory. Tools that fail to
            // load return null and are removed here.
            var toolDefinitions = Directory.GetFiles(directory, "*.tool")
                .Select((filename) => ReadToolDefinitionFromToolFile(filename, errors))
                .Where((tool) => tool != null).ToList();
            // Reports are built from *.brd files, each paired with the .brt file that shares its
            // base name.
            var toolReports = Directory.GetFiles(directory, "*.brd")
                .Select((filename) => ReadReportFromBrd(filename, errors))
                .Where((tool) => tool != null).ToList();
            return new ToolDefinitions(toolDefinitions, toolReports);
        }

        /// <summary>
        /// A missing file and a parse failure are both recorded as warnings, and both return null,
        /// which the caller filters out.
        /// </summary>
        private static Interfaces.MultiSystem.Tool.Data.ToolData ReadToolDefinitionFromToolFile(string toolFileName, ErrorBuilder errors)
        {
            if (!File.Exists(toolFileName))
            {
                errors.AddError($"Failed to read tool '{toolFileName}': Could not find file", Severity.Warning);
                return null;
            }

            try
            {
                return ToolParser.ParseToolFile(toolFileName);
            }
            catch (Exception ex)
            {
                errors.AddError($"Failed to parse tool file'{toolFileName}': {ex.Message}", Severity.Warning);
            }
            return null;
        }

        private static ToolReport ReadReportFromBrd(string brdFileName, ErrorBuilder errors)
        {
            // This removes the last four characters, the ".brd" extension, and appends ".brt". For
            // example, "dir\\a.brd" becomes "dir\\a.brt".
            var brtFileName = brdFileName.Substring(0, brdFileName.Length - 4) + ".brt";

            // Path.Combine with an empty first part returns the file name unchanged, so the full
            // paths are used as they stand.
            var brdContents = ReadFileOrNull("", brdFileName);
            var brtContents = ReadFileOrNull("", brtFileName);
            // Either file being absent gives the same warning, and the report is skipped.
            if (brdContents == null || brtContents == null)
            {
                errors.AddError($"Found tool report brd file '{brdFileName}' without matching *.brt file", Severity.Warning);
                return null;
            }

            return new ToolReport(Path.GetFileNameWithoutExtension(brdFileName), brdContents, brtContents);
        }

        /// <summary>
        /// The existence is checked first so that a missing file gives null instead of an
        /// exception. Read errors on an existing file are still thrown.
        /// </summary>
        private static string ReadFileOrNull(string directory, string filename)
        {
            var filepath = Path.Combine(directory, filename);
            if (!File.Exists(filepath))
            {
                return null;
            }
            return File.ReadAllText(filepath);
        }

        /// <summary>
        /// The cmd.ini texts are merged in reverse order, as in ReadHotelCapabilities. Any
        /// exception is swallowed, so a missing section or a failed read of a required key makes
        /// the method return null.
        /// </summary>
        private static Estimates ReadStandbyEstimates(IEnumerable<string> configFileText)
        {
            // This is a sentinel value for a missing reagent key. A configured value that is
            // exactly this number is treated the same as an absent one.
            const int defaultValue = -123456;
            // ToList creates each StringReader exactly once, so the finally block disposes the
            // same readers that the parser used.
            var stringReaders = configFileText.Reverse().Select(text => new StringReader(text)).ToList();
            try
            {
                var reader = new HierarchicalTextParser(new AggregateSectionText(stringReaders.Select((r) => HierarchicalTextIO.ReadIniFormat(":", r)).ToList())).GetReaderForSection("IFC Standby Volumes");
                var reagentVolume = reader.Read("ReagentConsumptionPerDay", defaultValue);
                // For example, ReagentConsumptionPerDay: 50 gives ReagentVolume 50 with
                // HasReagentPosition true. If the key is absent, ReagentVolume is 0 and
                // HasReagentPosition is false.
                var hasReagentPosition = reagentVolume != defaultValue;
                return new Estimates { BufferVolume = reader.Read<int>("BufferConsumptionPerDay"), WaterVolume = reader.Read<int>("WaterConsumptionPerDay"), ReagentVolume = hasReagentPosition? reagentVolume : 0, HasReagentPosition = hasReagentPosition};
            }
            catch
            {
                // ignore
            }
            finally
            {
                // The readers are disposed on success and on failure.
                foreach (var reader in stringReaders)
                {
                    reader.Dispose();
                }
            }
            return null;
        }

        /// <summary>
        /// The file is read in XML format, and exceptions from opening the file or reading a key
        /// propagate to the caller.
        /// </summary>
        public static SystemAgnosticConfiguration ReadAgnosticConfigurationFromFile(string filename)
        {
            HierarchicalTextParser configParser;
            using (var reader = File.OpenText(filename))
            {
                // The StreamReader is disposed right after the parser is built, and everything
                // below reads only from configParser.
                configParser = new HierarchicalTextParser(HierarchicalTextIO.ReadXmlFormat(reader));
            }

            // The three usage paths are passed through the shared DirectoryTranslator instance
            // before they are stored.
            var directoryTranslator = DirectoryTranslator.Instance;

            var instrumentManagementReader = configParser.GetReaderForSection("InstrumentManagement/instrumentUsageConfiguration");
            var usageConfiguration = new UsageConfiguration(
                directoryTranslator.Replace(instrumentManagementReader.Read<string>("filePath")),
                directoryTranslator.Replace(instrumentManagementReader.Read<string>("backupDirectory")),
                directoryTranslator.Replace(instrumentManagementReader.Read<string>("configurationSectionFilter")));

            var verificationReader = configParser.GetReaderForSection("InstrumentManagement/systemVerification");
            var verificationConfiguration = new SystemVerificationConfiguration(
                verificationReader.Read<bool>("treatStartupErrorsAsWarnings"), verificationReader.Read<List<string>>("instrumentType"));

            var standbyReader = configParser.GetReaderForSection("InstrumentManagement/standby");
            // Defaults of 15 minutes and one day are passed for the two reminder times.
            var standbyConfiguration = new StandbyConfiguration(standbyReader.Read("idleReminderTime", TimeSpan.FromMinutes(15)), standbyReader.Read("restartReminderTime", TimeSpan.FromDays(1)));

            var memoryReader = configParser.GetReaderForSection("InstrumentManagement/memory");
            // A default of 1024 is passed for the memory threshold.
            var memoryConfiguration = new MemoryCheckConfiguration(memoryReader.Read<float>("availableMemoryLogThresholdMb", 1024));

            return new SystemAgnosticConfiguration(usageConfiguration, verificationConfiguration,
                standbyConfiguration, memoryConfiguration);
        }

        private static IEnumerable<string> ReadFilesInDirectories(IEnumerable<string> directories, string filter)
        {
            // Each matching file's whole text is read, and ToList loads them all immediately.
            return FileFinder.FindAllFilesInDirectories(directories, filter).Select(File.ReadAllText).ToList();
        }

        public static FullSystemConfigurations FromFiles(
            IEnumerable<InstrumentDefinition> instruments,
            IEnumerable<OptionDefinition> options)
        {
            // This query is not materialized, so it runs again for each instrument. Every option's
            // files are then re-read once per instrument, and option errors are discarded because
            // only Result is kept.
            var loadedOptions = options.Select(ReadConfigFromDefinitions).Select((res) => res.Result);

            // Each instrument yields one configuration per compatible option, matched by option
            // name and each holding exactly one option. An instrument with no matching option
            // contributes nothing, and instrument errors are discarded as well.
            return new FullSystemConfigurations(instruments.Select(ReadConfigFromDefinitions).Select((res) => res.Result).SelectMany((instr) => loadedOptions.Where((opt) => instr.CompatibleOptions.Contains(opt.Name)).Select((opt) => FullSystemConfiguration.FromInstrumentAndOptions(instr, new[] { opt }))));
        }
    }
}
