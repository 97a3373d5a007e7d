/*
 * Names one run of a cycle: its instance number, its row of command data and the id of the assay
 * step it belongs to.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity
{
	/// <summary>
	/// Uses the same contract name as AssayStepCycleRunCollection.
	/// </summary>
	[DataContract(Name = "AssayStepCycleRunList")]
	public class CycleInstance
	{

		[DataMember]
		public int InstanceId { get; set; }

		//===========================================================================
		[DataMember]
		public CycleDataRow CycleDataRow { get; set; }
		//---------------------------------------------------------------------------
		[DataMember]
		public string AssayStepId { get; set; }
		//---------------------------------------------------------------------------        
	}
}
