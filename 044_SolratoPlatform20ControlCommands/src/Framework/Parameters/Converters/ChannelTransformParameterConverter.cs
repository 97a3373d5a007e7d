/*
 * Strips the channel data from a TransformParameters and keeps only its value. The reverse
 * direction wraps a value with null channel data, so the data does not survive a round trip.
 */
namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Converters
{
    internal sealed class ChannelTransformParameterConverter<TType> : ITwoWayConverter<TransformParameters<ChannelParameterData, TType>, TType>
    {
        public static ChannelTransformParameterConverter<TType> Instance { get; } = new ChannelTransformParameterConverter<TType>();

        public TType Convert( TransformParameters<ChannelParameterData, TType> value )
        {
            return value.Value;
        }

        public TransformParameters<ChannelParameterData, TType> Convert( TType value )
        {
            // Channel data is always null here, whatever the original held.
            return new TransformParameters<ChannelParameterData, TType>(null, value);
        }

        #region Constructors 

        private ChannelTransformParameterConverter()
        {
        }

        #endregion
    }
}
