/*
 * Ties a solution name to a MethodRunInjectionControlType and a GxPLocked flag as one serializable
 * record.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity
{
    [DataContract]
    public class ControlTypeSolution
    {
        [DataMember]
        public string Solution { get; set; }
        [DataMember]
        public bool GxPLocked { get; set; }
        [DataMember]
        public MethodRunInjectionControlType ControlType { get; set; }
    }
}
