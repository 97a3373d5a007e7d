/*
 * Turns a Method into a MethodBuilder MDL program text in one pass. The text has a DEFINE TRAYS
 * block, one DEFINE APROG block per assay step, a MAIN block that calls those aprogs cycle by
 * cycle, and a closing section of position tables. Per-command text comes from
 * MdlGenerators.RunOperation, which is handed small operation objects whose Run method receives a
 * generator typed for the concrete command. The APROG header lists PARAM names in sorted order,
 * and each call in MAIN writes its values in that same sorted order, so the names and values line
 * up by position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Globalization;
using System.Collections.Specialized;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.Mdl;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.Configuration.AssemblyConfiguration;
using PositioningHotel = Solrato.Platform20.Common.Positioning.Hotel;
using Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration.DefinePositionsTable;
using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Visitor.MdlGeneration
{
    /// <summary>
    /// This class generates a MethodBuilder MDL program from a <see cref="Method"/>).
    /// </summary>
    public class MdlGenerator : IMdlGenerator
    {
        /// <summary>
        /// Constructs a new MethodBuilder MDL program generator with the given 
        /// <see cref="IMdlMainGenerator"/> and commands generator providing access to
        /// other IGenerator instances. The <see cref="IMdlMainGenerator"/> parameter provides
        /// access to the startup part of the MDL programe, normally the part under the
        /// 'MAIN' tag. The <see cref="Mdl.MdlGenerators"/> is the collection of commands
        /// that it is possible to configure within MethodBuilder. Thus by visiting
        /// the nodes of each command it is possible to extract the code from the collection
        /// of IGenerator-instances.
        /// </summary>
        public MdlGenerator(IMdlMainGenerator gen, MdlGenerators generators)
        {
            this.gen = gen;
            this.generators = generators;
        }

        /// <summary>
        /// Supplies the MAIN header and the per-cycle preamble and postamble, so the surrounding
        /// text can be changed without touching the aprog and call logic here.
        /// </summary>
        private readonly IMdlMainGenerator gen;
        private readonly MdlGenerators generators;
        /// <summary>
        /// Key of the configuration NameValueCollection that GetAprogHeader reads; the three keys
        /// below index rows inside that collection.
        /// </summary>
        public const string AprogKey = "Aprog";
        public const string DefaultModeRowKey = "DefaultModeRow";
        public const string ModeOneHertzKey = "ModeOneHertz";
        public const string ModeTenHertzKey = "ModeTenHertz";

        public string GenerateMdl(Method method, bool isPublishedMode)
        {
            // The sections are appended in a fixed order: trays, aprog definitions, MAIN with its
            // calls, then position tables. The 10000 is only the initial capacity of the builder.
            var sb = new StringBuilder(10000);

            sb.AppendLine(DefineTrays(method));

            sb.AppendLine(BuildCycleAprog(method, isPublishedMode));

            sb.AppendLine();

            sb.AppendLine("MAIN");
            sb.AppendLine(gen.MainHeader(method, isPublishedMode));

            sb.AppendLine(BuildCycleAprogCalls(generators, method));
            sb.AppendLine("END");
            sb.AppendLine();

            // A fresh position handler is built from the whole method here, so tables from every
            // step and cycle are collected before they are rendered.
            sb.AppendLine(BuildMethodMdlDefinePositionHandler(method, generators).BuildDefinePositionMdl(isPublishedMode));

            return sb.ToString();
        }

        private string BuildCycleAprog(Method method, bool isPublishedMode)
        {
            var result = new StringBuilder();
            foreach (var assayStep in method.AssaySteps)
            {
                result.AppendLine("");
                // Each top-level step is preceded by a blank line, and its child steps are emitted
                // through the recursive call.
                result.Append(AssayStepBuildCycleAprog(method, generators, assayStep, gen, method.DataCollectionRate, isPublishedMode));
            }

            return result.ToString();
        }

        private static string AssayStepBuildCycleAprog(Method method, MdlGenerators generators, AssayStep assayStep, IMdlMainGenerator channelSelections, int dataCollectionRate, bool isGxpPublishedMode)
        {
            var sb = new StringBuilder();
            // Child steps are emitted before the step's own aprog, giving a post-order: a step
            // with children A and B yields A, B, then the step itself.
            foreach (var childStep in assayStep.ChildSteps) {
                sb.AppendLine(AssayStepBuildCycleAprog(method, generators, childStep, channelSelections, dataCollectionRate, isGxpPublishedMode));
            }
            sb.AppendLine(GetCycleAprog(method, generators, assayStep.CycleTemplate, channelSelections, assayStep, dataCollectionRate, isGxpPublishedMode));
            return sb.ToString();
        }

        private static string GetCycleAprog(Method method, MdlGenerators generators, CycleTemplate cycleTemplate, IMdlMainGenerator channelSelections, AssayStep assayStep, int dataCollectionRate, bool isGxpPublishedMode)
        {
            // The header (DEFINE APROG, the PARAM lines and the mode rows) comes first. The
            // preamble, one block per command and the optional postamble follow, and a closing END
            // ends the aprog.
            var sb = GetAprogHeader(generators, cycleTemplate, assayStep, dataCollectionRate);

            var cycleParameters = new CycleGenerationParameters(method, assayStep, cycleTemplate, isGxpPublishedMode);
            sb.AppendLine();
            sb.AppendLine(channelSelections.CyclePreamble(cycleParameters));

            foreach (var command in cycleTemplate.CommandList)
            {
                sb.AppendLine(GetCommandAprogMdl(generators, command, cycleTemplate));
                sb.AppendLine();
            }

            var cyclePostamble = channelSelections.CyclePostamble(cycleParameters);
            // A blank or whitespace postamble adds nothing, not even the trailing empty line.
            if (!String.IsNullOrWhiteSpace(cyclePostamble))
            {
                sb.AppendLine(cyclePostamble);
                sb.AppendLine();
            }

            sb.Append("END");
            return sb.ToString();
        }

        private static StringBuilder GetAprogHeader(MdlGenerators generators, CycleTemplate cycleTemplate, AssayStep assayStep, int dataCollectionRate)
        {
            // The configuration is read on every call, so each aprog header reflects the current
            // values under the Aprog key.
            var mdlCorpus = ((TypedConfigFile)AssemblyConfig.GetConfiguration()).Get<NameValueCollection>(AprogKey);

            var sb = new StringBuilder();
            sb.AppendLine("DEFINE APROG \"" + assayStep.Id + "\"");

            foreach (var command in cycleTemplate.CommandList)
            {
                // A command's PARAM line holds its own sorted names followed by each child
                // command's sorted names. A command with no parameters, and no parameters in its
                // children, gets no PARAM line.
                var parameterList = generators.RunOperation(command, true, new ParameterListOperation());
                var parameters = parameterList.AsOrdered()
                    .Concat(command.ChildCommands.SelectMany(childCommand => generators.RunOperation(childCommand, true, new ParameterListOperation()).AsOrdered())).ToList();
                if (parameters.Count > 0)
                {
                    sb.AppendLine("PARAM " + string.Join(" ", parameters));
                }
            }
            sb.AppendLine();
            sb.AppendLine(mdlCorpus[DefaultModeRowKey]);
            // Only rates 1 and 10 add a mode row. Any other rate leaves just the default mode row.
            if (dataCollectionRate == 1)
            {
                sb.AppendLine(mdlCorpus[ModeOneHertzKey]);
            }
            else if (dataCollectionRate == 10)
            {
                sb.AppendLine(mdlCorpus[ModeTenHertzKey]);
            }

            return sb;
        }

        private static string GetCommandAprogMdl(MdlGenerators generators, BaseCommand command, CycleTemplate cycleTemplate)
        {
            // The builder is keyed by the command id. The command's generator writes into it
            // through AprogOperation, and the collected text is returned.
            var builder = new AprogBuilder(command.Id);

            var data = new AprogGenerationParameters<BaseCommand>(command, cycleTemplate.CommandList, builder);
            generators.RunOperation(command, data, new AprogOperation());

            return builder.FetchResultAsString();
        }

        /// <summary>
        /// Rebuilds the untyped BaseCommand parameters as parameters typed for the concrete
        /// command, so the command's generator can use them.
        /// </summary>
        private class AprogOperation : IGeneratorOperation<AprogGenerationParameters<BaseCommand>, bool>
        {
            public bool Run<TCommand>(ICommandMdlGenerator<TCommand> generator, TCommand command,
                AprogGenerationParameters<BaseCommand> data) where TCommand : BaseCommand
            {
                var generatorArguments = new AprogGenerationParameters<TCommand>(command, data.Cycle, data.AprogBuilder);
                generator.GenerateAprog(generatorArguments);
                return true;
            }
        }

        /// <summary>
        /// Returns the command's declared parameter names; its bool argument is not read.
        /// </summary>
        private class ParameterListOperation : IGeneratorOperation<bool, MdlParameterList>
        {
            public MdlParameterList Run<TCommand>(ICommandMdlGenerator<TCommand> generator, TCommand command, bool a) where TCommand : BaseCommand
            {
                return generator.GetParameterList(command);
            }
        }

        /// <summary>
        /// Like AprogOperation, this rewraps the cycle data and hotel for the concrete command type
        /// before asking for parameter values.
        /// </summary>
        private class ParameterValuesOperation :
            IGeneratorOperation<ParameterValueGenerationParameters<BaseCommand>, MdlParametersValues>
        {
            public MdlParametersValues Run<TCommand>(ICommandMdlGenerator<TCommand> generator, TCommand command,
                ParameterValueGenerationParameters<BaseCommand> data) where TCommand : BaseCommand
            {
                var parameterValueArgs = new ParameterValueGenerationParameters<TCommand>(command, data.CycleData, data.Hotel);
                return generator.GetParameterValues(parameterValueArgs);
            }
        }

        internal static List<string> AssayStepBuildCycleAprogCalls(MdlGenerators generators, AssayStep assayStep, bool trayTemperatureFixed, PositioningHotel hotel, int previousAssayStepAnalysisTemperature)
        {
            var cyclesAprogCallMdl = new List<string>();
            var isFirstCycle = true;

            foreach (CycleInstance cycleInstance in assayStep.TotalCycleRunCollection)
            {
                // Temperature changes are handled only on a step's first cycle. If the tray
                // temperature is not fixed, TempTray is issued first. A Wait4Temp callback follows
                // whenever the temperature changes, fixed tray or not.
                if (isFirstCycle && !trayTemperatureFixed &&
                    previousAssayStepAnalysisTemperature != assayStep.AnalysisTemperature)
                {
                    cyclesAprogCallMdl.Add(string.Format(CultureInfo.InvariantCulture, "TempTray {0} -g", assayStep.AnalysisTemperature));
                }

                if (isFirstCycle && previousAssayStepAnalysisTemperature !=
                    assayStep.AnalysisTemperature)
                {
                    cyclesAprogCallMdl.Add(string.Format(CultureInfo.InvariantCulture, "CALLBACK Wait4Temp {0}", assayStep.AnalysisTemperature));
                }

                isFirstCycle = false;

                // Every cycle becomes one APROG call naming its step id, followed by the
                // space-separated argument values.
                cyclesAprogCallMdl.Add("APROG \"" + cycleInstance.AssayStepId + "\" " +
                                       CreateCycleAprogCall(generators, cycleInstance, hotel));
            }
            return cyclesAprogCallMdl;
        }

        private static string BuildCycleAprogCalls(MdlGenerators generators, Method method)
        {
            var methodAprogCalls = new StringBuilder();
            // Starting at -1 means the first step's temperature counts as a change unless it is -1
            // itself. For example, steps at 25, 25 and 37 emit temperature lines before the first
            // and third steps only.
            var previousAssayStepAnalysisTemperature = -1;
            foreach (var assayStep in method.AssaySteps)
            {
                var cycleCalls = AssayStepBuildCycleAprogCalls(generators, assayStep, method.TrayTemperatureFixed,
                    method.Hotel, previousAssayStepAnalysisTemperature);
                foreach (var cycleCall in cycleCalls)
                {
                    methodAprogCalls.AppendLine(cycleCall);
                }
                // The previous temperature is updated after every top-level step, so each
                // comparison is against the step just before.
                previousAssayStepAnalysisTemperature = assayStep.AnalysisTemperature;
            }

            return methodAprogCalls.ToString();
        }

        private static string CreateCycleAprogCall(MdlGenerators generators, CycleInstance cycleInstance,
            PositioningHotel hotel)
        {
            // One argument group is built per command in the cycle's data row, in the order
            // TotalCommandCycleDataList returns them, and the groups are joined by spaces.
            var arguments = cycleInstance.CycleDataRow.TotalCommandCycleDataList().Select(commandCycleData =>
                BuildAprogMdlCodeCall(generators, commandCycleData.Command, commandCycleData, hotel));
            var cycleCall = string.Join(" ", arguments);
            return cycleCall;
        }

        private static string BuildAprogMdlCodeCall(MdlGenerators generators, BaseCommand command, CommandCycleData commandCycleData, PositioningHotel hotel)
        {
            var data = new ParameterValueGenerationParameters<BaseCommand>(command, commandCycleData, hotel);
            // Values are looked up by the command's sorted parameter names, so they match the
            // PARAM order in the aprog header. GetValue throws KeyNotFoundException if a listed
            // name has no value.
            MdlParametersValues parameterValues = generators.RunOperation(command, data, new ParameterValuesOperation());
            MdlParameterList parameterList = generators.RunOperation(command, true, new ParameterListOperation());

            return string.Join(" ", parameterList.AsOrdered().Select(param => GetParameterValueAsString(parameterValues.GetValue(param))));
        }

        private static string GetParameterValueAsString(object obj)
        {
            // Formattable values such as numbers use the invariant culture, so 2.5 is always
            // written as 2.5 and never as 2,5.
            var parameterValue = obj as IFormattable;
            if (parameterValue != null)
            {
                return parameterValue.ToString(null, CultureInfo.InvariantCulture);
            }

            return obj.ToString();
        }

        internal static MethodMdlDefinePositionHandler BuildMethodMdlDefinePositionHandler(Method method, MdlGenerators generators)
        {
            // One handler gathers the tables for the whole method, and the control solution lists
            // are built once and shared by every step.
            var methodPositions = new MethodMdlDefinePositionHandler();

            var controlList = new ControlSamples(method.ControlPositiveSolutionNameList(),
                method.ControlNegativeSolutionNameList(), method.ControlBlankSolutionNameList());

            foreach (var assayStep in method.AssaySteps)
            {
                BuildCycleDefinePositionTables(generators, assayStep, assayStep.CycleRunCollection.ToList(), methodPositions, method.RunningBuffer, controlList);
            }

            return methodPositions;
        }

        private static void BuildCycleDefinePositionTables(MdlGenerators generators, AssayStep assayStep, List<CycleInstance> cycleRunList, MethodMdlDefinePositionHandler usedPositions, string runningBuffer, ControlSamples controls)
        {
            // Commands, including child commands, are taken in Id order and each command is
            // handled across all cycles, so tables are grouped by command rather than by cycle.
            var commands = assayStep.CycleTemplate.FetchCommandsAndChildCommands().OrderBy(x => x.Id);
            foreach (var command in commands)
            {
                foreach (var cycleInstance in cycleRunList)
                {
                    CreateDefinePositionTableForCycle(generators, cycleInstance, command.Id, usedPositions, runningBuffer, controls, assayStep.IsGxPLocked);
                }
            }

            foreach (AssayStep childStep in assayStep.ChildSteps)
            {
                // Each child step gets only those cycles from the parent's total run collection
                // whose AssayStepId matches it. Its own IsGxPLocked flag is then used in the
                // recursive call.
                BuildCycleDefinePositionTables(generators, childStep, assayStep.TotalCycleRunCollection.Where(x => x.AssayStepId == childStep.Id).ToList(), usedPositions, runningBuffer, controls);
            }
        }
        private static void CreateDefinePositionTableForCycle(MdlGenerators generators, CycleInstance cycleInstance, string id, MethodMdlDefinePositionHandler usedPositions, string runningBuffer, ControlSamples controls, bool isGxPLocked)
        {
            // Only the first data entry for the command is used. Cycles with no entry for that
            // command add no table.
            var commandCycleData = cycleInstance.CycleDataRow.TotalCommandCycleDataList().FirstOrDefault(x => x.Command.Id == id);
            if (commandCycleData != null)
            {
                CreateDefinePositionTable(generators, commandCycleData, usedPositions, runningBuffer, controls, isGxPLocked);
            }
        }

        private static void CreateDefinePositionTable(MdlGenerators generators,
            CommandCycleData commandCycleData, MethodMdlDefinePositionHandler usedPositions, 
            string runningBuffer, ControlSamples controls, bool isGxPLocked)
        {
            var data =
                new PositionTableGenerationParameters<BaseCommand>(commandCycleData.Command, commandCycleData,
                    runningBuffer, controls, isGxPLocked);
            generators.RunOperation(commandCycleData.Command, data, new DefinePositionTableOperation(usedPositions));
        }

        /// <summary>
        /// Carries the method-wide handler into every typed generator, so all commands write into
        /// the same MethodMdlDefinePositionHandler.
        /// </summary>
        private class DefinePositionTableOperation : IGeneratorOperation<PositionTableGenerationParameters<BaseCommand>, bool>
        {
            private readonly MethodMdlDefinePositionHandler handler;
            public DefinePositionTableOperation(MethodMdlDefinePositionHandler handler)
            {
                this.handler = handler;
            }

            public bool Run<TCommand>(ICommandMdlGenerator<TCommand> generator, TCommand command,
                PositionTableGenerationParameters<BaseCommand> data) where TCommand : BaseCommand
            {
                var generatorArguments = new PositionTableGenerationParameters<TCommand>(command, data.CycleData, data.UsedBuffer, data.Control, data.IsGxPLocked);
                generator.GenerateDefinePositionsTable(generatorArguments, handler);
                return true;
            }
        }

        private static string DefineTrays(Method method)
        {
            var contentBuilder = new StringBuilder();
            contentBuilder.AppendLine("DEFINE TRAYS");

            // Only trays with at least one booked vial are defined, and each tray is cast to
            // RackTray.
            foreach (var tray in method.Hotel.Trays.Where(t => ((RackTray)t).ContainsAnyBookedVials()))
            {
                contentBuilder.AppendLine(TrayDefinition(method, tray));
            }

            contentBuilder.AppendLine("END");
            return contentBuilder.ToString();
        }

        public static string TrayDefinition(Method method, PositioningTray tray)
        {
            if (tray == null)
            {
                throw new ArgumentNullException(nameof(tray));
            }
            // Each tray line is its number followed by the definitions of its two plates, at
            // indexes 0 and 1.
            return TrayId(method, tray) + " " +
                   PlateDefinition(((RackTray)tray)[0]) + " " +
                   PlateDefinition(((RackTray)tray)[1]);
        }

        private static string TrayId(Method method, PositioningTray tray)
        {
            // The number is the tray's one-based position among all hotel trays, not among the
            // defined ones. If the second of three trays is empty, the lines are numbered 1 and 3.
            return (method.Hotel.Trays.IndexOf(tray) + 1).ToString(CultureInfo.InvariantCulture);
        }

        private static string PlateDefinition(Rack plate)
        {
            // The plate's file name without extension is written first, then its name, quoted,
            // after -i.
            return plate.FileNameWithoutExtension + " -i\"" + plate.Name + "\"";
        }
    }

}
