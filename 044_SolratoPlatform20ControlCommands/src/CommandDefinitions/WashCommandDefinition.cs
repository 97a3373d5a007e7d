/*
 * Declares the wash command's parameters on the injector's inject row. The position is conditional
 * on the command not using the running buffer, the solution is taken per channel and validated,
 * and five further values are taken once per cycle. Only the position and solution tokens are kept
 * and passed to SetOrder.
 */
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;
using VariableSources = Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources.VariableSources;

namespace Solrato.Platform20.Control.CommandsBusiness.CommandDefinitions
{
    /// <summary>
    /// Definition of the wash command.
    /// </summary>
    public sealed class WashCommandDefinition : ICommandParameterDefiner
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WashCommandDefinition"/> class.
        /// </summary>
        public WashCommandDefinition() {
        }

        /// <summary>
        /// Defines the parameters of the wash command.
        /// </summary>
        /// <param name="commandBuilder">The command builder.</param>
        public void DefineParameters(ICommandParameterBuilder commandBuilder) {
            // All parameters below are attached to this one inject row for the injector row type.
            IInjectParameterBuilder injectBuilder = commandBuilder.ForInject(new InjectRowIdentifier(PositionRowType.Injector));
            // The condition reads the whole command, so the position applies only when its
            // UseRunningBuffer is false.
            IParameterToken<InjectPosition, InjectPosition> position = injectBuilder.PositionWhen(
                                                                  (ParameterId)"Position",
                                                                  data => data.FullCommand.UseRunningBuffer == false);
            // The identity transform leaves the validated solution unchanged.
            IParameterToken<Solution, Solution> solution = injectBuilder.PerChannel(
                ParameterIds.Solution,
                VariableSources.WashSolution,
                MbValidators.SolutionValidation,
                ParameterTransform.Identity<Solution>());
            // These per-cycle tokens are discarded, so they play no part in the ordering below.
            injectBuilder.PerCycle(ParameterIds.IsSolutionVariable, VariableSources.IsSolutionVariable);
            injectBuilder.PerCycle(ParameterIds.UseRunningBuffer, VariableSources.UseRunningBuffer);
            injectBuilder.PerCycle(ParameterIds.Comment, VariableSources.Comment);
            injectBuilder.PerCycle(ParameterIds.CommandName, VariableSources.CommandName);
            injectBuilder.PerCycle(ParameterIds.CommandTypeName, VariableSources.CommandTypeName);

            // Position comes before solution in the order.
            commandBuilder.SetOrder(new IParameterToken[] { position, solution });
        }
    }
}
