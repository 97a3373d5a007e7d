namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    /// <summary>
    /// Type describing which is a control injection, positive or negative.
    /// </summary>
    public enum ControlDataModelType
    {
        /// <summary>
        /// None is 0, meaning not a control; BlankControl was added after the positive and negative
        /// types.
        /// </summary>
        None,
        PositiveControl,
        NegativeControl,
        BlankControl
    }
}
