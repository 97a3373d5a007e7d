/*
 * Sealed contract for the dual part A interaction. It holds the flow rate, solution name, Ag
 * concentration and molecular weight, contact time and the predip choice, and most settings are
 * paired with a variable flag. No member is renamed, so the property names are the stored element
 * names.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.PositioningEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Dual part A interaction command
    /// </summary>
    [DataContract]
    public sealed class DualPartACommand : BaseCommand
    {
		#region IInject implementation

		[DataMember]
		public override bool IsFlowRateVariable { get; set; }

		[DataMember]
		public override int FlowRate { get; set; }

	    #endregion

		#region IEntity23 implementation

		[DataMember]
		public override bool IsSolutionVariable { get; set; }

		[DataMember]
		public override string SolutionName { get; set; }

		#endregion

		#region Ag's concentration & molecular weight properties

		[DataMember]
		public override bool IsConcentrationVariable { get; set; }

		[DataMember]
		public double? Concentration { get; set; }

		/// <summary>
		/// If stored data lacks these elements, both nullable values come back null, because the
		/// serializer leaves them unset.
		/// </summary>
		[DataMember]
		public double? MolecularWeight { get; set; }

		[DataMember]
		public override bool IsMolecularWeightVariable { get; set; }
		
		#endregion

        #region Contact Time properties

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        #endregion

        #region override-override

        /// <summary>
        /// Indicator for dip sample in predip well or on chip
        /// </summary>
        [DataMember]
        public override bool UsePredipPosition { get; set; }

        #endregion
	}
}
