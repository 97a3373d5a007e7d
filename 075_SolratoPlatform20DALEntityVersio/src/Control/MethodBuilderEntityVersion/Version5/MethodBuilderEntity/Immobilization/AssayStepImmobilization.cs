using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity.Immobilization
{
	/// <summary>
	/// Adds the immobilization flow cell choice and the same-ligand flag to an assay step.
	/// </summary>
	[DataContract]
	public class AssayStepImmobilization : AssayStep
	{
		/// <summary>
		/// Selected flow cell for ligand immobilization.
		/// </summary>
		[DataMember]
		public FlowPathSelection FlowCellInUse
		{
			// A plain backing field keeps the data member name FlowCellInUse independent of the
			// field name.
			get { return this._flowCellInUse; }
			set { this._flowCellInUse = value; }
		}
		private FlowPathSelection _flowCellInUse;

		/// <summary>
		/// If <c>True</c>, the same ligand should be used on all channels.
		/// </summary>
		[DataMember]
		public bool SetSameLigandForAllChannels { get; set; }
	}
}
