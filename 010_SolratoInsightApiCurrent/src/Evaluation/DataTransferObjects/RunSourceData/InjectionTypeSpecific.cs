/*
 * Holds one slot per injection variant (basic, Aba, dual, poly, inject-and-elute) for
 * RunCurveInjection. Each is an independent reference, so callers should null-check the one they
 * read.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.RunSourceData
{
    public class InjectionTypeSpecific
    {
        public RunCurveInjectionBasic BasicInjection { get; set; }
        public RunCurveInjectionAba AbaInjection { get; set; }
        public RunCurveInjectionDual DualInjection { get; set; }
        public RunCurveInjectionPoly PolyInjection { get; set; }
        public RunCurveInjectionInjectAndElute InjectAndEluteInjection {get;set;}
    }
}
