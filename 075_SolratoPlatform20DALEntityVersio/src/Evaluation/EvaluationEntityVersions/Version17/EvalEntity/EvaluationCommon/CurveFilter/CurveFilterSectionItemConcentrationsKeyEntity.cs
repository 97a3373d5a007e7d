/*
 * Wraps a concentrations value as a filter item key. The constructor is private, so outside code
 * can only create instances through the static factory, which also sets the inherited
 * IsMissingInjection flag.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.CurveFilter {
    [DataContract]
    public class CurveFilterSectionItemConcentrationsKeyEntity : CurveFilterSectionItemKeyEntity {
        private CurveFilterSectionItemConcentrationsKeyEntity(CurveFilterSectionItemConcentrationsKeyValueEntity value) {
            Value = value;
        }

        public static CurveFilterSectionItemConcentrationsKeyEntity CreateCurveFilterSectionItemConcentrationsKeyEntity(CurveFilterSectionItemConcentrationsKeyValueEntity value, bool isMissingInjection) {
            return new CurveFilterSectionItemConcentrationsKeyEntity(value) {IsMissingInjection = isMissingInjection};
        }

        /// <summary>
        /// Holds the value object by reference as passed, so later edits to that object show
        /// through this key.
        /// </summary>
        [DataMember]
        public CurveFilterSectionItemConcentrationsKeyValueEntity Value { get; set; }
    }
}
