using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.CurveInjection
{
    /// <summary>
    /// Marked as a data contract, so construction during reading needs no default constructor.
    /// </summary>
    [DataContract]
    public class InjectionTypeAndIndexAndSubIndexEntity
    {
        public InjectionTypeAndIndexAndSubIndexEntity(InjectionTypeAndIndexEntity injectionTypeAndIndexEntity,
            int subInjectionIndex,
            int subInjectionCount)
        {
            InjectionTypeAndIndexEntity = injectionTypeAndIndexEntity;
            // Position of this sub-injection among SubInjectionCount sub-injections.
            SubInjectionIndex = subInjectionIndex;
            SubInjectionCount = subInjectionCount;
        }

        /// <summary>
        /// Gets or sets the injection type and index
        /// </summary>
        [DataMember]
        public InjectionTypeAndIndexEntity InjectionTypeAndIndexEntity { get; set; }

        /// <summary>
        /// Gets or sets the SubInjection Index
        /// </summary>
        [DataMember]
        public int SubInjectionIndex { get; set; }

        /// <summary>
        /// Gets or sets the SubInjection Count
        /// </summary>
        [DataMember]
        public int SubInjectionCount { get; set; }
        
    }
}
