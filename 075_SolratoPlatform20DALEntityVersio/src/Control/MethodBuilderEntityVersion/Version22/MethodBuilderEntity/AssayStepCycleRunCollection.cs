/*
 * Serializes a list of CycleInstance objects under the contract name AssayStepCycleRunList and
 * exposes them only through enumeration.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity
{
    [DataContract(Name = "AssayStepCycleRunList")]
    public sealed class AssayStepCycleRunCollection : IEnumerable<CycleInstance>
    {
        public AssayStepCycleRunCollection()
        {
            CycleInstanceList = new List<CycleInstance>();
        }

        [DataMember]
        public List<CycleInstance> CycleInstanceList { get; set; }


        /// <summary>
        /// Both GetEnumerator methods are explicit, so the class has no public GetEnumerator, Count
        /// or indexer; foreach and LINQ reach the items through IEnumerable&lt;CycleInstance&gt;.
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
