/*
 * Epitope binning table columns numbered implicitly 0 to 15 with PrimaryAntibody as the default;
 * the six molar ratio columns take 10 to 15, after SubtractedCurves at 9.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.EpitopeBinning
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
        MolarRatioAgVsAb1,
        MolarRatioAb1VsAg,
        MolarRatioAb2VsAg,
        MolarRatioAb2VsAb1,
        MolarRatioValenceAb1,
        MolarRatioValenceAg
    }
}
