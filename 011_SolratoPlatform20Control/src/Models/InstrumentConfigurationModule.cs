/*
 * Derives, from three input pipeline stages, the configuration that applies to whichever
 * instrument is connected right now. The connected descriptor is reduced to a nullable instrument
 * type. The descriptor and that type then feed three cached lookup stages: the system
 * configuration, the method builder instrument configuration and the complete method builder
 * configuration. Each lookup can yield null when no instrument is connected or no configuration
 * matches, so consumers must handle null. All stages are built once in the constructor and exposed
 * as get-only properties.
 */
using Solrato.Platform20.Common.MethodBuilderModel.Visitor;
using Solrato.Platform20.Control.Interfaces.MultiSystem;
using Solrato.Platform20.Control.MethodBuilderModel;
using Solrato.Platform20.DAL.Entity.Models;
using System;
using Viking.Pipeline;

namespace Solrato.Platform20.Control.Models
{
    public sealed class InstrumentConfigurationModule
    {
        /// <summary>
        /// All three inputs are required, and the first null one throws ArgumentNullException
        /// before any derived stage is built.
        /// </summary>
        public InstrumentConfigurationModule(
            IPipelineStage<FullSystemConfigurations> allConfigurations,
            IPipelineStage<IMethodBuilderConfigurations> allMethodBuilderConfigurations,
            IPipelineStage<InstrumentDescriptor> currentlyConnectedInstrument)
        {
            AllConfigurations = allConfigurations ?? throw new ArgumentNullException(nameof(allConfigurations));
            AllMethodBuilderConfigurations = allMethodBuilderConfigurations ?? throw new ArgumentNullException(nameof(allMethodBuilderConfigurations));
            CurrentlyConnectedInstrument = currentlyConnectedInstrument ?? throw new ArgumentNullException(nameof(currentlyConnectedInstrument));

            // No instrument is turned into null so downstream lookups treat it like no
            // instrument; the equality check stops a new descriptor with the same type from
            // re-running the configuration lookups.
            CurrentlyConnectedInstrumentType = CurrentlyConnectedInstrument.UnaryOperation("Get instrument type enum from instrument descriptor", connected => connected != InstrumentDescriptor.NoInstrument ? connected.InstrumentTypeEnum : (InstrumentType?)null)
                                                                           .WithEqualityCheck()
                                                                           .WithCache();

            // Unlike the two method builder stages, this one is fed the descriptor itself rather
            // than the equality-checked type stage, so NoInstrument reaches GetSystemConfiguration
            // as it is.
            ConnectedInstrumentConfiguration = PipelineOperations.Create<InstrumentDescriptor, FullSystemConfigurations, FullSystemConfiguration>(
                    "Get currently connected instrument configuration",
                    GetSystemConfiguration,
                    CurrentlyConnectedInstrument,
                    AllConfigurations)
                .WithCache();
            
            // Both method builder stages read the same type stage, so a null type gives null from
            // both.
            ConnectedInstrumentMethodBuilderConfiguration = PipelineOperations.Create<InstrumentType?, IMethodBuilderConfigurations, MethodBuilderInstrumentConfiguration>(
                    "Get currently connected instrument configuration",
                    GetMethodBuilderConfiguration,
                    CurrentlyConnectedInstrumentType,
                    AllMethodBuilderConfigurations)
                .WithCache();

            // Yields the whole MethodBuilderConfiguration, of which the previous stage keeps only
            // the MethodBuilderInstrumentConfiguration part.
            ConnectedInstrumentFullMethodBuilderConfiguration = PipelineOperations.Create<InstrumentType?, IMethodBuilderConfigurations, MethodBuilderConfiguration>(
                    "Get currently connected full MB instrument configuration",
                    GetFullConnectedMBConfiguration,
                    CurrentlyConnectedInstrumentType,
                    AllMethodBuilderConfigurations)
                .WithCache();
        }

        /// <summary>
        /// The first two properties and CurrentlyConnectedInstrument are the constructor arguments
        /// as passed; the other four are stages derived from them.
        /// </summary>
        public IPipelineStage<FullSystemConfigurations> AllConfigurations { get; }
        public IPipelineStage<IMethodBuilderConfigurations> AllMethodBuilderConfigurations { get; }
        public IPipelineStage<FullSystemConfiguration> ConnectedInstrumentConfiguration { get; }
        public IPipelineStage<MethodBuilderInstrumentConfiguration> ConnectedInstrumentMethodBuilderConfiguration { get; }
        public IPipelineStage<MethodBuilderConfiguration> ConnectedInstrumentFullMethodBuilderConfiguration { get; }
        public IPipelineStage<InstrumentDescriptor> CurrentlyConnectedInstrument { get; }
        public IPipelineStage<InstrumentType?> CurrentlyConnectedInstrumentType { get; }

        /// <summary>
        /// Returns the matched configuration, or null whenever TryGetConfiguration reports no match
        /// for the descriptor.
        /// </summary>
        private static FullSystemConfiguration GetSystemConfiguration(InstrumentDescriptor instrumentType, FullSystemConfigurations configurations)
        {
            if (!configurations.TryGetConfiguration(instrumentType, out var currentConfiguration))
                return null;

            return currentConfiguration;
        }

        /// <summary>
        /// Returns null for a null type, a null configurations object or a type without a
        /// configuration. HasConfigurationForInstrument runs first, so GetConfiguration is only
        /// asked for types it holds.
        /// </summary>
        private static MethodBuilderConfiguration GetFullConnectedMBConfiguration(InstrumentType? connectedInstrument, IMethodBuilderConfigurations configurations)
        {
            if (!connectedInstrument.HasValue || configurations is null)
                return null;

            if (!configurations.HasConfigurationForInstrument(connectedInstrument.Value))
                return null;

            return configurations.GetConfiguration(connectedInstrument.Value);
        }

        /// <summary>
        /// Applies the same type and presence checks as GetFullConnectedMBConfiguration, then
        /// returns only the MethodBuilderInstrumentConfiguration part.
        /// </summary>
        private static MethodBuilderInstrumentConfiguration GetMethodBuilderConfiguration(InstrumentType? instrumentType, IMethodBuilderConfigurations configurations)
        {
            if (!instrumentType.HasValue)
                return null;

            if (!configurations.HasConfigurationForInstrument(instrumentType.Value))
                return null;

            return configurations.GetConfiguration(instrumentType.Value).MethodBuilderInstrumentConfiguration;
        }
    }
}
