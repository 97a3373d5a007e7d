/*
 * Wraps one value that raises a change notification through a shared IPropertyChangedModule when
 * it is assigned a different value. The module compares with the comparer and reports under the
 * stored property name.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Common.PropertyChangedSupport
{
    public sealed class PropertyChangeProperty<TType>
    {
        /// <summary>
        /// Falls back to the default equality comparer for TType.
        /// </summary>
        public PropertyChangeProperty(TType initialValue, string propertyName, IPropertyChangedModule module) : this(initialValue, propertyName, module, EqualityComparer<TType>.Default) { }

        public PropertyChangeProperty(TType initialValue, string propertyName, IPropertyChangedModule module, IEqualityComparer<TType> equalityComparer)
        {
            _value = initialValue;
            PropertyName = propertyName ?? throw new ArgumentNullException(nameof(propertyName));
            Module = module ?? throw new ArgumentNullException(nameof(module));
            EqualityComparer = equalityComparer;
        }

        private string PropertyName { get; }

        private IPropertyChangedModule Module { get; }

        private IEqualityComparer<TType> EqualityComparer { get; }

        private TType _value;

        public TType Value
        {
            get => _value;
            // The module receives the field by reference, so it can compare, overwrite _value only
            // on a real change, and then raise PropertyChanged under PropertyName.
            set => Module.SetAndRaisePropertyIfNewValue(value, ref _value!, PropertyName, EqualityComparer);
        }

        /// <summary>
        /// Raises the notification even though the value did not change.
        /// </summary>
        public void RaisePropertyChange() => Module.RaisePropertyChanged(PropertyName);

        /// <summary>
        /// Skips both the comparison and the notification.
        /// </summary>
        public void SetValueWithoutPropertyChange(TType value) => _value = value;
    }
}
