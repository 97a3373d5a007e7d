/*
 * Pairs an injection type and index with a position among sub-injections; the sole constructor
 * sets all three values, and all three are serialized as data members.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.CurveInjection
{
    [DataContract]
    public class InjectionTypeAndIndexAndSubIndexEntity
    {
        /// <summary>
        /// No check relates the values, so subInjectionIndex may equal or exceed subInjectionCount,
        /// and a null injectionTypeAndIndexEntity is stored as given.
        /// </summary>
        public InjectionTypeAndIndexAndSubIndexEntity(
            InjectionTypeAndIndexEntity injectionTypeAndIndexEntity,
            int subInjectionIndex,
            int subInjectionCount)
        {
            InjectionTypeAndIndexEntity = injectionTypeAndIndexEntity;
            SubInjectionIndex = subInjectionIndex;
            SubInjectionCount = subInjectionCount;
        }

        /// <summary>
        /// InjectionType and Index
        /// </summary>
        [DataMember]
        public InjectionTypeAndIndexEntity InjectionTypeAndIndexEntity { get; set; }


        /// <summary>
        /// Sub injection index
        /// </summary>
        [DataMember]
        public int SubInjectionIndex { get; set; }

        /// <summary>
        /// Sub injection count
        /// </summary>
        [DataMember]
        public int SubInjectionCount { get; set; }
    }
}
