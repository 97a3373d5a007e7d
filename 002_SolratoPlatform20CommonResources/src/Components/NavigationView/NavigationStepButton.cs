/*
 * A WPF button that exposes four boolean step flags as dependency properties, so a style or
 * template can change its look for the active, only, first or last step in a sequence. The static
 * constructor registers each flag with a default of false. It also points the default style key at
 * this type, so the control takes its look from a style keyed by its own type instead of the plain
 * Button style.
 */
using System.Windows;
using System.Windows.Controls;

namespace Solrato.Platform20.Common.Resources.Components.NavigationView
{
    public class NavigationStepButton : Button
    {
        public static readonly DependencyProperty IsActiveStepProperty;
        public static readonly DependencyProperty IsOnlyStepProperty;
        public static readonly DependencyProperty IsFirstStepProperty;
        public static readonly DependencyProperty IsLastStepProperty;

        /// <summary>
        /// CLR wrapper over the dependency property; bindings and style setters go through the
        /// property system, not through this setter.
        /// </summary>
        public bool IsActiveStep
        {
            get { return (bool) GetValue(IsActiveStepProperty); }
            set { SetValue(IsActiveStepProperty, value); }
        }

        public bool IsOnlyStep
        {
            get { return (bool) GetValue(IsOnlyStepProperty); }
            set { SetValue(IsOnlyStepProperty, value); }
        }

        public bool IsFirstStep
        {
            get { return (bool) GetValue(IsFirstStepProperty); }
            set { SetValue(IsFirstStepProperty, value); }
        }

        public bool IsLastStep
        {
            get { return (bool) GetValue(IsLastStepProperty); }
            set { SetValue(IsLastStepProperty, value); }
        }

        /// <summary>
        /// The static readonly fields are assigned here, so they are registered before any instance
        /// can call GetValue or SetValue on them.
        /// </summary>
        static NavigationStepButton()
        {
            IsActiveStepProperty = DependencyProperty.Register("IsActiveStep", typeof(bool),
                typeof(NavigationStepButton), new UIPropertyMetadata(false));
            IsOnlyStepProperty = DependencyProperty.Register("IsOnlyStep", typeof(bool),
                typeof(NavigationStepButton), new UIPropertyMetadata(false));
            IsFirstStepProperty = DependencyProperty.Register("IsFirstStep", typeof(bool),
                typeof(NavigationStepButton), new UIPropertyMetadata(false));
            IsLastStepProperty = DependencyProperty.Register("IsLastStep", typeof(bool),
                typeof(NavigationStepButton), new UIPropertyMetadata(false));

            // Without this override the control would render with the inherited Button style and
            // ignore its own template.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NavigationStepButton),
                new FrameworkPropertyMetadata(typeof(NavigationStepButton)));
        }
    }
}
