/*
 * Raises INotifyPropertyChanged events on behalf of another object, so a class can delegate its
 * change notifications to this module. SetAndRaisePropertyIfNewValue updates a caller's field by
 * reference and raises only on a real change, and CreateProperty returns PropertyChangeProperty
 * wrappers bound to this module.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

#nullable enable

namespace Solrato.Platform20.Common.PropertyChangedSupport
{
    public sealed class PropertyChangedModule : INotifyPropertyChanged, IPropertyChangedModule
    {
        public PropertyChangedModule(object actualNotifier)
        {
            // Sent as the sender of every event, so listeners see the owning object rather than
            // the module.
            ActualNotifier = actualNotifier ?? throw new ArgumentNullException(nameof(actualNotifier));
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        private object ActualNotifier { get; }

        public void RaiseAllPropertiesChanged() => RaisePropertyChanged("");

        public void RaisePropertyChanged(string propertyName)
        {
            var args = new PropertyChangedEventArgs(propertyName);
            PropertyChanged?.Invoke(ActualNotifier, args);
        }

        [SuppressMessage("Design", "CA1045:Do not pass types by reference", Justification = "This is a sad requirement of the functionality")]
        public void SetAndRaisePropertyIfNewValue<T>(T newValue, ref T oldValue, string propertyName)
        {
            SetAndRaisePropertyIfNewValue(newValue, ref oldValue, propertyName, EqualityComparer<T>.Default);
        }

        public void SetAndRaisePropertyIfNewValue<T>(T newValue, ref T oldValue, string propertyName, IEqualityComparer<T> equalityComparer)
        {
            // When the comparer reports equal values, neither the field nor any listener is
            // touched.
            if (equalityComparer.Equals(newValue, oldValue))
            {
                return;
            }

            // The field is written before the event is raised, so handlers that read the property
            // back see the new value.
            oldValue = newValue;

            RaisePropertyChanged(propertyName);
        }

        /// <summary>
        /// The created property reports through this module and its PropertyChanged event.
        /// </summary>
        public PropertyChangeProperty<T> CreateProperty<T>(T initialValue, string propertyName) => new(initialValue, propertyName, this);

        public PropertyChangeProperty<T> CreateProperty<T>(T initialValue, string propertyName, IEqualityComparer<T> comparer) =>
            new(initialValue, propertyName, this, comparer);
    }
}
