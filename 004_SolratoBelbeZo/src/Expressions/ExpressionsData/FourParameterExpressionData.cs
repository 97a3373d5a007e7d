/*
 * Marker subclass that carries four-parameter expression data with no added fields.
 */
namespace Solrato.BelbeZo.Expressions.ExpressionsData
{
    public class FourParameterExpressionData : ExpressionData
    {
    }
}
