/*
 * Fixed Ka and Kd limits that the provider shares between two instrument types; each warning range
 * lies inside its bound range, e.g. Ka warnings 3.16e3–1.58e7 within bounds 3.16e2–1e9.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.InstrumentConfiguration.Kinetics
{
    internal readonly struct QualityControlConstants1KAnd1KPlus : IQualityControlConstants
    {
        public double KaBoundUpper => 1e9;

        public double KaBoundLower => 3.16e2;

        public double KaWarningUpper => 1.58e7;

        public double KaWarningLower => 3.16e3;

        public double KdBoundUpper => 1.58;

        public double KdBoundLower => 1e-6;

        public double KdWarningUpper => 3.16e-1;

        public double KdWarningLower => 3.16e-6;
    }
}
