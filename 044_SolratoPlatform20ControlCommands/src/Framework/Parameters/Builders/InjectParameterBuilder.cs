/*
 * Creates and registers the live parameter objects for one command, cycle and inject row.
 * PerChannel builds one ParameterCreator per channel from 1 to NumberOfChannels plus a
 * command-level creator. PerCycle builds a single creator at channel -1 shared by every channel,
 * adapting inject-level sources, validators and transforms to channel data. All creators read data
 * through ParameterDataProviders cached per key, and each CompleteParameter goes to the
 * registrator. A Cycle of int.MinValue suppresses the channel and cycle instances, leaving only
 * the command-level parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Converters;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources;

// ReSharper disable VariableHidesOuterVariable

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders
{
    /// <summary>
    /// Contains all parameter keys for a command. Their identifiers are known in advance (for a given command + channel). 
    /// </summary>
    public sealed class InjectParameterBuilder : IInjectParameterBuilder
    {
        #region Construction

        public InjectParameterBuilder(int numberOfChannels, Guid assayStep, Guid command, int cycle, InjectRowIdentifier inject, ICrossValidationContext context, IParameterModel model, IParameterRegistrator parameterRegistrator)
        {
            this.NumberOfChannels = numberOfChannels;
            this.AssayStep = assayStep;
            this.Command = command;
            this.Cycle = cycle;
            this.Inject = inject;
            this.Context = context ?? throw new ArgumentNullException(nameof(context));
            this.Model = model ?? throw new ArgumentNullException(nameof(model));
            this.ParameterRegistrator = parameterRegistrator ?? throw new ArgumentNullException(nameof(parameterRegistrator));
        }

        #endregion

        #region Properties

        private int NumberOfChannels { get; }
        private Guid AssayStep { get; }
        private Guid Command { get; }
        private int Cycle { get; }
        private InjectRowIdentifier Inject { get; }
        private ICrossValidationContext Context { get; }
        private IParameterModel Model { get; }
        private IParameterRegistrator ParameterRegistrator { get; }
        /// <summary>
        /// Keyed with ParameterKey.IgnoreIdentifierComparer, so which keys share one provider is
        /// decided by that comparer rather than by default key equality.
        /// </summary>
        private Dictionary<ParameterKey, ParameterDataProvider> PerChannelDataProviders { get; } = new Dictionary<ParameterKey, ParameterDataProvider>(ParameterKey.IgnoreIdentifierComparer);

        #endregion

        #region Methods

        /// <summary>
        /// Creates a provider on first request and reuses it afterwards, so repeated lookups for an
        /// equal key share one provider and its cached data.
        /// </summary>
        private ParameterDataProvider GetProvider(ParameterKey key)
        {
            // ReSharper disable once InlineOutVariableDeclaration
            if (!this.PerChannelDataProviders.TryGetValue(key, out var dataProvider))
            {
                dataProvider = new ParameterDataProvider(Model, key);
                this.PerChannelDataProviders.Add(key, dataProvider);
            }
            return dataProvider;
        }

        public IParameterToken<TRawType, TType> PerChannel<TRawType, TType>(ParameterId id, VariableParameterSource<ChannelParameterData, TType> source, IValidator<ChannelParameterData> validator, ParameterTransformWithValidation<TransformParameters<ChannelParameterData, TRawType>, TType> transform)
        {
            // With NumberOfChannels 3 this yields creators for channels 1, 2 and 3, each with its
            // own provider. With Cycle equal to int.MinValue it yields an empty list. The key is
            // built twice per channel, but both copies are equal, so the creator and the provider
            // lookup agree.
            var andCommandLevelParameters = this.Cycle == int.MinValue ? new List<ParameterCreator<TRawType, TType>>() : Enumerable.Range(1, NumberOfChannels).Select(channel => new ParameterCreator<TRawType, TType>(CreateParameterKey<TType>(id, channel), GetProvider(CreateParameterKey<TType>(id, channel)), source, validator, transform, this.Context)).ToList();
            var commandLevel = source.AsCommandLevelSource();
            // The command-level creator takes the source converted by AsCommandLevelSource and a
            // key with cycle -1, no inject row and channel -1.
            var commandLevelParameter = new ParameterCreator<TRawType, TType>(CreateCommandLevelParameterKey<TType>(id), GetProvider(CreateCommandLevelParameterKey<TType>(id)), commandLevel, validator, transform, this.Context);

            foreach (var andCommandLevelParameter in andCommandLevelParameters)
            {
                // Channel parameters are registered before the command-level one. A key already
                // present in the registrator is left as it is.
                this.ParameterRegistrator.RegisterParameterIfNotExisting(andCommandLevelParameter.CompleteParameter);
            }
            this.ParameterRegistrator.RegisterParameterIfNotExisting(commandLevelParameter.CompleteParameter);

            return new ParameterToken<TRawType, TType>(andCommandLevelParameters, commandLevelParameter);
        }

        public IParameterToken<TRawType, TType> PerCycle<TRawType, TType>(ParameterId id, VariableParameterSource<InjectParameterData, TType> source, IValidator<InjectParameterData> validator, ParameterTransformWithValidation<TransformParameters<InjectParameterData, TRawType>, TType> transform)
        {
            // This perCycle-parameter is internally a perChannel parameter that is repeated for each channel.
            // Also, a perCycle-parameter-instance must be created.
            var channelSource = source.PreTransform<ChannelParameterData>(GetInjectData);
            // Pre-transforming with GetInjectData lets the inject-level source and validator
            // accept ChannelParameterData, which is the type ParameterCreator requires.
            var channelValidator = validator.PreTransform<ChannelParameterData, InjectParameterData>(GetInjectData);

            var andCommandLevelParameters = new List<ParameterCreator<TRawType, TType>>();
            if (this.Cycle != int.MinValue)
            {
                // A single creator keyed at channel -1 stands for the whole cycle. Its transform
                // is adapted from inject data through ChannelToInjectDataConverter.
                var perCycleParameter = new ParameterCreator<TRawType, TType>(CreateParameterKey<TType>(id, -1), GetProvider(CreateParameterKey<TType>(id, -1)), channelSource, channelValidator, transform.PreTransform(ChannelToInjectDataConverter<TRawType>.Instance), this.Context);
                // Enumerable.Repeat stores the same instance NumberOfChannels times. With 4
                // channels, the list holds 4 references to one creator, so the token reports one
                // parameter per channel while only one is registered.
                andCommandLevelParameters = Enumerable.Repeat(perCycleParameter, NumberOfChannels).ToList();

                this.ParameterRegistrator.RegisterParameterIfNotExisting(perCycleParameter.CompleteParameter);
            }

            var commandLevel = channelSource.AsCommandLevelSource();
            var commandLevelParameter = new ParameterCreator<TRawType, TType>(CreateCommandLevelParameterKey<TType>(id), GetProvider(CreateCommandLevelParameterKey<TType>(id)), commandLevel, channelValidator, transform.PreTransform(ChannelToInjectDataConverter<TRawType>.Instance), this.Context);

            this.ParameterRegistrator.RegisterParameterIfNotExisting(commandLevelParameter.CompleteParameter);

            return new ParameterToken<TRawType, TType>(andCommandLevelParameters, commandLevelParameter);
        }

        private static InjectParameterData GetInjectData(ChannelParameterData data)
        {
            return data.InjectData;
        }

        /// <summary>
        /// Uses the builder's own cycle and inject row, so channel keys differ only in channel and
        /// identifier.
        /// </summary>
        private ParameterKey<TType> CreateParameterKey<TType>(string identifier, int channel)
        {
            return new ParameterKey<TType>(this.AssayStep, this.Command, this.Cycle, this.Inject, channel, identifier);
        }

        private ParameterKey<TType> CreateCommandLevelParameterKey<TType>(string identifier)
        {
            // Cycle -1 is what ParameterCreator tests to treat a parameter as command level.
            return new ParameterKey<TType>(this.AssayStep, this.Command, -1, InjectRowIdentifier.NoInjectRow, -1, identifier);
        }

        #endregion
    }
}
