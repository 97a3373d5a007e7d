/*
 * Maps a MarkerStyle to a new MarkerGeometry subclass, so callers can draw any marker shape
 * through the shared abstract overloads without knowing the concrete class. Each call builds a
 * fresh instance; nothing is cached.
 */
namespace Mimera.GALSATIX.Chart
{
    internal static class MarkerGeometryCreator
    {
        public static MarkerGeometry GetMarkerGeometryInstance(MarkerStyle style)
        {
            MarkerGeometry marker = null;

            switch (style)
            {
                case MarkerStyle.Circle:
                    marker = new CircleMarker();
                    break;

                case MarkerStyle.Cross:
                    marker = new CrossMarker();
                    break;

                case MarkerStyle.Star:
                    marker = new StarMarker();
                    break;

                case MarkerStyle.Rectangle:
                    marker = new RectangleMarker();
                    break;

                case MarkerStyle.TriangleDown:
                    marker = new TriangleDownMarker();
                    break;

                case MarkerStyle.TriangleUP:
                    marker = new TriangleUPMarker();
                    break;

                case MarkerStyle.None:
                    marker = new NoneMarker();
                    break;
            }

            // A style with no matching case below leaves marker null, and that null is returned to
            // the caller.
            return marker;
        }
    }
}
