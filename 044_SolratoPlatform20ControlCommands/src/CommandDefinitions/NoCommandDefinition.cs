/*
 * A command definition that registers no parameters, shared through Instance because the
 * constructor is private.
 */
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;

namespace Solrato.Platform20.Control.CommandsBusiness.CommandDefinitions
{
    public sealed class NoCommandDefinition : ICommandParameterDefiner
    {
        private NoCommandDefinition()
        {
        }

        public static NoCommandDefinition Instance { get; } = new NoCommandDefinition();

        /// <summary>
        /// Left empty on purpose, so the builder gets nothing.
        /// </summary>
        public void DefineParameters(ICommandParameterBuilder commandBuilder)
        {
        }
    }
}
