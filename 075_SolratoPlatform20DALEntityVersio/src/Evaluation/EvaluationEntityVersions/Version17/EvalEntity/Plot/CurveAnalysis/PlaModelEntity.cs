/*
 * Configures a PLA curve-analysis model: a list of setting models, switches for individual and
 * common fit, and the column layouts for results and settings.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Plot.CurveAnalysis
{
    public class PlaModelEntity : CurveAnalysisModelEntity
    {
        #region Properties

        public List<PlaSettingsModelEntity> SettingModels { get; set; }

        public bool IndividualFit { get; set; }

        public bool CommonFit { get; set; }

        public ColumnsEntity ResultColumns { get; set; }

        public ColumnsEntity SettingColumns { get; set; }

        #endregion

        /// <summary>
        /// Sets the inherited RelativePotencyType and Normalize to FactorPercent and None, turns
        /// common fit on and individual fit off, and creates empty lists and column sets, so a
        /// newly built model has no null collections.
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
