/*
 * The abstract base of the five key subclasses listed above. The KnownType list lets the data
 * contract serializer restore the concrete subclass wherever a member is declared as this base
 * type.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveFilter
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
        /// The setter is internal, so only code in the same assembly can set the flag, such as the
        /// static factories of the subclasses. It starts false.
        /// </summary>
        [DataMember]
        public virtual bool IsMissingInjection {
            get;
            internal set;
        }

    }
}
