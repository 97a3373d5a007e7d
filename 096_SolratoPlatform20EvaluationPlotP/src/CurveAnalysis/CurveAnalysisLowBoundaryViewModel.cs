/*
 * Boundary row for a group's absolute lower limit. Response maps onto AbsoluteLowerLimit, and a
 * NaN on the model stands for no value in both directions. The name gets a " Low" suffix. A value
 * coming from the chart's reference line is taken only when it is not at or above the upper limit.
 */
using System.Linq.Expressions;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces;
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis
{
    public class CurveAnalysisLowBoundaryViewModel: CurveAnalysisBoundaryViewModel
    {
        public CurveAnalysisLowBoundaryViewModel(ICurveAnalysisBoundaryCallback dataCallback, CurveAnalysisGroupModelBase model): base(dataCallback, model)
        {
        }

        public override bool SetResponseFromReferenceLine(double? value)
        {
            // A lifted comparison with null is false, so a null value passes and clears the limit,
            // as does any value when the upper limit is NaN. A value of 10 against an upper limit
            // of 10 is refused, and the callback is not called.
            if (value >= Model.AbsoluteUpperLimit)
                return false;

            Response = value;
            DataCallback.CurveAnalysisBoundariesUpdatedFromChart();
            return true;
        }

        public override string GroupName => base.GroupName + " Low";

        public override double? GetResponse()
        {
            return double.IsNaN(Model.AbsoluteLowerLimit)
                ? null
                : Model.AbsoluteLowerLimit;
        }

        public override void SetResponse(double? response)
        {
            if (response.HasValue)
                Model.ValidateAndSetAbsoluteLowerLimit(response.Value);
            else
                Model.ValidateAndSetAbsoluteLowerLimit(double.NaN);

            RaisePropertyChanged(() => Response);
        }
    }
}
