using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands
{
    /// <summary>
    /// The type carries a DataContract attribute here, and its members use DataMember
    /// names.
    /// </summary>
    [Obsolete("Is obsolete, it's replaced by CycleBlockCommand")]
    [DataContract]
    public sealed class PolyGroupContainerCommand : BaseCommand
    {
        /// <summary>
        /// Overriding base member to ensure data contracts name for serialization
        /// </summary>
        [DataMember(Name = "SolutionNameFirst")]
        public override string SolutionName { get; set; }

        /// <summary>
        /// Overriding base member to ensure data contracts name for serialization
        /// </summary>
        [DataMember(Name = "IsSolutionVariableFirst")]
        public override bool IsSolutionVariable { get; set; }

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

        /// <summary>
        /// Gets or sets whether flushing of the pump system is required prior to command execution
        /// to flush the capillary tubing.
        /// </summary>
        [DataMember]
        public bool FlushPumpSystem { get; set; }

        /// <summary>
        /// Gets or sets the molecular weight.
        /// </summary>
        [DataMember]
        public double? MolecularWeight { get; set; }

        /// <summary>
        /// Overriding base member to ensure data contracts name for serialization
        /// </summary>
        [DataMember(Name = "IsMWVariableFirst")]
        public override bool IsMolecularWeightVariable { get; set; }
        /// <summary>
        /// Overriding baseclass member to provide backwards compatibility
        /// </summary>
        [DataMember(Name = "IsDilutionVariableFirst")]
        public override bool IsDilutionVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Stores the viscosity flag that the base class always reports as false.
        /// </summary>
        [DataMember]
        public override bool IsHighViscosity { get; set; }
    }
}
