using System;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version6.MethodBuilderEntity.Commands
{
    /// <summary>
    /// Class that represents a Wait command in the method builder interface.
    /// </summary>
    [DataContract]
    public sealed class WaitCommand : BaseCommand
    {
        /// <summary>
        /// Gets or sets a bool value indicating whether the WaitTime is Variable.
        /// </summary>
        [DataMember]
        public override bool IsWaitTimeVariable
        {
            // Only the variable flag is overridden. IsFlowRateEnabled is declared here and not in
            // BaseCommand.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a bool value indicating whether IsFlowRateEnabled.
        /// </summary>
        [DataMember]
        public bool IsFlowRateEnabled
        {
            get;
            set;
        }
    }
}
