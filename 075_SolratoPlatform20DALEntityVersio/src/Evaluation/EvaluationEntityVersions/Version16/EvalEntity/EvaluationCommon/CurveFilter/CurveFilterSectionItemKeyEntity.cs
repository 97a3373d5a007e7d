namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveFilter
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Model for holding <see cref="CurveFilterSectionItemKeyEntity"/>.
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
        /// Gets a value indicating whether this instance is missing injection.
        /// </summary>
        /// <value><c>true</c> if this instance is missing injection; otherwise, <c>false</c>.</value>
        [DataMember]
        public virtual bool IsMissingInjection { get; internal set; }
    }
}
