using System.Runtime.Serialization;
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Class for an Poly PartCommand
    /// </summary> 
    [DataContract]
    public class PolyPartCommand : BaseCommand
    {
        /// <summary>
        /// Property for InjectionPart
        /// </summary>
        [DataMember]
        public InjectionPart InjectionPart { get; set; }

        /// <summary>
        /// Property for InjectionPartName
        /// </summary>
        [DataMember]
        public string InjectionPartName { get; set; }

        /// <summary>
        /// Property for NumberOfInjectionParts
        /// </summary>
        [DataMember]
        public int NumberOfInjectionParts { get; set; }

        /// <summary>
        /// Property for Solution
        /// </summary>
        [DataMember]
        public override bool IsSolutionVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Property for Solution
        /// </summary>        
        [DataMember]
        public override string SolutionName
        {
            get;
            set;
        }
        
        /// <summary>
        /// Property for IsConcentrationVariable
        /// </summary>
        [DataMember]
        public override bool IsConcentrationVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Property for IsDilutionVariable
        /// </summary>
        [DataMember]
        public override bool IsDilutionVariable
        {
            // Dilution flag is stored, but no dilution value is declared on this command.
            get;
            set;
        }

        /// <summary>
        /// Property for Concentration
        /// </summary>
        [DataMember]
        public double? Concentration
        {
            // Nullable, so unset values round-trip as null, not zero.
            get;
            set;
        }

        /// <summary>
        ///  Property for MolecularWeight
        /// </summary>
        [DataMember]
        public double? MolecularWeight
        {
            get;
            set;
        }

        /// <summary>
        /// Property for IsMolecularWeightVariable
        /// </summary>
        [DataMember]
        public override bool IsMolecularWeightVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Property for ContactTime
        /// </summary>   
        [DataMember]
        public override int ContactTime
        {
            get;
            set;
        }

        /// <summary>
        /// Property for IsContactTimeVariable
        /// </summary>
        [DataMember]
        public override bool IsContactTimeVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Prpperty for UsePredipPosition
        /// </summary>
        [DataMember]
        public override bool UsePredipPosition
        {
            get;
            set;
        }

        /// <summary>
        /// Prpperty for IsFlowrateVariable
        /// </summary>
        [DataMember]
        public override bool IsFlowRateVariable
        {
            get;
            set;
        }


    }
}
