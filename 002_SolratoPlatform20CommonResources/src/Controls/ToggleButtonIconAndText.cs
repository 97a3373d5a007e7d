/*
 * WPF toggle button that carries a geometry icon, a text and several flags as dependency
 * properties, for its theme style to use. It adds no behavior beyond storing these values. The
 * static constructor registers every property and overrides the default style key so a style keyed
 * on this type is applied.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Solrato.Platform20.Common.Resources.Controls
{
    public class ToggleButtonIconAndText : ToggleButton
    {
        /// <summary>
        /// Registered under the name "Icon", matching the Icon CLR property rather than this
        /// field's name, so XAML and bindings use "Icon".
        /// </summary>
        public static readonly DependencyProperty SourceProperty;
        public static readonly DependencyProperty TextProperty;
        public static readonly DependencyProperty OnlyIconProperty;
        public static readonly DependencyProperty IconSizeProperty;
        public static readonly DependencyProperty IsPrimaryButtonProperty;
        public static readonly DependencyProperty IsNavigationButtonProperty;

        [SuppressMessage("Microsoft.Performance", "CA1810:InitializeReferenceTypeStaticFieldsInline")]
        static ToggleButtonIconAndText()
        {
            SourceProperty = DependencyProperty.Register("Icon", typeof(Geometry), typeof(ToggleButtonIconAndText));
            TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(ToggleButtonIconAndText));
            // Defaults: OnlyIcon, IsPrimaryButton and IsNavigationButton are false, and IconSize
            // is 16.
            OnlyIconProperty = DependencyProperty.Register("OnlyIcon", typeof(bool), typeof(ToggleButtonIconAndText), new UIPropertyMetadata(false));
            IconSizeProperty = DependencyProperty.Register("IconSize", typeof(int), typeof(ToggleButtonIconAndText), new UIPropertyMetadata(16));
            IsPrimaryButtonProperty = DependencyProperty.Register("IsPrimaryButton", typeof(bool), typeof(ToggleButtonIconAndText), new UIPropertyMetadata(false));
            IsNavigationButtonProperty = DependencyProperty.Register("IsNavigationButton", typeof(bool), typeof(ToggleButtonIconAndText), new UIPropertyMetadata(false));

            DefaultStyleKeyProperty.OverrideMetadata(typeof(ToggleButtonIconAndText), new FrameworkPropertyMetadata(typeof(ToggleButtonIconAndText)));
        }

        public Geometry Icon
        {
            // The as cast returns null when the value is unset or not a Geometry, instead of
            // throwing.
            get { return this.GetValue(SourceProperty) as Geometry; }
            set { this.SetValue(SourceProperty, value); }
        }

        public string Text
        {
            get { return this.GetValue(TextProperty) as string; }
            set { this.SetValue(TextProperty, value); }
        }

        public bool OnlyIcon
        {
            get { return (bool)this.GetValue(OnlyIconProperty); }
            set { this.SetValue(OnlyIconProperty, value); }
        }

        public int IconSize
        {
            // Direct cast, so the stored value must be an int.
            get { return (int)this.GetValue(IconSizeProperty); }
            set { this.SetValue(IconSizeProperty, value); }
        }

        public bool IsPrimaryButton
        {
            get { return (bool)this.GetValue(IsPrimaryButtonProperty); }
            set { this.SetValue(IsPrimaryButtonProperty, value); }
        }

        public bool IsNavigationButton
        {
            get { return (bool)this.GetValue(IsNavigationButtonProperty); }
            set { this.SetValue(IsNavigationButtonProperty, value); }
        }
    }
}
