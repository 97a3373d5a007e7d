/*
 * Curve subtraction settings for a chart tab: the mode, a selection flag, blank subtraction
 * settings and cycle subtraction settings.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.EvaluationCommon.BlankSubtraction;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version3.EvalEntity.Sensorgram.CurveSubtraction
{
    public class CurveSubtractionEntity
    {
        #region Constructor

        /// <summary>
        /// Starts the mode at NoSubtraction, so a freshly created instance subtracts nothing; both
        /// settings objects stay null until they are assigned.
        /// </summary>
        public CurveSubtractionEntity()
        {
            CurveSubtractionMode = CurveSubtractionModeDal.NoSubtraction;
        }

        #endregion Constructor

        #region Properties

        public CurveSubtractionModeDal CurveSubtractionMode { get; set; }

        public bool IsSelected { get; set; }

        public BlankSubtractionSettingsEntity BlankSubtractionSettingsEntity { get; set; }

        public CycleSubtractionEntity CycleSubtractionEntity { get; set; }

        #endregion Properties
    }
}
