/*
 * Wraps a list of cycle instances so a step's cycle runs serialize under the contract name
 * AssayStepCycleRunList.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity
{
	[DataContract(Name = "AssayStepCycleRunList")]
	public sealed class AssayStepCycleRunCollection : IEnumerable<CycleInstance>
	{
		[DataMember]
		public List<CycleInstance> CycleInstanceList { get; private set; }

		public AssayStepCycleRunCollection()
		{
			CycleInstanceList = new List<CycleInstance>();
		}

		/// <summary>
		/// Enumeration is implemented only explicitly. foreach and LINQ still work, but
		/// GetEnumerator cannot be called directly on the class.
		/// </summary>
		IEnumerator<CycleInstance> IEnumerable<CycleInstance>.GetEnumerator()
		{
			return CycleInstanceList.GetEnumerator();
		}
		IEnumerator IEnumerable.GetEnumerator()
		{
			return CycleInstanceList.GetEnumerator();
		}
	}
}
