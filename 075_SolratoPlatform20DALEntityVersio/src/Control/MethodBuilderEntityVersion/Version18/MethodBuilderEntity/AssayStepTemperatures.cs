using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version18.MethodBuilderEntity
{
    /// <summary>
    /// Represents the step template used tp pass sample compartment and flow cell temperature related information.
    /// </summary>
    [DataContract]
    public class AssayStepTemperatures : AssayStep
    {
        /// <summary>
        /// Gets or sets the sample compartment temperature.
        /// </summary>
        /// <value>
        /// The sample compartment temperature.
        /// </value>
        [DataMember]
        public int? SampleCompartmentTemperature { get; set; }

        /// <summary>
        /// Gets or sets the flow cell temperature.
        /// </summary>
        /// <value>
        /// The flow cell temperature.
        /// </value>
        [DataMember]
        public int? FlowCellTemperature { get; set; }
    }
}
