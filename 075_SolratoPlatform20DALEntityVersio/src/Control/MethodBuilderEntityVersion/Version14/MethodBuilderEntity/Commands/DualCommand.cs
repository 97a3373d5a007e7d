/*
 * Sealed dual command that holds the solution name, flow rate, concentration, molecular weight and
 * contact time, together with their variable flags, plus the predip choice. Members are ordered in
 * the stream by DataContractSerializer's own rules, not by the order they are declared in, so
 * regrouping the regions does not change the stored data.
 */
using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version14.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class DualCommand : BaseCommand
    {
        #region IEntity23 implementation

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        #endregion

        #region IInject implementation

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        [DataMember]
        public override int FlowRate { get; set; }

        #endregion

        #region override implementation

        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        /// <summary>
        /// Null means no concentration is stored, which is different from 0.0.
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        [DataMember]
        public double? MolecularWeight { get; set; }

        #endregion

        #region Contact Time properties

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }

        #endregion

        #region override-override

        /// <summary>
        /// Indicator for dip sample in predip well or on chip
        /// </summary>
        [DataMember]
        public override bool UsePredipPosition { get; set; }

        #endregion

    }
}
