namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using Platform20.Common.MethodBuilderModel.Models.Commands;
    using Platform20.Common.Validation;
    using JetBrains.Annotations;

    /// <summary>
    /// Read only parameter model
    /// </summary>
    [PublicAPI]
    public interface IParameterModel : IParameterRepository, IParameterDataContext
    {
        /// <summary>
        /// Invokes when parameter values change.
        /// </summary>
        // ReSharper disable once EventNeverSubscribedTo.Global
        [SuppressMessage("Microsoft.Design", "CA1009:DeclareEventHandlersCorrectly")]
        event ParametersChangeHandler ParametersChanged;

        /// <summary>
        /// Gets the collection of descriptors that identify the parameters available in an Assay Step
        /// </summary>
        /// <param name="assayStep">The assay step to collect parameter descriptors for</param>
        IEnumerable<ParameterDescriptor> GetParameterDescriptorsForStep(Guid assayStep);

        /// <summary>
        /// Validates the parameters against their validation rules and returns a list of errors in the parameters (if any).
        /// </summary>
        IEnumerable<ValidationError> GetValidationErrors(Func<ParameterKey, bool> filter);

        /// <summary>
        /// Validates the parameters against their validation rules and returns a list of errors in the parameters (if any).
        /// </summary>
        void RevalidateParameters(Func<ParameterKey, bool> filter);

        /// <summary>
        /// Gets the collection of parameter keys matching the filter.
        /// </summary>
        /// <param name="filter">Filter</param>
        /// <returns>Collection of <see cref="ParameterKey"/> matching the filter.</returns>
        IEnumerable<ParameterKey> GetParameterKeys(Func<ParameterKey, bool> filter);
    }
}
