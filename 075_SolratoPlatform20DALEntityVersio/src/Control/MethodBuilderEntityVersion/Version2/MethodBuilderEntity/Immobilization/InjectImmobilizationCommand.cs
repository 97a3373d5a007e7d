/*
 * Sealed immobilization command for an injection step, storing flow rate, contact time, solution,
 * mix and variable flag settings from BaseCommand plus its own baseline report point flag.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public sealed class InjectImmobilizationCommand : BaseImmobilizationCommand
    {
        #region Properties

        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override bool IsMix { get; set; }

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        /// <summary>
        /// Declared here, not inherited, so other immobilization commands do not carry it.
        /// </summary>
        [DataMember]
        public bool BaselineReportPoint { get; set; }

        #endregion
    }
}
