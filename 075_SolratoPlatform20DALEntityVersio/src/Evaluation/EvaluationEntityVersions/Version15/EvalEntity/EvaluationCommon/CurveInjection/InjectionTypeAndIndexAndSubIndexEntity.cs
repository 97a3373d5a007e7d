/*
 * Serializable reference to a sub-injection: an injection type-and-index entity, the
 * sub-injection's index and the total sub-injection count. All three values come from the single
 * constructor. There is no parameterless constructor, which the data contract serializer does not
 * require.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveInjection
{
    [DataContract]
    public class InjectionTypeAndIndexAndSubIndexEntity
    {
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
