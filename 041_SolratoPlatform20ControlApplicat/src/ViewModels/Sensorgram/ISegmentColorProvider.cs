/*
 * Contract that returns a WPF Brush for one inject segment of a curve, with a sequence of inject
 * segments also passed in.
 */
using Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram;
using System.Collections.Generic;
using System.Windows.Media;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels.Sensorgram
{
    public interface ISegmentColorProvider
    {
        Brush GetSegmentColor(CurveModel curve, InjectSegmentModel segment, IEnumerable<InjectSegmentModel> injectionsInjectSegments);
    }
}
