/*
 * Defines a filter item key holding a string value. Its factory also sets the inherited
 * missing-injection flag.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionItemStringKeyEntity : CurveFilterSectionItemKeyEntity
    {
        public CurveFilterSectionItemStringKeyEntity(string value)
        {
            Value = value;
        }

        /// <summary>
        /// Uses an object initializer because IsMissingInjection has only an internal setter and no
        /// constructor parameter.
        /// </summary>
        public static CurveFilterSectionItemStringKeyEntity CreateCurveFilterSectionItemStringKeyEntity(string value, bool isMissingInjection)
        {
            return new CurveFilterSectionItemStringKeyEntity(value){IsMissingInjection=isMissingInjection};
        }

        [DataMember]
        public string Value { get; set; }
    }
}
