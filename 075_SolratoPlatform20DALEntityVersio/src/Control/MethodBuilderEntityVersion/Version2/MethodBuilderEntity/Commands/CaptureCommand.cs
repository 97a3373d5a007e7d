/*
 * Sealed data contract for a capture step in a version 2 cycle, overriding only the BaseCommand
 * members it stores: solution, contact time, concentration and molecular weight flags, predip use
 * and flow rate. Each override is a data member, so its property name is also its element name in
 * stored documents.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class CaptureCommand : BaseCommand 
    {
        #region Properties

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override string SolutionName {get; set; }

        [DataMember]
        public override int ContactTime { get; set;}

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        [DataMember]
        public override bool UsePredipPosition { get; set; }
        
        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        #endregion
    }
}
