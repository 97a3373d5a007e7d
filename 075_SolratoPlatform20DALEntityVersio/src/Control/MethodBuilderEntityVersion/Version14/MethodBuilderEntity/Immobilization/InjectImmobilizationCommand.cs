using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Immobilization
{
	/// <summary>
	/// Sealed injection command for immobilization steps.
	/// </summary>
	[DataContract]
	public sealed class InjectImmobilizationCommand : BaseImmobilizationCommand
	{
		#region IInject implementation

		/// <summary>
		/// Overrides carry DataMember here so the value is stored under this type's contract.
		/// </summary>
		[DataMember]
		public override int FlowRate { get; set; }

		[DataMember]
		public override int ContactTime { get; set; }
		
		#endregion

		#region IEntity23 implementation

		[DataMember]
		public override string SolutionName { get; set; }

		[DataMember]
		public override bool IsMix { get; set; }

		[DataMember]
		public override bool IsSolutionVariable { get; set; }

		[DataMember]
		public override bool IsMolecularWeightVariable { get; set; }

        #endregion

        /// <summary>
        /// Indicator for report point to be of type baseline, where capture level is measured in RU and not in sRU.
        /// </summary>
	    [DataMember]
        public bool BaselineReportPoint { get; set; }
	}
}
