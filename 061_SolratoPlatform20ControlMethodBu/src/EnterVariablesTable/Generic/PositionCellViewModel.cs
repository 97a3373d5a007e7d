/*
 * Presents an injection position parameter as a grid cell and lets the user replace it by picking
 * a tray position or the reagent bottle. The displayed text comes from the parameter's current
 * value through GetPositionAsString. A list of tray entries is built whose commands either open a
 * tray in SelectPositionViewModel or select the bottle through the hotel, and each of these first
 * registers this cell as the hotel's selector delegate. SelectPosition asks the repositioner to
 * lock the chosen position and reports a failure both as a cell error and as a warning dialog.
 * Revalidate collects errors from the repositioner and the parameter value, and PositionsUpdated
 * rebuilds the tray list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DataError;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.DynamicDataGrid;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.Common.GxP;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Columns;
using Solrato.Platform20.Control.MethodBuilderModel;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Generic;

using PositioningSettings = Solrato.Platform20.Common.Positioning.PositioningSettings;

/// <summary>
/// View model for a position cell.
/// </summary>
public sealed class PositionCellViewModel : IEnterVariablesCellViewModel, IPositionSelector
{
    /// <summary>
    /// Used only in SelectPosition, to show the warning when locking a position fails.
    /// </summary>
    private readonly IDialogService _dialogService;
    /// <summary>
    /// Gets the Not yet positioned text.
    /// </summary>
    public const string NotYetPositionedText = "Not yet positioned";

    /// <summary>
    /// Observable backing store for AvailableTrays; CreateAvailableTraysList replaces the whole
    /// list rather than changing its items, so bindings see each rebuild.
    /// </summary>
    private readonly PropertyChangeProperty<IList<TraySelectionViewModel>> _availableTrays;

    /// <inheritdoc />
    public string AutomationId { get; } = DynamicDataGridCellAutomationIdFactory.Create();

    /// <summary>
    /// Creates a new instance.
    /// </summary>
    /// <param name="parameter">Parameter.</param>
    /// <param name="hotel">HotelViewModel</param>
    /// <param name="positionHandler">Positioner.</param>
    /// <param name="gxpState">Determines whether one of the values is GxP locked.</param>
    /// <param name="positioningSettings">PositioningSettings.</param>
    /// <param name="allowChoice">Allows replacement.</param>
    /// <param name="hasBottle">True if bottle is used.</param>
    /// <param name="dialogService">IDialogService.</param>
    public PositionCellViewModel(
        IParameter<InjectPosition> parameter,
        HotelViewModel hotel,
        IRepositioner positionHandler,
        GxpLockFlags gxpState,
        PositioningSettings positioningSettings,
        bool allowChoice,
        bool hasBottle,
        IDialogService dialogService)
    {
        _dialogService = dialogService;
        Parameter = parameter ?? throw new ArgumentNullException(nameof(parameter));
        Hotel = hotel ?? throw new ArgumentNullException(nameof(hotel));
        Repositioner = positionHandler ?? throw new ArgumentNullException(nameof(positionHandler));
        PositioningSettings = positioningSettings ?? throw new ArgumentNullException(nameof(positioningSettings));
        AllowChoice = allowChoice;
        HasBottle = hasBottle;
        // PropertyChanger has to exist before Gxp and _availableTrays are created, because both
        // raise their notifications through it.
        PropertyChanger = new PropertyChangedModule(this);
        // Errors are attached to Value, so validation results show on the displayed position text.
        Errors = new DataErrorModule(this).ForProperty(nameof(Value));
        Gxp = new GxPProperties(gxpState, PropertyChanger);
        SelectPositionViewModel = new SelectPositionViewModel();

        // Starts with an empty list so the property holds a value before the real list is built.
        _availableTrays = PropertyChanger.CreateProperty<IList<TraySelectionViewModel>>(new List<TraySelectionViewModel>(), "AvailableTrays");
        // Must run after HasBottle, PositioningSettings and Hotel are assigned, because the list
        // is built from all three.
        CreateAvailableTraysList();
    }

    private IParameter<InjectPosition> Parameter { get; }
    private HotelViewModel Hotel { get; }
    private IRepositioner Repositioner { get; }
    /// <summary>
    /// Gets the PositioningSettings.
    /// </summary>
    public PositioningSettings PositioningSettings { get; }
    /// <summary>
    /// Gets a value indicating whether the choice of position is allowed by the user.
    /// </summary>
    public bool AllowChoice { get; }
    /// <summary>
    /// Gets HasBottle.
    /// </summary>
    private bool HasBottle { get; }
    private PropertyChangedModule PropertyChanger { get; }
    private PropertyErrorModule Errors { get; }
    private GxPProperties Gxp { get; }

    /// <summary>
    /// Gets the available Trays.
    /// </summary>
    public IList<TraySelectionViewModel> AvailableTrays
    {
        get => _availableTrays.Value;
        set => _availableTrays.Value = value;
    }

    /// <inheritdoc />
    public string Value
    {
        get
        {
            // PositionCellFactory passes false here for the create-new-cycle row, so that row
            // shows placeholder text without reading the parameter.
            if (!AllowChoice)
            {
                return NotYetPositionedText;
            }

            InjectPosition posIn = Parameter.Get();
            return GetPositionAsString(posIn, Hotel);
        }
    }

    /// <summary>
    /// Converts the position to a string that is displayed in the UI.
    /// </summary>
    /// <param name="position">Position to be used.</param>
    /// <param name="hotel">Hotel</param>
    /// <returns>String that is displayed in the UI.</returns>
    public static string GetPositionAsString(InjectPosition position, HotelViewModel hotel)
    {
        // Checks run in order: a missing value first, then the no-viable marker, then bottle
        // positions, and only then a hotel plate position.
        if (position == null)
        {
            return "Positioning error";
        }

        if (position.Bottle == Bottle.NoViablePosition)
        {
            return "No viable position";
        }

        // Bottle positions use the position's own text; the hotel is not consulted.
        if (position.IsBottle)
        {
            return position.ToString();
        }

        // Combines the hotel's plate name with the position number; for example, a plate named
        // "P1" and position 5 give "P1 5".
        return $"{hotel.PlateName(position)} {position.HotelPosition.Position}";
    }
    /// <inheritdoc />
    public event PropertyChangedEventHandler PropertyChanged
    {
        add => PropertyChanger.PropertyChanged += value;
        remove => PropertyChanger.PropertyChanged -= value;
    }

    /// <inheritdoc />
    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged
    {
        add => Errors.ErrorsChanged += value;
        remove => Errors.ErrorsChanged -= value;
    }

    /// <inheritdoc />
    public string ToolTip
    {
        get
        {
            // With errors present, the tooltip shows only the first error message.
            if (!HasErrors)
            {
                return "Set position";
            }

            return Errors.GetPropertyErrorsAsStrings().First();
        }
    }

    /// <inheritdoc />
    public bool IsGxPMarkedForLocking
    {
        get => Gxp.IsGxPMarkedForLocking;
        set => Gxp.IsGxPMarkedForLocking = value;
    }

    /// <inheritdoc />
    public bool IsGxPLocked
    {
        get => Gxp.IsGxPLocked;
        set => Gxp.IsGxPLocked = value;
    }

    /// <summary>
    /// Gets the SelectPositionViewModel.
    /// </summary>
    public SelectPositionViewModel SelectPositionViewModel { get; }

    /// <inheritdoc />
    public object CopyToClipboardValue => Value;

    /// <inheritdoc />
    public bool AcceptsClipboardPaste => false;

    /// <inheritdoc />
    public bool IsFocusable => true;

    /// <inheritdoc />
    public bool IsEditable => true;

    /// <inheritdoc />
    public bool HasErrors => Errors.HasErrors;

    /// <inheritdoc />
    public bool IsPerCycle { get => false; set { } }

    /// <inheritdoc />
    public void ChannelUsedChanged(bool used)
    {
    }

    /// <inheritdoc />
    public void GxPStateUpdated(GxpLockFlags flags) => Gxp.UpdateState(flags);

    /// <inheritdoc />
    public void ClipboardPaste(string value)
    {
    }

    /// <inheritdoc />
    public IEnumerable GetErrors(string propertyName)
    {
        return Errors.GetErrors(propertyName);
    }

    /// <inheritdoc />
    public void Created()
    {
        Revalidate();
    }

    /// <inheritdoc />
    public void Revalidate()
    {
        // Several errors can be reported together, for example a repositioner error and a missing
        // value.
        InjectPosition posIn = Parameter.Get();
        List<string> errors = new List<string>();

        var key = Parameter.Key;
        // The repositioner is asked about this parameter's own step, command, cycle and inject
        // key.
        var positionError = Repositioner.TryGetPositioningError(key.AssayStep, key.Command, key.Cycle, key.Inject);

        if (positionError.IsError)
        {
            errors.Add(positionError.Error);
        }

        if (posIn == null)
        {
            // A null value gets its own message, so the no-viable check below never reads a null
            // position.
            errors.Add("Unexpected positioning error, please reset positioning.");
        }
        else if (posIn.Bottle == Bottle.NoViablePosition && AllowChoice)
        {
            // Only reported when choice is allowed, so the create-new-cycle row does not flag a
            // position it cannot yet have.
            errors.Add("No viable position found");
        }

        // Replaces all earlier errors, including one left by a failed SelectPosition.
        Errors.ClearAndAddNewErrors(errors);
        // Both notifications are raised even when the error list has not changed.
        PropertyChanger.RaisePropertyChanged(nameof(HasErrors));
        PropertyChanger.RaisePropertyChanged(nameof(Value));
    }

    private void CreateAvailableTraysList()
    {
        // The bottle entry, when present, always comes before any tray entry.
        List<TraySelectionViewModel> traySelectionList = new List<TraySelectionViewModel>();
        if (HasBottle)
        {
            traySelectionList.Add(new TraySelectionViewModel("Reagent bottle", new DelegateCommand(SelectReagentBottlePosition)));
        }
        // A defined tray count of zero means the trays are taken from the hotel's contents instead
        // of from the settings.
        if (PositioningSettings.DefinedNumberOfTrays == 0)
        {
            // Many trays
            int lastTrayWithAnyPosition = 0; // Don't use LastPositionIndex. Positions can be empty in a tray.
            for (int i = 0; i < Hotel.Trays.Count; i++)
            {
                if (!Hotel.Trays[i].IsEmpty)
                {
                    lastTrayWithAnyPosition = i + 1;
                }
            }
            // The `<=` lists one more tray than the last non-empty one; for example, with four
            // trays of which only the first two hold positions, the count is 2 and Tray 1, Tray 2
            // and Tray 3 are listed.
            for (int i = 0; i <= lastTrayWithAnyPosition; i++)
            {
                // A copy per iteration is needed because C# shares the for-loop variable between
                // iterations, and every lambda would otherwise see its final value.
                var capturedIndex = i;
                // Keeps the extra tray inside the hotel; with four trays and the fourth one not
                // empty, the count is 4 and index 4 is skipped.
                if (capturedIndex < Hotel.Trays.Count)
                {
                    traySelectionList.Add(new TraySelectionViewModel($"Tray {i + 1}", new DelegateCommand(() => ShowSelectTrayPositionView(capturedIndex))));
                }
            }
        }
        else
        {
            // With a defined tray count, exactly that many entries are listed, whatever the hotel
            // trays contain.
            for (int i = 0; i < PositioningSettings.DefinedNumberOfTrays; i++)
            {
                var capturedIndex = i;
                traySelectionList.Add(new TraySelectionViewModel($"Tray {i + 1}", new DelegateCommand(() => ShowSelectTrayPositionView(capturedIndex))));
            }
        }

        AvailableTrays = traySelectionList;
    }

    /// <summary>
    /// Shows the select position view for a given tray.
    /// </summary>
    /// <param name="trayIndex">Selected tray index.</param>
    public void ShowSelectTrayPositionView(int trayIndex)
    {
        // Registers this cell as the selector before the tray is shown.
        Hotel.SelectorDelegate = this;
        // Plate names are refreshed first so the tray shows current names.
        Hotel.Trays[trayIndex].PlateNamesUpdated();
        // Assigning a tray shows it for selection; SelectPosition sets it back to null.
        SelectPositionViewModel.Tray = Hotel.Trays[trayIndex];
    }

    /// <summary>
    /// PositionsUpdated
    /// </summary>
    public void PositionsUpdated()
    {
        PropertyChanger.RaisePropertyChanged(nameof(Value));
        // Rebuilt because a position change can change which trays are empty, and so the number of
        // trays listed.
        CreateAvailableTraysList();
    }

    /// <summary>
    /// Selects the new position by sending it to the repositioner.
    /// </summary>
    /// <param name="position">Position to be used.</param>
    public void SelectPosition(InjectPosition position)
    {
        var key = Parameter.Key;
        // Passes both the current value and the requested position; the repositioner decides
        // whether the change is allowed.
        var result = Repositioner.TryLockToPosition(key.AssayStep, key.Command, key.Cycle, key.Inject, Parameter.Get(), position);

        // The tray view is closed whether or not locking succeeds.
        SelectPositionViewModel.Tray = null;
        if (result.IsError)
        {
            // On failure the lock error replaces every other error; on success this method leaves
            // errors and Value untouched.
            Errors.ClearAndAddNewErrors(new[] { result.Error });
            _dialogService.ShowMessageBoxWarning(result.Error);
        }
    }

    /// <summary>
    /// Selects the reagent bottle position.
    /// </summary>
    public void SelectReagentBottlePosition()
    {
        Hotel.SelectorDelegate = this;
        // The bottle needs no tray view, so the hotel is asked directly to select the custom
        // reagent bottle.
        Hotel.SelectPosition(new InjectPosition(Solrato.Platform20.Common.Positioning.Positions.Bottle.CustomReagent));
        // Revalidates at once so errors and Value reflect the bottle choice.
        Revalidate();
    }

    /// <inheritdoc />
    public void Refresh()
    {
        // Refresh does the same work as Revalidate here.
        Revalidate();
    }
}
