namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version20.MethodBuilderEntity
{
    using System.Runtime.Serialization;

    /// <summary>
    /// Channel Selection object
    /// </summary>
    [DataContract]
    public class ChannelSelection
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is channel used.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is channel used; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsChannelUsed { get; set; }

        /// <summary>
        /// Gets or sets the channel number.
        /// </summary>
        /// <value>The channel number.</value>
        [DataMember]
        public int ChannelNumber { get; set; }
    }
}
