/*
 * Abstract base of every curve filter item key. It carries the missing-injection flag and declares
 * the concrete key types that serialization may meet.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Enums;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveFilter
{
    /// <summary>
    /// KnownType lists all five derived key classes, so a property typed as this base class can be
    /// serialized and read back as any of them.
    /// </summary>
    [DataContract, KnownType(typeof(CurveFilterSectionItemStringKeyEntity)), KnownType(typeof(CurveFilterSectionItemFloatKeyEntity)), KnownType(typeof(CurveFilterSectionItemIntegerKeyEntity)), KnownType(typeof(CurveFilterSectionItemConcentrationsKeyEntity)), KnownType(typeof(CurveFilterSectionItemEnumKeyEntity))]
    public abstract class CurveFilterSectionItemKeyEntity
    {
        protected CurveFilterSectionItemKeyEntity() { }

        /// <summary>
        /// The setter is internal, so only code in this assembly, such as the key factories, can
        /// change the flag. It is marked virtual, so a derived key may override it.
        /// </summary>
        [DataMember]
        public virtual bool IsMissingInjection { get; internal set; }
    }
}
