/*
 * Keeps a set of instrument-type check boxes in step with the instrument types saved in user
 * settings, and lets the user apply edited selections through a command. The check boxes are
 * loaded from the settings model, and each change to them makes the command re-check whether
 * saving is allowed. Three other paths can add types to the saved selection and then reload the
 * check boxes: importing a method, opening a method, and connecting an instrument whose type is
 * not selected. In each path the user is told first, and the instrument connection event is
 * subscribed in the constructor and released in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.AssayManagement.Interfaces;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.EventArgsInstrument;
using Solrato.Platform20.Control.Models;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ViewModels;

public class InstrumentTypePreferencesViewModel : PropertyChangedNotifier, IDisposable,
    IMethodsSupportedInstrumentTypeCheckCallBack
{
    private readonly UserSettingsModel _userSettingsModel;
    private readonly IInstrument _instrument;
    private readonly IDialogService _dialogService;

    private bool _isSolrato1K;
    private bool _isSolrato1KPlus;
    private bool _isSolrato1SPlus;
    private bool _is8KBase;
    private bool _is8KPlus;

    /// <summary>
    /// Like the other four flags, the setter stores the value and asks the command to re-evaluate
    /// CanApplySettings, but raises no PropertyChanged for itself.
    /// </summary>
    public bool IsSolrato1K
    {
        get => _isSolrato1K;
        set
        {
            _isSolrato1K = value;
            ApplySettingsCommand.RaiseCanExecuteChanged();
        }
    }

    public bool IsSolrato1KPlus
    {
        get => _isSolrato1KPlus;
        set
        {
            _isSolrato1KPlus = value;
            ApplySettingsCommand.RaiseCanExecuteChanged();
        }
    }

    public bool IsSolrato1SPlus
    {
        get => _isSolrato1SPlus;
        set
        {
            _isSolrato1SPlus = value;
            ApplySettingsCommand.RaiseCanExecuteChanged();
        }
    }

    public bool Is8KBase
    {
        get => _is8KBase;
        set
        {
            _is8KBase = value;
            ApplySettingsCommand.RaiseCanExecuteChanged();
        }
    }

    public bool Is8KPlus
    {
        get => _is8KPlus;
        set
        {
            _is8KPlus = value;
            ApplySettingsCommand.RaiseCanExecuteChanged();
        }
    }

    public DelegateCommand ApplySettingsCommand { get; }
    public string ApplySettingsCommandToolTip { get; set; }

    public InstrumentTypePreferencesViewModel(UserSettingsModel userSettingsModel, IInstrument instrument, IDialogService dialogService)
    {
        _userSettingsModel = userSettingsModel;
        _instrument = instrument;
        _dialogService = dialogService;
        // The command must exist before SetPropertyValues runs, because every flag setter calls
        // ApplySettingsCommand.RaiseCanExecuteChanged and would otherwise hit a null reference.
        ApplySettingsCommand = new DelegateCommand(ApplySettings, CanApplySettings);
        SetPropertyValues(userSettingsModel.InstrumentTypeSettings);

        // Without an instrument no handler is attached, and Dispose checks for the same null
        // before detaching.
        if (_instrument != null)
            _instrument.ConnectionStateChanged += InstrumentConnectionStateChanged;
    }

    /// <summary>
    /// Each flag is true only if its matching type occurs in the saved selection, so an empty
    /// selection clears all five.
    /// </summary>
    private void SetPropertyValues(IInstrumentTypeSettings instrumentTypeSettings)
    {
        IsSolrato1K = instrumentTypeSettings.SelectedInstrumentTypes.Any(x => x == InstrumentType.Solrato1K);
        IsSolrato1KPlus = instrumentTypeSettings.SelectedInstrumentTypes.Any(x => x == InstrumentType.Solrato1KPlus);
        IsSolrato1SPlus = instrumentTypeSettings.SelectedInstrumentTypes.Any(x => x == InstrumentType.Solrato1SPlus);
        Is8KBase = instrumentTypeSettings.SelectedInstrumentTypes.Any(x => x == InstrumentType.Solrato8K);
        Is8KPlus = instrumentTypeSettings.SelectedInstrumentTypes.Any(x => x == InstrumentType.Solrato8KPlus);
    }

    public void MethodImported(IDictionary<string, List<InstrumentType>> usedInstrumentTypes)
    {
        var instrumentTypesNeededToAdd = _userSettingsModel.GetInstrumentTypesNeededToAdd(usedInstrumentTypes);

        if (!instrumentTypesNeededToAdd.Any())
            return;

        // Joins every missing type's display text with " and ", so three missing types read as "A
        // and B and C".
        var instrumentTypes = string.Join(" and ", instrumentTypesNeededToAdd.Select(x => x.ToDisplayString()));

        var response = _dialogService.ShowMessageBoxInfo($"The imported method(s) requires instrument type {instrumentTypes}, that is currently not selected in Preferences. \nIt will be added automatically.");

        if (response == DialogResponse.Yes)
            SaveAndUpdateInstrumentTypeSettings(instrumentTypesNeededToAdd);
    }

    /// <summary>
    /// Returns true when no type is missing or when the user confirms and the types are added, and
    /// false when the user declines, in which case nothing is saved.
    /// </summary>
    public bool MethodOpened(IDictionary<string, List<InstrumentType>> usedInstrumentTypes)
    {
        var instrumentTypesNeededToAdd = _userSettingsModel.GetInstrumentTypesNeededToAdd(usedInstrumentTypes);

        if (!instrumentTypesNeededToAdd.Any())
            return true;

        var instrumentTypes = string.Join(" and ", instrumentTypesNeededToAdd.Select(x => x.ToDisplayString()));

        var response = _dialogService.ShowMessageBoxOkCancel($"The method requires instrument type {instrumentTypes}, that is currently not selected in Preferences. \nIt will be added automatically.");

        if (response != DialogResponse.Yes)
            return false;

        SaveAndUpdateInstrumentTypeSettings(instrumentTypesNeededToAdd);
        return true;
    }

    /// <summary>
    /// Appends the missing types to the currently saved selection, saves that list, and reloads the
    /// flags from the saved settings. The flag setters raise no change notifications, so all
    /// properties are raised here to refresh the view, and CanApplySettings is called to update the
    /// tooltip text.
    /// </summary>
    private void SaveAndUpdateInstrumentTypeSettings(List<InstrumentType> instrumentTypesNeededToAdd)
    {
        var selectedInstrumentTypes = _userSettingsModel.GetSelectedInstrumentSettings().ToList();
        selectedInstrumentTypes.AddRange(instrumentTypesNeededToAdd);
        _userSettingsModel.UpdateAndSaveInstrumentTypeSettings(selectedInstrumentTypes);
        SetPropertyValues(_userSettingsModel.InstrumentTypeSettings);
        RaiseAllPropertiesChanged();
        CanApplySettings();
    }

    private void InstrumentConnectionStateChanged(object sender, ConnectionStateChangedEventArgs e)
    {
        // A prompt appears only while online and when no saved type equals the connected type. If
        // CurrentInstrument is null, its type is null, which differs from every entry, so the
        // prompt still appears and the null check below then skips the save.
        if (_instrument.IsOnline && _userSettingsModel.GetSelectedInstrumentSettings().All(x => x != _instrument.CurrentInstrument?.Type))
        {
            var response = _dialogService.ShowMessageBoxInfo($"The connected instrument type {_instrument.CurrentInstrument?.Type.ToDisplayString()} is currently not selected in Preferences. \nIt will be added automatically.");

            if (response == DialogResponse.Yes)
            {
                // The connection can change while the message box is open, so the online state is
                // checked again before saving.
                if (!_instrument.IsOnline)
                    return;

                if (_instrument.CurrentInstrument != null)
                    SaveAndUpdateInstrumentTypeSettings(new List<InstrumentType>() { _instrument.CurrentInstrument.Type });
            }
        }
    }

    /// <summary>
    /// Sets the tooltip as a side effect. An open method takes precedence over the change check:
    /// with a method open and unsaved edits, the tooltip is the "method is open" text and the
    /// result is false.
    /// </summary>
    private bool CanApplySettings()
    {
        var selectedInstrumentTypes = GetSelectedInstrumentTypes();

        var anyOpenMethods = _userSettingsModel.AnyOpenMethods;
        var anyChangesPossibleToSave = _userSettingsModel.AnyChangesPossibleToSave(selectedInstrumentTypes);

        if (anyOpenMethods)
        {
            ApplySettingsCommandToolTip = "Not possible to apply changes when a method is open";
        }
        else if(!anyChangesPossibleToSave)
        {
            ApplySettingsCommandToolTip = "No changes have been made";
        }
        else
        {
            ApplySettingsCommandToolTip = "Apply changes";
        }
        RaisePropertyChanged(() => ApplySettingsCommandToolTip);

        return !anyOpenMethods && anyChangesPossibleToSave;
    }

    private void ApplySettings()
    {
        var selectedInstrumentTypes = GetSelectedInstrumentTypes();

        _userSettingsModel.UpdateAndSaveInstrumentTypeSettings(selectedInstrumentTypes);
        // Makes the command run CanApplySettings again against the newly saved settings, which
        // refreshes both its enabled state and its tooltip.
        ApplySettingsCommand.RaiseCanExecuteChanged();

        _dialogService.ShowMessageBoxInfo("The changes have been applied.");
    }

    /// <summary>
    /// Builds the list in a fixed order (1K, 1K Plus, 1S Plus, 8K, 8K Plus) from the flags alone.
    /// It is empty when no box is checked.
    /// </summary>
    private List<InstrumentType> GetSelectedInstrumentTypes()
    {
        var selectedInstrumentTypes = new List<InstrumentType>();

        if (IsSolrato1K) selectedInstrumentTypes.Add(InstrumentType.Solrato1K);

        if (IsSolrato1KPlus) selectedInstrumentTypes.Add(InstrumentType.Solrato1KPlus);

        if (IsSolrato1SPlus) selectedInstrumentTypes.Add(InstrumentType.Solrato1SPlus);

        if (Is8KBase) selectedInstrumentTypes.Add(InstrumentType.Solrato8K);

        if (Is8KPlus) selectedInstrumentTypes.Add(InstrumentType.Solrato8KPlus);

        return selectedInstrumentTypes;
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Only an explicit Dispose detaches the connection handler, so the instrument no longer calls
    /// into this view model after disposal.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!disposing)
            return;

        if (_instrument == null)
            return;

        _instrument.ConnectionStateChanged -= InstrumentConnectionStateChanged;
    }
}
