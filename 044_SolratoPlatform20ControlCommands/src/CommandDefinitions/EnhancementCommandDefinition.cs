/*
 * Declares the parameters of an enhancement command in one builder pass. It creates two inject
 * handles and registers per-cycle values and their "is variable" flags on the main one. It then
 * links each flag to the value it governs and cross-checks flow rate and contact time against the
 * configured injection volume. Last, it sets the parameter order. The Link, CrossValidate and
 * SetOrder calls take the handles returned by the registrations, so they must come after them.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Positioning.Positions;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.CrossValidators;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources;

namespace Solrato.Platform20.Control.CommandsBusiness.CommandDefinitions
{
    public sealed class EnhancementCommandDefinition : ICommandParameterDefiner
    {
        /// <summary>
        /// The configuration is stored as given; DefineParameters later reads its injection
        /// flow-rate range and injection volume from it.
        /// </summary>
        public EnhancementCommandDefinition(IEnhancementCommandConfiguration configuration)
        {
            Configuration = configuration;
        }

        public IEnhancementCommandConfiguration Configuration { get; }

        public void DefineParameters(ICommandParameterBuilder commandBuilder)
        {
            var mainInject = commandBuilder.ForInject(new InjectRowIdentifier(PositionRowType.Samples));
            // This inject uses the default value of PositionRowType rather than a named row type,
            // and its only parameter is the predip position.
            var sampleConditioning = commandBuilder.ForInject(new InjectRowIdentifier(default(PositionRowType)));
            // The condition accepts every input, whereas the predip position below depends on the
            // command's UsePredipPosition value.
            var position = mainInject.PositionWhen(ParameterIds.Position, _ => true);
            var predipPosition = sampleConditioning.PositionWhen(ParameterIds.PositionPredip, data => data.FullCommand.UsePredipPosition);
            var solutionAndControl = mainInject.SolutionWithControl();
            // Flow rate is the only per-cycle value here given a range from configuration; contact
            // time and the flags are registered without one.
            var flow = mainInject.PerCycle(ParameterIds.FlowRate, VariableSources.FlowRate, Configuration.InjectionFlowRate);
            var contact = mainInject.PerCycle(ParameterIds.ContactTime, VariableSources.ContactTime);
            var concIsVariable = mainInject.PerCycle(ParameterIds.IsConcentrationVariable, VariableSources.IsConcentrationVariable);
            var ctIsVariable = mainInject.PerCycle(ParameterIds.IsContactTimeVariable, VariableSources.IsContactTimeVariable);
            var flowIsVariable = mainInject.PerCycle(ParameterIds.IsFlowRateVariable, VariableSources.IsFlowRateVariable);
            var mwIsVariable = mainInject.PerCycle(ParameterIds.IsMolecularWeightVariable, VariableSources.IsMolecularWeightVariable);
            var sampleIsVariable = mainInject.PerCycle(ParameterIds.IsSolutionVariable, VariableSources.IsSolutionVariable);
            // These four values are registered but their handles are discarded, so they take no
            // part in linking, cross-validation or ordering.
            mainInject.PerCycle(ParameterIds.UsePredipPosition, VariableSources.UsePredipPosition);
            mainInject.PerCycle(ParameterIds.Comment, VariableSources.Comment);
            mainInject.PerCycle(ParameterIds.CommandName, VariableSources.CommandName);
            mainInject.PerCycle(ParameterIds.CommandTypeName, VariableSources.CommandTypeName);

            var mw = mainInject.MolecularWeight(CommonInjectParameters.DefaultMolecularWeightParameterRange);
            var conc = mainInject.Concentration(CommonInjectParameters.DefaultConcentrationParameterRange);
            // Both handles are int-typed, matching the type arguments, and the validator is built
            // from the configured injection volume.
            commandBuilder.CrossValidate<int, int>(flow, contact, FlowRateAndContactTimeValidator.FromRange(Configuration.InjectionVolume));
            // Each "is variable" flag is paired with the parameter it describes: concentration,
            // contact time, flow rate, molecular weight and the solution-with-control value.
            commandBuilder.Link(concIsVariable, conc);
            commandBuilder.Link(ctIsVariable, contact);
            commandBuilder.Link(flowIsVariable, flow);
            commandBuilder.Link(mwIsVariable, mw);
            commandBuilder.Link(sampleIsVariable, solutionAndControl);

            // Seven handles are listed; the flag handles and the values registered without a kept
            // handle are not part of the order.
            commandBuilder.SetOrder(
                position,
                solutionAndControl,
                mw,
                conc,
                contact,
                flow,
                predipPosition
            );
        }
    }
}
