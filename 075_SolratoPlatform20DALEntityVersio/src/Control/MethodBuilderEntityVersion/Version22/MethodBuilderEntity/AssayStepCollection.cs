/*
 * Wraps a List<AssayStep> so a set of steps serializes under the contract name AssayStepList,
 * while callers can index, count and enumerate it directly; each of those operations forwards to
 * StepList.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity
{
    /// <summary>
    /// The constructor creates StepList; the indexer, Count and enumeration throw while StepList
    /// is null.
    /// </summary>
    [DataContract(Name = "AssayStepList")]
    public class AssayStepCollection : IEnumerable<AssayStep>
    {
        [DataMember]
        public List<AssayStep> StepList { get; set; }

        /// <summary>
        /// DataContractSerializer does not run this constructor when reading, so a payload without
        /// StepList leaves it null.
        /// </summary>
        public AssayStepCollection()
        {
            StepList = new List<AssayStep>();
        }

        public AssayStep this[int index]
        {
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

        public int Count => StepList.Count;
    }
}
