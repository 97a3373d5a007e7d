/*
 * Sealed command that holds the settings of an Ab and Ag (A) interaction. These are the solution
 * and flanking solution names with their variable flags, the flanking positioning group, the flow
 * rate, concentration and molecular weight, the main and flanking contact times, and the predip
 * choice. Each overridden BaseCommand property carries its own DataMember attribute, which puts it
 * into this type's contract.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Ab and Ag (A) interaction command
    /// </summary>
    [DataContract]
    public sealed class AbaCommand : BaseCommand
    {
        #region IEntity23 implementation

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        #endregion

        #region IEntity24 implementation

	    [DataMember]
	    public override bool IsSolutionFlankingVariable { get; set; }

		[DataMember]
		public override string SolutionNameFlanking { get; set; }

		/// <summary>
		/// This member is stored under the element name PositioningGroup, so that name must stay as
		/// it is for existing data to load.
		/// </summary>
		[DataMember(Name = "PositioningGroup")]
		public PositioningGroup FlankingSolutionGroup { get; set; }

		#endregion

		#region IInject implementation

		[DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

		#endregion

		#region Ag's and Ab's concentration &  molecular weight properties

		[DataMember]
        public override bool IsConcentrationVariable { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        /// <summary>
        /// Both nullable values use null to mean that no value is stored, which is different from
        /// 0.0.
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        [DataMember]
        public double? MolecularWeight { get; set; }

        #endregion

        #region Contact Time properties

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override bool IsFlankingContactTimeVariable { get; set; }

        /// <summary>
        /// This member is serialized as PreAnalyteContactTime, so its stored name differs from the
        /// property name.
        /// </summary>
        [DataMember(Name = "PreAnalyteContactTime")]
        public override int FlankingContactTime { get; set; }

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        #endregion

        /// <summary>
        /// Indicator for dip sample in predip well or on chip
        /// </summary>
        [DataMember]
        public override bool UsePredipPosition { get; set; }
    }
}
