using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity
{
    /// <summary>
    /// Container class that holds control type solution information.
    /// </summary>
    [DataContract]
    public class ControlTypeSolution
    {
        /// <summary>
        /// Gets or sets the solution.
        /// </summary>
        /// <value>
        /// The solution.
        /// </value>
        [DataMember]
        public string Solution { get; set; }

        /// <summary>
        /// Gets or sets the gxp locked.
        /// </summary>
        /// <value>
        /// The gxp locked.
        /// </value>
        [DataMember]
        public bool GxPLocked { get; set; }

        /// <summary>
        /// Gets or sets the type of the control.
        /// </summary>
        /// <value>
        /// The type of the control.
        /// </value>
        [DataMember]
        public MethodRunInjectionControlType ControlType { get; set; }
    }
}
