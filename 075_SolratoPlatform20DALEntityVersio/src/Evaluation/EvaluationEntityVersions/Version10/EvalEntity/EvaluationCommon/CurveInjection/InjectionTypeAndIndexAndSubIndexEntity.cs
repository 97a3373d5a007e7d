/*
 * Identifies one sub-injection by the parent injection's type and index, the position of this
 * sub-injection, and how many sub-injections there are.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version10.EvalEntity.EvaluationCommon.CurveInjection
{
    [DataContract]
    public class InjectionTypeAndIndexAndSubIndexEntity
    {
        /// <summary>
        /// Values are stored as given, so keeping SubInjectionIndex consistent with
        /// SubInjectionCount is up to the caller. No parameterless constructor is needed for
        /// deserialization, because DataContractSerializer does not call constructors.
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
