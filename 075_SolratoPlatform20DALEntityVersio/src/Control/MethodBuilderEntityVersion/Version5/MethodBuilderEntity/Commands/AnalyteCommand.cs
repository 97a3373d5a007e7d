/*
 * Carries the settings of an analyte step: injection type, solution, concentration, dilution,
 * molecular weight, mixing, stabilization, flow rate, dissociation and contact times, most with a
 * flag marking the value as variable. The class is left unsealed because GeneralCommand derives
 * from it and inherits this whole contract. Members declared sealed override cannot be overridden
 * again in that subclass.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Commands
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
		/// Null when the stored document has no concentration.
		/// </summary>
		[DataMember]
		public double? Concentration { get; set; }

		[DataMember]
		public override bool IsDilutionVariable { get; set; }

		/// <summary>
		/// Keeps the nullable type of the BaseCommand member it overrides.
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
		/// Serialized under the name Fraction, not MixFraction, so existing files depend on that
		/// element name.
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
