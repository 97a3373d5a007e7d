/*
 * Declares the parameters of an immobilization wash command: a single ligand-row inject with the
 * common solution parameter, a position requested for every command, and the command name, comment
 * and command type name.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;

using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources;

using MbValidators = Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.MbValidators;

namespace Solrato.Platform20.Control.CommandsBusiness.CommandDefinitions
{
	public sealed class ImmobilizationWashCommandDefinition : ICommandParameterDefiner
	{
		/// <summary>
		/// The configuration must not be null, or an ArgumentNullException is thrown.
		/// </summary>
		public ImmobilizationWashCommandDefinition(IImmobilizationCommandConfiguration configuration)
		{
			Configuration = configuration ?? throw new System.ArgumentNullException(nameof(configuration));
		}

		private IImmobilizationCommandConfiguration Configuration { get; }

		public void DefineParameters(ICommandParameterBuilder commandBuilder)
		{
			var configuration = Configuration;
			var injectBuilder = commandBuilder.ForInject(PositionRowType.Ligand);

			CommonInjectParameters.Solution(injectBuilder);

			// The condition always returns true, so a position is requested for every wash
			// command.
			injectBuilder.PositionWhen(ParameterIds.Position, data => true);
			// The command name must be between 1 and 50 characters long and is passed through
			// unchanged.
			injectBuilder.PerCycle(ParameterIds.CommandName, VariableSources.CommandName, MbValidators.StringLength(1, 50), ParameterTransform.Identity<string>());
			injectBuilder.PerCycle(ParameterIds.Comment, VariableSources.Comment);
			injectBuilder.PerCycle(ParameterIds.CommandTypeName, VariableSources.CommandTypeName);
		}
	}
}
