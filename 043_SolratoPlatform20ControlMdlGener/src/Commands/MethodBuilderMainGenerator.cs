/*
 * Turns a method model into MDL text. The main generator writes the run header and the lines at
 * the start and end of each cycle. The parameter-value helpers map MDL parameter names, which may
 * contain an "$id" placeholder, to functions that compute values for one command. Each of the two
 * instrument generators builds volume calculators from the instrument configuration, wraps them in
 * per-command generators, collects those in a ComposedMdlGenerator, and hands that, the main
 * generator and the mode settings to an MdlGenerator. Their GenerateMdl then passes every call
 * straight to that MdlGenerator.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Text;

using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;

namespace Solrato.Platform20.Control.MdlGeneration.Commands
{
    /// <summary>
    /// Supplies the text that surrounds the per-command MDL: one header for the whole run and the
    /// lines for each cycle. Every method here builds and returns a new string and keeps no state
    /// between calls.
    /// </summary>
    public class MethodBuilderMdlMainGenerator : IMdlMainGenerator
    {
        /// <summary>
        /// Always returns an empty string, so this implementation adds nothing at the end of a
        /// cycle.
        /// </summary>
        public string CyclePostamble(CycleGenerationParameters parameters)
        {
            return "";
        }

        /// <summary>
        /// Builds the CYCLEDATA and CURVEDATA lines for the start of one cycle from the step and
        /// method in the parameters. Each line ends with StringBuilder's newline.
        /// </summary>
        public string CyclePreamble(CycleGenerationParameters parameters)
        {
            var sb = new StringBuilder();
            var step = parameters.AssayStep;

            // The lock line needs both conditions. A GxP-locked step in non-published mode gets no
            // lock line, and so does an unlocked step in published mode.
            if (step.IsGxPLocked && parameters.IsPublishedMode)
            {
                sb.AppendLine("CYCLEDATA IsLocked True");
            }

            sb.AppendLine($"CYCLEDATA StepName \"{step.Name}\"");

            // Enum.GetName writes the member name of the step type rather than its number. For a
            // value that is not a defined member it returns null, and the interpolation then
            // leaves the quotes empty.
            sb.AppendLine($"CYCLEDATA StepPurpose \"{Enum.GetName(typeof(AssayStepType), step.AssayStepType)}\"");

            // A deferred LINQ query. It is evaluated once by Any and again by Select below, so it
            // reads ChannelSelections twice.
            IEnumerable<ChannelSelection> unusedChannels =
                parameters.Method.ChannelSelections.Where(c => !c.IsChannelUsed);

            // When every channel is used, no CURVEDATA line is written. Otherwise one line lists
            // every unused channel, for example channels 2 and 4 give "CURVEDATA IsUsed False
            // -c2,4".
            if (unusedChannels.Any())
            {
                sb.AppendLine(
                    $"CURVEDATA IsUsed False -c{string.Join(",", unusedChannels.Select(c => c.ChannelNumber))}");
            }

            return sb.ToString();
        }

        /// <summary>
        /// Writes the buffer-selection block: a marker line, the method's running buffer in quotes,
        /// and a fixed FLOW line. It ends with a blank line that separates the header from whatever
        /// is appended after it.
        /// </summary>
        public string MainHeader(Method method, bool isPublishedMode)
        {
            var sb = new StringBuilder();
            sb.AppendLine("!BufferSelection");
            sb.AppendLine($"RUNDATA RunningBuffer \"{method.RunningBuffer}\"");
            sb.AppendLine("FLOW 30");
            sb.AppendLine();

            return sb.ToString();
        }
    }

    /// <summary>
    /// Holds everything one value generator needs for one command in one cycle. All four values are
    /// fixed at construction and cannot be changed.
    /// </summary>
    public class ParameterValueGenerationParameters<TCommand> where TCommand : BaseCommand
    {
        public ParameterValueGenerationParameters(TCommand command,
            CommandCycleData commandInstance,
            Platform20.Common.Positioning.Hotel hotel,
            int cycleNumber)
        {
            Command = command;
            CycleData = commandInstance;
            Hotel = hotel;
            CycleNumber = cycleNumber;
        }

        public TCommand Command { get; }
        public CommandCycleData CycleData { get; }
        public Platform20.Common.Positioning.Hotel Hotel { get; }
        public int CycleNumber { get; }

        /// <summary>
        /// Gives the same data typed for another command type, so it can be handed to generators
        /// written for that type. Casting through BaseCommand lets the compiler accept a conversion
        /// between two unrelated type parameters. At run time it throws InvalidCastException if
        /// Command is not a T. CycleData, Hotel and CycleNumber are passed on unchanged.
        /// </summary>
        public ParameterValueGenerationParameters<T> RepackageWithCommandType<T>() where T : BaseCommand
        {
            return new ParameterValueGenerationParameters<T>((T)(BaseCommand)Command, CycleData, Hotel, CycleNumber);
        }
    }

    public class ParameterValueGenerators<TCommand> where TCommand : BaseCommand
    {
        /// <summary>
        /// Maps a parameter name, which may still contain the "$id" placeholder, to the function
        /// that computes its value.
        /// </summary>
        private readonly Dictionary<string, ParameterValueGenerator<TCommand>> _commands =
            new Dictionary<string, ParameterValueGenerator<TCommand>>();

        public void AddExpression(string parameter, ParameterValueGenerator<TCommand> expression)
        {
            // Uses the indexer, so registering the same name a second time replaces the earlier
            // function instead of throwing.
            _commands[parameter] = expression;
        }

        /// <summary>
        /// Returns a new set in which every "$id" in each key is replaced by the command's Id. For
        /// example "Flow_$id" with Id "c3" becomes "Flow_c3". The receiver keeps its template keys,
        /// so it can be reused for other commands. If two templates become the same key after
        /// replacement, one function replaces the other.
        /// </summary>
        public ParameterValueGenerators<TCommand> BuildForCommand(BaseCommand command)
        {
            var result = new ParameterValueGenerators<TCommand>();

            foreach (var item in _commands)
            {
                result.AddExpression(item.Key.Replace("$id", command.Id), item.Value);
            }

            return result;
        }

        /// <summary>
        /// Resolves the templates for this command, then calls the matching function for each
        /// requested parameter, in the order the list gives. The values are collected under the
        /// command's Id.
        /// </summary>
        public MdlParametersValues GetValuesForParameterList(ParameterValueGenerationParameters<TCommand> args,
            MdlParameterList parameters)
        {
            // Builds the resolved map on every call rather than caching it, so each command's Id
            // is substituted afresh.
            var d = BuildForCommand(args.Command);

            var result = new MdlParametersValues(args.Command.Id);

            foreach (var p in parameters.AsOrdered())
            {
                // Looks up the already-resolved name. A requested parameter with no registered
                // template throws KeyNotFoundException, and values added before it are lost.
                var func = d._commands[p];
                // Each function runs once per requested parameter with the same args, and the
                // result is added under the resolved name.
                result.Add(p, func(args));
            }

            return result;
        }
    }

    /// <summary>
    /// The MDL generator for the Series1 instrument. The set of command generators it registers
    /// sets which command types it can turn into MDL.
    /// </summary>
    public class Series1MdlGenerator : IMdlGenerator
    {
        private MdlGenerator _generator;

        /// <summary>
        /// Builds one generator per command type. Each calculator gets its own command
        /// configuration plus the shared SPositionConfiguration. The composite must be complete
        /// before it is passed to MdlGenerator at the end.
        /// </summary>
        [SuppressMessage("Maintainability", "CA1506:Avoid excessive class coupling")]
        public Series1MdlGenerator(IMdlMainGenerator mainGenerator,
            Platform20.Common.MethodBuilder.Configuration.IInstrumentCommandConfiguration configuration,
            IReadOnlyDictionary<string, string> modeSettings)
        {
            var commandMdlGenerators = new ComposedMdlGenerator();
            // The same generic generator is registered twice, for AnalyteCommand and
            // GeneralCommand. The two differ only in the label string, and both use
            // SampleCommandConfiguration.
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.AnalyteCommandMdlGenerator<AnalyteCommand>(
                    new VolumeCalculations.Calculators.AnalyteVolumeCalculator<AnalyteCommand>(
                        configuration.SampleCommandConfiguration, configuration.SPositionConfiguration), "Analyte"));
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.AnalyteCommandMdlGenerator<GeneralCommand>(
                    new VolumeCalculations.Calculators.AnalyteVolumeCalculator<GeneralCommand>(
                        configuration.SampleCommandConfiguration, configuration.SPositionConfiguration), "General"));
            // Series1 registers the one-needle variant of the Aba generator, where Series8
            // registers AbaCommandMdlGenerator with AbaCommandConfiguration.
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.AbaOneNeedleCommandMdlGenerator(
                    new VolumeCalculations.Calculators.AbaOneNeedleVolumeCalculator(
                        configuration.AbaOneNeedleCommandConfiguration, configuration.SPositionConfiguration)));
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.CarryOverCommandMdlGenerator(
                    new VolumeCalculations.Calculators.CarryOverVolumeCalculator(
                        configuration.CarryOverCommandConfiguration, configuration.SPositionConfiguration)));
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.CaptureCommandMdlGenerator(
                    new VolumeCalculations.Calculators.CaptureVolumeCalculator(
                        configuration.CaptureCommandConfiguration, configuration.SPositionConfiguration)));
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.DualCommandMdlGenerator(
                    new VolumeCalculations.Calculators.DualVolumeCalculator(configuration.DualCommandConfiguration,
                        configuration.SPositionConfiguration)));
            // The part generator uses the same DualCommandConfiguration as the Dual generator
            // above, with its own calculator type.
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.DualPartCommandMdlGenerator(
                    new VolumeCalculations.Calculators.DualPartVolumeCalculator(
                        configuration.DualCommandConfiguration, configuration.SPositionConfiguration)));
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.EnhancementCommandMdlGenerator(
                    new VolumeCalculations.Calculators.EnhancementVolumeCalculator(
                        configuration.EnhancementCommandConfiguration, configuration.SPositionConfiguration)));
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.RegenerationCommandMdlGenerator(
                    new VolumeCalculations.Calculators.RegenerationVolumeCalculator(
                        configuration.RegenerationCommandConfiguration, configuration.SPositionConfiguration)));
            // This generator, and the SolventCorrection, Wait and WashImmobilization generators,
            // are built without a volume calculator or any configuration.
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.SingleCycleKineticsCommandMdlGenerator());

            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.SolventCorrectionCommandMdlGenerator());
            commandMdlGenerators.Add(new Control.MdlGeneration.Commands.Generators.WaitCommandMdlGenerator());
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.WashCommandMdlGenerator(
                    new VolumeCalculations.Calculators.WashVolumeCalculator(configuration.WashCommandConfiguration,
                        configuration.SPositionConfiguration)));
            // Both this calculator and the LigandTestInjectSurfaceWash calculator below read
            // ImmobilizationCommandConfiguration.
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.InjectImmobilizationCommandMdlGenerator(
                    new VolumeCalculations.Calculators.InjectImmobilizationVolumeCalculator(
                        configuration.ImmobilizationCommandConfiguration, configuration.SPositionConfiguration)));
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.WashImmobilizationCommandMdlGenerator());
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.LigandAimForImmobilizationCommandMdlGenerator(
                    new VolumeCalculations.Calculators.LigandAimForImmobilizationCommandConfiguration(
                        configuration.ImmobilizationLigandAimForCommandConfiguration,
                        configuration.SPositionConfiguration)));
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.LigandTestInjectionCommandMdlGenerator(
                    new VolumeCalculations.Calculators.LigandTestInjectionImmobilizationVolumeCalculator(
                        configuration.ImmobilizationLigandTestInjectCommandConfiguration,
                        configuration.SPositionConfiguration)));
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.LigandTestInjectSurfaceWashCommandMdlGenerator(
                    new VolumeCalculations.Calculators.LigandTestInjectSurfaceWashCommandVolumeCalculator(
                        configuration.ImmobilizationCommandConfiguration, configuration.SPositionConfiguration)));

            // The Poly calculator gets only SPositionConfiguration, while the PolyPart calculator
            // below also gets PolyCommandConfiguration.
            commandMdlGenerators.Add(new Control.MdlGeneration.Commands.Generators.PolyCommandMdlGenerator(
                new VolumeCalculations.Calculators.PolyVolumeCalculator(configuration.SPositionConfiguration)));
            commandMdlGenerators.Add(new Control.MdlGeneration.Commands.Generators.PolyPartCommandMdlGenerator(
                new VolumeCalculations.Calculators.PolyPartVolumeCalculator(
                    configuration.PolyCommandConfiguration, configuration.SPositionConfiguration)));
            // InjectAndElute is registered only here, so only Series1 has a generator for that
            // command type.
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.InjectAndEluteCommandMdlGenerator(
                    new VolumeCalculations.Calculators.InjectAndEluteVolumeCalculator(
                        configuration.InjectAndEluteCommandConfiguration, configuration.SPositionConfiguration)));

            // Kept as the only state. Everything the later GenerateMdl calls need is fixed once
            // here.
            _generator = new MdlGenerator(mainGenerator, commandMdlGenerators, modeSettings);
        }

        /// <summary>
        /// Passes the call unchanged to the MdlGenerator built in the constructor.
        /// </summary>
        public string GenerateMdl(Method method, bool isPublishedMode)
        {
            return _generator.GenerateMdl(method, isPublishedMode);
        }
    }

    /// <summary>
    /// The MDL generator for the Series8 instrument. Its registrations match Series1 except for the
    /// Aba generator and the absence of InjectAndElute.
    /// </summary>
    public class Series8MdlGenerator : IMdlGenerator
    {
        private MdlGenerator _generator;

        /// <summary>
        /// Uses the same construction pattern as Series1: configuration feeds the calculators, the
        /// calculators feed the command generators, and those are collected in a composite passed
        /// to MdlGenerator.
        /// </summary>
        [SuppressMessage("Maintainability", "CA1506:Avoid excessive class coupling")]
        public Series8MdlGenerator(IMdlMainGenerator mainGenerator,
            Platform20.Common.MethodBuilder.Configuration.IInstrumentCommandConfiguration configuration,
            IReadOnlyDictionary<string, string> modeSettings)
        {
            var commandMdlGenerators = new ComposedMdlGenerator();
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.AnalyteCommandMdlGenerator<AnalyteCommand>(
                    new VolumeCalculations.Calculators.AnalyteVolumeCalculator<AnalyteCommand>(
                        configuration.SampleCommandConfiguration, configuration.SPositionConfiguration), "Analyte"));
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.AnalyteCommandMdlGenerator<GeneralCommand>(
                    new VolumeCalculations.Calculators.AnalyteVolumeCalculator<GeneralCommand>(
                        configuration.SampleCommandConfiguration, configuration.SPositionConfiguration), "General"));
            // Uses the standard Aba generator and calculator with AbaCommandConfiguration, where
            // Series1 uses the one-needle variant.
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.AbaCommandMdlGenerator(
                    new VolumeCalculations.Calculators.AbaVolumeCalculator(configuration.AbaCommandConfiguration,
                        configuration.SPositionConfiguration)));
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.CarryOverCommandMdlGenerator(
                    new VolumeCalculations.Calculators.CarryOverVolumeCalculator(
                        configuration.CarryOverCommandConfiguration, configuration.SPositionConfiguration)));
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.CaptureCommandMdlGenerator(
                    new VolumeCalculations.Calculators.CaptureVolumeCalculator(
                        configuration.CaptureCommandConfiguration, configuration.SPositionConfiguration)));
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.DualCommandMdlGenerator(
                    new VolumeCalculations.Calculators.DualVolumeCalculator(configuration.DualCommandConfiguration,
                        configuration.SPositionConfiguration)));
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.DualPartCommandMdlGenerator(
                    new VolumeCalculations.Calculators.DualPartVolumeCalculator(
                        configuration.DualCommandConfiguration, configuration.SPositionConfiguration)));
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.EnhancementCommandMdlGenerator(
                    new VolumeCalculations.Calculators.EnhancementVolumeCalculator(
                        configuration.EnhancementCommandConfiguration, configuration.SPositionConfiguration)));
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.RegenerationCommandMdlGenerator(
                    new VolumeCalculations.Calculators.RegenerationVolumeCalculator(
                        configuration.RegenerationCommandConfiguration, configuration.SPositionConfiguration)));
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.SingleCycleKineticsCommandMdlGenerator());

            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.SolventCorrectionCommandMdlGenerator());
            commandMdlGenerators.Add(new Control.MdlGeneration.Commands.Generators.WaitCommandMdlGenerator());
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.WashCommandMdlGenerator(
                    new VolumeCalculations.Calculators.WashVolumeCalculator(configuration.WashCommandConfiguration,
                        configuration.SPositionConfiguration)));
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.InjectImmobilizationCommandMdlGenerator(
                    new VolumeCalculations.Calculators.InjectImmobilizationVolumeCalculator(
                        configuration.ImmobilizationCommandConfiguration, configuration.SPositionConfiguration)));
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.WashImmobilizationCommandMdlGenerator());
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.LigandAimForImmobilizationCommandMdlGenerator(
                    new VolumeCalculations.Calculators.LigandAimForImmobilizationCommandConfiguration(
                        configuration.ImmobilizationLigandAimForCommandConfiguration,
                        configuration.SPositionConfiguration)));
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.LigandTestInjectionCommandMdlGenerator(
                    new VolumeCalculations.Calculators.LigandTestInjectionImmobilizationVolumeCalculator(
                        configuration.ImmobilizationLigandTestInjectCommandConfiguration,
                        configuration.SPositionConfiguration)));
            commandMdlGenerators.Add(
                new Control.MdlGeneration.Commands.Generators.LigandTestInjectSurfaceWashCommandMdlGenerator(
                    new VolumeCalculations.Calculators.LigandTestInjectSurfaceWashCommandVolumeCalculator(
                        configuration.ImmobilizationCommandConfiguration, configuration.SPositionConfiguration)));

            commandMdlGenerators.Add(new Control.MdlGeneration.Commands.Generators.PolyCommandMdlGenerator(
                new VolumeCalculations.Calculators.PolyVolumeCalculator(configuration.SPositionConfiguration)));
            commandMdlGenerators.Add(new Control.MdlGeneration.Commands.Generators.PolyPartCommandMdlGenerator(
                new VolumeCalculations.Calculators.PolyPartVolumeCalculator(
                    configuration.PolyCommandConfiguration, configuration.SPositionConfiguration)));

            // No InjectAndElute generator has been registered before this point, so this composite
            // has no generator for that command type.
            _generator = new MdlGenerator(mainGenerator, commandMdlGenerators, modeSettings);
        }

        /// <summary>
        /// Passes the call unchanged to the MdlGenerator built in the constructor.
        /// </summary>
        public string GenerateMdl(Method method, bool isPublishedMode)
        {
            return _generator.GenerateMdl(method, isPublishedMode);
        }
    }
}
