/*
 * Extends AssayStep with a flow path value, a same-ligand-for-all-channels flag, a step type and a
 * list of alternative steps.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Immobilization
{
	[DataContract]
	public class AssayStepImmobilization : AssayStep
	{
		[DataMember]
		public FlowPathValue FlowPathValue { get; set; }

		[DataMember]
		public bool SetSameLigandForAllChannels { get; set; }

		[DataMember]
		public ImmobilizationStepType ImmobilizationStepType { get; set; }

		/// <summary>
		/// Each alternative is itself an AssayStepImmobilization with its own list, so the
		/// alternatives form a tree. A step that appears within its own chain makes
		/// DataContractSerializer throw, because the contract does not set IsReference.
		/// </summary>
		[DataMember]
		public List<AssayStepImmobilization> AssayStepImmobilizationAlternatives { get; set; }
	}
}
