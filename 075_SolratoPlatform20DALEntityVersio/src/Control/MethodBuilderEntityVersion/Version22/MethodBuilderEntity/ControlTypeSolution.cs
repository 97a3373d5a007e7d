using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity
{
    /// <summary>
    /// Solution with qualitative control type
    /// </summary>
    [DataContract]
    public class ControlTypeSolution
    {
        /// <summary>
        /// The Solution
        /// </summary>
        [DataMember]
        public string Solution { get; set; }

        /// <summary>
        /// Whether or not the ControlType is locked
        /// </summary>
        [DataMember]
        public bool GxPLocked { get; set; }

        /// <summary>
        /// The qualitative control type
        /// </summary>
        [DataMember]
        public MethodRunInjectionControlType ControlType { get; set; }
    }
}
