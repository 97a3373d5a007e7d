/*
 * Stores a regeneration command's settings: predip use, solution, contact time, high viscosity and
 * flow rate. Each is an override of a BaseCommand property, given [DataMember] here so it joins
 * this class's contract.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands
{
    using System.Runtime.Serialization;
    using Version;

    [DataContract]
    public sealed class RegenerationCommand : BaseCommand
    {
        #region Predip

        [DataMember]
        public override bool UsePredipPosition { get; set; }

        #endregion

        #region Solution

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        #endregion

        #region Contact

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        #endregion

        #region High viscosity

        /// <summary>
        /// A file saved without this element loads as false, since missing members keep their
        /// default.
        /// </summary>
        [DataMember]
        public override bool IsHighViscosity { get; set; }

        #endregion

        #region Flow Rate

        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        #endregion
    }
}
