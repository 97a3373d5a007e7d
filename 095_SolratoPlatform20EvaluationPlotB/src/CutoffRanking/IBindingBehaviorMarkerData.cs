/*
 * Holds a curve's binding behavior marker texts for R larger than Rmax, slow dissociation and
 * slope, plus a combined marker. Each of the three is calculated from an injection type, index and
 * sub-index selection and its own threshold.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.PlotBusiness.Models.CutoffRanking
{
    public interface IBindingBehaviorMarkerData
    {
        string BindingBehaviorMarker { get; }
        string RLargerThanRmax { get; }
        string SlowDissociation { get; }
        string Slope { get; }

        void CalculateBindingBehaviorMarkerRLargerThanRmax(InjectionTypeAndIndexAndSubIndexModel injectionTypeAndIndexAndSubIndexModel, double rLargerThanRmaxThreshold);
        void CalculateBindingBehaviorMarkerSlowDissociation(InjectionTypeAndIndexAndSubIndexModel injectionTypeAndIndexAndSubIndexModel, double slowDissociationThreshold);
        void CalculateBindingBehaviorMarkerSlope(InjectionTypeAndIndexAndSubIndexModel injectionTypeAndIndexAndSubIndexModel, double slopeThreshold);
    }
}
