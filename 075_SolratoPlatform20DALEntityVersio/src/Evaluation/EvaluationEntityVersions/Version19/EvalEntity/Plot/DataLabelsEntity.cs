/*
 * Holds the curve source chosen for a plot's data labels; it stays null until one is set.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.Plot
{
    public class DataLabelsEntity
    {
        public CurveSourceEntity SelectedDataLabelSource { get; set; }
    }
}
