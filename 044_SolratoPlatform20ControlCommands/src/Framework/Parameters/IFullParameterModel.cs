namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <summary>
    /// Parameter model with functionality needed to edit chain.
    /// </summary>
    public interface IFullParameterModel : IParameterModel, IParameterRepository, IParameterDataContext, IParameterModelUpdater
    {
        /// <summary>
        /// Gets an identifier of this specific parameter model instance.
        /// </summary>
        string ModelIdentifier { get; }
    }
}
