/*
 * Supplies eight read-only doubles: upper and lower bounds and upper and lower warning limits, for
 * both ka and kd. Nothing here enforces any ordering between them.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Interfaces
{
    /// <summary>
    /// Contains the constant values needed for qc.
    /// </summary>
    internal interface IQualityControlConstants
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
