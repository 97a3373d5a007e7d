/*
 * Defines the catalogue of variable parameter sources used for command parameters. Each source is
 * built from one or two predicates over the parameter data, a command-side source from Command and
 * a variable-side source from Variable. Most entries are static get-only properties, created once
 * during type initialization and shared by every caller. A few factory methods build a new
 * instance per call, or index into pregenerated lists that give each injection part of a poly
 * command its own condition. Those lists read other properties, so the order of the static
 * initializers matters.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.Positioning.Positions;
using System;
using System.Collections.Generic;
using System.Linq;
using static Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources.ParameterSources;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources;

/// <summary>
/// Holds no state besides the static sources, which are fixed once the type initializer has run.
/// </summary>
public static class VariableSources
{
    /// <summary>
    /// Builds PregeneratedListLength variants of data through WithOtherUsedWhen, where variant i
    /// evaluates generator with its own index i. For example, take generator (ct, index) =&gt;
    /// parts &gt; index and a command with 3 parts: variants 0 to 2 report true and variants 3 to 9
    /// report false. ToList materializes the list, so each variant is created once at
    /// initialization and not on every enumeration.
    /// </summary>
    private static IReadOnlyList<VariableParameterSource<TData, T>> PregenerateWithDifferingUsedWhen<TData, T>(
            VariableParameterSource<TData, T> data,
            Func<TData, int, bool> generator) =>
        Enumerable.Range(0, PregeneratedListLength)
            .Select(i => data.WithOtherUsedWhen(a => generator(a, i)))
            .ToList();
    /// <summary>
    /// Caps the injection index accepted by the Poly accessors. Indexes 0 to 9 resolve, while 10 or
    /// a negative index makes the list indexer throw ArgumentOutOfRangeException. As a const, it is
    /// usable by the list initializers wherever it sits in the class.
    /// </summary>
    private const int PregeneratedListLength = 10;

    /// <summary>
    /// Returns a new source on each call. The first predicate is always true, the command slot
    /// takes NullParameterSource instead of a Command entry, and the variable slot is selected by
    /// id.
    /// </summary>
    public static VariableParameterSource<ChannelParameterData, double?> CustomDouble(int id) =>
        new(_ => true, NullParameterSource<ChannelParameterData, double?>.Instance, Variable.CustomDoubleWithId(id));

    /// <summary>
    /// Same shape as CustomDouble, for string values selected by id.
    /// </summary>
    public static VariableParameterSource<ChannelParameterData, string> CustomString(int id) =>
        new(_ => true, NullParameterSource<ChannelParameterData, string>.Instance, Variable.CustomStringWithId(id));


    /// <summary>
    /// Unlike most entries, the first predicate is supplied by the caller, so each call yields a
    /// new source whose applicability the caller decides.
    /// </summary>
    public static VariableParameterSource<ChannelParameterData, InjectPosition> Position(Func<ChannelParameterData, bool> showWhen) =>
        new(showWhen, Command.Position, Variable.Position);

    /// <summary>
    /// Picks the pregenerated contact-time variant for injectIndex. Its condition holds only while
    /// the parent PolyCommand has more than injectIndex injection parts. injectIndex must be in
    /// 0..9.
    /// </summary>
    public static VariableParameterSource<InjectParameterData, int> PolyContactTime(int injectIndex) =>
        PolyContactTimesList[injectIndex];

    /// <summary>
    /// Same indexing scheme as PolyContactTime, over the concentration variants.
    /// </summary>
    public static VariableParameterSource<ChannelParameterData, double?> PolyConcentration(int injectionIndex) =>
        PolyConcentrationsList[injectionIndex];

    /// <summary>
    /// Same indexing scheme, over the molecular-weight variants.
    /// </summary>
    public static VariableParameterSource<ChannelParameterData, double?> PolyMolecularWeight(int injectionIndex) =>
        PolyMolecularWeightsList[injectionIndex];

    /// <summary>
    /// Same indexing scheme, over the solution-with-control variants.
    /// </summary>
    public static VariableParameterSource<ChannelParameterData, SolutionAndControl> PolySolutionWithControl(int injectionIndex) =>
        PolySolutionWithControlsList[injectionIndex];

    /// <summary>
    /// The first predicate requires the command to mark flow rate as variable. The second is true
    /// for any command that is not a WaitCommand, and true for a WaitCommand only when
    /// IsFlowRateEnabled. Because the second uses r?., a null data object yields null, which is not
    /// a WaitCommand, so it returns true.
    /// </summary>
    public static VariableParameterSource<InjectParameterData, int> FlowRate { get; } = new(
        r => r.FullCommand.IsFlowRateVariable,
        r => r?.FullCommand is not WaitCommand w || w.IsFlowRateEnabled,
        Command.FlowRate, Variable.FlowRate);

    /// <summary>
    /// Identical conditions to FlowRate; only the variable slot differs, using
    /// Variable.SharedFlowRate.
    /// </summary>
    public static VariableParameterSource<InjectParameterData, int> SharedFlowRate { get; } = new(
        r => r.FullCommand.IsFlowRateVariable,
        r => r?.FullCommand is not WaitCommand w || w.IsFlowRateEnabled,
        Command.FlowRate, Variable.SharedFlowRate);

    /// <summary>
    /// Three-argument form with a single predicate tied to IsContactTimeVariable. It is also the
    /// base from which PolyContactTimesList derives its per-index variants.
    /// </summary>
    public static VariableParameterSource<InjectParameterData, int> ContactTime { get; } = new(
        r => r.FullCommand.IsContactTimeVariable,
        Command.ContactTime, Variable.ContactTime);

    /// <summary>
    /// Must stay below ContactTime: static property initializers run in textual order, so moving
    /// this above it would hand PregenerateWithDifferingUsedWhen a ContactTime that is not yet
    /// assigned. Variant i's condition is NumberOfInjectionParts &gt; i on the parent PolyCommand.
    /// </summary>
    private static IReadOnlyList<VariableParameterSource<InjectParameterData, int>> PolyContactTimesList { get; } =
        PregenerateWithDifferingUsedWhen(ContactTime,
            (ct, index) => ct.ParentCommandAs<PolyCommand>().NumberOfInjectionParts > index);


    /// <summary>
    /// Both predicates require UseSurfaceWash on the LigandTestInjectSurfaceWashCommand, so both
    /// are false when surface wash is off. When it is on, the first also needs IsSolutionVariable
    /// while the second does not.
    /// </summary>
    public static VariableParameterSource<ChannelParameterData, Solution> ImmobilizationWashSolution { get; } = new(
        r => r.CommandAs<LigandTestInjectSurfaceWashCommand>().UseSurfaceWash && r.FullCommand.IsSolutionVariable,
        r => r.CommandAs<LigandTestInjectSurfaceWashCommand>().UseSurfaceWash,
        Command.Solution, Variable.Solution);

    /// <summary>
    /// Same surface-wash gating as ImmobilizationWashSolution, applied to contact time.
    /// </summary>
    public static VariableParameterSource<InjectParameterData, int> ImmobilizationWashContactTime { get; } = new(
        r => r.CommandAs<LigandTestInjectSurfaceWashCommand>().UseSurfaceWash && r.FullCommand.IsContactTimeVariable,
        r => r.CommandAs<LigandTestInjectSurfaceWashCommand>().UseSurfaceWash,
        Command.ContactTime, Variable.ContactTime);

    /// <summary>
    /// Same surface-wash gating, applied to flow rate. Unlike FlowRate, it has no WaitCommand
    /// check.
    /// </summary>
    public static VariableParameterSource<InjectParameterData, int> ImmobilizationWashFlowRate { get; } = new(
        r => r.CommandAs<LigandTestInjectSurfaceWashCommand>().UseSurfaceWash && r.FullCommand.IsFlowRateVariable,
        r => r.CommandAs<LigandTestInjectSurfaceWashCommand>().UseSurfaceWash,
        Command.FlowRate, Variable.FlowRate);

    /// <summary>
    /// Reads its condition from the AbaCommand flanking flag instead of FullCommand. Its variable
    /// slot is Variable.PreAnalyteContactTimeAba, not Variable.ContactTime.
    /// </summary>
    public static VariableParameterSource<InjectParameterData, int> PreAnalyteContactTime { get; } = new(
        r => r.CommandAs<AbaCommand>().IsFlankingContactTimeVariable,
        Command.FlankingContactTime, Variable.PreAnalyteContactTimeAba);

    /// <summary>
    /// Same condition and command slot as ContactTime; only the variable slot differs.
    /// </summary>
    public static VariableParameterSource<InjectParameterData, int> ContactTimeInjectionRowOnly { get; } = new(
        r => r.FullCommand.IsContactTimeVariable,
        Command.ContactTime, Variable.ContactTimeInjectionRowOnly);

    /// <summary>
    /// DissociationTime and SharedDissociationTime share condition and command slot and differ only
    /// in the variable slot.
    /// </summary>
    public static VariableParameterSource<InjectParameterData, int> DissociationTime { get; } = new(
        r => r.FullCommand.IsDissociationTimeVariable,
        Command.DissociationTime, Variable.DissociationTime);

    public static VariableParameterSource<InjectParameterData, int> SharedDissociationTime { get; } = new(
        r => r.FullCommand.IsDissociationTimeVariable,
        Command.DissociationTime, Variable.SharedDissociationTime);

    /// <summary>
    /// Base for PolyConcentrationsList, which must therefore be declared after it.
    /// </summary>
    public static VariableParameterSource<ChannelParameterData, double?> Concentration { get; } = new(
        r => r.FullCommand.IsConcentrationVariable,
        Command.Concentration, Variable.Concentration);


    public static VariableParameterSource<ChannelParameterData, double?> Dilution { get; } = new(
        r => r.FullCommand.IsDilutionVariable, Command.Dilution, Variable.Dilution);

    /// <summary>
    /// Base for PolyMolecularWeightsList, which must therefore be declared after it.
    /// </summary>
    public static VariableParameterSource<ChannelParameterData, double?> MolecularWeight { get; } = new(
        r => r.FullCommand.IsMolecularWeightVariable, Command.MolecularWeight, Variable.MolecularWeight);

    /// <summary>
    /// Declared after Concentration so the initializer sees the assigned instance. Variant i
    /// applies while the parent PolyCommand has more than i injection parts.
    /// </summary>
    private static IReadOnlyList<VariableParameterSource<ChannelParameterData, double?>> PolyConcentrationsList { get; } =
        PregenerateWithDifferingUsedWhen(Concentration,
            (ct, index) => ct.ParentCommandAs<PolyCommand>().NumberOfInjectionParts > index);

    /// <summary>
    /// Declared after MolecularWeight for the same initializer-order reason, with the same
    /// per-index condition.
    /// </summary>
    private static IReadOnlyList<VariableParameterSource<ChannelParameterData, double?>> PolyMolecularWeightsList { get; } =
        PregenerateWithDifferingUsedWhen(MolecularWeight,
            (ct, index) => ct.ParentCommandAs<PolyCommand>().NumberOfInjectionParts > index);


    /// <summary>
    /// Both predicates require IsMix, so a non-mix command gets false from each. The first also
    /// requires IsMixFractionVariable.
    /// </summary>
    public static VariableParameterSource<InjectParameterData, int> MixFraction { get; } = new(
        r => r.FullCommand.IsMix && r.FullCommand.IsMixFractionVariable,
        r => r.FullCommand.IsMix,
        Command.MixFraction, Variable.MixFraction);

    /// <summary>
    /// Same mix gating as MixFraction, with IsMixSolutionVariable in the first predicate. The
    /// variable slot is the general Variable.Solution.
    /// </summary>
    public static VariableParameterSource<ChannelParameterData, Solution> MixSolution { get; } = new(
        r => r.FullCommand.IsMix && r.FullCommand.IsMixSolutionVariable,
        r => r.FullCommand.IsMix,
        Command.MixSolution, Variable.Solution);


    /// <summary>
    /// Both predicates are false when the command uses running buffer. Otherwise the first still
    /// needs IsSolutionVariable.
    /// </summary>
    public static VariableParameterSource<ChannelParameterData, Solution> WashSolution { get; } = new(
        r => r.FullCommand.IsSolutionVariable && !r.FullCommand.UseRunningBuffer,
        r => !r.FullCommand.UseRunningBuffer,
        Command.Solution, Variable.Solution);

    /// <summary>
    /// Same condition as WashSolution without the running-buffer check.
    /// </summary>
    public static VariableParameterSource<ChannelParameterData, Solution> Solution { get; } = new(
        r => r.FullCommand.IsSolutionVariable,
        Command.Solution, Variable.Solution);

    /// <summary>
    /// DepositionVolume and IncubationTime take their conditions from InjectAndEluteCommand flags
    /// via CommandAs.
    /// </summary>
    public static VariableParameterSource<InjectParameterData, int> DepositionVolume { get; } = new(
        r => r.CommandAs<InjectAndEluteCommand>().IsDepositionVolumeVariable,
        Command.DepositionVolume, Variable.DepositionVolume);

    public static VariableParameterSource<InjectParameterData, int> IncubationTime { get; } = new(
        r => r.CommandAs<InjectAndEluteCommand>().IsIncubationTimeVariable,
        Command.IncubationTime, Variable.IncubationTime);

    /// <summary>
    /// The first predicate is constant false, and Command.Repetitions fills both the command slot
    /// and the variable slot, so no Variable entry is involved.
    /// </summary>
    public static VariableParameterSource<InjectParameterData, int> Repetitions { get; } = new(
        r => false,
        Command.Repetitions, Command.Repetitions);


    /// <summary>
    /// Base for PolySolutionWithControlsList.
    /// </summary>
    public static VariableParameterSource<ChannelParameterData, SolutionAndControl> SolutionWithControl { get; } = new(
        r => r.FullCommand.IsSolutionVariable,
        Command.SolutionWithControl, Variable.SolutionWithControl);
    /// <summary>
    /// Declared right after SolutionWithControl for the initializer-order reason. Variant i uses
    /// NumberOfInjectionParts &gt; i.
    /// </summary>
    private static IReadOnlyList<VariableParameterSource<ChannelParameterData, SolutionAndControl>> PolySolutionWithControlsList { get; } =
        PregenerateWithDifferingUsedWhen(SolutionWithControl,
            (ct, index) => ct.ParentCommandAs<PolyCommand>().NumberOfInjectionParts > index);

    /// <summary>
    /// Flanking, elution, deposition and IAE wash solutions each take their condition from a flag
    /// on their own command type. All four share Variable.Solution as the variable slot.
    /// </summary>
    public static VariableParameterSource<ChannelParameterData, Solution> FlankingSolution { get; } = new(
        r => r.CommandAs<AbaCommand>().IsSolutionFlankingVariable,
        Command.FlankingSolution, Variable.Solution);

    public static VariableParameterSource<ChannelParameterData, Solution> ElutionSolution { get; } = new(
        r => r.CommandAs<InjectAndEluteCommand>().IsElutionSolutionVariable,
        Command.ElutionSolution, Variable.Solution);

    public static VariableParameterSource<ChannelParameterData, Solution> DepositionSolution { get; } = new(
        r => r.CommandAs<InjectAndEluteCommand>().IsDepositionSolutionVariable,
        Command.DepositionSolution, Variable.Solution);

    public static VariableParameterSource<ChannelParameterData, Solution> WashSolutionIae { get; } = new(
        r => r.CommandAs<InjectAndEluteCommand>().IsWashSolutionIaeVariable,
        Command.WashSolutionIae, Variable.Solution);

    /// <summary>
    /// The first predicate is constant false while the second follows IsMix, so the second can be
    /// true even though the first never is.
    /// </summary>
    public static VariableParameterSource<InjectParameterData, int> StabilizationPeriod { get; } = new(
        r => false,
        r => r.FullCommand.IsMix,
        Command.StabilizationPeriod, Variable.StabilizationPeriod);

    /// <summary>
    /// Constant-false predicate with Command.InjectionType in both slots, like Repetitions.
    /// </summary>
    public static VariableParameterSource<InjectParameterData, InjectionType> InjectionType { get; } = new(
        r => false,
        Command.InjectionType, Command.InjectionType);

    public static VariableParameterSource<InjectParameterData, bool> IsMix { get; } = new(
        r => false,
        Command.IsMix, Command.IsMix);

    public static VariableParameterSource<InjectParameterData, bool> HighViscousity { get; } = new(
        r => false,
        Command.HighViscousity, Command.HighViscousity);

    public static VariableParameterSource<InjectParameterData, int> WaitTime { get; } = new(
        r => false,
        Command.WaitTime, Command.WaitTime);

    /// <summary>
    /// Each Is...Variable entry below follows the constant-false, command-in-both-slots pattern.
    /// </summary>
    public static VariableParameterSource<InjectParameterData, bool> IsConcentrationVariable { get; } = new(
        r => false,
        Command.IsConcentrationVariable, Command.IsConcentrationVariable);

    public static VariableParameterSource<InjectParameterData, bool> IsContactTimeVariable { get; } = new(
        r => false,
        Command.IsContactTimeVariable, Command.IsContactTimeVariable);

    public static VariableParameterSource<InjectParameterData, bool> IsPreAnalyteContactTimeVariable { get; } = new(
        r => false,
        Command.IsPreAnalyteContactTimeVariable, Command.IsPreAnalyteContactTimeVariable);

    public static VariableParameterSource<InjectParameterData, bool> IsFlowRateVariable { get; } = new(
        r => false,
        Command.IsFlowRateVariable, Command.IsFlowRateVariable);

    public static VariableParameterSource<InjectParameterData, bool> IsMolecularWeightVariable { get; } = new(
        r => false,
        Command.IsMolecularWeightVariable, Command.IsMolecularWeightVariable);

    public static VariableParameterSource<InjectParameterData, bool> IsSolutionVariable { get; } = new(
        r => false,
        Command.IsSolutionVariable, Command.IsSolutionVariable);

    public static VariableParameterSource<InjectParameterData, bool> IsFlankingSolutionVariable { get; } = new(
        r => false,
        Command.IsFlankingSolutionVariable, Command.IsFlankingSolutionVariable);

    public static VariableParameterSource<InjectParameterData, bool> IsElutionSolutionVariable { get; } = new(
        r => false,
        Command.IsElutionSolutionVariable, Command.IsElutionSolutionVariable);

    public static VariableParameterSource<InjectParameterData, bool> IsDepositionSolutionVariable { get; } = new(
        r => false,
        Command.IsDepositionSolutionVariable, Command.IsDepositionSolutionVariable);

    public static VariableParameterSource<InjectParameterData, bool> IsWashSolutionIaeVariable { get; } = new(
        r => false,
        Command.IsWashSolutionIaeVariable, Command.IsWashSolutionIaeVariable);

    public static VariableParameterSource<InjectParameterData, bool> IsDepositionVolumeVariable { get; } = new(
        r => false,
        Command.IsDepositionVolumeVariable, Command.IsDepositionVolumeVariable);

    public static VariableParameterSource<InjectParameterData, bool> IsIncubationTimeVariable { get; } = new(
        r => false,
        Command.IsIncubationTimeVariable, Command.IsIncubationTimeVariable);

    public static VariableParameterSource<InjectParameterData, bool> IsRepetitionsVariable { get; } = new(
        r => false,
        Command.IsRepetitionsVariable, Command.IsRepetitionsVariable);

    public static VariableParameterSource<InjectParameterData, bool> IsDilutionFactorVariable { get; } = new(
        r => false,
        Command.IsDilutionFactorVariable, Command.IsDilutionFactorVariable);

    public static VariableParameterSource<InjectParameterData, bool> IsDissociationTimeVariable { get; } = new(
        r => false,
        Command.IsDissociationTimeVariable, Command.IsDissociationTimeVariable);

    public static VariableParameterSource<InjectParameterData, bool> PreWash { get; } = new(
        r => false,
        Command.PreWash, Command.PreWash);

    public static VariableParameterSource<InjectParameterData, bool> IsMixSolutionVariable { get; } = new(
        r => false,
        Command.IsMixSolutionVariable, Command.IsMixSolutionVariable);

    public static VariableParameterSource<InjectParameterData, bool> IsMixFractionVariable { get; } = new(
        r => false,
        Command.IsMixFractionVariable, Command.IsMixFractionVariable);

    public static VariableParameterSource<InjectParameterData, bool> UseStabilizationPeriod { get; } = new(
        r => false,
        Command.UseStabilizationPeriod, Command.UseStabilizationPeriod);

    public static VariableParameterSource<InjectParameterData, bool> UsePredipMixSolutionPosition { get; } = new(
        r => false,
        Command.UsePredipMixSolutionPosition, Command.UsePredipMixSolutionPosition);

    public static VariableParameterSource<InjectParameterData, bool> UsePredipPosition { get; } = new(
        r => false,
        Command.UsePredipPosition, Command.UsePredipPosition);

    public static VariableParameterSource<InjectParameterData, bool> UseSurfaceWash { get; } = new(
        r => false,
        Command.UseSurfaceWash, Command.UseSurfaceWash);

    public static VariableParameterSource<InjectParameterData, bool> UseRunningBuffer { get; } = new(
        r => false,
        Command.UseRunningBuffer, Command.UseRunningBuffer);

    public static VariableParameterSource<InjectParameterData, bool> IsNotCleanScreen { get; } = new(
        r => false,
        Command.IsNotCleanScreen, Command.IsNotCleanScreen);

    /// <summary>
    /// Uses a discard instead of r; the predicate is still constant false.
    /// </summary>
    public static VariableParameterSource<InjectParameterData, bool> IsFlowRateEnabled { get; } = new(
        _ => false,
        Command.IsFlowRateEnabled, Command.IsFlowRateEnabled);

    /// <summary>
    /// Count fields that read from the command in both slots, with a constant-false predicate.
    /// </summary>
    public static VariableParameterSource<InjectParameterData, int> NumberOfSolutionsPerCycle { get; } = new(
        _ => false, Command.NumberOfSolutionsPerCycle, Command.NumberOfSolutionsPerCycle);

    public static VariableParameterSource<InjectParameterData, int> ConcentrationsPerCycle { get; } = new(
        _ => false, Command.ConcentrationsPerCycle, Command.ConcentrationsPerCycle);

    public static VariableParameterSource<InjectParameterData, int> NumberOfInjections { get; } = new(
        _ => false, Command.NumberOfInjections, Command.NumberOfInjections);

    /// <summary>
    /// Report-point flags follow the same command-only pattern.
    /// </summary>
    public static VariableParameterSource<InjectParameterData, bool> AddReportPointAfterInjection { get; } = new(_ => false,
        Command.AddReportPointAfterInjection, Command.AddReportPointAfterInjection);

    public static VariableParameterSource<InjectParameterData, bool> AddReportPointAfterInjectionSurfaceWash { get; } = new(_ => false,
        Command.AddReportPointAfterInjectionSurfaceWash, Command.AddReportPointAfterInjectionSurfaceWash);

    public static VariableParameterSource<InjectParameterData, int> TargetLevel { get; } = new(_ => false,
        Command.TargetLevel, Command.TargetLevel);

    /// <summary>
    /// Comment, CommandName and CommandTypeName close the catalogue with the same command-only
    /// pattern for string fields.
    /// </summary>
    public static VariableParameterSource<InjectParameterData, string> Comment { get; } = new(_ => false,
     Command.Comment, Command.Comment);

    public static VariableParameterSource<InjectParameterData, string> CommandName { get; } = new(_ => false,
     Command.CommandName, Command.CommandName);

    public static VariableParameterSource<InjectParameterData, string> CommandTypeName { get; } = new(_ => false,
        Command.CommandTypeName, Command.CommandTypeName);

}
