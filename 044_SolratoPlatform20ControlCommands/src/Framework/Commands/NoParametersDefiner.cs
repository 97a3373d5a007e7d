using Solrato.Platform20.Common.MethodBuilderModel.Models;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Commands
{
    /// <summary>
    /// A <see cref="IParameterDefiner">definer</see> that defines no parameters.
    /// </summary>
    public sealed class NoParametersDefiner : IParameterDefiner
    {
        /// <summary>
        /// Builder and command type are ignored; used for command types that have no parameters.
        /// </summary>
        public void DefineParameters(ICommandParameterBuilder builder, CommandType commandType)
        {
            // None so nothing.
        }
    }
}
