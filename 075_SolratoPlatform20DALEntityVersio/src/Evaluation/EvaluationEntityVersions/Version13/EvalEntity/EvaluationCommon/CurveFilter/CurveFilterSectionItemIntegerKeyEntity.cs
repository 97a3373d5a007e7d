/*
 * A filter item key that holds a nullable int, so a null value is itself a valid key. It is
 * serialized as a data contract. The public constructor leaves IsMissingInjection false, while the
 * static factory takes that flag as well and sets it.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version13.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionItemIntegerKeyEntity : CurveFilterSectionItemKeyEntity
    {
        public CurveFilterSectionItemIntegerKeyEntity(int? value)
        {
            Value = value;
        }

        public static CurveFilterSectionItemIntegerKeyEntity
            CreateCurveFilterSectionItemIntegerKeyEntity(int? value, bool isMissingInjection)
        {
            return new CurveFilterSectionItemIntegerKeyEntity(value) { IsMissingInjection=isMissingInjection};
        }

        [DataMember]
        public int? Value { get; set; }
    }
}
