using System.Collections.Generic;

namespace Solrato.Platform20.Common.MethodBuilderModel.Models.ExternalDataImport
{
    /// <summary>
    /// External data import assay step.
    /// </summary>
    public interface IImportAssayStep
    {
        /// <summary>
        /// Gets the name of the assay step.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        string Name { get; }

        /// <summary>
        /// Gets the type of the recurrence.
        /// </summary>
        /// <value>
        /// The type of the recurrence.
        /// </value>
        RecurrenceType RecurrenceType { get; }

        /// <summary>
        /// Gets the number of cycles.
        /// </summary>
        /// <value>
        /// The number of cycles.
        /// </value>
        int NumberOfCycles { get; }

        /// <summary>
        /// Gets a collection of channels that are active.
        /// </summary>
        /// <value>
        /// The channel selections.
        /// </value>
        IReadOnlyCollection<ChannelSelection> ChannelSelections { get; }

        /// <summary>
        /// Gets the template command list.
        /// </summary>
        /// <value>
        /// The template command list.
        /// </value>
        IEnumerable<BaseCommand> TemplateCommandList { get; }

        /// <summary>
        /// Adds the cycle.
        /// </summary>
        /// <returns>The cycle that has been created.</returns>
        CycleInstance AddCycle();

        /// <summary>
        /// Removes a cycle.
        /// </summary>
        /// <param name="cycle">The cycle to remove.</param>
        void RemoveCycle(CycleInstance cycle);
    }
}
