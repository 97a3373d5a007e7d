/*
 * Quality control message codes numbered implicitly from 0 with None as the default; the Ka and Kd
 * codes come first, then Ri, then UValue, then two advice codes.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.QualityControl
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
        /// Ri codes start at 10, after the nine Ka and Kd codes at 1 to 9.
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
