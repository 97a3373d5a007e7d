/*
 * Adapts between channel parameter data and the inject parameter data it carries, either bare or
 * wrapped in TransformParameters, where the value passes through unchanged. Going to inject data
 * extracts the InjectData member. Going back builds a new ChannelParameterData with null as its
 * second constructor argument, so anything held there is not restored. Both classes hold no state
 * and are reached through their Instance singletons.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Converters
{
    internal sealed class ChannelToInjectDataConverter : ITwoWayConverter<ChannelParameterData, InjectParameterData>
    {
        public static ChannelToInjectDataConverter Instance { get; } = new ChannelToInjectDataConverter();

        #region Methods 

        public InjectParameterData Convert( ChannelParameterData value )
        {
            // Expects a non-null value, since a null input throws NullReferenceException when
            // InjectData is read.
            return value.InjectData;
        }

        public ChannelParameterData Convert( InjectParameterData value )
        {
            return new ChannelParameterData(value, null);
        }
        #endregion

        #region Constructors 

        private ChannelToInjectDataConverter()
        {
        }

        #endregion
    }

    internal sealed class ChannelToInjectDataConverter<TType> : ITwoWayConverter<TransformParameters<ChannelParameterData, TType>, TransformParameters<InjectParameterData, TType>>
    {
        public static ChannelToInjectDataConverter<TType> Instance { get; } = new ChannelToInjectDataConverter<TType>();

        #region Methods 

        /// <summary>
        /// The reverse Convert below resolves to this overload, because its argument is
        /// InjectParameterData. It rebuilds the data the same way as the non-generic class.
        /// </summary>
        private static ChannelParameterData Convert( InjectParameterData value )
        {
            return new ChannelParameterData(value, null);
        }

        public TransformParameters<InjectParameterData, TType> Convert( TransformParameters<ChannelParameterData, TType> value )
        {
            return new TransformParameters<InjectParameterData, TType>(value.Data.InjectData, value.Value);
        }

        public TransformParameters<ChannelParameterData, TType> Convert( TransformParameters<InjectParameterData, TType> value )
        {
            return new TransformParameters<ChannelParameterData, TType>(Convert(value.Data), value.Value);
        }
        #endregion

        #region Constructors 

        private ChannelToInjectDataConverter()
        {
        }

        #endregion
    }
}
