/*
 * Lists the column kinds available in epitope binning table templates, covering antibodies,
 * antigen, responses, bins and molar ratios.
 */
namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Template
{
    public enum EpitopeBinningColumnTemplateType
    {
        /// <summary>
        /// Values are implicit and start at 0 here, so inserting or reordering members shifts the
        /// integer of every later member.
        /// </summary>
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
        MolarRatioValenceAg,
    }
}
