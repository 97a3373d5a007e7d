/*
 * View model for one custom variable. It edits the name and value type of an ICustomVariableModel,
 * validates the name against the owning ICustomVariablesModel, and reports errors through
 * INotifyDataErrorInfo. Each change is written to the model first and then announced to the
 * callback, which in CommandCustomVariableSupportViewModel replaces the model entry and assigns a
 * new Model here. Deletion is only signalled through DeleteHandler, and the listener removes the
 * item. Name and ValueType are backed by change-notifying properties that start from the model's
 * values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Input;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.DataError;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.MethodBuilderModel.CommandInterfaces;
using Solrato.Platform20.Control.MethodBuilderPresentation.Properties;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.MethodEditor.CommandSupport
{
  public sealed class CustomVariableViewModel : INotifyPropertyChanged, INotifyDataErrorInfo
  {
    private readonly PropertyChangedModule _propertyChanger;
    private readonly DataErrorModule _dataErrors;
    private readonly PropertyChangeProperty<string> _name;
    private readonly PropertyChangeProperty<VariableValueType> _valueType;
    private readonly PropertyErrorModule _nameErrors;
    private readonly ICustomVariablesModel _command;
    /// <summary>
    /// Readonly, so the constructor's assignments are its only writes; it is true only while the
    /// constructor assigns Name.
    /// </summary>
    private readonly bool _initiating;
    private readonly ICustomVariableNameUpdatedCallback _callback;

    public event EventHandler DeleteHandler;
    #region INotify Changed

    event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
    {
      add { _propertyChanger.PropertyChanged += value; }
      remove { _propertyChanger.PropertyChanged -= value; }
    }

    event EventHandler<DataErrorsChangedEventArgs> INotifyDataErrorInfo.ErrorsChanged
    {
      add { _dataErrors.ErrorsChanged += value; }
      remove { _dataErrors.ErrorsChanged -= value; }
    }

    public static int MaxTextFieldLength => 50;

    public bool HasErrors => _dataErrors.HasErrors;

    public ICommand DeleteCommand { get; }

    public ICustomVariableModel Model { get; set; }

    public List<VariableValueType> AvailableVariableTypes { get; }

    public bool IsGxPPublished { get; }

    public bool IsGxPMode { get; }

    #endregion
    public string Name
    {
      get { return _name.Value; }
      set
      {
        // Because _name starts as Model.Name, the constructor's own assignment returns here
        // without validation or callback.
        if (_name.Value == value)
        {
          return;
        }

        // The old name and id are captured before Model.Name changes, because the callback needs
        // them to remove the existing entry.
        var oldName = Model.Name;
        var id = Model.Id;
        _name.Value = value;
        // Outside the constructor _initiating is false, so the name is checked with
        // allowOneMatchingInstance set to false.
        HandleCustomVariableNameValidation(_command, Name, _initiating);
        Model.Name = value;
        _callback?.NameHasBeenUpdated(this, id, oldName, value);
      }
    }

    public VariableValueType ValueType
    {
      get { return _valueType.Value; }
      set
      {
        // Compares with the model rather than the backing value. It then sets the model type,
        // resets the model value to the default for that type, updates the bound value and
        // notifies the callback.
        if (Model.ValueType == value)
        {
          return;
        }

        Model.ValueType = value;
        Model.Value = GetDefaultValue(value);
        _valueType.Value = value;
        _callback?.ValueTypeHasBeenUpdated(this, Model.Id, Model.Name);
      }
    }

    public CustomVariableViewModel(ICustomVariableModel customVariable, ICustomVariablesModel customVariables, ICustomVariableNameUpdatedCallback callback, bool isGxPPublished, bool isGxPMode)
    {
      Model = customVariable;
      _command = customVariables;

      _propertyChanger = new PropertyChangedModule(this);
      _name = _propertyChanger.CreateProperty(Model.Name, "Name");
      _valueType = _propertyChanger.CreateProperty(Model.ValueType, "ValueType");

      _dataErrors = new DataErrorModule(this);
      _nameErrors = _dataErrors.ForProperty("Name");
      
      _initiating = true;
      Name = Model.Name;
      _initiating = false;

      // Assigned after the Name assignment, so construction never calls back.
      _callback = callback;
      IsGxPPublished = isGxPPublished;
      IsGxPMode = isGxPMode;

      AvailableVariableTypes = new List<VariableValueType>
      {
        VariableValueType.Text,
        VariableValueType.Numeric,
      };

      // Only raises DeleteHandler with this instance as sender; with no subscriber nothing
      // happens.
      DeleteCommand = new DelegateCommand(() => DeleteHandler?.Invoke(this, EventArgs.Empty));
    }

    /// <summary>
    /// Validates with allowOneMatchingInstance true; list rebuilds, adds and changes to other items
    /// call this.
    /// </summary>
    public void ValidateName()
    {
      HandleCustomVariableNameValidation(_command, Name, true);
    }

    IEnumerable INotifyDataErrorInfo.GetErrors(string propertyName)
    {
      return _dataErrors.GetErrors(propertyName);
    }

    /// <summary>
    /// Example: switching to Numeric sets the value to null; any other type gets an empty string.
    /// </summary>
    private static object GetDefaultValue(VariableValueType valueType)
    {
      switch (valueType)
      {
        case VariableValueType.Numeric:
          return null;

        default:
          return string.Empty;
      }
    }

    /// <summary>
    /// Clears earlier name errors so only this check counts. A basic name problem is reported on
    /// its own. The not-unique and predefined-name messages are added only when that basic check
    /// passed, and both can appear together.
    /// </summary>
    private void HandleCustomVariableNameValidation(ICustomVariablesModel command, string newName, bool allowOneMatchingInstance)
    {
      _nameErrors.ClearErrors();

      var validationResult = command.ValidateCustomVariable(newName, allowOneMatchingInstance);

      if (!validationResult.NameValidationResult.IsValid)
      {
        _nameErrors.AddError(ValidationBase.CreateStringValidationErrorMessage(validationResult.NameValidationResult.ValidationProblem, validationResult.NameValidationResult.MinLength, validationResult.NameValidationResult.MaxLength));
      }

      if (validationResult.NameValidationResult.IsValid && validationResult.NameIsNotUnique)
      {
        _nameErrors.AddError(
          string.Format(CultureInfo.CurrentCulture, Resources.CustomVariableNameMatchesExistingName, newName));
      }

      if (validationResult.NameValidationResult.IsValid && validationResult.NameMatchesPredefinedNames)
      {
        _nameErrors.AddError(
          string.Format(CultureInfo.CurrentCulture, Resources.CustomVariableNameMatchesPredefinedName, newName));
      }
    }
  }
}
