namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands
{
    #region Using

    using System;
    using System.Runtime.Serialization;


    #endregion

    /// <summary>
    /// This class specializes the common command for a solvent correction command.
    /// </summary>
    [DataContract]
    public sealed class SolventCorrectionClassicCommand : BaseCommand
    {
        #region Current Member

        /// <summary>
        /// Gets or sets the number of solutions per cycle.
        /// </summary>
        /// <value>The number of solutions per cycle.</value>
        [DataMember]
        public int NumberOfSolutionsPerCycle { get; set; }

        /// <summary>
        /// Gets or sets the command flow rate in µl/min.
        /// </summary>
        /// <value>The flow rate in µl/min.</value>
        [DataMember]
        public override int FlowRate { get; set; }

        /// <summary>
        /// Gets or sets the flow rate variable flag
        /// </summary>
        /// <value>The is flow rate variable.</value>
        [DataMember]
        public override bool IsFlowRateVariable { get; set; }

        /// <summary>
        /// Gets or sets the contact time in seconds.
        /// </summary>
        /// <value>The contact time in seconds.</value>
        [DataMember]
        public override int ContactTime { get; set; }

        /// <summary>
        /// Gets or sets the contact time variable flag
        /// </summary>
        /// <value>The is contact time variable.</value>
        [DataMember]
        public override bool IsContactTimeVariable { get; set; }

        /// <summary>
        /// Gets or sets the Concentration variable flag
        /// </summary>
        /// <value>The is Concentration variable. This value is always <c>true</c>.</value>
        [DataMember]
        public override bool IsConcentrationVariable
        {
            // The getter always returns true, so every solvent correction command reads as having
            // a variable concentration, whatever a saved file holds for this member.
            get { return true; }
            // Values written here, including the false read from an older file, are dropped; the
            // getter result cannot be changed from outside this class.
            set { }
        }
        #endregion

        #region ctor

        /// <summary>
        /// ctor
        /// </summary>
        public SolventCorrectionClassicCommand()
        {
        }

        #endregion
    }
}
