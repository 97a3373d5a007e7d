/*
 * Registers column descriptors for an inject row's parameters with a HeaderBuilder instead of
 * creating live parameters. Each PerChannel or PerCycle call builds a VariableTableColumnKey from
 * the stored assay step, grouping command, command and inject row, picks a display type hint from
 * the identifier and value type, and adds a ParameterDescriptor. The descriptor's variable and
 * used callbacks read the model only when they are invoked. The returned HeaderParameterToken
 * wraps a key with cycle and channel -1 and holds no value.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.ParameterSources;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders
{
    internal sealed class HeaderInjectBuilder : IInjectParameterBuilder
    {
        #region Construction

        public HeaderInjectBuilder(Guid assayStep, Guid groupingCommand, Guid command, IParameterModel model, HeaderBuilder builder, InjectRowIdentifier inject)
        {
            this.Model = model;
            this.Builder = builder;
            this.Inject = inject;
            Command = command;
            this.AssayStep = assayStep;
            this.GroupingCommand = groupingCommand;
        }

        #endregion

        #region Properties

        private Guid AssayStep { get; }
        private Guid GroupingCommand { get; }
        private Guid Command { get; }
        private IParameterModel Model { get; }
        private HeaderBuilder Builder { get; }
        public InjectRowIdentifier Inject { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Nullable and non-nullable forms share a hint; any type not listed falls back to
        /// ParameterTypeHint.None in GetParameterHint.
        /// </summary>
        private static Dictionary<Type, ParameterTypeHint> Hints { get; } = new Dictionary<Type, ParameterTypeHint>
        {
            {typeof(int), ParameterTypeHint.Integer},
            {typeof(int?), ParameterTypeHint.Integer},
            {typeof(double), ParameterTypeHint.FloatingPoint},
            {typeof(double?), ParameterTypeHint.FloatingPoint}
        };

        public IParameterToken<TRawType, TType> PerChannel<TRawType, TType>(ParameterId id, VariableParameterSource<ChannelParameterData, TType> source, IValidator<ChannelParameterData> validator, ParameterTransformWithValidation<TransformParameters<ChannelParameterData, TRawType>, TType> transform)
        {
            // The raw type is part of the column key, so the same id declared with two raw types
            // yields two distinct keys.
            var key = new VariableTableColumnKey(AssayStep, GroupingCommand, Command, Inject, id, typeof(TRawType));

            // Cycle and channel are -1, the same values the command-level keys in
            // InjectParameterBuilder use.
            var characterizingKey = new ParameterKey<TType>(AssayStep, Command, -1, Inject, -1, id);

            // The lambdas defer the model lookup, so the descriptor reflects the model's data at
            // the time it is asked, not at declaration time.
            var descriptor = new ParameterDescriptor(key, GetParameterHint<TType>(id), ParameterLevel.PerChannel, () => source.VariableWhen(Model.GetData(key.IncompleteParameterKey)), () => source.UsedWhen(Model.GetData(key.IncompleteParameterKey)));

            Builder.AddDescriptor(descriptor);

            return new HeaderParameterToken<TRawType, TType>(characterizingKey);
        }

        /// <summary>
        /// Checks run in order: a Concentration prefix wins for any type; a CustomVariable prefix
        /// overrides only for double?; everything else goes through Hints. For example, a
        /// CustomVariable id with TType double gives FloatingPoint, and with int gives Integer.
        /// </summary>
        private static ParameterTypeHint GetParameterHint<TType>(string parameterId)
        {
            if (parameterId.StartsWith(ParameterIds.Concentration))
            {
                return ParameterTypeHint.FloatingPointScientific;
            }
            if (parameterId.StartsWith(ParameterIds.CustomVariable))
            {
                if (typeof(TType) == typeof(double?))
                {
                    return ParameterTypeHint.FloatingPointScientificNegative;
                }
            }

            return Hints.TryGetValue(typeof(TType), out var hint) ? hint : ParameterTypeHint.None;
        }

        public IParameterToken<TRawType, TType> PerCycle<TRawType, TType>(ParameterId id, VariableParameterSource<InjectParameterData, TType> source, IValidator<InjectParameterData> validator, ParameterTransformWithValidation<TransformParameters<InjectParameterData, TRawType>, TType> transform)
        {
            var key = new VariableTableColumnKey(AssayStep, GroupingCommand, Command, Inject, id, typeof(TRawType));

            var characterizingKey = new ParameterKey<TType>(AssayStep, Command, -1, Inject, -1, id);

            // Same as PerChannel, except the callbacks receive the InjectData of the channel data
            // rather than the channel data itself.
            var descriptor = new ParameterDescriptor(key, GetParameterHint<TType>(id), ParameterLevel.PerCycle, () => source.VariableWhen(Model.GetData(key.IncompleteParameterKey).InjectData), () => source.UsedWhen(Model.GetData(key.IncompleteParameterKey).InjectData));

            Builder.AddDescriptor(descriptor);

            return new HeaderParameterToken<TRawType, TType>(characterizingKey);
        }

        #endregion
    }
}
