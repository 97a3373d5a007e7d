using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveSubtraction.Models;

/// <summary>
/// Combination of a self-self and an antibody solutions, with a related <see cref="ICurveModel" />.
/// </summary>
public sealed class SelfSelfAntibodySolutions : ICurveModelAsProperty
{
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="firstSolution">First solution name.</param>
    /// <param name="secondSolution">Second solution name.</param>
    /// <param name="curveModel">Curve Model.</param>
    public SelfSelfAntibodySolutions(string firstSolution, string secondSolution, ICurveModel curveModel)
    {
        // Arguments are not checked; a null curveModel makes ToString throw.
        FirstSolution = firstSolution;
        SecondSolution = secondSolution;
        CurveModel = curveModel;
    }

    /// <summary>
    /// First solution name.
    /// </summary>
    public string FirstSolution { get; }

    /// <summary>
    /// Second solution name.
    /// </summary>
    public string SecondSolution { get; }

    /// <inheritdoc />
    public ICurveModel CurveModel { get; }

    /// <inheritdoc />
    public override string ToString() => FirstSolution + "; " + SecondSolution + "; " + CurveModel.CurveKey;
}
