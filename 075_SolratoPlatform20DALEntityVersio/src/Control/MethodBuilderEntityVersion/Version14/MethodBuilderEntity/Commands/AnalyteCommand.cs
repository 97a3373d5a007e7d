/*
 * Command that holds the settings of an analyte interaction. These are the injection type,
 * solution, concentration, dilution, molecular weight, mix settings, stabilization period, flow
 * rate, dissociation and contact times, and the predip choice. The class is not sealed, but many
 * of its overrides are. A derived class can still override only SolutionName,
 * IsConcentrationVariable, IsDilutionVariable, Dilution, IsMolecularWeightVariable, MixWellVolume,
 * StabilizationPeriod, IsStabilizationPeriod, UsePredipPosition, IsMixSolutionVariable and
 * IsMixFractionVariable.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Analyte interaction command
    /// </summary>
    [DataContract]
    public class AnalyteCommand : BaseCommand
    {
        [DataMember]
        public InjectionType InjectionType { get; set; }

        #region IEntity23 implementation

        [DataMember]
        public sealed override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        #endregion

        #region Analyte's concentration & dilution & molecular weight properties

        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        [DataMember]
        public double? Concentration { get; set; }

        [DataMember]
        public override bool IsDilutionVariable { get; set; }

        /// <summary>
        /// Dilution overrides a nullable member. Null means no dilution value is stored, which is
        /// different from 0.
        /// </summary>
        [DataMember]
        public override double? Dilution { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        [DataMember]
        public double? MolecularWeight { get; set; }

        #endregion

        #region IEntity24 implementation
        [DataMember]
        public sealed override bool IsMix { get; set; }

        [DataMember]
        public override int MixWellVolume { get; set; }

        /// <summary>
        /// This member is written as Fraction in the serialized form, so renaming that element
        /// stops stored analyte commands from loading this value.
        /// </summary>
        [DataMember(Name = "Fraction")]
        public sealed override int MixFraction { get; set; }

        #endregion

        #region Stabilization Period properties/ Prior Stab Delay Begin

        /// <summary>
        /// The period and its IsStabilizationPeriod flag are stored separately, so a period value
        /// can be kept while the flag is false.
        /// </summary>
        [DataMember]
        public override int StabilizationPeriod { get; set; }

        [DataMember]
        public override bool IsStabilizationPeriod { get; set; }
        #endregion

        #region IInject implementation

        [DataMember]
        public sealed override int FlowRate { get; set; }

        [DataMember]
        public sealed override bool IsFlowRateVariable { get; set; }

        #endregion

        #region Dissociation Time properties

        [DataMember]
        public sealed override int DissociationTime { get; set; }

        [DataMember]
        public sealed override bool IsDissociationTimeVariable { get; set; }

        #endregion

        #region Contact Time properties

        [DataMember]
        public sealed override int ContactTime { get; set; }

        [DataMember]
        public sealed override bool IsContactTimeVariable { get; set; }

        #endregion

        /// <summary>
        /// Indicator for dip sample in predip well or on chip
        /// </summary>
        [DataMember]
        public override bool UsePredipPosition { get; set; }

        #region override implementation

        [DataMember]
        public override bool IsMixSolutionVariable { get; set; }

        [DataMember]
        public override bool IsMixFractionVariable { get; set; }


        #endregion
    }
}
