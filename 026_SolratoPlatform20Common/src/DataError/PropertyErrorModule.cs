/*
 * A per-property handle onto a shared DataErrorModule. Its only state is the property name, so two
 * handles for the same name share the same messages. Every member forwards to the module. Some
 * members use the bound name and others pass the caller's argument straight through.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace Solrato.Platform20.Common.DataError;

public sealed class PropertyErrorModule : INotifyDataErrorInfo
{
    public PropertyErrorModule(DataErrorModule module, string propertyName)
    {
        Module = module ?? throw new ArgumentNullException(nameof(module));
        PropertyName = propertyName ?? throw new ArgumentNullException(nameof(propertyName));
    }

    private DataErrorModule Module { get; }
    private string PropertyName { get; }

    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged
    {
        // Handlers attach to the module's event, so they receive changes for every property, with
        // the module's notifier as sender.
        add => Module.ErrorsChanged += value;
        remove => Module.ErrorsChanged -= value;
    }

    /// <summary>
    /// Reflects the whole module, not just this property.
    /// </summary>
    public bool HasErrors => Module.HasErrors;

    public void ClearErrors()
    {
        Module.ClearErrorsForProperty(PropertyName);
    }

    public void AddError(string error)
    {
        Module.AddError(PropertyName, error);
    }

    public void AddError(FormattableString error)
    {
        // The interpolation is formatted with the current culture at call time.
        AddError(error.ToString(CultureInfo.CurrentCulture));
    }

    public void ClearAndAddNewErrors(IEnumerable<string> errors)
    {
        Module.ClearAndAddMultipleNewErrors(PropertyName, errors);
    }

    public IEnumerable GetErrors(string propertyName)
    {
        // Uses the argument, not PropertyName. GetPropertyErrorsAsStrings is the bound-name
        // variant.
        return Module.GetErrors(propertyName);
    }

    public IEnumerable<string> GetPropertyErrorsAsStrings()
    {
        return Module.GetErrorsAsStrings(PropertyName);
    }
}
