/*
 * Flow cell choices, serialized by member name under an empty contract namespace; only members
 * marked EnumMember can be serialized.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity
{
    [DataContract(Namespace = "")]
    public enum FlowCellSelectionType
    {
        [EnumMember] None,
        [EnumMember] First,
        [EnumMember] Second,
        [EnumMember] Both
    }
}
