using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Behaviors;
using Solrato.Platform20.Common.Resources.DragAndDrop;


namespace Solrato.Platform20.Control.Common.Components.Microplate
{
    /// <summary>
    /// A ViewModel representing a Vial on the Platelayout.
    /// </summary>
    public class GenericVialViewModel : INotifyPropertyChanged, IElementDropTargetViewModel, IElementDraggableViewModel, IGenericPlateViewItem, IClickable
    {
        private readonly PropertyChangeProperty<WellColor> _color;
        private readonly PropertyChangeProperty<string> _invalidDropMessage;
        private readonly PropertyChangeProperty<bool> _isSelected;
        private readonly PropertyChangeProperty<bool> _pendingDrag;
        private PropertyChangeProperty<bool> _isDropTarget;

        internal GenericVialViewModel(PlateVial vial, bool allowModifications, IVialDragDropCallback callback)
        {
            PropertyChanger = new PropertyChangedModule(this);
            Vial = vial ?? throw new ArgumentNullException(nameof(vial));
            Callback = callback ?? throw new ArgumentNullException(nameof(callback));
            IsEditable = allowModifications;
            _isSelected = PropertyChanger.CreateProperty(false, nameof(IsSelected));
            // BaseColor reads Vial, so Vial must be assigned before this line.
            _color = PropertyChanger.CreateProperty(BaseColor, nameof(Color));
            _pendingDrag = PropertyChanger.CreateProperty(false, nameof(PendingDrag));
            _isDropTarget = PropertyChanger.CreateProperty(false, nameof(IsDropTarget));
            _invalidDropMessage = PropertyChanger.CreateProperty((string)null, nameof(InvalidDropMessage));
        }
        private PropertyChangedModule PropertyChanger { get; }

        /// <summary>
        /// Sets the vial being viewed
        /// </summary>
        /// <param name="vial"></param>
        public void SetContent(PlateVial vial)
        {
            // This is a reference or equality check. Passing the same vial again skips the color
            // reset and the notifications.
            if (Vial == vial)
            {
                return;
            }

            Vial = vial;
            // The color is reset without raising a notification, because the
            // RaiseAllPropertiesChanged call below covers it along with every other property.
            _color.SetValueWithoutPropertyChange(BaseColor);
            PropertyChanger.RaiseAllPropertiesChanged();
        }

        /// <inheritdoc />
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { PropertyChanger.PropertyChanged += value; }
            remove { PropertyChanger.PropertyChanged -= value; }
        }

        private PlateVial Vial { get; set; }

        /// <summary>
        /// Gets whether this vial is an ellipsis type
        /// </summary>
        public bool IsElipsis => Vial.Shape == VialShape.Ellipsis;

        /// <summary>
        /// Gets whether this vial is a rectangle type
        /// </summary>
        public bool IsRectangle => Vial.Shape == VialShape.Rectangle;

        /// <summary>
        /// Gets the Tooltip
        /// </summary>
        public string Tooltip => Vial.Tooltip;


        private Point Position => Vial.MiddlePosition;

        private Size Size => Vial.Size;

        /// <summary>
        /// Excluded wells always draw white, whatever base color the vial carries.
        /// </summary>
        private WellColor BaseColor => IsExcluded ? WellColor.WhiteBrush : Vial.BaseColor;

        /// <summary>
        /// True if this vial's position is locked
        /// </summary>
        public bool IsLocked => Vial.State == VialState.Locked;

        /// <summary>
        /// True if this vial is excluded. Excluded vials don't get used for figuring
        /// out where to place items in the Editor.
        /// </summary>
        public bool IsExcluded => Vial.State == VialState.Excluded;

        /// <summary> True if this vial has been used </summary>
        public bool IsUsed => (Vial.State != VialState.NotUsed) && (Vial.State != VialState.Excluded);


        /// <summary>Gets the IsMix Property</summary>
        public bool IsMixWell => Vial.IsMix || Vial.IsReturnPosition;

        /// <summary>
        /// Gets whether this vial can be editted (rearranged)
        /// </summary>
        public bool IsEditable { get; }

        /// <summary>
        /// Gets the position of this vial
        /// </summary>
        public HotelPosition VialPosition => Vial.VialPosition;

        /// <summary> A unique string describing the state of this vial </summary>
        public string VialDescriptionString => $"{VialPosition};locked:{IsLocked};excluded:{IsExcluded};Used:{IsUsed}";

        private IVialDragDropCallback Callback { get; }

        /// <inheritdoc />
        public WellColor Color
        {
            get => _color.Value;
            set => _color.Value = value;
        }

        /// <summary>
        /// Gets or sets the reason why (if at all) a vial can be dropped on this vial (which must be rearrangeable)
        /// </summary>
        public string InvalidDropMessage
        {
            get => _invalidDropMessage.Value;
            set => _invalidDropMessage.Value = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not this vial is selected
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected.Value;
            set => _isSelected.Value = value;
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not a potential rearrangement to another well is valid
        /// </summary>
        public bool PendingDrag
        {
            get => _pendingDrag.Value;
            set => _pendingDrag.Value = value;
        }

        /// <summary>
        /// Gets the X coordinate of the top-left corner (used when rendering)
        /// </summary>
        public double X => Position.X;

        /// <summary>
        /// Gets the Y coordinate of the top-left corner (used when rendering)
        /// </summary>
        public double Y => Position.Y;

        /// <summary>
        /// Gets the width of the vial
        /// </summary>
        public double Width => Size.Width;

        /// <summary>
        /// Gets the height of the vial
        /// </summary>
        public double Height => Size.Height;

        /// <summary>
        /// Gets whether this item is a drop target (design only)
        /// </summary>
        public bool IsDropTarget => _isDropTarget.Value;

        /// <inheritdoc />
        public void DragEnter(object dragViewModel)
        {
            // The highlight and drop-target flag are set before the editable check, so
            // non-editable wells still show hover feedback.
            Color = WellColor.ElementFocusedBrush;
            _isDropTarget.Value = true;
            if (!IsEditable)
            {
                return; //this is an error case, but system is supposed to stop drags from starting on non-editable vials
            }
        }

        /// <inheritdoc />
        public void DragLeave(object dragViewModel)
        {
            Color = BaseColor;
            _isDropTarget.Value = false;
            if (!IsEditable)
            {
                return; //this is an error case, but system is supposed to stop drags from starting on non-editable vials
            }
        }

        /// <inheritdoc />
        public void Drop(object dragViewModel)
        {
            Color = BaseColor;
            _isDropTarget.Value = false;
            if (!IsEditable)
            {
                return; //this is an error case, but system is supposed to stop drags from starting on non-editable vials
            }

            if (dragViewModel is GenericVialViewModel vm)
            {
                // The drag data is rebuilt from the source well at drop time. Because
                // DragStartedOnVial can change the selection, it is called again here.
                Callback.DropOnVial(Vial.VialPosition, vm.CreateDragFromVial());
            }
        }

        /// <inheritdoc />
        public bool IsValidDropTarget(object dragViewModel)
        {
            if (!(dragViewModel is GenericVialViewModel vm) || !IsEditable)
            {
                return false;
            }

            // Each validity check recreates the drag data, which also goes through selection
            // logic. The rejection reason is stored on the dragged well, not on this one.
            var dropMessage = Callback.CanBeDropped(Vial.VialPosition, vm.CreateDragFromVial());
            vm.InvalidDropMessage = dropMessage;
            return dropMessage == null;
        }

        /// <inheritdoc />
        public bool IsValidDragSource()
        {
            if (!IsEditable)
            {
                return false;
            }

            // Only locked or used wells can start a drag. Excluded and not-used wells are refused
            // before the callback is asked.
            return Vial.State == VialState.Locked || Vial.State == VialState.Used
                       ? Callback.CanStartDrag(CreateDragFromVial())
                       : false;


        }

        /// <inheritdoc />
        public void Remove()
        {
            /* Don't care */
        }

        /// <inheritdoc />
        public PlateDragData CreateDragFromVial() => Callback.DragStartedOnVial(Vial.VialPosition);

        /// <inheritdoc />
        public object GetDragData() => this;

        /// <inheritdoc />
        public void OnClick(Point point, MouseButton button, ModifierKeys modifiers)
        {
            // Only the left button selects. Other buttons are ignored.
            if (button != MouseButton.Left)
            {
                return;
            }

            if (modifiers.HasFlag(ModifierKeys.Control))
            {
                Callback.AddOrRemoveFromSelection(Vial.VialPosition);
            }
            else
            {
                Callback.Select(Vial.VialPosition);
            }
        }
    }
}
