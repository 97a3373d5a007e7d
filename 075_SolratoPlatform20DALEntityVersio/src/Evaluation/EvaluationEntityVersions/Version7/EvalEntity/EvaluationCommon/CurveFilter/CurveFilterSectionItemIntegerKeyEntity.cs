/*
 * Filter item key holding a nullable integer.
 */
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionItemIntegerKeyEntity : CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// Leaves IsMissingInjection false. Outside this assembly, only the factory below can set
        /// it to true.
        /// </summary>
        public CurveFilterSectionItemIntegerKeyEntity(int? value)
        {
            Value = value;
        }


        public static CurveFilterSectionItemIntegerKeyEntity CreateCurveFilterSectionItemIntegerKeyEntity(int? value, bool isMissingInjection)
        {
            return new CurveFilterSectionItemIntegerKeyEntity(value) {IsMissingInjection = isMissingInjection};
        }


        /// <summary>
        /// Null is kept as a key value of its own.
        /// </summary>
        [DataMember]
        public int? Value { get; set; }
    }
}
