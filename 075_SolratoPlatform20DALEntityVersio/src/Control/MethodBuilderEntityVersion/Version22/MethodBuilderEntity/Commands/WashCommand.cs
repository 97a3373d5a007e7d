namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands
{
    #region Using

    using System;
    using System.Runtime.Serialization;

    #endregion

    /// <summary>
    /// This class specializes the common command for a wash command.
    /// </summary>
    [DataContract]
    public sealed class WashCommand : BaseCommand
    {
        #region Current Member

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

        #region ctor

        /// <summary>
        /// ctor
        /// </summary>
        public WashCommand()
        {
        }

        #endregion
    }
}
