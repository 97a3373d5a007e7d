/*
 * Abstract base of all filter item keys. Its KnownType list names the five concrete key classes,
 * so a key typed as this base can round-trip through data contract serialization.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    [KnownType(typeof(CurveFilterSectionItemStringKeyEntity))]
    [KnownType(typeof(CurveFilterSectionItemFloatKeyEntity))]
    [KnownType(typeof(CurveFilterSectionItemIntegerKeyEntity))]
    [KnownType(typeof(CurveFilterSectionItemConcentrationsKeyEntity))]
    [KnownType(typeof(CurveFilterSectionItemEnumKeyEntity))]
    public abstract class CurveFilterSectionItemKeyEntity
    {
        [DataMember]
        public virtual bool IsMissingInjection { get; internal set; }
    }
}
