using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Analyte command. Its "...First" names and MW spelling must stay as written for reading
    /// existing files.
    /// </summary>
    [DataContract]
    public sealed class AnalyteCommand : BaseCommand
    {
        /// <summary>
        /// Overriding base member to ensure data contracts name for serialization
        /// </summary>
        [DataMember(Name = "IsSolutionVariableFirst")]
        public override bool IsSolutionVariable { get; set; }

        /// <summary>
        /// Overriding base member to ensure data contracts name for serialization
        /// </summary>
        [DataMember(Name = "SolutionNameFirst")]
        public override string SolutionName { get; set; }

        /// <summary>
        /// Overriding base member to ensure data contracts name for serialization
        /// </summary>
        [DataMember(Name = "IsConcentrationVariableFirst")]
        public override bool IsConcentrationVariable { get; set; }

        /// <summary>
        /// Overriding base member to ensure data contracts name for serialization
        /// </summary>
        [DataMember(Name = "IsDilutionVariableFirst")]
        public override bool IsDilutionVariable { get; set; }

        [DataMember]
        public double? Concentration { get; set; }

        /// <summary>
        /// Null means no molecular weight was stored.
        /// </summary>
        [DataMember]
        public double? MolecularWeight { get; set; }

        /// <summary>
        /// Overriding base member to ensure data contracts name for serialization
        /// </summary>
        [DataMember(Name = "IsMWVariableFirst")]
        public override bool IsMolecularWeightVariable { get; set; }

        /// <summary>
        /// Overriding base member to ensure data contracts name for serialization
        /// </summary>
        [DataMember(Name = "ContactTimeFirst")]
        public override int ContactTime { get; set; }

        /// <summary>
        /// Overriding base member to ensure data contracts name for serialization
        /// </summary>
        [DataMember(Name = "IsContactTimeVariableFirst")]
        public override bool IsContactTimeVariable { get; set; }

        [DataMember]
        public override bool UsePredipPosition { get; set; }

        [DataMember]
        public override bool IsFlowRateVariable { get; set; }
    }
}
