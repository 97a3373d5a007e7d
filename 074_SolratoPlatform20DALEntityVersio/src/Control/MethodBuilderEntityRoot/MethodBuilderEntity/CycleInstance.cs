/*
 * Stored under the contract name AssayStepCycleRunList, so that name, not the class name, must
 * stay fixed for saved files to read.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity
{
	[DataContract(Name = "AssayStepCycleRunList")]
	public class CycleInstance
	{
		[DataMember]
		public int InstanceId { get; set; }

		[DataMember]
		public CycleDataRow CycleDataRow { get; set; }

		[DataMember]
		public string AssayStepId { get; set; }
	}
}
