/*
 * Event data naming which ElementStyleType changed; the value is settable after construction.
 */
using System;

namespace Mimera.GALSATIX.Chart
{
    public class StyleChangedEventArgs : EventArgs
    {
        public StyleChangedEventArgs(ElementStyleType styleType)
        {
            StyleType = styleType;
        }
        public ElementStyleType StyleType { get; set; }
    }
}
