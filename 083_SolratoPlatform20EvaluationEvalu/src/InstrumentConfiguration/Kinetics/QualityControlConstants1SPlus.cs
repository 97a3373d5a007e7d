/*
 * Fixed Ka and Kd limits that the provider returns for one instrument type; they equal the 1K set
 * except for the higher Kd upper bound (9.48) and Kd upper warning (1.9).
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.InstrumentConfiguration.Kinetics
{
    internal readonly struct QualityControlConstants1SPlus : IQualityControlConstants
    {
        public double KaBoundUpper => 1e9;

        public double KaBoundLower => 3.16e2;

        public double KaWarningUpper => 1.58e7;

        public double KaWarningLower => 3.16e3;

        public double KdBoundUpper => 9.48;

        public double KdBoundLower => 1e-6;

        public double KdWarningUpper => 1.9;

        public double KdWarningLower => 3.16e-6;
    }
}
