/*
 * Sixteen epitope binning table column kinds, numbered 0 to 15 in declaration order, with
 * PrimaryAntibody as 0.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning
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
        /// The six molar ratio columns take values 10 to 15; keep this order wherever values are
        /// stored as numbers.
        /// </summary>
        MolarRatioAgVsAb1,
        MolarRatioAb1VsAg,
        MolarRatioAb2VsAg,
        MolarRatioAb2VsAb1,
        MolarRatioValenceAb1,
        MolarRatioValenceAg
    }
}
