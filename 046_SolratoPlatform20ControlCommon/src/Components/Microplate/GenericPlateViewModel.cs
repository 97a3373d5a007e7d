using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;

using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Behaviors;
using Solrato.Platform20.Common.Selection;

namespace Solrato.Platform20.Control.Common.Components.Microplate
{
    /// <summary>
    /// A potentially editable plate, supporting drag/drop, hot-swapping plate layouts, etc.
    /// </summary>
    public sealed partial class GenericPlateViewModel : IVialDragDropCallback, IDisposable, System.ComponentModel.INotifyPropertyChanged, IVialSelectionHandler
    {
        private readonly RackType _rackType;

        //Scale that keeps the plate constant aspect ratio when the canvas aspect ratio changes
        private readonly PropertyChangeProperty<Transform> _transform;

        /// <summary>
        /// Gets a value suitable for rendering a standard microplate. Note that this is 100x the size of the standard plate dimensions. This is because
        /// our rendering of other plate types requires decimal accuracy, so instead of using a scaling of 1/100, we're just going to use hundredths as the measurement
        /// </summary>
        public static Size StandardMicroplateSize => new Size(8543, 12771);


        /// <summary>
        /// Gets the size of the microplate well
        /// </summary>
        public int MicroplateSize => 215; // the smaller 185 well was for a rack type (HPRack3) this version has not

        /// <summary>
        /// Gets the size of the textbox inside the well
        /// </summary>
        public int MicroplateTextBoxSize => MicroplateSize - 35; // 35 is padding

        /// <summary>
        /// Creates a new instance of GenericPlateViewModel
        /// </summary>
        /// <param name="groups">The groups of vials and group labels for the plate</param>
        /// <param name="text">Any extra text elements on the plate (like the word "Barcode" on the Platemap)</param>
        /// <param name="plateSize">The dimensions of the plate in coordinate space</param>
        /// <param name="dragDropCallback">How to drag/drop between vials</param>
        /// <param name="selectionHandler">The selection handler to synchronize selection with elsewhere</param>
        /// <param name="rackType">Rack type</param>
        /// <param name="operations">What operations are supported by this plate</param>
        /// <remarks>A given vial is only allowed to appear once in "vials", even if it is overlapping the edge of the plate. Simply draw
        /// the portion of the vial that is inside the plate boundary and leave it at that.</remarks>
        /// <exception cref="ArgumentNullException">dragDropCallback or selectionHandler is null</exception>
        public GenericPlateViewModel(IEnumerable<PlateVialGroup> groups, IEnumerable<PlateText> text, Size plateSize, IPlateDragDropCallback dragDropCallback,
                                     ISelectionHandler<HotelPosition> selectionHandler, RackType rackType, ExtraPlateOperations operations = ExtraPlateOperations.None)
        {
            _rackType = rackType;
            Operations = operations;
            PropertyChanger = new PropertyChangedModule(this);
            // The scale starts at 1:1 and is replaced by UpdateTransform below before the
            // constructor returns.
            _transform = PropertyChanger.CreateProperty<Transform>(new ScaleTransform(1, 1), nameof(Transform));

            var vials = groups.SelectMany(group => group.Rows);

            // ToDictionary throws ArgumentException if a position appears in two rows, which is
            // what enforces the rule that each vial appears only once.
            PositionToRowMap = vials.SelectMany(row => row.Vials.Select(vial => (vial.VialPosition, row))).ToDictionary(item => item.VialPosition, item => item.row);

            // Rectangle vials get a RectangleVialViewModel and every other shape gets an ellipse
            // view model. All of them are created editable and call back into this plate.
            var wellViewModels = (from vial in groups.SelectMany(gr => gr.Rows).SelectMany(r => r.Vials)
                                  select vial.Shape == VialShape.Rectangle ? new RectangleVialViewModel(vial, true, this) as GenericVialViewModel : new EllipseVialViewModel(vial, true, this)).ToList();
            // This is keyed by position, so duplicate positions throw here as well. UpdatePlate
            // and GetVial depend on this map.
            PositionToVialMap = wellViewModels.ToDictionary(pos => pos.VialPosition);

            var genericTextContextModels = text.Select(t => new GenericTextViewModel(t));

            // Vials and text are merged into one untyped list. Views tell them apart by type, not
            // by order.
            ItemsToDisplay = wellViewModels.Cast<object>().Concat(genericTextContextModels.Cast<object>()).ToList();
            PlateSize = plateSize;
            // These null checks run only after groups and text have been enumerated, so a null
            // groups or text argument fails earlier with a different exception.
            DragDropCallback = dragDropCallback ?? throw new ArgumentNullException(nameof(dragDropCallback));
            SelectionHandler = selectionHandler ?? throw new ArgumentNullException(nameof(selectionHandler));

            // This gives an initial scale for a 200 x 299 canvas until CanvasRenderSize is set.
            // For example, 200 / 8543 is about 0.0234 against the standard plate.
            UpdateTransform(new Size(200, 299));
            // The handler is subscribed before the first sync, and the sync then runs once by
            // hand. This way the wells reflect any selection that existed before this plate was
            // created. Dispose removes the subscription.
            SelectionHandler.SelectionChanged += OnSelectionChanged;
            OnSelectionChanged(SelectionHandler.CurrentSelection);
        }

        private void OnSelectionChanged(IEnumerable<HotelPosition> selection)
        {
            // The event argument is ignored. Every well asks the handler directly, so wells that
            // have dropped out of the selection are cleared too.
            foreach (var vial in PositionToVialMap.Values)
            {
                vial.IsSelected = SelectionHandler.IsSelected(vial.VialPosition);
            }
        }

        private IPlateDragDropCallback DragDropCallback { get; }
        private ISelectionHandler<HotelPosition> SelectionHandler { get; }
        private ExtraPlateOperations Operations { get; }
        private PropertyChangedModule PropertyChanger { get; }
        private Dictionary<HotelPosition, PlateRow> PositionToRowMap { get; set; }
        private Dictionary<HotelPosition, GenericVialViewModel> PositionToVialMap { get; set; }
        private Size PlateSize { get; }

        /// <summary>
        /// Gets the items to display on the plate (vials and plate text). There is no ordering guarantee to the list.
        /// </summary>
        public List<object> ItemsToDisplay { get; private set; }

        /// <summary>
        /// Gets the transform that changes the plate size
        /// </summary>
        public Transform Transform => _transform.Value;

        /// <summary>
        /// Gets whether or not this plate supports rectangle selection
        /// </summary>
        public bool SupportsRectangleSelection => Operations.HasFlag(ExtraPlateOperations.RectangleSelection);

        /// <summary>
        /// Sets the size of the plate
        /// </summary>
        public Size CanvasRenderSize
        {
            set => UpdateTransform(value);
        }

        /// <summary>
        /// Gets the row positions for a group of vial positions. Each position provided will be returned in a row.
        /// </summary>
        /// <param name="positions">Vials of which to find the row positions (has set semantics, repeated vials will be removed)</param>
        /// <returns>Vial rows corresponding to the vials passed in</returns>
        public IEnumerable<HotelPositionRow> GetPositionRows(IEnumerable<HotelPosition> positions)
        {
            // Distinct depends on HotelPositionRow equality. Two vials from the same row collapse
            // to one row only if that type compares by value.
            return positions.Select(GetPositionRow).Distinct().ToList();
        }

        private HotelPositionRow GetPositionRow(HotelPosition vial)
        {
            if (!PositionToRowMap.TryGetValue(vial, out PlateRow row))
            {
                // A position that is not in the row map becomes a row containing just itself, so
                // lookups never throw for unknown positions.
                return new HotelPositionRow(new[] { vial }); //custom plate, return just itself
            }

            return new HotelPositionRow(row.Vials.Select(v => v.VialPosition));
        }

        private void UpdateTransform(Size canvasSize)
        {
            // The X and Y axes are scaled independently, so the plate stretches to fill the
            // canvas. For example, a 400 x 600 canvas on an 8543 x 12771 plate gives scale factors
            // of about 0.0468 and 0.0470. A zero plate dimension would make the scale infinite.
            _transform.Value = new ScaleTransform(canvasSize.Width / PlateSize.Width, canvasSize.Height / PlateSize.Height);
        }

        /// <summary>
        /// Updates the plate to display new vials. Existing vials will mutate to match the new existing
        /// vialstates at the same positions.
        /// </summary>
        /// <param name="groups">The vials to update the plate to</param>
        /// <exception cref="ArgumentException">The number of vials does not match the number this plate has been created with</exception>
        public void UpdatePlate(IEnumerable<PlateVialGroup> groups)
        {
            var vials = groups.SelectMany(group => group.Rows).SelectMany(row => row.Vials).ToList();
            // Only the count is compared. A position missing from the map still throws
            // KeyNotFoundException partway through, after some wells have already been updated.
            if (vials.Count != PositionToVialMap.Count)
            {
                throw new ArgumentException("The number of vials does not match", nameof(vials));
            }

            foreach (var vial in vials)
            {
                // The existing view models are updated in place, so bindings and selection state
                // survive the update. Row and text maps are not rebuilt.
                PositionToVialMap[vial.VialPosition].SetContent(vial);
            }
        }

        /// <summary>
        /// Gets a particular vial
        /// </summary>
        /// <param name="position">Position of the vial to find</param>
        /// <returns>The vial object</returns>
        /// <exception cref="KeyNotFoundException">No vial exists with the specified position</exception>
        public GenericVialViewModel GetVial(HotelPosition position)
        {
            return PositionToVialMap[position];
        }

        /// <summary>
        /// Call this method when a drag starts to get the item being dragged. This will select the appropriate vial/row on the plate.
        /// </summary>
        /// <param name="vial">The vial being dragged</param>
        /// <returns>Drag data representing the vial/row being dragged</returns>
        public PlateDragData DragStartedOnVial(HotelPosition vial)
        {
            var row = GetPositionRow(vial);
            // Dragging an already-selected vial moves the whole selection, limited to rows on the
            // same rack as the start row. Otherwise the selection is replaced by this vial's row
            // first.
            if (SelectionHandler.IsSelected(vial))
            {
                //drag the whole row, but still only from the selected rack
                return new PlateDragData(GetPositionRows(SelectionHandler.CurrentSelection).Where(r => r.DefiningPosition.GetRackPosition() == row.DefiningPosition.GetRackPosition()), row);
            }
            //just drag this one vial
            SelectionHandler.SetSelection(row.Positions);
            return new PlateDragData(new[] { row }, row);
        }

        /// <summary>
        /// Call this method when a vial is dropped on another vial to handle the rearrangement bussiness
        /// </summary>
        /// <param name="destinationVial">The vial where the drop occurred</param>
        /// <param name="dragData">What is being dragged (provided previously by <see cref="DragStartedOnVial(HotelPosition)" /></param>
        /// <exception cref="ArgumentNullException">destinationVial is null</exception>
        /// <exception cref="KeyNotFoundException">The dragged vial was not previously passed to <see cref="DragStartedOnVial(HotelPosition)"/></exception>
        /// <exception cref="RearrangementException">The dragged vials cannot be placed at the destination position</exception>
        public void DropOnVial(HotelPosition destinationVial, PlateDragData dragData)
        {
            DragDropCallback.Drop(dragData, GetPositionRow(destinationVial));
        }

        /// <summary>
        /// Determines whether the item being dragged can be dropped on a vial
        /// </summary>
        /// <param name="destinationVial">The vial where the drop would occur</param>
        /// <param name="dragData">What is being dragged (provided previously by <see cref="DragStartedOnVial(HotelPosition)" /></param>
        /// <returns>A string representing why the drop cannot occur, or <see langword="null" /> if the drop is allowed</returns>
        public string CanBeDropped(HotelPosition destinationVial, PlateDragData dragData)
        {
            return DragDropCallback.CanBeDropped(dragData, GetPositionRow(destinationVial));
        }

        /// <summary>
        /// Determines whether a vial drag operation can be allowed to start
        /// </summary>
        /// <param name="potentialDrag">The potential drag operation</param>
        /// <returns><see langword="true" /> If a drag operation is allowed to start, or <see langword="false" /> if the drag is disallowed</returns>
        public bool CanStartDrag(PlateDragData potentialDrag)
        {
            return DragDropCallback.CanStartDrag(potentialDrag);
        }

        /// <summary>
        /// Sets the current selection to a particular vial
        /// </summary>
        /// <param name="position">The vial to select</param>
        public void Select(HotelPosition position)
        {
            var row = GetPositionRow(position);
            SelectionHandler.SetSelection(row.Positions);
        }

        /// <summary>
        /// Sets the current selection to multiple vials. Vials that don't exist are just silently ignored
        /// </summary>
        /// <param name="positions">The positions to select</param>
        public void Select(IEnumerable<HotelPosition> positions)
        {
            // Each position is widened to its full row before selection, so a click on any well
            // selects the entire row.
            IEnumerable<HotelPosition> allVials = positions.SelectMany(position => //turn any vials in the selection into the rows they belong to
            {
                return GetPositionRow(position).Positions;
            }).Distinct(); //<-if two vials are in the same row given these semantics, only the first one will be selected once

            SelectionHandler.SetSelection(allVials);
        }

        /// <summary>
        /// Toggles the row of a vial in the current selection, keeping the rest of the selection
        /// </summary>
        /// <param name="position">The vial to add or remove</param>
        public void AddOrRemoveFromSelection(HotelPosition position)
        {
            AddOrRemoveFromSelection(new[] { position });
        }

        /// <summary>
        /// Toggles the rows of the given vials in the current selection: selected rows are removed, the others added
        /// </summary>
        /// <param name="positions">The vials to add or remove</param>
        public void AddOrRemoveFromSelection(IEnumerable<HotelPosition> positions)
        {
            var toggled = positions.ToLookup(SelectionHandler.IsSelected, position => GetPositionRow(position).Positions);
            SelectionHandler.RemoveFromSelection(toggled[true].SelectMany(row => row).Distinct().ToList());
            SelectionHandler.AddToSelection(toggled[false].SelectMany(row => row).Distinct().ToList());
        }

        /// <inheritdoc />
        public void Dispose()
        {
            // The dispose guard makes a second call a no-op, so the handler is unsubscribed only
            // once.
            if (_isDisposed)
            {
                return;
            }
            _isDisposed = true;
            SelectionHandler.SelectionChanged -= OnSelectionChanged;
        }

        private bool _isDisposed;

        /// <inheritdoc />
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
        {
            add { PropertyChanger.PropertyChanged += value; }
            remove { PropertyChanger.PropertyChanged -= value; }
        }

        /// <inheritdoc />
        public void SelectVials(IEnumerable<object> vials, ModifierKeys modifiers)
        {
            // With Ctrl held, the clicked wells toggle in or out of the selection. Without Ctrl,
            // they replace it. Non-vial items such as text are filtered out in both cases.
            if (modifiers.HasFlag(ModifierKeys.Control))
            {
                AddOrRemoveFromSelection(vials.Where(vm => vm is GenericVialViewModel).Select(vial => ((GenericVialViewModel)vial).VialPosition));
            }
            else
            {
                Select(vials.Where(vm => vm is GenericVialViewModel).Select(vial => ((GenericVialViewModel)vial).VialPosition));
            }
        }
    }
}
