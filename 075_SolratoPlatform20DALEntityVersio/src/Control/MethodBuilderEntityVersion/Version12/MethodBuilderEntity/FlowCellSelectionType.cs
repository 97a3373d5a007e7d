using System.Linq;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity
{
    // please do not change the order of this enum: the order is exported to / imported from several XML files
    // just add to the end of it!
    [DataContract(Namespace = "")]
    public enum FlowCellSelectionType
    {
        /// <summary>
        /// DataContractSerializer writes an EnumMember without Value as its name, so renaming First
        /// or Second changes the stored text as well as the order.
        /// </summary>
        [EnumMember]
        None = 0
        , [EnumMember]
        First
        , [EnumMember]
        Second
        , [EnumMember]
        Both
    }
}
