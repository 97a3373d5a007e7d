/*
 * Filter item key holding a nullable float.
 */
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionItemFloatKeyEntity : CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// Leaves IsMissingInjection false. Outside this assembly, only the factory below can set
        /// it to true.
        /// </summary>
        public CurveFilterSectionItemFloatKeyEntity(float? value)
        {
            Value = value;
        }


        public static CurveFilterSectionItemFloatKeyEntity CreateCurveFilterSectionItemFloatKeyEntity(float? value, bool isMissingInjection)
        {
            return new CurveFilterSectionItemFloatKeyEntity(value) {IsMissingInjection = isMissingInjection};
        }


        /// <summary>
        /// Null is kept as a key value of its own.
        /// </summary>
        [DataMember]
        public float? Value { get; set; }
    }
}
