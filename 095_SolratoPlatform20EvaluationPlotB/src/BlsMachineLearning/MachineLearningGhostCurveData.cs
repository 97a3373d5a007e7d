/*
 * Carries the values that the ghost-curve model substitutes into its curve expression text:
 * concentration, Rmax, ka, kd, injection time and flow.
 */
namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning
{
    public class MachineLearningGhostCurveData
    {
        public double Concentration;
        public double RMax;
        public double Kd;
        public double Ka;
        public double InjectionTime;
        public double Flow;
    }
}
