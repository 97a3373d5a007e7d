/*
 * Twenty-two quality control messages numbered 0 to 21 with None as 0, in blocks: Ka and Kd
 * messages 1 to 9, Ri messages 10 to 12, UValue messages 13 to 19, then two advice messages at 20
 * and 21.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.QualityControl
{
    public enum QualityControlMessageDal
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
