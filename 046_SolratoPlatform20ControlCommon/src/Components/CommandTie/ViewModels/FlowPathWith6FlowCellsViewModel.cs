/*
 * Specializes the flow-path view model for six flow cells. For each cell, numbered 1 to 6, it
 * exposes an in-use flag and a reference flag. None of these flags is stored: each getter asks the
 * callback, passing its one-based cell number. RefreshFlowPathUsage raises notifications for all
 * twelve flags so that bound views re-read them. The command list, selection and drag-and-drop
 * behavior come from the base class.
 */
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Solrato.Platform20.Control.Common.Components.CommandTie.ViewModels
{
    public class FlowPathWith6FlowCellsViewModel : FlowPathViewModel
    {
        public FlowPathWith6FlowCellsViewModel(IList<CommandTypeViewModel> availableCommandTypes, ITieCommandsProvider commandProvider, bool isAddCommandVisible, bool isGxPMode, bool isGxPPublished, IFlowPathViewModelCallback callback)
            : base(availableCommandTypes, commandProvider, isAddCommandVisible, isGxPMode, isGxPPublished, callback)
        {
        }

        public bool IsFlowCell1InUse
        {
            get
            {
                // The value is only as fresh as the callback's answer at the moment a binding
                // reads it.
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

        public bool IsFlowCell3InUse
        {
            get
            {
                return Callback.IsFlowCellInUse(3);
            }
        }

        public bool IsFlowCell4InUse
        {
            get
            {
                return Callback.IsFlowCellInUse(4);
            }
        }

        public bool IsFlowCell5InUse
        {
            get
            {
                return Callback.IsFlowCellInUse(5);
            }
        }

        public bool IsFlowCell6InUse
        {
            get
            {
                return Callback.IsFlowCellInUse(6);
            }
        }

        public bool IsFlowCell1Ref
        {
            get
            {
                // The reference flags follow the same pattern through IsFlowCellRef, with the same
                // cell numbering as the in-use flags.
                return Callback.IsFlowCellRef(1);
            }
        }

        public bool IsFlowCell2Ref
        {
            get
            {
                return Callback.IsFlowCellRef(2);
            }
        }

        public bool IsFlowCell3Ref
        {
            get
            {
                return Callback.IsFlowCellRef(3);
            }
        }

        public bool IsFlowCell4Ref
        {
            get
            {
                return Callback.IsFlowCellRef(4);
            }
        }

        public bool IsFlowCell5Ref
        {
            get
            {
                return Callback.IsFlowCellRef(5);
            }
        }

        public bool IsFlowCell6Ref
        {
            get
            {
                return Callback.IsFlowCellRef(6);
            }
        }

        /// <summary>
        /// Call this whenever usage or reference assignment may have changed. Without it, views
        /// keep showing whatever the getters last returned.
        /// </summary>
        public override void RefreshFlowPathUsage()
        {
            RaisePropertyChanged(() => IsFlowCell1InUse);
            RaisePropertyChanged(() => IsFlowCell2InUse);
            RaisePropertyChanged(() => IsFlowCell3InUse);
            RaisePropertyChanged(() => IsFlowCell4InUse);
            RaisePropertyChanged(() => IsFlowCell5InUse);
            RaisePropertyChanged(() => IsFlowCell6InUse);

            // Reference flags are announced after all six in-use flags.
            RaisePropertyChanged(() => IsFlowCell1Ref);
            RaisePropertyChanged(() => IsFlowCell2Ref);
            RaisePropertyChanged(() => IsFlowCell3Ref);
            RaisePropertyChanged(() => IsFlowCell4Ref);
            RaisePropertyChanged(() => IsFlowCell5Ref);
            RaisePropertyChanged(() => IsFlowCell6Ref);
        }
    }
}
