/*
 * A Behavior attached to a ChartArea that keeps its layers in step with a bound IChartAxis. When
 * Axis is replaced, it moves the PropertyChanged subscription from the old axis to the new one and
 * refreshes the layers. Each later property change on the axis triggers the same refresh, sent to
 * the behavior's Dispatcher through DispatcherHelper.
 */
namespace Solrato.Platform20.Common.JalviRo.Component.SubViews
{
    using System.ComponentModel;
    using System.Windows;
    using Microsoft.Xaml.Behaviors;
    using Solrato.Platform20.Common.JalviRo.Api;
    using Helpers;

    public class AxisConnector : Behavior<ChartArea>
    {
        public static readonly DependencyProperty AxisProperty = DependencyProperty.Register("Axis",
            typeof (IChartAxis), typeof (AxisConnector), new PropertyMetadata(null, OnAxisChanged));

        public IChartAxis Axis
        {
            get { return (IChartAxis) GetValue(AxisProperty); }
            set { SetValue(AxisProperty, value); }
        }

        private static void OnAxisChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var oldValue = e.OldValue as IChartAxis;
            var me = (AxisConnector) d;
            // Unsubscribing stops the old axis from calling back into this behavior and from
            // keeping it reachable through its event.
            if (oldValue != null)
            {
                oldValue.PropertyChanged -= me.OnAxisPropertyChanged;
            }

            var newValue = e.NewValue as IChartAxis;
            if (newValue != null)
            {
                newValue.PropertyChanged += me.OnAxisPropertyChanged;
            }

            // AssociatedObject is null until the behavior is attached, and the refresh is skipped
            // then.
            me?.AssociatedObject?.UpdateLayersAfterAxisChange();
        }

        private void OnAxisPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            DispatcherHelper.InvokeInDispatcherThread(Dispatcher, () => { AssociatedObject?.UpdateLayersAfterAxisChange(); });
        }
    }
}
