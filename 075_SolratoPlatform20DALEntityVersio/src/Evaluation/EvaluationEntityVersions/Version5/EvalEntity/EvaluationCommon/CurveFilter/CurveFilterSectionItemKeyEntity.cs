/*
 * Abstract base class for curve filter item keys. It is serialized as a DataContract, and the
 * KnownType list names the five key subclasses so they can be read and written through the base
 * type.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.CurveFilter
{
    using System.Runtime.Serialization;

    [KnownType(typeof(CurveFilterSectionItemStringKeyEntity))]
    [KnownType(typeof(CurveFilterSectionItemFloatKeyEntity))]
    [KnownType(typeof(CurveFilterSectionItemIntegerKeyEntity))]
    [KnownType(typeof(CurveFilterSectionItemConcentrationsKeyEntity))]
    [KnownType(typeof(CurveFilterSectionItemEnumKeyEntity))]
    [DataContract]
    public abstract class CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// The setter is internal, so code outside this assembly can only read the flag.
        /// DataContractSerializer can still set it. The property is virtual, so subclasses may
        /// override it.
        /// </summary>
        [DataMember]
        public virtual bool IsMissingInjection { get; internal set; }
    }
}
