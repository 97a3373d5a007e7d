/*
 * Wraps an injection type and index together with a position among that injection's
 * sub-injections, so a single data-contract value can address one sub-injection.
 */
using System.Runtime.Serialization;

using System;



namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version12.EvalEntity.EvaluationCommon.CurveInjection
{
    [DataContract]
    public class InjectionTypeAndIndexAndSubIndexEntity
    {
        /// <summary>
        /// Stores all three arguments unchanged. Nothing here checks that SubInjectionIndex is
        /// below SubInjectionCount or that the wrapped entity is non-null.
        /// </summary>
        public InjectionTypeAndIndexAndSubIndexEntity(InjectionTypeAndIndexEntity injectionTypeAndIndexEntity, int subInjectionIndex, int subInjectionCount)
        {
            InjectionTypeAndIndexEntity = injectionTypeAndIndexEntity;
            SubInjectionIndex = subInjectionIndex;
            SubInjectionCount = subInjectionCount;
        }

        /// <summary>
        /// The wrapped InjectionTypeAndIndexEntity has no DataContract attribute, so the serializer
        /// writes it through its public read-write properties.
        /// </summary>
        [DataMember]
        public InjectionTypeAndIndexEntity InjectionTypeAndIndexEntity { get; set; }

        /// <summary>
        /// Sub injection index
        /// </summary>
        [DataMember]
        public int SubInjectionIndex { get; set; }

        /// <summary>
        /// number of sub injections
        /// </summary>
        [DataMember]
        public int SubInjectionCount { get; set; }
    }
}
