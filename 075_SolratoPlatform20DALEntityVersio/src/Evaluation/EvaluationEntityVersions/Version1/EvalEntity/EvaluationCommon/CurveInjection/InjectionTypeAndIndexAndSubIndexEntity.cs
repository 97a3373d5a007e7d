/*
 * Extends an injection reference with the position of a sub-injection and the total number of
 * sub-injections; all three are serialized as data members.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version1.EvalEntity.EvaluationCommon.CurveInjection
{
    [DataContract]
    public class InjectionTypeAndIndexAndSubIndexEntity
    {
        /// <summary>
        /// Keeps the given reference rather than a copy, so later edits to that object show
        /// through. The index and the count are stored as given, without being compared to each
        /// other.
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

        #region properties
        
        [DataMember]
        public InjectionTypeAndIndexEntity InjectionTypeAndIndexEntity { get; set; }

        [DataMember]
        public int SubInjectionIndex { get; set; }

        [DataMember]
        public int SubInjectionCount { get; set; }

        #endregion
    }
}
