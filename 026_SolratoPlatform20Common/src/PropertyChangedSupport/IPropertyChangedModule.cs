/*
 * Lets a class hand off property-change notification: it can raise a change by name, or assign
 * through ref and raise the change only when the given comparer finds the values differ.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Common.PropertyChangedSupport
{
    public interface IPropertyChangedModule
    {
        void RaisePropertyChanged(String propertyName);
        [SuppressMessage("Design", "CA1045:Do not pass types by reference", Justification = "This is a sad requirement of the functionality")]
        void SetAndRaisePropertyIfNewValue<T>(T newValue, ref T oldValue, string propertyName, IEqualityComparer<T> equalityComparer);
    }
}
