/*
 * Declares the three handler delegates and the contract for relaying classification,
 * relative-position and supported-position notifications between parties that share one
 * synchronizer. Each notification has an Assign, a Clear and a Raise member. The delegate types
 * fix each payload: a bool for classification, a RelativePosition for position, and nothing for
 * supported positions.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.ReportPointDefinition;

namespace Solrato.Platform20.Evaluation.KineticsAffinityPresentation.ViewModels.MachineLearning
{
    public delegate void AffinityRangePositionSynchronizerClassificationChangedHandler(bool isAssigned);

    public delegate void AffinityRangePositionSynchronizerPositionChangedHandler(RelativePosition relativePosition);

    public delegate void AffinityRangePositionSynchronizerSupportedPositionsChangedHandler();

    // *** IAffinityRangePositionSynchronizer
    // Synchrnozed Report Point with the seletion in the Dashboard. Because
    // Classification uses the selection in Report Point - Relative Position
    // box.
    // *** IAffinityRangePositionSynchronizer
    public interface IAffinityRangePositionSynchronizer
    {
        /// <summary>
        /// In AffinityRangePositionSynchronizer, assigning replaces any earlier handler rather than
        /// adding to it.
        /// </summary>
        void AssignClassificationChangedHandler(AffinityRangePositionSynchronizerClassificationChangedHandler handler);
        void AssignPositionChangedHandler(AffinityRangePositionSynchronizerPositionChangedHandler handler);
        void AssignSupportedPositionsChangedHandler(AffinityRangePositionSynchronizerSupportedPositionsChangedHandler handler);
        void ClearClassificationChangedHandler();
        void ClearPositionChangedHandler();
        void ClearSupportedPositionsChangedHandler();
        void RaiseClassificationChanged(bool isAssigned);
        void RaisePositionChanged(RelativePosition relativePosition);
        void RaiseSupportedPositionsChanged();
    }
}
