/*
 * Which calibration to use: preceding, average, or calibration trends.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Concentration
{
    public enum CalibrationCurve
	{
		Preceding,
		Average,
		CalibrationTrends,
	}
}
