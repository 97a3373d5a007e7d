namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    using Builders;

    /// <summary>
    /// Definition of parameters for 1 command type.
    /// The purpose of IParameterDefiners is to define parameter requirements for specific command types with a simple API.
    /// The implementation of IParameterDefiners should typically be stateless, so the same implementation can be re-used for all command types with similar (but not identical) requirements.
    /// </summary>
    public interface ICommandParameterDefiner
    {
        /// <summary>
        /// Instructs a command parameter builder to define the parameters for a specific command type. The definer should not retain any state from one call to the next.
        /// </summary>
        /// <param name="commandBuilder">The command type is available from this parameter.</param>
        void DefineParameters(ICommandParameterBuilder commandBuilder);
    }
}
