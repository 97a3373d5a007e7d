/*
 * Carries one auto-scale result: the range shown now, the fully zoomed-out range, and whether
 * either axis changed.
 */
using Solrato.Platform20.Common.JalviRo.Api;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Sensorgram
{
    public class ScaleUpdate
    {
        public CurveDataBounds CurrentScale { get; set; }

        public CurveDataBounds FullZoomedOutScale { get; set; }

        public bool IsUpdated { get; set; }
    }
}
