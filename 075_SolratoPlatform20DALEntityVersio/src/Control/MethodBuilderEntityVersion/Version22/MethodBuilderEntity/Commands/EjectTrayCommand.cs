namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands
{
    #region Using

    using System;
    using System.Xml.Serialization;
    using System.Runtime.Serialization;

    #endregion

    /// <summary>
    /// Specializes the command for a eject tray command
    /// </summary>
    [DataContract]
    public class EjectTrayCommand : BaseCommand
    {
        #region Current Member

        #endregion

        #region ctor

        /// <summary>
        /// ctor
        /// </summary>
        public EjectTrayCommand()
        {
        }

        #endregion
    }
}
