/*
 * Keeps one CurveViewModel per CurveModel so that chart rebuilds reuse existing view models
 * instead of creating new ones. InitializeFromChart reseeds the map from the curves already on the
 * chart. GetOrCreateViewModel then returns the cached instance, realigned if needed, or builds and
 * caches a new one.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.JalviRo.Api;
using Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels.Sensorgram
{
    public class CurveViewModelProvider
    {
        private readonly Dictionary<CurveModel, CurveViewModel> _map = new Dictionary<CurveModel, CurveViewModel>();

        public void InitializeFromChart(IEnumerable<IXyCurve> chartCurves)
        {
            _map.Clear();
            foreach (IXyCurve chartCurve in chartCurves)
            {
                // Other IXyCurve types on the chart, such as DipWarningsCurveViewModel, are not
                // added to the map.
                if (chartCurve is CurveViewModel viewModel)
                {
                    _map[viewModel.Model] = viewModel;
                }
            }
        }

        public CurveViewModel GetOrCreateViewModel(CurveModel model, ICurveAlignment curveAlignment)
        {
            CurveViewModel current;
            if (_map.TryGetValue(model, out current))
            {
                current.UpdateStartAtZeroIfNecessary(curveAlignment);
            }
            else
            {
                current = new CurveViewModel(model, curveAlignment);
                _map[model] = current;
            }

            return current;
        }
    }
}
