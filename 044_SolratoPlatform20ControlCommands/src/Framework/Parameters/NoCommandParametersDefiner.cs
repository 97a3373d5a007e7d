using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <summary>
    /// A class that is a no op for parameter definition.
    /// </summary>
    public sealed class NoCommandParametersDefiner : ICommandParameterDefiner
    {
        /// <summary>
        /// Returns the single instance.
        /// </summary>
        public static NoCommandParametersDefiner Instance { get; } = new();

        /// <summary>
        /// Private constructor; the no-op definer is shared through Instance.
        /// </summary>
        NoCommandParametersDefiner()
        {
        }

        /// <inheritdoc/>
        public void DefineParameters(ICommandParameterBuilder commandBuilder)
        {
        }
    }
}
