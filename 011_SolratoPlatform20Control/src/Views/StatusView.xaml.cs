/*
 * Status panel control with a ZoomValue dependency property. The property defaults to 1.0 and
 * lives in the WPF property system, so bindings and styles can set it.
 */
using System.Windows;
using System.Windows.Controls;

namespace Solrato.Platform20.Control.Views
{
    public partial class StatusView : UserControl
    {
        public static readonly DependencyProperty ZoomValueProperty = DependencyProperty.Register("ZoomValue", typeof(double), typeof(StatusView), new PropertyMetadata(1.0));

        public StatusView()
        {
            InitializeComponent();
        }

        public double ZoomValue
        {
            get { return (double)GetValue(ZoomValueProperty); }
            set { SetValue(ZoomValueProperty, value); }
        }
    }
}
