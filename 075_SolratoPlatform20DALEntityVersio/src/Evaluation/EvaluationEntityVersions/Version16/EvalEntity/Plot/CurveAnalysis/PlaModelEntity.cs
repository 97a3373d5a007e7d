/*
 * Full PLA configuration: the inherited normalization and potency types, a list of settings models
 * that each hold limits and results, two fit-choice flags, and separate column sets for results
 * and settings.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis
{
    public class PlaModelEntity : CurveAnalysisModelEntity
    {
        public List<PlaSettingsModelEntity> SettingModels { get; set; }

        public bool IndividualFit { get; set; }
        public bool CommonFit { get; set; }
        public ColumnsEntity ResultColumns { get; set; }
        public ColumnsEntity SettingColumns { get; set; }

        public PlaModelEntity()
        {
            RelativePotencyType = RelativePotencyTypeDal.FactorPercent;
            Normalize = NormalizationTypeDal.None;
            // By default common fit is on and individual fit is off. Nothing here stops both flags
            // from being true, or both false.
            IndividualFit = false;
            CommonFit = true;
            SettingModels = new List<PlaSettingsModelEntity>();
            ResultColumns = new ColumnsEntity();
            SettingColumns = new ColumnsEntity();

        }
    }
}
