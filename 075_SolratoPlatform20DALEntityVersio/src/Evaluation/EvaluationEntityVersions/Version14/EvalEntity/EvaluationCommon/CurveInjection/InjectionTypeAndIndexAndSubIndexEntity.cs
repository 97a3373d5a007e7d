/*
 * Serializable reference to a sub-injection: an InjectionTypeAndIndexEntity plus a sub-injection
 * index and a sub-injection count. The only constructor sets all three, storing them as given
 * without comparing the index to the count.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version14.EvalEntity.EvaluationCommon.CurveInjection
{
    [DataContract]
    [Serializable]
    public class InjectionTypeAndIndexAndSubIndexEntity
    {
        public InjectionTypeAndIndexAndSubIndexEntity(InjectionTypeAndIndexEntity injectionTypeAndIndexEntity, int subInjectionIndex, int subInjectionCount)
        {
            this.InjectionTypeAndIndexEntity = injectionTypeAndIndexEntity;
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
