/*
 * Filter item key holding a string.
 */
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version7.EvalEntity.EvaluationCommon.CurveFilter
{
    [DataContract]
    public class CurveFilterSectionItemStringKeyEntity : CurveFilterSectionItemKeyEntity
    {
        /// <summary>
        /// Leaves IsMissingInjection false. The factory below sets it when needed.
        /// </summary>
        public CurveFilterSectionItemStringKeyEntity(string value)
        {
            Value = value;
        }

        public static CurveFilterSectionItemStringKeyEntity CreateCurveFilterSectionItemStringKeyEntity(string value, bool isMissingInjection)
        {
            return new CurveFilterSectionItemStringKeyEntity(value) {IsMissingInjection = isMissingInjection};
        }
        

        /// <summary>
        /// Stored exactly as given, with no null check.
        /// </summary>
        [DataMember]
        public string Value { get; set; }
    }
}
