using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using JetBrains.Annotations;

namespace Solrato.Platform20.Common.Resources.DialogService
{
    /// <summary>
    /// Provides an attached dependency property which can be placed on a view's xaml element.
    /// This allows the user to use this view as a parent for a dialog.
    /// </summary>
    public static class PossibleDialogParentProperty
    {
        /// <summary>
        /// Backing property for <see cref="Views"/>.
        /// 
        /// As this class is static and events are bound, the use of a weak reference list could be considered here.
        /// Currently, we leak!
        /// </summary>
        private static HashSet<FrameworkElement> _views;

        /// <summary>
        /// Identifies the registered dependency property for this class.
        /// </summary>
        public static readonly DependencyProperty IsPossibleDialogParentProperty = 
            DependencyProperty.RegisterAttached("IsPossibleDialogParent", 
            typeof(bool), typeof(PossibleDialogParentProperty), 
            new UIPropertyMetadata(IsRegisteredViewPropertyChanged));

        #region Properties

        /// <summary>
        /// Gets all registered views
        /// </summary>
        public static HashSet<FrameworkElement> Views
        {
            // Created lazily on first use and never cleared; it is not guarded against use from
            // several threads.
            get { return _views ?? (_views = new HashSet<FrameworkElement>()); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Gets the value of the dependency property 
        /// </summary>
        public static bool GetIsPossibleDialogParent(DependencyObject target)
        {
            if (target == null) throw new ArgumentNullException("target");
            return (bool)target.GetValue(IsPossibleDialogParentProperty);
        }

        /// <summary>
        /// Sets the value of the dependency property 
        /// </summary>
        public static void SetIsPossibleDialogParent(DependencyObject target, bool value)
        {
            if (target == null) throw new ArgumentNullException("target");
            target.SetValue(IsPossibleDialogParentProperty, value);
        }

        /// <summary>
        /// Is called when the dependency property value changes. Adds / remove the element to the <see cref="Views"/> list.
        /// </summary>
        private static void IsRegisteredViewPropertyChanged(DependencyObject target,
                                   DependencyPropertyChangedEventArgs e)
        {
            // In the designer nothing is registered, so design surfaces never add elements to
            // Views.
            if (DesignerProperties.GetIsInDesignMode(target)) { return; }
            var view = target as FrameworkElement;
            // Setting the property on a DependencyObject that is not a FrameworkElement is
            // silently ignored.
            if (view == null) { return; }
            if ((bool)e.NewValue)
            {
                Register(view);
            }
            else
            {
                Unregister(view);
            }
        }

        private static void Register([NotNull]FrameworkElement view)
        {
            // Get Owner of view.
            // If no owner could be found (happens when no owner is found, and the view is the root
            // of our visual tree, postpone listener registration until the view has been loaded.
            // In this case all processing is done in the LateRegister method, not here.
            var owner = GetOwner(view);
            if (owner == null)
            {
                // LateRegister removes itself, so this handler runs at most once per pending
                // registration.
                view.Loaded += LateRegister;
                return;
            }

            // An unregister mechanism is needed, in case the view does not close their dialogs,
            // although the container also gets closed.
            owner.Closed += OwnerClosed;

            // Add the view to the list
            Views.Add(view);
        }

        private static void Unregister([NotNull]FrameworkElement view)
        {
            // Removing a view that is not present is a no-op, so unregistering twice does no harm.
            Views.Remove(view);
        }

        private static void LateRegister([NotNull]object sender, [NotNull]RoutedEventArgs e)
        {
            var view = sender as FrameworkElement;
            if (view == null) { return; }

            // Remove this event handler as we do not need it, as the rest will be done in the method which is called
            // from here.
            view.Loaded -= LateRegister;

            // Proceed with view registration
            Register(view);
        }
        
        private static void OwnerClosed(object sender, EventArgs e)
        {
            var owner = sender as Window;
            if (owner == null) { return; }

            // Detach first so that a closed window no longer refers to this handler.
            owner.Closed -= OwnerClosed;

            // Use ToArray to create a copy as Unregister modifies the Views collection.
            foreach (var view in Views.Where(v => Equals(Window.GetWindow(v), owner)).ToArray())
            {
                Unregister(view);
            }
        }
        
        /// <summary>
        /// Gets the owner for a given view.
        /// Returns a window (if the view is in a type window) or any Parent the Window.GetWindow() method returns.
        /// </summary>
        private static Window GetOwner(FrameworkElement view)
        {
            // A Window is its own owner, because GetWindow would otherwise be called on the window
            // itself.
            return view as Window ?? Window.GetWindow(view);
        }

        #endregion
    }
}
