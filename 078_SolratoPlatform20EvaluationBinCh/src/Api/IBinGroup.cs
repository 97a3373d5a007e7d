using System.Collections.Generic;

namespace Solrato.Platform20.Evaluation.BinChart.Api
{
    /// <summary>
    /// Represents one group (e.g. fork or division) with distinct sector arrangement. Each arrangement has a
    /// tag displayed as background of the particular sector. Tags appear in circular arrangement in the figure
    /// </summary>
    public interface IBinGroup
    {
        /// <summary>
        /// Different sector arrangements, one per each group, e.g. fork or division
        /// </summary>
        IReadOnlyCollection<IBinSector> Sectors { get; }

        /// <summary>
        /// Represents textual identification of the group in the figure
        /// </summary>
        string Text { get; }

        /// <summary>
        /// Identification of every group
        /// </summary>
        int Id { get; }
    }
}
