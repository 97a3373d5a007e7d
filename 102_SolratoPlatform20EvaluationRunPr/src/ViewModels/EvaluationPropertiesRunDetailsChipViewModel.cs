/*
 * Groups the flow cell view models of one chip. It creates one FlowCellViewModel per flow cell
 * type in the model and gives each the same solvent correction flag, error callback and GxP
 * feature. It reports whether any flow cell has errors and disposes the flow cells along with
 * itself.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Evaluation.EvaluationManagement.Interfaces;
using Solrato.Platform20.Evaluation.RunPropertiesEditor.Models;

namespace Solrato.Platform20.Evaluation.RunPropertiesEditor.ViewModels
{
    public class EvaluationPropertiesRunDetailsChipViewModel : ValidationBase
    {
        private bool _disposed;

        public List<FlowCellViewModel> FlowCells { get; }

        public EvaluationPropertiesRunDetailsChipViewModel(EvaluationPropertiesRunDetailsChipModel model, bool solventCorrectionPerformed, IHasErrorCallback errorCallback, IGxPFeature gxPFeature)
        {
            SolventCorrectionIsEnabled = solventCorrectionPerformed;
            FlowCells = model.FlowCellTypes.Select(flowCellType => new FlowCellViewModel(model, flowCellType, solventCorrectionPerformed, errorCallback, gxPFeature)).ToList();
        }

        internal bool HasChannelPropertiesErrors
        {
            get
            {
                if (FlowCells != null)
                {
                    // True as soon as any flow cell reports HasErrors. An empty list gives false.
                    return FlowCells.Any(flowCellViewModel => flowCellViewModel.HasErrors);
                }
                return false;
            }
        }
        public bool SolventCorrectionIsEnabled { get; }

        protected override void Dispose(bool disposing)
        {
            // Repeated calls return early, so flow cells are disposed at most once. They are
            // released only when disposing is true.
            if (_disposed) { return; }

            if (disposing)
            {
                foreach (var item in FlowCells)
                {
                    item.Dispose();
                }
            }

            _disposed = true;
            base.Dispose(disposing);
        }
    }
}
