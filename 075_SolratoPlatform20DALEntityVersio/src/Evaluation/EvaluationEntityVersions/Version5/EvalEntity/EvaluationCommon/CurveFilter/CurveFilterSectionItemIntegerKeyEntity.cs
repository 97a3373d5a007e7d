/*
 * A filter item key holding a nullable int. Its factory builds the key and sets IsMissingInjection
 * in one step.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContractAttribute]
    public class CurveFilterSectionItemIntegerKeyEntity : CurveFilterSectionItemKeyEntity
    {   
        /// <summary>
        /// Null is kept as its own key value, distinct from 0, so a null key and a zero key are
        /// different values.
        /// </summary>
        public CurveFilterSectionItemIntegerKeyEntity(int? value)
        {
            Value = value;
        }

        public static CurveFilterSectionItemIntegerKeyEntity CreateCurveFilterSectionItemIntegerKeyEntity(int? value,
            bool isMissingInjection)
        {
            return new CurveFilterSectionItemIntegerKeyEntity(value){IsMissingInjection = isMissingInjection};
        }

        [DataMemberAttribute]
        public int? Value { get; set; }
    }
}
