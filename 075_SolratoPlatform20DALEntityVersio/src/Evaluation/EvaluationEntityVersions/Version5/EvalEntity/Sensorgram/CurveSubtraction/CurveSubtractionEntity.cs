/*
 * Curve-subtraction settings whose mode selects among blank subtraction and cycle subtraction,
 * each stored as a separate settings object.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.EvaluationCommon.BlankSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version5.EvalEntity.Sensorgram.CurveSubtraction {
    public class CurveSubtractionEntity {
        /// <summary>
        /// Sets the mode explicitly so new instances start with no subtraction; the two settings
        /// objects stay null.
        /// </summary>
        public CurveSubtractionEntity() {
            CurveSubtractionMode = CurveSubtractionModeDal.NoSubtraction;
        }

        #region Properties
        public CurveSubtractionModeDal CurveSubtractionMode { get; set; }
        public bool IsSelected { get; set; }

        public BlankSubtractionSettingsEntity BlankSubtractionSettingsEntity { get; set; }
        public CycleSubtractionEntity CycleSubtractionEntity { get; set; }
        #endregion
    }
}
