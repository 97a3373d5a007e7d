/*
 * Wraps a serializable List of AssayStep and adds an indexer, a Count and enumeration, each of
 * which passes straight to StepList.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version7.MethodBuilderEntity
{
    /// <summary>
    /// The contract is named AssayStepList, and the KnownType entry lets entries in StepList be
    /// AssayStepImmobilization instances.
    /// </summary>
    [DataContract(Name = "AssayStepList")]
    [KnownType(typeof(AssayStepImmobilization))]
    public class AssayStepCollection : IEnumerable<AssayStep>
    {
        #region IEnumerable Members

        [DataMember]
        public List<AssayStep> StepList { get; set; }

        /// <summary>
        /// Runs only when code creates the collection; the DataContract serializer builds instances
        /// without calling constructors, so after a read StepList is whatever was stored.
        /// </summary>
        public AssayStepCollection()
        {
            StepList = new List<AssayStep>();
        }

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
            get { return StepList.Count(); }
        }

        #endregion
    }
}
