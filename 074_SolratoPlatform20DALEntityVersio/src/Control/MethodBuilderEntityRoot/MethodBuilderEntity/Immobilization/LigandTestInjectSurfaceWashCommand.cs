/*
 * Serialized settings for a surface-wash step of a ligand test injection. It overrides flow rate,
 * contact time, solution name and the solution variable flag as data members, and adds switches
 * for surface wash and a baseline report point.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Immobilization
{
    using System.Runtime.Serialization;

    [DataContract]
    public class LigandTestInjectSurfaceWashCommand : BaseImmobilizationCommand
    {
        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override int ContactTime
        { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public bool UseSurfaceWash { get; set; }

        [DataMember]
        public bool BaselineReportPoint { get; set; }
    }
}
