/*
 * Lists epitope binning table column kinds, numbered 0 for PrimaryAntibody through 15 for
 * MolarRatioValenceAg.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning
{
    public enum EpitopeBinningColumnTypeDal
    {
        PrimaryAntibody,
        SecondaryAntibody,
        PrimaryAntibodyNumber,
        SecondaryAntibodyNumber,
        Antigen,
        ResponseSelectedAntibody,
        BlockingClass,
        BinNumberPrimaryAntibody,
        BinNumberSecondaryAntibody,
        SubtractedCurves,
        /// <summary>
        /// The six molar ratio columns take values 10 through 15, directly after SubtractedCurves
        /// at 9.
        /// </summary>
        MolarRatioAgVsAb1,
        MolarRatioAb1VsAg,
        MolarRatioAb2VsAg,
        MolarRatioAb2VsAb1,
        MolarRatioValenceAb1,
        MolarRatioValenceAg
    }
}
