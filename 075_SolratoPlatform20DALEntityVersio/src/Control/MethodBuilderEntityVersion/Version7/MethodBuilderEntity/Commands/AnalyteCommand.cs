/*
 * Serializable command holding injection type, solution, concentration, dilution, molecular
 * weight, mixing and timing settings, nearly all as BaseCommand overrides paired with boolean
 * flags. Unlike the sealed command classes, this class can be subclassed, but members marked
 * sealed override can't be overridden again, so a subclass inherits their storage as is.
 */
using System;
using System.Runtime.Serialization;
using JetBrains.Annotations;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Commands
{
    [DataContract]
    public class AnalyteCommand : BaseCommand
    {
        [DataMember]
        public InjectionType InjectionType { get; set; }

        [DataMember]
        public sealed override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        /// <summary>
        /// Concentration and MolecularWeight are not overrides, so they belong to this type alone
        /// and are reached only through an AnalyteCommand reference.
        /// </summary>
        [DataMember]
        public Double? Concentration { get; set; }

        [DataMember]
        public override bool IsDilutionVariable { get; set; }

        /// <summary>
        /// Dilution overrides a nullable BaseCommand member, so code working through BaseCommand
        /// sees this value directly.
        /// </summary>
        [DataMember]
        public override Double? Dilution { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        [DataMember]
        public Double? MolecularWeight { get; set; }

        #region Mixing

        [DataMember]
        public sealed override bool IsMix { get; set; }

        [DataMember]
        public override int MixWellVolume { get; set; }

        /// <summary>
        /// MixFraction is written under the element name Fraction; keep that name to read existing
        /// data.
        /// </summary>
        [DataMember(Name = "Fraction")]
        public sealed override int MixFraction { get; set; }

        [DataMember]
        public override int StabilizationPeriod { get; set; }

        [DataMember]
        public override bool IsStabilizationPeriod { get; set; }

        #endregion

        [DataMember]
        public sealed override int FlowRate { get; set; }

        [DataMember]
        public sealed override bool IsFlowRateVariable { get; set; }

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
}
