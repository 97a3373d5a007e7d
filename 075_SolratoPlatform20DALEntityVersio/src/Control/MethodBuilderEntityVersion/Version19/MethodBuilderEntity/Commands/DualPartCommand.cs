/*
 * Serializable part of a dual injection that records which injection part it is and overrides the
 * base command's flow rate, solution, concentration, molecular weight and contact members with
 * stored auto-properties.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands
{
    using System.Runtime.Serialization;
    using Version;

    [DataContract]
    public sealed class DualPartCommand : BaseCommand
    {
        #region Injection part

        [DataMember]
        public InjectionPart InjectionPart { get; set; }

        #endregion

        #region Flow rate

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        [DataMember]
        public override int FlowRate { get; set; }

        #endregion

        #region Solution

        /// <summary>
        /// In the base class this reads false and ignores writes; the override lets the value
        /// survive serialization.
        /// </summary>
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        #endregion

        #region Concentration

        [DataMember]
        public override bool IsConcentrationVariable { get; set; }


        /// <summary>
        /// Nullable, so a part with no concentration set stays null rather than reading as zero.
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        #endregion

        #region Molecular weight

        [DataMember]
        public double? MolecularWeight { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        #endregion

        #region Contact

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        [DataMember]
        public override bool UsePredipPosition { get; set; }

        #endregion
    }
}
