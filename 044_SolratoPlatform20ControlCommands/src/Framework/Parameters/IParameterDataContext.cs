namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <summary>
    /// A context that can supply data on request.
    /// </summary>
    public interface IParameterDataContext
    {
        /// <summary>
        /// a number that orders the parameter model change in a monotone way. Higher numbers mean a copy has been made later in time.
        /// </summary>
        long ContextVersion { get; }

        /// <summary>
        /// Retrieves data associated with a given parameter.
        /// A correct implementation should never fail to return data - for unknown or missing data, the default value shall be returned.
        /// </summary>
        ChannelParameterData GetData(in ParameterKey key);
    }
}
