/*
 * Calibration response basis: Relative (0) or Slope (1).
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.Settings.Concentration
{
    public enum CalibrationResponseType
	{
		Relative,
		Slope,
	}
}
