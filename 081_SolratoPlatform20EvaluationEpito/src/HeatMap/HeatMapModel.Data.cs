using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.HeatMap
{
    /// <summary>
    /// Simple data holder for heat map cells.
    /// </summary>
    internal class SimpleHeatMapCellData : IHeatMapCellData
    {
        /// <summary>
        /// Values are stored as given; null is not rejected.
        /// </summary>
        public SimpleHeatMapCellData(AntibodyData first, AntibodyData second, Interaction interaction)
        {
            First = first;
            Second = second;
            Interaction = interaction;
        }

        /// <summary>
        /// The data for the first antibody.
        /// </summary>
        public AntibodyData First { get; }
        /// <summary>
        /// The data for the second antibody.
        /// </summary>
        public AntibodyData Second { get; }
        /// <summary>
        /// The information about the interaction.
        /// </summary>
        public Interaction Interaction { get; }
    }
}
