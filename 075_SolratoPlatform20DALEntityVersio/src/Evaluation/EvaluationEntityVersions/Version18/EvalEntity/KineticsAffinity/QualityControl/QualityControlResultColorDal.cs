/*
 * Result colors numbered from 0; None is the default, then Green, Yellow, Red, Blue.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version18.EvalEntity.KineticsAffinity.QualityControl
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
