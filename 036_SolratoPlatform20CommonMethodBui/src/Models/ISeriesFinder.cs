using Solrato.Platform20.Common.Positioning;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    /// <summary>
    /// A series finer is used in a macro command to find a series over its different child commands.
    /// </summary>
    public interface ISeriesFinder
    {
        /// <summary>
        /// Begins a new assaystep.
        /// </summary>
        /// <param name="usedChannels">Used channels</param>
        void BeginNewAssayStep(System.Collections.Generic.IEnumerable<bool> usedChannels);

        /// <summary>
        /// Add candidates to positioning row.
        /// </summary>
        /// <param name="command">Command of the position row.</param>
        /// <param name="positioningRow">Positioning row to search.</param>
        void AddCandidate(object command, PositioningRow positioningRow);

        /// <summary>
        /// Find series in an assay step.
        /// </summary>
        void FindSeriesInAssayStep();
    }
}
