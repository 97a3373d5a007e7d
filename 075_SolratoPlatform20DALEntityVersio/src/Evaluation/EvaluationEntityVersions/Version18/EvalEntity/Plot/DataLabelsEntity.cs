using Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.EvaluationCommon.Table;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.Plot
{
    /// <summary>
    /// Holds the settings related to the data labels.
    /// </summary>
    public class DataLabelsEntity
    {
        /// <summary>
        /// Selected source of the data labels.
        /// </summary>
        public CurveSourceEntity SelectedDataLabelSource { get; set; }
    }
}
