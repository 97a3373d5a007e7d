/*
 * Builds the extra chart curves that sit beside the plotted curves. These are dashed reference
 * curves for each curve that has a distinct reference, and two dashed ghost curves built from one
 * chosen curve. GetAdditionalCurves asks the reference provider for each curve's reference,
 * creates MachineLearningReferenceCurve objects when the settings allow it, and tracks the
 * candidate for the ghost curves. Tooltip text for both kinds is produced lazily through
 * TooltipProvider. Menu items come from the delegate passed to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings.ColorBy;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePresentation;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveRelationships;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Marker.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning;
using Solrato.Platform20.Evaluation.PlotBusiness.Models;
using Solrato.Platform20.Evaluation.PlotBusiness.Models.BlsMachineLearning;
using Solrato.Platform20.Common.Resources.Components.MenuItemViewModel;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels.BlsMachineLearning.ChartCurves
{
    /// <summary>
    /// Provides extra logic to provide additional curves to the plot.
    /// </summary>
    public class AdditionalSensorgramDataViewModel : IAdditionalSensorgramData
    {
        private readonly ColorByViewModel _colorByViewModel;
        private readonly IShowHideMarkersCallback _showHideMarkersCallback;
        private readonly IReferenceCurveProvider _referenceCurveProvider;
        private readonly IMachineLearningChartSettings _machineLearningChartSettings;
        private readonly CurveAdjustmentModelHandler _adjustmentModelHandler;
        private readonly Func<IEnumerable<IMenuItemViewModel>> _getAdditionalMenuItems;

        /// <summary>
        /// Must be set before any curve tooltip is evaluated, because both tooltip methods call it
        /// directly.
        /// </summary>
        public ICurveTooltip TooltipProvider { get; set; }

        public AdditionalSensorgramDataViewModel(ColorByViewModel colorByViewModel,
            IShowHideMarkersCallback showHideMarkersCallback,
            IReferenceCurveProvider referenceCurveProvider,
            IMachineLearningChartSettings machineLearningChartSettings,
            CurveAdjustmentModelHandler adjustmentModelHandler,
            Func<IEnumerable<IMenuItemViewModel>> getAdditionalMenuItems)
        {
            _colorByViewModel = colorByViewModel;
            _showHideMarkersCallback = showHideMarkersCallback;
            _referenceCurveProvider = referenceCurveProvider;
            _machineLearningChartSettings = machineLearningChartSettings;
            _adjustmentModelHandler = adjustmentModelHandler;
            _getAdditionalMenuItems = getAdditionalMenuItems;
        }

        /// <summary>
        /// Provides additional trend curves (BLS MachineLearning)
        /// </summary>
        public List<IChartCurve> GetAdditionalCurves(List<ICurveModel> curves)
        {
            // Without chart settings nothing extra is drawn, not even reference curves.
            if(_machineLearningChartSettings == null)
            {
                return new List<IChartCurve>();
            }

            var additionalCurves = new List<IChartCurve>();

            // The first curve is the starting candidate even if it has no reference. A later curve
            // replaces it only if it has a distinct reference and a strictly higher response. For
            // example, responses 5, 8 and 8 pick the second curve, because the tie does not
            // replace it. An empty list leaves null, so no ghost curves are made.
            var largestResponseCurve = curves.FirstOrDefault();

            foreach (var curveModel in curves)
            {
                // reference curves
                var refCurve = GetReferenceCurves(curveModel);
                // A curve that is its own reference gets no reference curve and takes no part in
                // choosing the ghost-curve candidate.
                if (refCurve != null && !refCurve.Equals(curveModel))
                {
                    if (_machineLearningChartSettings.ShowReferenceCurves)
                    {
                        // The base styling comes from the measured curve. The tooltip lambda
                        // captures refCurve, so hover text describes the reference.
                        var curve = new MachineLearningReferenceCurve(refCurve, curveModel, _colorByViewModel,
                            _showHideMarkersCallback, () => ReferenceToolTip(refCurve), _adjustmentModelHandler);
                        additionalCurves.Add(curve);
                    }

                    // determine response curve to show trend curve for
                    var oldResponse = MachineLearningGhostCurveModel.GetResponse(largestResponseCurve);
                    var newResponse = MachineLearningGhostCurveModel.GetResponse(curveModel);
                    if (newResponse > oldResponse)
                    {
                        largestResponseCurve = curveModel;
                    }
                }
            }

            var ghostCurves = new List<IChartCurve>();
            // Ghost curves are skipped when the candidate's sensorgram type is Ref or Act, or when
            // the settings hide them.
            if (largestResponseCurve != null && !IsActiveOrReferenceCurve(largestResponseCurve) &&
                 _machineLearningChartSettings.ShowGhostCurves)
            {
                // Each ghost curve receives the same ka and kd pair as its tooltip, so the label
                // matches the drawn profile. If the second construction throws, the first ghost
                // curve is already in the list and is still returned.
                try
                {
                    ghostCurves.Add(new MachineLearningGhostCurve(largestResponseCurve,
                        _colorByViewModel, _showHideMarkersCallback, () => GhostToolTip(largestResponseCurve, 1000, 0.3), 1000, 0.3));
                    ghostCurves.Add(new MachineLearningGhostCurve(largestResponseCurve,
                        _colorByViewModel, _showHideMarkersCallback, () => GhostToolTip(largestResponseCurve, 30000, 9), 30000, 9));
                }
                catch (Exception)
                {
                    // no exception handling needed, just don't show ghost curves
                }
            }
            // Ghost curves always follow all reference curves in the returned list.
            additionalCurves.AddRange(ghostCurves);

            return additionalCurves;
        }

        private static bool IsActiveOrReferenceCurve(ICurveModel curveModel)
        {
            return curveModel.CurveOrigin.SensorgramType.Equals(SensorgramType.Ref) || curveModel.CurveOrigin.SensorgramType.Equals(SensorgramType.Act);
        }

        private string GhostToolTip(ICurveModel curve, double ka, double kd)
        {
            // The ka and kd values are formatted with the current culture, so the decimal
            // separator depends on the locale.
            return $"Typical fragment profile, ka={ka}, kd={kd}\n" + TooltipProvider.CreateTooltip(curve);
        }

        private string ReferenceToolTip(ICurveModel curve)
        {
            return TooltipProvider.CreateTooltip(curve);
        }

        /// <summary>
        /// Returns null when no reference provider was given, and GetAdditionalCurves treats null
        /// as a curve without a reference.
        /// </summary>
        public ICurveModel GetReferenceCurves(ICurveModel curve)
        {
            return _referenceCurveProvider?.GetReferenceCurve(curve);
        }

        public IEnumerable<IMenuItemViewModel> GetAdditionalMenuItems()
        {
            // The delegate is invoked on every call, so the items reflect its state at that
            // moment.
            return _getAdditionalMenuItems();
        }
    }
}
