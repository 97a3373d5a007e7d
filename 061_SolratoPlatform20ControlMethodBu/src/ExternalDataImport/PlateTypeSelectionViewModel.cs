/*
 * Lets the user pick a plate type and a tray/plate location for each plate found in imported data,
 * then writes the choices back to the import model. The constructor builds the rows in one of two
 * ways. If the data names plate ids, it makes one row per id and places the rows by column or row
 * grouping. Otherwise it makes numbered default rows spread across the trays. Validation runs
 * after every rebuild and every location change, and its result is kept in ValidationMessage.
 * ApplyChanges may offer a switch to 384-well plates and warn about excluded channels, then stores
 * the mappings and hands control to the parent view model.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows.Input;

using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.MethodBuilderPresentation.Properties;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.ExternalDataImport
{
   public class PlateTypeSelectionViewModel : PropertyChangedNotifier, IPlateRowViewModelCallback
   {
      /// <summary>
      /// Set to HotelTrayCount in the constructor, so it is 6. It is used as the tray count
      /// whenever the model auto-populates trays.
      /// </summary>
      private readonly int _maxNumberOfTrays;
      /// <summary>
      /// Each tray offers two plate slots, with PlateIndex 0 and 1.
      /// </summary>
      private const int MaxPlatesPerTray = 2;
      // Method.CreateHotel builds a hotel of six trays.
      private const int HotelTrayCount = 6;

      private readonly ExternalDataImportViewModel _parent;
      private readonly Platform20.Common.MethodBuilderModel.Models.ExternalDataImport.ExternalDataImportModel _model;
      /// <summary>
      /// Keeps the auto-populate prompt from showing more than once.
      /// CheckIfAutoPopulateTraysNeedsToBeChanged clears it only when it is called with
      /// resetAskToAutoPopulate set.
      /// </summary>
      private bool _alreadyAskedUsedToSetAutoPopulateTrays;
      private string _validationMessage;

      /// <summary>
      /// With six trays this gives 12, the hard upper limit checked first in
      /// ValidatePlateSelection.
      /// </summary>
      private int MaxNumberOfPlates
      {
         get { return _maxNumberOfTrays * MaxPlatesPerTray; }
      }

      public ICommand CancelCommand
      {
         // A new command object is built on every read, and it only forwards to the parent's
         // Cancel.
         get { return new DelegateCommand(() => _parent.Cancel()); }
      }

      public string PlateIdHeader
      {
         // With one channel a row can stand for a rack as well as a plate, so the column header
         // says so.
         get { return _model.NumberOfUsedChannels == 1 ? "Plate/rack id" : "Plate id"; }
      }

      public bool IsPlateIdColumnVisible { get; private set; }
      public ObservableCollection<PlateRowViewModel> Plates { get; private set; }

      public PlateTypeSelectionViewModel(ExternalDataImportViewModel parent, Platform20.Common.MethodBuilderModel.Models.ExternalDataImport.ExternalDataImportModel model)
      {
         _parent = parent;
         _model = model;
         // This must be set before the rows are built, because PlateLocations and the
         // default-plate layout read it when auto-populate is on.
         _maxNumberOfTrays = HotelTrayCount;
         // When the data has plate ids, the rows follow those ids. Otherwise a full set of
         // numbered default plates fills every slot of the usable trays.
         if (model.PlateIds().Count > 0)
         {
            CreatePlates();
         }
         else
         {
            CreateDefaultPlates();
         }
      }

      public string ValidationMessage
      {
         get { return _validationMessage; }
         set
         {
            // Setting the same text again raises no notifications.
            if (_validationMessage == value)
            {
               return;
            }

            _validationMessage = value;
            RaisePropertyChanged(() => ValidationMessage);
            // HasValidationMessage is derived from this text, so bindings to it must be notified
            // too.
            RaisePropertyChanged(() => HasValidationMessage);
         }
      }

      public bool HasValidationMessage
      {
         get { return !String.IsNullOrWhiteSpace(ValidationMessage); }
      }

      /// <summary>
      /// Either dialog's Cancel returns early without calling the parent. A Cancel in the first
      /// dialog leaves the model untouched. By the time the second dialog can be cancelled, the
      /// plate mappings have already been written to the model.
      /// </summary>
      public void ApplyChanges(IDialogService dialogService)
      {
         if (IsChangeTo384PlatesNeeded())
         {
            //ask user if 384 plates should be used
            var buttons = new List<DialogCommandButtonViewModel>
            {
               new DialogCommandButtonViewModel("_Change to 384 well plates", DialogResponse.Import, false, true),
               new DialogCommandButtonViewModel("_Keep 96 well plates", DialogResponse.Continue,  false, false),
               new DialogCommandButtonViewModel("Cancel", DialogResponse.Cancel, true, false),
            };
            // Import means switch to 384-well plates, Continue means keep the 96-well types and go
            // on, and Cancel stops here.
            var dialogResponse = dialogService.ShowMessageBox(String.Join(Environment.NewLine, new[]
            {
               "There are not enough plate positions available.",
               "",
               "Do you want to change the plate types to 384 well plates?"
            }), buttons.ToArray(), DialogImage.Question);

            //if user cancel break out and don’t change the data
            if (dialogResponse == DialogResponse.Cancel)
            {
               return;
            }

            //if user selects 384 plates change the plate types to 384 plates if needed
            if (dialogResponse == DialogResponse.Import)
            {
               ChangeTo384PlatesIfNotEnoughPositions();
            }
         }
         //update the model with the current plate mapping
         var plateMappings = CreatePlateMappings();
         // The mappings are stored before the excluded-channel check, because
         // UsesUnselectedPositions is asked of the model after this update.
         _model.UpdatePlateMappings(plateMappings);

         //if there is unselected positions warn the user.
         if (_model.UsesUnselectedPositions())
         {
            var buttons = new List<DialogCommandButtonViewModel>
            {
               new DialogCommandButtonViewModel("_Import", DialogResponse.Import, false, true),
               new DialogCommandButtonViewModel("_Cancel", DialogResponse.Cancel, true, false)
            };
            if (!_model.IsLockedChannels)
            {
               // "Reinclude and import" goes between Import and Cancel, and only when channels may
               // be changed. The message line about it is added under the same condition below.
               buttons.Insert(1, new DialogCommandButtonViewModel("_Reinclude and import", DialogResponse.Continue, false, false));
            }

            var sb = new StringBuilder();
            sb.AppendLine("The data contains plate positions that use excluded channels.");
            sb.AppendLine("If you choose “Import”, only data for included channels will be imported.");
            if (!_model.IsLockedChannels)
            {
               sb.AppendLine("Choose “Reinclude and import” to reinclude all channels and import all data.");
            }
            var dialogResponse = dialogService.ShowMessageBox(sb.ToString(), buttons.ToArray(), DialogImage.Question);

            // Continue re-enables every channel and then falls through to the import. Import goes
            // on with the channels as they are.
            if (dialogResponse == DialogResponse.Continue)
            {
               _model.EnableAllChannels();
            }

            if (dialogResponse == DialogResponse.Cancel)
            {
               return;
            }
         }
         _parent.ApplyChanges();
      }

      /// <summary>
      /// Builds one mapping per row, in the order of Plates. Every row must have a selected
      /// location, since its name, tray and plate index are read without a null check.
      /// </summary>
      public List<PlateMapping> CreatePlateMappings()
      {
         return Plates
            .Select(p => new PlateMapping(
               p.DisplayName, p.SelectedType,
               p.SelectedPlateLocation.PlateName,
               p.SelectedPlateLocation.TrayIndex,
               p.SelectedPlateLocation.PlateIndex)).ToList();
      }

      internal bool PlateSelectionIsValid()
      {
         var validationResult = ValidatePlateSelection();
         return !validationResult.HasValidationError;
      }

      /// <summary>
      /// The checks run in a fixed order and the first failure wins. Each failure sets
      /// ValidationMessage and returns an error result. When Plates is null, the existing message
      /// is kept and an error is reported.
      /// </summary>
      internal ValidationResult ValidatePlateSelection()
      {
         if (Plates == null)
         {
            return new ValidationResult(true, ValidationMessage);
         }

         if (Plates.Count > MaxNumberOfPlates)
         {
            // For example, 13 rows against six trays of two slots exceed the limit of 12.
            ValidationMessage = String.Format(
               CultureInfo.CurrentCulture, Properties.Resources.TrayLimitReached, _maxNumberOfTrays);
            return new ValidationResult(true, ValidationMessage);
         }

         // Without auto-populate only the defined trays count. With 3 defined trays, 3 × 2 = 6
         // rows are allowed, so a seventh row fails here.
         if (!_model.IsAutoPopulateTrays && Plates.Count > _model.DefinedNumberOfTrays * MaxPlatesPerTray)
         {
            ValidationMessage = Properties.Resources.ImportToMoreThanSelectedMaxNumberOfPlates;
            // The resource text is a format template, and the defined tray count is filled into
            // it.
            ValidationMessage = String.Format(CultureInfo.CurrentCulture, ValidationMessage, _model.DefinedNumberOfTrays);
            return new ValidationResult(true, ValidationMessage);
         }

         // A row whose current location allows no plate type cannot be imported.
         if (Plates.Any(plate => plate.AvailablePlateTypes.Count == 0))
         {
            ValidationMessage = "Invalid combination of positions and plate location.";
            return new ValidationResult(true, ValidationMessage);
         }

         // Collects every location name chosen by more than one row. For example, two rows both on
         // the same named location give one entry and fail the check.
         List<string> sameLocationUsedMoreThanOne = (from p in Plates.ToList()
                                                     group p by p.SelectedPlateLocation.PlateLocationName into gp
                                                     select gp.Key into gt
                                                     where Plates.Where(p => p.SelectedPlateLocation.PlateLocationName == gt).ToList().Count > 1
                                                     select gt).ToList();
         if (sameLocationUsedMoreThanOne.Count > 0)
         {
            ValidationMessage = Properties.Resources.ImportSameLocationCanOnlyBeUsedOnce;
            return new ValidationResult(true, ValidationMessage);
         }

         // On success the message is cleared, so HasValidationMessage becomes false.
         ValidationMessage = string.Empty;
         return new ValidationResult(false, ValidationMessage);
      }

      private bool IsChangeTo384PlatesNeeded()
      {
         // When the data supplies plate ids or positions, the layout is fixed by the data, so no
         // switch is offered.
         if (_model.HavePlateIdColumn() || _model.HavePositionColumn())
         {
            return false;
         }

         //check the largest tray/rack
         var rowsSelectedForImport = _model.RowsSelectedForImport().Count;
         // The first slot of each tray (PlateIndex 0) is checked on its own before all plates
         // together. A switch is only suggested when the set being checked still holds at least
         // one 96-well plate.
         var plates = Plates.Where(p => p.SelectedPlateLocation.PlateIndex == 0).ToList();
         // With 8 channels each 96-well plate gives 8 × 12 = 96 usable positions. Six of them give
         // 576, which is fewer than 600 rows, so a switch would be offered.
         var availableVials = plates.Sum(p => MaxUsablePositionsInPlate(p.SelectedType.VialsCount));
         var cout96WellPlate = plates.Count(p => p.SelectedType.VialsCount == 96);
         if (availableVials < rowsSelectedForImport && cout96WellPlate > 0)
         {
            return true;
         }

         // The model's not-imported count is taken per row, so it is multiplied by the number of
         // rows and added to the space needed.
         var notImportedPositionCount = _model.NotImportedPositionCount() * rowsSelectedForImport;
         if (availableVials < notImportedPositionCount + rowsSelectedForImport && cout96WellPlate > 0)
         {
            return true;
         }
         //if not fitting check the second tray/rack
         availableVials = Plates.Sum(p => MaxUsablePositionsInPlate(p.SelectedType.VialsCount));
         cout96WellPlate = Plates.Count(p => p.SelectedType.VialsCount == 96);
         if (availableVials < rowsSelectedForImport + notImportedPositionCount && cout96WellPlate > 0)
         {
            return true;
         }
         return false;
      }

      /// <summary>
      /// This mirrors the checks in IsChangeTo384PlatesNeeded. The 96-well plates in the first
      /// slots are converted first. The capacity is then summed over all rows, and only if space is
      /// still short are the remaining 96-well plates converted too.
      /// </summary>
      private void ChangeTo384PlatesIfNotEnoughPositions()
      {
         var rowsSelectedForImport = _model.RowsSelectedForImport().Count; ;
         var notImportedPositionCount = _model.NotImportedPositionCount() * rowsSelectedForImport;
         var plates = Plates.Where(p => p.SelectedPlateLocation.PlateIndex == 0).ToList();
         var currentlyAvailableVials = plates.Sum(p => MaxUsablePositionsInPlate(p.SelectedType.VialsCount));
         if (currentlyAvailableVials < rowsSelectedForImport + notImportedPositionCount)
         {
            SwitchTo384PlatesAsNeeded(plates, currentlyAvailableVials, rowsSelectedForImport);

            currentlyAvailableVials = Plates.Sum(p => MaxUsablePositionsInPlate(p.SelectedType.VialsCount));
            if (currentlyAvailableVials < rowsSelectedForImport + notImportedPositionCount)
            {
               SwitchTo384PlatesAsNeeded(Plates, currentlyAvailableVials, rowsSelectedForImport);
            }
         }

         // Converts every 96-well plate in the given set to the model's default 384-well type. The
         // ordering key PlateIndex × 10 + TrayIndex visits the first slots tray by tray before any
         // second slot; for example, tray 2 in slot 1 sorts as 12.
         void SwitchTo384PlatesAsNeeded(IEnumerable<PlateRowViewModel> platesToUpdate, int currentlyAvailableVials, int fitNumberOfRows)
         {
            RackDefinition platetype384 = _model.Default384WellMicroplateType();
            foreach (var plate in platesToUpdate.Where(p => p.SelectedType.VialsCount == 96)
               .OrderBy(p => p.SelectedPlateLocation.PlateIndex * 10 + p.SelectedPlateLocation.TrayIndex))
            {
               currentlyAvailableVials -= MaxUsablePositionsInPlate(plate.SelectedType.VialsCount);
               plate.SetSelectedPlateType(platetype384);
               currentlyAvailableVials += MaxUsablePositionsInPlate(plate.SelectedType.VialsCount);
            }
         }
      }

      /// <summary>
      /// Copies plate types from the current rows to the new ones by position. With 12 old rows and
      /// 6 new ones, the first 6 new rows keep their types. On the first build Plates is still
      /// null, so nothing is copied.
      /// </summary>
      private void PreservePlateSelection(List<PlateRowViewModel> plates)
      {
         //preserve current selected plate types..
         if (Plates == null)
         {
            return;
         }

         int numberOfPlateTypeToPreserve = Math.Min(Plates.Count, plates.Count);
         for (int i = 0; i < numberOfPlateTypeToPreserve; i++)
         {
            plates[i].SetSelectedPlateType(Plates[i].SelectedType);
         }
      }

      /// <summary>
      /// Used with more than one channel. Each plate-id column is a candidate for a plate slot.
      /// Column 0 always goes to slot 0. A later column is skipped if it shares any id with column
      /// 0. The first later column that does not overlap becomes slot 1. Any further column goes to
      /// slot 1 too, unless it shares an id with that first slot-1 column.
      /// </summary>
      internal void SetupPlateLocationsForSpecifiedPlateIds(List<PlateRowViewModel> plates)
      {
         // One pool of locations serves all columns. Each pick is removed from the pool so no
         // location is handed out twice.
         var plateLocations = PlateLocations(null);

         List<string> previous = null, previous1 = null;
         int numberOfPlateColumns = _model.Columns().Count(c => c.IsPlateIdColumn);
         for (int j = 0; j < numberOfPlateColumns; j++)
         {
            var plateIds = _model.PlateIdsForPlateIdColumnIndex(j);
            int plateIndex;
            if (j == 0)
            {
               previous = plateIds;
               plateIndex = 0;
            }
            else
            {
               // Null ids never count as a match, because the comparison falls back to false.
               if (previous.Any(lp => plateIds.Any(p => p?.Equals(lp, StringComparison.CurrentCultureIgnoreCase) ?? false)))
               {
                  continue;
               }

               plateIndex = 1;
               if (previous1 == null)
               {
                  previous1 = plateIds;
               }
               else
               {
                  // Like the check above, this comparison skips empty ids.
                  if (previous1.Any(rp => plateIds.Any(p => p?.Equals(rp, StringComparison.CurrentCultureIgnoreCase) ?? false)))
                  {
                     continue;
                  }
               }
            }

            int colIndex = 0;
            foreach (var id in plateIds)
            {
               // Ids are matched to row names ignoring case. If no row matches, the location is
               // still taken from the pool, but nothing is assigned to it.
               var row = plates.FirstOrDefault(p => p.DisplayName.Equals(id, StringComparison.CurrentCultureIgnoreCase));
               var pl = PlateRowViewModel.GetPlateLocation(plateLocations, colIndex, plateIndex);
               row?.SetSelectedPlateLocation(pl);

               plateLocations.Remove(pl);
               // Once the pool is empty, the remaining ids and columns are left without locations.
               if (plateLocations.Count == 0)
               {
                  return;
               }

               colIndex++;
            }
         }
      }

      /// <summary>
      /// Used with one channel. Data rows are grouped so that plates named together on one row end
      /// up on the same tray. It returns false when a row names more than two distinct plates, when
      /// groups cannot be merged, or when the location pool runs out. The caller in CreatePlates
      /// does not use the return value.
      /// </summary>
      internal bool SetupPlateLocationsForSpecifiedPlateIds1K(List<PlateRowViewModel> plates)
      {
         var rows = new List<List<PlateRowViewModel>>();
         // Column positions of every plate-id column, used to read the ids out of each included
         // data row.
         var indexes = _model.Columns().Where(c => c.IsPlateIdColumn).Select(c => _model.Columns().IndexOf(c)).ToList();
         foreach (var row in _model.DataRows().Where(row => !row.IsHeaderRow && row.IsIncluded))
         {
            //get a list of plates from row cells
            List<PlateRowViewModel> newGroup = indexes.Select(index =>
               plates.First(plate => plate.DisplayName.Equals(row.Cells[index].Value, StringComparison.OrdinalIgnoreCase)))
               .Distinct().OrderBy(plate => plate.AvailablePlateLocations.Count).ToList();

            //if row contains more than 2 plates return false
            if (newGroup.Count > 2)
            {
               return false;
            }

            //check if a group has some plates in common with new group
            var groups = rows.Where(group => group.Any(plate => newGroup.Contains(plate))).ToList();
            //if we have a group containing plate the same as the new group
            if (groups.Count > 0)
            {
               // A single plate that already belongs to a group adds nothing. A pair absorbs
               // single-plate groups and subsets of itself. For example, {A} followed by a row
               // with A and B becomes {A, B}. But {A, B} followed by A and C returns false,
               // because {A, B} is neither a single plate nor inside {A, C}.
               if (newGroup.Count > 1)
               {
                  //if we already have a group for the combination of plates in the new group we don't have to add it,
                  //but we want to remove the unnecessary sub group in order to merge the two into an extended one

                  //if the group contains more plates than the new group we return false
                  //if we find a group with more plates than in the new group, or if the intersection of the two groups is empty return false
                  foreach (var ids in groups)
                  {
                     if (ids.Count == 1 || ids.All(id => newGroup.Contains(id)))
                     {
                        rows.Remove(ids);
                     }
                     else
                     {
                        return false;
                     }
                  }
                  rows.Add(newGroup);
               }
            }
            else
            {
               //if the group does not contain any of the plates in the new group we can just add it
               rows.Add(newGroup);
            }
         }

         //Assign plate locations to each plate type row image depending on how they are grouped.
         var plateLocations = PlateLocations(null);

         int plateIndex = 0;
         // Pairs are placed before single plates. Among groups of the same size, the group whose
         // first plate has the fewest location choices is placed first. Each group takes the next
         // index, and its members take consecutive second indexes.
         foreach (var group in rows.OrderByDescending(group => group.Count).ThenBy(group => group.First().AvailablePlateLocations.Count))
         {
            int colIndex = 0;
            foreach (var plateImageSelection in group)
            {
               var pl = PlateRowViewModel.GetPlateLocation(plateLocations, plateIndex, colIndex);
               plateImageSelection.SetSelectedPlateLocation(pl);
               plateLocations.Remove(pl);
               if (plateLocations.Count == 0)
               {
                  // This also returns false when the very last free location has just been
                  // assigned, since the pool is then empty.
                  return false;
               }
               colIndex++;
            }
            plateIndex++;
         }
         return true;
      }

      /// <summary>
      /// Spreads the rows over the first slot of every tray before any second slot. With 3 trays,
      /// rows 0 to 5 get (tray, plate) = (0,0), (1,0), (2,0), (0,1), (1,1), (2,1). The list must
      /// hold at least trays × 2 rows, which CreateDefaultPlates provides.
      /// </summary>
      internal void SetupPlateLocationsWhenThereIsNoPlateIds(List<PlateRowViewModel> plates)
      {
         var numberOfTrays = _model.IsAutoPopulateTrays ? _maxNumberOfTrays : _model.DefinedNumberOfTrays;
         int maxNumberOfPlates = numberOfTrays * MaxPlatesPerTray;
         for (int i = 0; i < maxNumberOfPlates; i++)
         {
            int trayIndex = i % numberOfTrays;
            int plateNumber = i / numberOfTrays;
            plates[i].SetSelectedPlateLocation(trayIndex, plateNumber);
         }
      }

      /// <summary>
      /// Counts the positions one plate can serve. With one channel this is the plate size itself,
      /// and any size is accepted. With more channels, a 384-well plate gives channels × 48 and a
      /// 96-well plate gives channels × 12; for example, 4 channels give 192 and 48. An empty plate
      /// gives 0, and any other size throws.
      /// </summary>
      private int MaxUsablePositionsInPlate(int plateSize)
      {
         if (_model.NumberOfUsedChannels == 1)
         {
            return plateSize;
         }
         if (plateSize == 384)
         {
            return _model.NumberOfUsedChannels * 2 /* dots in a “384” plate */ * 24;
         }
         if (plateSize == 96)
         {
            return _model.NumberOfUsedChannels * 12;
         }
         if (plateSize == 0) //empty plate
         {
            return 0;
         }
         throw new ArgumentOutOfRangeException(nameof(plateSize), FormattableString.Invariant($"specified value: {plateSize}, does not match 96 or 384"));
      }

      private int MaxUsablePositionsInA384Plate()
      {
         return MaxUsablePositionsInPlate(384);
      }

      /// <summary>
      /// Decides whether the defined trays are too few and, if so, asks the parent to offer
      /// auto-populate. The question is skipped when every column is ignored (also true with no
      /// columns), when auto-populate is already on, or when the user was already asked.
      /// </summary>
      internal void CheckIfAutoPopulateTraysNeedsToBeChanged(bool resetAskToAutoPopulate)
      {
         if (resetAskToAutoPopulate)
         {
            _alreadyAskedUsedToSetAutoPopulateTrays = false;
         }

         if (_model.Columns().All(c => c.IsIgnoredColumn))
         {
            return;
         }

         if (_model.IsAutoPopulateTrays || _alreadyAskedUsedToSetAutoPopulateTrays)
         {
            return;
         }

         //check the plateId column for correct number of plates
         var numberOfPlates = _model.PlateIds().Count;

         //check the quantity of tests 
         var rowsSelectedForImport = _model.RowsSelectedForImport().Count;

         //check whether there is a plate location/plate position column
         var hasLocationColumn = _model.Columns().GroupBy(c => c.Command).Select(c => c.Count(x => !x.IsIgnoredColumn)).Any();

         //get the possible sample size available with the current defined trays
         //so we know whether the defined trays is enough
         var numberOfAvailablePositions = _model.DefinedNumberOfTrays * MaxUsablePositionsInA384Plate();

         //if the number of defined trays is too small to fit samples...
         var hasPositionsOutsideOfDefinedTrays = hasLocationColumn && numberOfAvailablePositions < rowsSelectedForImport;

         //check whether the data uses more trays than defined
         var tooManyPlateIdsForDefinedTrays = hasLocationColumn && _model.PlateIdsForPlateIdColumnIndex(0).Count > _model.DefinedNumberOfTrays;

         // Any one condition triggers the question. For example, 2 defined trays allow 4 plate
         // ids, so a fifth id triggers it. With 8 channels, 2 trays × 384 × 2 = 1536 positions, so
         // 1537 rows would trigger it too.
         if (numberOfPlates > _model.DefinedNumberOfTrays * MaxPlatesPerTray || _model.DefinedNumberOfTrays * MaxUsablePositionsInA384Plate() * MaxPlatesPerTray < rowsSelectedForImport
            || hasPositionsOutsideOfDefinedTrays || tooManyPlateIdsForDefinedTrays)
         {
            //if too few trays are available notify the user and ask if use wants to change to 'Auto populate trays'
            _parent.AskUserTooFewPositionsAvailableChangeToAutoPopulate();
            // Set after asking so that later changes do not repeat the question until a reset.
            _alreadyAskedUsedToSetAutoPopulateTrays = true;
         }
      }

      /// <summary>
      /// Builds one row per plate id, each row knowing its own index and the total count. If there
      /// are no ids, a single placeholder row named "plate" is used instead. If no plate type is
      /// legal, it returns without touching Plates.
      /// </summary>
      internal void CreatePlates()
      {
         var numberOfPlates = _model.PlateIds().Count;

         var plates = _model.PlateIds()
            .Select((id, index) => new PlateRowViewModel(id, true, AvilablePlateTypes(id, true, null), PlateLocations(id), this, index, numberOfPlates))
            .ToList();
         if (plates.Count == 0)
         {
            //if there is an empty plate row (no data and no defaulted data) include that
            var plateTypes = AvilablePlateTypes(null, false, null);
            if (plateTypes.Count == 0)
            {
               return;
            }
            var plate = new PlateRowViewModel("plate", false, plateTypes,
               PlateLocations(null), this, 0, 1);
            plates = new List<PlateRowViewModel> { plate };
         }

         // One channel places plates by how they are grouped on data rows. More channels place
         // them by plate-id column.
         if (_model.NumberOfUsedChannels == 1)
         {
            SetupPlateLocationsForSpecifiedPlateIds1K(plates);
         }
         else
         {
            SetupPlateLocationsForSpecifiedPlateIds(plates);
         }
         UpdatePlates(plates);
      }

      /// <summary>
      /// Creates exactly trays × 2 rows named "Plate 1", "Plate 2" and so on. Types carried over
      /// from the previous rows are applied before the locations are set.
      /// </summary>
      internal void CreateDefaultPlates()
      {
         var numberOfTrays = _model.IsAutoPopulateTrays ? _maxNumberOfTrays : _model.DefinedNumberOfTrays;

         int maxNumberOfPlates = numberOfTrays * MaxPlatesPerTray;
         var plates = new List<PlateRowViewModel>();
         for (int i = 0; i < maxNumberOfPlates; i++)
         {
            var displayName = $"Plate {i + 1}";
            // ReSharper disable once UseObjectOrCollectionInitializer
            plates.Add(new PlateRowViewModel(displayName, false, AvilablePlateTypes(null, false, null),
               PlateLocations(null), this, i, maxNumberOfPlates));
         }
         PreservePlateSelection(plates);
         SetupPlateLocationsWhenThereIsNoPlateIds(plates);

         UpdatePlates(plates);
      }

      /// <summary>
      /// The collection must be refilled before validation, because ValidatePlateSelection reads
      /// Plates.
      /// </summary>
      private void UpdatePlates(List<PlateRowViewModel> plates)
      {
         AddPlatesToCollection(plates);

         ValidatePlateSelection();
         IsPlateIdColumnVisible = _model.HavePlateIdColumn();
         RaisePropertyChanged(() => IsPlateIdColumnVisible);
         RaisePropertyChanged(() => Plates);
      }

      /// <summary>
      /// The first call wraps the list in a new collection. Later calls dispose the old rows and
      /// refill the same collection, so existing bindings keep the same instance.
      /// </summary>
      private void AddPlatesToCollection(List<PlateRowViewModel> plates)
      {
         if (Plates == null)
         {
            Plates = new ObservableCollection<PlateRowViewModel>(plates);
         }
         else
         {
            foreach (var plate in Plates)
            {
               plate.Dispose();
            }
            Plates.Clear();
            plates.ForEach(p => Plates.Add(p));
         }
      }

      internal void UpdateAvailablePlateTypes()
      {
         // A snapshot is walked, so row updates made during the loop do not change the sequence
         // being iterated.
         Plates.ToList().ForEach(plate => plate.UpdateAvailablePlateTypes(
            AvilablePlateTypes(plate.DisplayName, plate.HasSpecifiedId, plate.SelectedPlateLocation.PlateIndex)));
      }

      internal List<RackDefinition> AvilablePlateTypes(string id, bool hasSpecifiedId, int? plateIndex)
      {
         // The list is taken only from the model's legal types for the given id and is returned as
         // a new list.
         return _model.LegalPlateTypes(id).ToList();
      }

      /// <summary>
      /// Builds the location pool tray by tray, with one entry per slot named "Plate 1" or "Plate
      /// 2". With auto-populate this gives 6 trays × 2 = 12 entries.
      /// </summary>
      internal List<PlateLocationSelection> PlateLocations(string plateId)
      {
         int numberOfVariantsPerTray;
         //if we are importing a scom file from a 2k instrument to a 1k instrument
         //then the reagent plates can not be used (1k has no reagent position)
         if (plateId != null && _model.NumberOfUsedChannels == 1 && !_model.LegalPlateTypes(plateId).Any(r => r.RackType == RackType.Reagent || r.RackType == RackType.SampleAndReagent))
         {
            numberOfVariantsPerTray = 1;
         }
         else
         {
            numberOfVariantsPerTray = MaxPlatesPerTray;
         }
         var numberOfTrays = _model.IsAutoPopulateTrays ? _maxNumberOfTrays : _model.DefinedNumberOfTrays;
         var plateLocations = new List<PlateLocationSelection>();
         for (int trayIndex = 0; trayIndex < numberOfTrays; trayIndex++)
         {
            for (int plateIndex = 0; plateIndex < numberOfVariantsPerTray; plateIndex++)
            {
               plateLocations.Add(new PlateLocationSelection($"Plate {plateIndex + 1}", trayIndex, plateIndex));
            }
         }
         return plateLocations;
      }

      /// <summary>
      /// Called by a row when its location changes. It refreshes that row's plate types and then
      /// revalidates all rows, since a move can create a duplicate location.
      /// </summary>
      public void SelectedPlateLocationChanged(PlateRowViewModel plate)
      {
         plate.UpdateAvailablePlateTypes(AvilablePlateTypes(plate.DisplayName, plate.HasSpecifiedId,
            plate.SelectedPlateLocation.PlateIndex));
         ValidatePlateSelection();
      }
   }
}
