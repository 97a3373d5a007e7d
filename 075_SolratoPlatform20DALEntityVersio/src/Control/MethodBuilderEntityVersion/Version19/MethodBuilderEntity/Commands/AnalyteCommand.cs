/*
 * Serializable analyte command that turns the base command's fixed-value properties into stored
 * auto-properties, so injection, concentration, dilution, mix, flow, contact and dissociation
 * settings round-trip through the data contract. Several overrides are sealed, so a subclass
 * inherits them but cannot replace them again.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands
{
	[DataContract]
	public class AnalyteCommand : BaseCommand
	{
		[DataMember]
		public InjectionType InjectionType { get; set; }

		/// <summary>
		/// Sealed here: in the base this getter always returns false and the setter drops the
		/// value, while this auto-property keeps what is set.
		/// </summary>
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
		/// The member keeps the serialized name Fraction from the base declaration rather than
		/// MixFraction.
		/// </summary>
		[DataMember(Name = "Fraction")]
		public sealed override int MixFraction { get; set; }

		[DataMember]
		public override int StabilizationPeriod { get; set; }

		[DataMember]
		public override bool IsStabilizationPeriod { get; set; }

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
