using System;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;

namespace Solrato.Platform20.Control.Immobilization.Models
{
    /// <summary>
    /// The parameters' provider for immobilization module.
    /// </summary>
    public interface IImmobilizationParameterProvider
    {
        /// <summary>
        /// Creates the command parameter facade.
        /// </summary>
        /// <param name="assayStepTransientUniqueId">The assay step transient unique id.</param>
        /// <param name="commandUniqueId">The command unique id.</param>
        /// <returns>The command parameter context.</returns>
        IParameterContext CreateCommandParameterFacade(Guid assayStepTransientUniqueId, Guid commandUniqueId);

        /// <summary>
        /// Adds the command parameters.
        /// </summary>
        /// <param name="assayStep">The assay step transient unique id.</param>
        /// <param name="command">The command unique id.</param>
        void AddCommand(Guid assayStep, Guid command);

        /// <summary>
        /// Removes the command parameters.
        /// </summary>
        /// <param name="assayStep">The assay step transient unique id.</param>
        /// <param name="command">The command unique id.</param>
        void RemoveCommand(Guid assayStep, Guid command);

        /// <summary>
        /// Creates the validation router.
        /// </summary>
        /// <returns>The parameters' validation router.</returns>
        IParametersValidationRouter CreateValidationRouter();
    }
}
