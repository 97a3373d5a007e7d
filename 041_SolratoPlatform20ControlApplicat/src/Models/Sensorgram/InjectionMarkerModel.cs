/*
 * Places a labelled point on a curve at a given X, with Y interpolated from the curve's samples;
 * Create returns null when X lies outside the curve.
 */
using System.Windows;
using Solrato.Platform20.Common.CurveMath;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram
{
    public class InjectionMarkerModel
    {
        public string InjectionType { get; private set; }
        public string Description { get; private set; }
        public Point Location { get; private set; }

        public InjectionMarkerModel()
        {
        }

        public static InjectionMarkerModel Create(string injectionType, string descriptionSuffix, double atX, XyValues values)
        {
            // The bounds are inclusive, so a marker exactly at XStart or XEnd is kept.
            if (atX < values.XStart || atX > values.XEnd)
            {
                return null;
            }

            var description = injectionType;
            // X is narrowed to float only for the interpolation, and Location keeps the double
            // value.
            var y = values.CalculateInterpolatedY((float)atX);
            var location = new Point(atX, y);

            return new InjectionMarkerModel
            {
                InjectionType = description,
                Description = description + " " + descriptionSuffix,
                Location = location,
            };
        }
    }
}
