/*
 * Registers the per-cycle parameters of a wait command on the sample row. Wait time is limited by
 * the configured TimeRange and flow rate by a fixed range of 1 to 100. A flow-rate enable flag, a
 * comment and the command names are also registered. Unlike the other definers, no display order
 * is set.
 */
using Solrato.Platform20.Common.MethodBuilder.Configuration;
using Solrato.Platform20.Common.Positioning;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources;
using System;

namespace Solrato.Platform20.Control.CommandsBusiness.CommandDefinitions
{
    public sealed class WaitCommandConfiguration : ICommandParameterDefiner
    {
        /// <summary>
        /// A null configuration throws ArgumentNullException here, so DefineParameters can read
        /// TimeRange without a null check.
        /// </summary>
        public WaitCommandConfiguration(IWaitCommandConfiguration configuration)
        {
            this.Configuration = configuration ?? throw new System.ArgumentNullException("configuration");
        }

        public IWaitCommandConfiguration Configuration { get; }

        public void DefineParameters(ICommandParameterBuilder commandBuilder)
        {
            IInjectParameterBuilder injectParameterBuilder = commandBuilder.ForInject(new InjectRowIdentifier(PositionRowType.Sample));
            injectParameterBuilder.PerCycle(ParameterIds.WaitTime, VariableSources.WaitTime, Configuration.TimeRange);
            // The flow rate limit is fixed in code rather than read from the configuration, so
            // changing the allowed range means editing this line.
            injectParameterBuilder.PerCycle(ParameterIds.FlowRate, VariableSources.FlowRate, new ParameterRange(1, 100));
            injectParameterBuilder.PerCycle(ParameterIds.IsFlowRateEnabled, VariableSources.IsFlowRateEnabled);
            injectParameterBuilder.PerCycle(ParameterIds.Comment, VariableSources.Comment);
            injectParameterBuilder.PerCycle(ParameterIds.CommandName, VariableSources.CommandName);
            injectParameterBuilder.PerCycle(ParameterIds.CommandTypeName, VariableSources.CommandTypeName);
        }
    }
}
