using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity
{
    // please do not change the order of this enum: the order is exported to / imported from several XML files
    // just add to the end of it!
    [DataContract(Namespace = "")]
    public enum FlowCellSelectionType
    {
        /// <summary>
        /// None = 0 fixes the start. DataContractSerializer writes these by name, so names matter
        /// as much as order.
        /// </summary>
        [EnumMember] None = 0
        , [EnumMember] First
        , [EnumMember] Second
        , [EnumMember] Both
    }
}
