/*
 * Wraps a list of assay steps so it serializes under the contract name AssayStepList, while
 * callers can index, count and enumerate it like a sequence. Every member reads straight through
 * to StepList.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity
{    
    [DataContract(Name = "AssayStepList")]
    [KnownType(typeof(AssayStepImmobilization))]
    public class AssayStepCollection : IEnumerable<AssayStep>
    {
        [DataMember]
        public List<AssayStep> StepList { get; set; } 
        
        /// <summary>
        /// StepList is never created here, so the indexer, both enumerators and Count throw
        /// NullReferenceException until it is assigned or deserialized. An index outside 0..Count-1
        /// throws from List itself.
        /// </summary>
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

        public int Count
        {
            get { return StepList.Count(); }
        }
    }
}
