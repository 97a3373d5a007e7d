/*
 * Result colors 0 to 4; None is 0, so the default value is None, not Green.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.KineticsAffinity.QualityControl
{
    public enum QualityControlResultColorDal
    {
        None,
        Green,
        Yellow,
        Red,
        Blue
    }
}
