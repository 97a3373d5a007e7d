/*
 * Wraps a List<AssayStep> so that a step list serializes under the contract name AssayStepList and
 * can still be indexed, counted and enumerated like a list. The indexer, Count and both
 * enumerators all forward to StepList. AssayStepImmobilization is registered as a known type, so
 * items of that type can stand in the list.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;
    using Immobilization;

    [DataContract(Name = "AssayStepList")]
    [KnownType(typeof(AssayStepImmobilization))]
    public class AssayStepCollection : IEnumerable<AssayStep>
    {
        /// <summary>
        /// The constructor sets StepList, so the indexer, Count and enumeration throw only on an
        /// instance read without the list.
        /// </summary>
        [DataMember]
        public List<AssayStep> StepList { get; set; }

        public AssayStepCollection()
        {
            StepList = new List<AssayStep>();
        }

        /// <summary>
        /// An index outside 0..Count-1 throws from List&lt;T&gt;; the setter replaces an existing
        /// element and cannot append.
        /// </summary>
        public AssayStep this[int index]
        {
            get
            {
                return StepList[index];
            }
            set
            {
                StepList[index] = value;
            }
        }

        public IEnumerator<AssayStep> GetEnumerator()
        {
            return StepList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return StepList.GetEnumerator();
        }

        public int Count
        {
            get
            {
                // This is the LINQ Count(), which for a List<T> returns the list's own Count.
                return StepList.Count();
            }
        }
    }
}
