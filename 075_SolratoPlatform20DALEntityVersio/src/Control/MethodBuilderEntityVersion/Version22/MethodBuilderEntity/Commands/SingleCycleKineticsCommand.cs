namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands
{
    #region Using

    using System;
    using System.Runtime.Serialization;


    #endregion

    /// <summary>
    /// This class specializes the common command for a single cycle kinetics command.
    /// </summary>
    [DataContract]
    public sealed class SingleCycleKineticsCommand : BaseCommand
    {
        #region Current Member

        /// <summary>
        /// Gets or sets the concentrations per cycle.
        /// </summary>
        /// <value>The concentrations per cycle.</value>
        [DataMember]
        public int ConcentrationsPerCycle { get; set; }

        #region Solution

        /// <summary>
        /// Gets or sets a value indicating whether [is solution variable].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [is solution variable]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

        #endregion

        #region MolecularWeight (Dalton)

        /// <summary>
        /// Gets or sets the molecularweight variable flag
        /// </summary>
        /// <value>The is molecularweight variable.</value>
        [DataMember]
        public override bool IsMolecularWeightVariable { get; set; }

        /// <summary>
        /// Gets or sets the command molecular weight.
        /// </summary>
        [DataMember]
        public double? MolecularWeight { get; set; }

        #endregion

        /// <summary>
        /// Gets or sets the name of the injection solution.
        /// </summary>
        /// <value>The name of the solution.</value>
        [DataMember]
        public override string SolutionName { get; set; }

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

        #region Dissociation time

        /// <summary>
        /// Gets or sets the dissociation time in seconds.
        /// </summary>
        /// <value>The dissociation time in seconds.</value>
        [DataMember]
        public override int DissociationTime { get; set; }

        /// <summary>
        /// Gets or sets the dissociation time variable flag
        /// </summary>
        /// <value>The is dissociation time variable.</value>
        [DataMember]
        public override bool IsDissociationTimeVariable { get; set; }

        #endregion

        #endregion

        #region ctor

        /// <summary>
        /// ctor
        /// </summary>
        public SingleCycleKineticsCommand()
        {
        }

        #endregion
    }
}
