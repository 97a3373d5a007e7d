/*
 * Adds two nullable temperatures to an assay step; null means no value was set or serialized for
 * that part.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity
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
