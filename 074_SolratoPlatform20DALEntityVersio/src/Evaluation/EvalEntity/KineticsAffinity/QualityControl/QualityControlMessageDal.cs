/*
 * Quality control messages, from None 0 through ResidualsAdvice 21, grouped as ka and kd, Ri,
 * U-value and advice messages.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.QualityControl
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
        /// The Ri messages take values 10 to 12 and the U-value messages 13 to 19.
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
}
