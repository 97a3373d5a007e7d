/*
 * Backs the hotel editor with one TrayEditorViewModel per tray of the method's hotel. It sizes
 * that list either to DefinedNumberOfTrays or to the last tray with booked vials plus one spare
 * tray. Positioning updates from the positioning handler resize the list, select a tray and
 * refresh every tray, and hotel selection changes expand the affected trays. The class also flags
 * blank or duplicate plate names and exports booked vials as tab-separated text. Trays stays null
 * until UpdateTrays or Refresh runs, so the members that iterate it need one of those calls first.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Export;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.Positioning.RackPositions;
using Solrato.Platform20.Common.Selection;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.Common.Formatters;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.MethodBuilderBusiness;
using Solrato.Platform20.Control.MethodBuilderModel;

namespace Solrato.Platform20.Control.HotelPresentation.ViewModels
{
   public class HotelEditorViewModel : ValidationBase, IHotelEditorViewModel, ITextExportable
   {
      /// <summary>
      /// Raised only when SelectedTray is set to a different instance.
      /// </summary>
      public event EventHandler<EventArgs> SelectionChanged;

      /// <summary>
      /// Forwarded from the PinningChanged event of each tray hooked up in CreateTrays or
      /// UpdateTrays.
      /// </summary>
      public event EventHandler<EventArgs> PinningChanged;

      private readonly Method _method;
      /// <summary>
      /// Merged hotel capabilities of all active configurations; CreateTrayViewModel takes each
      /// tray's capability from this by tray index.
      /// </summary>
      private readonly InstrumentHotelCapabilities _mergedCapabilities;
      private readonly IEnumerable<RackDefinition> _availableRackDefinitions;
      private readonly IPlateViewModelFactory _plateFactory;
      private IPositioningHandler _positioningHandler;
      private readonly IDialogService _dialogService;
      private readonly ISelectionHandler<HotelPosition> _selectionHandler;
      private readonly ActiveConfigurations _activeConfigurations;
      private readonly bool _isGxPmode;
      private bool _disposed;

      private TrayEditorViewModel _selectedTray;
      /// <summary>
      /// The setter replaces the whole collection and raises PropertyChanged. Dispose sets it back
      /// to null.
      /// </summary>
      [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2227:CollectionPropertiesShouldBeReadOnly", Justification = "View model")]
      public ObservableCollection<TrayEditorViewModel> Trays
      {
         get => _trays;
         set { _trays = value; RaisePropertyChanged(() => Trays); }
      }


      public ReagentBottleViewModel ReagentBottleViewModel { get; }

      /// <summary>
      /// Builds a new list on each read, flattening the plates of all trays in tray order.
      /// </summary>
      public List<PlateViewModel> AvailableSamplePlates => Trays.SelectMany(t => t.Plates).ToList();

      public bool IsReagentBottle => ReagentBottleViewModel != null;

      private ObservableCollection<TrayEditorViewModel> _trays;
      /// <summary>
      /// Tray index taken from the last positioning update; Refresh makes the tray with this index
      /// the selected one.
      /// </summary>
      private int _trayIndex;
      public TrayEditorViewModel SelectedTray
      {
         get => _selectedTray;
         set
         {
            // Uses reference comparison, so assigning the current tray again raises no events.
            if (ReferenceEquals(_selectedTray,value))
               return;

            _selectedTray = value;

            RaisePropertyChanged(() => SelectedTray);
            SelectionChanged?.Invoke(this, EventArgs.Empty);
         }
      }

      public bool GxPPublishedMode { get; }

      public bool IsReagentBottleAvailable => _activeConfigurations.ContainsInstrumentTypeFamily(InstrumentTypeFamily.Solrato8Needle);

      public HotelEditorViewModel(Method method, IEnumerable<RackDefinition> availableRackDefinitions,
         IPlateViewModelFactory plateFactory,   IPositioningHandler positioningHandler,
         IDialogService dialogService, ISelectionHandler<HotelPosition> selectionHandler,  ActiveConfigurations activeConfigurations,
         bool gxPPublishedMode, bool isGxPmode)
      {
         _method = method;
         _availableRackDefinitions = availableRackDefinitions;
         _plateFactory = plateFactory ?? throw new ArgumentNullException(nameof(plateFactory));
         _positioningHandler = positioningHandler;
         _dialogService = dialogService;
         _selectionHandler = selectionHandler;
         _activeConfigurations = activeConfigurations;
         _isGxPmode = isGxPmode;
         GxPPublishedMode = gxPPublishedMode;

         // Unsubscribed in Dispose.
         _positioningHandler.PositioningUpdated += PositioningUpdated;

         if (!(method is ImmobilizationMethod))
         {
            // The bottle gets the needle capabilities of the first included configuration; First
            // throws if Included is empty.
            ReagentBottleViewModel = new ReagentBottleViewModel(method, new ReagentBottle8K(method, positioningHandler, gxPPublishedMode, _dialogService, activeConfigurations.Included.First().SystemConfiguration.Capabilities.Needles));
         }

         // Merges across All configurations, not only the included ones used for the reagent
         // bottle.
         _mergedCapabilities = InstrumentHotelCapabilities.Merge(_activeConfigurations.All.Select(c => c.SystemConfiguration.Capabilities.HotelCapabilities));
         selectionHandler.SelectionChanged += OnHotelSelectionChanged;

      }

      /// <summary>
      /// Expands the tray that holds the lowest-indexed selected position, then expands every tray
      /// with a used plate. The else branch sets IsExpanded to false only on trays that are already
      /// collapsed, so trays without used plates keep their state.
      /// </summary>
      private void OnHotelSelectionChanged(IEnumerable<HotelPosition> selection)
      {
         if (!selection.Any())
         {
            // Do not collapse previously manually expanded Tray
            return;
         }

         // For a selection on trays 2 and 0, tray 0 is expanded; an index outside Trays ends the
         // handler.
         var selectedTrayIndexFromSelection = selection.Min(pos => pos.TrayIndex);
         if (selectedTrayIndexFromSelection < 0 ||
             Trays.Count <= selectedTrayIndexFromSelection)
         {
            return;
         }

         Trays[selectedTrayIndexFromSelection].IsExpanded = true;

         foreach (var tray in Trays)
         {
            if (tray.Plates.Any(p => p.IsPlateUsed))
            {
               if (!tray.IsExpanded)
               {
                  tray.IsExpanded = true;
               }
            }
            else
            {
               if (!tray.IsExpanded)
               {
                  tray.IsExpanded = false;
               }
            }
         }
      }

      public void UpdateTrays()
      {
         UpdateTrays(false);
      }

      /// <summary>
      /// Rebuilds everything when Trays is null or newTrays is true. Otherwise, and only when no
      /// fixed tray count is defined, it trims or grows the list so that exactly one tray follows
      /// the last used one, capped at the hotel's tray count.
      /// </summary>
      public void UpdateTrays(bool newTrays)
      {
         if (Trays == null || newTrays)
         {
            CreateTrays();
            return;
         }

         if (_method.PositioningSettings.DefinedNumberOfTrays != 0)
            return;

         // Example: trays 0–4 are shown and the last used tray is 1. Since 1 < 3, trays 4 and 3
         // are disposed and removed. If the last used tray is 4 in an 8-tray hotel, 5 >= 5 and 5 <
         // 8, so only tray 5 is added.
         var last = LastUsedTrayIndex();
         var maxCount = _method.Hotel.Trays.Count;
         if (last < (Trays.Count - 2)) // Last tray should always be available
         {
            // Removing from the end backwards keeps the remaining indices valid while the loop
            // runs.
            for (var i = Trays.Count - 1; i > last + 1; i--)
            {
               Trays[i].Dispose();
               Trays.RemoveAt(i);
            }
         }
         else if (last + 1 >= Trays.Count && Trays.Count < maxCount) // add one more tray if required
         {
            for (var i = Trays.Count; i <= last + 1 && i < maxCount; i++)
            {
               // Trays added here get the same ExpandedChanged and PinningChanged handlers as those
               // built in CreateTrays.
               var trayViewModel = CreateTrayViewModel(i);
               trayViewModel.ExpandedChanged += TrayOnExpandedChanged;
               trayViewModel.PinningChanged += TrayOnPinningChanged;
               Trays.Add(trayViewModel);
            }

            RaisePropertyChanged(() => Trays);
            // The added trays' plate names now fall inside the range CheckForDuplicateNames
            // inspects, so names are rechecked after clearing earlier local errors.
            CheckForDuplicateNames(true);
         }
      }

      private TrayEditorViewModel CreateTrayViewModel(int trayIndex)
      {
         // Passes this editor to the tray view model, together with the merged capability for that
         // tray index.
         return new TrayEditorViewModel(_method, _method.Hotel.Trays[trayIndex], _plateFactory, trayIndex, _mergedCapabilities.GetTrayCapability(trayIndex), _availableRackDefinitions, _positioningHandler, _dialogService, this, GxPPublishedMode, _isGxPmode);
      }

      private void CreateTrays()
      {
         var trays = new ObservableCollection<TrayEditorViewModel>();
         // Builds trays 0 through last inclusive, so the count is LastTrayIndex() + 1.
         var last = LastTrayIndex();

         for (var i = 0; i <= last; i++)
         {
            var trayViewModel = CreateTrayViewModel(i);

            trayViewModel.ExpandedChanged += TrayOnExpandedChanged;
            trayViewModel.PinningChanged += TrayOnPinningChanged;
            trays.Add(trayViewModel);
         }

         Trays = trays;

         if (Trays.Count < 1)
         {
            return;
         }

         // Only trays with a used plate get their default expansion.
         foreach (var tray in Trays.Where(tray => tray.Plates.Any(p => p.IsPlateUsed)))
         {
            tray.SetDefaultExpanded();
         }
         // Assigns the field directly, so the first tray becomes selected without raising
         // PropertyChanged or SelectionChanged.
         _selectedTray = Trays.First();
      }

      /// <summary>
      /// With DefinedNumberOfTrays 3, this returns 2. Otherwise it returns the last used index plus
      /// one, unless that index is already the hotel's last tray. With 8 hotel trays and vials
      /// booked only in tray 0, or in none, the result is 1.
      /// </summary>
      public int LastTrayIndex()
      {
         if (_method.PositioningSettings.DefinedNumberOfTrays != 0)
         {
            return _method.PositioningSettings.DefinedNumberOfTrays - 1;
         }

         var last = LastUsedTrayIndex();
         if (last < _method.Hotel.Trays.Count - 1) // Last tray should always be available
         {
            last++;
         }

         return last;
      }

      /// <summary>
      /// Expanding a tray makes it the selected tray; collapsing a tray leaves the selection
      /// unchanged.
      /// </summary>
      private void TrayOnExpandedChanged(object sender, EventArgs eventArgs)
      {
         if (sender is TrayEditorViewModel trayEditorViewModel && trayEditorViewModel.IsExpanded)
         {
            SelectedTray = trayEditorViewModel;
         }
      }

      private void TrayOnPinningChanged(object sender, EventArgs eventArgs)
      {
         PinningChanged?.Invoke(this, EventArgs.Empty);
      }

      /// <summary>
      /// Returns the highest tray index that contains booked vials, or 0 when none do, so an empty
      /// hotel and one using only tray 0 give the same result.
      /// </summary>
      private int LastUsedTrayIndex()
      {
         var last = 0;

         for (var i = 0; i < _method.Hotel.Trays.Count; i++)
         {
            if (_method.Hotel.Trays[i].ContainsAnyBookedVials())
               last = i;
         }

         return last;

      }

      /// <summary>
      /// The sender must be a PositioningHandler, because the cast throws for any other type. The
      /// tray index is stored before Refresh, which reads it.
      /// </summary>
      private void PositioningUpdated(object sender, EventArgs eventArgs)
      {
         _trayIndex = ((PositioningHandler)sender).TrayIndex;
         Refresh();

         ReagentBottleViewModel?.UpdateEstimatedVolume();
      }

      /// <summary>
      /// Resizes when Trays is missing or its count differs from DefinedNumberOfTrays. A nonzero
      /// defined count forces a full rebuild. A zero count almost always differs from a non-empty
      /// list, so the trim-or-grow path runs. With DefinedNumberOfTrays 4 and four trays shown,
      /// nothing is rebuilt.
      /// </summary>
      public void Refresh()
      {
         if (Trays == null || Trays.Count != _method.PositioningSettings.DefinedNumberOfTrays)
         {
            UpdateTrays(_method.PositioningSettings.DefinedNumberOfTrays != 0);
         }

         if (Trays != null)
         {
            foreach (var tray in Trays)
            {
               // Every tray is notified through PositioningUpdated, whether or not it becomes the
               // selected tray.
               if (_trayIndex == tray.TrayIndex)
               {
                  SelectedTray = tray;
               }
               tray.PositioningUpdated();
            }
         }

      }

      /// <summary>
      /// Only adds errors for blank or whitespace names; existing errors are not cleared here.
      /// </summary>
      public void ValidateAllNames()
      {
         foreach (PlateViewModel plate in AvailableSamplePlates)
         {
            if (string.IsNullOrWhiteSpace(plate.PlateName))
               plate.AddLocalError();
         }
      }

      public ISelectionHandler<HotelPosition> PositionSelectionHandler => _selectionHandler;

      /// <summary>
      /// Keeps the first 2 * (last + 1) names from PlateNames: last = 1 keeps 4 names. GetRange
      /// throws if the list is shorter.
      /// </summary>
      public void CheckForDuplicateNames(bool clearLocalErrors)
      {
         if(clearLocalErrors)
            ClearAllLocalValidationErrors();

         var last = LastTrayIndex();

         List<string> names = _method.Hotel.PlateNames();

         //remove the extra tray
         names = names.GetRange(0, (2 * (last + 1)));

         //check for duplicates i.e. grouped by names.Count more that 1
         var dups = names.GroupBy(a => a).SelectMany(ab => ab.Skip(1).Take(1)).ToList();
         // Skip(1).Take(1) on each group yields a name once only if it occurs at least twice. For
         // A, B, A, A the result is [A]. AddValidationErrors then runs once per occurrence of A,
         // three times in this example, each time flagging every plate with that name.
         foreach (string n in dups)//get duplicate name 
         {
            foreach (string s in names)
            {
               if (n == s)
               {
                  AddValidationErrors(n);//add error to duplicate plates
               }
            }
         }

      }

      /// <summary>
      /// Removes the local error only from plates that currently report HasErrors.
      /// </summary>
      public void ClearAllLocalValidationErrors()
      {
         foreach (PlateViewModel p in AvailableSamplePlates)
         {
            if(p.HasErrors)
               p.RemoveLocalError();
         }
      }

      /// <summary>
      /// Exact string equality across the plates of all shown trays.
      /// </summary>
      public void AddValidationErrors(string name)
      {
         foreach (PlateViewModel p in AvailableSamplePlates)
         {
            if(p.PlateName == name)
               p.AddLocalError();
         }
      }

      /// <summary>
      /// Expands unpinned, collapsed trays that have a used plate, and collapses pinned, expanded
      /// trays that have none. All other trays keep their state.
      /// </summary>
      public void CollapseAllTraysExceptLast(TrayEditorViewModel callingTray)
      {
         foreach (var tray in Trays)
         {
            if (tray.Plates.Any(p => p.IsPlateUsed))
            {
               if (!tray.IsExpanded && !tray.IsPinned)
               {
                  tray.IsExpanded = true;
               }
            }
            else
            {
               if (tray.IsExpanded && tray.IsPinned)
               {
                  tray.IsExpanded = false;
               }
            }
         }
      }

      /// <summary>
      /// The _disposed flag makes the cleanup run once, but base.Dispose is called on every call.
      /// Setting Trays to null raises PropertyChanged.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if (!_disposed)
         {
            if (disposing)
            {
               if (Trays != null)
               {
                  foreach (var tray in Trays)
                  {
                     tray.ExpandedChanged -= TrayOnExpandedChanged;
                     tray.Dispose();
                  }
               }

               Trays = null;

               if (_positioningHandler != null)
               {
                  _positioningHandler.PositioningUpdated -= PositioningUpdated;
                  _positioningHandler = null;
               }

               _selectionHandler.SelectionChanged -= OnHotelSelectionChanged;

            }

            _disposed = true;
         }

         base.Dispose(disposing);
      }

      /// <summary>
      /// The index must lie within Trays. If the tray raises ExpandedChanged when it expands,
      /// TrayOnExpandedChanged also makes it SelectedTray.
      /// </summary>
      public void SelectTray(int hotelPositionTrayIndex)
      {
         Trays[hotelPositionTrayIndex].IsExpanded = true;
      }

      public void RefreshGxPPlateTypeLocks()
      {
         foreach (var tray in Trays)
         {
            tray.RefreshGxPPlateTypeLocks();
         }
      }

      /// <summary>
      /// Writes each used plate as a name line, a plate type line, a header and one row per booked
      /// vial, followed by a blank line. A first pass over the booked vials decides which optional
      /// columns the header gets.
      /// </summary>
      public string BuildTextForExport()
      {
         var sb = new StringBuilder();
         foreach (var tray in Trays)
         {
            foreach (var plate in tray.Plates)
            {
               // The flags and variable names are reset for each plate, so each plate's header
               // lists only the columns its own booked vials use.
               bool hasConcentration = false;
               bool hasDilution = false;

               var userDefinedVariableNames = new List<string>();
               if (plate.IsPlateUsed)
               {
                  sb.AppendLine(plate.PlateName);
                  sb.AppendLine(plate.SelectedMicroplateTypeName);
                  foreach (var vial in plate.Plate.Vials)
                  {
                     if (vial.IsBooked)
                     {
                        if (vial.VialContent.Concentration.Used)
                           hasConcentration = true;

                        if (vial.VialContent.Dilution.Used)
                           hasDilution = true;

                        foreach (var userDefinedVariable in vial.VialContent.Variables)
                        {
                           // Column order follows the order in which variable names are first
                           // seen. A plate using concentration and variable pH, but no dilution,
                           // gets "Position\tSolution\tVolume\tConcentration\tConcUnit\tpH".
                           if (!userDefinedVariableNames.Contains(userDefinedVariable.Name))
                              userDefinedVariableNames.Add(userDefinedVariable.Name);
                        }
                     }
                  }
                  sb.Append("Position\tSolution\tVolume");
                  if (hasConcentration)
                     sb.Append("\tConcentration\tConcUnit");
                  if (hasDilution)
                     sb.Append("\tDilution");

                  foreach (var userDefinedVariable in userDefinedVariableNames)
                  {
                     sb.Append("\t" + userDefinedVariable);
                  }

                  sb.AppendLine();

                  foreach (var vial in plate.Plate.Vials)
                  {
                     if (vial.IsBooked)
                     {
                        sb.Append(vial.NameInRack);
                        sb.Append("\t" + vial.VialContent.Solution);
                        // Mix and return rows export "Empty" and wash rows export "Full" in place
                        // of a volume, matching the tooltip text.
                        if (vial.VialContent.PositionRowType == PositionRowType.Mix || vial.VialContent.PositionRowType == PositionRowType.ReturnPosition)
                        {
                           sb.Append("\tEmpty");
                        }
                        else if (vial.VialContent.PositionRowType == PositionRowType.Wash)
                        {
                           sb.Append("\tFull");
                        }
                        else
                        {
                           sb.Append("\t" + vial.Volume);
                        }

                        if (hasConcentration)
                        {
                           if (vial.VialContent.Concentration.Used)
                           {
                              sb.Append($"\t{vial.VialContent.Concentration}" +
                                        $"\t{ConcentrationFormatter.TypeToString(vial.VialContent.ConcentrationUnit)}");
                           }
                           else
                           {
                              sb.Append("\t");
                           }
                        }

                        if (hasDilution)
                        {
                           if (vial.VialContent.Dilution.Used)
                           {
                              sb.Append("\t" + vial.VialContent.Dilution);
                           }
                           else
                           {
                              // The empty cell keeps the user variable columns that follow it
                              // aligned with the header.
                              sb.Append("\t");
                           }
                        }

                        foreach (var userDefinedVariable in userDefinedVariableNames)
                        {
                           // Names match ordinally, and the first variable with a matching name
                           // supplies the value.
                           if (vial.VialContent.Variables.Any(u => u.Name.Equals(userDefinedVariable, StringComparison.Ordinal)))
                           {
                              sb.Append("\t" + vial.VialContent.Variables.First(u => u.Name.Equals(userDefinedVariable, StringComparison.Ordinal)).Value);
                           }
                           else
                           {
                              sb.Append("\t");
                           }
                        }

                        sb.AppendLine();

                     }
                  }
                  // A blank line separates one plate's block from the next.
                  sb.AppendLine();
               }
            }
         }
         return sb.ToString();
      }
   }
}
