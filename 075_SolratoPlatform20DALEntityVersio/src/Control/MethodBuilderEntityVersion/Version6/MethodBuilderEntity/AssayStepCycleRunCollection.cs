/*
 * Holds an assay step's CycleInstance items in a list that serializes as AssayStepCycleRunList.
 * Enumeration forwards to that list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity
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

        /// <summary>
        /// The enumerators are implemented explicitly. A foreach still works through the interface,
        /// but code holding the class type has no public GetEnumerator and reaches items through
        /// CycleInstanceList.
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
