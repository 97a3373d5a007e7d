/*
 * Filter item key holding a string value.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version9.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionItemStringKeyEntity : CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// Leaves IsMissingInjection false; use the factory below to set it.
        /// </summary>
        public CurveFilterSectionItemStringKeyEntity(string value)
        {
            Value = value;
        }

        /// <summary>
        /// Builds the same key and also sets IsMissingInjection, whose internal setter is reachable
        /// from here.
        /// </summary>
        public static CurveFilterSectionItemStringKeyEntity CreateCurveFilterSectionItemStringKeyEntity(string value, bool isMissingInjection)
        {
            return new CurveFilterSectionItemStringKeyEntity(value){IsMissingInjection = isMissingInjection};
        }

        [DataMember]
        public string Value { get; set; }
    }
}
