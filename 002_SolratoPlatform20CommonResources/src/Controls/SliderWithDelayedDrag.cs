/*
 * A slider that exposes a DelayedValue, which follows Value except during a thumb drag and is
 * updated only once the drag ends. Setting DelayedValue, including through its default two-way
 * binding, writes back into Value via the change callback.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
namespace Solrato.Platform20.Common.Resources.Controls {
    public class SliderWithDelayedDrag : Slider {
        public static readonly DependencyProperty DelayedValueProperty = DependencyProperty.Register("DelayedValue", typeof(double), typeof(SliderWithDelayedDrag),
                                                                   new FrameworkPropertyMetadata(0.0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, ValueChangedCallback));

        public bool IsDragging { get; protected set; }
        public double DelayedValue {
            get {
                return (double)GetValue(DelayedValueProperty);
            }
            set {
                SetValue(DelayedValueProperty, value);
            }
        }
        protected override void OnThumbDragCompleted(DragCompletedEventArgs e) {
            // The flag is cleared first, so any value change during the base handling already
            // reaches DelayedValue; the explicit copy below covers a drag that ended with no
            // further change.
            IsDragging = false;
            base.OnThumbDragCompleted(e);
            DelayedValue = Value;
        }
        protected override void OnThumbDragStarted(DragStartedEventArgs e) {
            IsDragging = true;
            base.OnThumbDragStarted(e);
        }
        protected override void OnValueChanged(double oldValue, double newValue) {
            if (!IsDragging) {
                DelayedValue = Value;
            }
            base.OnValueChanged(oldValue, newValue);
        }

        private static void ValueChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e) {
            var sliderWithDelayedDrag = d as Slider;
            if (sliderWithDelayedDrag != null) {
                // The resulting Value change re-enters OnValueChanged, which copies Value back.
                // With Maximum 10, Value 5 and DelayedValue set to 15, Value is coerced to 10 and
                // DelayedValue becomes 10.
                sliderWithDelayedDrag.Value = (double)sliderWithDelayedDrag.GetValue(DelayedValueProperty);
            }
        }
    }


}
