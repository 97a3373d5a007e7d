/*
 * Presents a ReagentBottle8K as an editable bottle. Volume, solution, empty state, tooltip and
 * command visibility are computed from the bottle on each read rather than stored, so
 * UpdateEstimatedVolume must be called to make bindings re-read them after the bottle changes.
 * Drag and drop accepts only GenericVialViewModel drags: DragEnter highlights the bottle when
 * IsValidDropTarget agrees, DragLeave clears the highlight, and Drop clears it and then, if the
 * drag is still valid, sets the bottle's content from the vial's drag data.
 */
using System.Globalization;
using System.Windows.Input;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.PlateLayout
{
    using Solrato.Platform20.Common.Commands;
    using Solrato.Platform20.Common.Resources.DragAndDrop;
    using Control.Common.Components.Microplate;
    using Control.MethodBuilderBusiness;

    public class EditableReagentBottleViewModel : BottleViewModel, IElementDropTargetViewModel
    {
        private readonly ReagentBottle8K _bottle;

        public override string Volume => _bottle.Volume.ToString(CultureInfo.CurrentCulture);

        /// <summary>
        /// An empty bottle shows an empty solution text without reading CurrentContent.
        /// </summary>
        public override string Solution => IsEmpty ? "" : _bottle.CurrentContent.Solution;

        public EditableReagentBottleViewModel(string name, ReagentBottle8K bottle) : base(name)
        {
            _bottle = bottle;
            UpdateEstimatedVolume();
        }

        private bool _isDropTarget;
        public bool IsDropTarget
        {
            get { return _isDropTarget; }
            set { SetAndRaise(value, ()=>IsDropTarget, ref _isDropTarget); }
        }

        /// <summary>
        /// Falls back to the fixed hint whenever ContentToolTip.Create returns null.
        /// </summary>
        public string ToolTip => ContentToolTip.Create(_bottle.CurrentContent, _bottle.Volume, "ml") ??
                                 "Empty. You may add solution by drag and drop.";

        /// <summary>
        /// Replaces the base flag, which stays unset because this class uses the name-only base
        /// constructor, so emptiness follows the bottle's current volume.
        /// </summary>
        public override bool IsEmpty => _bottle.Volume <= 0;

        public bool EmptyBottleCommandVisible => _bottle.ContentChangeAllowed && _bottle.HasAssignedContent;
        public bool DisplayBorder => _bottle.ContentChangeAllowed;

        /// <summary>
        /// Each read of the property creates a new command instance.
        /// </summary>
        public ICommand EmptyBottleCommand => new DelegateCommand(EmptyBottle);

        private void EmptyBottle()
        {
            _bottle.EmptyBottle();
        }

        /// <summary>
        /// Raises notifications for the derived properties, which hold no state of their own.
        /// Without this call, bindings keep showing the old volume, solution and tooltip after the
        /// bottle changes.
        /// </summary>
        internal void UpdateEstimatedVolume()
        {
            RaisePropertyChanged(() => ToolTip);
            RaisePropertyChanged(() => Volume);
            RaisePropertyChanged(() => IsEmpty);
            RaisePropertyChanged(() => Solution);
            RaisePropertyChanged(() => EmptyBottleCommandVisible);
        }

        #region drag and drop
        public void DragEnter(object dragViewModel)
        {
            if (IsValidDropTarget(dragViewModel))
            {
                IsDropTarget = true;
            }
        }

        public void DragLeave(object dragViewModel)
        {
            IsDropTarget = false;
        }

        public void Drop(object dragViewModel)
        {
            // The highlight is cleared before the check, so it also ends when the drop is
            // rejected.
            IsDropTarget = false;
            if (!IsValidDropTarget(dragViewModel))
            {
                return;
            }
            // The cast holds because IsValidDropTarget returns true only for a
            // GenericVialViewModel.
            var vialViewModel = (GenericVialViewModel)dragViewModel;
            _bottle.SetContent(vialViewModel.CreateDragFromVial());
        }

        /// <summary>
        /// Returns false for anything that is not a GenericVialViewModel. A vial passes only if the
        /// bottle can accept its drag data. When a vial is rejected, the bottle's placement error
        /// is written to the vial's InvalidDropMessage, so the check also has that side effect.
        /// </summary>
        public bool IsValidDropTarget(object dragViewModel)
        {
            var vialViewModel = dragViewModel as GenericVialViewModel;
            if (vialViewModel == null)
            {
                return false;
            }

            if (_bottle.CanAcceptRows(vialViewModel.CreateDragFromVial()))
            {
                return true;
            }

            vialViewModel.InvalidDropMessage = _bottle.GetPlacementErrorMessage(vialViewModel.CreateDragFromVial());

            return false;
        }
        #endregion
    }
}
