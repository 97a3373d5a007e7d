namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.EvaluationCommon.CurveSubtraction
{
    /// <summary>
    /// Mode for cycle subtraction settings.
    /// </summary>
    public class CycleSubtractionEntity
    {
        /// <summary>
        /// Gets or sets the selected cycle key.
        /// </summary>
        public string SelectedSubtractionCycleKey { get; set; }
    }
}
