/*
 * Draws one rack of a hotel tray as a microplate and turns clicks on it into position selections.
 * The plate is built from a cloned rack whose vials are emptied and then marked excluded wherever
 * the positioning settings exclude that hotel position. The displayed name is still read from the
 * rack passed in. Update repeats the clearing and redraws the plate. The nested handler forwards a
 * click to the position selector only when no position in it is excluded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.Selection;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.MethodBuilder.Models;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns
{
    using PositioningSettings = Solrato.Platform20.Common.Positioning.PositioningSettings;

    public class PlateViewModel: PropertyChangedNotifier, IMicroplateViewModel
    {
        private readonly Rack _rack;
        /// <summary>
        /// The rack as passed in, used only for PlateName, so a rename shows after
        /// PlateNamesUpdated without a redraw.
        /// </summary>
        private readonly Rack _actualRack;
        private readonly RackPosition _position;
        private readonly MultiNeedle _needles;
        private readonly PositioningSettings _positioningSettings;
        private RackType _rackType;

        public object PlateName => _actualRack.Name;

        public GenericPlateViewModel Microplate { get; }

        public string PlateType => _rack.FileNameWithoutExtension;

        /// <summary>
        /// A rack whose definition has exactly 96 vials uses the 96-well layout; any other count,
        /// for example 384 or 48, falls back to the 384-well layout.
        /// </summary>
        public MicroplateLayout MicroplateLayout => _rack.RackDefinition.VialsCount == 96 ? MicroplateLayout.Wells96 : MicroplateLayout.Wells384;
        /// <summary>
        /// Reagent racks are sized 185, and all other rack types 215.
        /// </summary>
        public int MicroplateSize => _rackType == RackType.Reagent ? 185 : 215;

        public IEnumerable<IMicroplateRowViewModel> Rows { get; }

        public PlateViewModel(Rack rack, RackPosition position, IPositionSelector selector, MultiNeedle needles, PositioningSettings positioningSettings)
        {
            // Clearing and exclusion marking below act on this clone, not on the rack passed in.
            _rack = rack.Clone();
            _rackType = _rack.RackType;
            // Must run before the plate vials are built, so that they reflect the cleared and
            // excluded state.
            ClearRackAndHandleExcluded(position, positioningSettings);
            
            Microplate = new GenericPlateViewModel(new PlateVialFactory(new NullVialMetadataRetriever(), needles, VialStateExclusion.IncludeAllStates)
                    .FromRack(_rack, position),
                _rack.RackDefinition.RackTexts.Select(PlateText.FromRackText), 
                GenericPlateViewModel.StandardMicroplateSize,
                NoDragDropCallback.Instance,
                new SelectPositionSelectionHandler(selector, needles.NumberOfNeedles, positioningSettings),
                rackType: rack.RackType);
            _actualRack = rack;
            _position = position;
            _needles = needles ?? throw new ArgumentNullException(nameof(needles));
            _positioningSettings = positioningSettings ?? throw new ArgumentNullException(nameof(positioningSettings));
        }
        
        private void ClearRackAndHandleExcluded(RackPosition position, PositioningSettings positioningSettings)
        {
            //Clear all the vials in the rack
            foreach (var vial in _rack.Vials)
            {
                // Emptying every vial means the plate is drawn from a blank rack plus exclusion
                // marks only.
                vial.Clear();
            }

            //Are any of the vials in the rack (the whole rack, ignoring position) excluded from method run?
            //If so, set the relevant vials in the rack to IsExcluded accordingly before drawing the plate
            var hotelPositions = PositioningOperations.GetHotelPositions(_rack, position);
            foreach (var hotelPosition in hotelPositions)
            {
                if (positioningSettings.IsPositionExcluded(hotelPosition))
                {
                    // Only excluded positions are touched; other vials keep whatever state Clear
                    // left them in.
                    _rack.GetVial(hotelPosition.Position).IsExcluded = true;
                }
            }
        }
       
        public void Update()
        {
            // Rebuilds from the same clone. Clearing and then re-applying exclusions picks up
            // changes to the positioning settings made since construction, but the clone is not
            // re-read from the rack passed in.
            ClearRackAndHandleExcluded(_position, _positioningSettings);
            Microplate.UpdatePlate(new PlateVialFactory(new NullVialMetadataRetriever(), _needles, VialStateExclusion.IncludeAllStates)
                .FromRack(_rack, _position));
        }

        public void PlateNamesUpdated()
        {
            // Only the name is notified, because it is read live from the original rack.
            RaisePropertyChanged(() => PlateName);
        }

        /// <summary>
        /// Selection handler that keeps no selection of its own: CurrentSelection is always empty,
        /// IsSelected always returns false, and the change event ignores subscribers. The plate
        /// never holds a selected well; each click only forwards a position.
        /// </summary>
        private class SelectPositionSelectionHandler : ISelectionHandler<HotelPosition>
        {
            private readonly PositioningSettings _positioningSettings;

            public SelectPositionSelectionHandler(IPositionSelector selector, int numberOfNeedles, PositioningSettings positioningSettings)
            {
                Selector = selector ?? throw new ArgumentNullException(nameof(selector));
                NumberOfNeedles = numberOfNeedles;
                _positioningSettings = positioningSettings ?? throw new ArgumentNullException(nameof(positioningSettings));
            }

            private IPositionSelector Selector { get; }

            private int NumberOfNeedles { get; }

            public IEnumerable<HotelPosition> CurrentSelection => Enumerable.Empty<HotelPosition>();
            
            /// <inheritdoc />
            public event SelectionChangedListener<HotelPosition> SelectionChanged
            {
                add { }
                remove { }
            }

            /// <inheritdoc />
            public void ClearSelection()
            {
            }

            public bool IsSelected(HotelPosition position) => false;

            /// <inheritdoc />
            public void RemoveFromSelection(IEnumerable<HotelPosition> positions)
            {
            }

            public void RefreshSelection()
            {
            }

            /// <inheritdoc />
            public void AddToSelection(IEnumerable<HotelPosition> positions)
            {
                // A request that touches any excluded position is ignored entirely.
                if (positions.Any(_positioningSettings.IsPositionExcluded))
                {
                    return;
                }

                SetSelection(positions);
            }

            public void SetSelection(IEnumerable<HotelPosition> positions)
            {
                if (positions.Any(_positioningSettings.IsPositionExcluded))
                {
                    return;
                }

                // Example: with 2 needles, two positions are accepted and three throw; in the
                // accepted case only the first position is forwarded.
                if (positions.Count() > NumberOfNeedles)
                {
                    throw new ArgumentException("Expected only one position to be selected... Are you implementing multi-select? ;)");
                }

                Selector.SelectPosition(positions.First());
            }
        }
    }
}
