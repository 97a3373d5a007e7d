/*
 * Fixed ka and kd limits for the T100 instrument; compared with the 8K set, the ka upper bound is
 * lower at 3.16e+7 and the kd bound range is narrower.
 */
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Interfaces;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Resources
{
    internal class QualityControlConstantsT100 : IQualityControlConstants
    {
        public double KaBoundUpper => 3.16e+7;
        public double KaBoundLower => 316;
        public double KaWarningUpper => 3.16e+6;
        public double KaWarningLower => 3160;
        public double KdBoundUpper => 0.5;
        public double KdBoundLower => 1.0e-5;
        public double KdWarningUpper => 0.158;
        public double KdWarningLower => 0.0001;
    }
}
