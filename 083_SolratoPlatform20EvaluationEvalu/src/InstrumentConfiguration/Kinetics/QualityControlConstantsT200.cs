/*
 * Fixed Ka and Kd limits for one instrument type; the Ka values match the S200 set, while the Kd
 * upper bound (1.58) and upper warning (3.16e-1) are lower than S200's 9.48 and 1.90.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.InstrumentConfiguration.Kinetics
{
    internal readonly struct QualityControlConstantsT200 : IQualityControlConstants
    {
        public double KaBoundUpper => 1.58e8;

        public double KaBoundLower => 3.16e2;

        public double KaWarningUpper => 1.58e7;

        public double KaWarningLower => 3.16e3;

        public double KdBoundUpper => 1.58;

        public double KdBoundLower => 1e-5;

        public double KdWarningUpper => 3.16e-1;

        public double KdWarningLower => 3.16e-5;
    }
}
