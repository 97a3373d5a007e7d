/*
 * A filter item key holding a nullable float. Its factory builds the key and sets
 * IsMissingInjection in one step.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContractAttribute]
    public class CurveFilterSectionItemFloatKeyEntity : CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// Null is stored as a key value in its own right, distinct from every number, including
        /// zero.
        /// </summary>
        public CurveFilterSectionItemFloatKeyEntity(float? value)
        {
            Value = value;
        }

        public static CurveFilterSectionItemFloatKeyEntity CreateCurveFilterSectionItemFloatKeyEntity(float? value,
            bool isMissingInjection)
        {
            return new CurveFilterSectionItemFloatKeyEntity(value){IsMissingInjection = isMissingInjection};
        }

        [DataMemberAttribute]
        public float? Value { get; set; }
    }
}
