/*
 * Collects named accessors that each read and write one method-builder setting, so generic
 * parameter code can get or set a value without knowing where it is stored. Every accessor joins a
 * getter lambda and a setter lambda through ParameterSource.Create and is keyed by either inject
 * data or channel data. The Command group works on values held once on the command, shared by all
 * its injects and channels. The Variable group works on values held on one inject row or one
 * channel, and several of its setters spread one write over many position rows. Most accessors are
 * built once and kept in static properties; the custom-variable ones are built anew on each call.
 */
using System.Linq;
using Solrato.Platform20.Common.MethodBuilderModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using AnalyteInjectionType = Solrato.Platform20.Common.MethodBuilderModel.Models.InjectionType;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources
{
    /// <summary>
    /// Container only; the accessors are grouped by where their value lives, not by command type.
    /// </summary>
    public static class ParameterSources
    {
        /// <summary>
        /// Accessors for settings stored once per command, either on FullCommand or on a specific
        /// command type obtained through CommandAs. A source keyed by ChannelParameterData here
        /// still reads the command-level value, so every channel of the command sees the same
        /// solution, concentration, dilution or molecular weight.
        /// </summary>
        public static class Command
        {
            /// <summary>
            /// Reads and writes the injection type of an analyte command directly; IsNotCleanScreen
            /// below gives a bool view of the same field.
            /// </summary>
            public static IParameterSource<InjectParameterData, InjectionType> InjectionType { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.CommandAs<AnalyteCommand>().InjectionType,
                    (data, value) => data.CommandAs<AnalyteCommand>().InjectionType = value);

            /// <summary>
            /// The getter narrows the stored wait time with an explicit int cast, while the setter
            /// writes the int back as given, so any part of the stored value the cast drops is lost
            /// after one read and write.
            /// </summary>
            public static IParameterSource<InjectParameterData, int> WaitTime { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => (int) data.CommandAs<WaitCommand>().WaitTime,
                    (data, value) => data.CommandAs<WaitCommand>().WaitTime = value);

            public static IParameterSource<InjectParameterData, bool> HighViscousity { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.CommandAs<RegenerationCommand>().IsHighViscosity,
                    (data, value) => data.CommandAs<RegenerationCommand>().IsHighViscosity = value);

            /// <summary>
            /// Each read wraps the stored name in a new Solution; the setter turns the Solution
            /// back into its name with an explicit string conversion, so only the name is kept on
            /// the command.
            /// </summary>
            public static IParameterSource<ChannelParameterData, Solution> Solution { get; } =
                ParameterSource<ChannelParameterData>.Create(
                    data => new Solution(data.FullCommand.SolutionName),
                    (data, value) => data.FullCommand.SolutionName = (string) value);

            /// <summary>
            /// The control part is not stored: the getter looks it up in the method's control list
            /// by solution name on every read, and the setter keeps only the solution name, so the
            /// control in the written value is ignored.
            /// </summary>
            public static IParameterSource<ChannelParameterData, SolutionAndControl> SolutionWithControl { get; } =
                ParameterSource<ChannelParameterData>.Create(
                    data => new SolutionAndControl(
                        (Solution) data.FullCommand.SolutionName,
                        data.Method.Controls.ControlTypeFor(data.FullCommand.SolutionName)),
                    (data, value) => data.FullCommand.SolutionName = (string) value.Solution);
            
            /// <summary>
            /// Reads and writes the flanking solution name of an ABA command, wrapped and unwrapped
            /// in the same way as Solution.
            /// </summary>
            public static IParameterSource<ChannelParameterData, Solution> FlankingSolution { get; } =
                ParameterSource<ChannelParameterData>.Create(
                    data => new Solution(data.CommandAs<AbaCommand>().SolutionNameFlanking),
                    (data, value) => data.CommandAs<AbaCommand>().SolutionNameFlanking = (string) value);

            /// <summary>
            /// The elution, deposition and wash solutions here belong to inject-and-elute commands
            /// and follow the same name-to-Solution pattern as Solution.
            /// </summary>
            public static IParameterSource<ChannelParameterData, Solution> ElutionSolution { get; } =
                ParameterSource<ChannelParameterData>.Create(
                    data => new Solution(data.CommandAs<InjectAndEluteCommand>().ElutionSolution),
                    (data, value) => data.CommandAs<InjectAndEluteCommand>().ElutionSolution = (string) value);

            public static IParameterSource<ChannelParameterData, Solution> DepositionSolution { get; } =
                ParameterSource<ChannelParameterData>.Create(
                    data => new Solution(data.CommandAs<InjectAndEluteCommand>().DepositionSolution),
                    (data, value) => data.CommandAs<InjectAndEluteCommand>().DepositionSolution = (string) value);

            public static IParameterSource<ChannelParameterData, Solution> WashSolutionIae { get; } =
                ParameterSource<ChannelParameterData>.Create(
                    data => new Solution(data.CommandAs<InjectAndEluteCommand>().WashSolutionIae),
                    (data, value) => data.CommandAs<InjectAndEluteCommand>().WashSolutionIae = (string) value);

            /// <summary>
            /// StabilizationPeriod, FlowRate, ContactTime and DissociationTime here are single
            /// values on the command; the Variable group has per-row versions of most of them.
            /// </summary>
            public static IParameterSource<InjectParameterData, int> StabilizationPeriod { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.FullCommand.StabilizationPeriod,
                    (data, value) => data.FullCommand.StabilizationPeriod = value);

            public static IParameterSource<InjectParameterData, int> FlowRate { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.FullCommand.FlowRate,
                    (data, value) => data.FullCommand.FlowRate = value);

            public static IParameterSource<InjectParameterData, int> ContactTime { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.FullCommand.ContactTime,
                    (data, value) => data.FullCommand.ContactTime = value);

            /// <summary>
            /// Contact time of the flanking part of an ABA command, separate from the main
            /// ContactTime on FullCommand.
            /// </summary>
            public static IParameterSource<InjectParameterData, int> FlankingContactTime { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.CommandAs<AbaCommand>().FlankingContactTime,
                    (data, value) => data.CommandAs<AbaCommand>().FlankingContactTime = value);

            public static IParameterSource<InjectParameterData, int> DissociationTime { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.FullCommand.DissociationTime,
                    (data, value) => data.FullCommand.DissociationTime = value);

            /// <summary>
            /// Nullable, so a command can hold no concentration; the null passes through both ways
            /// unchanged.
            /// </summary>
            public static IParameterSource<ChannelParameterData, double?> Concentration { get; } =
                ParameterSource<ChannelParameterData>.Create(
                    data => data.FullCommand.Concentration,
                    (data, value) => data.FullCommand.Concentration = value);

            public static IParameterSource<ChannelParameterData, double?> Dilution { get; } =
                ParameterSource<ChannelParameterData>.Create(
                    data => data.FullCommand.Dilution,
                    (data, value) => data.FullCommand.Dilution = value);

            public static IParameterSource<ChannelParameterData, double?> MolecularWeight { get; } =
                ParameterSource<ChannelParameterData>.Create(
                    data => data.FullCommand.MolecularWeight,
                    (data, value) => data.FullCommand.MolecularWeight = value);

            public static IParameterSource<InjectParameterData, int> MixFraction { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.FullCommand.MixFraction,
                    (data, value) => data.FullCommand.MixFraction = value);

            public static IParameterSource<ChannelParameterData, Solution> MixSolution { get; } =
                ParameterSource<ChannelParameterData>.Create(
                    data => new Solution(data.FullCommand.MixSolution),
                    (data, value) => data.FullCommand.MixSolution = (string) value);

            public static IParameterSource<InjectParameterData, bool> IsMix { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.FullCommand.IsMix,
                    (data, value) => data.FullCommand.IsMix = value);

            /// <summary>
            /// DepositionVolume, IncubationTime and Repetitions exist only on inject-and-elute
            /// commands, so these sources need the command to be of that type.
            /// </summary>
            public static IParameterSource<InjectParameterData, int> DepositionVolume { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.CommandAs<InjectAndEluteCommand>().DepositionVolume,
                    (data, value) => data.CommandAs<InjectAndEluteCommand>().DepositionVolume = value);

            public static IParameterSource<InjectParameterData, int> IncubationTime { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.CommandAs<InjectAndEluteCommand>().IncubationTime,
                    (data, value) => data.CommandAs<InjectAndEluteCommand>().IncubationTime = value);

            public static IParameterSource<InjectParameterData, int> Repetitions { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.CommandAs<InjectAndEluteCommand>().Repetitions,
                    (data, value) => data.CommandAs<InjectAndEluteCommand>().Repetitions = value);

            /// <summary>
            /// The Is...Variable flags below mark whether a setting is kept once on the command or
            /// varies per inject or channel, which is what the Variable group then reads and
            /// writes.
            /// </summary>
            public static IParameterSource<InjectParameterData, bool> IsConcentrationVariable { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.FullCommand.IsConcentrationVariable,
                    (data, value) => data.FullCommand.IsConcentrationVariable = value);

            public static IParameterSource<InjectParameterData, bool> IsContactTimeVariable { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.FullCommand.IsContactTimeVariable,
                    (data, value) => data.FullCommand.IsContactTimeVariable = value);

            /// <summary>
            /// Maps to the ABA command's IsFlankingContactTimeVariable flag.
            /// </summary>
            public static IParameterSource<InjectParameterData, bool> IsPreAnalyteContactTimeVariable { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.CommandAs<AbaCommand>().IsFlankingContactTimeVariable,
                    (data, value) => data.CommandAs<AbaCommand>().IsFlankingContactTimeVariable = value);

            public static IParameterSource<InjectParameterData, bool> IsFlowRateVariable { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.FullCommand.IsFlowRateVariable,
                    (data, value) => data.FullCommand.IsFlowRateVariable = value);

            public static IParameterSource<InjectParameterData, bool> IsMolecularWeightVariable { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.FullCommand.IsMolecularWeightVariable,
                    (data, value) => data.FullCommand.IsMolecularWeightVariable = value);

            public static IParameterSource<InjectParameterData, bool> IsSolutionVariable { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.FullCommand.IsSolutionVariable,
                    (data, value) => data.FullCommand.IsSolutionVariable = value);
            
            /// <summary>
            /// Maps to the ABA command's IsSolutionFlankingVariable flag.
            /// </summary>
            public static IParameterSource<InjectParameterData, bool> IsFlankingSolutionVariable { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.CommandAs<AbaCommand>().IsSolutionFlankingVariable,
                    (data, value) => data.CommandAs<AbaCommand>().IsSolutionFlankingVariable = value);

            public static IParameterSource<InjectParameterData, bool> IsElutionSolutionVariable { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.CommandAs<InjectAndEluteCommand>().IsElutionSolutionVariable,
                    (data, value) => data.CommandAs<InjectAndEluteCommand>().IsElutionSolutionVariable = value);

            public static IParameterSource<InjectParameterData, bool> IsDepositionSolutionVariable { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.CommandAs<InjectAndEluteCommand>().IsDepositionSolutionVariable,
                    (data, value) => data.CommandAs<InjectAndEluteCommand>().IsDepositionSolutionVariable = value);

            public static IParameterSource<InjectParameterData, bool> IsWashSolutionIaeVariable { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.CommandAs<InjectAndEluteCommand>().IsWashSolutionIaeVariable,
                    (data, value) => data.CommandAs<InjectAndEluteCommand>().IsWashSolutionIaeVariable = value);

            public static IParameterSource<InjectParameterData, bool> IsDepositionVolumeVariable { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.CommandAs<InjectAndEluteCommand>().IsDepositionVolumeVariable,
                    (data, value) => data.CommandAs<InjectAndEluteCommand>().IsDepositionVolumeVariable = value);

            public static IParameterSource<InjectParameterData, bool> IsIncubationTimeVariable { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.CommandAs<InjectAndEluteCommand>().IsIncubationTimeVariable,
                    (data, value) => data.CommandAs<InjectAndEluteCommand>().IsIncubationTimeVariable = value);

            public static IParameterSource<InjectParameterData, bool> IsRepetitionsVariable { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.CommandAs<InjectAndEluteCommand>().IsRepetitionsVariable,
                    (data, value) => data.CommandAs<InjectAndEluteCommand>().IsRepetitionsVariable = value);

            /// <summary>
            /// Maps to the command's IsDilutionVariable flag.
            /// </summary>
            public static IParameterSource<InjectParameterData, bool> IsDilutionFactorVariable { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.FullCommand.IsDilutionVariable,
                    (data, value) => data.FullCommand.IsDilutionVariable = value);

            public static IParameterSource<InjectParameterData, bool> IsDissociationTimeVariable { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.FullCommand.IsDissociationTimeVariable,
                    (data, value) => data.FullCommand.IsDissociationTimeVariable = value);

            public static IParameterSource<InjectParameterData, bool> PreWash { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.FullCommand.PreWash,
                    (data, value) => data.FullCommand.PreWash = value);

            public static IParameterSource<InjectParameterData, bool> IsMixSolutionVariable { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.FullCommand.IsMixSolutionVariable,
                    (data, value) => data.FullCommand.IsMixSolutionVariable = value);

            public static IParameterSource<InjectParameterData, bool> IsMixFractionVariable { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.FullCommand.IsMixFractionVariable,
                    (data, value) => data.FullCommand.IsMixFractionVariable = value);
            
            /// <summary>
            /// Maps to the command's IsStabilizationPeriod flag.
            /// </summary>
            public static IParameterSource<InjectParameterData, bool> UseStabilizationPeriod { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.FullCommand.IsStabilizationPeriod,
                    (data, value) => data.FullCommand.IsStabilizationPeriod = value);

            public static IParameterSource<InjectParameterData, bool> UsePredipMixSolutionPosition { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.FullCommand.UsePredipMixSolutionPosition,
                    (data, value) => data.FullCommand.UsePredipMixSolutionPosition = value);

            public static IParameterSource<InjectParameterData, bool> UsePredipPosition { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.FullCommand.UsePredipPosition,
                    (data, value) => data.FullCommand.UsePredipPosition = value);

            public static IParameterSource<InjectParameterData, bool> UseSurfaceWash { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.CommandAs<LigandTestInjectSurfaceWashCommand>().UseSurfaceWash,
                    (data, value) => data.CommandAs<LigandTestInjectSurfaceWashCommand>().UseSurfaceWash = value);

            public static IParameterSource<InjectParameterData, bool> UseRunningBuffer { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.FullCommand.UseRunningBuffer,
                    (data, value) => data.FullCommand.UseRunningBuffer = value);
            
            /// <summary>
            /// A derived flag rather than a stored field: it reads true for any injection type
            /// other than CleanScreen. Writing true always sets HighPerformance and writing false
            /// sets CleanScreen, so a command holding some third type reads true, and writing that
            /// true back replaces the type with HighPerformance.
            /// </summary>
            public static IParameterSource<InjectParameterData, bool> IsNotCleanScreen { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.CommandAs<AnalyteCommand>().InjectionType != AnalyteInjectionType.CleanScreen,
                    (data, value) => data.CommandAs<AnalyteCommand>().InjectionType = value 
                            ? AnalyteInjectionType.HighPerformance
                            : AnalyteInjectionType.CleanScreen);
            
            public static IParameterSource<InjectParameterData, bool> IsFlowRateEnabled { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.CommandAs<WaitCommand>().IsFlowRateEnabled,
                    (data, value) => data.CommandAs<WaitCommand>().IsFlowRateEnabled = value);

            /// <summary>
            /// Kept only on classic solvent-correction commands.
            /// </summary>
            public static IParameterSource<InjectParameterData, int> NumberOfSolutionsPerCycle { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.CommandAs<SolventCorrectionClassicCommand>().NumberOfSolutionsPerCycle,
                    (data, value) =>
                        data.CommandAs<SolventCorrectionClassicCommand>().NumberOfSolutionsPerCycle = value);

            /// <summary>
            /// Kept only on single-cycle kinetics commands.
            /// </summary>
            public static IParameterSource<InjectParameterData, int> ConcentrationsPerCycle { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.CommandAs<SingleCycleKineticsCommand>().ConcentrationsPerCycle,
                    (data, value) => data.CommandAs<SingleCycleKineticsCommand>().ConcentrationsPerCycle = value);

            /// <summary>
            /// Maps to the poly command's NumberOfInjectionParts.
            /// </summary>
            public static IParameterSource<InjectParameterData, int> NumberOfInjections { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.CommandAs<PolyCommand>().NumberOfInjectionParts,
                    (data, value) => data.CommandAs<PolyCommand>().NumberOfInjectionParts = value);

            public static IParameterSource<InjectParameterData, string> Comment { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.FullCommand.Comment,
                    (data, value) => data.FullCommand.Comment = value);

            public static IParameterSource<InjectParameterData, string> CommandName { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.FullCommand.Name,
                    (data, value) => data.FullCommand.Name = value);

            /// <summary>
            /// Read-only: the getter turns the command type into its display text through
            /// BaseCommand.TypeToString, and the setter discards any value written.
            /// </summary>
            public static IParameterSource<InjectParameterData, string> CommandTypeName { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => BaseCommand.TypeToString(data.FullCommand.CommandType),
                    (data, value) => { });

            /// <summary>
            /// One instance built from Bottle.None, created once and handed out on every read of
            /// Position below.
            /// </summary>
            static private InjectPosition NullInjectPosition { get; } = new InjectPosition(Bottle.None);

            /// <summary>
            /// Command-level position that carries no bottle: every read returns the same
            /// NullInjectPosition instance whatever the data, and writes are discarded. The real
            /// per-channel position is Variable.Position.
            /// </summary>
            public static IParameterSource<ChannelParameterData, InjectPosition> Position { get; } =
                ParameterSource<ChannelParameterData>.Create(
                    data => NullInjectPosition, (data, value) => { });

            /// <summary>
            /// Maps to the immobilization inject command's BaselineReportPoint.
            /// </summary>
            public static IParameterSource<InjectParameterData, bool> AddReportPointAfterInjection { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.CommandAs<InjectImmobilizationCommand>().BaselineReportPoint,
                    (data, value) => data.CommandAs<InjectImmobilizationCommand>().BaselineReportPoint = value);

            /// <summary>
            /// Same flag as AddReportPointAfterInjection, but on ligand-test surface-wash commands.
            /// </summary>
            public static IParameterSource<InjectParameterData, bool> AddReportPointAfterInjectionSurfaceWash { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.CommandAs<LigandTestInjectSurfaceWashCommand>().BaselineReportPoint,
                    (data, value) => data.CommandAs<LigandTestInjectSurfaceWashCommand>().BaselineReportPoint = value);

            /// <summary>
            /// Kept only on aim-for-immobilization commands.
            /// </summary>
            public static IParameterSource<InjectParameterData, int> TargetLevel { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.CommandAs<LigandAimForImmobilizationCommand>().TargetLevel,
                    (data, value) => data.CommandAs<LigandAimForImmobilizationCommand>().TargetLevel = value);
        }

        /// <summary>
        /// Accessors for values held on a single inject position row or channel, located through
        /// the key in the parameter data. Several setters write more than the row they read from,
        /// so a read followed by a write can change rows other than the one the value came from.
        /// </summary>
        public static class Variable
        {
            /// <summary>
            /// Finds the custom variable with the given id on the channel the data refers to,
            /// repeating the search on every get and set. When the data carries no channel, it
            /// takes the first child position row that matches the key's row type and inject number
            /// and picks the channel by position.
            /// </summary>
            private static CustomVariable CustomVariableWithId(ChannelParameterData data, int id)
            {
                var key = data.Key;
                var injectId = key.Inject;
                // Key channel numbers start at 1 while the Channels list starts at 0, so key
                // channel 1 maps to index 0 and channel 3 to index 2.
                var channel = data.Channel ??
                              data.Command.GetFirstChildCommandPositionRow(injectId.RowType, injectId.InjectNumber)
                                  .Channels[key.Channel - 1];
                // First throws an InvalidOperationException when the channel has no variable with
                // this id, so the id must exist on every channel this source is used with.
                return channel.CustomVariableValues.First(v => v.Id == id);
            }

            /// <summary>
            /// Built per call, so each id gets its own source. The getter uses an as cast, which
            /// yields null instead of throwing when the stored value is not a double; a stored
            /// string "5" therefore reads as null. The setter stores the nullable double, null
            /// included.
            /// </summary>
            public static IParameterSource<ChannelParameterData, double?> CustomDoubleWithId(int id)
            {
                return ParameterSource<ChannelParameterData>.Create(
                    data => CustomVariableWithId(data, id).Value as double?,
                    (data, value) => CustomVariableWithId(data, id).Value = value);
            }

            /// <summary>
            /// Unlike CustomDoubleWithId, the getter uses a direct cast: a null value reads as
            /// null, but a stored value that is not a string throws InvalidCastException.
            /// </summary>
            public static IParameterSource<ChannelParameterData, string> CustomStringWithId(int id)
            {
                return ParameterSource<ChannelParameterData>.Create(
                    data => (string) CustomVariableWithId(data, id).Value,
                    (data, value) => CustomVariableWithId(data, id).Value = value);
            }
            
            /// <summary>
            /// The getter returns null when the data has no channel, through the null-conditional
            /// access; writes replace the channel's solution position.
            /// </summary>
            public static IParameterSource<ChannelParameterData, InjectPosition> Position { get; } =
                ParameterSource<ChannelParameterData>.Create(
                    data => data.Channel?.SolutionPosition, (data, value) => data.Channel.SolutionPosition = value);

            /// <summary>
            /// Reads from the current inject row but writes to every position row of the same
            /// inject number, whatever its row type, so one edit keeps all rows of that injection
            /// at one flow rate.
            /// </summary>
            public static IParameterSource<InjectParameterData, int> FlowRate { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.Inject.FlowRate,
                    (data, value) =>
                    {
                        foreach (var inject in data.Command.GetAllPositionRowsFromInjection(data.Key.Inject.InjectNumber))
                        {
                            inject.FlowRate = value;
                        }
                    });

            /// <summary>
            /// Unlike FlowRate, this can read without a current inject row and writes only rows
            /// whose row type and inject number both match the key.
            /// </summary>
            public static IParameterSource<InjectParameterData, int> SharedFlowRate { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data =>
                    {
                        // With an inject row in hand its value is used; otherwise the first child
                        // row matching the key's row type and number stands in for the whole
                        // group.
                        if (data.Inject != null)
                            return data.Inject.FlowRate;

                        var injectId = data.Key.Inject;
                        return data.Command.GetFirstChildCommandPositionRow(injectId.RowType, injectId.InjectNumber)
                            .FlowRate;
                    },
                    (data, value) =>
                    {
                        // Every matching child row is updated first, then the current inject row
                        // too if there is one, so the reader on either path sees the new value.
                        var injectId = data.Key.Inject;
                        data.Command.RunForEachChildPositionRowMatching(injectId.RowType, injectId.InjectNumber,
                            inj => inj.FlowRate = value);

                        if (data.Inject != null)
                            data.Inject.FlowRate = value;
                    });

            /// <summary>
            /// Writes to all rows of the inject number, like FlowRate; ContactTimeInjectionRowOnly
            /// and PreAnalyteContactTimeAba below narrow the same write by row type.
            /// </summary>
            public static IParameterSource<InjectParameterData, int> ContactTime { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.Inject.ContactTime,
                    (data, value) =>
                    {
                        foreach (var inject in data.Command.GetAllPositionRowsFromInjection(data.Key.Inject.InjectNumber))
                        {
                            inject.ContactTime = value;
                        }
                    });

            /// <summary>
            /// Reads the current row but writes only rows of type Injection. For inject number 2
            /// holding an Injection row and a flanking row, writing 60 changes the Injection row
            /// only, and reading through a flanking row still shows its old value.
            /// </summary>
            public static IParameterSource<InjectParameterData, int> ContactTimeInjectionRowOnly { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.Inject.ContactTime,
                    (data, value) =>
                    {
                        foreach (var inject in data.Command.GetAllPositionRowsFromInjection(data.Key.Inject.InjectNumber)
                            .Where(x => x.PositionRowType == PositionRowType.Injection))
                        {
                            inject.ContactTime = value;
                        }
                    });

            /// <summary>
            /// The opposite split to ContactTimeInjectionRowOnly: writes reach only
            /// AbaInjectionFlanking rows of the inject number, leaving its Injection rows
            /// untouched.
            /// </summary>
            public static IParameterSource<InjectParameterData, int> PreAnalyteContactTimeAba { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.Inject.ContactTime,
                    (data, value) =>
                    {
                        foreach (var inject in data.Command.GetAllPositionRowsFromInjection(data.Key.Inject.InjectNumber)
                            .Where(x => x.PositionRowType == PositionRowType.AbaInjectionFlanking))
                        {
                            inject.ContactTime = value;
                        }
                    });

            /// <summary>
            /// Reads and writes only the current inject row, with no spreading to other rows;
            /// SharedDissociationTime is the variant that does.
            /// </summary>
            public static IParameterSource<InjectParameterData, int> DissociationTime { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.Inject.DissociationTime,
                    (data, value) => data.Inject.DissociationTime = value);

            /// <summary>
            /// Same read fallback and write order as SharedFlowRate, applied to dissociation time.
            /// </summary>
            public static IParameterSource<InjectParameterData, int> SharedDissociationTime { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data =>
                    {
                        if (data.Inject != null)
                            return data.Inject.DissociationTime;

                        var injectId = data.Key.Inject;
                        return data.Command.GetFirstChildCommandPositionRow(injectId.RowType, injectId.InjectNumber)
                            .DissociationTime;
                    },
                    (data, value) =>
                    {
                        var injectId = data.Key.Inject;
                        data.Command.RunForEachChildPositionRowMatching(injectId.RowType, injectId.InjectNumber,
                            inj => inj.DissociationTime = value);

                        if (data.Inject != null)
                            data.Inject.DissociationTime = value;
                    });

            /// <summary>
            /// Concentration, Dilution and MolecularWeight are read from and written to the channel
            /// in the data, one value per channel.
            /// </summary>
            public static IParameterSource<ChannelParameterData, double?> Concentration { get; } =
                ParameterSource<ChannelParameterData>.Create(
                    data => data.Channel.Concentration,
                    (data, value) => data.Channel.Concentration = value);

            public static IParameterSource<ChannelParameterData, double?> Dilution { get; } =
                ParameterSource<ChannelParameterData>.Create(
                    data => data.Channel.Dilution,
                    (data, value) => data.Channel.Dilution = value);

            public static IParameterSource<ChannelParameterData, double?> MolecularWeight { get; } =
                ParameterSource<ChannelParameterData>.Create(
                    data => data.Channel.MolecularWeight,
                    (data, value) => data.Channel.MolecularWeight = value);

            /// <summary>
            /// A channel that is not in use reads as the method's running buffer. The setter writes
            /// the name whether or not the channel is used, so a name written to an unused channel
            /// does not show on read until the channel is used.
            /// </summary>
            public static IParameterSource<ChannelParameterData, Solution> Solution { get; } =
                ParameterSource<ChannelParameterData>.Create(
                    data => new Solution(data.Channel.IsChannelUsed ? data.Channel.SolutionName : data.Method.RunningBuffer),
                    (data, value) => data.Channel.SolutionName = (string) value);

            public static IParameterSource<ChannelParameterData, SolutionAndControl> SolutionWithControl { get; } =
                ParameterSource<ChannelParameterData>.Create(
                    data =>
                    {
                        // Resolved the same way as Solution above, so an unused channel yields the
                        // running buffer.
                        var solution = new Solution(data.Channel.IsChannelUsed ? data.Channel.SolutionName : data.Method.RunningBuffer);
                        // The control is looked up for the resolved solution, so an unused channel
                        // gets the control type of the running buffer.
                        var control = data.Method.Controls.ControlTypeFor((string) solution);

                        // As in the Command group, only the solution part of a written value is
                        // stored; the control is always derived here.
                        return new SolutionAndControl(solution, control);
                    },
                    (data, value) => data.Channel.SolutionName = (string) value.Solution);

            /// <summary>
            /// Despite its group, this reads and writes the command-level stabilization period, so
            /// every inject of the command shares one value, exactly as with
            /// Command.StabilizationPeriod.
            /// </summary>
            public static IParameterSource<InjectParameterData, int> StabilizationPeriod { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.FullCommand.StabilizationPeriod,
                    (data, value) => data.FullCommand.StabilizationPeriod = value);

            /// <summary>
            /// Writes to every position row of the inject number, like FlowRate and ContactTime.
            /// </summary>
            public static IParameterSource<InjectParameterData, int> MixFraction { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.Inject.MixFraction,
                    (data, value) =>
                    {
                        foreach (var inject in data.Command.GetAllPositionRowsFromInjection(data.Key.Inject.InjectNumber))
                        {
                            inject.MixFraction = value;
                        }
                    });

            /// <summary>
            /// DepositionVolume and IncubationTime read and write only the current inject row, with
            /// no spreading to other rows.
            /// </summary>
            public static IParameterSource<InjectParameterData, int> DepositionVolume { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.Inject.DepositionVolume,
                    (data, value) => data.Inject.DepositionVolume = value);

            public static IParameterSource<InjectParameterData, int> IncubationTime { get; } =
                ParameterSource<InjectParameterData>.Create(
                    data => data.Inject.IncubationTime,
                    (data, value) => data.Inject.IncubationTime = value);
        }
    }
}
