/*
 * Provides a serializable list of cycle instances for an assay step, exposed as a sequence only
 * through explicit interface enumeration.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity
{
    [DataContract(Name = "AssayStepCycleRunList")]
    public sealed class AssayStepCycleRunCollection : IEnumerable<CycleInstance>
    {
        /// <summary>
        /// Starts with an empty list so a newly built collection can be filled at once. The data
        /// contract serializer does not run constructors, so a deserialized collection holds
        /// whatever list was stored.
        /// </summary>
        public AssayStepCycleRunCollection()
        {
            CycleInstanceList = new List<CycleInstance>();
        }

        [DataMember]
        public List<CycleInstance> CycleInstanceList { get; private set; }

        /// <summary>
        /// Because this is an explicit implementation, callers enumerate through foreach or a cast
        /// to IEnumerable&lt;CycleInstance&gt;; the class has no public GetEnumerator.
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
