namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands
{
    #region Using

    using System;
    using System.Runtime.Serialization;

    using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.PositioningEntity;

    #endregion

    /// <summary>
    /// A Command used for the inject and elute step in the Method Builder.
    /// </summary>
    [DataContract]
    public class InjectAndEluteCommand : BaseCommand
    {
        #region Current Member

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
        /// Gets or sets the name of the injection solution.
        /// </summary>
        /// <value>The name of the solution.</value>
        [DataMember]
        public override string SolutionName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is solution variable].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [is solution variable]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public override bool IsSolutionVariable { get; set; }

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
        /// Gets or sets the name of the elution solution.
        /// </summary>
        /// <value>The name of the elution solution.</value>
        [DataMember]
        public string ElutionSolution { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is elution solution variable].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [is elution solution variable]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsElutionSolutionVariable { get; set; }

        /// <summary>
        /// Gets or sets the name of the deposition solution.
        /// </summary>
        /// <value>The name of the deposition solution.</value>
        [DataMember]
        public string DepositionSolution { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is deposition solution variable].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [is deposition solution variable]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsDepositionSolutionVariable { get; set; }

        /// <summary>
        /// Gets or sets the name of the wash solution.
        /// </summary>
        /// <value>The name of the wash solution.</value>
        [DataMember]
        public string WashSolutionIae { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is wash solution variable].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [is wash solution variable]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsWashSolutionIaeVariable { get; set; }

        /// <summary>
        /// Gets or sets the number of repetitions used for the command.
        /// </summary>
        /// <value>The repetitions.</value>
        [DataMember]
        public int Repetitions { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is incubation time variable].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [is incubation time variable]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsIncubationTimeVariable { get; set; }

        /// <summary>
        /// Gets or sets the incubation time.
        /// </summary>
        /// <value>The incubation time.</value>
        [DataMember]
        public int IncubationTime { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is deposition volume variable].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [is deposition volume variable]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsDepositionVolumeVariable { get; set; }

        /// <summary>
        /// Gets or sets the deposition volume.
        /// </summary>
        /// <value>The deposition volume.</value>
        [DataMember]
        public double DepositionVolume { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is repetitions variable].
        /// </summary>
        /// <value>
        /// 	<c>true</c> if [is repetitions variable]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsRepetitionsVariable { get; set; }

        /// <summary>
        /// Gets or sets the deposition solution group.
        /// </summary>
        /// <value>The deposition solution group.</value>
        [DataMember]
        public PositioningGroup DepositionSolutionGroup { get; set; }

        /// <summary>
        /// Gets or sets the elution solution group.
        /// </summary>
        /// <value>The elution solution group.</value>
        [DataMember]
        public PositioningGroup ElutionSolutionGroup { get; set; }

        /// <summary>
        /// Gets or sets the wash solution group.
        /// </summary>
        /// <value>The wash solution group.</value>
        [DataMember]
        public PositioningGroup WashSolutionGroup { get; set; }

        /// <summary>
        /// Gets or sets the return position.
        /// </summary>
        /// <value>The return position group.</value>
        [DataMember]
        public PositioningGroup ReturnPositionGroup { get; set; }

        #endregion

        #region ctor

        /// <summary>
        /// ctor
        /// </summary>
        public InjectAndEluteCommand()
        {
        }

        #endregion
    }
}
