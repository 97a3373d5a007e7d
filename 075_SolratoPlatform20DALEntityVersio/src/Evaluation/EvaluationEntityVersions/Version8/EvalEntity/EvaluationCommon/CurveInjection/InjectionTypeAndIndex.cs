/*
 * Identifies injections. An injection type plus index is the basic key; the sub-index variant
 * wraps that key and adds a sub-injection position and count; a pair of such keys names a variable
 * injection and a response injection. Only the sub-index class is a data contract.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.CurveInjection
{
    [DataContract]
    public class InjectionTypeAndIndexAndSubIndexEntity
    {
        /// <summary>
        /// Stores the given index and count as passed; no check ties the index to the count.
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

    /// <summary>
    /// Plain key with type defaults: Index 0 and the type's default InjectionType.
    /// </summary>
    public class InjectionTypeAndIndexEntity
    {
        public InjectionTypeDal InjectionType { get; set; }
        public int Index { get; set; }
    }

    /// <summary>
    /// Both references are null until assigned.
    /// </summary>
    public class VariableAndResponseInjectionsEntity
    {
        public InjectionTypeAndIndexEntity VariableInjection { get; set; }
        public InjectionTypeAndIndexEntity ResponseInjection { get; set; }
    }
}
