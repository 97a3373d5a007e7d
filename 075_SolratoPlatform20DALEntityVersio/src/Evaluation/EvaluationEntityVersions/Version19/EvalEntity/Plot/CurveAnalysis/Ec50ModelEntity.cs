/*
 * EC50 model with result groups and separate column sets for results and settings. The constructor
 * sets potency to FactorPercent and normalization to None, and it creates empty groups and both
 * column sets, so a new model can be filled without null checks.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot.CurveAnalysis
{
    public class Ec50ModelEntity : CurveAnalysisModelEntity
    {
        public List<Ec50GroupEntity> Groups { get; set; }

        public ColumnsEntity ResultColumns { get; set; }

        public ColumnsEntity SettingColumns { get; set; }

        public Ec50ModelEntity()
        {
            RelativePotencyType = RelativePotencyTypeDal.FactorPercent;
            Normalize = NormalizationTypeDal.None;
            Groups = new List<Ec50GroupEntity>();
            ResultColumns = new ColumnsEntity();
            SettingColumns = new ColumnsEntity();
        }
    }
}
