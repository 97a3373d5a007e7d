/*
 * Holds the ordered list of positioning group view models, one per group in the settings model.
 * Each is created with a settings view model from the factory and with this instance as its
 * refresher. `Refresh` discards all current group view models and builds new ones from the model.
 * `RefreshGroupsAndScrollToLast` also sets `ItemToShow` to the last group so the view can bring it
 * into sight.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Solrato.Platform20.Common.DialogService;
using Solrato.Platform20.Common.Patterns.Refreshable;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Dynamic;
using Solrato.Platform20.Control.MethodBuilderModel.PosSettings;

#nullable enable

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.PositioningSettings;

public sealed class NewPositioningGroupsViewModel : System.ComponentModel.INotifyPropertyChanged, IRefreshable, IRefreshAndScroll
{
    public NewPositioningGroupsViewModel(
        PositioningSettingsModel positioningSettingsModel,
        IViewModelFactory<PositioningGroupViewModelContext, IRefreshable> viewModelFactory,
        IDialogService dialogService)
    {
        PositioningSettingsModel =
            positioningSettingsModel ?? throw new ArgumentNullException(nameof(positioningSettingsModel));

        ViewModelFactory = viewModelFactory ?? throw new ArgumentNullException(nameof(viewModelFactory));

        DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));

        PropertyChange = new PropertyChangedModule(this);

        // Needs `ViewModelFactory` and `DialogService` to be assigned already, since
        // `CreateGroupsFromModel` uses both.
        _groups = PropertyChange
            .CreateProperty<List<NewPositioningGroupViewModel>>(CreateGroupsFromModel(), nameof(Groups));

        // Starts null, meaning there is nothing to scroll to yet.
        _itemToShow = PropertyChange.CreateProperty<object?>(null, nameof(ItemToShow));
    }

    public event PropertyChangedEventHandler? PropertyChanged
    {
        add => PropertyChange.PropertyChanged += value;
        remove => PropertyChange.PropertyChanged -= value;
    }

    private PropertyChangedModule PropertyChange { get; }

    private PositioningSettingsModel PositioningSettingsModel { get; }

    private IViewModelFactory<PositioningGroupViewModelContext, IRefreshable> ViewModelFactory { get; }

    public IDialogService DialogService { get; }

    public IEnumerable<NewPositioningGroupViewModel> Groups
    {
        get => _groups.Value;
        private set => _groups.Value = value.ToList();
    }

    private readonly PropertyChangeProperty<List<NewPositioningGroupViewModel>> _groups;

    public object? ItemToShow
    {
        get => _itemToShow.Value;
        private set => _itemToShow.Value = value;
    }

    private readonly PropertyChangeProperty<object?> _itemToShow;

    /// <summary>
    /// Replaces the whole list, so any per-item state held by the old instances is lost.
    /// </summary>
    public void Refresh() => Groups = CreateGroupsFromModel();

    public void RefreshGroupsAndScrollToLast()
    {
        Refresh();
        // Null when the model has no groups; otherwise the newly built last instance.
        ItemToShow = Groups.Any() ? Groups.Last() : (object?) null;
    }

    /// <summary>
    /// Each group's context pairs the model group with the dialog service, and the factory's result
    /// becomes that group's `SettingsViewModel`.
    /// </summary>
    private List<NewPositioningGroupViewModel> CreateGroupsFromModel()
    {
        return PositioningSettingsModel.Groups.Select(g =>
            new NewPositioningGroupViewModel(
                g,
                ViewModelFactory.CreateViewModel(new PositioningGroupViewModelContext(g, DialogService)),
                this)).ToList();
    }
}
