/*
 * Sealed command that serializes a main solution and a flanking solution with contact times, flow
 * rate, concentration and molecular weight, most values overriding BaseCommand members and paired
 * with a boolean Is...Variable flag.
 */
using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class AbaCommand : BaseCommand
    {
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override bool IsSolutionFlankingVariable { get; set; }

        [DataMember]
        [CanBeNull]
        public override string SolutionNameFlanking { get; set; }
		
		/// <summary>
		/// This member is stored under the element name PositioningGroup, so renaming the property
		/// leaves existing data readable, but changing the Name here would stop older data from
		/// filling it.
		/// </summary>
		[DataMember(Name="PositioningGroup")]
        [CanBeNull]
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
        /// Concentration and MolecularWeight are nullable, so a missing value reads back as null
        /// rather than zero.
        /// </summary>
        [DataMember]
        public Double? Concentration { get; set; }

        [DataMember]
        public Double? MolecularWeight { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override bool IsFlankingContactTimeVariable { get; set; }

        /// <summary>
        /// This value is serialized as PreAnalyteContactTime; the stored name, not the property
        /// name, must match existing data.
        /// </summary>
        [DataMember(Name="PreAnalyteContactTime")]
        public override int FlankingContactTime { get; set; }

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        [DataMember]
        public override bool UsePredipPosition { get; set; }
    }
}
