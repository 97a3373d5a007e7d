using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity
{
    /// <summary>
    /// Selected selection method for commands where the user is able to specify a flow cell.
    /// Channel selection holds the channel number for <see cref="FlowCellSelectionType.Channels"/>.
    /// </summary>
    [DataContract]
    public class ChannelSelection
    {
        /// <summary>
        /// Gets or sets a value if channel is used. This is only used for commands where the only the whole flow cell can used.
        /// </summary>
        [DataMember]
        public bool IsChannelUsed { get; set; }

        /// <summary>
        /// When channels are used as flow cell selection type, this holds the channel number.
        /// </summary>
        [DataMember]
        public int ChannelNumber { get; set; }
    }
}
