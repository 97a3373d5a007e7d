/*
 * Contract for a curve whose Y values come from CalculateYValues for given X values. It also
 * exposes styling, visibility, whether it takes part in autoscaling, and its CurveDataBounds.
 */
using System.Windows.Media;

namespace Solrato.Platform20.Common.JalviRo.Api
{
    public interface ICalculatedCurve : System.ComponentModel.INotifyPropertyChanged
    	{
	        Brush Color { get; }
	        string Tooltip { get; }
	        bool Visible { get; }
	        bool AffectsAutoScale { get; }
	        ChartCurveShape Shape { get; }
	        CurveDataBounds CurveDataBounds { get; }

	        double[] CalculateYValues(double[] xValues);
	    }
    

}
