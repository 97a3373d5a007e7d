/*
 * Declares the serializable classic solvent correction command. It stores its flow rate, contact
 * time and solutions per cycle, and it pins the concentration-variable flag to true.
 */
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version13.MethodBuilderEntity.Commands
{
    [DataContract]
    public sealed class SolventCorrectionClassicCommand : BaseCommand
    {
        [DataMember]
        public int NumberOfSolutionsPerCycle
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
        public override int ContactTime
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


        /// <summary>
        /// Still tagged [DataMember], so true is always written out. When the data is read back,
        /// the serializer calls the setter, which discards the stored value.
        /// </summary>
        [DataMember]
        public override bool IsConcentrationVariable
        {
            get
            {
                return true;
            }

            // The setter must exist because the data contract serializer needs a settable property
            // for every data member.
            set
            {
                //nothing needed here
            }
        }
    }
}
