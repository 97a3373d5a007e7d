/*
 * Boundary row for a group's absolute upper limit. Response maps onto AbsoluteUpperLimit, and a
 * NaN on the model stands for no value in both directions. The name gets a " High" suffix. A value
 * coming from the chart's reference line is taken only when it is not at or below the lower limit.
 */
using System.Linq.Expressions;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.CurveAnalysis;
using Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis.BaseAndInterfaces;
namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.CurveAnalysis
{
    public class CurveAnalysisHighBoundaryViewModel: CurveAnalysisBoundaryViewModel
    {
        public CurveAnalysisHighBoundaryViewModel(ICurveAnalysisBoundaryCallback dataCallback, CurveAnalysisGroupModelBase model): base(dataCallback, model)
        {
        }

        public override bool SetResponseFromReferenceLine(double? value)
        {
            // A lifted comparison with null is false, so a null value passes and clears the limit,
            // as does any value when the lower limit is NaN. A value of 5 against a lower limit of
            // 5 is refused, and the callback is not called.
            if (value <= Model.AbsoluteLowerLimit)
                return false;

            Response = value;
            DataCallback.CurveAnalysisBoundariesUpdatedFromChart();
            return true;
        }

        public override double? GetResponse()
        {
            return double.IsNaN(Model.AbsoluteUpperLimit)
                ? null
                : Model.AbsoluteUpperLimit;
        }

        public override void SetResponse(double? response)
        {
            if (response.HasValue)
                Model.ValidateAndSetAbsoluteUpperLimit(response.Value);
            else
                Model.ValidateAndSetAbsoluteUpperLimit(double.NaN);

            RaisePropertyChanged(() => Response);
        }

        public override string GroupName => base.GroupName + " High";
    }
}
