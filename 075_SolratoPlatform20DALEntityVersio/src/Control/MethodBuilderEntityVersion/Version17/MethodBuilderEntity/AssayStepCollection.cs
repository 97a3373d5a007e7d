/*
 * Wraps a list of assay steps under the contract name AssayStepList so the steps can be enumerated
 * with foreach and indexed directly. Every member forwards to StepList.
 */
using System.Collections.Generic;
using System.Linq;
using System.Collections;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity
{
    [DataContract(Name = "AssayStepList")]
    public class AssayStepCollection : IEnumerable<AssayStep>
    {
        #region Properties

        /// <summary>
        /// The constructor creates this list. A read instance without it makes the indexer,
        /// enumerator and Count throw.
        /// </summary>
        [DataMember]
        public List<AssayStep> StepList { get; set; }

        public AssayStepCollection()
        {
            StepList = new List<AssayStep>();
        }

        #endregion

        #region Indexers

        /// <summary>
        /// Forwards to the list, so an index below zero, or at or past Count, throws
        /// ArgumentOutOfRangeException. The setter replaces an existing entry and never appends.
        /// </summary>
        public AssayStep this[int index]
        {
            get { return StepList[index]; }
            set { StepList[index] = value; }
        }

        #endregion

        public IEnumerator<AssayStep> GetEnumerator()
        {
            return StepList.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return StepList.GetEnumerator();
        }

        #region Methods

        /// <summary>
        /// Enumerable.Count on a List reads the list's own Count rather than walking the items, so
        /// this costs the same as StepList.Count.
        /// </summary>
        public int Count
        {
            get { return StepList.Count(); }
        }

        #endregion
    }
}
