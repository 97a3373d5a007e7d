/*
 * Specializes the flow-path view model for two flow cells. Each in-use flag is read from the
 * callback, and RefreshFlowPathUsage re-announces both flags.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels
{
    public class FlowPathWith2FlowCellsViewModel : FlowPathViewModel
    {
        public FlowPathWith2FlowCellsViewModel(IList<CommandTypeViewModel> availableCommandTypes, ITieCommandsProvider commandProvider, bool isAddCommandVisible, bool isGxPMode, bool isGxPPublished, IFlowPathViewModelCallback callback)
            : base(availableCommandTypes, commandProvider, isAddCommandVisible, isGxPMode, isGxPPublished, callback)
        {
        }

        public bool IsFlowCell1InUse
        {
            get
            {
                // Nothing is cached: every get asks the callback with the one-based cell number.
                return Callback.IsFlowCellInUse(1);
            }
        }

        public bool IsFlowCell2InUse
        {
            get
            {
                return Callback.IsFlowCellInUse(2);
            }
        }

        /// <summary>
        /// Call this after flow-cell usage changes, since bound views only re-read when notified.
        /// </summary>
        public override void RefreshFlowPathUsage()
        {
            RaisePropertyChanged(() => IsFlowCell1InUse);
            RaisePropertyChanged(() => IsFlowCell2InUse);
        }
    }
}
