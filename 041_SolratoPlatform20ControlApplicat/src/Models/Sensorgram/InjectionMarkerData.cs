/*
 * Pairs chart markers with injection segments: markers are copied into a list on construction, and
 * CurveModel compares that list's count with its inject data, while segments are kept as the
 * sequence given.
 */
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram
{
    public class InjectionMarkerData
    {
        public IReadOnlyList<InjectionMarkerModel> Markers { get; }

        public IEnumerable<InjectSegmentModel> InjectSegments { get; }

        public InjectionMarkerData(IEnumerable<InjectionMarkerModel> injectionMarkers, IEnumerable<InjectSegmentModel> injectSegments)
        {
            Markers = injectionMarkers.ToList();
            InjectSegments = injectSegments;
        }
    }
}
