/*
 * Wraps a List of AssayStep so it serializes under the contract name AssayStepList while callers
 * can index, count and foreach over the steps. Every operation forwards to StepList.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity
{
    /// <summary>
    /// The KnownType entry lets StepList hold AssayStepImmobilization instances through
    /// serialization.
    /// </summary>
    [DataContract(Name = "AssayStepList")]
    [KnownType(typeof(AssayStepImmobilization))]
    public class AssayStepCollection : IEnumerable<AssayStep>
    {
        /// <summary>
        /// Created by the constructor; a read that leaves it null makes the indexer, enumerator and
        /// Count throw.
        /// </summary>
        [DataMember]
        public List<AssayStep> StepList { get; set; }

        public AssayStepCollection()
        {
            StepList = new List<AssayStep>();
        }

        /// <summary>
        /// An out-of-range index throws from the underlying List, on both get and set.
        /// </summary>
        public AssayStep this[int index]
        {
            get
            {
                return StepList[index];
            }
            set
            {
                this.StepList[index] = value;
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

        /// <summary>
        /// Enumerable.Count on a List reads the list's Count property and does not iterate.
        /// </summary>
        public int Count { get { return StepList.Count(); } }
    }
}
