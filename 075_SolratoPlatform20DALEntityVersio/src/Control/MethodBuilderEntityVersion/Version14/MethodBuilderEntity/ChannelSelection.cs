using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity
{
    /// <summary>
    /// Records whether a channel is used in a step, by channel number.
    /// </summary>
    [DataContract]
    public class ChannelSelection
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is channel selected.
        /// </summary>
        [DataMember]
        public bool IsChannelUsed { get; set; }
        /// <summary>
        /// Gets or sets the index of the channel.
        /// </summary>
        [DataMember]
        public int ChannelNumber { get; set; }
    }
}
