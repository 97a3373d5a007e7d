/*
 * Bin chart antibody order choice: First is 0, Second is 1.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning
{
    public enum BinChartAntibodyOrderDal
    {
        First,
        Second
    }
}
