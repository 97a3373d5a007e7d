/*
 * Refines an injection type and index with a sub-injection position and count, serialized as a
 * data contract.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version6.EvalEntity.EvaluationCommon.CurveInjection
{
    [DataContract]
    public class InjectionTypeAndIndexAndSubIndexEntity
    {
        /// <summary>
        /// Keeps the given entity by reference and stores both numbers as passed, without checking
        /// the index against the count.
        /// </summary>
        public InjectionTypeAndIndexAndSubIndexEntity(InjectionTypeAndIndexEntity injectionTypeAndIndexEntity, int subInjectionIndex, int subInjectionCount)
        {
            InjectionTypeAndIndexEntity = injectionTypeAndIndexEntity;
            this.SubInjectionIndex = subInjectionIndex;
            this.SubInjectionCount = subInjectionCount;
        }

        [DataMember]
        public InjectionTypeAndIndexEntity InjectionTypeAndIndexEntity { get; set; }

        [DataMember]
        public int SubInjectionIndex { get; set; }

        [DataMember]
        public int SubInjectionCount { get; set; }
    }
}
