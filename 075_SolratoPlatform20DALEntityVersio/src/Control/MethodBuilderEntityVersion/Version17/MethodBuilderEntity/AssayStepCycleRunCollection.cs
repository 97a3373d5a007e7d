/*
 * Holds the cycle instances run for an assay step, serialized as AssayStepCycleRunList. It can be
 * enumerated but has no indexer or count of its own.
 */
using System.Collections.Generic;
using System.Collections;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity
{
    [DataContract(Name = "AssayStepCycleRunList")]
    public sealed class AssayStepCycleRunCollection: IEnumerable<CycleInstance>
    {
        public AssayStepCycleRunCollection()
        {
            CycleInstanceList = new List<CycleInstance>();
        }

        /// <summary>
        /// The setter is private, so callers change the contents through the returned list. The
        /// serializer can still assign the list when reading.
        /// </summary>
        [DataMember]
        public List<CycleInstance> CycleInstanceList { get; private set; }

        #region IEnumerable<CycleInstance> Members

        /// <summary>
        /// Both enumerators are explicit interface implementations. Iteration works through foreach
        /// or LINQ, but the class exposes no public GetEnumerator.
        /// </summary>
        IEnumerator<CycleInstance> IEnumerable<CycleInstance>.GetEnumerator()
        {
            return CycleInstanceList.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return CycleInstanceList.GetEnumerator();
        }

        #endregion
    }
}
