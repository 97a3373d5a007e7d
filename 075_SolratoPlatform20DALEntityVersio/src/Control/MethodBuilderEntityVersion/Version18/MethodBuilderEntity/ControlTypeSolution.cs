/*
 * Assigns a run injection control type to a solution named by string, with a flag marking the
 * entry as GxP locked.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity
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
