using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands
{
    /// <summary>
    /// The contract name "CaptureCommand" lets older files read into this class. The members are
    /// stored under their older Capture-prefixed names.
    /// </summary>
    [DataContract(Name = "CaptureCommand")]
    public class ChainedCommand : BaseCommand
    {
        /// <summary>
        /// Overriding baseclass member to provide backwards compatibility
        /// </summary>
        [DataMember(Name = "IsSolutionVariableFirst")]
        public override bool IsSolutionVariable { get; set; }

        /// <summary>
        /// Overriding base member to provide backwards compatibility
        /// </summary>
        [DataMember(Name = "CaptureSolutionName")]
        public override string SolutionName
        {
            get;
            set;
        }

        /// <summary>
        /// Overriding base member to provide backwards compatibility
        /// </summary>
        [DataMember(Name = "CaptureConcentrationVariable")]
        public override bool IsConcentrationVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Overriding base member to provide backwards compatibility
        /// </summary>
        [DataMember(Name = "CaptureDilutionVariable")]
        public override bool IsDilutionVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Overriding base member to provide backwards compatibility
        /// </summary>
        [DataMember(Name = "CaptureMW")]
        public override bool IsMolecularWeightVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Overriding base member to provide backwards compatibility
        /// </summary>
        [DataMember(Name = "CaptureFlowRate")]
        public override int FlowRate
        {
            get;
            set;
        }

        /// <summary>
        /// Overriding base member to provide backwards compatibility
        /// </summary>
        [DataMember(Name = "CaptureStabilizePeriod")]
        public override int StabilizationPeriod
        {
            get;
            set;
        }

        /// <summary>
        ///Overriding base member to provide backwards compatibility 
        /// </summary>
        [DataMember(Name = "CaptureContactTimeVariable")]
        public override bool IsContactTimeVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Overriding base member to provide backwards compatibility
        /// </summary>
        [DataMember(Name = "CaptureFlowRateVariable")]
        public override bool IsFlowRateVariable
        {
            get;
            set;
        }

        /// <summary>
        /// Hiding base member to provide backwards compatibility
        /// </summary>
        [DataMember(Name = "CaptureWhileRunning")]
        public new bool UseRunningBuffer
        {
            get;
            set;
        }
        /// <summary>
        /// Overriding base member to provide backwards compatibility
        /// </summary>
        [DataMember(Name = "CaptureContactTime")]
        public override int ContactTime
        {
            get;
            set;
        }
    }
}
