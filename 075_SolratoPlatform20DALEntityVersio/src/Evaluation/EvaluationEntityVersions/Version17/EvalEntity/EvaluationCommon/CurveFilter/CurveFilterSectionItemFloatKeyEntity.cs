/*
 * Filter item key that holds a nullable float, where null is a valid key value. The public
 * constructor leaves IsMissingInjection untouched, while the static factory sets it in the same
 * expression.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter {
    [DataContract]
    public class CurveFilterSectionItemFloatKeyEntity : CurveFilterSectionItemKeyEntity {
        public CurveFilterSectionItemFloatKeyEntity(float? value) {
            Value = value;
        }

        public static CurveFilterSectionItemFloatKeyEntity CreateCurveFilterSectionItemFloatKeyEntity(float? value, bool isMissingInjection) {
            return new CurveFilterSectionItemFloatKeyEntity(value) { IsMissingInjection = isMissingInjection };
        }

        [DataMember]
        public float? Value { get; set; }
    }
}
