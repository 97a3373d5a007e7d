/*
 * Sealed capture command that holds the solution name, contact time, concentration, molecular
 * weight and flow rate, each paired with a flag, plus the predip choice. No member sets a Name, so
 * each one is written under its property name.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Commands;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class CaptureCommand : BaseCommand
    {
        #region IEntity23 implementation

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        #endregion

        #region Contact Time properties

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        #endregion

        #region override implementation

        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        /// <summary>
        /// Both nullable values use null to mean that no value is stored, which is different from
        /// 0.0. A missing element also leaves them null on load.
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        [DataMember]
        public double? MolecularWeight { get; set; }

        #endregion

        #region override-override

        /// <summary>
        /// Indicator for dip sample in predip well or on chip
        /// </summary>
        [DataMember]
        public override bool UsePredipPosition { get; set; }

        #endregion
        #region IInject implementation

        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        #endregion
    }
}
