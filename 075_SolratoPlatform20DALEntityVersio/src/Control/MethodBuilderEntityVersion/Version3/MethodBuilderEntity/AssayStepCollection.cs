/*
 * Wraps a list of assay steps so that it is stored as "AssayStepList" and can be indexed, counted
 * and enumerated directly. Every member forwards to StepList, and the KnownType entry lets
 * AssayStepImmobilization objects be read into it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity
{
    [DataContract(Name = "AssayStepList")]
    [KnownType(typeof(Immobilization.AssayStepImmobilization))]
    public class AssayStepCollection : IEnumerable<AssayStep>
    {
        /// <summary>
        /// The constructor fills this; data read without it leaves it null, and then indexer,
        /// Count and enumeration throw.
        /// </summary>
        [DataMember]
        public List<AssayStep> StepList { get; set; }

        public AssayStepCollection()
        {
            StepList = new List<AssayStep>();
        }

        public AssayStep this[int index]
        {
            // Indexes straight into StepList, so an index outside 0 to Count-1 throws
            // ArgumentOutOfRangeException.
            get { return StepList[index]; }
            set { StepList[index] = value; }
        }

        public IEnumerator<AssayStep> GetEnumerator()
        {
            return StepList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return StepList.GetEnumerator();
        }

        /// <summary>
        /// The LINQ Count() uses the list's own Count property, so nothing is enumerated.
        /// </summary>
        public int Count => StepList.Count();
    }
}
