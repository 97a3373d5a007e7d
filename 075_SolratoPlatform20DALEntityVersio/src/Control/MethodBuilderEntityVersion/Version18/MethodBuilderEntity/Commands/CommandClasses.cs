/*
 * Holds the version 18 command contracts: classes derived from BaseCommand, plus CustomVariable, a
 * named value outside that hierarchy. Each command marks with [DataMember] the BaseCommand
 * overrides it uses and any values only it has, such as nullable Concentration and
 * MolecularWeight. The set of stored settings therefore follows the concrete type. AnalyteCommand,
 * EjectTrayCommand, PolyCommand and PolyPartCommand are open to subclassing, and GeneralCommand
 * takes over AnalyteCommand's contract unchanged.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using System;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Commands
{
    // Version 18 contracts, the same as version 17 (the upgrade to 18 changes no members). PolyCommand and PolyPartCommand as in version 19.
    [DataContract]
    public sealed class AbaCommand : BaseCommand
    {
        /// <summary>
        /// Stores a main solution and a flanking solution, each with its own variable flag.
        /// </summary>
        [DataMember]
        public override bool IsSolutionVariable { get; set; }
        [DataMember]
        public override string SolutionName { get; set; }
        [DataMember]
        public override bool IsSolutionFlankingVariable { get; set; }
        [DataMember]
        public override string SolutionNameFlanking { get; set; }
        /// <summary>
        /// Written as PositioningGroup. The property can be renamed freely, but the Name must stay
        /// so earlier data loads.
        /// </summary>
        [DataMember(Name = "PositioningGroup")]
        public PositioningGroup FlankingSolutionGroup { get; set; }
        [DataMember]
        public override int FlowRate { get; set; }
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }
        [DataMember]
        public override bool IsConcentrationVariable { get; set; }
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }
        /// <summary>
        /// Nullable: null means no concentration was stored, which differs from 0.
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }
        [DataMember]
        public double? MolecularWeight { get; set; }
        [DataMember]
        public override int ContactTime { get; set; }
        [DataMember]
        public override bool IsFlankingContactTimeVariable { get; set; }
        /// <summary>
        /// Written as PreAnalyteContactTime, so stored data and code use different names for this
        /// value.
        /// </summary>
        [DataMember(Name = "PreAnalyteContactTime")]
        public override int FlankingContactTime { get; set; }
        [DataMember]
        public override bool IsContactTimeVariable { get; set; }
        [DataMember]
        public override bool UsePredipPosition { get; set; }
    }

    /// <summary>
    /// Open for GeneralCommand. Its sealed overrides fix those members for every subclass, while
    /// SolutionName, Dilution and the other plain overrides can still be overridden.
    /// </summary>
    [DataContract]
    public class AnalyteCommand : BaseCommand
    {
        /// <summary>
        /// Declared here, so GeneralCommand stores it through inheritance.
        /// </summary>
        [DataMember]
        public InjectionType InjectionType { get; set; }
        [DataMember]
        public sealed override bool IsSolutionVariable { get; set; }
        [DataMember]
        public override string SolutionName { get; set; }
        [DataMember]
        public override bool IsConcentrationVariable { get; set; }
        [DataMember]
        public double? Concentration { get; set; }
        [DataMember]
        public override bool IsDilutionVariable { get; set; }
        /// <summary>
        /// Nullable override; an absent dilution stays null.
        /// </summary>
        [DataMember]
        public override double? Dilution { get; set; }
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }
        [DataMember]
        public double? MolecularWeight { get; set; }
        [DataMember]
        public sealed override bool IsMix { get; set; }
        [DataMember]
        public override int MixWellVolume { get; set; }
        /// <summary>
        /// Written as Fraction; changing that Name stops earlier mix fractions from loading.
        /// </summary>
        [DataMember(Name = "Fraction")]
        public sealed override int MixFraction { get; set; }
        /// <summary>
        /// Stored independently of IsStabilizationPeriod, so a period survives while the switch is
        /// off.
        /// </summary>
        [DataMember]
        public override int StabilizationPeriod { get; set; }
        [DataMember]
        public override bool IsStabilizationPeriod { get; set; }
        [DataMember]
        public sealed override int FlowRate { get; set; }
        [DataMember]
        public sealed override bool IsFlowRateVariable { get; set; }
        /// <summary>
        /// The dissociation time and its flag are stored next to the contact time settings.
        /// </summary>
        [DataMember]
        public sealed override int DissociationTime { get; set; }
        [DataMember]
        public sealed override bool IsDissociationTimeVariable { get; set; }
        [DataMember]
        public sealed override int ContactTime { get; set; }
        [DataMember]
        public sealed override bool IsContactTimeVariable { get; set; }
        [DataMember]
        public override bool UsePredipPosition { get; set; }
        [DataMember]
        public override bool IsMixSolutionVariable { get; set; }
        [DataMember]
        public override bool IsMixFractionVariable { get; set; }
    }

    /// <summary>
    /// Capture stores solution, contact time, flow and predip settings with nullable concentration
    /// and molecular weight.
    /// </summary>
    [DataContract]
    public sealed class CaptureCommand : BaseCommand
    {
        [DataMember]
        public override bool IsSolutionVariable { get; set; }
        [DataMember]
        public override string SolutionName { get; set; }
        [DataMember]
        public override int ContactTime { get; set; }
        [DataMember]
        public override bool IsContactTimeVariable { get; set; }
        [DataMember]
        public override bool IsConcentrationVariable { get; set; }
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }
        [DataMember]
        public double? Concentration { get; set; }
        [DataMember]
        public double? MolecularWeight { get; set; }
        [DataMember]
        public override bool UsePredipPosition { get; set; }
        [DataMember]
        public override int FlowRate { get; set; }
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }
    }

    /// <summary>
    /// No members of its own; the stored type name alone marks a carry-over command.
    /// </summary>
    [DataContract]
    public sealed class CarryOverCommand : BaseCommand
    {
    }

    /// <summary>
    /// A named value with an Id and a ValueType enum.
    /// </summary>
    [DataContract]
    public class CustomVariable
    {
        [DataMember]
        public string Name { get; set; }
        [DataMember]
        public int Id { get; set; }
        [DataMember]
        public VariableValueType ValueType { get; set; }
        /// <summary>
        /// Typed object, so the runtime type is written with the value and must be one the
        /// serializer knows for reading back.
        /// </summary>
        [DataMember]
        public object Value { get; set; }
    }

    /// <summary>
    /// Dual stores solution, flow, contact time and predip settings.
    /// </summary>
    [DataContract]
    public sealed class DualCommand : BaseCommand
    {
        [DataMember]
        public override bool IsSolutionVariable { get; set; }
        [DataMember]
        public override string SolutionName { get; set; }
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }
        [DataMember]
        public override int FlowRate { get; set; }
        [DataMember]
        public override bool IsConcentrationVariable { get; set; }
        [DataMember]
        public double? Concentration { get; set; }
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }
        [DataMember]
        public double? MolecularWeight { get; set; }
        [DataMember]
        public override bool IsContactTimeVariable { get; set; }
        [DataMember]
        public override int ContactTime { get; set; }
        [DataMember]
        public override bool UsePredipPosition { get; set; }
    }

    /// <summary>
    /// Same members as DualCommand in another order. Unordered data members are sorted by name when
    /// written, so this order does not change stored data.
    /// </summary>
    [DataContract]
    public sealed class DualPartACommand : BaseCommand
    {
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }
        [DataMember]
        public override int FlowRate { get; set; }
        [DataMember]
        public override bool IsSolutionVariable { get; set; }
        [DataMember]
        public override string SolutionName { get; set; }
        [DataMember]
        public override bool IsConcentrationVariable { get; set; }
        [DataMember]
        public double? Concentration { get; set; }
        [DataMember]
        public double? MolecularWeight { get; set; }
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }
        [DataMember]
        public override int ContactTime { get; set; }
        [DataMember]
        public override bool IsContactTimeVariable { get; set; }
        [DataMember]
        public override bool UsePredipPosition { get; set; }
    }

    /// <summary>
    /// Not sealed and has no members; the stored type name alone identifies it.
    /// </summary>
    [DataContract]
    public class EjectTrayCommand : BaseCommand
    {
    }

    [DataContract]
    public sealed class EnhancementCommand : BaseCommand
    {
        [DataMember]
        public override bool IsSolutionVariable { get; set; }
        [DataMember]
        public override string SolutionName { get; set; }
        [DataMember]
        public override int FlowRate { get; set; }
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }
        [DataMember]
        public override bool IsConcentrationVariable { get; set; }
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }
        [DataMember]
        public double? Concentration { get; set; }
        [DataMember]
        public double? MolecularWeight { get; set; }
        [DataMember]
        public override int ContactTime { get; set; }
        [DataMember]
        public override bool IsContactTimeVariable { get; set; }
        [DataMember]
        public override bool UsePredipPosition { get; set; }
    }

    /// <summary>
    /// Adds nothing: it inherits AnalyteCommand's full contract and differs only in its recorded
    /// type.
    /// </summary>
    [DataContract]
    public sealed class GeneralCommand : AnalyteCommand
    {
    }

    /// <summary>
    /// Records only how many injection parts the command has.
    /// </summary>
    [DataContract]
    public class PolyCommand : BaseCommand
    {
        /// <summary>
        /// A plain int, read as 0 when the element is absent.
        /// </summary>
        [DataMember]
        public int NumberOfInjectionParts { get; set; }
    }

    /// <summary>
    /// One part of a multi-part injection, with its own solution, concentration, contact time and
    /// predip settings.
    /// </summary>
    [DataContract]
    public class PolyPartCommand : BaseCommand
    {
        /// <summary>
        /// The part and its name are stored as separate values; nothing here keeps them consistent.
        /// </summary>
        [DataMember]
        public InjectionPart InjectionPart { get; set; }
        [DataMember]
        public string InjectionPartName { get; set; }
        /// <summary>
        /// A separate stored count beside the one on PolyCommand; the two are not linked in this
        /// code.
        /// </summary>
        [DataMember]
        public int NumberOfInjectionParts { get; set; }
        [DataMember]
        public override bool IsSolutionVariable { get; set; }
        [DataMember]
        public override string SolutionName { get; set; }
        [DataMember]
        public override bool IsConcentrationVariable { get; set; }
        /// <summary>
        /// Overrides IsDilutionVariable but declares no Dilution member of its own.
        /// </summary>
        [DataMember]
        public override bool IsDilutionVariable { get; set; }
        [DataMember]
        public double? Concentration { get; set; }
        [DataMember]
        public double? MolecularWeight { get; set; }
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }
        [DataMember]
        public override int ContactTime { get; set; }
        [DataMember]
        public override bool IsContactTimeVariable { get; set; }
        [DataMember]
        public override bool UsePredipPosition { get; set; }
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }
    }

    /// <summary>
    /// Regeneration stores IsHighViscosity with its solution, contact time and flow settings.
    /// </summary>
    [DataContract]
    public sealed class RegenerationCommand : BaseCommand
    {
        [DataMember]
        public override bool UsePredipPosition { get; set; }
        [DataMember]
        public override bool IsSolutionVariable { get; set; }
        [DataMember]
        public override string SolutionName { get; set; }
        [DataMember]
        public override int ContactTime { get; set; }
        [DataMember]
        public override bool IsContactTimeVariable { get; set; }
        [DataMember]
        public override bool IsHighViscosity { get; set; }
        [DataMember]
        public override int FlowRate { get; set; }
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }
    }

    /// <summary>
    /// Single cycle kinetics stores concentrations per cycle, molecular weight, contact, flow and
    /// dissociation settings, but no concentration value.
    /// </summary>
    [DataContract]
    public sealed class SingleCycleKineticsCommand : BaseCommand
    {
        /// <summary>
        /// A plain int; a missing element reads as 0 because constructors do not run during
        /// deserialization.
        /// </summary>
        [DataMember]
        public int ConcentrationsPerCycle { get; set; }
        [DataMember]
        public override bool IsSolutionVariable { get; set; }
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }
        [DataMember]
        public double? MolecularWeight { get; set; }
        [DataMember]
        public override string SolutionName { get; set; }
        [DataMember]
        public override int ContactTime { get; set; }
        [DataMember]
        public override bool IsContactTimeVariable { get; set; }
        [DataMember]
        public override int FlowRate { get; set; }
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }
        [DataMember]
        public override int DissociationTime { get; set; }
        [DataMember]
        public override bool IsDissociationTimeVariable { get; set; }
    }

    /// <summary>
    /// Solvent correction stores a solution count per cycle with flow and contact settings.
    /// </summary>
    [DataContract]
    public sealed class SolventCorrectionClassicCommand : BaseCommand
    {
        [DataMember]
        public int NumberOfSolutionsPerCycle { get; set; }
        [DataMember]
        public override int FlowRate { get; set; }
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }
        [DataMember]
        public override int ContactTime { get; set; }
        [DataMember]
        public override bool IsContactTimeVariable { get; set; }
        /// <summary>
        /// Always true. The setter drops its value, so a stored false still reads back as true and
        /// every write stores true.
        /// </summary>
        [DataMember]
        public override bool IsConcentrationVariable { get { return true; } set { } }
    }

    /// <summary>
    /// IsFlowRateEnabled is declared here, while IsWaitTimeVariable overrides the base.
    /// </summary>
    [DataContract]
    public sealed class WaitCommand : BaseCommand
    {
        [DataMember]
        public override bool IsWaitTimeVariable { get; set; }
        [DataMember]
        public bool IsFlowRateEnabled { get; set; }
    }

    /// <summary>
    /// Wash stores only its solution name and whether that name is variable.
    /// </summary>
    [DataContract]
    public sealed class WashCommand : BaseCommand
    {
        [DataMember]
        public override bool IsSolutionVariable { get; set; }
        [DataMember]
        public override string SolutionName { get; set; }
    }
}
