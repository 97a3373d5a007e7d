/*
 * Groups two despiking operations. The first restores the pre-despiking y values for points inside
 * the despiker range, given x values and the y series before and after despiking. The second
 * reduces injection spikes in a y array.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces
{
    public interface IDespikerContext
    {
        double[] RevertPreviousDespikingForPointsInsideDespikerRange(
            System.Collections.Generic.IReadOnlyList<float> xValues,
            System.Collections.Generic.IReadOnlyList<double> yValuesBefore,
            System.Collections.Generic.IReadOnlyList<double> yValuesAfter);
        
        double[] ReduceInjectionSpikes(double[] yValues);
    }
}
