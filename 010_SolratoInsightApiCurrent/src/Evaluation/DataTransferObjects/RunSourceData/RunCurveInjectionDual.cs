/*
 * Dual injection with two sub-injections, A and B, of the same type that Poly uses.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.RunSourceData
{
    public class RunCurveInjectionDual
    {
        public RunCurveSubInjectionDataDualAndPoly A { get; set; }
        public RunCurveSubInjectionDataDualAndPoly B { get; set; }
    }
}
