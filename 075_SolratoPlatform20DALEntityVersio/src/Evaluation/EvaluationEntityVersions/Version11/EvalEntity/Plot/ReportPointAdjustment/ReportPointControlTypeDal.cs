/*
 * Names a report point's control role; None is 5, so the zero value of an unset field is Sample.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version11.EvalEntity.Plot.ReportPointAdjustment
{
    public enum ReportPointControlTypeDal
    {
        Sample = 0,
        PositiveControl = 1,
        NegativeControl = 2,
        Blank = 3,
        Conc0 = 4,
        None = 5
    }
}
