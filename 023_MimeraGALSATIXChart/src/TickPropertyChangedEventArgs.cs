/*
 * Event data carrying the PropertyType of a changed tick property; handlers may reassign it.
 */
using System;

namespace Mimera.GALSATIX.Chart
{
    public class TickPropertyChangedEventArgs : EventArgs
    {
        public PropertyType PropertyType { get; set; }

        public TickPropertyChangedEventArgs(PropertyType propertyType)
        {
            this.PropertyType = propertyType;
        }
    }
}
