/*
 * Wraps a list of assay steps as a serializable contract named AssayStepList. Index access,
 * enumeration and Count all forward to StepList.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;

using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity
{
    /// <summary>
    /// KnownType lets StepList hold AssayStepImmobilization objects in place of plain AssayStep
    /// objects when serialized.
    /// </summary>
    [DataContract(Name = "AssayStepList")]
    [KnownType(typeof(AssayStepImmobilization))]
    public class AssayStepCollection : IEnumerable<AssayStep>
    {
        /// <summary>
        /// Created empty by the constructor. The indexer, enumeration and Count throw while StepList
        /// is null.
        /// </summary>
        [DataMember]
        public List<AssayStep> StepList { get; set; }

        public AssayStepCollection() { StepList = new List<AssayStep>(); }

        public AssayStep this[int index]
        {
            get => StepList[index];
            set => StepList[index] = value;
        }

        public IEnumerator<AssayStep> GetEnumerator() { return StepList.GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return StepList.GetEnumerator(); }

        /// <summary>
        /// Count() is the LINQ extension, which for a List returns the list's own Count.
        /// </summary>
        public int Count => StepList.Count();
    }
}
