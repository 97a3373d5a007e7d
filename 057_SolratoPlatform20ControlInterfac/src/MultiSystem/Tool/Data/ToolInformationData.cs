using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Control.Interfaces.MultiSystem.Tool.Data
{
    /// <summary>
    /// Contains generic information for a tool (description text lines,
    /// name and id)
    /// </summary>
    public sealed class ToolInformationData
    {
        /// <summary>
        /// Constructor for the tool information data.
        /// </summary>
        /// <param name="id">Tool identifier.</param>
        /// <param name="name">Tool name.</param>
        /// <param name="descriptionLines">All description lines.</param>
        public ToolInformationData(string id, string name, IEnumerable<string> descriptionLines)
        {
            Id = id;
            Name = name;
            // The lines are stored without copying. Description joins them with no separator each
            // time it is read, so "a" and "b" give "ab".
            DescriptionLines = descriptionLines;
        }

        /// <summary>
        /// Tool identifier.
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// All description lines.
        /// </summary>
        public IEnumerable<string> DescriptionLines { get; }

        /// <summary>
        /// Generates the full description text.
        /// </summary>
        public string Description => DescriptionLines.Aggregate(string.Empty, (current, descriptionLine) => $"{current}{descriptionLine}");

        /// <summary>
        /// Tool name.
        /// </summary>
        public string Name { get; }
    }
}
