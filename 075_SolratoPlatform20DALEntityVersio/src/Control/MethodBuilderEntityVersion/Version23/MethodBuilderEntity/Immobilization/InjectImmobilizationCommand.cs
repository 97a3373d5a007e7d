/*
 * A sealed immobilization command that stores flow rate, contact time, solution name, a mix flag
 * and variable flags by overriding BaseCommand members, plus its own baseline report point flag.
 */
using System;
using System.Runtime.Serialization;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Immobilization
{
    [DataContract]
    public sealed class InjectImmobilizationCommand : BaseImmobilizationCommand
    {
        /// <summary>
        /// Each override here is a plain auto property, so values are stored and read back without
        /// any range or null checks.
        /// </summary>
        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override int ContactTime
        {
            get;
            set;
        }


        [DataMember]
        public override string SolutionName
        {
            get;
            set;
        }

        [DataMember]
        public override bool IsMix
        {
            get;
            set;
        }

        [DataMember]
        public override bool IsSolutionVariable
        {
            get;
            set;
        }

        [DataMember]
        public override bool IsMolecularWeightVariable
        {
            get;
            set;
        }

        [DataMember]
        public bool BaselineReportPoint { get; set; }
    }
}
