/*
 * Two quality control enums, one for message codes and one for a result color, each numbered from
 * None at 0, which is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version19.EvalEntity.KineticsAffinity.QualityControl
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
        /// <summary>
        /// The ka and kd messages take 1 to 9 and the Ri block takes 10 to 12. The U-value messages
        /// follow at 13 to 19, and the advice codes close the list at 20 and 21.
        /// </summary>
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

    public enum QualityControlResultColorDal
    {
        None,
        Green,
        Yellow,
        Red,
        Blue
    }
}
