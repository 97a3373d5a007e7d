/*
 * Data contract extending an injection type and index with a sub-injection position and the number
 * of sub-injections.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version4.EvalEntity.EvaluationCommon.CurveInjection
{
    [DataContract]
    public class InjectionTypeAndIndexAndSubIndexEntity
    {
        /// <summary>
        /// Stores the given entity reference as is and does not check that subInjectionIndex lies
        /// within subInjectionCount or that either value is non-negative.
        /// </summary>
        public InjectionTypeAndIndexAndSubIndexEntity(InjectionTypeAndIndexEntity injectionTypeAndIndexEntity, int subInjectionIndex, int subInjectionCount)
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
