/*
 * Configures a Pla curve analysis model on top of CurveAnalysisModelEntity: its settings models,
 * fit choice flags, result and setting columns, and whether min/max limits are used.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table;

using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis
{
    public class PlaModelEntity : CurveAnalysisModelEntity
    {
        public List<PlaSettingsModelEntity> SettingModels { get; set; }
        public bool IndividualFit { get; set; }
        public bool CommonFit { get; set; }

        public ColumnsEntity ResultColumns { get; set; }
        public ColumnsEntity SettingColumns { get; set; }

        /// <summary>
        /// RelativePotencyType and Normalize come from the base class. The defaults are relative
        /// potency as FactorPercent, no normalization, common fit on, individual fit off, an empty
        /// settings list, empty column sets and limits in use. The two fit flags are independent
        /// bools, so both can be true at once.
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
            UseMinMaxLimits = true;
        }

        public bool UseMinMaxLimits { get; set; }
    }
}
