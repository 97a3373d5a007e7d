using Solrato.Platform20.Common.JalviRo.Api;

namespace Solrato.Platform20.Evaluation.ReportToolBusiness.Models.Export.PresentationExport
{
    public class PointShapeResolver
	{
	    // ReSharper disable once UnusedMember.Local
	    private static ChartPointShape PointShape(bool excluded, bool accepted, bool showMarker, bool isControl, bool isAffinityPoint, bool isRightSidePoint)
	    {
	        if (excluded && showMarker)
	        {
	            return ChartPointShape.ExcludedMarker;
	        }

	        if (excluded)
	        {
	            return ChartPointShape.Excluded;
	        }

	        if (isAffinityPoint && showMarker)
	        {
	            return ChartPointShape.AffinityMarker;
	        }

	        if (isAffinityPoint)
	        {
	            return ChartPointShape.Affinity;
	        }

	        // Accepted ignores showMarker, isControl and isRightSidePoint.
	        if (accepted)
	        {
	            return ChartPointShape.Accepted;
	        }

	        if (isRightSidePoint && showMarker)
	        {
	            return isControl ? ChartPointShape.RightSideControlMarker : ChartPointShape.RightSideMarker;
	        }

	        if (showMarker)
	        {
	            return isControl ? ChartPointShape.ControlMarker : ChartPointShape.RunMarkers;
	        }

	        if (isRightSidePoint)
	        {
	            return isControl ? ChartPointShape.RightSideControl : ChartPointShape.RightSideRunMarkers;
	        }

	        return isControl ? ChartPointShape.Control : ChartPointShape.DefaultRun;
	    }
	}
}
