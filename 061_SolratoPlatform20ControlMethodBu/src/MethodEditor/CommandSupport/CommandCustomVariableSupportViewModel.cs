/*
 * Mirrors the custom variables of one command's model as a collection of CustomVariableViewModel
 * items and keeps the two in step. Every change goes through the IParameterModelUpdater, keyed by
 * the command's assay step and command ids. The items are then rebuilt from ICustomVariablesModel
 * or pointed at its entries. Items report renames and type changes through the
 * ICustomVariableNameUpdatedCallback methods and deletions through their DeleteHandler event. This
 * class subscribes to that event on each item it creates and unsubscribes when it rebuilds or is
 * disposed. After a delete or rename, the names of the other items are validated again so that
 * duplicate-name errors follow the change.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.Patterns.Refreshable;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsPresentation.Commands;
using Solrato.Platform20.Control.MethodBuilderModel.CommandInterfaces;
using Solrato.Platform20.Control.MethodBuilderPresentation.Properties;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport
{
  public sealed class CommandCustomVariableSupportViewModel : INotifyPropertyChanged, IParameterErrorInfo, ICustomVariableNameUpdatedCallback, IDisposable, IRefreshable
  {
    private readonly Control.Common.LockState _lockingState;
    private ICommand _addCustomVariableCommand;
    private bool _disposed;

    private PropertyChangedModule PropertyChanger { get; }

    #region INotify Changed

    public event PropertyChangedEventHandler PropertyChanged
    {
      add { PropertyChanger.PropertyChanged += value; }
      remove { PropertyChanger.PropertyChanged -= value; }
    }

    public ObservableCollection<CustomVariableViewModel> CustomVariables { get; private set; }

    /// <summary>
    /// False while the collection is null or empty.
    /// </summary>
    public bool IsAnyCustomVariables => CustomVariables != null && CustomVariables.Count > 0;

    private ICustomVariablesModel Model { get; }
    public bool IsLocked => _lockingState.IsLocked;
    public bool IsLockable => _lockingState.IsLockable;
    /// <summary>
    /// Exposes the lock state under the names the item view models use: published follows IsLocked
    /// and GxP mode follows IsLockable.
    /// </summary>
    public bool IsGxPPublished => _lockingState.IsLocked;
    public bool IsGxPMode => _lockingState.IsLockable;

    public static int MaxTextFieldLength => 50;

    #endregion

    /// <summary>
    /// The lock flags are copied into each item as plain bools when it is created, so a later lock
    /// change reaches the items only after a rebuild. The list is built here, so CustomVariables is
    /// set before any caller reads it.
    /// </summary>
    public CommandCustomVariableSupportViewModel(ICustomVariablesModel customVariables, Control.Common.LockState lockingState, IParameterModelUpdater modelUpdater,
      CommandIdentifier commandIdentifier)
    {
      Model = customVariables ?? throw new ArgumentNullException("customVariables");
      _lockingState = lockingState;
      PropertyChanger = new PropertyChangedModule(this);
      ModelUpdater = modelUpdater ?? throw new ArgumentNullException("modelUpdater");
      CommandIdentifier = commandIdentifier;
      UpdateCustomVariables();
    }

    /// <summary>
    /// Removes the item from the collection, then from the model by id and name. The names of the
    /// remaining items are then validated again, so an item that clashed only with the deleted one
    /// loses its error.
    /// </summary>
    private void DeleteCustomVariableHandler(object sender, EventArgs eventArgs)
    {
      var vm = (CustomVariableViewModel)sender;
      CustomVariables.Remove(vm);
      ModelUpdater.RemoveCustomVariable(CommandIdentifier.AssayStep, CommandIdentifier.Command, vm.Model.Id, vm.Model.Name);
      UpdateCustomVariableValidation(vm);
      PropertyChanger.RaisePropertyChanged("IsAnyCustomVariables");
    }

    /// <summary>
    /// Created on first read and reused afterwards.
    /// </summary>
    public ICommand AddCustomVariableCommand => _addCustomVariableCommand ?? (_addCustomVariableCommand = new DelegateCommand(AddCustomVariable));

    /// <summary>
    /// Rebuilds from scratch. Old items are unhooked, then one view model per model entry is
    /// created, subscribed and validated. A new collection object replaces the old reference, which
    /// is why CustomVariables must be raised for bindings.
    /// </summary>
    public void UpdateCustomVariables()
    {
      CleanUpCustomVariables();

      var customVariableViewModels = new ObservableCollection<CustomVariableViewModel>();
      foreach (var customVariable in Model.CustomVariables)
      {
        var customVariableViewModel = new CustomVariableViewModel(customVariable, Model, this, _lockingState.IsLocked, _lockingState.IsLockable);
        customVariableViewModel.DeleteHandler += DeleteCustomVariableHandler;
        customVariableViewModel.ValidateName();
        customVariableViewModels.Add(customVariableViewModel);
      }

      CustomVariables = customVariableViewModels;
      PropertyChanger.RaisePropertyChanged("CustomVariables");
      PropertyChanger.RaisePropertyChanged("IsAnyCustomVariables");
    }

    private void CleanUpCustomVariables()
    {
      if (CustomVariables == null)
      {
        return;
      }

      // Unsubscribes each item so cleared view models can no longer call back into this instance.
      for (int i = CustomVariables.Count - 1; i >= 0; i--)
      {
        CustomVariables[i].DeleteHandler -= DeleteCustomVariableHandler;
      }

      CustomVariables.Clear();
      PropertyChanger.RaisePropertyChanged("IsAnyCustomVariables");
    }

    /// <summary>
    /// Adds a Text variable with an empty name through the updater, then looks up the model entry
    /// with the returned id. First throws if the model has no such entry.
    /// </summary>
    private void AddCustomVariable()
    {
      var id = ModelUpdater.AddCustomVariable(CommandIdentifier.AssayStep, CommandIdentifier.Command, string.Empty, VariableValueType.Text);
      var viewModel = new CustomVariableViewModel(Model.CustomVariables.First(c => c.Id == id), Model, this, _lockingState.IsLocked, _lockingState.IsLockable);
      viewModel.DeleteHandler += DeleteCustomVariableHandler;
      CustomVariables.Add(viewModel);
      viewModel.ValidateName();
      PropertyChanger.RaisePropertyChanged("IsAnyCustomVariables");
    }

    /// <summary>
    /// True when any item currently holds a name validation error.
    /// </summary>
    public bool HasParameterErrors => CustomVariables.Any(cv => cv.HasErrors);

    #region ModelUpdater

    public IParameterModelUpdater ModelUpdater { get; }
    public CommandIdentifier CommandIdentifier { get; }

    #endregion

    /// <summary>
    /// A second call does nothing; only the item subscriptions and the collection contents are
    /// released.
    /// </summary>
    public void Dispose()
    {
      if (_disposed)
        return;

      CleanUpCustomVariables();
      _disposed = true;
    }

    /// <summary>
    /// A rename is applied as a removal of the old name followed by an add of the new one, after
    /// which the other items are validated again.
    /// </summary>
    public void NameHasBeenUpdated(CustomVariableViewModel updatedViewModel, int id, string oldName, string newName)
    {
      RemoveAndAddCustomVariable(updatedViewModel, id, oldName, newName);
      UpdateCustomVariableValidation(updatedViewModel);
    }

    /// <summary>
    /// A type change takes the same remove-and-add path with an unchanged name and does not
    /// validate the other names.
    /// </summary>
    public void ValueTypeHasBeenUpdated(CustomVariableViewModel updatedViewModel, int id, string name)
    {
      RemoveAndAddCustomVariable(updatedViewModel, id, name, name);
    }

    /// <summary>
    /// Removes the entry by id and old name, then adds a new one with the new name and the item's
    /// current value type. The item's Model is re-pointed at the new entry, whose id may differ
    /// from the old one. Single throws unless exactly one entry has the returned id.
    /// </summary>
    private void RemoveAndAddCustomVariable(CustomVariableViewModel updatedViewModel, int id, string oldName, string newName)
    {
      ModelUpdater.RemoveCustomVariable(CommandIdentifier.AssayStep, CommandIdentifier.Command, id, oldName);
      var newId = ModelUpdater.AddCustomVariable(CommandIdentifier.AssayStep, CommandIdentifier.Command, newName, updatedViewModel.Model.ValueType);
      updatedViewModel.Model = Model.CustomVariables.Single(c => c.Id == newId);
    }

    /// <summary>
    /// Skips the triggering item: on rename it has already validated itself in its Name setter, and
    /// on delete it is no longer in the collection.
    /// </summary>
    private void UpdateCustomVariableValidation(CustomVariableViewModel updatedViewModel)
    {
      foreach (var customVariable in CustomVariables)
      {
        if (!customVariable.Equals(updatedViewModel))
        {
          customVariable.ValidateName();
        }
      }
    }

    /// <summary>
    /// Refreshing is the same full rebuild as UpdateCustomVariables.
    /// </summary>
    public void Refresh()
    {
      UpdateCustomVariables();
    }
  }
}
