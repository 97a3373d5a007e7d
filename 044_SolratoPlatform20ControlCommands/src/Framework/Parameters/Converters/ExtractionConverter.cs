/*
 * Pairs a bare value with channel data fetched from a ParameterDataProvider, and unwraps it again
 * in the other direction.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Converters
{
    internal sealed class ExtractionConverter<TType> : ITwoWayConverter<TType, TransformParameters<ChannelParameterData, TType>>
    {
        public ExtractionConverter(ParameterDataProvider dataProvider)
        {
            DataProvider = dataProvider ?? throw new ArgumentNullException(nameof(dataProvider));
        }

        private ParameterDataProvider DataProvider { get; }

        public TType Convert(TransformParameters<ChannelParameterData, TType> value)
        {
            // The reverse direction discards the channel data.
            return value.Value;
        }

        public TransformParameters<ChannelParameterData, TType> Convert(TType value)
        {
            // GetData is called on every conversion, so each result carries whatever the provider
            // returns at that moment.
            return new TransformParameters<ChannelParameterData, TType>(DataProvider.GetData(), value);
        }
    }
}
