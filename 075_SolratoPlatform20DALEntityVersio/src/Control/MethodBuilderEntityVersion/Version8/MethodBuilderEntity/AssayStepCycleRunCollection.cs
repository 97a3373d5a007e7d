using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity
{
    /// <summary>
    /// A wrapper class for a collection of CycleInstance objects. Implements IEnumerable&lt;CycleInstance> over
    /// an inner list.
    /// </summary>
    [DataContract(Name = "AssayStepCycleRunList")]
    public sealed class AssayStepCycleRunCollection : IEnumerable<CycleInstance>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AssayStepCycleRunCollection"/> class.
        /// </summary>
        public AssayStepCycleRunCollection()
        {
            // Only runs for instances created in code. DataContractSerializer skips constructors
            // when reading, so after deserialization the list is whatever the file held and is
            // null if the element is absent. Enumerating then throws NullReferenceException.
            CycleInstanceList = new List<CycleInstance>();
        }

        /// <summary>
        /// the inner list
        /// </summary>
        [DataMember]
        public List<CycleInstance> CycleInstanceList { get; private set; }

        /// <summary>Returns an enumerator that iterates through the collection.</summary>
        /// <returns>An enumerator that can be used to iterate through the collection.</returns>
        IEnumerator<CycleInstance> IEnumerable<CycleInstance>.GetEnumerator()
        {
            // Explicit implementation, reachable only through the interface or foreach. It
            // enumerates the live inner list, so changing the list during a foreach throws
            // InvalidOperationException.
            return CycleInstanceList.GetEnumerator();
        }

        /// <summary>Returns an enumerator that iterates through the collection.</summary>
        /// <returns>An enumerator that can be used to iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return CycleInstanceList.GetEnumerator();
        }
    }
}
