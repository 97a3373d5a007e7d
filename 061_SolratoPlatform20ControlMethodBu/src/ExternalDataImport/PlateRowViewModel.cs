/*
 * Backs one row of the plate import list and holds the row's chosen plate type and plate location
 * from lists the caller supplies. The constructor picks the first type and maps the row's running
 * plate number to a tray and side, falling back to the first location. Later type lists go through
 * UpdateAvailablePlateTypes, which replaces the list only when its length or any element reference
 * differs and then re-selects the previous type by name. Each location assignment is reported to
 * the callback, and Dispose only marks the object disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.ExternalDataImport
{
    public class PlateRowViewModel : PropertyChangedNotifier, IDisposable
    {
        private readonly IPlateRowViewModelCallback _callback;
        private RackDefinition _selectedType;
        private PlateLocationSelection _selectedPlateLocation;
        private bool _disposed;

        public string DisplayName { get; }

        public bool HasSpecifiedId { get; }

        public List<RackDefinition> AvailablePlateTypes { get; private set; }

        public RackDefinition SelectedType
        {
            get { return _selectedType; }
            set { SetAndRaise(value, () => SelectedType, ref _selectedType); }
        }

        public List<PlateLocationSelection> AvailablePlateLocations { get; }

        public PlateLocationSelection SelectedPlateLocation
        {
            get { return _selectedPlateLocation; }
            set
            {
                SetAndRaise(value, () => SelectedPlateLocation, ref _selectedPlateLocation);
                // This runs on every assignment, after the change is raised. It is skipped during
                // construction because _callback is assigned after the initial location is set.
                _callback?.SelectedPlateLocationChanged(this);
            }
        }

        /// <summary>
        /// Whenever AvailablePlateTypes is changed, SelectedType must be updated to reflect the change.
        /// If SelectedType is not updated, the combobox to select the available plate types may display as blank.
        /// </summary>
        /// <param name="availablePlateTypes"></param>
        public void UpdateAvailablePlateTypes(List<RackDefinition> availablePlateTypes)
        {
            if (availablePlateTypes == null)
            {
                throw new ArgumentNullException(nameof(availablePlateTypes));
            }

            // store our current selection before changing AvailablePlateTypes so we can
            // set SelectedType back to this selection after updating AvailablePlateTypes
            var selectedPlateType = SelectedType;

            // if we havent set available plate types before or if we have and the collections are different lengths, update the available plate types and return
            if (AvailablePlateTypes == null || availablePlateTypes.Count != AvailablePlateTypes.Count)
            {
                // The list is replaced and its change raised before re-selecting, so listeners see
                // the new items before SelectedType is reset to the stored selection.
                AvailablePlateTypes = availablePlateTypes;
                RaisePropertyChanged(() => AvailablePlateTypes);
                SetSelectedPlateType(selectedPlateType);
                return;
            }

            // otherwise, each list of available plate types is the same length and therefore we need to check if any of the plate types are different
            var typesAreDifferent = false;
            for (int i = 0; i < availablePlateTypes.Count; i++)
            {
                var newType = availablePlateTypes[i];
                var existingType = AvailablePlateTypes[i];

                // The comparison is by reference, so a new list holding equal but newly created
                // definitions still counts as changed.
                if (!ReferenceEquals(existingType, newType))
                {
                    typesAreDifferent = true;
                    break;
                }
            }

            // if the list of plates has changed, update AvailablePlateTypes so that it reflects this
            if (typesAreDifferent)
            {
                AvailablePlateTypes = availablePlateTypes;
                RaisePropertyChanged(() => AvailablePlateTypes);
                SetSelectedPlateType(selectedPlateType);
            }
        }

        public void SetSelectedPlateLocation(PlateLocationSelection selectedLocation)
        {
            // The match is on tray and plate index rather than reference, so a clone or a
            // separately built selection maps onto the instance in AvailablePlateLocations. With
            // no match, the first location is selected, or null if the list is empty.
            var availableLocation = AvailablePlateLocations.FirstOrDefault(l => l.TrayIndex == selectedLocation.TrayIndex && l.PlateIndex == selectedLocation.PlateIndex);
            SelectedPlateLocation = availableLocation ?? AvailablePlateLocations.FirstOrDefault();
        }

        public void SetSelectedPlateLocation(int trayIndex, int plateIndex)
        {
            var availableLocation = AvailablePlateLocations.FirstOrDefault(l => l.TrayIndex == trayIndex && l.PlateIndex == plateIndex);
            SelectedPlateLocation = availableLocation ?? AvailablePlateLocations.FirstOrDefault();
        }

        public void SetSelectedPlateType(RackDefinition selectedPlateType)
        {
            // The name check ignores case and keeps the passed object itself. A null argument or
            // an unknown name selects the first available type, which is null for an empty list.
            if (AvailablePlateTypes.Any(plate => plate.Name.Equals(selectedPlateType?.Name, StringComparison.OrdinalIgnoreCase)))
            {
                SelectedType = selectedPlateType;
            }
            else
            {
                SelectedType = AvailablePlateTypes.FirstOrDefault();
            }
        }

        /// <summary>
        /// Only the two lists are null-checked. The id and callback may be null, and a null
        /// callback simply skips the location notification.
        /// </summary>
        public PlateRowViewModel(
            string id,
            bool hasSpecifiedId,
            List<RackDefinition> availablePlateTypes,
            List<PlateLocationSelection> availablePlateLocations,
            IPlateRowViewModelCallback callback,
            int currentPlateIndex,
            int numberOfPlates)
        {
            AvailablePlateLocations = availablePlateLocations ?? throw new ArgumentNullException(nameof(availablePlateLocations));
            AvailablePlateTypes = availablePlateTypes ?? throw new ArgumentNullException(nameof(availablePlateTypes));

            // First throws InvalidOperationException when the type list is empty, so a row needs
            // at least one plate type.
            SelectedType = availablePlateTypes.First();
            SelectedPlateLocation = GetPlateLocation(currentPlateIndex, numberOfPlates, availablePlateLocations);

            DisplayName = id;
            HasSpecifiedId = hasSpecifiedId;
            _callback = callback;
        }

        internal static PlateLocationSelection GetPlateLocation(int currentPlateIndex, int numberOfPlates, List<PlateLocationSelection> availablePlateLocations)
        {
            // Each tray holds two plates, so plate number 3 gives trayIndex 1 and plateIndex 1,
            // shown as "Tray 2, right".
            var trayIndex = currentPlateIndex / 2;
            var plateIndex = currentPlateIndex % 2;

            return GetPlateLocation(availablePlateLocations, trayIndex, plateIndex);
        }

        internal static PlateLocationSelection GetPlateLocation(IReadOnlyCollection<PlateLocationSelection> availablePlateLocations, int trayIndex, int plateIndex)
        {
            // This falls back to the first location when none matches, and First throws if the
            // collection is empty.
            return availablePlateLocations.FirstOrDefault(plate => plate.TrayIndex == trayIndex && plate.PlateIndex == plateIndex)
                   ?? availablePlateLocations.First();
        }

        #region Implementation of IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls return here. The only disposal work is setting the flag, so no
            // resources are released.
            if (_disposed)
            {
                return;
            }

            _disposed = true;
        }

        #endregion
    }
}
