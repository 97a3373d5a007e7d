namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models;

/// <summary>
/// Curve subtraction information provider.
/// </summary>
internal class CurveSubtractionInfoProvider : ISubtractionInfoProvider
{
    /// <summary>
    /// Null until set; the property then reports that no subtraction is expected.
    /// </summary>
    private ISubtractionInfoProvider _subtractionInfoProvider;

    /// <summary>
    /// Set curve subtraction information provider.
    /// </summary>
    /// <param name="subtractionInfoProvider"><see cref="ISubtractionInfoProvider"/>.</param>
    public void SetCurveSubtractionInfoProvider(ISubtractionInfoProvider subtractionInfoProvider)
    {
        // Passing null resets to the default of no subtraction expected.
        _subtractionInfoProvider = subtractionInfoProvider;
    }

    /// <inheritdoc />
    public bool IsSubtractionExpected => _subtractionInfoProvider?.IsSubtractionExpected ?? false;
}
