using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap
{
    /// <summary>
    /// The data shown in one heat map cell.
    /// </summary>
    public interface IHeatMapCellData
    {
        AntibodyData First { get; }
        AntibodyData Second { get; }
        Interaction Interaction { get; }
    }
}
