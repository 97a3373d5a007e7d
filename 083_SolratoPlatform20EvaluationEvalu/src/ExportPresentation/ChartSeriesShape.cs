namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportPresentation
{
    /// <summary>
    /// Specifies whether the line for the chart series is drawn as a solid line, a highlighted solid line, a dashed
    /// line or a highlighted dashed line.
    /// </summary>
    public enum ChartSeriesShape
    {
        /// <summary>
        /// Combines two choices, solid or dashed and normal or highlighted, into four values.
        /// </summary>
        Line,
        Dashed,
        HighLighted,
        HighLightedAndDashed
    }
}
