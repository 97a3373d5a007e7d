/*
 * Data contract for a command kind that stores solution, contact time and flow rate with their
 * variable flags, plus the predip flag and a high-viscosity flag. Among the commands shown, it is
 * the only one that overrides IsHighViscosity.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Regeneration command. Each overridden member carries DataMember here so that it is
    /// read from the saved file.
    /// </summary>
    [DataContract]
    public sealed class RegenerationCommand : BaseCommand
    {
        [DataMember]
        public override bool UsePredipPosition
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
        public override string SolutionName
        {
            get;
            set;
        }


        [DataMember]
        public override int ContactTime
        {
            get;
            set;
        }


        [DataMember]
        public override bool IsContactTimeVariable
        {
            get;
            set;
        }


        /// <summary>
        /// A stored file without this element leaves the flag false.
        /// </summary>
        [DataMember]
        public override bool IsHighViscosity
        {
            get;
            set;
        }


        /// <summary>
        /// Reading a file without this element leaves the rate at zero.
        /// </summary>
        [DataMember]
        public override int FlowRate
        {
            get;
            set;
        }


        [DataMember]
        public override bool IsFlowRateVariable
        {
            get;
            set;
        }
    }
}
