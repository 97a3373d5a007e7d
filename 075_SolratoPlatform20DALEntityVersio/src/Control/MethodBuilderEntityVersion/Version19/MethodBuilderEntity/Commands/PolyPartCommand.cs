/*
 * Stores one injection part of a poly command: the part itself, its name and the part count. It
 * also stores solution, concentration, molecular weight, contact and flow rate settings. Most of
 * these are overrides of BaseCommand members, marked here so they are saved with this contract.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands
{
    using System.Runtime.Serialization;
    using Version;

    [DataContract]
    public class PolyPartCommand : BaseCommand
    {
        [DataMember]
        public InjectionPart InjectionPart { get; set; }

        [DataMember]
        public string InjectionPartName { get; set; }

        [DataMember]
        public int NumberOfInjectionParts { get; set; }

        #region Solution
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        [DataMember]
        public override string SolutionName { get; set; }
        #endregion

        #region Concentration/Dilution
        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        [DataMember]
        public override bool IsDilutionVariable { get; set; }

        /// <summary>
        /// Nullable, like MolecularWeight, so a missing value stays null rather than becoming 0.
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

        #region Flow Rate

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        #endregion
    }
}
