/*
 * Filter item key holding an optional integer value.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionItemIntegerKeyEntity : CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// Leaves IsMissingInjection false; use the factory below to set it.
        /// </summary>
        public CurveFilterSectionItemIntegerKeyEntity(int? value)
        {
            Value = value;
        }

        /// <summary>
        /// Builds the same key and also sets IsMissingInjection, whose internal setter is reachable
        /// from here.
        /// </summary>
        public static CurveFilterSectionItemIntegerKeyEntity CreateCurveFilterSectionItemIntegerKeyEntity(int? value, bool isMissingInjection)
        {
            return new CurveFilterSectionItemIntegerKeyEntity(value){IsMissingInjection = isMissingInjection};
        }

        [DataMember]
        public int? Value { get; set; }
    }
}
