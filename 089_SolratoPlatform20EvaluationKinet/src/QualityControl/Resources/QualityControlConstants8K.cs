/*
 * Fixed ka and kd limits for the 8K instrument; each warning range sits inside its bound range, so
 * ka warns from 3160 to 3.16e+6 within bounds of 316 to 1.0e+9.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Resources
{
    internal class QualityControlConstants8K : IQualityControlConstants
    {
        public double KaBoundUpper => 1.0e+9;
        public double KaBoundLower => 316;
        public double KaWarningUpper => 3.16e+6;
        public double KaWarningLower => 3160;
        public double KdBoundUpper => 0.79;
        public double KdBoundLower => 1.0e-6;
        public double KdWarningUpper => 0.158;
        public double KdWarningLower => 3.16e-6;
    }
}
