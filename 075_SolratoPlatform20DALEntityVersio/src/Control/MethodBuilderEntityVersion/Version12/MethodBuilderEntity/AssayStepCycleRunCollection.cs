using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity
{
    /// <summary>
    /// Holds a list of cycle instances.
    /// </summary>
    [DataContract(Name = "AssayStepCycleRunList")]
    public sealed class AssayStepCycleRunCollection : IEnumerable<CycleInstance>
    {
        /// <summary>Initializes a new instance of the <see cref="AssayStepCycleRunCollection"/> class.
        /// Initializes the cycle instance collection.
        /// </summary>
        public AssayStepCycleRunCollection()
        {
            // The list is created only by this constructor; the data contract serializer does not
            // run constructors, so after reading a file the list holds whatever the file contained
            // and may be null if the member was absent.
            CycleInstanceList = new List<CycleInstance>();
        }

        /// <summary>Gets the cycle instance collection.
        /// </summary>
        [DataMember]
        public List<CycleInstance> CycleInstanceList { get; private set; }

        /// <summary>Returns an enumerator that can be used to iterate through the collection.
        /// </summary>
        /// <returns>The generic enumerator of the cycle instances.</returns>
        IEnumerator<CycleInstance> IEnumerable<CycleInstance>.GetEnumerator()
        {
            // Enumeration goes straight to the underlying list, so adding or removing cycle
            // instances while enumerating makes the list enumerator throw.
            return CycleInstanceList.GetEnumerator();
        }

        /// <summary>Returns an IEnumerator enumerator class that can be used to iterate through the collection.
        /// This overloaded method can be used to enumerate a nongeneric list of
        /// cycle instances.
        /// </summary>
        /// <returns>IEnumerator of any type</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // The non-generic enumerator reads the same list as the generic one, so both see the
            // same order and contents.
            return CycleInstanceList.GetEnumerator();
        }
    }
}
