/*
 * Wraps one positioning subgroup for display and drag-and-drop. As a drag source it hands out the
 * wrapped model itself, gated by the `allowDrag` flag. As a drop target it forwards every event
 * and check to the supplied target, so dropping onto a subgroup acts like dropping onto its owner.
 */
using System;
using Solrato.Platform20.Common.Resources.DragAndDrop;
using Solrato.Platform20.Control.MethodBuilderModel.PosSettings;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.PositioningSettings;

public sealed class NewPositioningGroupSubViewModel :
    IElementDraggableViewModel,
    IElementDropTargetViewModel

{
    public NewPositioningGroupSubViewModel(
        PositioningSubgroupModel positioningSubgroupModel,
        bool allowDrag,
        IElementDropTargetViewModel dropTarget)
    {
        // Names are copied once, so later changes in the model show only after this view model is
        // rebuilt.
        SubgroupName = positioningSubgroupModel.CommandName;
        StepName = positioningSubgroupModel.StepName;
        
        PositioningSubgroupModel = positioningSubgroupModel ??
                                   throw new ArgumentNullException(nameof(positioningSubgroupModel));


        AllowDrag = allowDrag;

        DropTarget = dropTarget ?? throw new ArgumentNullException(nameof(dropTarget));
    }

    public string SubgroupName { get; }
    public string StepName { get; }

    private PositioningSubgroupModel PositioningSubgroupModel { get; }

    private bool AllowDrag { get; }

    public IElementDropTargetViewModel DropTarget { get; }

    /// <summary>
    /// The payload is the model, which is what drop targets test for.
    /// </summary>
    public object GetDragData() => PositioningSubgroupModel;

    public bool IsValidDragSource() => AllowDrag;

    public void Remove()
    {
    }

    /// <summary>
    /// Forwarding lets the owner's `IsDragOver` highlight light up while the pointer is over one of
    /// its subgroups.
    /// </summary>
    public void DragEnter(object? dragViewModel) => DropTarget.DragEnter(dragViewModel);

    public void DragLeave(object? dragViewModel) => DropTarget.DragLeave(dragViewModel);

    public void Drop(object? dragViewModel) => DropTarget.Drop(dragViewModel);

    public bool IsValidDropTarget(object? dragViewModel) => DropTarget.IsValidDropTarget(dragViewModel);
}
