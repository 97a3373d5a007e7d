/*
 * Poly injection with five fixed sub-injection slots, A to E. Because these are properties rather
 * than a list, a sixth part would need another property.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.RunSourceData
{
    public class RunCurveInjectionPoly
    {
        public RunCurveSubInjectionDataDualAndPoly A { get; set; }
        public RunCurveSubInjectionDataDualAndPoly B { get; set; }
        public RunCurveSubInjectionDataDualAndPoly C { get; set; }
        public RunCurveSubInjectionDataDualAndPoly D { get; set; }
        public RunCurveSubInjectionDataDualAndPoly E { get; set; }
    }
}
