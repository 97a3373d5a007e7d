/*
 * Extends an assay step with two optional integer temperatures; null means the step carries no
 * value for that setting.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity
{
    using System.Runtime.Serialization;

    [DataContract]
    public class AssayStepTemperatures : AssayStep
    {
        [DataMember]
        public int? SampleCompartmentTemperature { get; set; }
        [DataMember]
        public int? FlowCellTemperature { get; set; }
    }
}
