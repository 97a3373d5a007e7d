/*
 * Lets the user choose the plate or rack type for one plate slot of a tray and shows the matching
 * microplate. The constructor takes the type passed in or, failing that, the one the method
 * already holds for the slot, then builds the rack and its microplate view model through the
 * factory. A change of the selected type is first vetted by the positioning run view model. An
 * accepted change is written back into the method, the rack and microplate are rebuilt, and the
 * run view model re-initializes its current plates.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.MdlGeneration;
using Solrato.Platform20.Common.Positioning.Positions;

namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels.Positioning
{
    /// <summary>
    /// View model for a run positioning table
    /// </summary>
    public partial class PlateViewModel : PropertyChangedNotifier
    {
        private readonly MdlMethod _mdlMethod;
        private readonly IPlateViewModelFactory _plateFactory;
        private readonly int _trayIndex;
        private readonly int _plateIndex;
        private GenericPlateViewModel _microplate;
        private RackDefinition _selectedMicroplateType;
        private readonly PositioningRunViewModel _positioningRunViewModel;
        /// <summary>
        /// Rack last built from the method for this slot; replaced on every rebuild.
        /// </summary>
        private Rack _rack;

        public string PlateName { get; }

        public List<RackDefinition> AvailableMicroplateTypes { get; }

        public GenericPlateViewModel Microplate { get { return _microplate; } }

        public int MicroplateTextBoxSize => Microplate?.MicroplateTextBoxSize ?? 0;

        /// <summary>
        /// A slot counts as used when it has at least one type to choose from.
        /// </summary>
        public bool IsPlateUsed => AvailableMicroplateTypes != null && AvailableMicroplateTypes.Count > 0;

        /// <summary>
        /// Uses the first rack type that is not None and falls back to Sample; this word is
        /// used in the error message.
        /// </summary>
        private RackType RackType => AvailableMicroplateTypes.FirstOrDefault(r => r.RackType != RackType.None)?.RackType ?? RackType.Sample;

        /// <summary>
        /// Picks the word used in the rejection message: "plate" when the rack type is Sample,
        /// including the fallback when every type is None, and "rack" otherwise.
        /// </summary>
        private string PlateTypeName => RackType == RackType.Sample ? "plate" : "rack";

        public string AutomationId => $"ToolDriver.Plate{_plateIndex+1}";

        public RackDefinition SelectedMicroplateType
        {
            get { return _selectedMicroplateType; }
            set
            {
                // Selecting the current non-null type again does nothing. While the current type
                // is null, every value goes through the check.
                if (_selectedMicroplateType != null && value == _selectedMicroplateType)
                {
                    return; 
                }

                var position = new RackPosition(_trayIndex, _plateIndex);
                // On rejection a message box is shown and the old type stays selected, with no
                // property change raised.
                if (!_positioningRunViewModel.CheckMicroplateChange(_selectedMicroplateType, value, position))
                {
                    MessageBox.Show("Not possible to change " + PlateTypeName + " type. The volume is too small or positions that do not exist in the new " + PlateTypeName + " are being used.");
                    return;
                }
                _selectedMicroplateType = value;
                // The method's rack slot is updated before the rack and microplate are rebuilt
                // from the method. The run view model is re-initialized only after both exist.
                UpdateMethodRack();
                CreateMicroplateAndRack();
                _positioningRunViewModel.InitializeCurrentPlates();
                RaisePropertyChanged(() => SelectedMicroplateType);
                RaisePropertyChanged(()=>Microplate);
                RaisePropertyChanged(()=>ShowMicroplateView);
            }
        }

        /// <summary>
        /// True when no type is selected yet or the selection is not the none definition.
        /// </summary>
        public bool ShowMicroplateView => _selectedMicroplateType?.IsNoneRackDefinition != true;

        private void CreateMicroplateAndRack()
        {
            var rackPosition = new RackPosition(_trayIndex, _plateIndex);
            _rack = _mdlMethod.CreateRackWithPositions(rackPosition);
            _microplate = _plateFactory.Create(_rack, rackPosition);
            RaisePropertyChanged(()=>Microplate);
        }

        public PlateViewModel(MdlMethod mdlMethod, IPlateViewModelFactory plateFactory, int trayIndex, int plateIndex, IEnumerable<RackDefinition> availableRackTypes, PositioningRunViewModel positioningRunViewModel, RackDefinition selectedMicroplateType = null)
        {
            _mdlMethod = mdlMethod;
            _plateFactory = plateFactory ?? throw new ArgumentNullException(nameof(plateFactory));
            _trayIndex = trayIndex;
            _plateIndex = plateIndex;
            _positioningRunViewModel = positioningRunViewModel;
            AvailableMicroplateTypes = new List<RackDefinition>(availableRackTypes);
            if (selectedMicroplateType != null)
            {
                _selectedMicroplateType = selectedMicroplateType;
            }
            else
            {
                var rackName = RackName();
                if (AvailableMicroplateTypes != null && AvailableMicroplateTypes.Count > 0 && rackName != null)
                {
                    // Matches the method's rack to an available type by file name, ignoring case.
                    // First throws if none matches.
                    _selectedMicroplateType = AvailableMicroplateTypes.First(r => r.FileNameWithoutExtension.Equals(rackName.FileNameWithoutExtension, StringComparison.OrdinalIgnoreCase));
                }
            }

            if (_selectedMicroplateType != null)
            {
                CreateMicroplateAndRack();
                // PlateName is set only when a type is selected and the needles are one of these
                // two setups; otherwise it stays null.
                if (_mdlMethod.Needles == MultiNeedle.SolratoSeries1Needles)
                {
                    PlateName = plateIndex == 0 ? "Plate 1" : "Rack 1";
                }
                else
                {
                    if (_mdlMethod.Needles == MultiNeedle.SolratoSeries8Needles)
                    {
                        PlateName = FormattableString.Invariant($"Plate {plateIndex + 1}");
                    }
                }
            }
        }

        private RackDefinition RackName()
        {
            // Only plate indexes 0 and 1 map to a method rack; any other index throws.
            if (_plateIndex == 0)
            {
                return _mdlMethod.Rack1;
            }
            if (_plateIndex == 1)
            {
                return _mdlMethod.Rack2;
            }
            throw new ArgumentException("");
        }

        private void UpdateMethodRack()
        {
            // Writes the selection to the method's Rack1 or Rack2 by the same index rule as
            // RackName.
            if (_plateIndex == 0)
            {
                _mdlMethod.Rack1 = _selectedMicroplateType;
            }
            else if (_plateIndex == 1)
            {
                _mdlMethod.Rack2 = _selectedMicroplateType;
            }
            else throw new ArgumentException("");
        }

        public void Refresh()
        {
            // Rebuilds the rack and microplate from the method's current state without changing
            // the selected type.
            CreateMicroplateAndRack();
        }
    }
}
