/*
 * Antibody order choice for the bin chart: First is 0, Second is 1.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Evaluation.EvaluationEntityVersions.Version17.EvalEntity.EpitopeBinning
{
    public enum BinChartAntibodyOrderDal
    {
        First,
        Second
    }
}
