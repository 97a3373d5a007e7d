/*
 * Wraps plain lists of cycle instances and assay steps in data contracts, so each serializes under
 * its own contract name while callers can still enumerate it directly. Both collections hand back
 * the inner list's own enumerator. The step collection also adds an indexer and a count over that
 * same list. The constructors start with empty lists, so a freshly built collection enumerates as
 * empty.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Commands;
using System.Collections;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity
{
    [DataContract(Name = "AssayStepCycleRunList")]
    public sealed class AssayStepCycleRunCollection : IEnumerable<CycleInstance>
    {
        public AssayStepCycleRunCollection()
        {
            CycleInstanceList = new List<CycleInstance>();
        }

        /// <summary>
        /// The setter is private, so outside the constructor only the serializer replaces this
        /// list. Deserialization does not run the constructor, so this list holds whatever the
        /// stored data holds.
        /// </summary>
        [DataMember]
        public List<CycleInstance> CycleInstanceList { get; private set; }

        // -- IEnumerable

        IEnumerator<CycleInstance> IEnumerable<CycleInstance>.GetEnumerator()
        {
            // This is an explicit implementation, so it is reached through the interface, as
            // foreach does.
            return CycleInstanceList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return CycleInstanceList.GetEnumerator();
        }
    }

    /// <summary>
    /// Defines a collection of assay steps.
    /// </summary>
    [DataContract(Name = "AssayStepList")]
    public class AssayStepCollection : IEnumerable<AssayStep>
    {
        /// <summary>
        /// Gets or sets the assay step list.
        /// </summary>
        [DataMember]
        public List<AssayStep> StepList { get; set; }

        public AssayStepCollection()
        {
            StepList = new List<AssayStep>();
        }
        
        /// <summary>
        /// Gets the element at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public AssayStep this[int index]
        {
            get
            {
                // An index outside 0 to Count - 1 throws, just as the list does.
                return StepList[index];
            }
            set
            {
                StepList[index] = value;
            }
        }

        // -- IEnumerable

        public IEnumerator<AssayStep> GetEnumerator()
        {
            return StepList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return StepList.GetEnumerator();
        }

        // --

        public int Count
        {
            get
            {
                // The LINQ Count extension on a List gives back the list's own count.
                return StepList.Count();
            }
        }
    }
}
