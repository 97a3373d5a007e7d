/*
 * Upper and lower hard bounds and warning limits for the kinetic rate constants ka and kd, used in
 * quality control.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.InstrumentConfiguration.Kinetics
{
    public interface IQualityControlConstants
	{
		double KaBoundUpper { get; }
		double KaBoundLower { get; }
		double KaWarningUpper { get; }
		double KaWarningLower { get; }
		double KdBoundUpper { get; }
		double KdBoundLower { get; }
		double KdWarningUpper { get; }
		double KdWarningLower { get; }
	}
}
