using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Common.MethodBuilderModel.Models.Immobilization;

namespace Solrato.Platform20.Control.Immobilization.Models
{
    /// <summary>
    /// The interface for immobilization model.
    /// </summary>
    public interface IImmobilizationAssayStepModel
    {
        /// <summary>
        /// Adds a command.
        /// </summary>
        /// <param name="type">A type.</param>
        /// <returns>Unique Id of the added command.</returns>
        Guid AddCommand(CommandType type);

        /// <summary>
        /// Removes a command.
        /// </summary>
        /// <param name="commandId">Id of the command to be removed.</param>
        void RemoveCommand(Guid commandId);

        /// <summary>
        /// Copies a command.
        /// </summary>
        /// <param name="commandId">Id of the command to be copied.</param>
        /// <returns>Unique Id of the copied command.</returns>
        Guid CopyCommand(Guid commandId);

        /// <summary>
        /// Resets the cycle back to a new assay step.
        /// </summary>
        void ResetStep();

        /// <summary>
        /// Sets the activate step type.
        /// </summary>
        void SetActiveStepType(ImmobilizationStepType type);

        /// <summary>
        /// Gets the commands of the immobilization in execution order.
        /// </summary>
        IEnumerable<BaseImmobilizationCommand> CommandsInOrder { get; }
    }
}
