/*
 * Exposes the current quality-control items for binding. UpdateResults builds five items in a
 * fixed order: kinetic constant limits, U-value, RI, curvature and residuals. ClearResults
 * replaces them with an empty sequence. Every assignment goes through the Items setter, which
 * raises change notifications for Items and for IsQualityControlAvailable, so the availability
 * flag, derived from whether any item exists, stays in step with the list.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels
{
    public class QualityControlViewModel : PropertyChangedNotifier
    {
        public bool IsQualityControlAvailable => Items.Any();

        public IEnumerable<QualityControlItemViewModel> Items
        {
            get { return _items; }
            private set
            {
                _items = value;
                RaisePropertyChanged(() => Items);
                RaisePropertyChanged(() => IsQualityControlAvailable);
            }
        }
        /// <summary>
        /// Starts empty, so quality control reads as unavailable until the first UpdateResults.
        /// </summary>
        private IEnumerable<QualityControlItemViewModel> _items = Enumerable.Empty<QualityControlItemViewModel>();

        public void UpdateResults(QualityControlResults results)
        {
            var kineticConstantsControl = new QualityControlItemViewModel(results.InstrumentLimitsColor, results.InstrumentLimitsMessage);
            // Only the U-value item carries advice text; the others use the constructor without
            // advice.
            var uValueControl = new QualityControlItemViewModel(results.UValueColor, results.UValueMessage, results.UValueAdvice);
            var riControl = new QualityControlItemViewModel(results.RIColor, results.RIMessage);
            var curvatureControl = new QualityControlItemViewModel(results.CurvatureColor, results.CurvatureMessage);
            var residualControl = new QualityControlItemViewModel(results.ResidualsColor, results.ResidualsMessage);

            Items = new[] { kineticConstantsControl, uValueControl, riControl, curvatureControl, residualControl };
        }

        public void ClearResults()
        {
            Items = Enumerable.Empty<QualityControlItemViewModel>();
        }
    }
}
