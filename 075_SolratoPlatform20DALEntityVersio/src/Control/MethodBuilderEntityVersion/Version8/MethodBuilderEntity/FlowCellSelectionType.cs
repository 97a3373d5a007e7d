/*
 * Selects none, first, second or both flow cells; the data contract writes each member by its
 * name, under an empty XML namespace.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity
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
