namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    using System;
    using Platform20.Common.Validation;

    /// <summary>
    /// Revalidation path between the parameter model and parameter input controls, as well as other UI widgets
    /// </summary>
    public interface IParametersValidationRouter : IRevalidator, IDisposable
    {
        /// <summary>
        /// Registers a revalidation receiver for a specific parameter.
        /// </summary>
        /// <param name="key">The parameter identity</param>
        /// <param name="validatable">A revalidation receiver for a parameter</param>
        void Register(ParameterKey key, IRevalidator validatable);

        /// <summary>
        /// Registers a revalidation receiver for specific parameters.
        /// </summary>
        /// <param name="keyFilter">Filter that specifies which parameters to listen to</param>
        /// <param name="revalidator">A revalidation receiver for a parameter</param>
        void Register(Func<ParameterKey, bool> keyFilter, IRevalidator revalidator);

        /// <summary>
        /// Registers a number of revalidation recievers to the same parameter.
        /// </summary>
        /// <param name="key">The parameter identity</param>
        /// <param name="validatables">The revalidation receivers for a parameter</param>
        void Register(ParameterKey key, params IRevalidator[] validatables);

        /// <summary>
        /// Creates a dedicated router for local parameters. Revalidation notifications are sent in-order along the chain of routers, so if a parameter needs revalidation across contexts, the standalone router can be created for local parameters.
        /// </summary>
        IParametersValidationRouter CreateStandaloneRouter();
    }
}
