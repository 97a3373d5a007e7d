/*
 * Filter key holding a nullable float. Null is a valid key value, and the factory also sets the
 * missing-injection flag, which the public constructor leaves false.
 */
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version8.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionItemFloatKeyEntity : CurveFilterSectionItemKeyEntity
    {
        public CurveFilterSectionItemFloatKeyEntity(float? value)
        {
            Value = value;
        }

        public static CurveFilterSectionItemFloatKeyEntity CreateCurveFilterSectionItemFloatKeyEntity(float? value, bool isMissingInjection)
        {
            return new CurveFilterSectionItemFloatKeyEntity(value) {IsMissingInjection = isMissingInjection};
        }

        [DataMember]
        public float? Value { get; set; }
    }
}
