/*
 * Flow cell selection, from None to Both; as a data contract, each member is serialized by name
 * with no XML namespace.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version9.MethodBuilderEntity
{
    [DataContract(Namespace = "")]
    public enum FlowCellSelectionType
    {
        [EnumMember]
        None,
        [EnumMember]
        First,
        [EnumMember]
        Second,
        [EnumMember]
        Both
    }
}
