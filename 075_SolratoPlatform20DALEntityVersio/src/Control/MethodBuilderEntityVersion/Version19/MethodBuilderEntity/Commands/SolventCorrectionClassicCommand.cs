/*
 * Stores a classic solvent correction command: solutions per cycle, plus flow rate and contact
 * time with their variable flags.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands
{
    using System.Runtime.Serialization;

    [DataContract]
    public sealed class SolventCorrectionClassicCommand : BaseCommand
    {
        [DataMember]
        public int NumberOfSolutionsPerCycle { get; set; }

        #region Contact

        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        #endregion

        #region Concentration
        /// <summary>
        /// The getter returns true on every read, so true is what gets written. Any stored value is
        /// dropped by the empty setter on load.
        /// </summary>
        [DataMember]
        public override bool IsConcentrationVariable
        {
            get
            {
                return true;
            }
            set
            {
            }
        }
        #endregion
    }
}
