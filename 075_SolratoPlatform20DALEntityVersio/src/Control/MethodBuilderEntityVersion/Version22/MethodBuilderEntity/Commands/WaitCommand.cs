namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands
{
    #region Using

    using System;
    using System.Runtime.Serialization;

    #endregion

    /// <summary>
    /// Specializes the command for a wait command
    /// </summary>
    [DataContract]
    public sealed class WaitCommand : BaseCommand
    {
        #region Current Member

        /// <summary>
        /// Gets or sets the wait time variable flag
        /// </summary>
        /// <value>The is wait time variable.</value>
        [DataMember]
        public override bool IsWaitTimeVariable { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether [is flow rate enabled].
        /// </summary>
        /// <value>
        /// <c>true</c> if [is flow rate enabled]; otherwise, <c>false</c>.
        /// </value>
        [DataMember]
        public bool IsFlowRateEnabled { get; set; }
        #endregion

        #region ctor

        /// <summary>
        /// ctor
        /// </summary>
        public WaitCommand()
        {
        }

        #endregion
    }
}
