/*
 * Serves as a drop zone for creating a new positioning group from a dragged subgroup. It accepts
 * only `PositioningSubgroupModel` drag data. `DragEnter` raises `IsDragOver` for accepted data,
 * and `DragLeave` and `Drop` clear it. A valid `Drop` asks the settings model to create a group
 * for that subgroup, then asks the refresher to rebuild the groups and scroll to the last one.
 * `FakedSubModel` wraps a placeholder subgroup that cannot be dragged and has this instance as its
 * drop target, so drags over it land here.
 */
using System;
using System.ComponentModel;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.Patterns.Values;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.DragAndDrop;
using Solrato.Platform20.Control.Common.Components.Microplate;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.MethodBuilderModel.PosSettings;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.PositioningSettings;

public sealed class CreateNewPositioningGroupViewModel :
    IElementDropTargetViewModel,
    INotifyPropertyChanged
{
    public CreateNewPositioningGroupViewModel(
        PositioningSettingsModel positioningSettingsModel,
        IRefreshAndScroll refreshable)
    {
        PositioningSettingsModel = positioningSettingsModel ??
                                   throw new ArgumentNullException(nameof(positioningSettingsModel));

        Refreshable = refreshable ?? throw new ArgumentNullException(nameof(refreshable));
        ColorIndicator = new GroupColorIndicatorViewModel(WellColor.DefaultWellColor, false);
        // Placeholder subgroup with a null group, the `General` type and empty names. Passing
        // `false` blocks dragging it, and passing `this` makes its drag events forward to this
        // drop zone.
        FakedSubModel = new NewPositioningGroupSubViewModel(new PositioningSubgroupModel(new SettableValue<PositioningGroup?>(null), PositionGroupType.General, string.Empty, string.Empty, CommandType.Default), false, this);


        PropertyChanger = new PropertyChangedModule(this);

        // Must follow the creation of `PropertyChanger`, because the property is built by that
        // module; the highlight starts off.
        _isDragOver = PropertyChanger.CreateProperty<bool>(false, nameof(IsDragOver));
    }

    /// <summary>
    /// Subscriptions go to the module, which raises notifications with this instance as sender.
    /// </summary>
    public event PropertyChangedEventHandler? PropertyChanged
    {
        add => PropertyChanger.PropertyChanged += value;
        remove => PropertyChanger.PropertyChanged -= value;
    }

    private PropertyChangedModule PropertyChanger { get; }

    private PositioningSettingsModel PositioningSettingsModel { get; }

    private IRefreshAndScroll Refreshable { get; }

    public GroupColorIndicatorViewModel ColorIndicator { get; }
    public NewPositioningGroupSubViewModel FakedSubModel { get; }

    public bool IsDragOver
    {
        get => _isDragOver.Value;
        set => _isDragOver.Value = value;
    }

    private readonly PropertyChangeProperty<bool> _isDragOver;

    public void DragEnter(object? dragViewModel)
    {
        // Only accepted data lights the zone; an invalid drag leaves `IsDragOver` as it was.
        if (IsValidDropTarget(dragViewModel))
        {
            IsDragOver = true;
        }
    }

    public void DragLeave(object? dragViewModel)
    {
        // Cleared whatever was dragged, so the highlight never outlives the pointer.
        IsDragOver = false;
    }

    public void Drop(object? dragViewModel)
    {
        // Cleared before the check, so the highlight goes away even when the drop is rejected.
        IsDragOver = false;
    
        if (dragViewModel is PositioningSubgroupModel subgroupModel && IsValidDropTarget(dragViewModel))
        {
            PositioningSettingsModel.CreateNewGroupForSubGroup(subgroupModel);
            // Rebuilds the group list so the new group appears, and sets the item to scroll to as
            // the last group.
            Refreshable.RefreshGroupsAndScrollToLast();
        }
    }

    /// <summary>
    /// A pure type test: any subgroup is accepted, whatever its group type.
    /// </summary>
    public bool IsValidDropTarget(object? dragViewModel) => dragViewModel is PositioningSubgroupModel;
}
