/*
 * A data-contract entity that carries the settings of one command in a stored cycle template:
 * solution and flanking solution, flow rate, concentration, molecular weight, contact times and
 * predip use. Most values come with a matching Is...Variable flag, and here every flag is a plain
 * auto property that no code in this class reads. Most members override BaseCommand properties, so
 * code that holds only a BaseCommand can still reach them, and the DataMember attributes decide
 * which ones go into the stored form.
 */
using System.Runtime.Serialization;
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.PositioningEntity;


namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version23.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class AbaCommand : BaseCommand
    {
        [DataMember]
        public override bool IsSolutionVariable
        {
            get;
            set;
        }

        [DataMember]
        public override string SolutionName
        {
            get; 
            set;
        }

        [DataMember]        
        public override bool IsSolutionFlankingVariable
        {
            get;
            set;
        }

        [DataMember]        
        public override string SolutionNameFlanking
        {
            get; 
            set;
        }

        /// <summary>
        /// The value is stored under the name "PositioningGroup", not the property name, so
        /// changing this Name would stop existing data from mapping onto the property.
        /// </summary>
        [DataMember(Name = "PositioningGroup")]
        public PositioningGroup FlankingSolutionGroup
        {
            get;
            set;
        }

        [DataMember]
        public override int FlowRate
        {
            get;
            set;
        }

        [DataMember]
        public override bool IsFlowRateVariable
        {
            get;
            set;
        }

        [DataMember]
        public override bool IsConcentrationVariable
        {
            get;
            set;
        }
        
        [DataMember]     
        public override bool IsMolecularWeightVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Nullable, so a stored command without a concentration reads back as null rather than
        /// zero.
        /// </summary>
        [DataMember]
        public double? Concentration
        {
            get;
            set;
        }

        [DataMember]
        public double? MolecularWeight
        {
            get;
            set;
        }


        [DataMember]
        public override int ContactTime
        {
            get;
            set;
        }

        [DataMember]
        public override bool IsFlankingContactTimeVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Stored under the name "PreAnalyteContactTime", so data written under that element name
        /// loads into FlankingContactTime.
        /// </summary>
        [DataMember(Name = "PreAnalyteContactTime")]
        public override int FlankingContactTime
        {
            get;
            set;
        }        

        [DataMember]
        public override bool IsContactTimeVariable
        {
            get;
            set;
        }


        [DataMember]
        public override bool UsePredipPosition
        {
            get;
            set;
        }

    }
}
