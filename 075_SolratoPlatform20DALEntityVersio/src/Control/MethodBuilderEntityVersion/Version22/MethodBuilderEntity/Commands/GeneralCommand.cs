namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands
{
    #region Using

    using System;
    using System.Runtime.Serialization;

    #endregion

    /// <summary>
    /// Specializes the command for a general command
    /// </summary>
    [DataContract]
    public sealed class GeneralCommand : AnalyteCommand
    {
        #region ctor

        /// <summary>
        /// ctor
        /// </summary>
        public GeneralCommand()
        {
        }

        #endregion
    }
}
