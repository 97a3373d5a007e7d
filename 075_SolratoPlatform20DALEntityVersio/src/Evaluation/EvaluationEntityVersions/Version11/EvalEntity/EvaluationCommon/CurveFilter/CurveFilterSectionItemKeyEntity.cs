/*
 * Abstract base for the typed key values of curve filter section items, carrying the
 * missing-injection flag that every subtype shares.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    /// Entity object that contains all parameters for a section item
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
        /// Settable only within this assembly; the subclasses' Create factory methods set it
        /// through an object initializer.
        /// </summary>
        [DataMember]
        public virtual bool IsMissingInjection { get; internal set; }
    }
}
