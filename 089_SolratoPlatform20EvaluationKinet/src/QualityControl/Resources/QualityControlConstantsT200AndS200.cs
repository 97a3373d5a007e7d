/*
 * Fixed ka and kd limits shared by T200 and S200; their ka warning upper (1.58e+7) and kd bound
 * upper (1.58) exceed both the 8K and the T100 values.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Resources
{
    internal class QualityControlConstantsT200AndS200 : IQualityControlConstants
    {
        public double KaBoundUpper => 1.58e+8;
        public double KaBoundLower => 316;
        public double KaWarningUpper => 1.58e+7;
        public double KaWarningLower => 3160;
        public double KdBoundUpper => 1.58;
        public double KdBoundLower => 1.0e-5;
        public double KdWarningUpper => 0.316;
        public double KdWarningLower => 3.16e-5;
    }
}
