using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands
{
    /// <summary>
    ///This class is for compability reasons and has nothing to do with the used command in any way
    /// This command have had a name change in 4.0
    /// </summary>
    [DataContract(Name = "DualCommand")]
    public sealed class SteadyStateCommand : BaseCommand
    {
        /// <summary>
        /// Overriding base member to ensure data contracts name for serialization
        /// </summary>
        [DataMember(Name = "IsConcentrationVariableFirst")]
        public override bool IsConcentrationVariable { get; set; }

        /// <summary>
        /// Overriding base member to ensure data contracts name for serialization
        /// </summary>
        [DataMember(Name = "IsDilutionVariableFirst")]
        public override bool IsDilutionVariable
        {
            get;
            set;
        }

        [DataMember]
        public override int FlowRate { get; set; }

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        [DataMember]
        public override int ContactTime { get; set; }

        [DataMember]
        public override bool IsContactTimeVariable { get; set; }
    }
}
