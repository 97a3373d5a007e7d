/*
 * Picks which curve source supplies a plot's data labels. It is null until one is set.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Plot
{
    public class DataLabelsEntity
    {
        public CurveSourceEntity SelectedDataLabelSource { get; set; }
    }
}
