using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{

    /// <summary>
    /// CustomHeaderBorder implemetation, is a custom Border user control that provides the elements required to view and manage header text .
    /// </summary>
    public sealed class CustomHeaderBorder : Border
    {

        #region Dependency Properties

        /// <summary>
        /// Text property definition which is registered in DependencyProperty system
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(CustomHeaderBorder), new PropertyMetadata(""));

        /// <summary>
        /// IsEditEnabled property definition which is registered in DependencyProperty system
        /// </summary>
        public static readonly DependencyProperty IsEditEnabledProperty = DependencyProperty.Register("IsEditEnabled", typeof(bool), typeof(CustomHeaderBorder), new PropertyMetadata(true));

        #endregion Dependency Properties

        #region Constructor

        /// <summary>
        /// Constructor 
        /// </summary>
        public CustomHeaderBorder()
        {
            // Rounded corners and centred horizontal placement give the header its look; Stretch
            // lets it fill the row height.
            this.CornerRadius = new CornerRadius(5);
            this.VerticalAlignment = VerticalAlignment.Stretch;
            this.HorizontalAlignment = HorizontalAlignment.Center;
            this.Padding = new Thickness(2);

            //DataContext for the custom border control
            BorderDataContext context = new BorderDataContext();
            // Each header owns its own context, so headers never share text or edit state with
            // each other.
            this.DataContext = context;

            // Two-way binding with PropertyChanged keeps TextProperty and the context's Text the
            // same on every keystroke.
            Binding text = new Binding
            {
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Source = context,
                Path = new PropertyPath("Text"),
                Mode = BindingMode.TwoWay
            };

            // Calling SetValue on TextProperty after this binding exists writes through the
            // two-way binding rather than replacing it.
            this.SetBinding(TextProperty, text);

            Binding backColor = new Binding
            {
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
                Source = context,
                Path = new PropertyPath("IsEditEnabled"),
                Mode = BindingMode.TwoWay
            };

            // The binding's name does not match what it binds; it connects IsEditEnabled to the
            // context's edit flag.
            this.SetBinding(IsEditEnabledProperty, backColor);

            // The inner control gets the same context, so double-click and lost focus toggle the
            // context's IsReadOnly that this header also sees.
            CustomHeaderContentControl content = new CustomHeaderContentControl
            {
                DataContext = context
            };

            this.Child = content;
        }

        #endregion Constructor

        #region CLR Properties

        /// <summary>
        /// Gets/sets Text property to display text in Content.
        /// </summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set
            {
                // The context is written first and then the dependency property; through the
                // two-way binding both end up holding the same value.
                if (this.DataContext is BorderDataContext context)
                {
                    context.Text = value;
                }

                this.SetValue(TextProperty, value);
            }
        }

        /// <summary>
        /// Gets/sets the IsEditEnabled property to display the content as editable or readonly.
        /// </summary>
        public bool IsEditEnabled
        {
            get => (bool)GetValue(IsEditEnabledProperty);
            set
            {
                this.SetValue(IsEditEnabledProperty, value);
            }
        }

        #endregion CLR Properties
    }

    /// <summary>
    /// CustomHeaderContentControl implementation
    /// </summary>
    public class CustomHeaderContentControl : ContentControl
    {
        #region Constructor

        /// <summary>
        /// CustomHeaderContentControl constructor
        /// </summary>
        public CustomHeaderContentControl()
        {
            // Loads the theme dictionary each time a control is built; the style key has to exist
            // in Generic.xaml, otherwise Style becomes null.
            ResourceDictionary resourceDictionary = new ResourceDictionary
            {
                Source = new Uri("/Chart;component/Themes/Generic.xaml", UriKind.RelativeOrAbsolute)
            };
            Style = resourceDictionary["CustomContentControlStyle"] as Style;
            VerticalContentAlignment = VerticalAlignment.Stretch;
            HorizontalContentAlignment = HorizontalAlignment.Stretch;

            VerticalAlignment = VerticalAlignment.Stretch;
            HorizontalAlignment = HorizontalAlignment.Stretch;
            // The handler is attached here unconditionally, so double-click edits work before any
            // IsEditEnabled1 change arrives.
            MouseDoubleClick += this.CustomContentControlMouseDoubleClick;
            LostFocus += CustomContentControlLostFocus;
            // Subscribing on Loaded means EditChanged is only followed once the control is in the
            // visual tree, and a second Loaded adds a second handler.
            Loaded += CustomHeaderContentControlLoaded;
        }

        #endregion Constructor

        #region Dependency Properties

        /// <summary>
        /// IsEditEnabled1 property definition which is registered in DependencyProperty system
        /// </summary>
        public static readonly DependencyProperty IsEditEnabledProperty1 = DependencyProperty.Register("IsEditEnabled1", typeof(bool), typeof(CustomHeaderContentControl), new PropertyMetadata(false));

        #endregion Dependency Properties

        #region CLR Properties

        /// <summary>
        /// Gets/sets IsEditEnabled1 to check whether the CustomContentControl will be editable or not and adds/removes the mouse double click event accordingly.
        /// </summary>
        internal bool IsEditEnabled1
        {
            get => (bool)GetValue(IsEditEnabledProperty1);
            set
            {
                // Setting true removes the handler before adding it, so there is at most one
                // subscription and one false removes it.
                this.SetValue(IsEditEnabledProperty1, value);
                if (value)
                {
                    this.MouseDoubleClick -= this.CustomContentControlMouseDoubleClick;
                    this.MouseDoubleClick += this.CustomContentControlMouseDoubleClick;
                }
                else
                {
                    this.MouseDoubleClick -= this.CustomContentControlMouseDoubleClick;
                }
            }
        }

        #endregion CLR Properties

        #region Private Methods

        /// <summary>
        /// Custom Header Control Loaded Event
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">event args.</param>
        private void CustomHeaderContentControlLoaded(object sender, RoutedEventArgs e)
        {
            // EditChanged keeps this control reachable from the context for as long as the context
            // lives.
            if (this.DataContext is BorderDataContext context)
            {
                context.EditChanged += this.ContextEditChanged;
            }
        }

        /// <summary>
        /// Context EditChanged
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">event args.</param>
        private void ContextEditChanged(object sender, EventArgs e)
        {
            if (this.DataContext is BorderDataContext context)
            {
                // Mirrors the context flag into IsEditEnabled1 so the double-click handler is
                // added or removed to match.
                this.IsEditEnabled1 = context.IsEditEnabled;
            }
        }

        /// <summary>
        /// Custom Content Control Lost Focus.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">event args.</param>
        private void CustomContentControlLostFocus(object sender, RoutedEventArgs e)
        {
            if (this.DataContext is BorderDataContext context)
            {
                // Losing focus always returns the label to read-only display mode.
                context.IsReadOnly = true;
            }
        }

        /// <summary>
        /// Double click event which when double clicked, makes the BorderDataContext's IsReadOnly property false and hence makes the TextBox visible.
        /// </summary>
        /// <param name="sender">sender.</param>
        /// <param name="e">event args.</param>
        private void CustomContentControlMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (this.DataContext is BorderDataContext context)
            {
                // Makes the context editable, which per the method summary shows the TextBox.
                context.IsReadOnly = false;
            }
        }

        #endregion Private Methods
    }
}
