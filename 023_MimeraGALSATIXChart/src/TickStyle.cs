using System;
using System.Windows.Media;

namespace Mimera.GALSATIX.Chart
{
    /// <summary>
    /// This class holds the ticks, tick labels and grid style.
    /// </summary>
    public class TickStyle
    {
        /// <summary>
        /// This property sets and gets the the tick length in pixels.
        /// </summary>
        private double length;

        /// <summary>
        /// This property sets and gets the ticks pen.
        /// </summary>
        private Pen pen;

        /// <summary>
        /// This property sets and gets the tick label precision.
        /// </summary>
        private int precision;

        /// <summary>
        /// This property sets and gets the tick interval.
        /// </summary>
        private double tickInterval;

        /// <summary>
        /// This property sets and gets the tick placement
        /// </summary>
        private TickPlacementPosition tickPlacement;

        /// <summary>
        /// This property sets and gets the tickstyle's visibility parameter
        /// </summary>
        private bool visibility;

        /// <summary>
        /// This constructor creates the tick style object with default values.
        /// </summary>
        public TickStyle()
        {
            // A new tick style is visible, with a black 1-unit pen, a length of 4 and a precision
            // of 2. Interval stays 0 and placement keeps its enum default.
            this.visibility = true;

            this.pen = new Pen(Brushes.Black, 1);

            this.length = 4;

            this.precision = 2;
        }

        /// <summary>
        /// This constructor creates the tick style object.
        /// </summary>
        /// <param name="tickStyle">This object holds tick style property values.</param>
        public TickStyle(TickStyle tickStyle)
        {
            if (tickStyle != null)
            {
                this.visibility = tickStyle.Visibility;

                // The pen is shared, not copied, so changing the pen object affects both tick
                // styles.
                this.pen = tickStyle.Pen;

                this.length = tickStyle.Length;
                this.precision = tickStyle.TickLabelPrecision;
                this.tickInterval = tickStyle.Interval;
                // The field is read directly, which gives the same value as TickPlacement.
                this.tickPlacement = tickStyle.tickPlacement;
            }
        }

        /// <summary>
        /// This event is raised when tick style property changes.
        /// </summary>
        public event EventHandler<TickPropertyChangedEventArgs> PropertyChanged;

        /// <summary>
        /// This property holds that Tick Pen Style
        /// </summary>
        public Pen Pen
        {
            get
            {
                return this.pen;
            }
            set
            {
                // object.Equals compares the pens by reference, so a new pen with the same
                // settings still raises a change.
                if (object.Equals(value, this.pen))
                {
                    return;
                }

                this.pen = value;
                this.RaisePropertyChanged(PropertyType.Pen);
            }
        }

        /// <summary>
        /// This property defines the visibility property of the tick style.
        /// </summary>
        public bool Visibility
        {
            get
            {
                return this.visibility;
            }

            set
            {
                if (value == this.visibility)
                {
                    return;
                }

                this.visibility = value;
                // Visibility changes use a separate raiser, so hiding the ticks is still reported
                // even though other changes are muted while hidden.
                this.RaiseVisibilityChanged(PropertyType.Visibility);
            }
        }

        /// <summary>
        /// This property sets and gets the the tick length in pixels.
        /// </summary>
        public double Length
        {
            get
            {
                return this.length;
            }

            set
            {
                if (value == this.length)
                {
                    return;
                }

                this.length = value;
                this.RaisePropertyChanged(PropertyType.Length);
            }
        }

        /// <summary>
        /// This property sets and gets the tick interval.
        /// </summary>
        public double Interval
        {
            get
            {
                return this.tickInterval;
            }

            set
            {
                if (this.tickInterval == value)
                {
                    return;
                }
                this.tickInterval = value;
                this.RaisePropertyChanged(PropertyType.Interval);
            }
        }

        /// <summary>
        /// This property sets and gets the tick placement.
        /// </summary>
        public TickPlacementPosition TickPlacement
        {
            get
            {
                return this.tickPlacement;
            }

            set
            {
                if (this.tickPlacement == value)
                {
                    return;
                }
                this.tickPlacement = value;
                this.RaisePropertyChanged(PropertyType.TickPlacement);
            }
        }

        /// <summary>
        /// This property sets and gets the tick label precision.
        /// </summary>
        public int TickLabelPrecision
        {
            get
            {
                return this.precision;
            }

            set
            {
                if (this.precision == value)
                {
                    return;
                }
                this.precision = value;
                this.RaisePropertyChanged(PropertyType.Precision);
            }
        }

        /// <summary>
        /// This method notifies the property is changed.
        /// </summary>
        private void RaisePropertyChanged(PropertyType propertyType)
        {
            // While the style is invisible, changes to pen, length, interval, placement and
            // precision are stored but not reported. Listeners only learn of them at a later
            // event.
            if (this.PropertyChanged != null && this.visibility == true)
            {
                this.PropertyChanged(this, new TickPropertyChangedEventArgs(propertyType));
            }
        }

        /// <summary>
        /// This method notifies the property is invisible.
        /// </summary>
        private void RaiseVisibilityChanged(PropertyType propertyType)
        {
            // Raised whatever the visibility, so both hiding and showing the ticks are reported.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new TickPropertyChangedEventArgs(propertyType));
            }
        }
    }
}
