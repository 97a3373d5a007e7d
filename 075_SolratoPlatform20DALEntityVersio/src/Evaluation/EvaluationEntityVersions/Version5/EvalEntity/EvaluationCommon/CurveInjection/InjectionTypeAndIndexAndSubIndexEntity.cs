/*
 * Narrows an injection reference down to one sub-injection by adding that sub-injection's position
 * and the number of sub-injections. The constructor takes all three values together and stores
 * them as given. Nothing here keeps SubInjectionIndex below SubInjectionCount.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.CurveInjection
{
    [DataContractAttribute]
    public class InjectionTypeAndIndexAndSubIndexEntity
    {
        public InjectionTypeAndIndexAndSubIndexEntity(InjectionTypeAndIndexEntity injectionTypeAndIndexEntity, int subInjectionIndex, int subInjectionCount)
        {
            InjectionTypeAndIndexEntity = injectionTypeAndIndexEntity;
            SubInjectionIndex = subInjectionIndex;
            SubInjectionCount = subInjectionCount;
        }

        [DataMemberAttribute]
        public InjectionTypeAndIndexEntity InjectionTypeAndIndexEntity { get; set; }

        [DataMemberAttribute]
        public int SubInjectionIndex { get; set; }

        [DataMemberAttribute]
        public int SubInjectionCount { get; set; }
    }
}
