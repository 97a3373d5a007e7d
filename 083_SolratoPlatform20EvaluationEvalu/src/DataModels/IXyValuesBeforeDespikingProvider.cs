/*
 * Given a curve key and its despiked x and y values, returns x values paired with the y values
 * from before despiking.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public interface IXyValuesBeforeDespikingProvider
    {
        (float[] xValues, double[] yValuesBeforeDespiking) GetXyValuesBeforeDespiking(CurveLogic.IKey curveKey,
           System.Collections.Generic.IReadOnlyList<float> xValuesAfter,
           System.Collections.Generic.IReadOnlyList<double> yValuesAfter);
    }
}
