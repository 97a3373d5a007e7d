using System.Runtime.Serialization;

#region Code Documentation Rules
// Code documentation is provided in source file CodeDocumentationRules.cs in Platform namespace
#endregion

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity
{
    /// <summary>
    /// Entity class for channel selection.
    /// </summary>
    [DataContract]
    public class ChannelSelection
    {
        /// <summary>
        /// Gets or sets a value indicating whether it is channel used.
        /// </summary>
        [DataMember]
        public bool IsChannelUsed { get; set; }

        /// <summary>
        /// Gets or sets the channel number.
        /// </summary>
        /// <remarks>Assigned by AM Control.</remarks>
        [DataMember]
        public int ChannelNumber { get; set; }
    }//class ChannelSelection
}
