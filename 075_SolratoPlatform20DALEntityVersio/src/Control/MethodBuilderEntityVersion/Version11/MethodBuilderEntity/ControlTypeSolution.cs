/*
 * Pairs a solution name with a control type and a GxP lock flag. Method holds a list of these in
 * ControlTypeSolutions.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity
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
