/*
 * Holds Bls machine learning plot state: the common machine learning settings, three curve
 * visibility flags and the classification of each curve.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.MachineLearning;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.BlsMachineLearning
{
    public class BlsMachineLearningEntity
    {
        public MachineLearningSettingsEntity MachineLearningSettingsEntity { get; set; }
        public bool ShowGhostCurves { get; set; }
        public bool ShowReferenceCurves { get; set; }
        public bool ShowAdjustedCurves { get; set; }
        public List<BlsClassificationEntity> BlsClassifications { get; set; }

        /// <summary>
        /// By default only adjusted curves are shown and the classification list is empty, while
        /// MachineLearningSettingsEntity stays null until it is assigned.
        /// </summary>
        public BlsMachineLearningEntity()
        {
            ShowAdjustedCurves = true;
            ShowReferenceCurves = false;
            ShowGhostCurves = false;
            BlsClassifications = new List<BlsClassificationEntity>();
        }
    }
}
