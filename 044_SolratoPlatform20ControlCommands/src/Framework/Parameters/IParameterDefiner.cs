namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    using Builders;
    using Platform20.Common.MethodBuilderModel.Models;

    /// <summary>
    /// Definition of parameters for command types.
    /// The purpose of IParameterDefiners is to define parameter requirements for commands with a simple API. The implementation of IParameterDefiners should typically be stateless, so the same implementation can be re-used for all command types with similar (but not identical) requirements.
    /// </summary>
    public interface IParameterDefiner
    {
        /// <summary>
        /// Instructs a command parameter builder to define the parameters for a specific command type. The definer should not retain any state from one call to the next.
        /// </summary>
        /// <param name="builder">Command parameter builder object.</param>
        /// <param name="commandType">Command type enumeration.</param>
        void DefineParameters(ICommandParameterBuilder builder, CommandType commandType);
    }
}
