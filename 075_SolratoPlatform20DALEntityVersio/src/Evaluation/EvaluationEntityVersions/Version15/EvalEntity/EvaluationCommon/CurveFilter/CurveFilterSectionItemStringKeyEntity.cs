/*
 * Filter key holding a string value, which may be null.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version15.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionItemStringKeyEntity : CurveFilterSectionItemKeyEntity
    {
        public CurveFilterSectionItemStringKeyEntity(string value)
        {
            Value = value;
        }

        /// <summary>
        /// Builds the key like the constructor but also records IsMissingInjection, which outside
        /// code cannot set because the setter is internal.
        /// </summary>
        public static CurveFilterSectionItemStringKeyEntity CreateCurveFilterSectionItemStringKeyEntity(string value,
            bool isMissingInjection) => new CurveFilterSectionItemStringKeyEntity(value) {IsMissingInjection = isMissingInjection};

        [DataMember]
        public string Value { get; set; }
    }
}
