/*
 * Marker subclass that carries second-degree polynomial data with no added fields.
 */
namespace Solrato.BelbeZo.Expressions.ExpressionsData
{
    public class SecondDegreePolynomialData : ExpressionData
    {
    }
}
