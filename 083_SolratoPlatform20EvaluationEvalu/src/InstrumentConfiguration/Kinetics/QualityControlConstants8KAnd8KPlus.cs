/*
 * Fixed Ka and Kd limits that the provider shares between two instrument types; compared with the
 * 1K set, the Ka upper warning (3.16e6) and both Kd upper limits (0.79, 0.158) are lower.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.InstrumentConfiguration.Kinetics
{
    internal readonly struct QualityControlConstants8KAnd8KPlus : IQualityControlConstants
    {
        public double KaBoundUpper => 1e9;

        public double KaBoundLower => 3.16e2;

        public double KaWarningUpper => 3.16e6;

        public double KaWarningLower => 3.16e3;

        public double KdBoundUpper => 0.79;

        public double KdBoundLower => 1e-6;

        public double KdWarningUpper => 0.158;

        public double KdWarningLower => 3.16e-6;
    }
}
