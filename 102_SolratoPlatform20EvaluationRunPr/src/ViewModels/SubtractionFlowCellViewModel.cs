/*
 * Wraps a flow cell model in a sealed view model that derives from the property-change notifier
 * and exposes nothing beyond its constructor.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels
{
    public sealed class SubtractionFlowCellViewModel : PropertyChangedNotifier
    {
        private readonly FlowCellModel _flowCellModel;

        public SubtractionFlowCellViewModel(FlowCellModel flowCellModel)
        {
            // The model is stored without a null check, so a null model is accepted here.
            _flowCellModel = flowCellModel;
        }
    }
}
