/*
 * Declares the version 18 immobilization contracts: a step type that can carry alternative steps,
 * an abstract command base with four concrete commands, a method subclass and an empty cycle
 * template. Under DataContractSerializer only DataMember members are written. The serializer does
 * not run constructors, so an element missing from a stored file leaves its property at null, 0 or
 * false.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity.Immobilization
{
    // Version 18 contracts, the same as version 17 (the upgrade to 18 changes no members).
    [DataContract]
    public class AssayStepImmobilization : AssayStep
    {
        [DataMember]
        public FlowPathValue FlowPathValue { get; set; }
        [DataMember]
        public bool SetSameLigandForAllChannels { get; set; }
        [DataMember]
        public ImmobilizationStepType ImmobilizationStepType { get; set; }
        /// <summary>
        /// The alternatives are steps of this same type, so they can nest. With default serializer
        /// settings references are not tracked: a step reachable from its own alternatives makes
        /// writing fail, and a step shared by two lists is written twice.
        /// </summary>
        [DataMember]
        public List<AssayStepImmobilization> AssayStepImmobilizationAlternatives { get; set; }
    }

    [DataContract]
    public abstract class BaseImmobilizationCommand : BaseCommand
    {
        /// <summary>
        /// Virtual, so a derived command could change how this value is got or set; none of the
        /// four commands in this file overrides it.
        /// </summary>
        [DataMember]
        public virtual string ReportPointDefinition { get; set; }
        [DataMember]
        public bool SupportsAlternativePath { get; set; }
    }

    /// <summary>
    /// Has no DataContract attribute and no members of its own, so anything it stores comes from
    /// CycleTemplate.
    /// </summary>
    public class ImmobilizationCycleTemplate : CycleTemplate
    {
    }

    [DataContract]
    public class ImmobilizationMethod : Method
    {
        [DataMember]
        public string StoredChip { get; set; }
        [DataMember]
        public bool IsCustomMode { get; set; }
    }

    [DataContract]
    public sealed class InjectImmobilizationCommand : BaseImmobilizationCommand
    {
        [DataMember]
        public override int FlowRate { get; set; }
        [DataMember]
        public override int ContactTime { get; set; }
        [DataMember]
        public override string SolutionName { get; set; }
        [DataMember]
        public override bool IsMix { get; set; }
        [DataMember]
        public override bool IsSolutionVariable { get; set; }
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }
        /// <summary>
        /// Declared only on this command, so the other immobilization commands carry no baseline
        /// report point flag.
        /// </summary>
        [DataMember]
        public bool BaselineReportPoint { get; set; }
    }

    [DataContract]
    public class LigandAimForImmobilizationCommand : BaseImmobilizationCommand
    {
        /// <summary>
        /// FlowCell, Channel and TargetLevel are plain ints with no range check here; an element
        /// missing from stored data reads back as 0.
        /// </summary>
        [DataMember]
        public int FlowCell { get; set; }
        [DataMember]
        public int Channel { get; set; }
        [DataMember]
        public int TargetLevel { get; set; }
        [DataMember]
        public override bool IsMix { get; set; }
        [DataMember]
        public override bool IsSolutionVariable { get; set; }
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }
    }

    [DataContract]
    public class LigandTestInjectCommand : BaseImmobilizationCommand
    {
        [DataMember]
        public override bool IsMix { get; set; }
        [DataMember]
        public override bool IsSolutionVariable { get; set; }
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }
    }

    [DataContract]
    public sealed class WashImmobilizationCommand : BaseImmobilizationCommand
    {
        [DataMember]
        public override string SolutionName { get; set; }
    }
}
