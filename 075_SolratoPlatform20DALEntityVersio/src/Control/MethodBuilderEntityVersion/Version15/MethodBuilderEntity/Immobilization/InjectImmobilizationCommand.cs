/*
 * A sealed immobilization inject command that serializes its own flow rate, contact time,
 * solution, mix, solution-variable and molecular-weight-variable overrides.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version15.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public sealed class InjectImmobilizationCommand : BaseImmobilizationCommand
    {
        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override bool IsMix {
            get;
            set;
        }

        [DataMember]
        public override bool IsSolutionVariable { get; set; }
		[DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        /// <summary>
        /// BaselineReportPoint is a flag added by this class and is not inherited.
        /// </summary>
        [DataMember]
        public bool BaselineReportPoint { get; set; }
    }
}
