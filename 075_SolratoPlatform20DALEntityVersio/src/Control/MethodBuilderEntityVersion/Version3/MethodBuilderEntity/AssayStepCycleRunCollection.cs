/*
 * Holds cycle instances under the stored name "AssayStepCycleRunList" and exposes them only
 * through enumeration, because both GetEnumerator methods are explicit.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity
{
    [DataContract(Name = "AssayStepCycleRunList")]
    public sealed class AssayStepCycleRunCollection : IEnumerable<CycleInstance>
    {
        public AssayStepCycleRunCollection()
        {
            CycleInstanceList = new List<CycleInstance>();
        }

        [DataMember]
        public List<CycleInstance> CycleInstanceList { get; private set; }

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
