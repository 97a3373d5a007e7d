/*
 * Serialized settings for one lettered part of a two-part command. Nine of its twelve members
 * override BaseCommand properties, so each is marked as a data member of this contract.
 * InjectionPart, Concentration and MolecularWeight are new members. The class is sealed, so no
 * further command type can derive from it.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.MethodBuilderEntity.Commands
{
    using System.Runtime.Serialization;
    using Solrato.Platform20.DAL.Entity.Version.Current.Control.MethodBuilderEntityRoot.PositioningEntity;

    [DataContract]
    public sealed class DualPartCommand : BaseCommand
    {
        /// <summary>
        /// Selects which of the five lettered parts this object describes; A is the default when
        /// unset.
        /// </summary>
        [DataMember]
        public InjectionPart InjectionPart { get; set; }

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }

        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        /// <summary>
        /// Nullable, so a part can leave concentration unset; the IsConcentrationVariable flag is
        /// stored as a separate member from the value.
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        [DataMember]
        public double? MolecularWeight { get; set; }

        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        [DataMember]
        public override bool UsePredipPosition { get; set; }
    }
}
