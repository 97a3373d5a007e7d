/*
 * Base view model for one immobilization command in the method builder, wrapping the command model
 * with its flow path and comment view models. The constructor applies the command's color to the
 * flow path view model and builds its flow path models, and RefreshFlowPath and RefreshColor later
 * repeat that recolouring with whatever the color provider now returns. Subclasses supply
 * HasErrors, react to custom-method changes through OnIsCustomChanged and call OnMixChanged to
 * keep the model's mix positioning groups in step with its IsMix flag. Disposing releases the
 * validation router and the model.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.Common;
using Solrato.Platform20.Control.MethodBuilderModel.Factories;
using Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels;

using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;

namespace Solrato.Platform20.Control.Immobilization.ViewModels.CommandSupport;

public abstract class ImmobilizationCommandViewModel : IImmobilizationCommandForm, INotifyDataErrorInfo, IDisposable, INotifyPropertyChanged
{
    private readonly PropertyChangeProperty<bool> _isCustomMethod;
    protected IPositioningGroups PositioningGroups { get; }
    protected PropertyChangedModule PropertyChanger { get; }

    private readonly LockState _lockState;
    private readonly IDisposable _validationRouter;

    public abstract bool HasErrors { get; }

    public CommandCommentViewModel CommandCommentViewModel { get; }

    public bool IsLockable => _lockState.IsLockable;

    public bool IsLocked => _lockState.IsLocked;
    /// <summary>
    /// Handlers are stored in the PropertyChangedModule, so notifications raised through
    /// PropertyChanger by subclasses reach subscribers of this event.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged
    {
        add { PropertyChanger.PropertyChanged += value; }
        remove { PropertyChanger.PropertyChanged -= value; }
    }
    /// <summary>
    /// The accessors ignore handlers and GetErrors returns an empty sequence for any property name,
    /// so error details never flow through this interface; only HasErrors reports validity.
    /// </summary>
    public event EventHandler<DataErrorsChangedEventArgs>? ErrorsChanged
    {
        add { }
        remove { }
    }

    public IEnumerable GetErrors(string? propertyName)
    {
        return Enumerable.Empty<string>();
    }

    public bool IsCustomMethod
    {
        get => _isCustomMethod.Value;
        set
        {
            // Skipping an unchanged value keeps OnIsCustomChanged from running when nothing
            // changed.
            if (_isCustomMethod.Value == value) return;
            _isCustomMethod.Value = value;
            OnIsCustomChanged();
        }
    }

    public CommandType CommandType => Model.CommandType;

    
    public BaseCommand BaseCommandModel => Model;
    public BaseImmobilizationCommand Model { get; }

    public FlowPathCommandViewModel FlowPathViewModel { get; }

    protected ImmobilizationCommandViewModel(BaseImmobilizationCommand baseImmobilizationCommand,
        FlowPathCommandViewModel flowPathViewModel, CommandCommentViewModel commandCommentViewModel, IPositioningGroups positioningGroups, bool isCustomMethod,
        LockState lockState, IDisposable validationRouter, ICommandColorProvider colorProvider)
    {
        Model = baseImmobilizationCommand;

        FlowPathViewModel = flowPathViewModel;
        // Assigned before the next line because RefreshCommandColor needs the color taken from
        // this provider.
        _colorProvider = colorProvider;
        FlowPathViewModel.RefreshCommandColor(_colorProvider.GetColor(baseImmobilizationCommand));
        FlowPathViewModel.CreateFlowPathModels();
        CommandCommentViewModel = commandCommentViewModel;

        PositioningGroups = positioningGroups;

        _lockState = lockState;

        // Must exist before CreateProperty below is called on it, and before any subscriber
        // attaches to PropertyChanged.
        PropertyChanger = new PropertyChangedModule(this);
        _isCustomMethod = PropertyChanger.CreateProperty(isCustomMethod, nameof(IsCustomMethod));

        _validationRouter = validationRouter;

    }

    public void RefreshFlowPath(FlowPathProvider flowPathProvider, bool triggerCallback)
    {
        FlowPathViewModel?.RefreshCommandColor(_colorProvider.GetColor(Model));
        FlowPathViewModel?.RefreshFlowPath(flowPathProvider);
    }

    public void RefreshColor()
    {
        FlowPathViewModel?.RefreshCommandColor(_colorProvider.GetColor(Model));
    }

    protected void OnMixChanged()
    {
        // Turning mix on loads the MixSolution and MixPosition groups from PositioningGroups;
        // turning it off clears both, so groups from an earlier mix setting are not left on the
        // model.
        if (Model.IsMix)
        {
            Model.MixSolutionGroup = PositioningGroups.GetPositioningGroup(PositionGroupType.MixSolution);
            Model.MixWellGroup = PositioningGroups.GetPositioningGroup(PositionGroupType.MixPosition);
        }
        else
        {
            Model.MixSolutionGroup = null;
            Model.MixWellGroup = null;
        }
    }

    protected virtual void Dispose(bool disposing)
    {
        // Only an explicit Dispose call releases the router and the model; with disposing false
        // nothing is done.
        if (!disposing) return;

        _validationRouter?.Dispose();
        Model?.Dispose();
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void OnIsCustomChanged()
    {
    }

    private readonly ICommandColorProvider _colorProvider;
}
