/*
 * Edits where in the hotel one interactive-run command injects from: a tray chosen from a list, a
 * position typed as text, and a tray editor the user can open to see the plates. The tray choice
 * is kept as a 1-based id while hotel positions store a 0-based tray index, so values are shifted
 * by one at each crossing. Typed text goes through the nested PositionParameter, which parses and
 * validates it and writes the result into the command's inject-position parameter. Changes to the
 * tray or the text move the command through the run's positioner, run positioning, revalidate, and
 * refresh the volume and rack bindings. TraySelection is the item type for the tray list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.Patterns.Values;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Selection;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.ParameterModels;
using Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels;
using Solrato.Platform20.Control.HotelPresentation.Models;
using Solrato.Platform20.Control.HotelPresentation.ViewModels;
using Solrato.Platform20.Control.InteractiveRunBusiness;
using Solrato.Platform20.Control.InteractiveRunBusiness.Positioning;
using Solrato.Platform20.Control.MethodBuilder.Models;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;

namespace Solrato.Platform20.Control.InteractiveRunPresentation.ViewModels
{
    public class HotelPositionViewModel : PropertyChangedNotifier, IRevalidator
    {
        private readonly HotelTraysViewModel _hotelTraysViewModel;
        private readonly InteractiveRunCommandModel _intractiveRunCommandModel;
        private readonly IValue<int> _trayIndex;
        private readonly IInteractiveRunPositioner _positioner;
        
        private SelectionHandler<HotelPosition> _selectionHandler;
        private bool _isTrayEditorOpen;
        private bool _isTrayEditorStayOpen;
        private bool _isEnabled;
        private int _rackIndex;

        /// <summary>
        /// Replaced whenever the tray changes, with a new editor from the trays view model for the
        /// new tray.
        /// </summary>
        public TrayEditorViewModel TrayEditorViewModel { get; private set; }
        
        public StringParameterViewModel PositionAsTextViewModel { get; }

        /// <summary>
        /// The getter returns null if no tray has the stored id; the setter stores the selection's
        /// Id, which the listener then handles in OnTrayIndexUpdated.
        /// </summary>
        public TraySelection TrayIndex
        {
            get => Trays.FirstOrDefault(item => item.Id == _trayIndex.GetValue());
            set => _trayIndex.SetValue(value.Id);
        }
        public List<TraySelection> Trays { get; }

        public int Volume => _intractiveRunCommandModel.GetVolume();
        /// <summary>
        /// Compares the command's volume with the vial's maximum; Volume equal to the maximum is
        /// not an error.
        /// </summary>
        public bool HasVolumeError => Volume > _intractiveRunCommandModel.GetVialMaxVolume();

        public bool IsTrayEditorOpen
        {
            get => _isTrayEditorOpen;
            set
            {
                if (value != _isTrayEditorOpen)
                {
                    _isTrayEditorOpen = value;
                    RaisePropertyChanged(() => IsTrayEditorOpen);
                }
            }
        }

        /// <summary>
        /// No equality guard, so every assignment raises a notification, which the text-change
        /// handler relies on when it sets true and then false.
        /// </summary>
        public bool IsTrayEditorStayOpen
        {
            get => _isTrayEditorStayOpen;
            set
            {
                _isTrayEditorStayOpen = value;
                RaisePropertyChanged(() => IsTrayEditorStayOpen);
            }
        }

        public bool IsEnabled
        {
            get => _isEnabled;
            set
            {
                // The change is raised inside the branch and once more after it, so a real change
                // notifies twice and an unchanged value still notifies once.
                if (value != _isEnabled)
                {
                    _isEnabled = value;
                    RaisePropertyChanged(() => IsEnabled);
                }

                RaisePropertyChanged(() => IsEnabled);
            }
        }

        public int RackIndex
        {
            get => _rackIndex;
            set
            {
                if (value != _rackIndex)
                {
                    _rackIndex = value;
                    RaisePropertyChanged(() => RackIndex);
                }
            }
        }

        public string PositionLabel { get; }
        public string VolumeLabel { get; }

        public ICommand ToggleTrayViewCommand { get; }

        /// <summary>
        /// The position is read once from the parameter; when it has no hotel position the tray id
        /// starts at 1 and the rack at 0.
        /// </summary>
        public HotelPositionViewModel(InteractiveRunCommandModel interactiveRunCommandModel,
            InteractiveRunModel interactiveRunModel,
            IParameter<InjectPosition> injectPositionParameter,
            bool isReadOnly)
        {
            _intractiveRunCommandModel = interactiveRunCommandModel;
            _positioner = interactiveRunModel.CyclePositioner;
            var hotel = interactiveRunModel.Method.Hotel;
            var needles = interactiveRunModel.InstrumentCapabilities.Needles;
            var hotelPosition = injectPositionParameter.Get().HotelPosition;

            // The same handler is given to the plate factory, so selections set in ToggleTrayView
            // reach the plates that the tray editors build.
            _selectionHandler = new SelectionHandler<HotelPosition>();
            var plateFactory = new PlateViewModelFactory(
                new MethodVialMetadataRetriever(new NullControlsHandler(false), new MethodBuilderWellColorProvider(), false),
                NoDragDropCallback.Instance, needles, _selectionHandler, VialStateExclusion.IncludeAllStates, ExtraPlateOperations.None);
            _hotelTraysViewModel = new HotelTraysViewModel(interactiveRunModel.Method,
                interactiveRunCommandModel.LocalTrays,
                interactiveRunModel.RackDefinitions.AvailableRackDefinitions(RackType.Sample),
                interactiveRunCommandModel.PositioningHandler,
                interactiveRunModel.DialogService,
                plateFactory,
                interactiveRunModel.InstrumentCapabilities.HotelCapabilities.TrayCapabilities.FirstOrDefault());

            // Ids are 1-based, so the first hotel tray becomes "Tray 1" with Id 1.
            Trays = hotel.Trays.Select((tray, index) => new TraySelection($"Tray {index + 1}", index + 1)).ToList();
            // A stored 0-based tray index of 2 becomes id 3 here, and the tray editor below is
            // fetched with 3 - 1 = 2; the listener fires only on later changes.
            _trayIndex = new SettableValue<int>((hotelPosition?.TrayIndex ?? 0) + 1).WithListener(OnTrayIndexUpdated);
            _rackIndex = hotelPosition?.RackIndex ?? 0;
            TrayEditorViewModel = _hotelTraysViewModel.GetTrayViewModel(_trayIndex.GetValue() - 1);

            PositionAsTextViewModel = new StringParameterViewModel(
                new StringParameterModel(new PositionParameter(injectPositionParameter, _trayIndex, hotel, needles,
                    interactiveRunCommandModel.PositioningHandler), 10),
                new LockState(), "PositionAsText");
            // Any property change on the text view model, not only the value, runs the handler.
            PositionAsTextViewModel.PropertyChanged += PositionAsTextViewModelChanged;

            PositionLabel = "Position";
            VolumeLabel = "Volume";
            ToggleTrayViewCommand = new DelegateCommand(ToggleTrayView);
            // Set through the field, so no notification is raised during construction.
            _isEnabled = !isReadOnly;
        }

        private void PositionAsTextViewModelChanged(object sender, PropertyChangedEventArgs e)
        {
            // Reads the command's position back from the positioner after the text has been
            // written, rather than parsing the text again.
            var injectPosition = _positioner.GetPosition(_intractiveRunCommandModel.CommandIdentifier.Command);
            if (injectPosition != InjectPosition.NoViablePosition)
            {
                // Only RackIndex is updated here; with no viable position the old rack stays
                // shown.
                RackIndex = injectPosition.HotelPosition.RackIndex;
            }

            // Setting true and then false sends two change notifications, so a bound view sees a
            // short true while the stored value ends false.
            IsTrayEditorStayOpen = true;
            IsTrayEditorStayOpen = false;
            _intractiveRunCommandModel.ValidationRouter.Revalidate();
            RaisePropertyChanged(() => Volume);
            RaisePropertyChanged(() => HasVolumeError);
        }

        /// <summary>
        /// The trayIndex argument is not used; the new id is read back from the settable value.
        /// </summary>
        private void OnTrayIndexUpdated(int trayIndex)
        {
            var injectPosition = _positioner.GetPosition(_intractiveRunCommandModel.CommandIdentifier.Command);
            // Rack, row and column are kept and only the tray moves, so a command at rack 1, row
            // 2, column 3 on tray id 1 becomes the same slot on tray index 1 when id 2 is chosen;
            // with no hotel position nothing is repositioned.
            if (injectPosition.HotelPosition != null)
            {
                var newInjectPosition = new InjectPosition(new HotelPosition(_trayIndex.GetValue() - 1, injectPosition.HotelPosition.RackIndex, injectPosition.HotelPosition.Position.Row, injectPosition.HotelPosition.Position.Column));
                _positioner.Reposition(_intractiveRunCommandModel.CommandIdentifier.Command, newInjectPosition);
            }

            _intractiveRunCommandModel.PositioningHandler.RunPositioning();

            TrayEditorViewModel = _hotelTraysViewModel?.GetTrayViewModel(_trayIndex.GetValue() - 1);
            // Position text is parsed with the current tray, so it must be revalidated after the
            // tray changes.
            PositionAsTextViewModel.Revalidate();
            RaisePropertyChanged(() => TrayEditorViewModel);
            RaisePropertyChanged(() => TrayIndex);
        }

        private void ToggleTrayView()
        {
            // Opens only when an editor exists and is closed; any other state closes it.
            var shouldBeOpen = TrayEditorViewModel != null && !IsTrayEditorOpen;

            // Positioning runs before the selection is read, so the positions highlighted match
            // the current layout.
            _intractiveRunCommandModel.PositioningHandler.RunPositioning();
            if (shouldBeOpen)
            {
                _selectionHandler.SetSelection(_positioner.GetPositions(_intractiveRunCommandModel.CommandIdentifier.Command));
            }

            IsTrayEditorOpen = shouldBeOpen;
        }

        /// <summary>
        /// Refreshes the text from the parameter before revalidating it, so errors reflect the
        /// stored position and not stale text.
        /// </summary>
        public void Revalidate()
        {
            PositionAsTextViewModel.UpdateValue();
            PositionAsTextViewModel.Revalidate();

            _intractiveRunCommandModel.ValidationRouter.Revalidate();
            RaisePropertyChanged(() => Volume);
            RaisePropertyChanged(() => HasVolumeError);
        }

        /// <summary>
        /// Adapts the command's inject-position parameter to a string so that it can be edited as
        /// text, keeping the last text in _value for validation.
        /// </summary>
        private sealed class PositionParameter : IParameter<string>
        {
            private readonly IParameter<InjectPosition> _injectPositionParameter;
            private readonly IValue<int> _trayIndexValue;
            private readonly Hotel _hotel;
            private readonly MultiNeedle _instrumentCapabilitiesNeedles;
            private readonly IPositioningHandler _positioningHandler;
            private string _value;

            public PositionParameter(IParameter<InjectPosition> injectPositionParameter, 
                IValue<int> trayIndexValue,
                Hotel hotel,
                MultiNeedle instrumentCapabilitiesNeedles,
                IPositioningHandler positioningHandler)
            {
                _injectPositionParameter = injectPositionParameter;
                _trayIndexValue = trayIndexValue;
                _hotel = hotel;
                _instrumentCapabilitiesNeedles = instrumentCapabilitiesNeedles;
                _positioningHandler = positioningHandler;
                // Seeds _value from the current position so that Validate works before any Set.
                Get();
            }

            public void Set(string newValue)
            {
                _value = newValue;
                // Invalid text leaves the position as it was, writing the current value back
                // instead of a parsed one.
                if (Validate().Any())
                {
                    _injectPositionParameter.Set(_injectPositionParameter.Get());
                }
                else
                {
                    // Validation passed, so parsing succeeds here and parsedPosition is not null.
                    TryParseHotelPosition(out var parsedPosition);
                    _injectPositionParameter.Set(parsedPosition);
                    _positioningHandler.RunPositioning();
                }
            }

            public IEnumerable<ValidationError> Validate()
            {
                // Null text and text of three or fewer characters are rejected before any parsing.
                if (_value != null && _value.Length > 3)
                {
                    if (TryParseHotelPosition(out var hotelPosition))
                    {
                        // A parsed position counts only if it equals the defining position of one
                        // of the hotel rows for the instrument's needles.
                        return _hotel.GetAllHotelRows(_instrumentCapabilitiesNeedles).Any(x => x.DefiningPosition == hotelPosition) ? ValidationErrors.NoErrors : new ValidationError("Must specify existing position").AsEnumerable();
                    }

                    return new ValidationError("Must specify valid position").AsEnumerable();
                }

                return new ValidationError("Position not valid").AsEnumerable();
            }

            private bool TryParseHotelPosition(out HotelPosition hotelPosition)
            {
                if (RackPositionParser.TryParseRackPosition(_value, out int rackIndex, out int column, out int row))
                {
                    // The parser gives column before row, but HotelPosition takes row before
                    // column; the tray comes from the 1-based id minus one.
                    hotelPosition = new HotelPosition(_trayIndexValue.GetValue() - 1, rackIndex, row, column);
                    return true;
                }

                hotelPosition = null;
                return false;
            }

            public ParameterKey Key => _injectPositionParameter.Key;

            public string Get()
            {
                var position = _injectPositionParameter.Get().HotelPosition;
                // Also stores the text in _value; rack index 0 gives the prefix "R1" followed by
                // the position's own text, and a missing hotel position gives null.
                return _value = position != null ? FormattableString.Invariant($"R{position.RackIndex + 1}{position.Position}") : null;
            }
        }
    }

    /// <summary>
    /// Item in the tray list: a display name and a 1-based Id that matches the value held by
    /// HotelPositionViewModel.
    /// </summary>
    public class TraySelection
    {
        public string Name { get; }
        public int Id { get; }

        public TraySelection(string name, int id)
        {
            Id = id;
            Name = name;
        }

        /// <summary>
        /// Returning Name makes a list control show the name when no template or display member is
        /// set.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
