using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version8.MethodBuilderEntity
{
    [DataContract]
    public class ControlTypeSolution
    {
        /// <summary>
        /// Links a solution name to its injection control type and a lock flag.
        /// </summary>
        [DataMember]
        public string Solution { get; set; }

        [DataMember]
        public bool GxPLocked { get; set; }

        [DataMember]
        public MethodRunInjectionControlType ControlType { get; set; }
    }
}
