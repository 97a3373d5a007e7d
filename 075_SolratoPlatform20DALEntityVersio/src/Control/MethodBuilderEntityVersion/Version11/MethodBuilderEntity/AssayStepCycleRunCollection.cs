/*
 * Holds the CycleInstance items of a step's cycle run list and serializes them under the name
 * AssayStepCycleRunList. Enumeration exists only through explicit interface implementations, so
 * callers reach it through IEnumerable<CycleInstance>, which foreach uses automatically.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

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
