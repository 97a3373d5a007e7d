using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Class that represents a SolventCorrectionClassic command in the method builder interface.
    /// </summary>
    [DataContract]
    public sealed class SolventCorrectionClassicCommand : BaseCommand
    {
        /// <summary>
        /// Gets or sets the number of Solutions per cycle.
        /// </summary>
        [DataMember]
        public int NumberOfSolutionsPerCycle
        {
            // Stored as given; nothing checks its range.
            get;
            set;
        }

        #region ICommandItem Implementation

        /// <summary>
        /// Gets or sets the flow rate used for this command.
        /// </summary>
        [DataMember]
        public override int FlowRate
        {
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

        /// <summary>
        /// Gets or sets the contact time used for this command.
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

        #endregion


        /// <summary>
        /// Gets or sets a bool representing whether this command has concentration settings.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has concentration settings; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public override bool IsConcentrationVariable { get { return true; } set { /*IsConcentrationVariable is not editable. This is a property of all commands*/} }
    }
}
