/*
 * Code-behind for a zoom slider that exposes a double ZoomValue dependency property with a default
 * of 1.
 */
using System.Windows;
using System.Windows.Controls;

namespace Solrato.Platform20.Common.Resources.Components
{
#pragma warning disable CA1823   // Avoid unused private fields

    public partial class ZoomSlider
    {
        /// <summary>
        /// The property is registered under the name "ZoomValue", which is the name bindings must
        /// use, even though the field is called ValueProperty.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("ZoomValue", typeof(double), typeof(ZoomSlider), new PropertyMetadata(1d));

        public ZoomSlider()
        {
            this.InitializeComponent();
        }
        public double ZoomValue
        {
            get { return (double)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
    }
}
