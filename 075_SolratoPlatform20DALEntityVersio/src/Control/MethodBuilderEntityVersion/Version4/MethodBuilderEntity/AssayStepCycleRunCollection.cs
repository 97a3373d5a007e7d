/*
 * Holds the cycle instances of an assay step in CycleInstanceList. The constructor creates the
 * list empty, and only the class itself or the serializer can replace it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity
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
        /// Both enumerators are explicit interface implementations. foreach works on the class
        /// type, but calling GetEnumerator directly needs a cast to the interface.
        /// </summary>
        IEnumerator<CycleInstance> IEnumerable<CycleInstance>.GetEnumerator() { return CycleInstanceList.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return CycleInstanceList.GetEnumerator(); }
    }
}
