/*
 * Serializable key for one sub-injection: it wraps an injection type-and-index key together with
 * the sub-injection's position and the number of sub-injections in that injection.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version2.EvalEntity.EvaluationCommon.CurveInjection
{
    [DataContract]
    public class InjectionTypeAndIndexAndSubIndexEntity
    {
        /// <summary>
        /// Values are stored as given, with no check that SubInjectionIndex lies below
        /// SubInjectionCount.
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
