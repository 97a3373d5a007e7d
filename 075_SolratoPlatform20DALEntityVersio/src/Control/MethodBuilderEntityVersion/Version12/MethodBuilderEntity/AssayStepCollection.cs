using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity
{
    /// <summary>
    /// Holds the list of assay steps used in an assay.
    /// </summary>
    [DataContract(Name = "AssayStepList")]
    [KnownType(typeof(AssayStepImmobilization))]
    public class AssayStepCollection : IEnumerable<AssayStep>
    {
        /// <summary>
        /// Gets or sets the list of assay steps of this assay.
        /// </summary>
        [DataMember]
        public List<AssayStep> StepList { get; set; }

        public AssayStepCollection()
        {
            StepList = new List<AssayStep>();
        }

        /// <summary>
        /// Gets or sets assay step by index.
        /// </summary>
        /// <param name="index">The index to address the assay step.</param>
        /// <returns>The indexed assay step</returns>
        public AssayStep this[int index]
        {
            // If StepList is null (read without the list) this throws a null reference exception,
            // and an index outside 0 to Count - 1 throws an out-of-range exception.
            get { return StepList[index]; }
            // Replaces the step in place without changing Count, and the same index rules as the
            // getter apply.
            set { StepList[index] = value; }
        }

        /// <summary>
        /// Returns the Ienumerator of the StepList.
        /// </summary>
        /// <returns></returns>
        public IEnumerator<AssayStep> GetEnumerator()
        {
            // Enumeration needs StepList to be set; a file without the member leaves it null and
            // this call throws.
            return StepList.GetEnumerator();
        }

        /// <summary>
        /// Returns the IEnumerator of the StepList.
        /// </summary>
        /// <returns></returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return StepList.GetEnumerator();
        }

        /// <summary>
        /// Returns the number of AssaySteps
        /// </summary>
        public int Count
        {
            // This uses the LINQ Count extension, which gives the list count here; it throws when
            // StepList is null, just as the indexer does.
            get { return StepList.Count(); }
        }
    }
}
