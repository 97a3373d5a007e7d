/*
 * Wraps a serializable list of assay steps so it can be indexed, counted and enumerated like a
 * collection. The indexer, both enumerators and Count all delegate to the one StepList, so any
 * list assigned to that property is what callers see.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity
{
    /// <summary>
    /// Without this attribute, a derived AssayStepImmobilization stored in StepList could not be
    /// read back by the data contract serializer, because the list is typed as the base AssayStep.
    /// </summary>
    [DataContract(Name = "AssayStepList")]
    [KnownType(typeof(AssayStepImmobilization))]
    public class AssayStepCollection : IEnumerable<AssayStep>
    {
        [DataMember]
        public List<AssayStep> StepList { get; set; }

        public AssayStepCollection()
        {
            // The data contract serializer does not run constructors, so after deserialization
            // StepList holds only what the data supplied.
            StepList = new List<AssayStep>();
        }

        public AssayStep this[int index]
        {
            get
            {
                // Index rules are the list's own: an index below 0 or at or beyond Count throws
                // ArgumentOutOfRangeException.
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
                // LINQ Count() on a List returns the list's own count, so this does not walk the
                // steps.
                return StepList.Count();
            }
        }

    }
}
