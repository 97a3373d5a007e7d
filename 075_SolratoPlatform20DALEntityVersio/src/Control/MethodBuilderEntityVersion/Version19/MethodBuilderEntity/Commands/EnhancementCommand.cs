/*
 * Serializable enhancement command; it overrides the base command's solution, flow rate,
 * concentration, molecular weight and contact members with auto-properties so their values are
 * stored, and adds nullable concentration and molecular weight.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands
{
    using System.Runtime.Serialization;
    using Version;

    [DataContract]
    public sealed class EnhancementCommand : BaseCommand
    {
        #region Solution

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        #endregion

        #region Flow rate

        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        #endregion

        #region Concentration

        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        #endregion

        #region Molecular weight

        /// <summary>
        /// Unlike the base getter, which always returns false, this keeps the flag that marks
        /// molecular weight as variable.
        /// </summary>
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        [DataMember]
        public double? Concentration { get; set; }

        [DataMember]
        public double? MolecularWeight { get; set; }

        #endregion

        #region Contact

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        /// <summary>
        /// UsePredipPosition is already stored in the base; the override only redeclares it with
        /// its own DataMember.
        /// </summary>
        [DataMember]
        public override bool UsePredipPosition { get; set; }

        #endregion
    }
}
