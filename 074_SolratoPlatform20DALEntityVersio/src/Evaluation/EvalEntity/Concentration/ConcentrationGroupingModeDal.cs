/*
 * Declares two enums: serial or parallel grouping, and a value qualifier that runs from
 * NotAvailable to LessThan.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.Concentration
{
    public enum ConcentrationGroupingModeDal
    {
        Serial,
        Parallel
    }

    public enum ConcentrationValueTypeDal
    {
        NotAvailable,
        EqualTo,
        GreaterThan,
        LessThan
    }
}
