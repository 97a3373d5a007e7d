/*
 * Identifies a sub-injection by pairing an injection type and index with a sub-injection index and
 * the count of sub-injections, all serialized as data members.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.CurveInjection
{
    [DataContract]
    public class InjectionTypeAndIndexAndSubIndexEntity
    {
        /// <summary>
        /// Keeps the passed injection entity as a reference, so later changes to that object show
        /// through here; the index is not checked against the count.
        /// </summary>
        public InjectionTypeAndIndexAndSubIndexEntity(InjectionTypeAndIndexEntity injectionTypeAndIndexEntity, 
                                                                        int subInjectionIndex, int subInjectionCount)
        {
            InjectionTypeAndIndexEntity = injectionTypeAndIndexEntity;
            SubInjectionIndex = subInjectionIndex;
            SubInjectionCount = subInjectionCount;
        }

        [DataMember]
        public InjectionTypeAndIndexEntity InjectionTypeAndIndexEntity { get; set; }       
        [DataMember]
        public int SubInjectionIndex { get; set; }       
        [DataMember]
        public int SubInjectionCount { get; set; }
    }
}
