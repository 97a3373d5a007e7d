/*
 * Full EC50 configuration: the inherited normalization and potency types, a list of named result
 * groups, and separate column sets for results and settings. Each group holds
 * Ec50ResultModelEntity entries that pair a control curve with a sample curve.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table;
using System.Collections.Generic;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot.CurveAnalysis
{
    public class Ec50ModelEntity : CurveAnalysisModelEntity
    {
        public List<Ec50GroupEntity> Groups { get; set; }
        public ColumnsEntity ResultColumns { get; set; }
        public ColumnsEntity SettingColumns { get; set; }

        public Ec50ModelEntity()
        {
            // These defaults match PlaModelEntity: factor-percent potency and no normalization,
            // with empty groups and empty column sets.
            RelativePotencyType = RelativePotencyTypeDal.FactorPercent;
            Normalize = NormalizationTypeDal.None;
            Groups = new List<Ec50GroupEntity>();
            ResultColumns = new ColumnsEntity();
            SettingColumns = new ColumnsEntity();
        }
    }
}
