namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands
{
    #region Using

    using System;
    using System.Runtime.Serialization;

    #endregion

    /// <summary>
    /// Specializes the command for a enhancement command
    /// </summary>
    [DataContract]
    public sealed class EnhancementCommand : BaseCommand
    {
        #region Current Member

        #region Solution

        /// <summary>
        /// Gets or sets a value indicating whether [is solution variable].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [is solution variable]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        /// <summary>
        /// Gets or sets the name of the injection solution.
        /// </summary>
        /// <value>The name of the solution.</value>
        [DataMember]
        public override string SolutionName { get; set; }

        #endregion

        #region Flow rate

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

        #endregion

        #region Concentration

        /// <summary>
        /// Gets or sets the Concentration variable flag
        /// </summary>
        /// <value>The is Concentration variable.</value>
        [DataMember]
        public override bool IsConcentrationVariable { get; set; }

        #endregion

        #region MolecularWeight (Dalton)

        /// <summary>
        /// Gets or sets the molecularweight variable flag
        /// </summary>
        /// <value>The is molecularweight variable.</value>
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }


        /// <summary>
        /// Gets or sets the command concentration in "mol/l".
        /// </summary>
        [DataMember]
        public double? Concentration { get; set; }

        /// <summary>
        /// Gets or sets the command molecular weight.
        /// </summary>
        [DataMember]
        public double? MolecularWeight { get; set; }

        #endregion

        #region ContactTime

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

        #endregion

        /// <summary>
        /// Gets or sets the use Pre Dip Position flag
        /// </summary>
        /// <value>The use Pre Dip Position.</value>
        [DataMember]
        public override bool UsePredipPosition { get; set; }

        #endregion

        #region ctor

        /// <summary>
        /// ctor
        /// </summary>
        public EnhancementCommand()
        {
        }

        #endregion
    }
}
