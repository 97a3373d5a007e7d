/*
 * Presents one plate slot of a positioning tray to the hotel editor and writes edits of the
 * plate's name and type back into the method. The rack lives in the shared tray at
 * _plateIndexInTray. UpdateSettings mirrors its name and type into the method's positioning
 * settings, and each accepted change reruns positioning through the positioning handler. Name
 * errors go to the hotel editor's duplicate and name checks and to the handler's PlateNameError
 * flag. A GenericPlateViewModel for the wells comes from the factory and is reused while the rack
 * definition's file name stays the same. The GxP flags combine with the method's locked assay
 * steps to decide whether the plate is locked or lockable.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.Microplate;

namespace Solrato.Platform20.Control.HotelPresentation.ViewModels
{
    public class PlateViewModel : ValidationBase
    {
        private readonly Method _method;
        private readonly PositioningTray _tray;
        private readonly IPlateViewModelFactory _plateFactory;

        private readonly int _trayIndex;
        private readonly int _plateIndexInTray;

        private readonly RackPosition _rackPosition;
        private readonly IDialogService _dialogService;
        private readonly IPositioningHandler _positioningHandler;
        private readonly IHotelEditorViewModel _hotelEditorViewModel;

        /// <summary>
        /// Read from the tray on every access, so once the type setter swaps the rack in the tray,
        /// every member sees the new rack.
        /// </summary>
        public Rack Plate => _tray[_plateIndexInTray];

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "View model")]
        public int MaxTextFieldLength => 50;

        public string PlateName
        {
            get => Plate.Name;
            set => SetPlateName(value);
        }

        /// <summary>
        /// The id is one-based: plate index 0 gives "Tray.Plate1".
        /// </summary>
        public string AutomationId => string.Format("Tray.Plate{0}", _plateIndexInTray + 1);
        public bool IsPlateUsed => _tray[_plateIndexInTray].ContainsAnyBookedVials();

        /// <summary>
        /// The name is stored on the rack before it is validated, so an invalid name stays on the
        /// plate. Only a name that passes HandleStringValidation is copied into the settings,
        /// starts a positioning run and raises PlateName. The duplicate check and the full name
        /// check run in both cases, after every local error in the editor has been cleared.
        /// </summary>
        private void SetPlateName(string value)
        {
            // The null check lets a plate without a name take any value, null included. An equal
            // name changes nothing and raises nothing.
            if (Plate.Name != null && Plate.Name.Equals(value))
            {
                return;
            }

            _hotelEditorViewModel.ClearAllLocalValidationErrors();

            Plate.Name = value;
            if (HandleStringValidation(() => PlateName, _method.VerifyPlateName().Validate(value)))
            {
                UpdateSettings();
                _positioningHandler.RunPositioning(false, false);
                RaisePropertyChanged(() => PlateName);
            }

            _hotelEditorViewModel.CheckForDuplicateNames(false);
            _hotelEditorViewModel.ValidateAllNames();
        }

        /// <summary>
        /// Marks PlateName with the unique-name error and, through OnErrors, copies the resulting
        /// HasErrors to the positioning handler. RemoveLocalError undoes it the same way.
        /// </summary>
        public void AddLocalError()
        {
            AddValidationError(() => PlateName, "Every plate must have a unique name.");
            RaisePropertyChanged(() => PlateName);
            OnErrors();
        }

        public void RemoveLocalError()
        {
            CleanPropertyErrors(() => PlateName);
            RaisePropertyChanged(() => PlateName);
            OnErrors();
        }

        private void OnErrors()
        {
            // The handler receives this view model's HasErrors value as its PlateNameError flag.
            _positioningHandler.PlateNameError = HasErrors;
            RaisePropertyChanged(() => HasErrors);
        }

        public List<RackDefinition> AvailableMicroplateTypes { get; }

        public RackDefinition SelectedMicroplateType
        {
            get => Plate.RackDefinition;
            set
            {
                // The comparison is by reference, so choosing a different definition object
                // rebuilds the rack even if its contents are equal.
                if (ReferenceEquals(Plate.RackDefinition, value))
                {
                    return;
                }

                var oldRack = Plate;
                // Only the name is taken from the old rack.
                var newRack = new Rack(value)
                {
                    Name = oldRack.Name
                };

                // The current selection is mapped onto the new plate type before anything changes.
                // It is reapplied at the end, once the new microplate view model exists.
                IEnumerable<HotelPosition> selectionToBeRestored = null;
                if(_hotelEditorViewModel.PositionSelectionHandler != null && _hotelEditorViewModel.PositionSelectionHandler.CurrentSelection.Any())
                {
                    selectionToBeRestored = PositioningOperations.GetNewSelectionWhenChangingPlateType(_hotelEditorViewModel.PositionSelectionHandler.CurrentSelection,
                        new RackPosition(_trayIndex,_plateIndexInTray), oldRack, newRack);                    
                }             

                // Collects positions defined by the old rack but absent from the new one; the
                // always-true predicate considers every vial. Rows that are manually positioned
                // (PositionLocked) and use one of these positions trigger the confirmation.
                var affectedPositions = PositioningOperations.GetAllDefiningPositionsInSourceNotPresentInTarget(oldRack, newRack, vial => true)
                    .Select(pos => new InjectPosition(new HotelPosition(_rackPosition, pos)))
                    .ToList();
                var rows = _method.RowsUsingVials(affectedPositions).Where(r => r.PositionLocked).ToList();
                if (rows.Count > 0)
                {
                    // Any answer other than Yes returns before the tray, settings or locks are
                    // touched, so a cancelled change leaves the plate as it was.
                    var responseYes = _dialogService.ShowMessageBoxYesNo("Some manually positioned injects will be reset." + Environment.NewLine + "Continue with plate type change?");
                    if (responseYes != DialogResponse.Yes)
                    {
                        return;
                    }

                    UnlockPositions(rows);
                }

                // Exclusions on the old rack's positions are lifted so they do not carry over to
                // the new plate type.
                var positionToBeIncluded = PositioningOperations.GetHotelPositions(oldRack, _rackPosition)
                    .Where(_method.PositioningSettings.IsPositionExcluded);

                _method.PositioningSettings.IncludePositions(positionToBeIncluded);

                if (_method.PositioningSettings.PositioningMode == PositioningMode.AutoPosition)
                {
                    // Comparing against a rack with an empty definition counts every defining
                    // position of the old rack as affected. In auto-position mode, all rows using
                    // this plate are therefore unlocked and their solution positions cleared, not
                    // only the locked ones.
                    var affectedPositionsByCommandMode = PositioningOperations.GetAllDefiningPositionsInSourceNotPresentInTarget(oldRack, new Rack(new RackDefinition()), vial => true)
                        .Select(pos => new InjectPosition(new HotelPosition(_rackPosition, pos)))
                        .ToList();
                    UnlockPositions(_method.RowsUsingVials(affectedPositionsByCommandMode));
                }

                // The tray is updated only after unlocking. From here on Plate returns the new
                // rack, which UpdateSettings and CreateMicroplateViewModel then read.
                _tray[_plateIndexInTray] = newRack;

                UpdateSettings();
                CreateMicroplateViewModel();

                // Positioning is told which tray changed before the run.
                _positioningHandler.TrayIndex = _trayIndex;
                _positioningHandler.RunPositioning(true, false);
                
                if (selectionToBeRestored != null)
                {
                    // This step needs the view model just created for the new rack, which is why
                    // restoring the selection comes last.
                    var updatedRows = _microplate.GetPositionRows(selectionToBeRestored);
                    _hotelEditorViewModel.PositionSelectionHandler.SetSelection(updatedRows.SelectMany(row => row.Positions));
                }

                RaiseAllPropertiesChanged();
            }
        }

        public bool ShowMicroplateView => !Plate.RackDefinition.IsNoneRackDefinition;
        /// <summary>
        /// Plates are drawn at 215 (this version's rack types have no tip carrier, drawn at 185);
        /// the text box is 35 narrower, which gives 180.
        /// </summary>
        public int MicroplateSize => 215;
        public int MicroplateTextBoxSize => MicroplateSize - 35;

        public string SelectedMicroplateTypeName => Plate.RackDefinition.Name;

        private GenericPlateViewModel _microplate;
        public GenericPlateViewModel Microplate => _microplate;

        /// <summary>
        /// Example: "96 well 200" gives groups 96, well and 200, so the short tag is "96 w" and the
        /// tag with volume is "96 w 200 µl". "96 deep-well 2000" gives "96 dw". A name that does
        /// not match, such as one with an upper-case "Well", yields null for both tags.
        /// </summary>
        private static readonly Regex PlateNamePattern = new Regex(@"^(\d+)\s*(well|deep-well)\s*(\d+).*");
        /// <summary>
        /// Matches the second group exactly; any other value, which the first pattern limits to
        /// deep-well, becomes dw.
        /// </summary>
        private static readonly Regex WellPattern = new Regex(@"^well$");

        public string SelectedMicroplateTypeShortTag
        {
            get
            {
                var match = PlateNamePattern.Match(Plate.RackDefinition.Name);
                return match.Success ? match.Groups[1].Value + " " + (WellPattern.Match(match.Groups[2].Value).Success ? "w" : "dw") : null;
            }
        }

        public string SelectedMicroplateTypeShortTagWithVolume
        {
            get
            {
                var match = PlateNamePattern.Match(Plate.RackDefinition.Name);
                return match.Success ? match.Groups[1].Value + " " + (WellPattern.Match(match.Groups[2].Value).Success ? "w" : "dw") + " " + match.Groups[3].Value + " µl" : null;
            }
        }

        public bool IsGxPPublishedMode { get; }

        public bool IsGxPMode { get; }

        /// <summary>
        /// Locked only in published GxP mode, and only if a locked vial of this plate is used in a
        /// locked assay step. IsLockable asks the same question about booked vials in plain GxP
        /// mode.
        /// </summary>
        public bool IsLocked => IsGxPPublishedMode && AnyLockedPositionFromLockedAssayStep();

        public bool IsLockable => IsGxPMode && AnyBookedPositionFromLockedAssayStep();

        private bool AnyLockedPositionFromLockedAssayStep()
        {
            var affectedPositionsByCommandMode = _tray[_plateIndexInTray].Vials.Where(x => x.IsLocked)
                .Select(x => new InjectPosition(new HotelPosition(_trayIndex, _plateIndexInTray, x.Row, x.Column)))
                .ToList();
            return _method.IsAnyPositionUsedInLockedAssayStep(affectedPositionsByCommandMode);
        }

        private bool AnyBookedPositionFromLockedAssayStep()
        {
            var affectedPositionsByCommandMode = _tray[_plateIndexInTray].Vials.Where(x => x.IsBooked)
                .Select(x => new InjectPosition(new HotelPosition(_trayIndex, _plateIndexInTray, x.Row, x.Column)))
                .ToList();
            return _method.IsAnyPositionUsedInLockedAssayStep(affectedPositionsByCommandMode);
        }

        /// <summary>
        /// Sets only the state used for display: the hotel editor, dialog service, positioning
        /// handler and AvailableMicroplateTypes stay null. Unlike the internal constructor, it
        /// raises all property changes at the end.
        /// </summary>
        public PlateViewModel(Method method, PositioningTray tray, IPlateViewModelFactory plateFactory, int trayIndex, int plateIndexInTray, bool gxPPublishedMode, bool isGxPMode)
        {
            _method = method;
            _tray = tray;
            _plateFactory = plateFactory ?? throw new ArgumentNullException(nameof(plateFactory));
            _trayIndex = trayIndex;
            _plateIndexInTray = plateIndexInTray;
            _rackPosition = new RackPosition(_trayIndex, _plateIndexInTray);
            IsGxPPublishedMode = gxPPublishedMode;
            IsGxPMode = isGxPMode;

            CreateMicroplateViewModel();
            RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// The definitions are copied once by ToList, so later changes to the passed sequence do
        /// not reach AvailableMicroplateTypes. A null sequence throws.
        /// </summary>
        internal PlateViewModel(Method method, PositioningTray tray, IPlateViewModelFactory plateFactory, int trayIndex, int plateIndexInTray, IEnumerable<RackDefinition> availableRackDefinitions, IPositioningHandler positioningHandler, IDialogService dialogService, IHotelEditorViewModel hotelViewModel, bool gxPPublishedMode, bool isGxPMode)
        {
            _method = method;
            _tray = tray;
            _plateFactory = plateFactory ?? throw new ArgumentNullException(nameof(plateFactory));
            _trayIndex = trayIndex;
            _plateIndexInTray = plateIndexInTray;
            _rackPosition = new RackPosition(_trayIndex, _plateIndexInTray);
            _hotelEditorViewModel = hotelViewModel;
            IsGxPPublishedMode = gxPPublishedMode;
            IsGxPMode = isGxPMode;
            _positioningHandler = positioningHandler;
            _dialogService = dialogService;
            AvailableMicroplateTypes = availableRackDefinitions.ToList();

            CreateMicroplateViewModel();
        }

        private void UpdateSettings()
        {
            // Settings are indexed two plates per tray: tray 1, plate 1 gives slot 1 * 2 + 1 = 3.
            // The type is stored as the definition's name.
            var settings = _method.PositioningSettings.PlateDefinitions[_trayIndex * 2 + _plateIndexInTray];
            settings.PlateName = Plate.Name;
            settings.PlateType = Plate.RackDefinition.Name;
        }

        /// <summary>
        /// Refresh and PositioningUpdated differ only in the flag passed to CheckForDuplicateNames.
        /// </summary>
        public void Refresh()
        {
            _hotelEditorViewModel.CheckForDuplicateNames(false);
            CreateMicroplateViewModel();
            RaiseAllPropertiesChanged();
            RaisePropertyChanged(() => IsLockable);
        }

        public void PositioningUpdated()
        {
            _hotelEditorViewModel.CheckForDuplicateNames(true);
            CreateMicroplateViewModel();
            RaiseAllPropertiesChanged();
            RaisePropertyChanged(() => IsLockable);
        }

        private RackDefinition _latestDefinition;
        /// <summary>
        /// Rebuilding is keyed on the definition's file name. While the file name stays the same,
        /// the existing view model keeps its instance and only gets fresh vials from the factory.
        /// Otherwise the factory creates a new one and the definition is remembered. Before any
        /// definition is recorded, the null-conditional yields null, so a definition with a file
        /// name gets a new view model.
        /// </summary>
        private void CreateMicroplateViewModel()
        {
            if (_latestDefinition?.FileNameWithoutExtension == Plate.RackDefinition.FileNameWithoutExtension)
            {
                _microplate.UpdatePlate(_plateFactory.GetVials(Plate, _rackPosition));
            }
            else
            {
                _microplate = _plateFactory.Create(Plate, _rackPosition);
                _latestDefinition = Plate.RackDefinition;
            }
        }

        /// <summary>
        /// Clears the manual lock on each row. In auto-position mode, the solution position of each
        /// channel is cleared as well.
        /// </summary>
        private void UnlockPositions(IEnumerable<ICommandPositionRow> rows)
        {
            foreach (var row in rows)
            {
                row.PositionLocked = false;
                if (_method.PositioningSettings.PositioningMode == PositioningMode.AutoPosition)
                {
                    foreach (var cycleData in row.Channels)
                    {
                        cycleData.SolutionPosition = null;
                    }
                }
            }
        }

        public void RefreshGxPPlateTypeLock()
        {
            RaisePropertyChanged(() => IsLockable);
        }

        /// <summary>
        /// Base disposal runs first, then the microplate view model is disposed. Nulling it makes a
        /// second Dispose skip it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            _microplate?.Dispose();
            _microplate = null;
        }
    }
}
