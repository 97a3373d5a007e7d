/*
 * Defines four sealed command types that extend BaseCommand. Each turns selected base properties
 * into stored ones by overriding them with auto-properties, so values that are assigned or
 * deserialized are kept instead of going through the base implementation. Each type also adds
 * fields of its own.
 */
using System;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity.Positions;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class SingleCycleKineticsCommand : BaseCommand
    {
        [DataMember]
        public int ConcentrationsPerCycle { get; set; }

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        /// <summary>
        /// Declared here rather than overridden, so it serializes as an extra member of this
        /// command only.
        /// </summary>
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
        /// The getter is fixed to true and assignments are ignored, so every instance reports a
        /// variable concentration whatever the data holds.
        /// </summary>
        [DataMember]
        public override bool IsConcentrationVariable { get => true; set { } }
    }

    [DataContract]
    public sealed class WaitCommand : BaseCommand
    {
        /// <summary>
        /// WaitCommand stores only the wait-time flag; WaitTime itself is left to the base
        /// implementation.
        /// </summary>
        [DataMember]
        public override bool IsWaitTimeVariable { get; set; }

        [DataMember]
        public bool IsFlowRateEnabled { get; set; }
    }

    [DataContract]
    public sealed class WashCommand : BaseCommand
    {
        /// <summary>
        /// WashCommand keeps its solution flag and name; no other base parameters are overridden
        /// here.
        /// </summary>
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }
    }
}
