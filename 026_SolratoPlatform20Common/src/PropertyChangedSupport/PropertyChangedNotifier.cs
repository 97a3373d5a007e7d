using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;

namespace Solrato.Platform20.Common.PropertyChangedSupport
{
    /// <summary>
    /// Base for view models: raises PropertyChanged for properties named by member expressions,
    /// e.g. RaisePropertyChanged(() => Name).
    /// </summary>
    public abstract class PropertyChangedNotifier : INotifyPropertyChanged, IPropertyChangedModule
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            RaisePropertyChanged(MemberExpressionSupport.ExtractPropertyName(propertyExpression));
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// An empty property name tells bindings that every property changed.
        /// </summary>
        protected void RaiseAllPropertiesChanged() => RaisePropertyChanged(string.Empty);

        /// <summary>
        /// Assigns the field and raises the change only when the value differs from the field.
        /// </summary>
        protected void SetAndRaise<T>(T value, Expression<Func<T>> propertyExpression, ref T field)
        {
            if (EqualityComparer<T>.Default.Equals(value, field))
            {
                return;
            }

            field = value;
            RaisePropertyChanged(propertyExpression);
        }

        /// <summary>
        /// A backing value whose setter raises the change of propertyName on this object.
        /// </summary>
        protected PropertyChangeProperty<T> CreateProperty<T>(T initialValue, string propertyName) => new PropertyChangeProperty<T>(initialValue, propertyName, this);

        void IPropertyChangedModule.RaisePropertyChanged(string propertyName) => RaisePropertyChanged(propertyName);

        void IPropertyChangedModule.SetAndRaisePropertyIfNewValue<T>(T newValue, ref T oldValue, string propertyName, IEqualityComparer<T> equalityComparer)
        {
            if (equalityComparer.Equals(newValue, oldValue))
            {
                return;
            }

            oldValue = newValue;
            RaisePropertyChanged(propertyName);
        }
    }
}
