#region using

using System;
using System.Xml.Serialization;
using System.Runtime.Serialization;

#endregion

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version22.MethodBuilderEntity.Commands
{
    #region Using

    #endregion

    /// <summary>
    /// Specializes the command for a dual command
    /// </summary>
    [DataContract]
    public sealed class DualCommand : BaseCommand
    {
        #region ctor

        /// <summary>
        /// ctor
        /// </summary>
        public DualCommand()
        {
        }

        #endregion
    }
}
