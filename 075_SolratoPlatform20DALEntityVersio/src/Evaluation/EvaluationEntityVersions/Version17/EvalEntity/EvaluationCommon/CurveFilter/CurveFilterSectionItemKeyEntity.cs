using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    /// Represents a CurveFilterSectionItemKey.
    /// </summary>
    [DataContract]
    [KnownType(typeof(CurveFilterSectionItemStringKeyEntity))]
    [KnownType(typeof(CurveFilterSectionItemFloatKeyEntity))]
    [KnownType(typeof(CurveFilterSectionItemIntegerKeyEntity))]
    [KnownType(typeof(CurveFilterSectionItemConcentrationsKeyEntity))]
    [KnownType(typeof(CurveFilterSectionItemEnumKeyEntity))]
    public abstract class CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// Gets a value indicating whether the entity has missing injection.
        /// </summary>
        [DataMember]
        public virtual bool IsMissingInjection { get; internal set; }
    }
}
