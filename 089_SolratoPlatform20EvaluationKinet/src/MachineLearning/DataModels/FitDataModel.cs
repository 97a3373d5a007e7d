/*
 * Immutable holder for an optional Rmax, Chi2 and KD from one fit; any of the three may be null.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels
{
    internal readonly struct FitDataModel
    {
        public double? Rmax { get; }

        public double? Chi2 { get; }

        public double? KD { get; }

        public FitDataModel(double? rmax, double? chi2, double? kd)
        {
            Rmax = rmax;
            Chi2 = chi2;
            KD = kd;
        }
    }
}
