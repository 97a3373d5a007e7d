/*
 * Extends an assay step with two optional temperatures. Null means no temperature was set and is
 * written as a nil element.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity
{
    [DataContract]
    public class AssayStepTemperatures : AssayStep
    {
        [DataMember]
        public int? SampleCompartmentTemperature { get; set; }

        [DataMember]
        public int? FlowCellTemperature { get; set; }
    }
}
