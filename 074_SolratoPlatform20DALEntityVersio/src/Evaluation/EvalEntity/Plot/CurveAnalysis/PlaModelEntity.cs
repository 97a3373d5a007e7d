/*
 * Pla curve analysis model settings: per-setting models, whether to fit individually and/or
 * commonly, and column sets for results and settings.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis
{
    public class PlaModelEntity : CurveAnalysisModelEntity
    {
        public List<PlaSettingsModelEntity> SettingModels { get; set; }
        public bool IndividualFit { get; set; }
        public bool CommonFit { get; set; }

        public ColumnsEntity ResultColumns { get; set; }
        public ColumnsEntity SettingColumns { get; set; }

        /// <summary>
        /// RelativePotencyType and Normalize are set here, though they are declared on the base
        /// CurveAnalysisModelEntity. The defaults are factor percent, no normalization and common
        /// fit only, with an empty list and empty column sets so nothing starts null.
        /// </summary>
        public PlaModelEntity()
        {
            RelativePotencyType = RelativePotencyTypeDal.FactorPercent;
            Normalize = NormalizationTypeDal.None;

            IndividualFit = false;
            CommonFit = true;

            SettingModels = new List<PlaSettingsModelEntity>();

            ResultColumns = new ColumnsEntity();
            SettingColumns = new ColumnsEntity();
        }
    }
}
