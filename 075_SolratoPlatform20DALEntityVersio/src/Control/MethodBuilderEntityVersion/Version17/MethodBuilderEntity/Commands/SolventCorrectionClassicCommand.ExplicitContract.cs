/*
 * Data contract for the version 17 classic solvent correction command, sealed and derived from
 * BaseCommand, adding a solutions-per-cycle count and serializing flow rate and contact time with
 * their flags.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version17.MethodBuilderEntity.Commands
{
    [DataContract(Name = @"SolventCorrectionClassicCommand")]
    public sealed class SolventCorrectionClassicCommand : BaseCommand
    {
        [DataMember]
        public int NumberOfSolutionsPerCycle { get; set; }

        #region Overrides

        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsFlowRateVariable { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember(IsRequired = false)]
        public override bool IsContactTimeVariable { get; set; }

        /// <summary>
        /// Always reads true and its setter discards the value, so deserialization cannot change it
        /// and serialization always writes true.
        /// </summary>
        [DataMember(IsRequired = false)]
        public override bool IsConcentrationVariable { get { return true; } set { } }
        #endregion Overrides

    }
}
