/*
 * Fills Y values for given X values, reporting success as bool.
 */
#region Using directives


#endregion

namespace Mimera.GALSATIX.Chart
{
    public interface IExpressionStrategy
    {
        bool GetPointsFromExpression(double[] pointsFromX, ref double[] pointsfromY);
    }
}
