/*
 * Records a solution name with its injection control type and a GxP lock flag, each stored as a
 * separate data member.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity
{
    [DataContract]
    public class ControlTypeSolution
    {
        [DataMember]
        public string Solution { get; set; }

        [DataMember]
        public bool GxPLocked { get; set; }

        [DataMember()]
        public MethodRunInjectionControlType ControlType { get; set; }
    }
}
