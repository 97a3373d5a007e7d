/*
 * Abstract base of all curve filter keys. The KnownType list names the five concrete key classes,
 * so a key stored as this base type can be read back as its real subclass.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    [KnownType(typeof(CurveFilterSectionItemStringKeyEntity))]
    [KnownType(typeof(CurveFilterSectionItemFloatKeyEntity))]
    [KnownType(typeof(CurveFilterSectionItemIntegerKeyEntity))]
    [KnownType(typeof(CurveFilterSectionItemConcentrationsKeyEntity))]
    [KnownType(typeof(CurveFilterSectionItemEnumKeyEntity))]
    public abstract class CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// Only code in this assembly can set this flag. In the shown code only the subclasses'
        /// Create factory methods set it, and every other construction leaves it false.
        /// </summary>
        [DataMember]
        public virtual bool IsMissingInjection { get; internal set; }
    }
}
