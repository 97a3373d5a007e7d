/*
 * Sealed data contract for a solvent correction step, with its own solutions-per-cycle count plus
 * flow rate and contact time overrides.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class SolventCorrectionClassicCommand : BaseCommand 
    {
        #region Properties

        [DataMember]
        public int NumberOfSolutionsPerCycle { get; set; }

        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        /// <summary>
        /// Fixed at true: the setter discards its input, so the value is always written as true and
        /// a stored false is dropped on reading.
        /// </summary>
        [DataMember]
        public override bool IsConcentrationVariable
        {
            get { return true; }
            set { }
        }

        #endregion
    }
}
