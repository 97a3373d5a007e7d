using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.Serialization;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version19.MethodBuilderEntity.Commands
{
    /// <summary>
    /// This class is used when a command is not recognized by Method Builder.
    /// It's used as a wrapper for a command to preserve properties from later versions of MethodBuilder without 
    /// introducing them here.
    /// 
    /// Epf file versions between 19 and 20 e.g. could contain commands that was not defined in 19 but still
    /// need to be preserved for later updates back to a 20 file.
    /// 
    /// If there are loads of such updates there must be a more generic mechanism introduced to handle further commands
    /// that might also have new properties.
    /// </summary>
    [DataContract]
    public sealed class UnknownCommand : BaseCommand
    {
        [DataMember]
        public bool? IsEnabled { get; set; }

        public UnknownCommand()
        {
            // Marks the wrapped command as version "19.0" for code-created instances. Deserialized
            // instances take Version from the file instead, because the constructor is not run.
            Version = "19.0";
        }
    }
}
