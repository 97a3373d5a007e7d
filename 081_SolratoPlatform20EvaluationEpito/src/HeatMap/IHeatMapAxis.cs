using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap
{
    /// <summary>
    /// The antibodies along one side of the heat map, in display order.
    /// </summary>
    public interface IHeatMapAxis
    {
        int AntibodyCount { get; }
        AntibodyIdentifier GetAntibody(int i);
    }
}
