/*
 * Keeps validation messages per property name and implements INotifyDataErrorInfo on behalf of
 * another object. ErrorsChanged is raised with that object as the sender. Each stored list holds
 * at least one message: AddError always adds one, and ClearAndAddMultipleNewErrors stores only
 * non-empty lists. So HasErrors means some property has a message. PropertyErrorModule instances
 * obtained from ForProperty write into this shared state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Solrato.Platform20.Common.DataError;

public sealed class DataErrorModule : INotifyDataErrorInfo
{
    public DataErrorModule(object actualNotifier)
    {
        // Used only as the event sender, so listeners see the owning object rather than this
        // module. It is not null-checked.
        ActualNotifier = actualNotifier;
    }

    private Dictionary<string, List<string>> Errors { get; } = new Dictionary<string, List<string>>();

    private object ActualNotifier { get; }

    public bool HasErrors => Errors.Count > 0;

    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

    public PropertyErrorModule ForProperty(string propertyName)
    {
        return new PropertyErrorModule(this, propertyName);
    }

    public IEnumerable<string> GetErrorsAsStrings(string propertyName)
    {
        return GetErrors(propertyName)?.Cast<string>() ?? Enumerable.Empty<string>();
    }

    public IEnumerable GetErrors(string propertyName)
    {
        if (propertyName == null)
            return null;
        // An unknown property yields an empty sequence. The null name is answered separately above
        // with null.
        if (!Errors.TryGetValue(propertyName, out var errors))
            return Enumerable.Empty<string>();
        // This is the live list, so it reflects later additions.
        return errors;
    }
    public void AddError(string propertyName, string error)
    {
        // Duplicates are not filtered. The same message added twice is stored twice, and the event
        // fires on every call.
        if (!Errors.TryGetValue(propertyName, out var errors))
        {
            errors = new List<string>();
            Errors.Add(propertyName, errors);
        }
        errors.Add(error);
        RaiseEventForProperty(propertyName);
    }

    public void ClearAndAddMultipleNewErrors(string propertyName, IEnumerable<string> errors)
    {
        // The input is enumerated once and before anything is removed, so an exception during
        // enumeration leaves the existing errors in place.
        var errorList = errors.ToList();
        var existedErrorsForProperty = Errors.Remove(propertyName);
        // The event fires if a non-empty list is stored or an old list was removed. Passing an
        // empty input for a property with no errors raises nothing.
        if (errorList.Count > 0)
        {
            Errors.Add(propertyName, errorList);
            RaiseEventForProperty(propertyName);
        }
        else if (existedErrorsForProperty)
        {
            RaiseEventForProperty(propertyName);
        }
    }
    
    public void ClearErrorsForProperty(string propertyName)
    {
        if (Errors.Remove(propertyName))
            RaiseEventForProperty(propertyName);
    }

    public void ClearAllErrors()
    {
        if (Errors.Count <= 0)
            return;
        // The keys are copied first because Clear empties the key collection. Handlers run after
        // clearing, so they see HasErrors false.
        var propertyNames = Errors.Keys.ToArray();
        Errors.Clear();
        foreach (var propertyName in propertyNames)
            RaiseEventForProperty(propertyName);
    }

    private void RaiseEventForProperty(string propertyName)
    {
        ErrorsChanged?.Invoke(ActualNotifier, new DataErrorsChangedEventArgs(propertyName));
    }
}
