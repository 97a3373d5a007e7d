/*
 * Lists every quality control message, with None first as the default. The enum is not a flag set,
 * so each combined ka/kd state needs its own member. RI, U value and advice messages are separate
 * members too.
 */
namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.QualityControl.Models
{
    /// <summary>
    /// Contains all the possible messages for qualityControl.
    /// </summary>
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
        UValueFailed,
        UValueUnique,
        UValueDifficult,
        UValueOutside,
        UValueExtendDissociation,
        UValueImmobilizeLessLigand,
        UValueIncreaseAnalyteConcentration,
        CurvatureAdvice,
        ResidualsAdvice
    }
}
