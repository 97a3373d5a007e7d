/*
 * Sealed command that serializes a solution with its contact time, flow rate, concentration,
 * molecular weight and a predip flag; every value except concentration and molecular weight
 * overrides a BaseCommand member.
 */
using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands
{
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

        /// <summary>
        /// These are nullable doubles declared only on this type, so code holding a BaseCommand
        /// must cast to reach them, and an absent value reads back as null.
        /// </summary>
        [DataMember]
        public Double? Concentration { get; set; }

        [DataMember]
        public Double? MolecularWeight { get; set; }

        [DataMember]
        public override bool UsePredipPosition { get; set; }
		
		[DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }
    }
}
