namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands
{
    #region Using

    using System;
    using System.Runtime.Serialization;

    #endregion

    /// <summary>
    /// Specializes the command for a poly command
    /// </summary>
    [DataContract]
    public class PolyCommand : BaseCommand
    {
        #region Current Member

        /// <summary>
        /// Gets or sets the number of injection parts.
        /// </summary>
        /// <value>The number of injection parts.</value>
        [DataMember]
        public int NumberOfInjectionParts { get; set; }

        #endregion

        #region ctor

        /// <summary>
        /// ctor
        /// </summary>
        public PolyCommand()
        {

        }

        #endregion
    }
}
