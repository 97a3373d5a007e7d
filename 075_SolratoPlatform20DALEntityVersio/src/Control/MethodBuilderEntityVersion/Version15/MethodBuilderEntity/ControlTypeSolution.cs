/*
 * Records one solution with its injection control type and a GxP lock flag; Method keeps a list of
 * these.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity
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
