/*
 * Assay step that also stores the flow cell in use and a same-ligand flag; the flow cell is stored
 * through the property, not its private field.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization
{
	[DataContract]
	public class AssayStepImmobilization : AssayStep
	{
		#region nested members

		private FlowPathSelection _flowCellInUse;

		[DataMember]
		public FlowPathSelection FlowCellInUse
		{
			get { return _flowCellInUse; }
			set { _flowCellInUse = value; }
		}

		[DataMember]
		public bool SetSameLigandForAllChannels { get; set; }

		#endregion
	}
}
