// Stand-in for the unserved Microsoft.Xaml.Behaviors.Wpf library: a behavior attached to one DependencyObject.
using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Microsoft.Xaml.Behaviors
{
    public abstract class Behavior : Animatable
    {
        private readonly Type _associatedType;
        private DependencyObject _associatedObject;

        internal Behavior(Type associatedType)
        {
            _associatedType = associatedType;
        }

        protected DependencyObject AssociatedObject => _associatedObject;

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == _associatedObject)
                return;
            if (_associatedObject != null)
                throw new InvalidOperationException("The behavior is already attached to another object.");
            if (dependencyObject != null && !_associatedType.IsInstanceOfType(dependencyObject))
                throw new InvalidOperationException($"The behavior can only be attached to a {_associatedType.Name}.");
            // Skips the library's WritePreamble freeze check and its AssociatedObjectChanged
            // event.
            _associatedObject = dependencyObject;
            OnAttached();
        }

        public void Detach()
        {
            OnDetaching();
            _associatedObject = null;
        }

        protected virtual void OnAttached()
        {
        }

        protected virtual void OnDetaching()
        {
        }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(GetType());
        }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior() : base(typeof(T))
        {
        }

        protected new T AssociatedObject => (T)base.AssociatedObject;
    }
}
