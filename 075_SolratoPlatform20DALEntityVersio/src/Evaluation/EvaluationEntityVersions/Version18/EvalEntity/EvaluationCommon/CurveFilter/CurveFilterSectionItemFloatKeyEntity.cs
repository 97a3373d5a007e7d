/*
 * Defines a filter item key holding an optional float. Its factory also sets the inherited
 * missing-injection flag.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionItemFloatKeyEntity : CurveFilterSectionItemKeyEntity
    {
        public CurveFilterSectionItemFloatKeyEntity(float? value)
        {
            Value = value;
        }

        /// <summary>
        /// Uses an object initializer because IsMissingInjection has only an internal setter and no
        /// constructor parameter.
        /// </summary>
        public static CurveFilterSectionItemFloatKeyEntity CreateCurveFilterSectionItemFloatKeyEntity(float? value, bool isMissingInjection)
        {
            return new CurveFilterSectionItemFloatKeyEntity(value){IsMissingInjection=isMissingInjection};
        }

        [DataMember]
        public float? Value { get; set; }
    }
}
