/*
 * Declares the U-value directions, single parameters first and then pairs up to kdRmax at 5,
 * together with the U-value calculation status.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.FitModels
{
    public enum UValueDirectionDal
    {
        ka,
        kd,
        Rmax,
        kakd,
        kaRmax,
        kdRmax
    }

    public enum UValueStatusDal
    {
        NotCalculated,
        CalculationFailed,
        CalculationSuccessful
    }
}
