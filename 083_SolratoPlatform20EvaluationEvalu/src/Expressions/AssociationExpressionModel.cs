using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Expressions;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.Expressions;

/// <summary>
/// An expression model for the Association phase: a1 * (1 - exp(-a2 * x)) + a3
/// </summary>
public sealed class AssociationExpressionModel : CustomExpressionModel
{
    /// <summary>
    /// The formula text and the private Calculate below are separate copies of one formula, so
    /// editing one without the other makes the stored definition disagree with the computed values.
    /// </summary>
    private const string ExpressionText = "a1 * (1 - exp(-a2 * x)) + a3";

    /// <summary>
    /// Creates a new instance of <see cref="AssociationExpressionModel"/>.
    /// </summary>
    public AssociationExpressionModel()
        : base(new CustomExpressionEntity())
    {
    }

    /// <inheritdoc />
    protected override ExpressionEntity CreateExpressionEntity(int curveCount)
    {
        return CreateExpressionEntityStatic(curveCount);
    }

    /// <inheritdoc />
    protected override double[] Calculate(IReadOnlyCollection<ExpressionParameterEntity> parameters, int curveIndex, IReadOnlyList<double> xValues)
    {
        // Passes the private four-argument Calculate as the per-point formula; the factory
        // supplies the parameters for curveIndex and the x values.
        return AssociationExpressionFactory.CalculateAssociationExpression(Calculate, parameters, curveIndex, xValues);
    }

    /// <summary>
    /// Static version of the create method.
    /// </summary>
    private static ExpressionEntity CreateExpressionEntityStatic(int curveCount)
    {
        return AssociationExpressionFactory.CreateAssociationExpressionEntity(ExpressionText, curveCount);
    }

    private static double Calculate(double a1, double a2, double a3, double x)
    {
        // With a1 = 2, a2 = 0.5, a3 = 1 and x = 0, the result is 1, which is a3. As x grows it
        // approaches a1 + a3 = 3 when a2 > 0.
        return a1 * (1 - Math.Exp(-a2 * x)) + a3;
    }
}
