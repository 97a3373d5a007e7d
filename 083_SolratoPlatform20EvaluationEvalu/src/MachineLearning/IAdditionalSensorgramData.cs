using System.Collections.Generic;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning
{
    /// <summary>
    /// Interface for plugin machine learning providers that want to add
    /// additional sensorgram data to the sensorgram chart.
    /// </summary>
    public interface IAdditionalSensorgramData
    {
        /// <summary>
        /// Gets the additional curves that the MachineLearningAdditionalSensorgramData wants
        /// to display.
        /// </summary>
        /// <param name="curves">Curves</param>
        /// <returns>Created additional curves</returns>
        List<IChartCurve> GetAdditionalCurves(List<ICurveModel> curves);

        /// <summary>
        /// Gets or sets the TooltipProvider that the MachineLearningAdditionalSensorgramData uses
        /// to set tooltip data.
        ///
        /// AdditionalSensorgramData need to set this property because it needs access
        /// in the view for setting tooltip data.
        /// </summary>
        ICurveTooltip TooltipProvider { set; }

        /// <summary>
        /// Gets additional menu items for the SensorgramChart.
        /// </summary>
        /// <returns>Additional menu items.</returns>
        IEnumerable<IMenuItemViewModel> GetAdditionalMenuItems();
    }
}
