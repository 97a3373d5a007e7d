/*
 * Bls machine learning state for a plot: shared machine learning settings, three curve visibility
 * flags and per-curve classifications.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.MachineLearning;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.BlsMachineLearning
{
    public class BlsMachineLearningEntity
    {
        public MachineLearningSettingsEntity MachineLearningSettingsEntity { get; set; }
        public bool ShowGhostCurves { get; set; }
        public bool ShowReferenceCurves { get; set; }
        public bool ShowAdjustedCurves { get; set; }
        public List<BlsClassificationEntity> BlsClassifications { get; set; }

        /// <summary>
        /// By default only adjusted curves are shown and the classification list starts empty;
        /// MachineLearningSettingsEntity stays null until it is set.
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
