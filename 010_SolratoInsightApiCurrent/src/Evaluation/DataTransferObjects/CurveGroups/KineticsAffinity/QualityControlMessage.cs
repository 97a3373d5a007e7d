/*
 * Quality-control message codes for kinetics and affinity fits, grouped into Ka/Kd, Ri, UValue and
 * advice codes, with None as 0.
 */
namespace Solrato.Insight.Api.Current.Evaluation.DataTransferObjects.CurveGroups.KineticsAffinity
{
    public enum QualityControlMessage
    {
        None,
        KaAndKdOkay,
        KaApproaching,
        KdApproaching,
        KaAndKdApproaching,
        KaOutside,
        KdOutside,
        KaAndKdOutside,
        KaApproachingKdOutside,
        KaOutsideKdApproaching,
        RiOkay,
        RiTooLarge,
        RiConstant,
        /// <summary>
        /// The UValue codes take values 13 through 19, and inserting a member above them shifts
        /// every later number.
        /// </summary>
        UValueFailed,
        UValueUnique,
        UValueDifficult,
        UValueOutside,
        UValueExtendDissociation,
        UValueImmobilizeLessLigand,
        UValueIncreaseAnalyteConcentration,
        CurvatureAdvice,
        ResidualsAdvice,
    }
}
