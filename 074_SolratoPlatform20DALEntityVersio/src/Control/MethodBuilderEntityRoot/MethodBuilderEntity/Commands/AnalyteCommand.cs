/*
 * Defines a serializable command whose settings are all auto-properties marked with DataMember, so
 * a DataContractSerializer stores each under its property name, except the one renamed member.
 * Most members override ones declared on BaseCommand, and only InjectionType, Concentration and
 * MolecularWeight are introduced here.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands
{
	/// <summary>
	/// The only command type that is not sealed here, so subtypes can extend it; the sealed
	/// overrides still fix those members.
	/// </summary>
	[DataContract]
	public class AnalyteCommand : BaseCommand
	{
		[DataMember]
		public InjectionType InjectionType { get; set; }

		/// <summary>
		/// Sealed overrides like this one cannot be overridden again by subclasses, while plain
		/// overrides such as SolutionName still can.
		/// </summary>
		[DataMember]
		public sealed override bool IsSolutionVariable { get; set; }

		[DataMember]
		public override string SolutionName { get; set; }

		[DataMember]
		public override bool IsConcentrationVariable { get; set; }

		/// <summary>
		/// Being nullable, Concentration can round-trip as null rather than collapsing to zero;
		/// MolecularWeight behaves the same way.
		/// </summary>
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
		/// Stored under "Fraction", not the property name; keep it so existing files read back.
		/// </summary>
		[DataMember(Name = "Fraction")]
		public sealed override int MixFraction { get; set; }

		/// <summary>
		/// Renaming any of these properties without giving its DataMember an explicit Name changes
		/// its stored element name, so previously written data would no longer fill it.
		/// </summary>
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
