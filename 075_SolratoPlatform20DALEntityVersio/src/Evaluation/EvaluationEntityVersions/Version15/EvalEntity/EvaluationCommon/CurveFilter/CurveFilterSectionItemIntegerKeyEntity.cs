/*
 * Filter key holding an optional integer value, which may be null.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionItemIntegerKeyEntity : CurveFilterSectionItemKeyEntity
    {
        public CurveFilterSectionItemIntegerKeyEntity(int? value)
        {
            Value = value;
        }

        /// <summary>
        /// Creates the key and sets IsMissingInjection through the internal setter. The plain
        /// public constructor leaves that flag false.
        /// </summary>
        public static CurveFilterSectionItemIntegerKeyEntity CreateCurveFilterSectionItemIntegerKeyEntity(int? value,
            bool isMissingInjection) => new CurveFilterSectionItemIntegerKeyEntity(value) {IsMissingInjection = isMissingInjection};

        [DataMember]
        public int? Value { get; set; }
    }
}
