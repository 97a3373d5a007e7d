/*
 * Qualifiers for a concentration value, numbered 0 to 3; NotAvailable is 0, so it is the default.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.Concentration
{
    public enum ConcentrationValueTypeDal
    {
        NotAvailable,
        EqualTo,
        GreaterThan,
        LessThan
    }
}
