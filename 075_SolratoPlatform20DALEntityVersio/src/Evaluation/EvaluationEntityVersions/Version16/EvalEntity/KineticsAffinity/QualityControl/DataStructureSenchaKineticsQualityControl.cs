
/*
 * Holds kinetics quality control results: message kinds on ka and kd ranges, Ri, U value and
 * advice, plus a result color from None to Blue.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version16.EvalEntity.KineticsAffinity.QualityControl
{
    /// <summary>
    /// Numbers follow declaration order, so KaAndKdOkay is 1 and ResidualsAdvice is 21.
    /// </summary>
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

    public enum QualityControlResultColorDal
    {
        None,
        Green,
        Yellow,
        Red,
        Blue
    }
}
