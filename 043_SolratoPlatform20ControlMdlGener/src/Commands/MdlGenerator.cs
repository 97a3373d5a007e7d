/*
 * Builds the full MDL text for a method in a fixed order: a DEFINE TRAYS block, one DEFINE APROG
 * block for each non-temperature assay step and each of its child steps, a MAIN block, and then
 * the define-position tables. The MAIN block sets temperatures, takes the initial dip readings and
 * calls each cycle's aprog after a DETECTION line. Per-command text comes from the injected
 * command generator, and header and preamble text come from the main generator. MODE rows come
 * from a private copy of the mode settings taken at construction. Aprog headers and aprog calls
 * both order each command's parameter names with AsOrdered, so changing that ordering changes both
 * sides. Static helpers also rewrite the buffer selection tag in MDL that already exists.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.MdlGeneration.Commands.DefinePositionsTable;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.MdlGeneration.Commands
{
    /// <summary>
    ///     Class responsible for generation of Mdl related to the DataCollection part of a method.
    /// </summary>
    public class MdlGenerator : IMdlGenerator
    {
        /// <summary>
        ///     Mode settings dictionary key used for the row containing the default mode command
        /// </summary>
        public const string DefaultModeRowKey = "DefaultModeRow";

        /// <summary>
        ///     Mode settings dictionary key used for the row containing the 1Hz mode command used by aprogs
        /// </summary>
        public const string ModeOneHertzKey = "ModeOneHertz";

        /// <summary>
        ///     Mode settings dictionary key used for the row containing the 10Hz mode command used by aprogs
        /// </summary>
        public const string ModeTenHertzKey = "ModeTenHertz";

        /// <summary>
        ///     Mode settings dictionary key used for the row containing the 40Hz mode command used by aprogs.
        /// </summary>
        public const string ModeFortyHertzKey = "ModeFortyHertz";

        /// <summary>
        ///     Mode settings dictionary key used for the row containing the mode command used by aprogs if they contain "AimFor"
        ///     commands.
        /// </summary>
        public const string ModeAimForSpecificKey = "ModeAimForSpecific";

        /// <summary>
        ///     Mode settings dictionary key used for the row containing the mode command used by aprogs for immobilisation
        /// </summary>
        public const string ModeForImmobilizationKey = "ModeForImmobilization";

        /// <summary>
        /// MODE rows keyed by the constants above. GetAprogHeader always reads DefaultModeRowKey
        /// and then, at most, one other key, chosen by the cycle's commands and the data collection
        /// rate.
        /// </summary>
        public static IReadOnlyDictionary<string, string> DefaultMethodBuilderModeSettings { get; } =
            new Dictionary<string, string>
            {
                {DefaultModeRowKey, "MODE -nt"},
                {ModeOneHertzKey, "MODE -d0.1 -f1"},
                {ModeTenHertzKey, "MODE -d0.1 -f0.1"},
                {ModeFortyHertzKey, "MODE -d0.025 -f0.025"},
                {ModeAimForSpecificKey, "MODE -d1 -f0 -k0"},
                {ModeForImmobilizationKey, "MODE -d1 -f0 -k0"}
            };

        /// <summary>
        /// This set has no AimFor or immobilization rows. A generator built with it throws
        /// KeyNotFoundException if a cycle template contains LigandAimForImmobilizationCommand or
        /// InjectImmobilizationCommand.
        /// </summary>
        public static IReadOnlyDictionary<string, string> DefaultInteractiveRunModeSettings { get; } =
        new Dictionary<string, string>
        {
            {DefaultModeRowKey, "MODE -nt"},
            {ModeOneHertzKey, "MODE -d0.1 -f1 -k0 -w0.5"},
            {ModeTenHertzKey, "MODE -d0.1 -f0.1 -k0 -w0.5"},
            {ModeFortyHertzKey, "MODE -d0.025 -f0.025 -k0 -w0.5"}
        };

        private readonly IMdlMainGenerator _gen;
        private readonly ICommandMdlGenerator<BaseCommand> _generators;
        private readonly IReadOnlyDictionary<string, string> _modeSettings;
        /// <summary>
        /// The regex below spells out the same tag text, so changing this value also means changing
        /// the pattern.
        /// </summary>
        public const string BufferSelectionTag = "!BufferSelection";

        /// <summary>
        /// Only modeSettings is checked for null. Copying it into a new dictionary means later
        /// changes to the caller's dictionary do not reach this instance.
        /// </summary>
        public MdlGenerator(IMdlMainGenerator gen, ICommandMdlGenerator<BaseCommand> generators,
            IReadOnlyDictionary<string, string> modeSettings)
        {
            _gen = gen;
            _generators = generators;
            //expect that throws ArgumentNullException if modeSettings id null (unit tests depend on it)
            _modeSettings = modeSettings?.ToDictionary(s => s.Key, s => s.Value) ??
                            throw new ArgumentNullException(nameof(modeSettings));
        }

        /// <summary>
        /// With Multiline, ^ and $ match at line boundaries. The pattern matches the tag at the
        /// start of a line, after optional indentation. The optional group also takes a following
        /// "Buffer X" line, where X is A to D in either case, so "  !BufferSelection\r\nbuffer c"
        /// is replaced as a whole.
        /// </summary>
        private static readonly Regex BufferSelectionReplaceRegex = new Regex(
                "(^\\s*!BufferSelection(\\s*$\\s*Buffer\\s+[A-Da-d])?)",
                    RegexOptions.Multiline | RegexOptions.IgnoreCase | RegexOptions.Compiled|
                    RegexOptions.CultureInvariant);

        /// <summary>
        /// Every tag, together with any Buffer line after it, is replaced by the tag alone or by
        /// the tag plus a new Buffer line. The tag is kept, so the method can run again on its own
        /// output and replace the earlier choice.
        /// </summary>
        public static string UpdateMdlBufferPosition(string mdlCode, BufferPosition useBufferPosition, bool isBufferSelectorSupported)
        {
            var newMdlCode = BufferSelectionTag;
            // With BufferPosition.None, or when the selector is unsupported, only the tag is
            // written back, which also removes a Buffer line already there.
            if (useBufferPosition != BufferPosition.None && isBufferSelectorSupported)
            {
                // The enum member's name is appended as-is, on its own CRLF-terminated line.
                newMdlCode += "\r\nBuffer " + useBufferPosition;
            }
            return BufferSelectionReplaceRegex.Replace(mdlCode, newMdlCode);
        }
        
        /// <summary>
        ///     Generate the Mdl used in both flowrates runs as well as aprog runs using direct mdl building.
        /// </summary>
        /// <param name="method">Method to generate mdl for.</param>
        /// <param name="isPublishedMode">Should a publish time stamp be added to the mdl.</param>
        /// <returns>Mdl string built up based on the methods.</returns>
        public string GenerateMdl(Method method, bool isPublishedMode)
        {
            var mdlCodeBuilder = new StringBuilder(10000);
            // Trays come first, then all aprog definitions, then MAIN, which calls those aprogs by
            // step Id.
            mdlCodeBuilder.AppendLine(DefineTrays(method));
            mdlCodeBuilder.AppendLine(BuildCycleAprog(method, isPublishedMode)); //This will generate all cycles under with aprog wrapping
            mdlCodeBuilder.AppendLine();
            mdlCodeBuilder.AppendLine("MAIN");
            mdlCodeBuilder.AppendLine(_gen.MainHeader(method, isPublishedMode));
            mdlCodeBuilder.AppendLine(BuildCycleAprogCalls(_generators, method)); // This function will call the generated aprogs
            mdlCodeBuilder.AppendLine("END");
            mdlCodeBuilder.AppendLine();
            // A new define-position handler is built from the method each time and renders the
            // tables last.
            mdlCodeBuilder.AppendLine(
                BuildMethodMdlDefinePositionHandler(method, _generators).BuildDefinePositionMdl(isPublishedMode));
            return mdlCodeBuilder.ToString();
        }

        /// <summary>
        /// Temperature steps get no aprog here. They only add TempTray and Wait4Temp lines inside
        /// MAIN. A blank line goes in front of each top-level step's block.
        /// </summary>
        private string BuildCycleAprog(Method method, bool isPublishedMode)
        {
            var cyclesAprogBuilder = new StringBuilder();
            foreach (var assayStep in method.AssaySteps)
            {
                if (assayStep is AssayStepTemperatures) continue;
                cyclesAprogBuilder.AppendLine("");
                cyclesAprogBuilder.Append(AssayStepBuildCycleAprog(method, _generators, assayStep, _gen, method.DataCollectionRate, isPublishedMode, _modeSettings));
            }
            return cyclesAprogBuilder.ToString();
        }

        /// <summary>
        /// Depth-first: each child step's aprog is written before its parent's, and each block is
        /// named by its own step Id.
        /// </summary>
        private static string AssayStepBuildCycleAprog(Method method, ICommandMdlGenerator<BaseCommand> generators, AssayStep assayStep, IMdlMainGenerator channelSelections, int dataCollectionRate, bool isGxpPublishedMode, IReadOnlyDictionary<string, string> modeSettings)
        {
            var aprogBuilder = new StringBuilder();
            foreach (var step in assayStep.ChildSteps)
            {
                aprogBuilder.AppendLine(AssayStepBuildCycleAprog(method, generators, step, channelSelections, dataCollectionRate, isGxpPublishedMode, modeSettings));
            }
            aprogBuilder.AppendLine(GetCycleAprog(method, generators, assayStep.CycleTemplate, channelSelections, assayStep, dataCollectionRate, isGxpPublishedMode, modeSettings));
            return aprogBuilder.ToString();
        }

        /// <summary>
        /// Layout: header with the PARAM and MODE rows, a blank line, the preamble, then each
        /// command's aprog text followed by a blank line. An optional postamble and END come last.
        /// END gets no newline here because the caller's AppendLine adds it.
        /// </summary>
        private static string GetCycleAprog(Method method, ICommandMdlGenerator<BaseCommand> generators, CycleTemplate cycleTemplate, IMdlMainGenerator channelSelections, AssayStep assayStep, int dataCollectionRate, bool isGxpPublishedMode, IReadOnlyDictionary<string, string> modeSettings)
        {
            var cycleAprogBuilder = GetAprogHeader(generators, cycleTemplate, assayStep, dataCollectionRate, modeSettings);

            var cycleGenerationParameters = new CycleGenerationParameters(method, assayStep, cycleTemplate, isGxpPublishedMode);
            cycleAprogBuilder.AppendLine();
            cycleAprogBuilder.AppendLine(channelSelections.CyclePreamble(cycleGenerationParameters));
            foreach (var command in cycleTemplate.CommandList)
            {
                cycleAprogBuilder.AppendLine(GetCommandAprogMdl(generators, command, cycleTemplate, method.ConcentrationUnitSettings));
                cycleAprogBuilder.AppendLine();
            }
            var cyclePostamble = channelSelections.CyclePostamble(cycleGenerationParameters);
            // A blank or whitespace-only postamble is left out entirely, so no stray empty lines
            // appear before END.
            if (!string.IsNullOrWhiteSpace(cyclePostamble))
            {
                cycleAprogBuilder.AppendLine(cyclePostamble);
                cycleAprogBuilder.AppendLine();
            }
            cycleAprogBuilder.Append("END");
            return cycleAprogBuilder.ToString();
        }

        /// <summary>
        /// Writes one PARAM line per top-level command, holding that command's parameters and those
        /// of its child commands. A command with none writes no line. The mode row is chosen in
        /// priority order: AimFor commands, then immobilization injections, then the rate. With the
        /// method builder settings, a rate of 10 gives "MODE -d0.1 -f0.1". Only top-level commands
        /// are checked for the two command types.
        /// </summary>
        private static StringBuilder GetAprogHeader(ICommandMdlGenerator<BaseCommand> generators, CycleTemplate cycleTemplate, AssayStep assayStep, int dataCollectionRate, IReadOnlyDictionary<string, string> modeSettings)
        {
            var cycleAprogBuilder = new StringBuilder();
            cycleAprogBuilder.AppendLine("DEFINE APROG \"" + assayStep.Id + "\"");
            foreach (var command in cycleTemplate.CommandList)
            {
                // The command's own sorted names come first, then each child's sorted names in
                // child order. The combined list is not sorted again as a whole.
                var parameterList = generators.GetParameterList(command).AsOrdered()
                    .Concat(command.ChildCommands.SelectMany(childCommand => generators.GetParameterList(childCommand).AsOrdered())).ToList();

                if (parameterList.Count > 0)
                    cycleAprogBuilder.AppendLine("PARAM " + string.Join(" ", parameterList));
            }

            //Always have default mode row
            cycleAprogBuilder.AppendLine();
            cycleAprogBuilder.AppendLine(modeSettings[DefaultModeRowKey]);
            if (cycleTemplate.CommandList.OfType<LigandAimForImmobilizationCommand>().Any())
            {
                cycleAprogBuilder.AppendLine(modeSettings[ModeAimForSpecificKey]);
            }
            else if (cycleTemplate.CommandList.OfType<InjectImmobilizationCommand>().Any())
            {
                cycleAprogBuilder.AppendLine(modeSettings[ModeForImmobilizationKey]);
            }
            else
            {
                // Any rate other than 1, 10 or 40 leaves only the default mode row.
                if (dataCollectionRate == 1)
                    cycleAprogBuilder.AppendLine(modeSettings[ModeOneHertzKey]);
                else if (dataCollectionRate == 10)
                    cycleAprogBuilder.AppendLine(modeSettings[ModeTenHertzKey]);
                else if (dataCollectionRate == 40)
                    cycleAprogBuilder.AppendLine(modeSettings[ModeFortyHertzKey]);
            }
            return cycleAprogBuilder;
        }

        private static string GetCommandAprogMdl(ICommandMdlGenerator<BaseCommand> generators, BaseCommand command, CycleTemplate cycleTemplate, List<ConcentrationUnitSetting> methodConcentrationUnitSettings)
        {
            // Each command gets a fresh builder keyed by its Id. The generator also receives the
            // whole command list of the cycle, so it can see sibling commands.
            var aprogBuilder = new AprogBuilder(command.Id);
            var aprogGenerationParameters = new AprogGenerationParameters<BaseCommand>(command, cycleTemplate.CommandList, aprogBuilder, GetConcentrationUnits(command, methodConcentrationUnitSettings), null);

            generators.GenerateAprog(aprogGenerationParameters);
            return aprogBuilder.FetchResultAsString();
        }

        /// <summary>
        /// Uses the first setting whose CommandType matches the command. Returns a single-element
        /// list, or null when the settings list is null or nothing matches.
        /// </summary>
        public static List<string> GetConcentrationUnits(BaseCommand command, List<ConcentrationUnitSetting> concentrationUnitSettings)
        {
            var setting = concentrationUnitSettings?.FirstOrDefault(x => x.CommandType == command.CommandType);
            return setting != null
                ? new List<string> { CommandMdlGenerator.GetConcentrationUnitAsString(setting.ConcentrationUnitType) }
                : null;       
        }

        /// <summary>
        /// Steps are walked in method order. The two ReadDip lines are written once, just before
        /// the first non-temperature step's calls, so temperature lines from earlier steps stay in
        /// front of them. currentCycleNumber is passed by ref so numbering continues across steps:
        /// a 3-cycle step followed by a 2-cycle step gives cycles 1 to 5.
        /// </summary>
        private static string BuildCycleAprogCalls(ICommandMdlGenerator<BaseCommand> generators, Method method)
        {
            var cycleAprogCallBuilder = new StringBuilder();
            var currentCycleNumber = 0;
            var isReadDipAdded = false;

            foreach (var assayStep in method.AssaySteps)
            {
                var currentStepTemperatures = assayStep as AssayStepTemperatures;
                if (currentStepTemperatures != null)
                {
                    // Invariant culture keeps '.' as the decimal separator, so 25.5 is written as
                    // "TempTray 25.5 -g" under any locale.
                    if (currentStepTemperatures.SampleCompartmentTemperature != null)
                        cycleAprogCallBuilder.AppendLine(string.Format(CultureInfo.InvariantCulture, "TempTray {0} -g",
                            currentStepTemperatures.SampleCompartmentTemperature.Value));
                    if (currentStepTemperatures.FlowCellTemperature != null)
                        cycleAprogCallBuilder.AppendLine(string.Format(CultureInfo.InvariantCulture,
                            "CALLBACK Wait4Temp {0}", currentStepTemperatures.FlowCellTemperature.Value));
                    continue;
                }

                if (!isReadDipAdded)
                {
                    cycleAprogCallBuilder.AppendLine("ReadDip -rm \"Initial normalized reading\"");
                    cycleAprogCallBuilder.AppendLine("ReadDip -rm -u \"Initial raw reading\"");
                    cycleAprogCallBuilder.AppendLine();

                    isReadDipAdded = true;
                }

                foreach (var call in AssayStepBuildCycleAprogCalls(generators, assayStep, method.Hotel, method.ReferenceFlowCells, method.UseFlowCells, ref currentCycleNumber))
                {
                    cycleAprogCallBuilder.AppendLine(call);
                }
            }
            return cycleAprogCallBuilder.ToString();
        }

        /// <summary>
        /// The counter is increased before use, so the first cycle is 1. Each cycle adds two lines:
        /// a DETECTION line, then an APROG call that names the cycle's AssayStepId and is followed
        /// by its parameter values.
        /// </summary>
        internal static List<string> AssayStepBuildCycleAprogCalls(ICommandMdlGenerator<BaseCommand> generators, AssayStep assayStep, Hotel hotel, List<int> referenceFlowCells, List<int> methodUseFlowCells, ref int currentCycleNumber)
        {
            var cycleAprogCallList = new List<string>();
            foreach (var cycleInstance in assayStep.TotalCycleRunCollection)
            {
                currentCycleNumber++;
                // A child step's cycle is detected with the child's own template.
                var cycleStep = assayStep.ChildSteps.FirstOrDefault(s => s.Id == cycleInstance.AssayStepId) ?? assayStep;
                cycleAprogCallList.Add(GenerateDetection(cycleStep.CycleTemplate.CommandList, referenceFlowCells, methodUseFlowCells));
                cycleAprogCallList.Add("APROG \"" + cycleInstance.AssayStepId + "\" " + CreateCycleAprogCall(generators, cycleInstance, hotel, currentCycleNumber));
            }

            return cycleAprogCallList;
        }

        /// <summary>
        /// Takes the flow cells of every command's flow path, removes duplicates and sorts them
        /// ascending. Commands using {2,1} and {1,3} give [1,2,3].
        /// </summary>
        private static string GenerateDetection(List<BaseCommand> cycleTemplateCommandList, List<int> referenceFlowCells, List<int> methodUseFlowCells)
        {
            var flowCellToCreateDetectionFor = cycleTemplateCommandList.Select(command => command.FlowPathValue.FlowCellsInOrder)
                                                                       .Select(array => array.Distinct())
                                                                       .SelectMany(selection => selection)
                                                                       .OrderBy(x => x)
                                                                       .Distinct()
                                                                       .ToArray();

            var detectionBuilder = new DetectionBuilder(referenceFlowCells, flowCellToCreateDetectionFor, methodUseFlowCells);
            return "DETECTION " + detectionBuilder.BuildData().GenerateDetection();
        }

        private static string CreateCycleAprogCall(ICommandMdlGenerator<BaseCommand> generators,
            CycleInstance cycleInstance, Hotel hotel, int cycleNumber)
        {
            // The values of all command cycle data are joined with spaces, in the order
            // TotalCommandCycleDataList returns them.
            return string.Join(" ", cycleInstance.CycleDataRow.TotalCommandCycleDataList().Select(
                commandCycleData => BuildAprogMdlCodeCall(generators, commandCycleData.Command, commandCycleData, hotel,
                    cycleNumber)));
        }

        private static string BuildAprogMdlCodeCall(ICommandMdlGenerator<BaseCommand> generators, BaseCommand command,
      CommandCycleData commandCycleData, Hotel hotel, int cycleNumber)
        {
            var parameterValues = generators.GetParameterValues(new ParameterValueGenerationParameters<BaseCommand>(command, commandCycleData, hotel, cycleNumber));
            var expected = generators.GetParameterList(command);

            // Values are looked up by the same AsOrdered names that GetAprogHeader writes on the
            // PARAM line, so names and values line up by position.
            return string.Join(" ", expected.AsOrdered().Select(param => GetParameterValueAsString(parameterValues.GetValue(param))));
        }

        private static string GetParameterValueAsString(object obj)
        {
            var formattable = obj as IFormattable;
            // IFormattable values such as numbers are written with invariant culture, so 0.5 stays
            // "0.5". Any other value uses its ToString.
            return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : obj.ToString();
        }

        /// <summary>
        /// A single handler gathers positions across all steps. The control sample names are read
        /// from the method once and shared by every step. Top-level steps pass their
        /// CycleRunCollection here, not their total collection.
        /// </summary>
        public static MethodMdlDefinePositionHandler BuildMethodMdlDefinePositionHandler(Method method, ICommandMdlGenerator<BaseCommand> generators)
        {
            var methodData = new MethodMdlDefinePositionHandler();
            var controls = new ControlSamples(method.ControlPositiveSolutionNameList(), method.ControlNegativeSolutionNameList(), method.ControlBlankSolutionNameList());

            foreach (var assayStep in method.AssaySteps)
            {
                BuildCycleDefinePositionTables(generators, assayStep, assayStep.CycleRunCollection.ToList(), methodData, method.RunningBuffer, controls);
            }
            
            return methodData;
        }

        private static void BuildCycleDefinePositionTables(ICommandMdlGenerator<BaseCommand> generators, AssayStep assayStep, List<CycleInstance> cycleRunList,
                                                           MethodMdlDefinePositionHandler usedPositions, string runningBuffer, ControlSamples controls)
        {
            // Commands, including child commands, are ordered by Id. Each command then visits
            // every cycle in the list, so tables are added command by command rather than cycle by
            // cycle.
            foreach (var command in assayStep.CycleTemplate.FetchCommandsAndChildCommands().OrderBy(x => x.Id))
            {
                foreach (var cycleInstance in cycleRunList)
                {
                    CreateDefinePositionTableForCycle(generators, cycleInstance, command.Id, usedPositions, runningBuffer, controls, assayStep.IsGxPLocked);
                }
            }

            foreach (var childStep in assayStep.ChildSteps)
            {
                // A child step only receives the parent's total cycles whose AssayStepId equals
                // the child's Id.
                BuildCycleDefinePositionTables(generators, childStep,
                                               assayStep.TotalCycleRunCollection.Where(x => x.AssayStepId == childStep.Id).ToList(), usedPositions, runningBuffer, controls);
            }
        }

        private static void CreateDefinePositionTableForCycle(ICommandMdlGenerator<BaseCommand> generators, CycleInstance cycleInstance, string id, MethodMdlDefinePositionHandler usedPositions, string runningBuffer,
            ControlSamples controls, bool isGxPLocked)
        {
            var commandCycleData = cycleInstance.CycleDataRow.TotalCommandCycleDataList().FirstOrDefault(x => x.Command.Id == id);
            // A cycle with no data for this command adds no table.
            if (commandCycleData == null) return;

            CreateDefinePositionTable(generators, commandCycleData, usedPositions, runningBuffer, controls, isGxPLocked);
        }

        private static void CreateDefinePositionTable(ICommandMdlGenerator<BaseCommand> generators, CommandCycleData commandCycleData, MethodMdlDefinePositionHandler usedPositions, string runningBuffer, ControlSamples controls, bool isGxPLocked)
        {            
            var generationParameters = new PositionTableGenerationParameters<BaseCommand>(commandCycleData.Command, commandCycleData, runningBuffer,controls, isGxPLocked);
            generators.GenerateDefinePositionsTable(generationParameters, usedPositions);
        }

        private static string DefineTrays(Method method)
        {
            var stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("DEFINE TRAYS");
            // Only trays with booked vials are written. Their numbers come from their position in
            // the full tray list, so if only trays 1 and 3 are used, the ids stay 1 and 3.
            foreach (var tray in method.Hotel.Trays.Where(t => t.ContainsAnyBookedVials()))
            {
                stringBuilder.AppendLine(TrayDefinition(method, tray));
            }
            stringBuilder.AppendLine("END");
            return stringBuilder.ToString();
        }

        public static string TrayDefinition(Method method, PositioningTray tray)
        {
            if (tray == null) { throw new ArgumentNullException(nameof(tray)); }
            // The tray must be a RackTray, or the cast throws. Slots 0 and 1 are written after the
            // tray id, in that order.
            return TrayId(method, tray) + " " + PlateDefinition(((RackTray)tray)[0]) + " " + PlateDefinition(((RackTray)tray)[1]);
        }

        private static string TrayId(Method method, PositioningTray tray)
        {
            // The number is 1-based. A tray that is not in the hotel's list gives IndexOf -1 and
            // so the id "0".
            return (method.Hotel.Trays.IndexOf(tray) + 1).ToString(CultureInfo.InvariantCulture);
        }

        private static string PlateDefinition(Rack plate)
        {
            // A plate with the none-rack definition is written by file name only. Any other plate
            // also gets its name as -i"name".
            return plate.RackDefinition.IsNoneRackDefinition
                ? plate.FileNameWithoutExtension
                : plate.FileNameWithoutExtension + " -i\"" + plate.Name + "\"";
        }
    }
}
