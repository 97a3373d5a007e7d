/*
 * Ec50 variant of the curve analysis model, holding result groups and two column sets. The
 * constructor overrides the inherited defaults with FactorPercent potency and no normalization. It
 * also creates the groups and columns, so a new model can be filled without null checks.
 */
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot.CurveAnalysis
{
    public class Ec50ModelEntity : CurveAnalysisModelEntity
    {
        public Ec50ModelEntity()
        {
            RelativePotencyType = RelativePotencyTypeDal.FactorPercent;
            Normalize = NormalizationTypeDal.None;
            Groups = new List<Ec50GroupEntity>();
            // ResultColumns and SettingColumns start as two separate instances.
            ResultColumns = new ColumnsEntity();
            SettingColumns = new ColumnsEntity();
        }

        public List<Ec50GroupEntity> Groups { get; set; }

        public ColumnsEntity ResultColumns { get; set; }

        public ColumnsEntity SettingColumns { get; set; }
    }
}
