/*
 * Records which curve source supplies a plot's data labels. It is null until set.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.Plot
{
    public class DataLabelsEntity
    {
        public CurveSourceEntity SelectedDataLabelSource { get; set; }
    }
}
