/*
 * Shows one reagent bottle in the hotel view and lets the user fill it by dropping a vial on it or
 * empty it by command. Every displayed value is read from the bottle on each access.
 * UpdateEstimatedVolume raises change notifications for these values, once at construction and
 * whenever other code calls it after the bottle changes. Drag handling checks each dragged object
 * with IsValidDropTarget, which also passes the bottle's rejection message back to the vial.
 */
using System.Linq.Expressions;
using System.Text;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.DragAndDrop;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.MethodBuilderBusiness;
using Method = Solrato.Platform20.Common.MethodBuilderModel.Models.Method;

namespace Solrato.Platform20.Control.HotelPresentation.ViewModels
{
    public class ReagentBottleViewModel : PropertyChangedNotifier, IElementDropTargetViewModel
    {
        private readonly Method _method;
        private readonly ReagentBottle8K _bottle;
        private bool _isDropTarget;

        public ReagentBottleViewModel(Method method, ReagentBottle8K bottle)
        {
            _method = method;
            _bottle = bottle;
            UpdateEstimatedVolume();
        }

        public bool IsDropTarget
        {
            get => _isDropTarget;
            set => SetAndRaise(value, () => IsDropTarget, ref _isDropTarget);
        }

        /// <summary>
        /// Falls back to the empty-bottle hint when ContentToolTip.Create returns null.
        /// </summary>
        public string ToolTip =>
                ContentToolTip.Create(_bottle.CurrentContent, Volume, "ml") ??
                "Empty. You may add solution by drag and drop.";

        public int Volume => _bottle.Volume;

        /// <summary>
        /// Example: 250 ml of "Buffer A" gives "Reagent bottle, 250 ml, Buffer A"; an empty bottle
        /// gives an empty string.
        /// </summary>
        public string BottleInfo
        {
            get
            {
                if (IsEmpty)
                {
                    return string.Empty;
                }

                var builder = new StringBuilder();
                builder.Append("Reagent bottle, ");
                builder.Append(_bottle.Volume);
                builder.Append(" ml, ");
                builder.Append(_bottle.CurrentContent.Solution);

                return builder.ToString();
            }
        }

        /// <summary>
        /// Zero or negative volume counts as empty.
        /// </summary>
        public bool IsEmpty => Volume <= 0;

        public bool EmptyBottleCommandVisible => _bottle.ContentChangeAllowed && _bottle.HasAssignedContent;

        /// <summary>
        /// A new command is created on every read.
        /// </summary>
        public ICommand EmptyBottleCommand => new DelegateCommand(EmptyBottle);

        /// <summary>
        /// Raises no notifications itself; the shown values update only when UpdateEstimatedVolume
        /// is called.
        /// </summary>
        private void EmptyBottle()
        {
            _bottle.EmptyBottle();
        }

        internal void UpdateEstimatedVolume()
        {
            RaisePropertyChanged(() => ToolTip);
            RaisePropertyChanged(() => Volume);
            RaisePropertyChanged(() => BottleInfo);
            RaisePropertyChanged(() => IsEmpty);
            RaisePropertyChanged(() => EmptyBottleCommandVisible);
        }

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
            // The highlight is cleared before validation, so it goes away even for a rejected
            // drop. The check is repeated here rather than relying on IsDropTarget.
            IsDropTarget = false;
            if (!IsValidDropTarget(dragViewModel))
            {
                return;
            }

            var vialViewModel = (GenericVialViewModel)dragViewModel;
            // The drag data is built again from the vial rather than reused from the check.
            _bottle.SetContent(vialViewModel.CreateDragFromVial());
        }

        /// <summary>
        /// Besides returning the answer, this sets the bottle's placement error in
        /// InvalidDropMessage on a rejected vial. DragEnter and Drop therefore both set that
        /// message when the check fails.
        /// </summary>
        public bool IsValidDropTarget(object dragViewModel)
        {
            if (!(dragViewModel is GenericVialViewModel vialViewModel))
            {
                return false;
            }

            var dragData = vialViewModel.CreateDragFromVial();
            if (_bottle.CanAcceptRows(dragData))
            {
                return true;
            }
            else
            {
                vialViewModel.InvalidDropMessage = _bottle.GetPlacementErrorMessage(dragData);
                return false;
            }
        }
    }
}
