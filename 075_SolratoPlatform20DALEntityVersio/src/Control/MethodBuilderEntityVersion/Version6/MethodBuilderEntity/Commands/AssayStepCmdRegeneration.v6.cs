using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Class that represents a Regeneration command in the method builder interface.
    /// </summary>
    [DataContract]
    public sealed class RegenerationCommand : BaseCommand
    {
        /// <summary>
        /// Gets or sets the flow rate used for this command.
        /// </summary>
        [DataMember]
        public override int FlowRate
        {
            // Only flow, contact time, solution, predip and viscosity are stored for a
            // regeneration command.
            get;
            set;
        }
        /// <summary>
        /// Gets or sets a bool indicating if the flow rate is variable.
        /// </summary>
        [DataMember]
        public override bool IsFlowRateVariable
        {
            get;
            set;
        }

        #region ICommandItem Implementation

        /// <summary>
        /// Gets or sets a bool indicating if the command fills a whole plate rack and there is no predip station in order to create a predip position. 
        /// </summary>
        [DataMember]
        public override bool UsePredipPosition { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether if the ISolution is variable.
        /// </summary>
        /// <value>
        /// true if the ISolution is variable; otherwise, false.
        /// </value>
        [DataMember]
        public override bool IsSolutionVariable
        {
            get;
            set;
        }


        /// <summary>
        /// Gets or sets the name of the ISolution to be used.
        /// </summary>
        [DataMember]
        public override string SolutionName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the contact time of the Regeneration to flow over the sensor surface.
        /// </summary>
        [DataMember]
        public override int ContactTime
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a bool indicating if the contact time is variable.
        /// </summary>
        [DataMember]
        public override bool IsContactTimeVariable
        {
            get;
            set;
        }


        /// <summary>
        /// Gets or sets a value indicating whether the solution has high viscosity.
        /// </summary>
        /// <value>
        /// true if the solution has high viscosity; otherwise, false.
        /// </value>
        [DataMember]
        public override bool IsHighViscosity
        {
            // IsHighViscosity is declared among the command members only in this class.
            get;
            set;
        }
        #endregion
    }
}
