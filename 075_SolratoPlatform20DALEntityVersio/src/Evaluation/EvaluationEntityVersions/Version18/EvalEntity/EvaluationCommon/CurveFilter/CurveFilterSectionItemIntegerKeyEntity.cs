/*
 * Defines a filter item key holding an optional integer. Its factory also sets the inherited
 * missing-injection flag.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionItemIntegerKeyEntity : CurveFilterSectionItemKeyEntity
    {
        public CurveFilterSectionItemIntegerKeyEntity(int? value)
        {
            Value = value;
        }

        /// <summary>
        /// Uses an object initializer because IsMissingInjection has only an internal setter and no
        /// constructor parameter.
        /// </summary>
        public static CurveFilterSectionItemIntegerKeyEntity CreateCurveFilterSectionItemIntegerKeyEntity(int? value, bool isMissingInjection)
        {
            return new CurveFilterSectionItemIntegerKeyEntity(value){IsMissingInjection=isMissingInjection};
        }

        [DataMember]
        public int? Value { get; set; }
    }
}
