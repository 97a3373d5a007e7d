/*
 * Holds at most one handler for each of three notifications: classification changed, position
 * changed and supported positions changed. Each Raise call is passed on to whichever handler is
 * currently assigned. Assigning replaces the previous handler instead of adding to it, unlike a
 * multicast event, so only the last handler assigned for a notification is called. Clearing sets
 * the slot to null, and raising while no handler is assigned does nothing. Parties sharing one
 * instance use it as a relay: one side assigns handlers, the other raises.
 */
using System.Linq;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.ChartSettings;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.MachineLearning.ViewModel;
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings.Template;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.MachineLearning
{
    // *** AffinityRangePositionSynchronizer
    // This class synchronizes the values from Settings-Report Point with
    // the setting in the Dashboard. The Dashboard can use ConstantRmax,
    // ExpectedRmax and Classification. Because the Classification uses
    // the selection in the "Report Point - Relative Position", this class
    // synchronizes both controls to always use the same point.
    // *** AffinityRangePositionSynchronizer
    internal sealed class AffinityRangePositionSynchronizer : IAffinityRangePositionSynchronizer
    {
        /// <summary>
        /// Single-handler slot; null means no listener.
        /// </summary>
        private AffinityRangePositionSynchronizerClassificationChangedHandler _classificationChangedHandler;
        private AffinityRangePositionSynchronizerPositionChangedHandler _positionChangedHandler;
        private AffinityRangePositionSynchronizerSupportedPositionsChangedHandler _supportedPositionsChangedHandler;


        /// <summary>
        /// Overwrites any handler already assigned; the earlier one stops receiving calls.
        /// </summary>
        public void AssignClassificationChangedHandler(AffinityRangePositionSynchronizerClassificationChangedHandler handler)
        {
            _classificationChangedHandler = handler;
        }


        public void AssignPositionChangedHandler(AffinityRangePositionSynchronizerPositionChangedHandler handler)
        {
            _positionChangedHandler = handler;
        }


        public void AssignSupportedPositionsChangedHandler(AffinityRangePositionSynchronizerSupportedPositionsChangedHandler handler)
        {
            _supportedPositionsChangedHandler = handler;
        }


        /// <summary>
        /// Clears whatever handler is assigned, regardless of which party assigned it.
        /// </summary>
        public void ClearClassificationChangedHandler()
        {
            _classificationChangedHandler = null;
        }


        public void ClearPositionChangedHandler()
        {
            _positionChangedHandler = null;
        }


        public void ClearSupportedPositionsChangedHandler()
        {
            _supportedPositionsChangedHandler = null;
        }


        /// <summary>
        /// Forwards isAssigned unchanged; the null-conditional makes this a no-op while no handler
        /// is assigned.
        /// </summary>
        public void RaiseClassificationChanged(bool isAssigned)
        {
            _classificationChangedHandler?.Invoke(isAssigned);
        }


        /// <summary>
        /// Passes the relative position straight to the handler, if one is assigned.
        /// </summary>
        public void RaisePositionChanged(RelativePosition relativePosition)
        {
            _positionChangedHandler?.Invoke(relativePosition);
        }


        /// <summary>
        /// Carries no data; the handler must query the current supported positions itself.
        /// </summary>
        public void RaiseSupportedPositionsChanged()
        {
            _supportedPositionsChangedHandler?.Invoke();
        }
    }
}
