/*
 * Presents one positioning group: its subgroup list, its colour markers, commands to move it up or
 * down, and a drop target for subgroups. Subgroup view models are built from the model, each with
 * this instance as drop target, and are rebuilt by `Refresh`. Moves and drops change the model
 * first and then call the shared `GroupOrderChangeRefresher`. In the groups list, that refresher
 * is the list view model, whose `Refresh` recreates every group view model. `IsDragOver` is true
 * between an accepted `DragEnter` and the next `DragLeave` or `Drop`.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Patterns.Refreshable;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.DragAndDrop;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.MethodBuilderModel.PosSettings;

#nullable enable

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.PositioningSettings;

public sealed class NewPositioningGroupViewModel : System.ComponentModel.INotifyPropertyChanged,
    IElementDropTargetViewModel
{
    public NewPositioningGroupViewModel(
        PositioningGroupModel positioningGroupModel,
        object settingsViewModel,
        IRefreshable groupOrderChangeRefresher)
    {
        PositioningGroupModel =
            positioningGroupModel ?? throw new ArgumentNullException(nameof(positioningGroupModel));

        SettingsViewModel =
            settingsViewModel ?? throw new ArgumentNullException(nameof(settingsViewModel));

        GroupOrderChangeRefresher =
            groupOrderChangeRefresher ?? throw new ArgumentNullException(nameof(groupOrderChangeRefresher));

        // Executing calls the model's `MoveUp`. `CanExecute` reads the `Up` flag of
        // `GetAvailableMoves` each time the command is queried, so it follows the group's current
        // position.
        MoveUpCommand = new DelegateCommand(
            () => MoveGroupAndRefresh(positioningGroupModel.MoveUp),
            () => positioningGroupModel.GetAvailableMoves().HasFlag(MovesPossible.Up));

        MoveDownCommand = new DelegateCommand(
            () => MoveGroupAndRefresh(positioningGroupModel.MoveDown),
            () => positioningGroupModel.GetAvailableMoves().HasFlag(MovesPossible.Down));

        PropertyChanger = new PropertyChangedModule(this);

        // Built in the constructor from `PositioningGroupModel`, which is assigned above. This
        // must also follow the creation of `PropertyChanger`.
        _subgroups = PropertyChanger
            .CreateProperty<List<NewPositioningGroupSubViewModel>>(GetMemberViewModelsFromModel(), nameof(Subgroups));

        _moveUpButtonVisible =
            PropertyChanger.CreateProperty<bool>(true, nameof(MoveUpButtonVisible));

        _moveDownButtonVisible =
            PropertyChanger.CreateProperty<bool>(true, nameof(MoveDownButtonVisible));

        _isDragOver = PropertyChanger.CreateProperty<bool>(false, nameof(IsDragOver));
    }

    /// <summary>
    /// Maps the three control types to marker colours. A control type missing from these keys makes
    /// the indexer in `ColorIndicators` throw `KeyNotFoundException`.
    /// </summary>
    private static Dictionary<MethodRunInjectionControlType, WellColor> _controlToWellColor { get; } = new Dictionary<MethodRunInjectionControlType, WellColor>
    {
        {MethodRunInjectionControlType.NegativeControl, WellColor.NegativeControlWellColor},
        {MethodRunInjectionControlType.BlankControl, WellColor.BlankWellColor},
        {MethodRunInjectionControlType.PositiveControl, WellColor.PositiveControlWellColor}
    };

    public event PropertyChangedEventHandler? PropertyChanged
    {
        add => PropertyChanger.PropertyChanged += value;
        remove => PropertyChanger.PropertyChanged -= value;
    }

    private PropertyChangedModule PropertyChanger { get; }

    private PositioningGroupModel PositioningGroupModel { get; }

    public object SettingsViewModel { get; }

    public IRefreshable GroupOrderChangeRefresher { get; }

    public DelegateCommand MoveUpCommand { get; }
    public DelegateCommand MoveDownCommand { get; }

    public bool MoveUpButtonVisible
    {
        get => _moveUpButtonVisible.Value;
        set => _moveUpButtonVisible.Value = value;
    }

    private PropertyChangeProperty<bool> _moveUpButtonVisible;

    public bool MoveDownButtonVisible
    {
        get => _moveDownButtonVisible.Value;
        set => _moveDownButtonVisible.Value = value;
    }

    private PropertyChangeProperty<bool> _moveDownButtonVisible;

    public bool IsDragOver
    {
        get => _isDragOver.Value;
        set => _isDragOver.Value = value;
    }

    private PropertyChangeProperty<bool> _isDragOver;

    public IEnumerable<NewPositioningGroupSubViewModel> Subgroups
    {
        get => _subgroups.Value;
        // `ToList` stores a list of its own, so later changes to the passed sequence do not reach
        // the property.
        private set => _subgroups.Value = value.ToList();
    }

    private readonly PropertyChangeProperty<List<NewPositioningGroupSubViewModel>> _subgroups;

    /// <summary>
    /// Recomputed on every read. For example, control types `Negative` and `Positive` with
    /// `ShowDefault` true yield three markers: the default colour first, then the negative colour
    /// and the positive colour. All three share one mix flag.
    /// </summary>
    public IEnumerable<GroupColorIndicatorViewModel> ColorIndicators
    {
        get
        {
            GroupColors colorIndicator = PositioningGroupModel.ColorIndicator;
            IEnumerable<GroupColorIndicatorViewModel> colorIndicators =
                colorIndicator.ControlTypes.Select(ctrl => _controlToWellColor[ctrl])
                    .Select(color => new GroupColorIndicatorViewModel(color, IsMixOrReturnPosition()));

            if (colorIndicator.ShowDefault)
            {
                colorIndicators = colorIndicators.Prepend(new GroupColorIndicatorViewModel(colorIndicator.DefaultColor, IsMixOrReturnPosition()));
            }

            // Materialised so the lambdas run once here rather than on each enumeration by the
            // view.
            return colorIndicators.ToList();
        }
    }

    /// <summary>
    /// True for `EmptyMix` and `MixWith` groups, which draw their markers as mix positions.
    /// </summary>
    private bool IsMixOrReturnPosition() =>
        PositioningGroupModel.Group.GroupType == PositioningGroupType.EmptyMix ||
        PositioningGroupModel.Group.GroupType == PositioningGroupType.MixWith;

    /// <summary>
    /// Order matters: move in the model, rebuild the displayed order, then re-query `CanExecute` so
    /// the buttons match the new position. The returned `MovesPossible` is ignored.
    /// </summary>
    private void MoveGroupAndRefresh(Func<MovesPossible> moveAction)
    {
        moveAction.Invoke();
        GroupOrderChangeRefresher.Refresh();
        RefreshMoveCommands();
    }

    private void RefreshMoveCommands()
    {
        MoveUpCommand.RaiseCanExecuteChanged();
        MoveDownCommand.RaiseCanExecuteChanged();
    }

    /// <summary>
    /// Re-queries both move commands and replaces the subgroup view models with fresh ones from the
    /// model.
    /// </summary>
    public void Refresh()
    {
        RefreshMoveCommands();
        Subgroups = GetMemberViewModelsFromModel();
    }

    private List<NewPositioningGroupSubViewModel> GetMemberViewModelsFromModel()
    {
        return PositioningGroupModel.Subgroups.Select(m => new NewPositioningGroupSubViewModel(m, true, this))
            .ToList();
    }

    public void DragEnter(object? dragViewModel)
    {
        if (IsValidDropTarget(dragViewModel))
        {
            IsDragOver = true;
        }
    }

    public void DragLeave(object? dragViewModel)
    {
        IsDragOver = false;
    }

    public void Drop(object? dragViewModel)
    {
        IsDragOver = false;

        if (dragViewModel is PositioningSubgroupModel subgroup && IsValidDropTarget(dragViewModel))
        {
            // Reassigns the dragged subgroup to this group, then refreshes so both its old and new
            // group show the change.
            subgroup.SetNewGroup(PositioningGroupModel.Group);
            GroupOrderChangeRefresher.Refresh();
        }
    }

    /// <summary>
    /// Accepted when both sides are free of the unique-group rule, or when the subgroup's parent
    /// type equals this group's type (`&amp;&amp;` binds tighter than `||`). For example, a
    /// subgroup whose type requires a unique group can land only on a group of its parent's type.
    /// </summary>
    public bool IsValidDropTarget(object? dragViewModel)
        => dragViewModel is PositioningSubgroupModel subgroup
           &&
           (!subgroup.GroupType.RequiresUniqueGroup() &&
            !PositioningGroupModel.Group.GroupType.RequiresUniqueGroup() ||
            subgroup.ParentGroup.GroupType == PositioningGroupModel.Group.GroupType);
}
