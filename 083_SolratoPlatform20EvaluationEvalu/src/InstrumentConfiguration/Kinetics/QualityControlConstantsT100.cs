/*
 * Fixed Ka and Kd limits for one instrument type, with the narrowest Ka bound range of the set
 * (3.16e2–3.16e7); each warning limit lies inside its matching bound, e.g. Kd warnings
 * 1e-4–1.58e-1 within 1e-5–5.0e-1.
 */
namespace Solrato.Platform20.Evaluation.EvaluationManagement.InstrumentConfiguration.Kinetics
{
    internal readonly struct QualityControlConstantsT100 : IQualityControlConstants
    {
        public double KaBoundUpper => 3.16e7;

        public double KaBoundLower => 3.16e2;

        public double KaWarningUpper => 3.16e6;

        public double KaWarningLower => 3.16e3;

        public double KdBoundUpper => 5.0e-1;

        public double KdBoundLower => 1e-5;

        public double KdWarningUpper => 1.58e-1;

        public double KdWarningLower => 1e-4;
    }
}
