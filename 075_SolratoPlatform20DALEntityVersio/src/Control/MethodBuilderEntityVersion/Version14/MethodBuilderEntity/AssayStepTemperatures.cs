/*
 * Extends an assay step with two optional temperatures, one for the sample compartment and one for
 * the flow cell. Both are nullable integers, so a step can leave either one unset.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Immobilization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Commands;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity
{
    /// <summary>
    /// AssayStep lists this class as a known type, so a step declared as AssayStep can carry this
    /// subclass through serialization.
    /// </summary>
    [DataContract]
    public class AssayStepTemperatures : AssayStep
    {
        /// <summary>
        /// The sample cooling drawer temperature
        /// </summary>
        [DataMember]
        public int? SampleCompartmentTemperature { get; set; }
        
        /// <summary>
        /// The flow cell temperature
        /// </summary>
        [DataMember]
        public int? FlowCellTemperature { get; set; }
    }
}
